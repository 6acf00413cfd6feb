/*
 * Reads one configuration field from an XML Linha element, then converts between the field's value
 * and a device's configuration bytes. SetLinha fills in the caption, the byte and bit position, an
 * optional enable expression and a form chosen by TipoForma. The form supplies the field's bit
 * count and its text formatting. SetTela must follow SetLinha so that the form and the interpreter
 * refer to the owning screen. Reads and writes treat the field as big-endian, starting at the byte
 * position and shifted left by the bit position.
 */
using System;
using System.Xml;

namespace Skin
{
	public class CSkinLinha
	{
		/// <summary>
		/// Set only when the element has a Habilita attribute; when it is null, IsHabilitado always
		/// reports true.
		/// </summary>
		private CInterpretador m_pInterpHabilitaControle;

		private CSkinForma m_pForma;
		private string m_strCaption;

		/// <summary>
		/// Left shift of the field inside its bytes; 0 means the field starts at the least
		/// significant bit.
		/// </summary>
		private byte m_byPosicaoBit;
		/// <summary>
		/// Index of the first byte of the field in the configuration array, which is also its most
		/// significant byte.
		/// </summary>
		private UInt16 m_wPosicaoByte;

		private CSkinTela m_pTela;

		public static readonly string IDS_ELEMENTO_LINHA = "Linha";
		public static readonly string IDS_ATRIB_CAPTION = "Caption";
		public static readonly string IDS_ATRIB_POSICAOBIT = "PosicaoBit";
		public static readonly string IDS_ATRIB_POSICAOBYTE = "PosicaoByte";
		public static readonly string IDS_ATRIB_TIPO_FORMA = "TipoForma";
		public static readonly string IDS_ATRIB_HABILITA = "Habilita";
		private static readonly string IDS_FORMA_DRABEVEX = "Drabevex";
		private static readonly string IDS_FORMA_LISTA = "Lista";
		private static readonly string IDS_FORMA_NUMERICO = "Numerico";

		public CSkinLinha()
		{
			m_byPosicaoBit = 0;
			m_wPosicaoByte = 0;
			m_pInterpHabilitaControle = null;
		}

		/// <summary>
		/// Returns false for a wrong element name, an unknown TipoForma, or when the interpreter or
		/// the form rejects its input. A missing Caption, PosicaoByte, PosicaoBit or TipoForma
		/// attribute makes the name indexer return null and throws. A non-numeric position makes
		/// Convert throw.
		/// </summary>
		public Boolean SetLinha(System.Xml.XmlNode node)
		{
		
			if (node.LocalName != IDS_ELEMENTO_LINHA)
				return false;

			m_strCaption = node.Attributes[IDS_ATRIB_CAPTION].InnerText;
			m_wPosicaoByte = Convert.ToUInt16(node.Attributes[IDS_ATRIB_POSICAOBYTE].InnerText);
			m_byPosicaoBit = Convert.ToByte(node.Attributes[IDS_ATRIB_POSICAOBIT].InnerText);

			string strInter = "";
			// Habilita is optional, so it is searched for rather than indexed by name; only the
			// first match is used.
			for (int i=0; i<node.Attributes.Count;i++)
			{
				if (node.Attributes[i].LocalName == IDS_ATRIB_HABILITA)
				{
					strInter = node.Attributes[i].InnerText;
					m_pInterpHabilitaControle = new CInterpretador(m_pTela);
					if (!m_pInterpHabilitaControle.LeLinha(strInter))
						return false;
					break;
				}
			}

			string strTipoForma = node.Attributes[IDS_ATRIB_TIPO_FORMA].InnerText;
			if (!criarForma(strTipoForma))
				return false;
			// The form reads its own settings from the first child of the Linha element.
			if (!m_pForma.SetForma(node.FirstChild))
				return false;

			return true;
		}

		private CSkinForma.TipoForma qualTipo(string strTipo)
		{
			if (strTipo == IDS_FORMA_LISTA)
				return CSkinForma.TipoForma.Lista;
			if (strTipo == IDS_FORMA_NUMERICO)
				return CSkinForma.TipoForma.Numerico;
			if (strTipo == IDS_FORMA_DRABEVEX)
				return CSkinForma.TipoForma.Drabevex;
			return CSkinForma.TipoForma.Indefinido;
		}

