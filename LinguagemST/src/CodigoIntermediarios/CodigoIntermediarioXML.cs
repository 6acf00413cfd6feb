/*
 * Records intermediate instructions as an XML document held in memory. The constructor creates one
 * root element named CodigoIntermediario. Every Gravar call that writes output adds one child
 * element through criarCodigoIntermediario (the parameter calls one per parameter), so children
 * appear in the order of the calls.
 * Each element is named after the command or operation, and its attributes hold symbols' full
 * names or numbers as decimal text. The result is read through Ast or GetXML or written with
 * SalvarXML, while FinalizarComErro empties the root.
 */
using Drabevex;
using System.Xml;
using LinguagemST.Util;
using LinguagemST.Simbolos;

namespace LinguagemST.CodigoIntermediarios
{
    public class CodigoIntermediarioXML : CodigoIntermediario
    {
        /// <summary>
        /// Attribute names used on instruction elements; one name can hold different things per
        /// element, e.g. "label" holds the called function on CALL and the target on jumps.
        /// </summary>
        private static readonly string ATRIB_RESULT = "result";
        private static readonly string ATRIB_OPER1 = "oper1";
        private static readonly string ATRIB_OPER2 = "oper2";
        private static readonly string ATRIB_ARRAY = "array";
        private static readonly string ATRIB_INDEX = "index";
        private static readonly string ATRIB_NAME = "name";
        private static readonly string ATRIB_LABEL = "label";
        private static readonly string ATRIB_FIRST = "first";
        private static readonly string ATRIB_LAST = "last";
        private static readonly string ATRIB_VALUE = "value";
        private static readonly string ATRIB_NUMBER = "number";

        /// <summary>
        /// Element names for instructions that have no Operacao value of their own; moves,
        /// operations and jumps are named from Operacao or TipoDeOperacao text instead.
        /// </summary>
        private static readonly string CMD_LABEL = "LABEL";
        private static readonly string CMD_PARAM = "PARAM";
        private static readonly string CMD_CALL = "CALL";
        private static readonly string CMD_RETURN = "RETURN";
        private static readonly string CMD_MEMSET = "MEMSET";
        private static readonly string CMD_LINE = "LINE";
        private static readonly string CMD_TYPECAST = "TYPECAST";
        private static readonly string CMD_GET_INDEX = "GET_INDEX";
        private static readonly string CMD_SET_INDEX = "SET_INDEX";
        private static readonly string CMD_ENDPROGRAM = "END_PROGRAM";

        private static readonly string CMD_LOAD_PARAM_IN = "LOAD_PARAM_IN";
        private static readonly string CMD_LOAD_PARAM_IN_OUT = "LOAD_PARAM_IN_OUT";
        private static readonly string CMD_UNLOAD_PARAM_IN_OUT = "UNLOAD_PARAM_IN_OUT";
        private static readonly string CMD_UNLOAD_PARAM_OUT = "UNLOAD_PARAM_OUT";

        private static readonly string CMD_CHECK_PARAM_IN = "CHECK_PARAM_IN";
        private static readonly string CMD_CHECK_PARAM_IN_OUT = "CHECK_PARAM_IN_OUT";
        private static readonly string CMD_CHECK_PARAM_OUT = "CHECK_PARAM_OUT";
        private static readonly string CMD_CHECK_PARAMS_CHF = "CHECK_PARAMS_CHF";

        private static readonly string CMD_CHECK_OPER = "CHECK_OPER";
        private static readonly string CMD_END_CHECK_OPER = "END_CHECK_OPER";

        /// <summary>
        /// Document built by this writer; every Gravar call changes it in place for the life of the
        /// object.
        /// </summary>
        private XmlDocument m_documento;
        /// <summary>
        /// Single root element; all instruction elements are appended here.
        /// </summary>
        private XmlElement m_elemRaiz;

        public CodigoIntermediarioXML(bool ehModuloFuncao)
            : base(ehModuloFuncao)
        {
            m_documento = new XmlDocument();
            m_elemRaiz = m_documento.CreateElement("CodigoIntermediario");
            m_documento.AppendChild(m_elemRaiz);
        }

        #region Funçoes privadas

        /// <summary>
        /// Creates the element and appends it to the root at once, so callers only add attributes
        /// and document order follows call order.
        /// </summary>
        private XmlElement criarCodigoIntermediario(string strNome)
        {
            XmlElement temp = m_documento.CreateElement(strNome);
            m_elemRaiz.AppendChild(temp);
            return temp;
        }
        /// <summary>
        /// Returns the live document, the same instance GetXML returns, so elements recorded later
        /// also appear in it.
        /// </summary>
        public XmlDocument Ast
        {
            get { return m_documento; }
        }
        /// <summary>
        /// Saves the document to the named file as it stands at the moment of the call.
        /// </summary>
        public void SalvarXML(string strNomeArquivo)
        {
            m_documento.Save(strNomeArquivo);
        }
        public XmlDocument GetXML()
        {
            return m_documento;
        }
        #endregion

