/*
 * Recursive-descent parser that turns a token list into declaration and command trees for a
 * module. A module holds global variable blocks, function declarations and one program block, and
 * ends at end of file. Each grammar rule is a method that returns true when it recognised its
 * construct. Optional parts are probed with Combinar and simply return false. Mandatory parts go
 * through Casar, which records an error and throws SyntaxErroExeption, so the first syntax error
 * ends the parse. Out-of-range constants, array bounds and memory operands are recorded without
 * throwing, so parsing goes on. The token cursor in m_listaDeTokens and the static
 * GerenciadorSimbolos are shared by all rules during one Processar call.
 */
namespace LinguagemST.AnaliseSintatica
{
    using LinguagemST.Tokens;
    using LinguagemST.Simbolos;
    using LinguagemST.Erros;
    using System.Collections;

    using LinguagemST.AnaliseSemantica.Comandos;
    using LinguagemST.AnaliseSemantica.Expressoes;
    using LinguagemST.AnaliseSemantica.Util;
    using LinguagemST.AnaliseSemantica;
    using LinguagemST.Util;
    using System;
    using System.Globalization;


    /// <summary>
    /// Instances hold only the module flag and, during Processar, the token list. Processar clears
    /// the static GerenciadorSimbolos, so two parses cannot overlap without sharing and resetting
    /// that state.
    /// </summary>
    internal class Sintatico
    {
        /// <summary>
        /// Smallest positive normalized single-precision value. CriarConstanteReal rejects nonzero
        /// literals whose magnitude is below it, such as 1.0E-40, instead of keeping a denormalized
        /// float.
        /// </summary>
        private const float LIMITE_INFERIOR_FLOAT = 1.17549431E-38f;
        /// <summary>
        /// Inclusive upper limits on operand addresses, one per operand kind, checked by
        /// validarDrabevexCP. An address equal to the limit is accepted, and one above it is
        /// reported as an invalid operand.
        /// </summary>
        private const int LIMITE_DRABEVEX_AUX = 511;
        private const int LIMITE_DRABEVEX_OCT = 511;
        private const int LIMITE_DRABEVEX_MEM = 9983;
        private const int LIMITE_DRABEVEX_INT = 9983;
        private const int LIMITE_DRABEVEX_REAL = 9983;
        /// <summary>
        /// Table operands are checked against these two limits instead of the per-kind ones. Both
        /// the address and the position inside the table must be at most 254.
        /// </summary>
        private const int LIMITE_DRABEVEX_TAB = 254;
        private const int LIMITE_POSICOES_TAB = 254;

        /// <summary>
        /// Passed unchanged to GerenciadorSimbolos.CriarPrograma when the program header is parsed;
        /// the parser itself never branches on it.
        /// </summary>
        private readonly bool m_ehModuloFuncao;
        /// <summary>
        /// Token cursor shared by every rule. It is set at the start of Processar and cleared after
        /// a successful parse; all Combinar and Casar calls read and advance it.
        /// </summary>
        private ListaDeTokens m_listaDeTokens;


        public Sintatico(bool ehModuloFuncao)
        {
            m_ehModuloFuncao = ehModuloFuncao;
        }

        /// <summary>
        /// Parses one whole module. Success means no error of any kind was recorded, not only no
        /// syntax error, so an out-of-range constant also makes it return false even though the
        /// trees were built. On success decsVars holds [globals, function declarations, program
        /// declarations] and listaComandos holds [program block, function blocks].
        /// </summary>
        public bool Processar(
            ListaDeTokens listaDeTokens,
            TabelaDeSimbolos tabelaSimbolos,
            out ListaDeComandos decsVars,
            out ListaDeComandos listaComandos)
        {
            // processarModulo replaces both outputs with empty lists through the same out
            // references before parsing anything. After a syntax error the caller therefore
            // receives those empty lists rather than null.
            decsVars = null;
            listaComandos = null;

            try
            {
                // Symbol state is static, so it must be cleared and pointed at this call's table
                // before any rule creates function or program symbols.
                GerenciadorSimbolos.Limpar();
                GerenciadorSimbolos.TabelaDeSimbolos = tabelaSimbolos;
                m_listaDeTokens = listaDeTokens;

                processarModulo(out decsVars, out listaComandos);

                // Only reached on success. After a SyntaxErroExeption the reference stays in place
                // until the next call overwrites it.
                m_listaDeTokens = null;
            }
            catch (SyntaxErroExeption)
            {
                // Esta exceção interna, deve propagar erro para todos os chamadores.
            }
               

            return (!ListaDeErros.TemErros);
        }


        /// <summary>
        /// Optional match. Callers treat true as the token having been consumed and read it back
        /// through Ultimo. On false nothing is reported, and the caller moves on to another
        /// alternative.
        /// </summary>
        private bool Combinar(TipoDeToken tipo)
        {
            return m_listaDeTokens.Combinar(tipo);
        }

        /// <summary>
        /// Two-token match that tells a call "name (" apart from a variable, which also starts with
        /// an identifier. After a match, the name is Penultimo.
        /// </summary>
        private bool Combinar(TipoDeToken tipo1, TipoDeToken tipo2)
        {
            return m_listaDeTokens.Combinar(tipo1, tipo2);
        }

        /// <summary>
        /// Mandatory match. It either returns true or records "expected tipo, found the current
        /// token" at the current position and throws, so a false result never reaches the caller.
        /// </summary>
        private bool Casar(TipoDeToken tipo)
        {
            if (m_listaDeTokens.Combinar(tipo))
                return true;

            ListaDeErros.Instancia.Inserir(Erro.CriarEraEsperadoToken(m_listaDeTokens.Atual.Coordenada, tipo.ToString(), m_listaDeTokens.Atual.Tipo.ToString()));
            throw new SyntaxErroExeption();
        }

        /// <summary>
        /// Turns a false result from a sub-rule that must succeed into a syntax error. The message
        /// names the current token and, when a previous token exists, the token it came after. Like
        /// the other overload, it returns true or throws.
        /// </summary>
        private bool Casar(bool ehProcessadoOk)
        {
            if (!ehProcessadoOk)
            {
                if (m_listaDeTokens.TemUltimo)
                    ListaDeErros.Instancia.Inserir(Erro.CriarNaoEraEsperadoTokenApos(m_listaDeTokens.Atual.Coordenada, m_listaDeTokens.Atual.Tipo.ToString(), m_listaDeTokens.Ultimo.Tipo.ToString()));
                else
                    ListaDeErros.Instancia.Inserir(Erro.CriarNaoEraEsperadoToken(m_listaDeTokens.Atual.Coordenada, m_listaDeTokens.Atual.Tipo.ToString()));
                throw new SyntaxErroExeption();
            }
            return ehProcessadoOk;
        }

