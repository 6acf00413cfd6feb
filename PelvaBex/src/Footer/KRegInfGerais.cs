/*
 * Holds a footer record with error and warning counts and an encrypted module password, and turns
 * it into bytes and back through the overridden montar and desmontar hooks. SetSenhaModulo stores
 * only the encrypted form. IsSenhaCorreta encrypts the typed text the same way and compares the
 * results. TemSenha and RetirarSenha test or clear that stored text, so an empty string means no
 * password.
 */
using System;
using System.Windows.Forms;
using MTUtil;
using System.Xml.Serialization;


namespace PelvaBex.Footer
{
    //////////////////////////////////////////////////////////
    //
    //				     KRegInfGerais
    //
    //////////////////////////////////////////////////////////

	public class KRegInfGerais : KRegFooter	
	{
		private static readonly byte NUMER_BYTES_RESERVADOS = 32;

		private ushort m_wQtdErros;
		private ushort m_wQtdWarnings;

		private string m_strSenhaCript = "";

		private const string STR_KEY_INTERNA_SENHA_MODULO = "<module-password-key>";

		private const int TAM_MAX_SENHA = 10;

		public KRegInfGerais()
		{
			m_wQtdErros = 0;
			m_wQtdWarnings = 0;
		}

		// *************** Propriedades ******************************
		public ushort QtdErros
		{
			get
			{
				return m_wQtdErros;
			}

			set
			{
				m_wQtdErros = value;
			}
		}


		public ushort QtdWarnings
		{
			get
			{
				return m_wQtdWarnings;
			}

			set
			{
				m_wQtdWarnings = value;
			}
		}

		public bool TemSenha
		{
			get
			{
				return (m_strSenhaCript.Length > 0);
			}
		}

		public void RetirarSenha()
		{
			m_strSenhaCript = "";
		}
		// *************** FIM - Propriedades ************************

		public override KRegFooter Clone()
		{
			KRegInfGerais oNovo = (KRegInfGerais)this.MemberwiseClone();

			oNovo.m_strSenhaCript = (string)m_strSenhaCript.Clone();

			return oNovo;
		}

		public override bool IsRegistroValido(byte [] pby)
		{
			return true;
		}

		public override KRegFooter.IDRegistro GetIdRegistro()
		{
			return KRegFooter.IDRegistro.idRegInformacoesGerais;
		}

		protected override int montarEspecializado(ref byte [] pby, int iPos)
		{
			// Counts are written high byte first, so 300 errors gives 0x01 then 0x2C. After them
			// come one length byte, one byte per character of the encrypted password and 32 zero
			// bytes, and the next free index is returned.
			pby[iPos++] = (byte)(m_wQtdErros >> 8);
			pby[iPos++] = (byte)m_wQtdErros;
			pby[iPos++] = (byte)(m_wQtdWarnings >> 8);
			pby[iPos++] = (byte)m_wQtdWarnings;
			
			pby[iPos++] = (byte)m_strSenhaCript.Length;
			for (int i = 0; i < m_strSenhaCript.Length; i++)
			{
				pby[iPos++] = (byte)m_strSenhaCript[i];
			}

			for (int i = 0; i < NUMER_BYTES_RESERVADOS; i++)
			{
				pby[iPos++] = 0;
			}

			return iPos;
		}

		protected override int desmontarEspecializado(ref byte [] pby, int iPos, int iTamDadosRegistro)
		{
			// Reads the layout montarEspecializado writes, rebuilding the password one char per
			// byte from the length byte and skipping the 32 reserved bytes unchecked;
			// iTamDadosRegistro is not read.
			m_wQtdErros = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
			iPos+=2;
			
			m_wQtdWarnings = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
			iPos+=2;
			
			int iTamSenha = pby[iPos++];
			m_strSenhaCript = "";
			for (int i = 0; i < iTamSenha; i++)
			{
				m_strSenhaCript += System.Convert.ToChar(pby[iPos++]);
			}

			iPos+=NUMER_BYTES_RESERVADOS;

			return iPos;
		}

		public bool SetSenhaModulo(string strSenha)
		{
			// Passwords over 10 characters are refused and the stored one stays unchanged.
			if (strSenha.Length > TAM_MAX_SENHA)
			{
				return false;
			}

			m_strSenhaCript = KCriptografia.Encrypt(strSenha, STR_KEY_INTERNA_SENHA_MODULO);

			return true;
		}

		public bool IsSenhaCorreta(string strSenhaDigitada)
		{
			// Encrypting with the same internal key lets the check compare ciphertexts without
			// decrypting.
			string strSenhaCriptDigitada = KCriptografia.Encrypt(strSenhaDigitada, STR_KEY_INTERNA_SENHA_MODULO);

			return (strSenhaCriptDigitada == m_strSenhaCript);
		}
	}
}