        #region Gravar

        /// <summary>
        /// KDrabevex is not a Simbolo, so its own ToString text is stored in oper1.
        /// </summary>
        public override void GravarCheckOper(KDrabevex oper)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_CHECK_OPER);
            temp.SetAttribute(ATRIB_OPER1, oper.ToString());
        }

        public override void GravarEndCheckOper()
        {
            XmlElement temp = criarCodigoIntermediario(CMD_END_CHECK_OPER);
        }

        /// <summary>
        /// The name attribute shows the destination type first: if oper1's type prints as INT and
        /// result's as REAL, it reads "REAL &lt;== INT".
        /// </summary>
        public override void GravarTypeCast(Simbolo result, Simbolo oper1)
        {
            string strName = string.Format("{1} <== {0}", oper1.DataType.ToString(), result.DataType.ToString());
            XmlElement temp = criarCodigoIntermediario(CMD_TYPECAST);
            temp.SetAttribute(ATRIB_RESULT, result.NomeCompleto);
            temp.SetAttribute(ATRIB_OPER1, oper1.NomeCompleto);
            temp.SetAttribute(ATRIB_NAME, strName);
        }

        public override void GravarMov(Simbolo result, Simbolo oper1)
        {
            // The element name is the text of Operacao.MOV, the same naming the unary and binary
            // operations use.
            XmlElement temp = criarCodigoIntermediario(Operacao.MOV.ToString());
            temp.SetAttribute(ATRIB_RESULT, result.NomeCompleto);
            temp.SetAttribute(ATRIB_OPER1, oper1.NomeCompleto);
        }

        public override void GravarOperacaoUnaria(Operacao oper, Simbolo result, Simbolo oper1)
        {
            XmlElement temp = criarCodigoIntermediario(oper.ToString());
            temp.SetAttribute(ATRIB_RESULT, result.NomeCompleto);
            temp.SetAttribute(ATRIB_OPER1, oper1.NomeCompleto);
        }

        /// <summary>
        /// The element name is the operation's text; the attributes are result, oper1 and oper2.
        /// </summary>
        public override void GravarOperacaoBinaria(Operacao oper, Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            XmlElement temp = criarCodigoIntermediario(oper.ToString());
            temp.SetAttribute(ATRIB_RESULT, result.NomeCompleto);
            temp.SetAttribute(ATRIB_OPER1, oper1.NomeCompleto);
            temp.SetAttribute(ATRIB_OPER2, oper2.NomeCompleto);
        }

        public override void GravarSalto(Simbolo label)
        {
            // The unconditional jump is named from TipoDeOperacao.JMP, not Operacao, and carries
            // only the target label.
            XmlElement temp = criarCodigoIntermediario(TipoDeOperacao.JMP.ToString());
            temp.SetAttribute(ATRIB_LABEL, label.NomeCompleto);
        }

        /// <summary>
        /// A conditional jump has no result attribute: the element is named by the relational
        /// operation and holds the two compared operands and the target label.
        /// </summary>
        public override void GravarSaltoCondicional(Operacao oper, Simbolo oper1, Simbolo oper2, Simbolo label)
        {
            XmlElement temp = criarCodigoIntermediario(oper.ToString());
            temp.SetAttribute(ATRIB_OPER1, oper1.NomeCompleto);
            temp.SetAttribute(ATRIB_OPER2, oper2.NomeCompleto);
            temp.SetAttribute(ATRIB_LABEL, label.NomeCompleto);
        }

        public override void GravarGetIndex(Simbolo result, Simbolo array, Simbolo index)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_GET_INDEX);
            temp.SetAttribute(ATRIB_RESULT, result.NomeCompleto);
            temp.SetAttribute(ATRIB_ARRAY, array.NomeCompleto);
            temp.SetAttribute(ATRIB_INDEX, index.NomeCompleto);
        }

        public override void GravarSetIndex(Simbolo array, Simbolo index, Simbolo oper1)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_SET_INDEX);
            temp.SetAttribute(ATRIB_ARRAY, array.NomeCompleto);
            temp.SetAttribute(ATRIB_INDEX, index.NomeCompleto);
            temp.SetAttribute(ATRIB_OPER1, oper1.NomeCompleto);
        }

        /// <summary>
        /// The called function's full name goes in the label attribute; the overload below also
        /// records the symbol that receives the return value.
        /// </summary>
        public override void GravarCall(Simbolo funcao)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_CALL);
            temp.SetAttribute(ATRIB_LABEL, funcao.NomeCompleto);
        }

        public override void GravarCall(Simbolo funcao, Simbolo result)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_CALL);
            temp.SetAttribute(ATRIB_LABEL, funcao.NomeCompleto);
            temp.SetAttribute(ATRIB_RESULT, result.NomeCompleto);
        }

        /// <summary>
        /// name holds the formal parameter and oper1 the value passed to it.
        /// </summary>
        public override void GravarParam(Simbolo par, Simbolo oper1)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_PARAM);
            temp.SetAttribute(ATRIB_NAME, par.NomeCompleto);
            temp.SetAttribute(ATRIB_OPER1, oper1.NomeCompleto);
        }

        public override void GravarLabel(Simbolo label)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_LABEL);
            temp.SetAttribute(ATRIB_LABEL, label.NomeCompleto);
        }

        public override void GravarReturn(Simbolo name)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_RETURN);
            temp.SetAttribute(ATRIB_NAME, name.NomeCompleto);
        }

        /// <summary>
        /// first holds iEndInicial, last holds iQtdBytes and value holds the fill byte, all as
        /// decimal text; e.g. (100, 4, 0) gives first="100" last="4" value="0".
        /// </summary>
        public override void GravarMemSet(int iEndInicial, int iQtdBytes, byte byValor)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_MEMSET);
            temp.SetAttribute(ATRIB_FIRST, iEndInicial.ToString());
            temp.SetAttribute(ATRIB_LAST, iQtdBytes.ToString());
            temp.SetAttribute(ATRIB_VALUE, byValor.ToString());
        }

        public override void GravarLine(int iLinha)
        {
            XmlElement temp = criarCodigoIntermediario(CMD_LINE);
            temp.SetAttribute(ATRIB_NUMBER, iLinha.ToString());
        }

        public override void GravarEndProgram()
        {
            XmlElement temp = criarCodigoIntermediario(CMD_ENDPROGRAM);
        }

        public override void Finalizar()
        {
        }

        #endregion

        #region Funções dos parâmetros

        /// <summary>
        /// Writes one element with the given command name, a number attribute and the parameter
        /// under a caller-chosen attribute. Unlike the other methods, it uses the short Nome rather
        /// than NomeCompleto.
        /// </summary>
        private void GravarParametro(string strComando, string strAtributo, int iNumero, Simbolo param)
        {
            XmlElement temp = criarCodigoIntermediario(strComando);
            temp.SetAttribute(ATRIB_NUMBER, iNumero.ToString());
            temp.SetAttribute(strAtributo, param.Nome);
        }

        /// <summary>
        /// One element per parameter, numbered by its place among the descriptors: the inputs from
        /// 0 and the in-out parameters after the iNumero inputs; the outputs are numbered from 0.
        /// </summary>
        public override void GravarLoadParamIn(int iNumero, Simbolo[] parametros)
        {
            for (int i = 0; i < parametros.Length; i++)
                GravarParametro(CMD_LOAD_PARAM_IN, ATRIB_RESULT, i, parametros[i]);
        }

        public override void GravarLoadParamInOut(int iNumero, Simbolo[] parametros)
        {
            for (int i = 0; i < parametros.Length; i++)
                GravarParametro(CMD_LOAD_PARAM_IN_OUT, ATRIB_RESULT, iNumero + i, parametros[i]);
        }

        public override void GravarUnloadParamInOut(int iNumero, Simbolo[] parametros)
        {
            for (int i = 0; i < parametros.Length; i++)
                GravarParametro(CMD_UNLOAD_PARAM_IN_OUT, ATRIB_OPER1, iNumero + i, parametros[i]);
        }

        public override void GravarUnloadParamOut(Simbolo[] parametros)
        {
            for (int i = 0; i < parametros.Length; i++)
                GravarParametro(CMD_UNLOAD_PARAM_OUT, ATRIB_OPER1, i, parametros[i]);
        }
        public override void GravarCheckParamOut(Simbolo[] parametros)
        {
            for (int i = 0; i < parametros.Length; i++)
                GravarParametro(CMD_CHECK_PARAM_OUT, ATRIB_OPER1, i, parametros[i]);
        }
        /// <summary>
        /// RemoveAll drops every instruction element and any attribute of the root, but the root
        /// itself stays. Ast, GetXML and SalvarXML then give an empty CodigoIntermediario element.
        /// </summary>
        public override void FinalizarComErro()
        {
            m_elemRaiz.RemoveAll();
        }
        #endregion
    }
}
