/*
 * Holds the module's IPv4 address, subnet mask and default gateway as four-byte arrays, converting
 * them to and from dotted text through KRegistroComunicacao. The setters validate before storing,
 * and the specialized serialization writes the three arrays as one fixed 13-byte block. This
 * sub-register adds nothing to checks, cross-references or operand replacement.
 */
using Drabevex;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.Registro.ModuloC
{
	/// <summary>
	/// Objeto que armazena os parametros basicos da interface Ethernet.
	/// </summary>
	public class KSubRegEthernetBasico: KSubRegistroInterfaceEthernet
	{
		//=============================== I N I C I O   P U B L I C ================================================
		public KSubRegEthernetBasico()
		{
			//
			//	Abre o endereço IP
			//
			for (int i= 0; i<NUM_CAMPOS_IP; i++)
			{
				m_byAEnderecoIP[i]=0;
				m_byAGatewayDefault[i]=0;
				m_byAMascaraSubRede[i]=0;
			}
			SetEnderecoIP("192.168.0.1");//IP Default para o módulo Ethernet
			SetGatewayDefault("0.0.0.0");
			SetMascaraSubRede("255.255.255.0");
		}

		//	M A S C A R A   S U B R E D E
		public string GetMascaraSubRede()
		{
			return KRegistroComunicacao.IpToString(m_byAMascaraSubRede);
		}

		public bool SetMascaraSubRede( string strIp )
		{
			// converte a string para o formato de IP
			byte[]	pby = new byte[NUM_CAMPOS_IP];
			// The text is parsed into a fresh array, so a rejected mask leaves the stored one
			// unchanged.
			if ( !KRegistroComunicacao.StringToIp( strIp,ref pby ))
			{
				return false;
			}
			//	Não pode ter a máscara de subrede igual a 0.0.0.0
			if (pby[0] == 0 && pby[1] == 0 && pby[2] == 0 && pby[3] == 0 )
			{
				return false;
			}
			m_byAMascaraSubRede = pby;
			return true;
		}

		//	G A T E W A Y   D E F A U L T
		public string GetGatewayDefault()
		{
			return KRegistroComunicacao.IpToString(m_byAGatewayDefault);
		}
		public bool SetGatewayDefault( string strIp )
		{
			return KRegistroComunicacao.StringToIp( strIp,ref m_byAGatewayDefault );
		}

		//	E N D E R E Ç O   I P
		public string GetEnderecoIP()
		{
			return KRegistroComunicacao.IpToString(m_byAEnderecoIP);
		}
		public bool SetEnderecoIP( string strIp )
		{
			// converte a string para o formato de IP
			byte[]	pby= new byte[NUM_CAMPOS_IP];
			// As with the mask, the address is built in a separate array and stored only if it is
			// neither all zeros nor all ones.
			if ( !KRegistroComunicacao.StringToIp( strIp,ref pby ))
			{
				return false;
			}
			//	Não pode ter o endereço igual a 0.0.0.0
			if (pby[0]==0 && pby[1]==0 && pby[2]==0 && pby[3]==0 )
			{
				return false;
			}
			//	Não pode ter o endereço igual a 255.255.255.255
			if (pby[0]==0xFF && pby[1]==0xFF && pby[2]==0xFF && pby[3]==0xFF )
			{
				return false;
			}
			m_byAEnderecoIP = pby;
			return true;
		}

		//
		//	Overrides
		//
		public override SubRegistroEthernet GetIDSubRegistro()
		{
			return SubRegistroEthernet.sreBasico;
		}
		public override void VerificarRegistro( KListaDeOcorrVerificacao ocorrLista )
		{
		}
		public override void ReferenciaCruzada( KXRefLista xrefLista )
		{
		}
		public override void SubstituirDrabevex( KOpcoesSubstituicao opcoes )
		{
		}

		//
		//	M E M B E R W I S E C L O N E
		//
		public override KSubRegistroInterfaceEthernet Clone()
		{
			KSubRegEthernetBasico clone = (KSubRegEthernetBasico)this.MemberwiseClone();
			clone.m_byAEnderecoIP = (byte[])m_byAEnderecoIP.Clone();
			clone.m_byAMascaraSubRede = (byte[])m_byAMascaraSubRede.Clone();
			clone.m_byAGatewayDefault = (byte[])m_byAGatewayDefault.Clone();
			return clone;
		}
		//============================ F I M  P U B L I C =====================================

		//============================ I N I C I O   P R O T E C T E D =============================
		//
		//	Especialização da montagem e desmontagem dos dados
		//
		protected override int desmontarEspecializado( ref byte[] pby, int iPos )
		{
			//	Indereco IP
			for ( int i=0; i<NUM_CAMPOS_IP; i++ )
			{
				m_byAEnderecoIP[i] = pby[iPos++];
			}
			//	Mascara de subrede
			for ( int i=0; i<NUM_CAMPOS_IP; i++ )
			{
				m_byAMascaraSubRede[i] = pby[iPos++];
			}
			//	GatewayDefault
			for ( int i=0; i<NUM_CAMPOS_IP; i++ )
			{
				m_byAGatewayDefault[i] = pby[iPos++];
			}
			//	Zero de finalização
			iPos++;
			// Returns iPos + 13: three four-byte groups in the order address, mask, gateway, then
			// the closing zero. Values read here skip the setter checks.
			return iPos;
		}

		protected override int montarEspecializado( ref byte[] pby, int iPos )
		{
			//	Indereco IP
			for ( int i=0; i<NUM_CAMPOS_IP; i++ )
			{
				pby[iPos++] = m_byAEnderecoIP[i];
			}
			//	Mascara SubRede
			for ( int i=0; i<NUM_CAMPOS_IP; i++ )
			{
				pby[iPos++] = m_byAMascaraSubRede[i];
			}
			//	GatewayDefault
			for ( int i=0; i<NUM_CAMPOS_IP; i++ )
			{
				pby[iPos++] = m_byAGatewayDefault[i];
			}
			//	Zero de finalização
			pby[iPos++] = 0;
			// The layout matches desmontarEspecializado, so the defaults are written as C0 A8 00
			// 01, FF FF FF 00, 00 00 00 00 and a final 00.
			return iPos;
		}
		//============================ F I M  P R O T E C T E D =============================

		//============================= I N I C I O   P R I V A T E ================================================
		//
		//	V A R I A V E I S   D E   I N S T A N C I A
		//
		private static readonly byte	NUM_CAMPOS_IP = 4;

		//	Mascara de subrede
		private byte[]	m_byAMascaraSubRede = new byte[NUM_CAMPOS_IP];

		//	GatewayDefault
		private byte[]	m_byAGatewayDefault = new byte[NUM_CAMPOS_IP];

		//	ENDEREÇO IP
		private byte[]	m_byAEnderecoIP= new byte[NUM_CAMPOS_IP];
		//============================ F I M  P R I V A T E =============================
	}
}