		/// <summary>
		/// For an unrecognized name, m_pForma keeps its previous value and SetLinha fails.
		/// </summary>
		private Boolean criarForma(string strTipoForma)
		{
			switch (qualTipo(strTipoForma))
			{
				case CSkinForma.TipoForma.Lista:
					m_pForma = new Skin.Formas.CSkinLista();
					return true;
				case CSkinForma.TipoForma.Numerico:
					m_pForma = new Skin.Formas.CSkinNumerico();
					return true;
				case CSkinForma.TipoForma.Drabevex:
					m_pForma = new Skin.Formas.CSkinDrabevex();
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Callers must first check that the field fits in pby, as GetStringValorConfigurado does.
		/// Bytes are combined big-endian, so the last byte of the field lands in the low eight
		/// bits. Example: 4 bits at bit 2 with pby[pos] = 0x34 gives (0x34 &gt;&gt; 2) &amp; 15 =
		/// 13.
		/// </summary>
		internal UInt64 getValorConfigurado(byte[] pby)
		{
			UInt64 mask = m_pForma.GetQtdBits() >= 64 ? UInt64.MaxValue : ((UInt64)1 << m_pForma.GetQtdBits()) - 1;

			// The bits up to the end of the field are rounded up to whole bytes; for example, 12 bits
			// at bit 0 need 2 bytes, and 8 bits at bit 2 need 2 as well.
			byte qtdBytes = (byte)((m_pForma.GetQtdBits() + m_byPosicaoBit) / 8);
			if ((m_pForma.GetQtdBits() + m_byPosicaoBit) % 8 != 0)
				qtdBytes++;

			UInt64 dwValor=0;
			for (int i=0; i<qtdBytes;i++)
			{
				dwValor += (UInt64)pby[m_wPosicaoByte+qtdBytes-1-i] << (i*8);
			}

			return (dwValor >> m_byPosicaoBit) & mask;
		}

		public Boolean GetStringValorConfigurado(byte[] pby, out string strValor)
		{
			strValor = String.Empty;
			byte qtdBytes = (byte)((m_pForma.GetQtdBits() + m_byPosicaoBit) / 8);
			if ((m_pForma.GetQtdBits() + m_byPosicaoBit) % 8 != 0)
				qtdBytes++;

			// If the field runs past the end of pby, strValor receives a localized error text
			// instead of a value.
			if ((m_wPosicaoByte+qtdBytes) > pby.Length)
			{
				strValor = CStringTable.GetInstance().GetString("IDS_INDICE_FORA_FAIXA");
				return false;
			}

			return m_pForma.GetValorConfigurado(getValorConfigurado(pby), out strValor);
		}

		/// <summary>
		/// Writes dwValor into the field while keeping the other bits of its bytes, and returns
		/// false without writing if the field does not fit. Example: 4 bits at bit 2, value 9 and
		/// old byte 0xFF give a mask of ~0x3C and a shifted value of 0x24, so the result is (0xFF
		/// &amp; ~0x3C) | 0x24 = 0xE7.
		/// </summary>
		public Boolean SetValorConfigurado(byte[] pby, UInt64 dwValor)
		{
			UInt64 mask = m_pForma.GetQtdBits() >= 64 ? UInt64.MaxValue : ((UInt64)1 << m_pForma.GetQtdBits()) - 1;
			byte qtdBytes = (byte)((m_pForma.GetQtdBits() + m_byPosicaoBit) / 8);
			if ((m_pForma.GetQtdBits() + m_byPosicaoBit) % 8 != 0)
				qtdBytes++;

			if ((m_wPosicaoByte+qtdBytes) > pby.Length)
				return false;

			// Mascara bits do numero
			dwValor &= mask;

			// Mascara bits do valor no array de byte
			mask = ~(mask << m_byPosicaoBit);

			// Masking before this shift keeps oversized input from reaching bits outside the
			// field.
			dwValor <<= m_byPosicaoBit;

			// le bytes que serao alterados
			UInt64	dwValorAnterior=0;
			int i;
			// Reads the current bytes big-endian, the reverse of the write-back in the switch
			// below.
			for ( i=0; i<qtdBytes;i++)
				dwValorAnterior |= (UInt64)pby[m_wPosicaoByte+i] << (8 * (qtdBytes - i - 1));
			// mascara o valor anterior,para preservar os bytes que nao serao alterados
			dwValorAnterior &= mask;
			dwValorAnterior |= dwValor;
			// Writes the merged value back most significant byte first, with one case for each
			// byte count from 1 to 8.
			switch (qtdBytes)
			{
				case 1:
					pby[m_wPosicaoByte] = (byte)dwValorAnterior;
					break;
				case 2:
					pby[m_wPosicaoByte] = (byte)(dwValorAnterior >> 8);
					pby[m_wPosicaoByte+1] = (byte)dwValorAnterior;
					break;
				case 3:
					pby[m_wPosicaoByte] = (byte)(dwValorAnterior >> 16);
					pby[m_wPosicaoByte+1] = (byte)(dwValorAnterior >> 8);
					pby[m_wPosicaoByte+2] = (byte)dwValorAnterior;
					break;
				case 4:
					pby[m_wPosicaoByte] = (byte)(dwValorAnterior >> 24);
					pby[m_wPosicaoByte+1] = (byte)(dwValorAnterior >> 16);
					pby[m_wPosicaoByte+2] = (byte)(dwValorAnterior >> 8);
					pby[m_wPosicaoByte+3] = (byte)dwValorAnterior;
					break;
				case 5:
					pby[m_wPosicaoByte] = (byte)(dwValorAnterior >> 32);
					pby[m_wPosicaoByte+1] = (byte)(dwValorAnterior >> 24);
					pby[m_wPosicaoByte+2] = (byte)(dwValorAnterior >> 16);
					pby[m_wPosicaoByte+3] = (byte)(dwValorAnterior >> 8);
					pby[m_wPosicaoByte+4] = (byte)dwValorAnterior;
					break;
				case 6:
					pby[m_wPosicaoByte] = (byte)(dwValorAnterior >> 40);
					pby[m_wPosicaoByte+1] = (byte)(dwValorAnterior >> 32);
					pby[m_wPosicaoByte+2] = (byte)(dwValorAnterior >> 24);
					pby[m_wPosicaoByte+3] = (byte)(dwValorAnterior >> 16);
					pby[m_wPosicaoByte+4] = (byte)(dwValorAnterior >> 8);
					pby[m_wPosicaoByte+5] = (byte)dwValorAnterior;
					break;
				case 7:
					pby[m_wPosicaoByte] = (byte)(dwValorAnterior >> 48);
					pby[m_wPosicaoByte+1] = (byte)(dwValorAnterior >> 40);
					pby[m_wPosicaoByte+2] = (byte)(dwValorAnterior >> 32);
					pby[m_wPosicaoByte+3] = (byte)(dwValorAnterior >> 24);
					pby[m_wPosicaoByte+4] = (byte)(dwValorAnterior >> 16);
					pby[m_wPosicaoByte+5] = (byte)(dwValorAnterior >> 8);
					pby[m_wPosicaoByte+6] = (byte)dwValorAnterior;
					break;
				case 8:
					pby[m_wPosicaoByte] = (byte)(dwValorAnterior >> 56);
					pby[m_wPosicaoByte+1] = (byte)(dwValorAnterior >> 48);
					pby[m_wPosicaoByte+2] = (byte)(dwValorAnterior >> 40);
					pby[m_wPosicaoByte+3] = (byte)(dwValorAnterior >> 32);
					pby[m_wPosicaoByte+4] = (byte)(dwValorAnterior >> 24);
					pby[m_wPosicaoByte+5] = (byte)(dwValorAnterior >> 16);
					pby[m_wPosicaoByte+6] = (byte)(dwValorAnterior >> 8);
					pby[m_wPosicaoByte+7] = (byte)dwValorAnterior;
					break;
			}

			return true;
		}

		public string GetCaption()
		{
			return m_strCaption;
		}

		/// <summary>
		/// The expression is evaluated on every call, so the result follows the screen's current
		/// state; any nonzero result enables the field.
		/// </summary>
		public Boolean IsHabilitado()
		{
			if (m_pInterpHabilitaControle == null)
				return true;
			return (m_pInterpHabilitaControle.ExecutaLinha() != 0);
		}

		public CSkinForma GetForma()
		{
			return m_pForma;
		}

		/// <summary>
		/// Clone a classe ;-)
		/// </summary>
		/// <returns></returns>
		public CSkinLinha Clone()
		{
			// MemberwiseClone copies the caption and the positions. The form and the interpreter
			// are cloned so that the copy can be bound to a screen without changing the
			// original's.
			CSkinLinha leitem = (CSkinLinha) this.MemberwiseClone();
			leitem.m_pTela = m_pTela;
			leitem.m_pForma = m_pForma.Clone();
			if (m_pInterpHabilitaControle != null)
				leitem.m_pInterpHabilitaControle = m_pInterpHabilitaControle.Clone();

			return leitem;
		}

		/// <summary>
		/// Passes the screen on to the form and the interpreter so they evaluate against it. Call
		/// this after SetLinha and again whenever the screen's bytes are replaced.
		/// </summary>
		public void SetTela(CSkinTela pTela)
		{
			m_pTela = pTela;
			if (m_pForma != null)
				m_pForma.SetTela(pTela);

			if (m_pInterpHabilitaControle != null)
				m_pInterpHabilitaControle.SetTela(pTela);
		}
	}
}
