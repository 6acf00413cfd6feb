/*
 * Turns one source text into a list of tokens by trying recognizers in turn over a shared
 * character reader. Processar loops: pularCaracteresNulos skips blanks and (* *) comments, then
 * processarToken tries, in a fixed order, I/O operands, identifiers and keywords, numeric
 * constants, operators and punctuation, and gravarToken stores the text read since the last new
 * read. Recognizers share the reader's current read: a failed try calls ReiniciarLeitura to rewind
 * so the next recognizer sees the same characters, and each stored token or error starts a new
 * read. Errors go to the shared ListaDeErros instance, and an EOF token always closes the list.
 */
using System;
using LinguagemST.Erros;
using LinguagemST.Tokens;

namespace LinguagemST.AnaliseLexica
{
	/// <summary>
	/// Holds the reader and the target list only for the length of one Processar call. Both are set
	/// at its start and cleared at its end, so the private recognizers can only run inside that
	/// call.
	/// </summary>
	internal class Lexico
	{
        //limites do Codesys Version 2.1.2.1
		private const int MAX_LEN_IDENTIFIER = 32;

		/// <summary>
		/// Passed to CombinarCaracteres(char[]), which accepts any one character of the set.
		/// EXPOENTES holds the exponent marker of a real, and MAIS_MENOS holds its optional sign.
		/// </summary>
		private static readonly char[] EXPOENTES;
		private static readonly char[] MAIS_MENOS;

		/// <summary>
		/// Each field wraps one single-character rule as a LerElemento. This lets
		/// processarSublinhado and processarBaseNumerica take the digit rule as a parameter without
		/// building a new delegate on every call.
		/// </summary>
		private readonly LerElemento m_lerAlfanumerico;
		private readonly LerElemento m_lerDigito;
		private readonly LerElemento m_lerDigitoBinario;
		private readonly LerElemento m_lerDigitoOctal;
		private readonly LerElemento m_lerDigitoHexa;

		/// <summary>
		/// Per-call state. It is non-null only while Processar runs.
		/// </summary>
		private ListaDeTokens m_listaDeTokens;
		private LeitorArquivo m_leitorArquivo;


		static Lexico()
		{
			EXPOENTES = new char[] { 'E', 'e' };
			MAIS_MENOS = new char[] { '+', '-' };
		}

		/// <summary>
		/// Binds the character rules once, so every Processar call reuses the same delegates.
		/// </summary>
		public Lexico()
		{
			m_lerAlfanumerico = new LerElemento(lerAlfanumerico);
			m_lerDigito = new LerElemento(lerDigito);
			m_lerDigitoBinario = new LerElemento(lerDigitoBinario);
			m_lerDigitoOctal = new LerElemento(lerDigitoOctal);
			m_lerDigitoHexa = new LerElemento(lerDigitoHexa);
		}

		/// <summary>
		/// Appends the tokens of strFonte to listaTokens, ending with EOF. The return value is
		/// ListaDeErros.TemErros, read from the shared error list, which this method never clears.
		/// So it reports errors recorded anywhere in that list, not only those found in this
		/// module.
		/// </summary>
		public bool Processar(string strNomeModulo, string strFonte, ListaDeTokens listaTokens, int iTamanhoTab)
		{
			// iTamanhoTab is only handed to LeitorArquivo; nothing in this class looks at tab
			// width.
			m_leitorArquivo = new LeitorArquivo(strNomeModulo, strFonte, iTamanhoTab);
			m_listaDeTokens = listaTokens;

			// Each pass skips blanks and comments, then reads one token or records an error. Both
			// helpers return true once the reader is at end of file, so the loop stops at once.
			while (!m_leitorArquivo.EhFimDeArquivo)
			{
				if (pularCaracteresNulos())
					break;

				if (processarToken())
					break;
			}

			// EOF is written even when errors occurred, so the next stage always finds a
			// terminator. Its text is whatever the current read holds after skipping.
			gravarToken(TipoDeToken.FimDeArquivo);

			// Released so the instance keeps no reference to the source or the list between calls.
			m_leitorArquivo = null;
			m_listaDeTokens = null;

			return ListaDeErros.TemErros;
		}

		/// <summary>
		/// Reads one more character before reporting, so the offending character is part of the
		/// error text and the reader moves past it. For %E12.8 the error text is %E12.8, and
		/// tokenizing resumes after the 8.
		/// </summary>
		private void tratarErroDrabevex()
		{
			m_leitorArquivo.AvancarCaracter();

			ListaDeErros.Instancia.Inserir(Erro.CriarDrabevexInvalido(m_leitorArquivo.Coordenada, m_leitorArquivo.Texto));
			m_leitorArquivo.IniciarNovaLeitura();
		}

		private bool processarToken()
		{
			TipoDeToken tipo;
			// The error count taken before the tries lets a recognizer that already reported a
			// specific error suppress the generic invalid-character error below. Otherwise one bad
			// spot would be reported twice.
			int iAntes = ListaDeErros.Instancia.QuantidadeDeErros;
			//# Drabevexs combiando palavras com dados
			if (processarDrabevexCPSimples())
				gravarToken(TipoDeToken.DrabevexCPSimples);
			else if (processarDrabevexCPTabela())
				gravarToken(TipoDeToken.DrabevexCPTabela);
			else if (processarIdentificador(out tipo))
				gravarToken(tipo);
			else if (processarConstante(out tipo))
				gravarToken(tipo);
			else if (processarOperador(out tipo))
				gravarToken(tipo);
			else if (processarSinal(out tipo))
				gravarToken(tipo);
			else if (iAntes == ListaDeErros.Instancia.QuantidadeDeErros)
			{
				// No recognizer matched and none reported anything, as with a $ or an accented
				// letter (letters are ASCII only). The code records an invalid character at the
				// current position, steps over it and starts a new read, so the loop makes
				// progress.
				ListaDeErros.Instancia.Inserir(Erro.CriarCaracterInvalido(m_leitorArquivo.Coordenada));
				m_leitorArquivo.AvancarCaracter();
				m_leitorArquivo.IniciarNovaLeitura();
			}

			// Tells Processar to stop once the token just read reached end of file.
			return m_leitorArquivo.EhFimDeArquivo;
		}

