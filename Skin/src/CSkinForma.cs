/*
 * Abstract base for a setting's shape (list, numeric or operand). It reads the common bit width
 * from a Forma XML element, lets each subclass parse the rest and attach to its screen, and
 * declares type query, cloning and value formatting.
 */
using System;
using System.Xml;

namespace Skin
{
    public abstract class CSkinForma
    {
		public enum TipoForma
		{
			Indefinido, Lista, Numerico, Drabevex
		}
		public static readonly String IDS_ELEMENTO_FORMA = "Forma";
		public static readonly String IDS_ATRIB_QTDBITS = "QtdBits";
        private ushort m_wQtdBits;
        protected CSkinTela m_pTela;
		public abstract bool GetValorConfigurado(ulong dwConfig, out string strValor);

        public CSkinForma()
        {
            m_wQtdBits = 0;
            m_pTela = null;
        }

        public ushort GetQtdBits()
        { return m_wQtdBits; }

        public bool SetForma(XmlNode node)
        {
			// A node with another name is refused with false before anything is read; a missing
			// QtdBits attribute or text outside 0–65535 throws instead.
			if (node.LocalName != IDS_ELEMENTO_FORMA)
			{
				return false;
			}
            
            m_wQtdBits = System.Convert.ToUInt16(node.Attributes[IDS_ATRIB_QTDBITS].InnerText);
            return setFormaEspecializado(node);
        }

		protected abstract void setTelaEspecializado(CSkinTela pTela);
        protected abstract bool setFormaEspecializado(XmlNode node);
        
        public void SetTela(CSkinTela pTela)
        {
            m_pTela = pTela;
            setTelaEspecializado(pTela);
        }

		public abstract TipoForma GetTipo();
        public abstract CSkinForma Clone();


    }
}
