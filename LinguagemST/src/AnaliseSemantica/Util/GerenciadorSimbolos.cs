/*
 * Keeps one shared symbol table and a current scope name behind static methods, so the semantic
 * passes can declare and resolve program, variable, array and function symbols without passing
 * state around. Lookups build their key from the scope name, a colon and the symbol name, or use
 * the bare name at global scope. Every creation and lookup reads the current scope, so callers
 * must set it with the SetEscopo methods first. A failed declaration or lookup records an error in
 * ListaDeErros and returns Simbolo.SimboloIndefinido, so analysis can go on. Label numbering and
 * temporary variables belong to one compilation and are reset by Limpar.
 */
using System;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;
using LinguagemST.Util;
using LinguagemST.Erros;

namespace LinguagemST.AnaliseSemantica.Util
{
    internal class GerenciadorSimbolos
    {
        #region Atributos

        /// <summary>
        /// Single instance created when the type loads; every public member is static and works on
        /// it.
        /// </summary>
        private static readonly GerenciadorSimbolos c_instancia = new GerenciadorSimbolos();

        /// <summary>
        /// Next label number; it starts at 0 and only Limpar resets it.
        /// </summary>
        private int m_iContadorLabels;
        /// <summary>
        /// An empty string means global scope; any other value prefixes the keys built for lookup.
        /// </summary>
        private string m_strNomeEscopoAtual;
        private TabelaDeSimbolos m_tabelaSimbolos;
        private ListaVarTemp m_listaVarTemp;

        #endregion

        #region Construtor

        private GerenciadorSimbolos()
        {
            m_strNomeEscopoAtual = string.Empty;
            m_tabelaSimbolos = new TabelaDeSimbolos();
            m_listaVarTemp = new ListaVarTemp();
        }

        #endregion

        #region Propriedades

        private static GerenciadorSimbolos Instancia
        {
            get { return GerenciadorSimbolos.c_instancia; }
        }

        public static string Escopo
        {
            get { return GerenciadorSimbolos.c_instancia.m_strNomeEscopoAtual; }
        }

        /// <summary>
        /// Setting this replaces the table used by every insert and lookup; Limpar does not touch
        /// it.
        /// </summary>
        public static TabelaDeSimbolos TabelaDeSimbolos
        {
            set { Instancia.m_tabelaSimbolos = value; }
            get { return Instancia.m_tabelaSimbolos; }
        }

        #endregion

        #region General Methods

        public static void SetEscopoGlobal()
        {
            Instancia.m_strNomeEscopoAtual = string.Empty;
        }

        public static void SetEscopoProgram()
        {
            Instancia.m_strNomeEscopoAtual = "PROGRAM";
        }

        public static void SetEscopo(string strEscopo)
        {
            Instancia.m_strNomeEscopoAtual = strEscopo;
        }

        //------------------------

        private static string getNomeCompleto(string strNomeEscopo, string strNomeSimbolo)
        {
            // Example: scope "PROGRAM" and name "x" give "PROGRAM:x", while an empty scope gives
            // "x", the global key.
            if (strNomeEscopo == string.Empty)
                return strNomeSimbolo;
            return string.Format("{0}:{1}", strNomeEscopo, strNomeSimbolo); ;
        }

        //------------------------

        public static Simbolo InserirSimbolo(Simbolo simbolo, Coordenada refSimbolo)
        {
            // Duplicates are found by the symbol's own NomeCompleto, so the same name in two
            // scopes does not clash.
            if (Instancia.m_tabelaSimbolos.Procurar(simbolo.NomeCompleto) == null)
            {
                Instancia.m_tabelaSimbolos.Inserir(simbolo);
                return simbolo;
            }
            else
            {
                // The duplicate is reported at refSimbolo, and the table keeps the symbol that was
                // declared first.
                ListaDeErros.Instancia.Inserir(Erro.CriarSimboloJaDeclarado(refSimbolo, simbolo.Nome));
                return Simbolo.SimboloIndefinido;
            }
        }