		/// <summary>
		/// Builds the token from the text read since the last new read, at the reader's coordinate.
		/// It then appends the token and starts a new read so the next token begins after it. It
		/// always returns true.
		/// </summary>
		private bool gravarToken(TipoDeToken tipo)
		{
			string str = m_leitorArquivo.Texto;

			// Keywords, constants and operands keep their full length; only plain identifiers pass
			// through Math.Min. A 35-character name becomes its first 32 characters, and a
			// 10-character name is kept whole.
			int iComprimento = (tipo != TipoDeToken.Identificador) ? str.Length : Math.Min(MAX_LEN_IDENTIFIER, str.Length);//Codesys apenas aceita palavras com tamanho <= MAX_LEN_IDENTIFIER
			
			Token token = new Token(m_leitorArquivo.Coordenada, str.Substring(0, iComprimento), tipo);

			m_listaDeTokens.Inserir(token);
			m_leitorArquivo.IniciarNovaLeitura();

			return true;
		}

		/// <summary>
		/// Rewinds the current read and returns false. A recognizer can thus undo its partial match
		/// and fail in one statement, as in return reiniciarNovaLeitura(), leaving the same
		/// characters for the next try.
		/// </summary>
		private bool reiniciarNovaLeitura()
		{
			m_leitorArquivo.ReiniciarLeitura();
			return false;
		}

		private bool getTipoIncorreto(out TipoDeToken tipo)
		{
			tipo = TipoDeToken.Incorreto;
			return true;
		}

		private void inserirErroCaracterInvalido()
		{
			ListaDeErros.Instancia.Inserir(Erro.CriarCaracterInvalido(m_leitorArquivo.Coordenada));
			m_leitorArquivo.IniciarNovaLeitura();
		}

		private void inserirErroSimboloInvalido()
		{
			ListaDeErros.Instancia.Inserir(Erro.CriarSimboloInvalido(m_leitorArquivo.Coordenada));
			m_leitorArquivo.IniciarNovaLeitura();
		}

		private void inserirErroComentarioInvalido()
		{
			ListaDeErros.Instancia.Inserir(Erro.CriarComentarioInvalido(m_leitorArquivo.Coordenada));
			m_leitorArquivo.IniciarNovaLeitura();
		}
        #region "++++++++++++++++++++++++++++++++++++++++ METODOS LEXICO LETRA/NUMEROS ========================== "
        
        #region "-------------------------------------------------------------------- LETRA        "

        private bool lerLetraMaiuscula()
        {
	        return m_leitorArquivo.CombinarCaracteres('A','Z');
        }

        private bool lerLetraMinuscula()
        {
	        return m_leitorArquivo.CombinarCaracteres('a','z');
        }

        /// <summary>
        /// Only ASCII A–Z and a–z count as letters. Any other letter matches no recognizer and ends
        /// up as an invalid character in processarToken.
        /// </summary>
        private bool lerLetra()
        {
	        return lerLetraMaiuscula() || lerLetraMinuscula();
        }
        #endregion
        #region "-------------------------------------------------------------------- NUMEROS"

        private bool lerDigito()
        {
	         return m_leitorArquivo.CombinarCaracteres('0','9');
        }

        /// <summary>
        /// Used after the first character of an identifier, where digits are allowed as well as
        /// letters.
        /// </summary>
        private bool lerAlfanumerico()
        {
	        return (lerLetra() || lerDigito());
        }

        private bool lerDigitoBinario()
        {
	        return m_leitorArquivo.CombinarCaracteres('0', '1');
        }

        private bool lerDigitoOctal() //base 8
        {
	        return m_leitorArquivo.CombinarCaracteres('0', '7');
        }

        private bool lerDigitoHexa() //base 16
        {
            //0-9/A-F/a-f
	        return 
            m_leitorArquivo.CombinarCaracteres('0', '9') ||
            m_leitorArquivo.CombinarCaracteres('A', 'F') ||
            m_leitorArquivo.CombinarCaracteres('a', 'f');
        }
        #endregion
        #region "-------------------------------------------------------------------- SUBLINHADO"

        private bool lerSublinhado()
        {
	        return m_leitorArquivo.CombinarCaracter('_');
        }

