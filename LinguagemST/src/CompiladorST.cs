/*
 * Drives one compilation. Compilar resets the shared error list, the token list, the symbol table
 * and the next symbol address, then runs the lexical, syntax and semantic stages in that order.
 * Each later stage runs only when it is enabled and no error has been recorded so far. The
 * semantic stage writes into the caller's CodigoIntermediario, and the result returned is the
 * shared error list.
 */
using LinguagemST.AnaliseLexica;
using LinguagemST.AnaliseSemantica.Comandos;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.AnaliseSintatica;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;
using LinguagemST.Util;

namespace LinguagemST
{
    public class CompiladorST
    {
		#region Atributos

		private bool m_bAnalisaLexico;
		private bool m_bAnalisaSintatico;
		private bool m_bAnalisaSemantico;

		private ListaDeTokens m_listaTokens;
		private TabelaDeSimbolos m_tabelaSimbolos;


		/// <summary>
		/// Passed to the lexer on every run. The second constructor sets it; otherwise it is 4.
		/// </summary>
		private readonly int m_iTamanhoTab = 4;

		#endregion


		#region Construtores

		public CompiladorST()
        {
            m_bAnalisaLexico = true;
            m_bAnalisaSintatico = true;
			m_bAnalisaSemantico = true;
        }

		public CompiladorST(int iTamanhoTab)
			: this()
 		{
 			m_iTamanhoTab = iTamanhoTab;
 		}

		#endregion
		

		#region Propriedades

		/// <summary>
		/// Switching a stage off also switches off every later stage, since each stage consumes the
		/// previous stage's output. Switching a stage on does not re-enable the later ones.
		/// </summary>
		public bool AnalisaLexico
		{
			get 
            {
			    return m_bAnalisaLexico;
			}
			set 
            {
                m_bAnalisaLexico = value;
			    if (!m_bAnalisaLexico)
			        AnalisaSintatico = false;
            }
		}
		
		public bool AnalisaSintatico
		{
			get 
            {
			    return m_bAnalisaSintatico;
			}
			set 
            {
                m_bAnalisaSintatico = value;
			    if (!m_bAnalisaSintatico)
			        AnalisaSemantico = false;
            }
		}
		
		public bool AnalisaSemantico
		{
			get 
            {
			    return m_bAnalisaSemantico;
			}
			set
			{
			    m_bAnalisaSemantico = value;
			}
		}
        #endregion


        #region Metodos

        /// <summary>
        /// Reads the process-wide error list, so it reflects the most recent Compilar call on any
        /// instance.
        /// </summary>
        public Erro[] GetErros()
        {
            return ListaDeErros.Instancia.GetErros();
        }

        /// <summary>
        /// Requires a previous call to Compilar, which creates the token list; the same holds for
        /// GetSimbolos and the symbol table.
        /// </summary>
        public Token[] GetTokens()
        {
            return m_listaTokens.GetTokens();
        }

        public Simbolo[] GetSimbolos()
        {
            return m_tabelaSimbolos.GetSimbolos();
        }


        private bool analisarLexico(string strNomeModulo, string strFonte,  ListaDeTokens listaTokens, int iTamanhoTab)
		{
			if (AnalisaLexico)
			{
			    Lexico analisador = new Lexico();
			    return analisador.Processar(strNomeModulo, strFonte, listaTokens, iTamanhoTab);
            }
			return false;
		}
		
        /// <summary>
        /// Both out lists are null whenever parsing is skipped.
        /// </summary>
        private bool analisarSintatico(
            ListaDeTokens listaTokens, 
            TabelaDeSimbolos tabelaSimbolos,
            out ListaDeComandos decsVars, 
            out ListaDeComandos listaComandos,
            bool ehModuloFuncao)
		{
            listaComandos = null;
            decsVars = null;
			if (AnalisaSintatico && !ListaDeErros.TemErros)
			{
			    Sintatico analisador = new Sintatico(ehModuloFuncao);
			    return analisador.Processar(m_listaTokens, m_tabelaSimbolos, out decsVars, out listaComandos);
            }
			return false;
		}
		
		private bool analisarSemantico(   
            CodigoIntermediario codigoIntermediario,
            ListaDeComandos decsVars,
            ListaDeComandos listaComandos)
		{
			// Declarations are generated first so that their symbols exist. Range checks for every
			// memory operand in the symbol table come next, and the statements come last.
			if (AnalisaSemantico && !ListaDeErros.TemErros && decsVars != null && listaComandos != null)
			{
			    GeradorCodigo geradorCod = new GeradorCodigo(codigoIntermediario);
                decsVars.GerarComando(geradorCod);
                ConsisteDrabevex.GerarConsistenciaDosDrabevexs(m_tabelaSimbolos.GetSimbolos(), geradorCod);
                listaComandos.GerarComando(geradorCod);
			}

            // The intermediate code is always closed, even when this stage was skipped: normally
            // when no error was recorded, and with an error mark otherwise.
            if (!ListaDeErros.TemErros)
            {
                codigoIntermediario.Finalizar();
                return true;
            }
            else
            {
                codigoIntermediario.FinalizarComErro();
                return false;
            }
		}
		

		#endregion


		public ListaDeErros Compilar(
            string strNomeModulo,
            string strFonte,
            TipoCpu tipoCpu,
            bool ehModuloFuncao,
            CodigoIntermediario codigoIntermediario)
		{
            if (strFonte == null)
                throw new System.ArgumentNullException();
            if (codigoIntermediario == null)
                throw new System.ArgumentNullException();

            // Errors are kept in a shared list, so it is cleared before each compilation.
            ListaDeErros.Limpar();
            m_listaTokens = new ListaDeTokens();
			m_tabelaSimbolos = new TabelaDeSimbolos();

            // Symbol addresses are handed out from a static counter, which restarts at the block
            // start for every compilation.
            Simbolo.ProximoEndereco = CodigoIntermediarioASM.EnderecoInicialBloco;

			// Function modules and program modules get different predefined flag symbols.
			if (ehModuloFuncao)
			    m_tabelaSimbolos.InserirFlagsModuloF();
			else
                m_tabelaSimbolos.InserirFlagsModuloP();

			// The stage results are ignored. Failures show up as entries in the error list, and
			// that list decides whether the next stages run.
			analisarLexico(strNomeModulo, strFonte, m_listaTokens, m_iTamanhoTab);
            ListaDeComandos decsVar, listaComandos;
			analisarSintatico(m_listaTokens, m_tabelaSimbolos, out decsVar, out listaComandos, ehModuloFuncao);
            analisarSemantico(codigoIntermediario, decsVar, listaComandos);

            // Checks that generation released every temporary it allocated.
            GerenciadorSimbolos.VerificarVarTempNaoLiberadas();
            return ListaDeErros.Instancia;
		}
	}
}