        //------------------------

        public static Simbolo InserirSimbolo(Simbolo simbolo)
        {
            // Same check as the overload above, but a clash throws instead of adding an error
            // entry.
            if (Instancia.m_tabelaSimbolos.Procurar(simbolo.NomeCompleto) == null)
            {
                Instancia.m_tabelaSimbolos.Inserir(simbolo);
                return simbolo;
            }
            throw new ArgumentException();
        }

        //------------------------

        public static Simbolo CriarPrograma(Token tkPrograma, bool ehModuloFuncao)
        {
            // The program symbol is built from the token's text and position only, with no scope
            // argument, unlike variables and arrays.
            Simbolo simPrograma = Simbolo.CriarPrograma(tkPrograma.Texto, tkPrograma.Coordenada, ehModuloFuncao);
            return InserirSimbolo(simPrograma, tkPrograma.Coordenada);
        }

        public static Simbolo CriarVariavel(
            string strNomeVariavel, BaseDataType baseType, Drabevex.KDrabevex drabevexCP, Acesso acesso, Coordenada refVariavel)
        {
            // The variable is bound to whatever scope is current at this call, so the scope must
            // be set before declarations are processed.
            Simbolo simVariavel = Simbolo.CriarVariavel(strNomeVariavel, Instancia.m_strNomeEscopoAtual, baseType, drabevexCP, acesso, refVariavel);
            return InserirSimbolo(simVariavel, refVariavel);
        }

        public static Simbolo CriarArray(
            string strNomeArray, BaseDataType baseType, Drabevex.KDrabevex drabevexCP, Acesso acesso, int iLimiteInferior, int iLimiteSuperior, Coordenada refArray)
        {
            // The bounds are wrapped with the element type in an ArrayDataType, and the array is
            // then inserted like a variable.
            Simbolo simArray = Simbolo.CriarArray(
                strNomeArray, Instancia.m_strNomeEscopoAtual, new ArrayDataType(baseType, iLimiteInferior, iLimiteSuperior), drabevexCP, acesso, refArray);
            return InserirSimbolo(simArray, refArray);
        }

        public static Simbolo CriarProximaLabel()
        {
            // Post-increment makes the first label __LABEL_0, then __LABEL_1 and so on; the label
            // is returned without being inserted into the table.
            Simbolo labelSimbolo = Simbolo.CriarLabel("__LABEL_" + Instancia.m_iContadorLabels++, Instancia.m_strNomeEscopoAtual);
            return labelSimbolo;
        }

        public static Simbolo CriarFuncao(string strNomeFuncao, BaseDataType tipoRetorno, Coordenada refFuncao)
        {
            Simbolo simFuncao = Simbolo.CriarFuncao(strNomeFuncao, tipoRetorno, refFuncao);

            simFuncao = InserirSimbolo(simFuncao, refFuncao);

            // Only a newly inserted function gets its return variable inserted, and a clash there
            // is reported at the function's position. The result of that insert is not checked,
            // and the function is returned either way.
            if (simFuncao.Equals(Simbolo.SimboloIndefinido) == false)
            {
                InserirSimbolo(simFuncao.Funcao.VarRetorno, refFuncao);
                return simFuncao;
            }
            return Simbolo.SimboloIndefinido;
        }

        /// <summary>
        /// Resets label numbering, scope and temporary variables for a new compilation; the symbol
        /// table stays as it was set.
        /// </summary>
        public static void Limpar()
        {
            Instancia.m_iContadorLabels = 0;
            Instancia.m_strNomeEscopoAtual = "";
            Instancia.m_listaVarTemp = new ListaVarTemp();
        }

        #endregion

        #region Pesquisar Methods