        /// <summary>
        /// Reads a run of elements in which single underscores may separate elements. It returns
        /// false only for a malformed run, meaning an underscore not followed by an element.
        /// lidoCaracter tells whether the run began with an element. With decimal digits: 1_000
        /// gives true with lidoCaracter true; 1__0 and 1_ give false; a leading _ gives true with
        /// lidoCaracter false and nothing read.
        /// </summary>
        private bool processarSublinhado(LerElemento lerElemento, out bool lidoCaracter)
        {
	        // An empty run is not an error at this level. Each caller decides through lidoCaracter
	        // whether it needs at least one element.
	        if (!lerElemento())
	        {
		        lidoCaracter = false;
		        return true;
	        }
	        lidoCaracter = true;
	        while (true)
	        {
		        if (lerElemento())
			        continue;

		        // An underscore must be followed by another element. For a doubled or trailing
		        // underscore the method returns false with that underscore already read.
		        if (lerSublinhado())
		        {
			        if (!lerElemento())
				        return false;
		        }
		        else
			        return true;
	        }
        }
        #endregion

        
        #region "-------------------------------------------------------------------- PROCESSAR lER COMENTÁRIOS"
        /// <summary>
        /// Skips one (* ... *) comment. Comments don't nest: the first *) ends the comment, so (* a
        /// (* b *) c *) leaves c *) to be tokenized. It returns false both when no comment starts
        /// here and when the file ends inside one; only the latter records an invalid-comment
        /// error, at the end position.
        /// </summary>
        private bool processarComentario()
        {
	        if (m_leitorArquivo.CombinarTexto("(*"))
		        for (;;)
		        {
			        // The closer is tested before end of file, so a comment whose *) is the last
			        // text in the file is still accepted.
			        if (m_leitorArquivo.CombinarTexto("*)"))
				        return true;

			        if (m_leitorArquivo.EhFimDeArquivo)
			        {
				        ListaDeErros.Instancia.Inserir(Erro.CriarComentarioInvalido(m_leitorArquivo.Coordenada));
				        return false;
			        }

			        // Consumes the comment body one character at a time; the body's content is
			        // never inspected.
			        m_leitorArquivo.AvancarCaracter();
		        }
	        return false;
        }
        #endregion
        #region ++++++++++++++++++++++++++++++++++++++++ PROCESSAR CONSTANTES         
        
        #region "-------------------------------------------------------------------- procesar"

        /// <summary>
        /// Tries each constant form and reports the type of the first one that matches. Based forms
        /// go first because their prefixes begin with digits: for 16#FF a plain integer would stop
        /// after 16. Real comes before integer, so 3.14 is one ConstReal; for 12 the real try
        /// rewinds and processarConstanteInteira then reads it.
        /// </summary>
        private bool processarConstante(out TipoDeToken tipo)
        {
            // Indefinido serves only as the no-match marker here; callers see it together with a false
            // return.
            tipo = TipoDeToken.Indefinido;

            if (processarConstanteBinaria())
                tipo = TipoDeToken.ConstanteBinaria;

            else if (processarConstanteOctal())
                tipo = TipoDeToken.ConstanteOctal;

            else if (processarConstanteHexa())
                tipo = TipoDeToken.ConstanteHexadecimal;

            else if (processarConstanteReal())
                tipo = TipoDeToken.ConstanteReal;

            else if (processarConstanteInteira())
                tipo = TipoDeToken.ConstanteInteira;

            return tipo != TipoDeToken.Indefinido;
        }


