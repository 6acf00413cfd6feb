/*
 * Builds a screen from an XML Tela element and owns its configuration byte array and its ordered
 * list of fields. SetTela sizes the array from QtdBytesConfig, applies the ByteDefault values, and
 * turns every other child element into a CSkinLinha bound to this screen. The fields do not keep
 * the bytes themselves; callers pass the array to the fields' read and write methods.
 */
using System;
using System.Xml;

namespace Skin
{
	public class CSkinTela
	{
		private System.Collections.ArrayList m_lstSkinLinhas = new System.Collections.ArrayList();
		private string m_strTitulo;
		private byte[] m_byABytesConfig;

		public static readonly string IDS_ELEMENTO_TELA = "Tela";
		public static readonly string IDS_ATRIB_TITULO = "Titulo";
		public static readonly string IDS_ATRIB_QTD_BYTES = "QtdBytesConfig";
		public static readonly string IDS_ELEMENTO_BYTEDEFAULT = "ByteDefault";
		public static readonly string IDS_ATRIB_POSICAO = "Posicao";
		public static readonly string IDS_ATRIB_VALOR = "Valor";

		public CSkinTela()
		{
		}

		public Boolean SetTela(System.Xml.XmlNode node)
		{
			if (node.LocalName != IDS_ELEMENTO_TELA)
				return false;

			m_strTitulo = node.Attributes[IDS_ATRIB_TITULO].InnerText;
			int qtdBytes = Convert.ToUInt16(node.Attributes[IDS_ATRIB_QTD_BYTES].InnerText);

			// A new byte array already holds zeros; ByteDefault children then set single
			// positions, and a Posicao at or beyond QtdBytesConfig throws.
			m_byABytesConfig = new Byte[qtdBytes];
			for (int i=0; i<qtdBytes; i++)
				m_byABytesConfig[i] = 0;

			XmlNodeList xmlLinhas = node.ChildNodes;
			m_lstSkinLinhas.Clear();
			CSkinLinha linha=null;
			foreach (XmlNode child in xmlLinhas)
			{
				if (child.LocalName == IDS_ELEMENTO_BYTEDEFAULT)
				{
					UInt16 iIndice = Convert.ToUInt16(child.Attributes[IDS_ATRIB_POSICAO].InnerText);
					Byte byValor = Convert.ToByte(child.Attributes[IDS_ATRIB_VALOR].InnerText);
					m_byABytesConfig[iIndice] = byValor;
				}
				else
				{
					linha = new CSkinLinha();
					linha.SetLinha(child);
					linha.SetTela(this);
					
					// A clone is stored, so the list holds a copy with its own form and
					// interpreter.
					m_lstSkinLinhas.Add(linha.Clone());
				}
			}

			return true;
		}

		public string GetTitulo()
		{
			return m_strTitulo;
		}

		public int GetQtdLinhas()
		{
			return m_lstSkinLinhas.Count;
		}

		public int GetQtdBytesConfiguracao()
		{
			return m_byABytesConfig.Length;
		}

		/// <summary>
		/// Returns the live array rather than a copy, so writes through it change this screen.
		/// </summary>
		public byte[] GetBytesConfiguracao()
		{
			return m_byABytesConfig;
		}

		public Boolean SetBytesConfiguracao(byte[] pby)
		{
			// Keeps a copy of pby, then rebinds every field to this screen so their expressions
			// see the new state.
			m_byABytesConfig = (byte[]) pby.Clone();

			foreach (CSkinLinha linha in m_lstSkinLinhas)
			{
				linha.SetTela(this);
			}
			return true;
		}

		public CSkinLinha GetLinha(int iLinha)
		{
			// An index at or past the end returns null; a negative index makes the ArrayList
			// throw.
			if (iLinha >= m_lstSkinLinhas.Count)
				return null;

			return (CSkinLinha) m_lstSkinLinhas[iLinha];
		}

		public CSkinLinha GetLinha(string strCaption)
		{
			// Returns the first field whose caption matches exactly, or null if none does.
			foreach (CSkinLinha linha in m_lstSkinLinhas)
			{
				if (linha.GetCaption() == strCaption)
					return linha;
			}

			return null;
		}

		/// <summary>
		/// Clone a classe ;-)
		/// </summary>
		/// <returns></returns>
		public CSkinTela Clone()
		{
			// The new screen gets its own fields and its own configuration bytes, and its fields
			// are bound to it.
			CSkinTela pNewTela = (CSkinTela) this.MemberwiseClone();
			pNewTela.m_lstSkinLinhas = new System.Collections.ArrayList();
			foreach (CSkinLinha linha in m_lstSkinLinhas)
				pNewTela.m_lstSkinLinhas.Add(linha.Clone());
			pNewTela.SetBytesConfiguracao(m_byABytesConfig);
			return pNewTela;
		}
	}
}