        /// <summary>
        /// An undeclared name and a name of the wrong kind get different errors at the token's
        /// position; both cases return SimboloIndefinido.
        /// </summary>
        public static Simbolo PesquisarVariavel(Token tkVariavel)
        {
            Simbolo simVariavel = PesquisarSimbolo(tkVariavel.Texto);
            if (simVariavel == null)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarVariavelNaoDeclarada(tkVariavel.Coordenada, tkVariavel.Texto));
                return Simbolo.SimboloIndefinido;
            }
            else if (!simVariavel.EhVariavel)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhVariavel(tkVariavel.Coordenada, tkVariavel.Texto));
                return Simbolo.SimboloIndefinido;
            }
            return simVariavel;
        }

        /// <summary>
        /// Same pattern as PesquisarVariavel, with errors specific to arrays.
        /// </summary>
        public static Simbolo PesquisarArray(Token tkArray)
        {
            Simbolo simVariavel = PesquisarSimbolo(tkArray.Texto);
            if (simVariavel == null)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarArrayNaoDeclarado(tkArray.Coordenada, tkArray.Texto));
                return Simbolo.SimboloIndefinido;
            }
            else if (!simVariavel.EhArray)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhArray(tkArray.Coordenada, tkArray.Texto));
                return Simbolo.SimboloIndefinido;
            }
            return simVariavel;
        }

        /// <summary>
        /// Same pattern again, for function symbols.
        /// </summary>
        public static Simbolo PesquisarFuncao(Token tkFuncao)
        {
            Simbolo simFuncao = PesquisarSimbolo(tkFuncao.Texto);
            if (simFuncao == null)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarFuncaoNaoDeclarada(tkFuncao.Coordenada, tkFuncao.Texto));
                return Simbolo.SimboloIndefinido;
            }
            else if (!simFuncao.EhFuncao)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhFuncao(tkFuncao.Coordenada, tkFuncao.Texto));
                return Simbolo.SimboloIndefinido;
            }
            return simFuncao;
        }

        public static Simbolo PesquisarSimbolo(string strNome)
        {
            // Example: in scope "PROGRAM", "x" is tried first as "PROGRAM:x" and then as "x", so a
            // local symbol hides a global one of the same name. At global scope the second lookup
            // would repeat the first, so it is skipped.
            Simbolo simbolo = pesquisarSimboloNoEscopoAtual(strNome);
            if ((simbolo == null) && (Instancia.m_strNomeEscopoAtual != string.Empty))
                simbolo = pesquisarSimboloNoEscopoGlobal(strNome);
            return simbolo;
        }

        //------------------------

        private static Simbolo pesquisarSimboloNoEscopoAtual(string strNome)
        {
            return Instancia.m_tabelaSimbolos.Procurar(getNomeCompleto(Instancia.m_strNomeEscopoAtual, strNome));
        }

        private static Simbolo pesquisarSimboloNoEscopoGlobal(string strNome)
        {
            return Instancia.m_tabelaSimbolos.Procurar(getNomeCompleto(string.Empty, strNome)); ;
        }

        #endregion

        #region Xml Methods

        public static void GerarXmlTabelaSimbolos()
        {
        }

        #endregion

        #region Variáveis Temporárias

        public static Simbolo AlocarVariavelTemporaria(BaseDataType baseType)
        {
            // Invalid types are rejected here, before they reach the temporary list.
            if (!baseType.EhValido)
                throw new ArgumentException("Tipo inválido");

            return Instancia.m_listaVarTemp.Alocar(baseType);
        }

        public static void LiberarVariavelTemporaria(Simbolo varTemp)
        {
            Instancia.m_listaVarTemp.Liberar(varTemp);
        }

        public static void VerificarVarTempNaoLiberadas()
        {
            Instancia.m_listaVarTemp.VerificarVarTempNaoLiberadas();
        }

        public static void DescartarTodasVarTemp() 
        {
            Instancia.m_listaVarTemp.DescartarTodasVarTemp();
        }

        #endregion
    }
}
