/*
 * Address of one controller (CP) on the programming link: the channel type, the node and subnet
 * used on the serial channel, and the IP address used on the Ethernet channel. Two addresses are
 * equal when they name the same controller on the same channel (node and subnet for serial, IP for
 * Ethernet), so the monitoring queue can match requests by address. ToString gives the text the
 * monitoring windows and link messages show.
 */
using System;

namespace PelvaBex
{
	public class KEnderecoCP
	{
		public enum CanalComunicacao
		{
			canalSerial,
			canalEthernet
		};

		private CanalComunicacao m_canal;
		private byte m_byNo;
		private byte m_bySubrede;
		private string m_strIp;

		public KEnderecoCP()
		{
			m_canal		= CanalComunicacao.canalSerial;
			m_byNo		= 0;
			m_bySubrede	= 0;
			m_strIp		= "";
		}

		public CanalComunicacao GetTipoCanal()
		{
			return m_canal;
		}

		public void SetTipoCanal(CanalComunicacao canal)
		{
			m_canal = canal;
		}

		public byte GetNo()
		{
			return m_byNo;
		}

		public void SetNo(byte byNo)
		{
			m_byNo = byNo;
		}

		public byte GetSubrede()
		{
			return m_bySubrede;
		}

		public void SetSubrede(byte bySubrede)
		{
			m_bySubrede = bySubrede;
		}

		public string GetIp()
		{
			return m_strIp;
		}

		public void SetIp(string strIp)
		{
			m_strIp = strIp;
		}

		public KEnderecoCP Clone()
		{
			return (KEnderecoCP)this.MemberwiseClone();
		}

		public override bool Equals(object obj)
		{
			KEnderecoCP endereco = obj as KEnderecoCP;
			if(endereco == null || endereco.m_canal != m_canal){
				return false;
			}
			if(m_canal == CanalComunicacao.canalEthernet){
				return (endereco.m_strIp == m_strIp);
			}
			return (endereco.m_byNo == m_byNo && endereco.m_bySubrede == m_bySubrede);
		}

		public override int GetHashCode()
		{
			if(m_canal == CanalComunicacao.canalEthernet){
				return (m_strIp == null ? 0 : m_strIp.GetHashCode());
			}
			return (m_bySubrede << 8) | m_byNo;
		}

		public override string ToString()
		{
			if(m_canal == CanalComunicacao.canalEthernet){
				return "Ethernet " + m_strIp;
			}
			return "Serial " + m_bySubrede.ToString() + "." + m_byNo.ToString();
		}
	}
}