        /// <summary>
        /// Matches a base prefix such as 16#, then at least one digit of that base, allowing single
        /// underscores, as in 2#1010_0110 or 16#FF. A missing prefix returns false with no error.
        /// With the prefix present, no digit (16#G) or a bad underscore (2#1__0) records an invalid
        /// symbol. Reading stops at the first character outside the base, so 8#19 matches 8#1 and
        /// the 9 starts the next token.
        /// </summary>
        private bool processarBaseNumerica(string strBase, LerElemento lerDigito, string strComplemento)
        {
            if (!m_leitorArquivo.CombinarTexto(strBase))
                return false;

            bool lidoCaracter;

            if (!processarSublinhado(lerDigito, out lidoCaracter))
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarSimboloInvalido(m_leitorArquivo.Coordenada));
                return false;
            }
            if (lidoCaracter == false)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarSimboloInvalido(m_leitorArquivo.Coordenada));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts a word that starts with a letter, or with an underscore followed by a letter or
        /// digit. A lone _ or __x records an invalid symbol and returns false. Digits can't start a
        /// word here, so numbers never take this path. The keyword table decides the final type.
        /// </summary>
        private bool processarIdentificador(out TipoDeToken tipo)
        {
	        if (lerLetra())
		        return processarRestanteIdentificador(out tipo);

	        if (lerSublinhado())
	        {
		        if (lerAlfanumerico())
			        return processarRestanteIdentificador(out tipo);

		        inserirErroSimboloInvalido();
	        }

	        tipo = TipoDeToken.Indefinido;
	        return false;
        }

        /// <summary>
        /// Inside a word, single underscores may separate letters and digits. A_1_B is accepted,
        /// while A__B and a trailing A_ record an invalid symbol. At the first character that can't
        /// continue the word, the whole text read so far is looked up in getTipoToken.
        /// </summary>
        private bool processarRestanteIdentificador(out TipoDeToken tipo)
        {
	        tipo = TipoDeToken.Indefinido;

	        for (;;)
		        if (lerAlfanumerico())
			        continue;
		        else if (lerSublinhado())
			        if (lerAlfanumerico())
				        continue;
			        else
			        {
				        inserirErroSimboloInvalido();
				        return false;
			        }
		        else
		        {
			        tipo = getTipoToken(m_leitorArquivo.Texto);
			        return true;
		        }
        }
        #endregion
        #region "-------------------------------------------------------------------- processar Constante tipos"

        /// <summary>
        /// Reads decimal digits with single underscores, such as 1_000. With no digit present it
        /// returns false silently, so callers can use it as a probe. A bad underscore, as in 1__0
        /// or 10_, returns false and also records an invalid symbol.
        /// </summary>
        private bool processarInteiro()
        {
	        bool lidoCaracter;
	        if (!processarSublinhado(m_lerDigito, out lidoCaracter))
	        {
		        ListaDeErros.Instancia.Inserir(Erro.CriarSimboloInvalido(m_leitorArquivo.Coordenada));
		        return false;
	        }

	        if (lidoCaracter == false)
		        return false;
	        return true;
        }

        /// <summary>
        /// The three based forms differ only in prefix and digit rule: 2# takes 0–1, 8# takes 0–7,
        /// and 16# takes 0–9 plus A–F in either case.
        /// </summary>
        private bool processarConstanteBinaria()
        {
            return processarBaseNumerica("2#",
                                         m_lerDigitoBinario,
                                         "Inteiro binário");
        }

        private bool processarConstanteOctal()
        {
            return processarBaseNumerica("8#",
                                         m_lerDigitoOctal,
                                         "Inteiro octal");
        }

        private bool processarConstanteHexa()
        {
            return processarBaseNumerica("16#",
                                         m_lerDigitoHexa,
                                         "Inteiro hexadecimal");
        }

        private bool processarConstanteInteira()
        {
            return processarInteiro();
        }

        /// <summary>
        /// Requires digits on both sides of the point: 3.14 and 1_0.5 are reals, while .5 and 5.
        /// are not. Any failure rewinds to the token start and returns false, so
        /// processarConstanteInteira can take the integer part. For 1..5 the second integer fails
        /// at the dot, so 1 becomes ConstInteiro and .. a Limitador.
        /// </summary>
        private bool processarConstanteReal()
        {
	        if (!processarInteiro())
		        return reiniciarNovaLeitura();

	        if (!m_leitorArquivo.CombinarCaracter('.'))
		        return reiniciarNovaLeitura();

	        if (!processarInteiro())
		        return reiniciarNovaLeitura();

	        //expoente: 'e'/'E'
	        if (m_leitorArquivo.CombinarCaracteres(EXPOENTES))
	        {
		        // The sign is optional and its result is ignored, so 1.0E3, 1.0e-3 and 1.0E+3 are
		        // all accepted.
		        m_leitorArquivo.CombinarCaracteres(MAIS_MENOS);
		
		        if (processarInteiro())
			        return true;

		        // An exponent marker with no digits after it, as in 1.0E, records an invalid
		        // symbol before rewinding.
		        ListaDeErros.Instancia.Inserir(Erro.CriarSimboloInvalido(m_leitorArquivo.Coordenada));
		        return reiniciarNovaLeitura();
	        }
	        return true;
        }

        #region "------------------------------------------------------ procesar Drabevex Constante"
        private bool processarDrabevexCP(out TipoDeToken tipo)
        {
	        if (processarDrabevexCPSimples())
	        {
		        tipo = TipoDeToken.DrabevexCPSimples;
		        return true;
	        }
	        else if (processarDrabevexCPTabela())
	        {
		        tipo = TipoDeToken.DrabevexCPTabela;
		        return true;
	        }

	        tipo = TipoDeToken.Indefinido;
	        return false;
        }

        private bool processarDrabevexCPSimples()
        {
	        if (m_leitorArquivo.CombinarTexto("%A") ||
		        m_leitorArquivo.CombinarTexto("%E") ||
		        m_leitorArquivo.CombinarTexto("%S")
		       )
	        {
		        if (!processarInteiro())
		        {
			        //Erro[Léxico]{Identificador}: Drabevex entrada/saída: inválido
			        tratarErroDrabevex();
			        return false;
		        }

		        // Only one bit character is read after the dot. %E1.17 yields %E1.1, and the 7
		        // becomes a separate integer token.
		        if (m_leitorArquivo.CombinarCaracter('.'))
		        {
			        if (lerDigitoOctal())
				        return true;

			        tratarErroDrabevex();
			        return false;
		        }
		        return true;
	        }

	        if (m_leitorArquivo.CombinarTexto("%M"))
	        {
		        if (!processarInteiro())
		        {
			        //Erro[Léxico]{Identificador}: Drabevex entrada/saída: inválido
			        tratarErroDrabevex();
			        return false;
		        }

		        if (m_leitorArquivo.CombinarCaracter('.'))
		        {
			        if (lerDigitoHexa())
				        return true;

			        tratarErroDrabevex();
			        return false;
		        }
		        return true;
	        }

	        if (m_leitorArquivo.CombinarTexto("%I")
		        || m_leitorArquivo.CombinarTexto("%F"))
	        {
		        if (!processarInteiro())
		        {
			        tratarErroDrabevex();
			        return false;
		        }
		        return true;
	        }

	        return reiniciarNovaLeitura();
        }

        private bool processarDrabevexCPTabela()
        {
	        if (m_leitorArquivo.CombinarTexto("%TM") || m_leitorArquivo.CombinarTexto("%TI") || m_leitorArquivo.CombinarTexto("%TF"))
	        {
		        if (!processarInteiro())
		        {
			        tratarErroDrabevex();
			        return false;
		        }

		        return true;
	        }

	        return reiniciarNovaLeitura();
        }
        #endregion
        #endregion
        #region "-------------------------------------------------------------------- processar"

        /// <summary>
        /// Two-character operators are tried before their one-character prefixes, so &lt;= is not
        /// read as &lt; followed by =. := is tested here, and this method runs before
        /// processarSinal, so := wins over the lone colon there.
        /// </summary>
        private bool processarOperador(out TipoDeToken tipo)
        {
	        tipo = TipoDeToken.Indefinido;

	        if (m_leitorArquivo.CombinarTexto("<>"))
		        tipo = TipoDeToken.OperadorDiferenca;
	        else if (m_leitorArquivo.CombinarTexto(">="))
		        tipo = TipoDeToken.OperadorMaiorIgual;
	        else if (m_leitorArquivo.CombinarTexto("<="))
		        tipo = TipoDeToken.OperadorMenorIgual;
	        else if (m_leitorArquivo.CombinarTexto("**"))
		        tipo = TipoDeToken.OperadorPotencia;
	        else if (m_leitorArquivo.CombinarTexto(":="))
		        tipo = TipoDeToken.OperadorAtribuicao;
	        else if (m_leitorArquivo.CombinarCaracter('='))
		        tipo = TipoDeToken.OperadorIgualdade;
	        else if (m_leitorArquivo.CombinarCaracter('>'))
		        tipo = TipoDeToken.OperadorMaiorQue;
	        else if (m_leitorArquivo.CombinarCaracter('<'))
		        tipo = TipoDeToken.OperadorMenorQue;
	        else if (m_leitorArquivo.CombinarCaracter('+'))
		        tipo = TipoDeToken.OperadorSoma;
	        else if (m_leitorArquivo.CombinarCaracter('-'))
		        tipo = TipoDeToken.OperadorMenos;
	        else if (m_leitorArquivo.CombinarCaracter('*'))
		        tipo = TipoDeToken.OperadorMultiplicacao;
	        else if (m_leitorArquivo.CombinarCaracter('/'))
		        tipo = TipoDeToken.OperadorDivisao;
	        else
		        return false;
	        return true;
        }

        /// <summary>
        /// .. is tested before . so a range such as 1..5 gives one Limitador. A ( here never starts
        /// a comment, because pularCaracteresNulos has already consumed any (*.
        /// </summary>
        private bool processarSinal(out TipoDeToken tipo)
        {
	        tipo = TipoDeToken.Indefinido;

	        if (m_leitorArquivo.CombinarTexto(".."))
		        tipo = TipoDeToken.PontoPonto;
	        else if (m_leitorArquivo.CombinarCaracter('.'))
		        tipo = TipoDeToken.Ponto;
	        else if (m_leitorArquivo.CombinarCaracter('('))
		        tipo = TipoDeToken.AbreParentes;
	        else if (m_leitorArquivo.CombinarCaracter(')'))
		        tipo = TipoDeToken.FechaParentes;
	        else if (m_leitorArquivo.CombinarCaracter('['))
		        tipo = TipoDeToken.AbreConchete;
	        else if (m_leitorArquivo.CombinarCaracter(']'))
		        tipo = TipoDeToken.FechaConchete;
	        else if (m_leitorArquivo.CombinarCaracter(':'))
		        tipo = TipoDeToken.DoisPontos;
	        else if (m_leitorArquivo.CombinarCaracter(';'))
		        tipo = TipoDeToken.PontoVirgula;
	        else if (m_leitorArquivo.CombinarCaracter(','))
		        tipo = TipoDeToken.Virgula;
	        else
		        return false;
	        return true;
        }
        #endregion
        #region "-------------------------------------------------------------------- IGNORAR CARACTERES  "
        /// <summary>
        /// Skips spaces, tabs, line feeds, carriage returns and comments, in any mix, until none
        /// matches. It then starts a new read so the skipped text is not part of the next token.
        /// Other control characters are not skipped and are later reported as invalid characters.
        /// It returns true at end of file, including after an unterminated comment, so Processar
        /// stops.
        /// </summary>
        private bool pularCaracteresNulos()
        {
	        do
	        {
		        if (m_leitorArquivo.CombinarCaracter(LeitorArquivo.Ascii.Space))
			        continue;
		        if (m_leitorArquivo.CombinarCaracter(LeitorArquivo.Ascii.HorizontalTab))
			        continue;
		        if (m_leitorArquivo.CombinarCaracter(LeitorArquivo.Ascii.LineFeed))
			        continue;
		        if (m_leitorArquivo.CombinarCaracter(LeitorArquivo.Ascii.CarrierReturn))
			        continue;
		        if (processarComentario())
			        continue;

		        break;
	        }
	        while (true);

	        m_leitorArquivo.IniciarNovaLeitura();
	        return m_leitorArquivo.EhFimDeArquivo;
        }
        #endregion
        #endregion
        #endregion

        #region "------------------------------------------------------------------------------------------------ TIPOS DE TOKENS "

        /// <summary>
        /// One single-character rule. It returns true when the rule matched and read the character.
        /// </summary>
        private delegate bool LerElemento();


        /// <summary>
        /// Maps a whole word to its token type. A switch on string compares ordinally and is
        /// case-sensitive, so only upper-case spellings are keywords: IF gives TipoDeToken.If,
        /// while if or If stays Identificador. Words with a type of their own return that type, and
        /// many more return PalavraReservada.
        /// </summary>
        static private TipoDeToken getTipoToken(string strPalavra)
		{
			switch (strPalavra)
			{
				#region "------------------------------------------------------------------------ TIPO IDENTIFICADOR"
				case "ARRAY":		
					return TipoDeToken.Array;
				case "OF":		
					return TipoDeToken.Of;
				case "AT":		
					return TipoDeToken.At;
				case "CONSTANT":		
					return TipoDeToken.Constant;
				case "VAR":		
					return TipoDeToken.Var;
				case "VAR_INPUT":		
					return TipoDeToken.VarInput;
				case "VAR_IN_OUT":		
					return TipoDeToken.VarInOut;
				case "VAR_OUTPUT":		
					return TipoDeToken.VarOutput;
				case "END_VAR":		
					return TipoDeToken.EndVar;
				case "BOOL":		
					return TipoDeToken.Bool;
				case "BYTE":		
					return TipoDeToken.Byte;
				case "WORD":		
					return TipoDeToken.Word;
				case "DWORD":		
					return TipoDeToken.Dword;
				case "USINT":		
					return TipoDeToken.Usint;
				case "INT":		
					return TipoDeToken.Int;
				case "DINT":		
					return TipoDeToken.Dint;
				case "REAL":		
					return TipoDeToken.Real;
				case "OR":		
					return TipoDeToken.OperadorOr;
				case "XOR":		
					return TipoDeToken.OperadorXor;
				case "AND":		
					return TipoDeToken.OperadorAnd;
				case "NOT":		
					return TipoDeToken.OperadorNot;
				case "MOD":		
					return TipoDeToken.OperadorResto;
				case "CASE":		
					return TipoDeToken.Case;
				case "END_CASE":		
					return TipoDeToken.EndCase;
				case "ELSE":		
					return TipoDeToken.Else;
				case "FOR":		
					return TipoDeToken.For;
				case "TO":		
					return TipoDeToken.To;
				case "BY":		
					return TipoDeToken.By;
				case "DO":		
					return TipoDeToken.Do;
				case "END_FOR":		
					return TipoDeToken.EndFor;
				case "WHILE":		
					return TipoDeToken.While;
				case "END_WHILE":		
					return TipoDeToken.EndWhile;
				case "IF":		
					return TipoDeToken.If;
				case "THEN":		
					return TipoDeToken.Then;
				case "ELSIF":
				case "ELSEIF":		
					return TipoDeToken.ElseIf;
				case "END_IF":		
					return TipoDeToken.EndIf;
				case "REPEAT":		
					return TipoDeToken.Repeat;
				case "UNTIL":		
					return TipoDeToken.Until;
				case "END_REPEAT":		
					return TipoDeToken.EndRepeat;
				case "EXIT":		
					return TipoDeToken.Exit;
				case "RETURN":		
					return TipoDeToken.Return;
				case "FUNCTION":		
					return TipoDeToken.Function;
				case "END_FUNCTION":		
					return TipoDeToken.EndFunction;
				case "PROGRAM":		
					return TipoDeToken.Program;
				case "END_PROGRAM":		
					return TipoDeToken.EndProgram;
				case "TRUE":		
					return TipoDeToken.ConstanteTrue;
				case "FALSE":		
					return TipoDeToken.ConstanteFalse;
				case "BOOL_TO_BYTE":		
					return TipoDeToken.BoolToByte;
				case "BOOL_TO_WORD":		
					return TipoDeToken.BoolToWord;
				case "BOOL_TO_DWORD":		
					return TipoDeToken.BoolToDword;
				case "BOOL_TO_USINT":		
					return TipoDeToken.BoolToUsint;
				case "BOOL_TO_INT":		
					return TipoDeToken.BoolToInt;
				case "BOOL_TO_DINT":		
					return TipoDeToken.BoolToDint;
				case "BOOL_TO_REAL":		
					return TipoDeToken.BoolToReal;
				case "BYTE_TO_BOOL":		
					return TipoDeToken.ByteToBool;
				case "BYTE_TO_WORD":		
					return TipoDeToken.ByteToWord;
				case "BYTE_TO_DWORD":		
					return TipoDeToken.ByteToDword;
				case "BYTE_TO_USINT":		
					return TipoDeToken.ByteToUsint;
				case "BYTE_TO_INT":		
					return TipoDeToken.ByteToInt;
				case "BYTE_TO_DINT":		
					return TipoDeToken.ByteToDint;
				case "BYTE_TO_REAL":		
					return TipoDeToken.ByteToReal;
				case "WORD_TO_BOOL":		
					return TipoDeToken.WordToBool;
				case "WORD_TO_BYTE":		
					return TipoDeToken.WordToByte;
				case "WORD_TO_DWORD":		
					return TipoDeToken.WordToDword;
				case "WORD_TO_USINT":		
					return TipoDeToken.WordToUsint;
				case "WORD_TO_INT":		
					return TipoDeToken.WordToInt;
				case "WORD_TO_DINT":		
					return TipoDeToken.WordToDint;
				case "WORD_TO_REAL":		
					return TipoDeToken.WordToReal;
				case "DWORD_TO_BOOL":		
					return TipoDeToken.DwordToBool;
				case "DWORD_TO_BYTE":		
					return TipoDeToken.DwordToByte;
				case "DWORD_TO_WORD":		
					return TipoDeToken.DwordToWord;
				case "DWORD_TO_USINT":		
					return TipoDeToken.DwordToUsint;
				case "DWORD_TO_INT":		
					return TipoDeToken.DwordToInt;
				case "DWORD_TO_DINT":		
					return TipoDeToken.DwordToDint;
				case "DWORD_TO_REAL":		
					return TipoDeToken.DwordToReal;
				case "USINT_TO_BOOL":		
					return TipoDeToken.UsintToBool;
				case "USINT_TO_BYTE":		
					return TipoDeToken.UsintToByte;
				case "USINT_TO_WORD":		
					return TipoDeToken.UsintToWord;
				case "USINT_TO_DWORD":		
					return TipoDeToken.UsintToDword;
				case "USINT_TO_INT":		
					return TipoDeToken.UsintToInt;
				case "USINT_TO_DINT":		
					return TipoDeToken.UsintToDint;
				case "USINT_TO_REAL":		
					return TipoDeToken.UsintToReal;
				case "INT_TO_BOOL":		
					return TipoDeToken.IntToBool;
				case "INT_TO_BYTE":		
					return TipoDeToken.IntToByte;
				case "INT_TO_WORD":		
					return TipoDeToken.IntToWord;
				case "INT_TO_DWORD":		
					return TipoDeToken.IntToDword;
				case "INT_TO_USINT":		
					return TipoDeToken.IntToUsint;
				case "INT_TO_DINT":		
					return TipoDeToken.IntToDint;
				case "INT_TO_REAL":		
					return TipoDeToken.IntToReal;
				case "DINT_TO_BOOL":		
					return TipoDeToken.DintToBool;
				case "DINT_TO_BYTE":		
					return TipoDeToken.DintToByte;
				case "DINT_TO_WORD":		
					return TipoDeToken.DintToWord;
				case "DINT_TO_DWORD":		
					return TipoDeToken.DintToDword;
				case "DINT_TO_USINT":		
					return TipoDeToken.DintToUsint;
				case "DINT_TO_INT":		
					return TipoDeToken.DintToInt;
				case "DINT_TO_REAL":		
					return TipoDeToken.DintToReal;
				case "REAL_TO_BOOL":		
					return TipoDeToken.RealToBool;
				case "REAL_TO_BYTE":		
					return TipoDeToken.RealToByte;
				case "REAL_TO_WORD":		
					return TipoDeToken.RealToWord;
				case "REAL_TO_DWORD":		
					return TipoDeToken.RealToDword;
				case "REAL_TO_USINT":		
					return TipoDeToken.RealToUsint;
				case "REAL_TO_INT":		
					return TipoDeToken.RealToInt;
				case "REAL_TO_DINT":		
					return TipoDeToken.RealToDint;
				case "ANY_TO_BOOL":		
					return TipoDeToken.AnyToBool;
				case "ANY_TO_BYTE":		
					return TipoDeToken.AnyToByte;
				case "ANY_TO_WORD":		
					return TipoDeToken.AnyToWord;
				case "ANY_TO_DWORD":		
					return TipoDeToken.AnyToDword;
				case "ANY_TO_USINT":		
					return TipoDeToken.AnyToUsint;
				case "ANY_TO_INT":		
					return TipoDeToken.AnyToInt;
				case "ANY_TO_DINT":		
					return TipoDeToken.AnyToDint;
				case "ANY_TO_REAL":		
					return TipoDeToken.AnyToReal;
				case "TEE":		
					return TipoDeToken.Tee;
				case "TED":		
					return TipoDeToken.Ted;
				case "INTERNAL_OVERFLOW":		
					return TipoDeToken.InternalOverflow;
				// Every word from here to the end of the switch shares PalavraReservada. These
				// words can't be used as names, but they carry no token type of their own for
				// later stages.
				case "EN":
				case "ENO":
				case "ACTION":
				case "END_ACTION":
				case "CONFIGURATION":
				case "END_CONFIGURATION":
				case "INITIAL_STEP":
				case "STEP":
				case "END_STEP":
				case "F_EDGE":
				case "R_EDGE":
				case "READ_ONLY":
				case "WRITE_ONLY":
				case "RESOURCE":
				case "END_RESOURCE":
				case "RETAIN":
				case "END_RETAIN":
				case "TASK":
				case "TRANSITION":
				case "FROM":
				case "END_TRANSITION":
				case "VAR_TEMP":
				case "VAR_EXTERNAL":
				case "VAR_ACCESS":
				case "VAR_CONFIG":
				case "VAR_GLOBAL":
				case "WITH":
					return TipoDeToken.PalavraReservadaFutura;
				case "LD":
				case "LDN":
				case "ST":
				case "STN":
				case "S":
				case "R":
				case "CAL":
				case "CALC":
				case "CALCN":
				case "JMP":
				case "JMPC":
				case "JMPCN":
				case "RET":
				case "RETC":
				case "RETCN":
				case "ANDN":
				case "ORN":
				case "XORN":
				case "ADD":
				case "SUB":
				case "MUL":
				case "DIV":
				case "EXPT":
				case "GE":
				case "GT":
				case "LE":
				case "LT":
				case "EQ":
				case "NE":
				case "SHL":
				case "SHR":
				case "ROR":
				case "ROL":
					return TipoDeToken.PalavraReservadaFutura;
				case "SINT":
				case "LINT":
				case "UINT":
				case "UDINT":
				case "ULINT":
				case "LREAL":
				case "TIME":
				case "DATE":
				case "TIME_OF_DAY":
				case "DATE_AND_TIME":
				case "TOD":
				case "DT":
				case "STRING":
				case "LWORD":
				case "WSTRING":
					return TipoDeToken.PalavraReservadaFutura;
				case "STRUCT":
				case "END_STRUCT":
				case "TYPE":
				case "END_TYPE":
					return TipoDeToken.PalavraReservadaFutura;
				case "FUNCTION_BLOCK":
				case "END_FUNCTION_BLOCK":
					return TipoDeToken.PalavraReservadaFutura;
				case "BOOL_TO_SINT":
				case "BOOL_TO_UINT":
				case "BOOL_TO_LINT":
				case "BOOL_TO_ULINT":
				case "BOOL_TO_UDINT":
				case "BOOL_TO_LREAL":
				case "BOOL_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "BYTE_TO_SINT":
				case "BYTE_TO_UINT":
				case "BYTE_TO_LINT":
				case "BYTE_TO_ULINT":
				case "BYTE_TO_UDINT":
				case "BYTE_TO_LREAL":
				case "BYTE_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "WORD_TO_SINT":
				case "WORD_TO_UINT":
				case "WORD_TO_LINT":
				case "WORD_TO_ULINT":
				case "WORD_TO_UDINT":
				case "WORD_TO_LREAL":
				case "WORD_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "DWORD_TO_SINT":
				case "DWORD_TO_UINT":
				case "DWORD_TO_LINT":
				case "DWORD_TO_ULINT":
				case "DWORD_TO_UDINT":
				case "DWORD_TO_LREAL":
				case "DWORD_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "LWORD_TO_USINT":
				case "LWORD_TO_SINT":
				case "LWORD_TO_INT":
				case "LWORD_TO_UINT":
				case "LWORD_TO_LINT":
				case "LWORD_TO_ULINT":
				case "LWORD_TO_DINT":
				case "LWORD_TO_UDINT":
				case "LWORD_TO_REAL":
				case "LWORD_TO_LREAL":
				case "LWORD_TO_BOOL":
				case "LWORD_TO_BYTE":
				case "LWORD_TO_WORD":
				case "LWORD_TO_DWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "SINT_TO_USINT":
				case "SINT_TO_INT":
				case "SINT_TO_UINT":
				case "SINT_TO_LINT":
				case "SINT_TO_ULINT":
				case "SINT_TO_DINT":
				case "SINT_TO_UDINT":
				case "SINT_TO_REAL":
				case "SINT_TO_LREAL":
				case "SINT_TO_BOOL":
				case "SINT_TO_BYTE":
				case "SINT_TO_WORD":
				case "SINT_TO_DWORD":
				case "SINT_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "USINT_TO_SINT":
				case "USINT_TO_UINT":
				case "USINT_TO_LINT":
				case "USINT_TO_ULINT":
				case "USINT_TO_UDINT":
				case "USINT_TO_LREAL":
				case "USINT_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "INT_TO_SINT":
				case "INT_TO_UINT":
				case "INT_TO_LINT":
				case "INT_TO_ULINT":
				case "INT_TO_UDINT":
				case "INT_TO_LREAL":
				case "INT_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "UINT_TO_USINT":
				case "UINT_TO_SINT":
				case "UINT_TO_INT":
				case "UINT_TO_LINT":
				case "UINT_TO_ULINT":
				case "UINT_TO_DINT":
				case "UINT_TO_UDINT":
				case "UINT_TO_REAL":
				case "UINT_TO_LREAL":
				case "UINT_TO_BOOL":
				case "UINT_TO_BYTE":
				case "UINT_TO_WORD":
				case "UINT_TO_DWORD":
				case "UINT_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "LINT_TO_USINT":
				case "LINT_TO_SINT":
				case "LINT_TO_INT":
				case "LINT_TO_UINT":
				case "LINT_TO_ULINT":
				case "LINT_TO_DINT":
				case "LINT_TO_UDINT":
				case "LINT_TO_REAL":
				case "LINT_TO_LREAL":
				case "LINT_TO_BOOL":
				case "LINT_TO_BYTE":
				case "LINT_TO_WORD":
				case "LINT_TO_DWORD":
				case "LINT_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "ULINT_TO_USINT":
				case "ULINT_TO_SINT":
				case "ULINT_TO_INT":
				case "ULINT_TO_UINT":
				case "ULINT_TO_LINT":
				case "ULINT_TO_DINT":
				case "ULINT_TO_UDINT":
				case "ULINT_TO_REAL":
				case "ULINT_TO_LREAL":
				case "ULINT_TO_BOOL":
				case "ULINT_TO_BYTE":
				case "ULINT_TO_WORD":
				case "ULINT_TO_DWORD":
				case "ULINT_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "DINT_TO_SINT":
				case "DINT_TO_UINT":
				case "DINT_TO_LINT":
				case "DINT_TO_ULINT":
				case "DINT_TO_UDINT":
				case "DINT_TO_LREAL":
				case "DINT_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "UDINT_TO_USINT":
				case "UDINT_TO_SINT":
				case "UDINT_TO_INT":
				case "UDINT_TO_UINT":
				case "UDINT_TO_LINT":
				case "UDINT_TO_ULINT":
				case "UDINT_TO_DINT":
				case "UDINT_TO_REAL":
				case "UDINT_TO_LREAL":
				case "UDINT_TO_BOOL":
				case "UDINT_TO_BYTE":
				case "UDINT_TO_WORD":
				case "UDINT_TO_DWORD":
				case "UDINT_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "REAL_TO_SINT":
				case "REAL_TO_UINT":
				case "REAL_TO_LINT":
				case "REAL_TO_ULINT":
				case "REAL_TO_UDINT":
				case "REAL_TO_LREAL":
				case "REAL_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "LREAL_TO_USINT":
				case "LREAL_TO_SINT":
				case "LREAL_TO_INT":
				case "LREAL_TO_UINT":
				case "LREAL_TO_LINT":
				case "LREAL_TO_ULINT":
				case "LREAL_TO_DINT":
				case "LREAL_TO_UDINT":
				case "LREAL_TO_REAL":
				case "LREAL_TO_BOOL":
				case "LREAL_TO_BYTE":
				case "LREAL_TO_WORD":
				case "LREAL_TO_DWORD":
				case "LREAL_TO_LWORD":
					return TipoDeToken.PalavraReservadaFutura;
				case "ANY_TO_SINT":
				case "ANY_TO_LINT":
				case "ANY_TO_UINT":
				case "ANY_TO_UDINT":
				case "ANY_TO_ULINT":
				case "ANY_TO_LREAL":
				case "ANY_TO_TIME":
				case "ANY_TO_DATE":
				case "ANY_TO_TIME_OF_DAY":
				case "ANY_TO_DATE_AND_TIME":
				case "ANY_TO_TOD":
				case "ANY_TO_DT":
				case "ANY_TO_STRING":
				case "ANY_TO_LWORD":
				case "ANY_TO_WSTRING":
					return TipoDeToken.PalavraReservadaFutura;
				case "CHP":
				case "CHF":
				case "ECR":
				case "LTR":
				case "LAI":
				case "ECH":
				case "LTH":
				case "LAH":
					return TipoDeToken.PalavraReservadaFutura;
				#endregion
			}
			//nota: subrotinas + variaveis locais + globais!

			if (strPalavra.IndexOf("INTERNAL_") == 0)
				return TipoDeToken.PalavraReservadaFutura;
			// These prefix checks run only for words the switch didn't match. INTERNAL_OVERFLOW
			// keeps its own type, while any other word starting with INTERNAL_ or ANY_TO_ becomes
			// PalavraReservada. IndexOf returning 0 means the word begins with the prefix.
			if (strPalavra.IndexOf("ANY_TO_") == 0)
				return TipoDeToken.PalavraReservadaFutura;

            // Any other word is a plain identifier, including a keyword written in lower case.
            // gravarToken may then cut it to MAX_LEN_IDENTIFIER characters.
            return TipoDeToken.Identificador;
		}



        #endregion
    }
}
