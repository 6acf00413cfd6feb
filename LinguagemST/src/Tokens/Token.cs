/*
 * Holds one immutable lexical token: its source coordinate, its raw text and its type. TokenUtil
 * later writes these three values to XML.
 */
using LinguagemST.Util;

namespace LinguagemST.Tokens
{
    public class Token
    {
        private readonly Coordenada m_referencia;
        private readonly string     m_strTexto;

        private readonly TipoDeToken m_tipo;

        public Token(Coordenada referencia, string strTexto, TipoDeToken tipo)
        {
            m_referencia = referencia;
            m_strTexto   = strTexto;
            m_tipo       = tipo;
        }

        public Coordenada Coordenada
        {
            get { return m_referencia; }
        }

        public string Texto
        {
            get { return m_strTexto; }
        }

        public TipoDeToken Tipo
        {
            get { return m_tipo; }
        }
    }
}
