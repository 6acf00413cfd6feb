/*
 * Holds one controller point: an uppercase label, a description, an operand and wiring text. Each
 * part is set through a validating setter that returns false and, in the out overloads, a
 * localized message from KStringTable. The operand is cloned on the way in and on the way out, so
 * callers never share it with the tag. Wiring text is accepted and returned only while the operand
 * type is AL_REAL or AL_OCT, so set the operand before calling SetWireInfo.
 */
using System;

namespace Drabevex
{
	[Serializable]
    public class KTag
    {
		private const int TAM_MAX_TAG = 25;
		private const int TAM_MAX_DESCRICAO = 60;
		private const int TAM_MAX_WIREINFO = 7;
		
		private string m_strTag;
		private string m_strDescricao;
		private string m_strWireInfo;
        private KDrabevex m_Drabevex = new KDrabevex();

        public KTag()
        {
        }

		//Seta drabevex
        public KDrabevex GetDrabevex()
        {
            return m_Drabevex.Clone(); 
        }

        public bool SetDrabevex (string strOper, out string strErro)
        {
            strErro = string.Empty; 
			if (!m_Drabevex.SetDrabevex(strOper)) 
			{
				strErro = KStringTable.GetInstance().GetString("IDS_OPER_INVALIDO"); 
				return false; 
			}
			
			return true; 
        }

        public bool SetDrabevex(string strOper) 
        {   
			string strErro; 
			return SetDrabevex(strOper, out strErro); 
        }

        public bool SetDrabevex(KDrabevex oper) 
        {
            m_Drabevex = oper.Clone();
			return true; 
        }

		//Seta TAG
        public string GetTag()
        {
            return m_strTag; 
        }

        public bool SetTag(string strTag, out string strErro)
        {
            strErro = string.Empty; 
			string strCaracEsp = " %`~!@#$%^&*()+=[]{};:,.<>?/\\\"'|"; 

			// Characters are checked before length, so a label that is both too long and has a
			// blank or punctuation reports IDS_CHAR_INVALIDO; a null label throws here.
			if (strTag.IndexOfAny(strCaracEsp.ToCharArray()) > -1)
			{
                strErro = KStringTable.GetInstance().GetString("IDS_CHAR_INVALIDO"); 
				return false; 
			}

			if (strTag.Length > TAM_MAX_TAG)
			{
				strErro = KStringTable.GetInstance().GetString("IDS_TAM_MAX_TAG"); 
				return false; 
			}

			KDrabevex oper = new KDrabevex(); 
			// A label that would itself parse as an operand address is refused; this path sets no
			// message, so strErro stays empty although false is returned. An empty label skips
			// this test and is stored.
			if (strTag != String.Empty && oper.SetDrabevex(strTag))
			{
				return false; 
			}

			// Stored uppercase, so GetTag never returns the caller's casing.
			m_strTag = strTag.ToUpper(); 
			return true; 
        }

        public bool SetTag(string strTag)
        {
            string strErro; 
			return SetTag(strTag, out strErro); 
		}

		//Seta descrição
		public string GetDescricao() 
		{
			return m_strDescricao; 
		}

        public bool SetDescricao(string strDescricao, out string strErro)
        {
            strErro = string.Empty;
            if (strDescricao.Length > TAM_MAX_DESCRICAO)
            {
                strErro = KStringTable.GetInstance().GetString("IDS_TAM_MAX_DESCRICAO");
                return false;
            }

            m_strDescricao = strDescricao;
			return true;
        }

		public bool SetDescricao(string strDescricao)
        {
            string strErro;
			return SetDescricao(strDescricao, out strErro); 
		}

		//Seta Wire info
		public bool SetWireInfo (string strWireInfo, out string strErro)
		{
			strErro = string.Empty; 
			// Length is tested first, so text over 7 characters reports IDS_WIRE_INFO_MAX_CARAC
			// even when the operand type forbids wiring.
			if (strWireInfo.Length > TAM_MAX_WIREINFO)
			{
                strErro = KStringTable.GetInstance().GetString("IDS_WIRE_INFO_MAX_CARAC"); 
				return false; 
			}
			
			if (!TemWireInfo())
			{
				strErro = KStringTable.GetInstance().GetString("IDS_WIRE_INFO_OPER_ERRO"); 
				return false; 
			}

			m_strWireInfo = strWireInfo; 
			return true; 
		}

		public bool SetWireInfo(string strWireInfo)
		{
			string strErro; 
			return SetWireInfo(strWireInfo, out strErro); 
		}

		public string GetWireInfo()
		{
			// Text stored earlier stays in m_strWireInfo after the operand changes type; it is
			// hidden here and shows again if the type returns to AL_REAL or AL_OCT.
			if (!TemWireInfo())
			{
				return ""; 
			}

			return m_strWireInfo; 
		}

		public bool TemWireInfo()
		{
			KDrabevex.TipoDrabevex tipo = m_Drabevex.GetTipo(); 
			if (tipo == KDrabevex.TipoDrabevex.AL_REAL || tipo == KDrabevex.TipoDrabevex.AL_OCT)
			{
				return true; 
			}
			return false; 
		}

		/// <summary>
		/// Clones the tag instance, including its operand
		/// </summary>
		public KTag Clone()
		{
			KTag objetoClone = (KTag)MemberwiseClone();
			// MemberwiseClone shares the immutable strings; the operand is replaced with a copy so
			// the two tags do not share it.
			objetoClone.m_Drabevex = m_Drabevex.Clone();
			return objetoClone;
		}
	}
}