        /// <summary>
        /// Builds an integer constant from a based literal. Everything up to and including the
        /// first '#' is dropped and underscores are removed, so "16#FF_FF" becomes "FFFF" and
        /// parses as 65535. A value that does not fit in 32 unsigned bits, such as
        /// "16#1_0000_0000", is reported as out of range and yields SimboloIndefinido.
        /// </summary>
        private Simbolo CriarConstanteBit(int iBaseNumerica)
        {
            string strTexto = m_listaDeTokens.Ultimo.Texto;
            // Without a '#', IndexOf gives -1, so the start index is 0 and the whole text is used.
            string strValor = strTexto.Substring(strTexto.IndexOf("#") + 1).Replace("_", String.Empty);
            uint iValorNumerico;

            try
            {
                // Convert.ToUInt32 reads the digits in the base chosen by the caller: 2, 8 or 16.
                iValorNumerico = Convert.ToUInt32(strValor, iBaseNumerica);
            }
            catch (System.OverflowException)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarValorForaDosLimites(m_listaDeTokens.Atual.Coordenada, strTexto));
                return Simbolo.SimboloIndefinido;
            }
            // Widened to long so the full unsigned range, up to 4294967295, is kept as a
            // non-negative integer constant.
            return Simbolo.CriarConstante(new ConstantIntegerType((long)iValorNumerico));
        }

        /// <summary>
        /// Parses a decimal integer literal from the last matched token. The sign is attached to
        /// the text before conversion, so the full Int32 range works. "-2_147_483_648" becomes
        /// -2147483648 and fits, while the same digits without the sign overflow, are reported as
        /// out of range and return SimboloIndefinido.
        /// </summary>
        private Simbolo CriarConstanteInt(bool ehNegativo)
        {
            string strTexto = m_listaDeTokens.Ultimo.Texto;
            string strValorNumerico = strTexto.Replace("_", String.Empty);

            if (ehNegativo)
            {
                // Both strings get the sign. strTexto feeds the error message so it shows the
                // literal with its minus, and strValorNumerico feeds the conversion.
                strTexto = "-" + strTexto;
                strValorNumerico = "-" + strValorNumerico;
            }

            int iValor;
            try
            {
                iValor = Convert.ToInt32(strValorNumerico);
            }
            catch (System.OverflowException)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarValorForaDosLimites(m_listaDeTokens.Atual.Coordenada, strTexto));
                return Simbolo.SimboloIndefinido;
            }
            return Simbolo.CriarConstante(new ConstantIntegerType((long)iValor));
        }

        /// <summary>
        /// Parses a real literal from the last matched token into a single-precision constant,
        /// applying the sign to the text first as CriarConstanteInt does. Zero is accepted. A
        /// nonzero magnitude below LIMITE_INFERIOR_FLOAT, or one beyond the float range, is
        /// reported as out of range and returns SimboloIndefinido.
        /// </summary>
        private Simbolo CriarConstanteReal(bool ehNegativo)
        {
            string strTexto = m_listaDeTokens.Ultimo.Texto;
            string strValorNumerico = strTexto.Replace("_", String.Empty);

            if (ehNegativo)
            {
                strTexto = "-" + strTexto;
                strValorNumerico = "-" + strValorNumerico;
            }

            try
            {
                // A fixed en-US culture makes the decimal separator always '.', whatever the
                // regional settings of the machine running the compiler.
                IFormatProvider provider = new CultureInfo("en-US", true);
                float fValorNumerico = Convert.ToSingle(strValorNumerico, provider);
                // The fValorNumerico != 0 test keeps literals like 0.0 valid while still rejecting
                // tiny values such as 1.0E-40.
                if (Math.Abs(fValorNumerico) < LIMITE_INFERIOR_FLOAT && fValorNumerico != 0)
                {
                    ListaDeErros.Instancia.Inserir(Erro.CriarValorForaDosLimites(m_listaDeTokens.Atual.Coordenada, strTexto));
                    return Simbolo.SimboloIndefinido;
                }
                return (Simbolo.CriarConstante(new ConstantRealType(fValorNumerico)));
            }
            catch (System.OverflowException)
            {
                // On .NET Framework, Convert.ToSingle throws OverflowException for values beyond
                // the float range, such as 1.0E39, and those land here.
                ListaDeErros.Instancia.Inserir(Erro.CriarValorForaDosLimites(m_listaDeTokens.Atual.Coordenada, strTexto));
                return Simbolo.SimboloIndefinido;
            }
        }


        /// <summary>
        /// Top-level grammar: zero or more global VAR blocks, zero or more FUNCTION declarations, a
        /// mandatory program block, then end of file. Global blocks are parsed with a null pou,
        /// while functions and the program use their own. Results are gathered only at the end, so
        /// a syntax error anywhere leaves both output lists empty.
        /// </summary>
        private bool processarModulo(out ListaDeComandos decsVars, out ListaDeComandos listaComandos)
        {
            listaComandos = new ListaDeComandos();
            decsVars = new ListaDeComandos();
            ListaDeComandos decsVarsGlobal;
            ListaDeComandos decsFuncoes;
            ListaDeComandos decsVarsFunc;

            if (!processarDeclaracoesVariaveis(out decsVarsGlobal, null))
                return false;
            // processarDeclaracoesFuncoes only ever returns true, so this Casar passes.
            // decsVarsFunc holds one DeclaracoesVariaveis per accepted function, in the same order
            // as decsFuncoes.
            if (!Casar(processarDeclaracoesFuncoes(out decsFuncoes, out decsVarsFunc)))
                return false;
            BlocoDePrograma blocoProg;
            DeclaracoesVariaveis decsVarsProg;
            // Unlike the sections before it, the program block is required. If the token after the
            // functions does not start one, Casar reports it here.
            if (!Casar(processarPrograma(out decsVarsProg, out blocoProg)))
                return false;
            if (!Casar(TipoDeToken.FimDeArquivo))
                return false;

            // Globals are wrapped in a DeclaracoesVariaveis with no parameter lists. decsVars thus
            // holds three entries in fixed order: globals, function declarations, program
            // declarations.
            decsVars.Inserir(new DeclaracoesVariaveis(decsVarsGlobal, null, null, null));
            decsVars.Inserir(decsVarsFunc);
            decsVars.Inserir(decsVarsProg);
            // The program block goes first in listaComandos and the function blocks after it, the
            // reverse of their order in the source.
            listaComandos.Inserir(blocoProg);
            listaComandos.Inserir(decsFuncoes);
            return true;
        }

        /// <summary>
        /// Optional input-parameter section. When the section keyword is present, it reads "names :
        /// type ;" groups until a line no longer starts with an identifier. Each group becomes one
        /// DeclaracaoParametroEntrada tied to pou, and the section end token is then required. A
        /// missing section is not an error, so the method always returns true.
        /// </summary>
        private bool processarDeclaracaoParamEntrada(out ListaDeComandos declaracoes, ProgramOrganizationUnit pou)
        {
            declaracoes = new ListaDeComandos();

            // Parâmetros de entrada? Não...
            while (true)
            {
                if (!Combinar(TipoDeToken.VarInput)) break;
                ArrayList lstIdentif;
                DataType dataType;
                while (processarDeclaracaoParametros(out lstIdentif, out dataType))
                    declaracoes.Inserir(new DeclaracaoParametroEntrada(lstIdentif, dataType, pou));
                if (!Casar(TipoDeToken.EndVar)) break;
                break;
            }
            return true;
        }

        /// <summary>
        /// Same shape as processarDeclaracaoParamEntrada, but for the output-parameter section,
        /// producing DeclaracaoParametroSaida entries. Only the program header calls it.
        /// </summary>
        private bool processarDeclaracaoParamSaida(out ListaDeComandos declaracoes, ProgramOrganizationUnit pou)
        {
            declaracoes = new ListaDeComandos();
            
            // Parâmetros de saída? Não...
            while (true)
            {
                if (!Combinar(TipoDeToken.VarOutput)) break;
                ArrayList lstIdentif;
                DataType dataType;
                while (processarDeclaracaoParametros(out lstIdentif, out dataType))
                    declaracoes.Inserir(new DeclaracaoParametroSaida(lstIdentif, dataType, pou));
                if (!Casar(TipoDeToken.EndVar)) break;
                break;
            }
            return true;
        }

        /// <summary>
        /// Same shape again for the input-output section, producing DeclaracaoParametroEntSai. The
        /// program header reads it between the input and output sections, so the three sections
        /// must appear in that order.
        /// </summary>
        private bool processarDeclaracaoParamEntSai(out ListaDeComandos declaracoes, ProgramOrganizationUnit pou)
        {
            declaracoes = new ListaDeComandos();
            
            // Parâmetros de entrada e saída? Não...
            while (true)
            {
                if (!Combinar(TipoDeToken.VarInOut)) break;
                ArrayList lstIdentif;
                DataType dataType;
                while (processarDeclaracaoParametros(out lstIdentif, out dataType))
                    declaracoes.Inserir(new DeclaracaoParametroEntSai(lstIdentif, dataType, pou));
                if (!Casar(TipoDeToken.EndVar)) break;
                break;
            }
            
            return true;
        }

        /// <summary>
        /// One parameter group: identifiers, then ':' type ';'. A missing leading identifier is the
        /// loop's stop signal and returns false without consuming anything; once an identifier is
        /// read, the rest is mandatory. Parameters take no AT address and no initial value.
        /// </summary>
        private bool processarDeclaracaoParametros(out ArrayList lstIdentificadores, out DataType dataType)
        {
            lstIdentificadores = null;
            dataType = null;

            if (!processarListaDeIdentificadores(out lstIdentificadores))
                return false;
            if (!Casar(TipoDeToken.DoisPontos))
                return false;
            if (!Casar(processarTipoDeDado(out dataType)))
                return false;
            if (!Casar(TipoDeToken.PontoVirgula))
                return false;

            return true;
        }

        /// <summary>
        /// Reads any number of consecutive VAR blocks and appends each block's list as one entry.
        /// It always returns true, so having no blocks is fine.
        /// </summary>
        private bool processarDeclaracoesVariaveis(out ListaDeComandos declaracoesVariaveis, ProgramOrganizationUnit pou)
        {
            declaracoesVariaveis = new ListaDeComandos();
            ListaDeComandos decsVariaveis;

            while (processarDeclaracaoVariaveis(out decsVariaveis, pou))
                declaracoesVariaveis.Inserir(decsVariaveis);

            return true;
        }

        /// <summary>
        /// One VAR block: the keyword, an optional CONSTANT marker, declarations until a line no
        /// longer starts with an identifier, then the mandatory end token. The CONSTANT marker
        /// applies to every declaration in the block. Without the keyword it returns false without
        /// consuming, which ends the caller's loop. An empty block is accepted.
        /// </summary>
        private bool processarDeclaracaoVariaveis(out ListaDeComandos declaracoesVariaveis, ProgramOrganizationUnit pou)
        {
            declaracoesVariaveis = null;
            if (!Combinar(TipoDeToken.Var))
                return false;

            Boolean ehConstant = false;

            if (Combinar(TipoDeToken.Constant))
                ehConstant = true;

            declaracoesVariaveis = new ListaDeComandos();
            DeclaracaoVariaveis decVariaveis;
            while (processarDeclaracaoVariavel(ehConstant, out decVariaveis, pou))
                declaracoesVariaveis.Inserir(decVariaveis);

            if (!Casar(TipoDeToken.EndVar))
                return false;

            return true;
        }

        /// <summary>
        /// One variable declaration: identifiers, an optional AT memory operand, ':', a simple or
        /// array definition, and ';'. Without AT, memoria stays null in the resulting
        /// DeclaracaoVariaveis. lstValores is an empty list for a simple type without '=', and null
        /// for an array without an initializer.
        /// </summary>
        private bool processarDeclaracaoVariavel(bool ehConstant, out DeclaracaoVariaveis decVars, ProgramOrganizationUnit pou)
        {
            decVars = null;

            ArrayList lstIdentif;
            Drabevex.KDrabevex memoria = null;

            if (!processarListaDeIdentificadores(out lstIdentif))
                return false;

            // Loop used as an if block. After AT the operand is mandatory, so AT followed directly
            // by ':' fails through Casar.
            while (true)
            {
                if (!Combinar(TipoDeToken.At))
                    break;
                
                if (!Casar(processarDrabevexCP(out memoria)))
                    return false;
                break;
            }

            if (!Casar(TipoDeToken.DoisPontos))
                return false;

            DataType dataType;
            ArrayList lstValores;

            if (!Casar(processarDefinicaoVariavel(out dataType, out lstValores)))
                return false;

            if (!Casar(TipoDeToken.PontoVirgula))
                return false;

            decVars = new DeclaracaoVariaveis(ehConstant, lstIdentif, dataType, memoria, lstValores, pou);
            return true;
        }

        /// <summary>
        /// Checks an operand's address against the inclusive limit for its kind. Table operands are
        /// tested first and use only the table limits. For example, a MEM operand at 9983 passes
        /// and one at 9984 fails, and an AUX operand at 512 fails. SCADA, ERRO and any unlisted
        /// kind return false.
        /// </summary>
        private bool validarDrabevexCP(Drabevex.KDrabevex oper)
        {
            if (oper.IsTabela())
                return (oper.GetEndereco() <= LIMITE_DRABEVEX_TAB && oper.GetPosicaoTabela() <= LIMITE_POSICOES_TAB);

            switch (oper.GetTipo())
            {
                case Drabevex.KDrabevex.TipoDrabevex.AL_AUX:
                    return (oper.GetEndereco() <= LIMITE_DRABEVEX_AUX);
                case Drabevex.KDrabevex.TipoDrabevex.AL_OCT:
                    return (oper.GetEndereco() <= LIMITE_DRABEVEX_OCT);
                case Drabevex.KDrabevex.TipoDrabevex.AL_MEM:
                    return (oper.GetEndereco() <= LIMITE_DRABEVEX_MEM);
                case Drabevex.KDrabevex.TipoDrabevex.AL_INT:
                    return (oper.GetEndereco() <= LIMITE_DRABEVEX_INT);
                case Drabevex.KDrabevex.TipoDrabevex.AL_REAL:
                    return (oper.GetEndereco() <= LIMITE_DRABEVEX_REAL);
                case Drabevex.KDrabevex.TipoDrabevex.AL_REL:
                case Drabevex.KDrabevex.TipoDrabevex.AL_NOP:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Reads a memory operand after AT. A simple operand token is used as it stands. A
        /// collection operand must be followed by '[' unsigned number ']', and its text is rebuilt
        /// as "name[n]" before KDrabevex receives it. An operand that fails validarDrabevexCP is
        /// reported over the span of its tokens, but the method still returns true so the
        /// declaration is built. It returns false when neither token kind is present.
        /// </summary>
        private bool processarDrabevexCP(out Drabevex.KDrabevex oper)
        {
            oper = null;
            // Captured before anything is consumed, so an error span starts at the operand's first
            // token.
            var coordLinhaInicio = m_listaDeTokens.Atual;

            if (Combinar(TipoDeToken.DrabevexCPSimples))
                oper = new Drabevex.KDrabevex(m_listaDeTokens.Ultimo.Texto);
            else if (Combinar(TipoDeToken.DrabevexCPTabela))
            {
                String strSimboloDrabevex = m_listaDeTokens.Ultimo.Texto;
                if (!Casar(TipoDeToken.AbreConchete))
                    return false;

                Simbolo simDrabevexNumerico;
                if (!Casar(processarNumeroNaoSinalizado(out simDrabevexNumerico)))
                    return false;

                if (!Casar(TipoDeToken.FechaConchete))
                    return false;

                // The number's symbol name supplies the index text; an index of 12 gives the
                // collection name followed by "[12]".
                oper = new Drabevex.KDrabevex(strSimboloDrabevex + "[" + simDrabevexNumerico.Nome + "]");

            }

            if (oper != null)
            {
                if (!validarDrabevexCP(oper))
                {
                    var coordLinhaFim = m_listaDeTokens.Ultimo;
                    ListaDeErros.Instancia.Inserir(Erro.CriarDrabevexInvalido(new Coordenada(coordLinhaInicio.Coordenada.PontoInicio, coordLinhaFim.Coordenada.PontoFim), oper.ToString()));
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads identifiers separated by Dot tokens, storing the tokens themselves so later stages
        /// keep their coordinates. It returns false with an empty list when the first token is not
        /// an identifier, which callers use to stop their declaration loops. After a separator,
        /// another identifier is mandatory.
        /// </summary>
        private bool processarListaDeIdentificadores(out ArrayList lstIdentifcadores)
        {
            lstIdentifcadores = new ArrayList();

            if (!Combinar(TipoDeToken.Identificador))
                return false;

            lstIdentifcadores.Add(m_listaDeTokens.Ultimo);

            while (true)
            {
                if (!Combinar(TipoDeToken.Virgula))
                    break;

                if (!Casar(TipoDeToken.Identificador))
                    return false;

                lstIdentifcadores.Add(m_listaDeTokens.Ultimo);
            }

            return true;
        }

        /// <summary>
        /// Tries a simple type with an optional single initializer first, then an array type. It
        /// returns false when neither is present, and processarDeclaracaoVariavel turns that into a
        /// syntax error.
        /// </summary>
        private bool processarDefinicaoVariavel(out DataType dataType, out ArrayList lstValores)
        {
            if (processarDefinicaoVariavelSimples(out dataType, out lstValores)) return true;
            if (processarDefinicaoVariavelArray(out dataType, out lstValores)) return true;
            return (false);
        }
        
        /// <summary>
        /// Basic type followed by an optional "= constant". lstValores is null only when no basic
        /// type is present; otherwise it is a list with zero or one constant.
        /// </summary>
        private bool processarDefinicaoVariavelSimples(out DataType baseType, out ArrayList lstValores)
        {
            lstValores = null;
            if (!processarTipoBasico(out baseType))
                return false;

            while (true)
            {
                // Allocated before the '=' test, so a declaration without an initializer gets an
                // empty list rather than null.
                lstValores = new ArrayList();
                if (!Combinar(TipoDeToken.OperadorAtribuicao))
                    break;
                
                Simbolo constante;
                // After '=' a literal constant is mandatory; identifiers and expressions are not
                // accepted as initial values.
                if (!Casar(processarConstante(out constante)))
                    return false;

                lstValores.Add(constante);
                break;
            }
            
            return true;
        }
        
        /// <summary>
        /// Array type followed by an optional bracketed initializer. When '=' is absent,
        /// processarInicializacaoDoArray leaves lstValores null and the declaration is accepted
        /// without initial values.
        /// </summary>
        private bool processarDefinicaoVariavelArray(out DataType arrayType, out ArrayList lstValores)
        {
            lstValores = null;

            if (!processarTipoArray(out arrayType))
                return false;

            processarInicializacaoDoArray(out lstValores);

            return true;
        }
        
        /// <summary>
        /// Reads ARRAY '[' lower '..' upper ']' OF basic-type, where every part after the ARRAY
        /// keyword is mandatory. If processarFaixa gives a null range, or the lower bound is
        /// negative, an error is recorded and arrayType stays null. The method still returns true,
        /// so the declaration is parsed to its end. For example, ARRAY[-1..5] OF INT reports "-1"
        /// as out of range.
        /// </summary>
        private bool processarTipoArray(out DataType arrayType)
        {
            arrayType = null;
            
            if (!Combinar(TipoDeToken.Array))
                return false;

            if (!Casar(TipoDeToken.AbreConchete))
                return false;
            
            Faixa intervaloMinMax;
            if (!Casar(processarFaixa(out intervaloMinMax)))
                return false;

            if (!Casar(TipoDeToken.FechaConchete))
                return false;
			
            if (!Casar(TipoDeToken.Of))
                return false;

            DataType tipoBasico;
            if (!Casar(processarTipoBasico(out tipoBasico)))
                return false;

            // CriarArray receives the bounds as written; a range such as 0..9 gives an array of
            // the base type with those bounds.
            if (intervaloMinMax != null)
                if (intervaloMinMax.NumeroLimiteInferior >= 0)
                    arrayType = tipoBasico.CriarArray(intervaloMinMax.NumeroLimiteInferior, intervaloMinMax.NumeroLimiteSuperior);
                else
                {
                    ListaDeErros.Instancia.Inserir(Erro.CriarValorForaDosLimites(m_listaDeTokens.Atual.Coordenada, intervaloMinMax.NumeroLimiteInferior.ToString()));
                }
            return true;
        }
        
        /// <summary>
        /// Optional "= [ constants ]" array initializer. It returns false without consuming when
        /// '=' is absent. Once '=' is seen, the brackets and at least one constant are mandatory.
        /// </summary>
        private bool processarInicializacaoDoArray(out ArrayList lstValores)
        {
            lstValores = null;

            if (!Combinar(TipoDeToken.OperadorAtribuicao))
                return false;

            if (!Casar(TipoDeToken.AbreConchete))
                return false;

            if (!Casar(processarListaDeInicElemArray(out lstValores)))
                return false;

            if (!Casar(TipoDeToken.FechaConchete))
                return false;

            return true;
        }
        
        /// <summary>
        /// Reads constants separated by Dot tokens. It returns false when the first constant is
        /// missing or when one is missing after a separator, and the caller's Casar turns that into
        /// a syntax error, so "[ ]" is rejected. The number of values is not compared with the
        /// array bounds here.
        /// </summary>
        private bool processarListaDeInicElemArray(out ArrayList lstValores)
        {
            lstValores = new ArrayList();
            Simbolo constante;
            if (!processarConstante(out constante))
                return false;
            lstValores.Add(constante);

            while (true)
            {
                if (!Combinar(TipoDeToken.Virgula))
                    break;

                if (!processarConstante(out constante))
                    return false;
                lstValores.Add(constante);
            }

            return true;
        }
        
        /// <summary>
        /// Reads "lower .. upper", where both bounds are signed integer or real literals. A missing
        /// lower bound returns false; the rest is mandatory. When Faixa.Criar returns null, this is
        /// reported as the minimum exceeding the maximum, spanning the token before last to the
        /// current token. faixa stays null while the method still returns true.
        /// </summary>
        private bool processarFaixa(out Faixa faixa)
        {
            faixa = null;
            Simbolo simNumLimiteInferior;
            if (!processarNumeroSinalizado(out simNumLimiteInferior))
                return false;
            
            if (!Casar(TipoDeToken.PontoPonto))
                return false;
            
            Simbolo simNumLimiteSuperior;
            if (!Casar(processarNumeroSinalizado(out simNumLimiteSuperior)))
                return false;

            faixa = Faixa.Criar(simNumLimiteInferior, simNumLimiteSuperior);
            if (faixa == null)
                ListaDeErros.Instancia.Inserir(Erro.CriarValorMinimoMaiorMaximo(m_listaDeTokens.Penultimo.Coordenada.JuntarCom(m_listaDeTokens.Atual.Coordenada)));

            return true;
        }

        /// <summary>
        /// Variant for CASE labels, where the lower bound has already been read as a single value.
        /// It returns false without consuming when no '..' follows, so the caller keeps the value
        /// as a single label.
        /// </summary>
        private bool processarFaixa2(Simbolo limiteInferior, out Faixa faixa)
        {
            faixa = null;
            if (!Combinar(TipoDeToken.PontoPonto))
                return false;

            Simbolo simNumLimiteSuperior;
            if (!Casar(processarNumeroSinalizado(out simNumLimiteSuperior)))
                return false;

            faixa = Faixa.Criar(limiteInferior, simNumLimiteSuperior);
            if (faixa == null)
                ListaDeErros.Instancia.Inserir(Erro.CriarValorMinimoMaiorMaximo(m_listaDeTokens.Penultimo.Coordenada.JuntarCom(m_listaDeTokens.Atual.Coordenada)));

            return true;
        }
        
        /// <summary>
        /// Type of a parameter: a basic type or an array type, without the initializer handled by
        /// processarDefinicaoVariavel.
        /// </summary>
        private bool processarTipoDeDado(out DataType dataType)
        {
            dataType = null;
            if (processarTipoBasico(out dataType))
                return true;
            if (processarTipoArray(out dataType))
                return true;
            
            return false;
        }
        
        /// <summary>
        /// Wraps a literal as an expression leaf. It is tagged with the coordinate of the literal's
        /// last token, which for a negative number is the digits rather than the sign.
        /// </summary>
        private bool processarExpressaoConstante(out ArvoreDeExpressao exp)
        {
            exp = null;
            Simbolo simValorConstante;
            if (!processarConstante(out simValorConstante))
                return false;
            
            exp = new ExpressaoConstante(simValorConstante, m_listaDeTokens.Ultimo.Coordenada);
            return true;
        }
        
        /// <summary>
        /// Tries each literal kind in turn: booleans, binary, octal and hex based literals, then
        /// decimal numbers with an optional minus. Each alternative starts with a different token
        /// kind, so at most one can match.
        /// </summary>
        private bool processarConstante(out Simbolo constante)
        {
            if (processarBooleano(out constante))
                return true;
            if (processarConstanteBinaria(out constante))
                return true;
            if (processarConstanteOctal(out constante))
                return true;
            if (processarConstanteHexa(out constante))
                return true;
            if (processarNumero(out constante))
                return true;

            return false;
        }

        /// <summary>
        /// The three based-literal rules differ only in token kind and in the base handed to
        /// CriarConstanteBit: 2 here, then 8 and 16 below.
        /// </summary>
        private bool processarConstanteBinaria(out Simbolo constante)
        {
            constante = null;
            if (!Combinar(TipoDeToken.ConstanteBinaria))
                return false;

            constante = CriarConstanteBit(2);
            return true;
        }

        private bool processarConstanteOctal(out Simbolo constante)
        {
            constante = null;
            if (!Combinar(TipoDeToken.ConstanteOctal))
                return false;

            constante = CriarConstanteBit(8);
            return true;
        }

        private bool processarConstanteHexa(out Simbolo constante)
        {
            constante = null;
            if (!Combinar(TipoDeToken.ConstanteHexadecimal))
                return false;

            constante = CriarConstanteBit(16);
            return true;
        }

        /// <summary>
        /// TRUE and FALSE map to the shared constant symbols held by Simbolo rather than new ones.
        /// </summary>
        private bool processarBooleano(out Simbolo constante)
        {
            constante = null;
            if (Combinar(TipoDeToken.ConstanteTrue))
            {
                constante = Simbolo.ConstanteTrue;
                return true;
            }
            if (Combinar(TipoDeToken.ConstanteFalse))
            {
                constante = Simbolo.ConstanteFalse;
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// The signed form is tried first and already accepts a literal without a minus. The
        /// unsigned form runs only when that attempt fails.
        /// </summary>
        private bool processarNumero(out Simbolo constante)
        {
            constante = null;
            if (processarNumeroSinalizado(out constante))
                return true;
            if (processarNumeroNaoSinalizado(out constante))
                return true;
            
            return false;
        }
        
        /// <summary>
        /// Optional minus followed by an integer or real literal. The sign is folded into the
        /// constant's value rather than becoming a unary operator, so "-5" yields the constant -5.
        /// </summary>
        private bool processarNumeroSinalizado(out Simbolo constante)
        {
            constante = null;
            Boolean ehNegativo = false;
            if (Combinar(TipoDeToken.OperadorMenos))
                ehNegativo = true;

            if (Combinar(TipoDeToken.ConstanteInteira))
            {
                constante = CriarConstanteInt(ehNegativo);
                return true;
            }
            if (Combinar(TipoDeToken.ConstanteReal))
            {
                constante = CriarConstanteReal(ehNegativo);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Integer or real literal with no sign, used where a sign is not allowed, such as the
        /// index of a collection operand.
        /// </summary>
        private bool processarNumeroNaoSinalizado(out Simbolo constante)
        {
            constante = null;
            
            if (Combinar(TipoDeToken.ConstanteInteira))
            {
                constante = CriarConstanteInt(false);
                return true;
            }
            if (Combinar(TipoDeToken.ConstanteReal))
            {
                constante = CriarConstanteReal(false);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Maps each elementary type keyword to its BaseDataType: USINT, INT, DINT, REAL, BOOL,
        /// BYTE, WORD and DWORD. It returns false without consuming when the current token is none
        /// of them.
        /// </summary>
        private bool processarTipoBasico(out DataType baseType)
        {
            baseType = null;
            if (Combinar(TipoDeToken.Usint))
            {
                baseType = BaseDataType.USINT;
                return true;
            }
            if (Combinar(TipoDeToken.Int))
            {
                baseType = BaseDataType.INT;
                return true;
            }
            if (Combinar(TipoDeToken.Dint))
            {
                baseType = BaseDataType.DINT;
                return true;
            }
            if (Combinar(TipoDeToken.Real))
            {
                baseType = BaseDataType.REAL;
                return true;
            }
            if (Combinar(TipoDeToken.Bool))
            {
                baseType = BaseDataType.BOOL;
                return true;
            }
            if (Combinar(TipoDeToken.Byte))
            {
                baseType = BaseDataType.BYTE;
                return true;
            }
            if (Combinar(TipoDeToken.Word))
            {
                baseType = BaseDataType.WORD;
                return true;
            }
            if (Combinar(TipoDeToken.Dword))
            {
                baseType = BaseDataType.DWORD;
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Reads FUNCTION declarations until the next token is not that keyword. Only functions
        /// that produced a block are kept. A block and its declarations are inserted together, so
        /// both lists stay index-aligned. It always returns true, so a module may have no
        /// functions.
        /// </summary>
        private bool processarDeclaracoesFuncoes(out ListaDeComandos declaracoesFuncoes, out ListaDeComandos declaracoesParametros)
        {
            declaracoesFuncoes = new ListaDeComandos();
            declaracoesParametros = new ListaDeComandos();
            BlocoDePrograma blocoFuncao;
            DeclaracoesVariaveis decsVars;

            while (processarDeclaracaoFuncao(out blocoFuncao, out decsVars))
                if (blocoFuncao != null)
                {
                    declaracoesFuncoes.Inserir(blocoFuncao);
                    declaracoesParametros.Inserir(decsVars);
                }

            return (true);
        }
        /// <summary>
        /// FUNCTION name ':' return type, an optional input-parameter section, local VAR blocks, a
        /// command list and END_FUNCTION; output and in-out sections are not read here. The symbol
        /// is created before its parameters and locals so they attach to its pou. If the symbol
        /// does not report EhFuncao, the body is still parsed to the end but both outputs stay
        /// null, and the method still returns true.
        /// </summary>
        private bool processarDeclaracaoFuncao(out BlocoDePrograma blocoFuncao, out DeclaracoesVariaveis decsVars)
        {
            blocoFuncao = null;
            decsVars = null;

            if (!Combinar(TipoDeToken.Function))
                return false;

            if (!Casar(TipoDeToken.Identificador))
                return (false);
            Token tkSimboloFuncao = m_listaDeTokens.Ultimo;

            if (!Casar(TipoDeToken.DoisPontos))
                return false;

            DataType returnType;
            if (!Casar(processarTipoBasico(out returnType)))
                return false;

            // Only the base type of the declared return type is passed on to the function symbol.
            Simbolo simFuncao = GerenciadorSimbolos.CriarFuncao(tkSimboloFuncao.Texto, returnType.BaseType, tkSimboloFuncao.Coordenada);
            ProgramOrganizationUnit pou = simFuncao.Pou;

            ListaDeComandos decsParamEntrada;
            if (!Casar(processarDeclaracaoParamEntrada(out decsParamEntrada, pou)))
                return false;

            ListaDeComandos decsVariaveis;
            if (!Casar(processarDeclaracoesVariaveis(out decsVariaveis, pou)))
                return false;

            ListaDeComandos listaComandos;
            if (!Casar(processarListaDeComandos(out listaComandos)))
                return false;

            if (!Casar(TipoDeToken.EndFunction))
                return false;

            if (simFuncao.EhFuncao)
            {
                decsVars = new DeclaracoesVariaveis(decsVariaveis, decsParamEntrada, null, null);
                blocoFuncao = new BlocoDePrograma(simFuncao);
                blocoFuncao.Inserir(listaComandos);
            }

            return (true);
        }
        
        /// <summary>
        /// Reads call arguments: zero or more expressions separated by Dot tokens. An empty
        /// argument list, as in "f()", is accepted and returns an empty ListaDeExpressoes. After a
        /// separator, another expression is mandatory.
        /// </summary>
        private bool processarListaDeExpressões(out ListaDeExpressoes listaExpressoes)
        {
            listaExpressoes = null;

            listaExpressoes = new ListaDeExpressoes();

            ArvoreDeExpressao exp;
            if (!processarExpressao(out exp))
                return (true);
            
            listaExpressoes.Inserir(exp);

            while (true)
            {
                if (!Combinar(TipoDeToken.Virgula))
                    break;
                if (!Casar(processarExpressao(out exp)))
                    return false;
                listaExpressoes.Inserir(exp);
            }
            
            return (true);
        }
        
        /// <summary>
        /// Program block: start keyword, name, then the input, input-output and output parameter
        /// sections, local VAR blocks and a command list, closed by the end keyword. Each section
        /// is tried once in this fixed order. A section out of order is not consumed and is then
        /// rejected by the command list. Without the start keyword it returns false, which
        /// processarModulo reports.
        /// </summary>
        private bool processarPrograma(out DeclaracoesVariaveis decsVars, out BlocoDePrograma blocoPrograma)
        {
            blocoPrograma = null;
            decsVars = null;

            if (!Combinar(TipoDeToken.Program))
                return false;

            if (!Casar(TipoDeToken.Identificador))
                return (false);
            
            // Creates the program symbol from the name token and the module flag; its pou owns
            // every parameter and local declared below.
            Simbolo simSimboloPrograma = GerenciadorSimbolos.CriarPrograma(m_listaDeTokens.Ultimo, m_ehModuloFuncao);
            ProgramOrganizationUnit pou = simSimboloPrograma.Pou;

            ListaDeComandos decsParamEntrada;
            if (!Casar(processarDeclaracaoParamEntrada(out decsParamEntrada, pou)))
                return false;

            ListaDeComandos decsParamEntSai;
            if (!Casar(processarDeclaracaoParamEntSai(out decsParamEntSai, pou)))
                return false;

            ListaDeComandos decsParamSaida;
            if (!Casar(processarDeclaracaoParamSaida(out decsParamSaida, pou)))
                return false;

            ListaDeComandos decsVariaveis;
            if (!Casar(processarDeclaracoesVariaveis(out decsVariaveis, pou)))
                return false;

            ListaDeComandos listaComandos;
            if (!Casar(processarListaDeComandos(out listaComandos)))
                return false;

            if (!Casar(TipoDeToken.EndProgram))
                return false;

            // The three parameter sections and the locals are combined into one
            // DeclaracoesVariaveis for the program.
            decsVars = new DeclaracoesVariaveis(decsVariaveis, decsParamEntrada, decsParamEntSai, decsParamSaida);
            blocoPrograma = new BlocoDePrograma(simSimboloPrograma);
            blocoPrograma.Inserir(listaComandos);
            return (true);
        }

        /// <summary>
        /// Entry to the expression grammar. Precedence runs from loosest to tightest: OR, XOR, AND,
        /// equality, relational, additive, multiplicative, unary, power, primary. So "a - b - c"
        /// becomes ((a - b) - c), and "a &lt; b = c &lt; d" becomes ((a &lt; b) = (c &lt; d)).
        /// </summary>
        private bool processarExpressao(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoOr(out exp))
                return false;
            return (true);
        }

        /// <summary>
        /// Each binary level loops, so the tree so far becomes the left operand of the next
        /// operator and its operators are left-associative. After an operator the right operand is
        /// mandatory, so a trailing "a OR" is a syntax error. The levels below follow the same
        /// pattern.
        /// </summary>
        private bool processarExpressaoOr(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoXor(out exp))
                return false;

            ArvoreDeExpressao expEsq = exp;
            while (true)
            {
                Operacao oper = null;
                if (!processarOperadorOr(out oper))
                    break;

                if (!Casar(processarExpressaoXor(out exp)))
                    return false;

                exp = new ExpressaoOperador(oper, expEsq, exp);
                expEsq = exp;
            }
            return (true);
        }

        /// <summary>
        /// XOR level, binding tighter than OR, so "a OR b XOR c" becomes (a OR (b XOR c)).
        /// </summary>
        private bool processarExpressaoXor(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoAnd(out exp))
                return false;

            ArvoreDeExpressao expEsq = exp;
            while (true)
            {
                Operacao oper = null;
                if (!processarOperadorXor(out oper))
                    break;

                if (!Casar(processarExpressaoAnd(out exp)))
                    return false;

                exp = new ExpressaoOperador(oper, expEsq, exp);
                expEsq = exp;
            }
            return (true);
        }
        
        /// <summary>
        /// AND level, binding tighter than XOR; its operands are equality comparisons.
        /// </summary>
        private bool processarExpressaoAnd(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoComparacao(out exp))
                return false;

            ArvoreDeExpressao expEsq = exp;
            while (true)
            {
                Operacao oper = null;
                if (!processarOperadorAnd(out oper))
                    break;

                if (!Casar(processarExpressaoComparacao(out exp)))
                    return false;

                exp = new ExpressaoOperador(oper, expEsq, exp);
                expEsq = exp;
            }
            return (true);
        }
        
        /// <summary>
        /// Equality level, using OperIgual and OperDiferente, which binds looser than the
        /// relational operators.
        /// </summary>
        private bool processarExpressaoComparacao(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoRelacional(out exp))
                return false;

            ArvoreDeExpressao expEsq = exp;
            while (true)
            {
                Operacao oper = null;
                if (!processarOperadorComparacao(out oper))
                    break;

                if (!Casar(processarExpressaoRelacional(out exp)))
                    return false;

                exp = new ExpressaoOperador(oper, expEsq, exp);
                expEsq = exp;
            }
            return (true);
        }
        
        /// <summary>
        /// Relational level; operands are additive expressions, so "a + 1 &gt; b" compares (a + 1)
        /// with b.
        /// </summary>
        private bool processarExpressaoRelacional(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoAdicao(out exp))
                return false;

            ArvoreDeExpressao expEsq = exp;
            while (true)
            {
                Operacao oper = null;
                if (!processarOperadorRelacional(out oper))
                    break;

                if (!Casar(processarExpressaoAdicao(out exp)))
                    return false;

                exp = new ExpressaoOperador(oper, expEsq, exp);
                expEsq = exp;
            }
            return (true);
        }

        /// <summary>
        /// Additive level. This loop reads a minus as binary before the operand rules see it, so "a
        /// - 5" subtracts. A minus right after another operator, as in "a * -5", reaches the
        /// operand rules instead.
        /// </summary>
        private bool processarExpressaoAdicao(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoMultiplicacao(out exp))
                return false;

            ArvoreDeExpressao expEsq = exp;
            while (true)
            {
                Operacao oper = null;
                if (!processarOperadorAdicao(out oper))
                    break;

                if (!Casar(processarExpressaoMultiplicacao(out exp)))
                    return false;

                exp = new ExpressaoOperador(oper, expEsq, exp);
                expEsq = exp;
            }
            return (true);
        }
        
        /// <summary>
        /// Multiplicative level: division, multiplication and modulo, all left-associative, with
        /// unary expressions as operands.
        /// </summary>
        private bool processarExpressaoMultiplicacao(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoUnaria(out exp))
                return false;

            ArvoreDeExpressao expEsq = exp;
            while (true)
            {
                Operacao oper = null;
                if (!processarOperadorMultiplicacao(out oper))
                    break;

                if (!Casar(processarExpressaoUnaria(out exp)))
                    return false;

                exp = new ExpressaoOperador(oper, expEsq, exp);
                expEsq = exp;
            }
            return (true);
        }

        /// <summary>
        /// A unary operator applies to a whole power expression, so "-x ** 2" is -(x ** 2) and "NOT
        /// a ** b" is NOT (a ** b). Without an operator it falls through to the power level.
        /// </summary>
        private bool processarExpressaoUnaria(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (processarOperacaoUnaria(out exp))
                return (true);

            if (processarExpressaoPotencia(out exp))
                return (true);
            return (false);
        }

        /// <summary>
        /// Power is left-associative like the other levels, so "2 ** 3 ** 2" becomes ((2 ** 3) **
        /// 2). Its operands are primaries.
        /// </summary>
        private bool processarExpressaoPotencia(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!processarExpressaoPrimaria(out exp))
                return false;

            ArvoreDeExpressao expEsq = exp;
            while (true)
            {
                Operacao oper = null;
                if (!processarOperadorPotencia(out oper))
                    break;

                if (!Casar(processarExpressaoPrimaria(out exp)))
                    return false;

                exp = new ExpressaoOperador(oper, expEsq, exp);
                expEsq = exp;
            }
            return (true);
        }

        /// <summary>
        /// Alternatives in order: call or type conversion, parenthesised expression, variable,
        /// literal, internal flag. Calls come before variables because both start with an
        /// identifier; a call needs the identifier and '(' together.
        /// </summary>
        private bool processarExpressaoPrimaria(out ArvoreDeExpressao exp)
        {
            exp = null;

            if (processarExpressaoChamadaDeFuncao(out exp)) return (true);
            if (processarOutraExpressao(out exp)) return (true);
            if (processarVariavelComplexa(out exp)) return (true);
            if (processarExpressaoConstante(out exp)) return (true);
            if (processarFlagsInternos(out exp)) return (true);
            return (false);
        }

        /// <summary>
        /// An internal flag token becomes an ExpressaoVariavel built directly from the token.
        /// </summary>
        private bool processarFlagsInternos(out ArvoreDeExpressao exp)
        {
            exp = null;
            Token tk;
            
            if (Combinar(TipoDeToken.InternalOverflow))
                tk = m_listaDeTokens.Ultimo;
            else return false;

            exp = new ExpressaoVariavel(tk);

            return (true);
        }
        
        /// <summary>
        /// Conversion keywords are tried before user calls; both produce an expression node.
        /// </summary>
        private bool processarExpressaoChamadaDeFuncao(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (processarFuncoesDeConversaoDeTipo(out exp))
                return (true);
            if (processarChamadaDeFuncaoUsuario(out exp))
                return (true);

            return (false);
        }
        
        /// <summary>
        /// Parses '(' expression ')'. The closing parenthesis goes through Casar(Combinar(...))
        /// rather than Casar(tipo), so a missing ')' is reported as an unexpected token instead of
        /// naming the expected one.
        /// </summary>
        private bool processarOutraExpressao(out ArvoreDeExpressao exp)
        {
            exp = null;
            if (!Combinar(TipoDeToken.AbreParentes))
                return false;
            if (!Casar(processarExpressao(out exp)))
                return false;
            if (!Casar(Combinar(TipoDeToken.FechaParentes)))
                return false;

            return (true);
        }
        
        /// <summary>
        /// Unary minus or NOT followed by a power expression; the resulting operator node has a
        /// single operand.
        /// </summary>
        private bool processarOperacaoUnaria(out ArvoreDeExpressao exp)
        {
            exp = null;
            Operacao operacaoUnaria;
            
            if (!processarOperadorUnario(out operacaoUnaria))
                return false;
            
            if (!Casar(processarExpressaoPotencia(out exp)))
                return false;
            
            exp = new ExpressaoOperador(operacaoUnaria, exp);
            return (true);
        }

        /// <summary>
        /// Adapter so processarExpressaoPrimaria can use the ExpressaoVarComplexa overload through
        /// an ArvoreDeExpressao out parameter.
        /// </summary>
        private bool processarVariavelComplexa(out ArvoreDeExpressao expVar)
        {
            ExpressaoVarComplexa exp;
            Boolean ret = processarVariavelComplexa(out exp);
            expVar = exp;
            return ret;
        }
        /// <summary>
        /// Identifier with an optional single '[' index ']'. With an index the result is an
        /// ExpressaoArray, otherwise an ExpressaoVariavel. It returns false without consuming when
        /// no identifier is present. It serves both as an operand and as an assignment target.
        /// </summary>
        private bool processarVariavelComplexa(out ExpressaoVarComplexa expVar)
        {
            expVar = null;

            Token tkSimbolo;
            if (!processarSimbolo(out tkSimbolo))
                return false;

            ArvoreDeExpressao expIndex;
            processarVariavelArray(out expIndex);

            if (tkSimbolo != null && expIndex != null)
                expVar = new ExpressaoArray(tkSimbolo, expIndex);
            else if (tkSimbolo != null && expIndex == null)
                expVar = new ExpressaoVariavel(tkSimbolo);
            return (true);
        }
        
        private bool processarSimbolo(out Token tkSimbolo)
        {
            tkSimbolo = null;
            if (!Combinar(TipoDeToken.Identificador))
                return false;

            tkSimbolo = m_listaDeTokens.Ultimo;
            return (true);
        }

        /// <summary>
        /// Optional '[' index ']' after a variable. It returns false without consuming when no '['
        /// follows, leaving expIndex null. Inside the brackets the index is mandatory.
        /// </summary>
        private bool processarVariavelArray(out ArvoreDeExpressao expIndex)
        {
            expIndex = null;
            if (!Combinar(TipoDeToken.AbreConchete))
                return false;

            if (!Casar(processarListaDeIndicesArray(out expIndex)))
                return false;
            
            if (!Casar(TipoDeToken.FechaConchete))
                return false;
            return (true);
        }
        
        /// <summary>
        /// Reads exactly one index expression; this grammar has no comma-separated indexes.
        /// </summary>
        private bool processarListaDeIndicesArray(out ArvoreDeExpressao expIndex)
        {
            expIndex = null;
            
            if (!processarExpressaoIndiceArray(out expIndex))
                return false;

            return (true);
        }
        
        /// <summary>
        /// Any full expression can serve as an index, including nested indexing such as "a[b[i]]".
        /// </summary>
        private bool processarExpressaoIndiceArray(out ArvoreDeExpressao exp)
        {
            exp = null;
            return processarExpressao(out exp);
        }
        
        /// <summary>
        /// Type conversion keywords. Each token fixes a source and a destination type, with ANY as
        /// the source for the generic forms. The argument is read with processarExpressaoPrimaria right
        /// after the keyword, and no parenthesis token is matched here. A parenthesised argument is
        /// therefore parsed by processarOutraExpressao. The node takes the coordinate of the
        /// argument's last token.
        /// </summary>
        private bool processarFuncoesDeConversaoDeTipo(out ArvoreDeExpressao exp)
        {
            exp = null;
            BaseDataType dataTypeOrigem;
            BaseDataType dataTypeDestino;

            // Every ordered pair of distinct types among BOOL, BYTE, WORD, DWORD, USINT, INT, DINT
            // and REAL has its own token, 56 in all. No token converts a type to itself.
            if (Combinar(TipoDeToken.BoolToByte))
            {
                dataTypeOrigem = BaseDataType.BOOL;
                dataTypeDestino = BaseDataType.BYTE;
            }
            else if (Combinar(TipoDeToken.BoolToWord))
            {
                dataTypeOrigem = BaseDataType.BOOL;
                dataTypeDestino = BaseDataType.WORD;
            }
            else if (Combinar(TipoDeToken.BoolToDword))
            {
                dataTypeOrigem = BaseDataType.BOOL;
                dataTypeDestino = BaseDataType.DWORD;
            }
            else if (Combinar(TipoDeToken.BoolToUsint))
            {
                dataTypeOrigem = BaseDataType.BOOL;
                dataTypeDestino = BaseDataType.USINT;
            }
            else if (Combinar(TipoDeToken.BoolToInt))
            {
                dataTypeOrigem = BaseDataType.BOOL;
                dataTypeDestino = BaseDataType.INT;
            }
            else if (Combinar(TipoDeToken.BoolToDint))
            {
                dataTypeOrigem = BaseDataType.BOOL;
                dataTypeDestino = BaseDataType.DINT;
            }
            else if (Combinar(TipoDeToken.BoolToReal))
            {
                dataTypeOrigem = BaseDataType.BOOL;
                dataTypeDestino = BaseDataType.REAL;
            }
            else if (Combinar(TipoDeToken.ByteToBool))
            {
                dataTypeOrigem = BaseDataType.BYTE;
                dataTypeDestino = BaseDataType.BOOL;
            }
            else if (Combinar(TipoDeToken.ByteToWord))
            {
                dataTypeOrigem = BaseDataType.BYTE;
                dataTypeDestino = BaseDataType.WORD;
            }
            else if (Combinar(TipoDeToken.ByteToDword))
            {
                dataTypeOrigem = BaseDataType.BYTE;
                dataTypeDestino = BaseDataType.DWORD;
            }
            else if (Combinar(TipoDeToken.ByteToUsint))
            {
                dataTypeOrigem = BaseDataType.BYTE;
                dataTypeDestino = BaseDataType.USINT;
            }
            else if (Combinar(TipoDeToken.ByteToInt))
            {
                dataTypeOrigem = BaseDataType.BYTE;
                dataTypeDestino = BaseDataType.INT;
            }
            else if (Combinar(TipoDeToken.ByteToDint))
            {
                dataTypeOrigem = BaseDataType.BYTE;
                dataTypeDestino = BaseDataType.DINT;
            }
            else if (Combinar(TipoDeToken.ByteToReal))
            {
                dataTypeOrigem = BaseDataType.BYTE;
                dataTypeDestino = BaseDataType.REAL;
            }
            else if (Combinar(TipoDeToken.WordToBool))
            {
                dataTypeOrigem = BaseDataType.WORD;
                dataTypeDestino = BaseDataType.BOOL;
            }
            else if (Combinar(TipoDeToken.WordToByte))
            {
                dataTypeOrigem = BaseDataType.WORD;
                dataTypeDestino = BaseDataType.BYTE;
            }
            else if (Combinar(TipoDeToken.WordToDword))
            {
                dataTypeOrigem = BaseDataType.WORD;
                dataTypeDestino = BaseDataType.DWORD;
            }
            else if (Combinar(TipoDeToken.WordToUsint))
            {
                dataTypeOrigem = BaseDataType.WORD;
                dataTypeDestino = BaseDataType.USINT;
            }
            else if (Combinar(TipoDeToken.WordToInt))
            {
                dataTypeOrigem = BaseDataType.WORD;
                dataTypeDestino = BaseDataType.INT;
            }
            else if (Combinar(TipoDeToken.WordToDint))
            {
                dataTypeOrigem = BaseDataType.WORD;
                dataTypeDestino = BaseDataType.DINT;
            }
            else if (Combinar(TipoDeToken.WordToReal))
            {
                dataTypeOrigem = BaseDataType.WORD;
                dataTypeDestino = BaseDataType.REAL;
            }
            else if (Combinar(TipoDeToken.DwordToBool))
            {
                dataTypeOrigem = BaseDataType.DWORD;
                dataTypeDestino = BaseDataType.BOOL;
            }
            else if (Combinar(TipoDeToken.DwordToByte))
            {
                dataTypeOrigem = BaseDataType.DWORD;
                dataTypeDestino = BaseDataType.BYTE;
            }
            else if (Combinar(TipoDeToken.DwordToWord))
            {
                dataTypeOrigem = BaseDataType.DWORD;
                dataTypeDestino = BaseDataType.WORD;
            }
            else if (Combinar(TipoDeToken.DwordToUsint))
            {
                dataTypeOrigem = BaseDataType.DWORD;
                dataTypeDestino = BaseDataType.USINT;
            }
            else if (Combinar(TipoDeToken.DwordToInt))
            {
                dataTypeOrigem = BaseDataType.DWORD;
                dataTypeDestino = BaseDataType.INT;
            }
            else if (Combinar(TipoDeToken.DwordToDint))
            {
                dataTypeOrigem = BaseDataType.DWORD;
                dataTypeDestino = BaseDataType.DINT;
            }
            else if (Combinar(TipoDeToken.DwordToReal))
            {
                dataTypeOrigem = BaseDataType.DWORD;
                dataTypeDestino = BaseDataType.REAL;
            }
            else if (Combinar(TipoDeToken.UsintToBool))
            {
                dataTypeOrigem = BaseDataType.USINT;
                dataTypeDestino = BaseDataType.BOOL;
            }
            else if (Combinar(TipoDeToken.UsintToByte))
            {
                dataTypeOrigem = BaseDataType.USINT;
                dataTypeDestino = BaseDataType.BYTE;
            }
            else if (Combinar(TipoDeToken.UsintToWord))
            {
                dataTypeOrigem = BaseDataType.USINT;
                dataTypeDestino = BaseDataType.WORD;
            }
            else if (Combinar(TipoDeToken.UsintToDword))
            {
                dataTypeOrigem = BaseDataType.USINT;
                dataTypeDestino = BaseDataType.DWORD;
            }
            else if (Combinar(TipoDeToken.UsintToInt))
            {
                dataTypeOrigem = BaseDataType.USINT;
                dataTypeDestino = BaseDataType.INT;
            }
            else if (Combinar(TipoDeToken.UsintToDint))
            {
                dataTypeOrigem = BaseDataType.USINT;
                dataTypeDestino = BaseDataType.DINT;
            }
            else if (Combinar(TipoDeToken.UsintToReal))
            {
                dataTypeOrigem = BaseDataType.USINT;
                dataTypeDestino = BaseDataType.REAL;
            }
            else if (Combinar(TipoDeToken.IntToBool))
            {
                dataTypeOrigem = BaseDataType.INT;
                dataTypeDestino = BaseDataType.BOOL;
            }
            else if (Combinar(TipoDeToken.IntToByte))
            {
                dataTypeOrigem = BaseDataType.INT;
                dataTypeDestino = BaseDataType.BYTE;
            }
            else if (Combinar(TipoDeToken.IntToWord))
            {
                dataTypeOrigem = BaseDataType.INT;
                dataTypeDestino = BaseDataType.WORD;
            }
            else if (Combinar(TipoDeToken.IntToDword))
            {
                dataTypeOrigem = BaseDataType.INT;
                dataTypeDestino = BaseDataType.DWORD;
            }
            else if (Combinar(TipoDeToken.IntToUsint))
            {
                dataTypeOrigem = BaseDataType.INT;
                dataTypeDestino = BaseDataType.USINT;
            }
            else if (Combinar(TipoDeToken.IntToDint))
            {
                dataTypeOrigem = BaseDataType.INT;
                dataTypeDestino = BaseDataType.DINT;
            }
            else if (Combinar(TipoDeToken.IntToReal))
            {
                dataTypeOrigem = BaseDataType.INT;
                dataTypeDestino = BaseDataType.REAL;
            }
            else if (Combinar(TipoDeToken.DintToBool))
            {
                dataTypeOrigem = BaseDataType.DINT;
                dataTypeDestino = BaseDataType.BOOL;
            }
            else if (Combinar(TipoDeToken.DintToByte))
            {
                dataTypeOrigem = BaseDataType.DINT;
                dataTypeDestino = BaseDataType.BYTE;
            }
            else if (Combinar(TipoDeToken.DintToWord))
            {
                dataTypeOrigem = BaseDataType.DINT;
                dataTypeDestino = BaseDataType.WORD;
            }
            else if (Combinar(TipoDeToken.DintToDword))
            {
                dataTypeOrigem = BaseDataType.DINT;
                dataTypeDestino = BaseDataType.DWORD;
            }
            else if (Combinar(TipoDeToken.DintToUsint))
            {
                dataTypeOrigem = BaseDataType.DINT;
                dataTypeDestino = BaseDataType.USINT;
            }
            else if (Combinar(TipoDeToken.DintToInt))
            {
                dataTypeOrigem = BaseDataType.DINT;
                dataTypeDestino = BaseDataType.INT;
            }
            else if (Combinar(TipoDeToken.DintToReal))
            {
                dataTypeOrigem = BaseDataType.DINT;
                dataTypeDestino = BaseDataType.REAL;
            }
            else if (Combinar(TipoDeToken.RealToBool))
            {
                dataTypeOrigem = BaseDataType.REAL;
                dataTypeDestino = BaseDataType.BOOL;
            }
            else if (Combinar(TipoDeToken.RealToByte))
            {
                dataTypeOrigem = BaseDataType.REAL;
                dataTypeDestino = BaseDataType.BYTE;
            }
            else if (Combinar(TipoDeToken.RealToWord))
            {
                dataTypeOrigem = BaseDataType.REAL;
                dataTypeDestino = BaseDataType.WORD;
            }
            else if (Combinar(TipoDeToken.RealToDword))
            {
                dataTypeOrigem = BaseDataType.REAL;
                dataTypeDestino = BaseDataType.DWORD;
            }
            else if (Combinar(TipoDeToken.RealToUsint))
            {
                dataTypeOrigem = BaseDataType.REAL;
                dataTypeDestino = BaseDataType.USINT;
            }
            else if (Combinar(TipoDeToken.RealToInt))
            {
                dataTypeOrigem = BaseDataType.REAL;
                dataTypeDestino = BaseDataType.INT;
            }
            else if (Combinar(TipoDeToken.RealToDint))
            {
                dataTypeOrigem = BaseDataType.REAL;
                dataTypeDestino = BaseDataType.DINT;
            }
            else if (Combinar(TipoDeToken.AnyToBool))
            {
                dataTypeOrigem = BaseDataType.ANY;
                dataTypeDestino = BaseDataType.BOOL;
            }
            else if (Combinar(TipoDeToken.AnyToByte))
            {
                dataTypeOrigem = BaseDataType.ANY;
                dataTypeDestino = BaseDataType.BYTE;
            }
            else if (Combinar(TipoDeToken.AnyToWord))
            {
                dataTypeOrigem = BaseDataType.ANY;
                dataTypeDestino = BaseDataType.WORD;
            }
            else if (Combinar(TipoDeToken.AnyToDword))
            {
                dataTypeOrigem = BaseDataType.ANY;
                dataTypeDestino = BaseDataType.DWORD;
            }
            else if (Combinar(TipoDeToken.AnyToUsint))
            {
                dataTypeOrigem = BaseDataType.ANY;
                dataTypeDestino = BaseDataType.USINT;
            }
            else if (Combinar(TipoDeToken.AnyToInt))
            {
                dataTypeOrigem = BaseDataType.ANY;
                dataTypeDestino = BaseDataType.INT;
            }
            else if (Combinar(TipoDeToken.AnyToDint))
            {
                dataTypeOrigem = BaseDataType.ANY;
                dataTypeDestino = BaseDataType.DINT;
            }
            else if (Combinar(TipoDeToken.AnyToReal))
            {
                dataTypeOrigem = BaseDataType.ANY;
                dataTypeDestino = BaseDataType.REAL;
            }
            else return false;

            // Once a conversion keyword is consumed, an argument is mandatory.
            if (!Casar(processarExpressaoPrimaria(out exp)))
                return false;

            exp = new ExpressaoConversaoTipos(exp, dataTypeOrigem, dataTypeDestino, m_listaDeTokens.Ultimo.Coordenada);
            return true;
        }

        /// <summary>
        /// Operator helpers: each consumes its operator token and returns a new Operacao. Otherwise
        /// it returns false without consuming, which ends the caller's loop.
        /// </summary>
        private bool processarOperadorOr(out Operacao operacao)
        {
            operacao = null;
            if (Combinar(TipoDeToken.OperadorOr))
                operacao = new Operacao(TipoDeOperacao.OR);

            return (operacao != null);
        }
        private bool processarOperadorXor(out Operacao operacao)
        {
            operacao = null;
            if (Combinar(TipoDeToken.OperadorXor))
                operacao = new Operacao(TipoDeOperacao.XOR);

            return (operacao != null);
        }
        private bool processarOperadorAnd(out Operacao operacao)
        {
            operacao = null;
            if (Combinar(TipoDeToken.OperadorAnd))
                operacao = new Operacao(TipoDeOperacao.AND);

            return (operacao != null);
        }
        /// <summary>
        /// Equality uses the OperIgual token, which is distinct from the Igual token matched by
        /// assignment, FOR and initializers.
        /// </summary>
        private bool processarOperadorComparacao(out Operacao operacao)
        {
            operacao = null;
            if (Combinar(TipoDeToken.OperadorIgualdade))
                operacao = new Operacao(TipoDeOperacao.EQ);
            else if (Combinar(TipoDeToken.OperadorDiferenca))
                operacao = new Operacao(TipoDeOperacao.NE);

            return (operacao != null);
        }
        /// <summary>
        /// Relational operators map one to one: greater, less, greater-or-equal, less-or-equal.
        /// </summary>
        private bool processarOperadorRelacional(out Operacao operacao)
        {
            operacao = null;
            if (Combinar(TipoDeToken.OperadorMaiorQue))
                operacao = new Operacao(TipoDeOperacao.GT);
            else if (Combinar(TipoDeToken.OperadorMenorQue))
                operacao = new Operacao(TipoDeOperacao.LT);
            else if (Combinar(TipoDeToken.OperadorMaiorIgual))
                operacao = new Operacao(TipoDeOperacao.GE);
            else if (Combinar(TipoDeToken.OperadorMenorIgual))
                operacao = new Operacao(TipoDeOperacao.LE);

            return (operacao != null);
        }
        private bool processarOperadorAdicao(out Operacao operacao)
        {
            operacao = null;
            if (Combinar(TipoDeToken.OperadorSoma))
                operacao = new Operacao(TipoDeOperacao.ADD);
            else if (Combinar(TipoDeToken.OperadorMenos))
                operacao = new Operacao(TipoDeOperacao.SUB);

            return (operacao != null);
        }
        private bool processarOperadorMultiplicacao(out Operacao operacao)
        {
            operacao = null;
            if (Combinar(TipoDeToken.OperadorDivisao))
                operacao = new Operacao(TipoDeOperacao.DIV);
            else if (Combinar(TipoDeToken.OperadorMultiplicacao))
                operacao = new Operacao(TipoDeOperacao.MUL);
            else if (Combinar(TipoDeToken.OperadorResto))
                operacao = new Operacao(TipoDeOperacao.MOD);

            return (operacao != null);
        }
        /// <summary>
        /// TestarProximo looks one token ahead, and a minus directly before an integer literal is
        /// left alone. The literal rule then folds it into a negative constant, so "-2 ** 2"
        /// becomes ((-2) ** 2). Any other minus becomes unary minus, such as one before a variable,
        /// a parenthesis or a real literal. For example, "-1.5" is MenosUnario applied to 1.5.
        /// </summary>
        private bool processarOperadorUnario(out Operacao operacao)
        {
            operacao = null;
            if (m_listaDeTokens.Atual.Tipo != TipoDeToken.OperadorMenos || !m_listaDeTokens.TestarProximo(TipoDeToken.ConstanteInteira))
                if (Combinar(TipoDeToken.OperadorMenos))
                    operacao = new Operacao(TipoDeOperacao.NEG);
                else if (Combinar(TipoDeToken.OperadorNot))
                    operacao = new Operacao(TipoDeOperacao.NOT);

            return (operacao != null);
        }
        /// <summary>
        /// Single power token; the left-associativity comes from the loop in
        /// processarExpressaoPotencia.
        /// </summary>
        private bool processarOperadorPotencia(out Operacao operacao)
        {
            operacao = null;
            if (Combinar(TipoDeToken.OperadorPotencia))
                operacao = new Operacao(TipoDeOperacao.EXPT);

            return (operacao != null);
        }
        
        /// <summary>
        /// Command list: command ';' repeated. A command slot may be empty, so ";" or ";;" is
        /// accepted and adds no node. At least one ';' is required: if the first is missing it
        /// returns false and callers report it through Casar, so "IF c THEN" followed directly by
        /// END_IF is rejected. Later iterations stop at the first empty slot not followed by ';'
        /// and return true; a command there without its ';' is reported.
        /// </summary>
        private bool processarListaDeComandos(out ListaDeComandos listaComandos)
        {
            listaComandos = null;
            listaComandos = new ListaDeComandos();

            ArvoreDeComando cmd;
            // The result is not needed here. When no command starts at this token, cmd stays null
            // and only the ';' is required.
            processarComando(out cmd);

            bool ret;
            if (!Combinar(TipoDeToken.PontoVirgula))
                ret = false;
            else
            {
                if (cmd != null)
                    listaComandos.Inserir(cmd);
                while (true)
                {
                    processarComando(out cmd);
                    if (!Combinar(TipoDeToken.PontoVirgula))
                    {
                        // A command read here must still end with ';'.
                        if (cmd != null)
                            Casar(TipoDeToken.PontoVirgula);
                        ret = true;
                        break;
                    }

                    if (cmd != null)
                        listaComandos.Inserir(cmd);
                }
            }

            return (ret);
        }
        
        /// <summary>
        /// Keyword commands are tried first, then a call (identifier followed by '('), and finally
        /// assignment, which claims any other leading identifier. It returns false with cmd null
        /// when no command starts at the current token.
        /// </summary>
        private bool processarComando(out ArvoreDeComando cmd)
        {
            cmd = null;
            if (processarComandoIF(out cmd)) return true;
            if (processarComandoCASE(out cmd)) return true;
            if (processarComandoFOR(out cmd)) return true;
            if (processarComandoWHILE(out cmd)) return true;
            if (processarComandoREPEAT(out cmd)) return true;
            if (processarComandoRETURN(out cmd)) return true;
            if (processarComandoEXIT(out cmd)) return true;
            if (processarComandoChamadaFuncao(out cmd)) return true;
            if (processarComandoAtribuicao(out cmd)) return true;
            return false;
        }

        /// <summary>
        /// A call used as a statement; the function's result is not used.
        /// </summary>
        private bool processarComandoChamadaFuncao(out ArvoreDeComando cmd)
        {
            cmd = null;

            if (processarChamadaDeFuncaoUsuario(out cmd))
                return (true);
            return (false);
        }

        /// <summary>
        /// Expression form of a call. Known functions become ExpressaoChamadaDeFuncao. An unknown
        /// name is still parsed and yields an ExpressaoNula at the closing parenthesis, so parsing
        /// continues past it.
        /// </summary>
        private bool processarChamadaDeFuncaoUsuario(out ArvoreDeExpressao exp)
        {
            exp = null;

            ChamadaDeFuncao chamadaFuncao;
            if (!processarChamadaDeFuncaoUsuario(out chamadaFuncao))
                return false;

            if (chamadaFuncao != null)
                exp = new ExpressaoChamadaDeFuncao(chamadaFuncao);
            else exp = new ExpressaoNula(m_listaDeTokens.Ultimo.Coordenada);
            return (true);
        }

        /// <summary>
        /// Statement form of a call; an unknown function yields a ComandoNulo instead of a call
        /// command.
        /// </summary>
        private bool processarChamadaDeFuncaoUsuario(out ArvoreDeComando cmd)
        {
            cmd = null;

            ChamadaDeFuncao chamadaFuncao;
            if (!processarChamadaDeFuncaoUsuario(out chamadaFuncao))
                return false;

            if (chamadaFuncao != null)
                cmd = new ComandoChamadaDeFuncao(chamadaFuncao);
            else cmd = new ComandoNulo();
            return (true);
        }

        /// <summary>
        /// Shared call syntax: name and '(' matched together, then arguments, then ')'. The name is
        /// resolved through GerenciadorSimbolos.PesquisarFuncao only after the whole call is
        /// consumed. When the lookup gives SimboloIndefinido, chamadaFuncao stays null but the
        /// method returns true. Choosing the placeholder node is left to the two overloads above.
        /// </summary>
        private bool processarChamadaDeFuncaoUsuario(out LinguagemST.AnaliseSemantica.Util.ChamadaDeFuncao chamadaFuncao)
        {
            chamadaFuncao = null;
            if (!Combinar(TipoDeToken.Identificador, TipoDeToken.AbreParentes))
                return (false);
            // The two-token match consumed both the name and '(', so the name is one token back.
            Token tkSimboloFuncao = m_listaDeTokens.Penultimo;

            ListaDeExpressoes listaExpressoes;
            if (!Casar(processarListaDeExpressões(out listaExpressoes)))
                return false;

            if (!Casar(TipoDeToken.FechaParentes))
                return false;

            Simbolo simFuncao = GerenciadorSimbolos.PesquisarFuncao(tkSimboloFuncao);
            if (!simFuncao.Equals(Simbolo.SimboloIndefinido))
                chamadaFuncao = new ChamadaDeFuncao(simFuncao, listaExpressoes, tkSimboloFuncao.Coordenada);
            return (true);
        }
        /// <summary>
        /// Assignment: variable, optionally indexed, then Igual, then an expression. Once a
        /// variable is read, Igual and the expression are mandatory, so a statement that starts
        /// with an identifier and is not a call must be an assignment.
        /// </summary>
        private bool processarComandoAtribuicao(out ArvoreDeComando cmd)
        {
            cmd = null;

            ExpressaoVarComplexa expVar;
            if (!processarVariavelComplexa(out expVar))
                return false;

            if (!Casar(TipoDeToken.OperadorAtribuicao))
                return false;

            ArvoreDeExpressao expToAssign;
            if (!Casar(processarExpressao(out expToAssign)))
                return false;
            
            cmd = new ComandoAtribuicao(expVar, expToAssign);
            return (true);
        }
        
        /// <summary>
        /// IF expr THEN list, any number of ELSIF expr THEN list, an optional ELSE list, then
        /// END_IF. Each test is inserted immediately before its command list, so the i-th test
        /// pairs with the i-th list inside ComandoIF. Only the ELSE list is stored separately.
        /// </summary>
        private bool processarComandoIF(out ArvoreDeComando cmd)
        {
            cmd = null;
            // Created before the keyword check and discarded when the current token is not IF.
            ComandoIF cmdIf = new ComandoIF();

            if (!Combinar(TipoDeToken.If))
                return false;

            ArvoreDeExpressao expIF;
            if (!Casar(processarExpressao(out expIF)))
                return false;
            
            if (!Casar(TipoDeToken.Then))
                return false;
            
            ListaDeComandos lstComandos;
            if (!Casar(processarListaDeComandos(out lstComandos)))
                return false;
            
            cmdIf.InserirExpressãoTeste(expIF);
            cmdIf.InserirListaComando(lstComandos);

            while (true)
            {
                if (!Combinar(TipoDeToken.ElseIf))
                    break;
                
                if (!Casar(processarExpressao(out expIF)))
                    return false;
                
                if (!Casar(TipoDeToken.Then))
                    return false;

                if (!Casar(processarListaDeComandos(out lstComandos)))
                    return false;
                
                cmdIf.InserirExpressãoTeste(expIF);
                cmdIf.InserirListaComando(lstComandos);
            }
            // Loop used as an if block, so at most one ELSE is read. A second ELSE is then
            // rejected by the END_IF match.
            while (true)
            {
                if (!Combinar(TipoDeToken.Else))
                    break;

                if (!Casar(processarListaDeComandos(out lstComandos)))
                    return false;

                cmdIf.ListaComandosElse = lstComandos;
                break;
            }

            if (!Casar(TipoDeToken.EndIf))
                return false;

            cmd = cmdIf;
            return (true);
        }
        
        /// <summary>
        /// CASE expr OF, one or more clauses, an optional ELSE list, then END_CASE. The first
        /// clause is mandatory through Casar, and the empty do-while reads further clauses until
        /// processarCasos returns false. cmd is set before the clauses are read, but any syntax
        /// error inside them throws out of the whole parse.
        /// </summary>
        private bool processarComandoCASE(out ArvoreDeComando cmd)
        {
            cmd = null;
            
            if (!Combinar(TipoDeToken.Case))
                return false;

            ArvoreDeExpressao expCase;
            if (!Casar(processarExpressao(out expCase)))
                return false;

            if (!Casar(TipoDeToken.Of))
                return false;

            ComandoCASE cmdCase = new ComandoCASE(expCase);
            cmd = cmdCase;
            
            if (!Casar(processarCasos(cmdCase)))
                return false;

            // Empty body: processarCasos does all the work and adds each clause to cmdCase.
            do
            {
            } while (processarCasos(cmdCase));

            while (true)
            {
                if (!Combinar(TipoDeToken.Else))
                    break;
                
                ListaDeComandos lstComandos;
                if (!Casar(processarListaDeComandos(out lstComandos)))
                    return false;
                cmdCase.ListaComandosElse = lstComandos;
                break;
            }

            if (!Casar(TipoDeToken.EndCase))
                return false;

            return (true);
        }
        
        /// <summary>
        /// One clause: labels ':' command list. It returns false without consuming when the next
        /// token does not start a numeric label, which ends the clause loop before ELSE or
        /// END_CASE. A clause's command list ends at the next label, because a number does not
        /// start a command.
        /// </summary>
        private bool processarCasos(ComandoCASE cmdCase)
        {
            if (!processarListaDeCasos(cmdCase))
                return false;

            if (!Casar(TipoDeToken.DoisPontos))
                return false;

            ListaDeComandos lstComandos;
            if (!Casar(processarListaDeComandos(out lstComandos)))
                return false;
            
            cmdCase.InserirListaComandos(lstComandos);
            return (true);
        }
        
        /// <summary>
        /// Labels separated by Dot tokens. Each label is added to cmdCase as it is read, before the
        /// ':' is checked.
        /// </summary>
        private bool processarListaDeCasos(ComandoCASE cmdCase)
        {
            if (!processarElementoListaCasos(cmdCase))
                return false;

            while (true)
            {
                if (!Combinar(TipoDeToken.Virgula))
                    break;
                
                if (!Casar(processarElementoListaCasos(cmdCase)))
                    return false;
            }

            return (true);
        }
        
        /// <summary>
        /// A label is a signed integer or real literal, optionally followed by '..' and an upper
        /// bound. For example, "1..5, 8:" adds the range 1 to 5 and then the single value 8.
        /// Booleans, based literals and identifiers are not accepted as labels.
        /// </summary>
        private bool processarElementoListaCasos(ComandoCASE cmdCase)
        {
            Simbolo simCondicao;
            if (processarNumeroSinalizado(out simCondicao))
            {
                Faixa range;
                if (processarFaixa2(simCondicao, out range))
                {
                    // Both label forms take the coordinate of the label's last token.
                    cmdCase.InserirFaixa(range, m_listaDeTokens.Ultimo.Coordenada);
                    return (true);
                }
                
                cmdCase.InserirCondicao(simCondicao, m_listaDeTokens.Ultimo.Coordenada);
                
                return (true);
            }
            
            return (false);
        }

        /// <summary>
        /// FOR var = start TO end [BY step] DO list END_FOR. The control variable is a plain
        /// identifier with no index, and expBy stays null when BY is absent.
        /// </summary>
        private bool processarComandoFOR(out ArvoreDeComando cmd)
        {
            cmd = null;

            Token tk;
            ArvoreDeExpressao expInicio;
            ArvoreDeExpressao expFim;
            ArvoreDeExpressao expBy = null;

            if (!Combinar(TipoDeToken.For))
                return false;

            if (!Casar(processarVariavelDeControle(out tk)))
                return false;

            if (!Casar(TipoDeToken.OperadorAtribuicao))
                return false;

            if (!Casar(processarExpressao(out expInicio)))
                return false;

            if (!Casar(TipoDeToken.To))
                return false;

            if (!Casar(processarExpressao(out expFim)))
                return false;

            // BY is optional, but once present its expression is mandatory.
            if (Combinar(TipoDeToken.By))
                if (!Casar(processarExpressao(out expBy)))
                    return false;

            if (!Casar(TipoDeToken.Do))
                return false;

            ListaDeComandos lstComandos;
            if (!Casar(processarListaDeComandos(out lstComandos)))
                return false;

            if (!Casar(TipoDeToken.EndFor))
                return false;

            cmd = new ComandoFOR(tk, expInicio, expFim, expBy, lstComandos);
            return (true);
        }

        private bool processarVariavelDeControle(out Token tkVarControle)
        {
            return processarSimbolo(out tkVarControle);
        }

        /// <summary>
        /// WHILE expr DO list END_WHILE; the test comes before the body.
        /// </summary>
        private bool processarComandoWHILE(out ArvoreDeComando cmd)
        {
            cmd = null;

            if (!Combinar(TipoDeToken.While))
                return false;

            ArvoreDeExpressao expTeste;
            if (!Casar(processarExpressao(out expTeste)))
                return false;

            if (!Casar(TipoDeToken.Do))
                return false;

            ListaDeComandos lstComandos;
            if (!Casar(processarListaDeComandos(out lstComandos)))
                return false;

            if (!Casar(TipoDeToken.EndWhile))
                return false;

            cmd = new ComandoWHILE(expTeste, lstComandos);
            return (true);
        }
        
        /// <summary>
        /// REPEAT list UNTIL expr END_REPEAT. The body is parsed before the test, and ComandoREPEAT
        /// receives the test first.
        /// </summary>
        private bool processarComandoREPEAT(out ArvoreDeComando cmd)
        {
            cmd = null;

            if (!Combinar(TipoDeToken.Repeat))
                return false;

            ListaDeComandos lstComandos;
            if (!Casar(processarListaDeComandos(out lstComandos)))
                return false;

            if (!Casar(TipoDeToken.Until))
                return false;

            ArvoreDeExpressao expTeste;
            if (!Casar(processarExpressao(out expTeste)))
                return false;

            if (!Casar(TipoDeToken.EndRepeat))
                return false;

            cmd = new ComandoREPEAT(expTeste, lstComandos);
            return (true);
        }

        /// <summary>
        /// EXIT is a single keyword and keeps its coordinate; the trailing ';' is matched by
        /// processarListaDeComandos.
        /// </summary>
        private bool processarComandoEXIT(out ArvoreDeComando cmd)
        {
            cmd = null;

            if (!Combinar(TipoDeToken.Exit))
                return false;

            cmd = new ComandoEXIT(m_listaDeTokens.Ultimo.Coordenada);
            return (true);
        }

        /// <summary>
        /// RETURN is also a single keyword with its coordinate. The parser makes no check here on
        /// the block that encloses it.
        /// </summary>
        private bool processarComandoRETURN(out ArvoreDeComando cmd)
        {
            cmd = null;

            if (!Combinar(TipoDeToken.Return))
                return false;

            cmd = new ComandoRETURN(m_listaDeTokens.Ultimo.Coordenada);
            return (true);
        }
    }
}
