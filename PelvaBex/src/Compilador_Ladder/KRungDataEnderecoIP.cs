/*
 * Keeps the instruction's network address as text and converts it to and from a four-byte form
 * through KRegistroComunicacao.StringToIp and IpToString. SetEndereco keeps a new address only
 * when that conversion succeeds. GetData converts the text again on every call, and SetData reads
 * exactly the first four bytes.
 */
namespace PelvaBex.Compilador_Ladder
{
	using System;

	using PelvaBex.Registro.ModuloC;
	
	/// <summary>
	/// Classe que trata uma instrução com operação de leitura de IP (MTCPCON). Extende a
	/// classe KRungData que é a base de classes que representam a parte de dados dos Rungs.
	/// </summary>
	[System.Serializable]
	public class KRungDataEnderecoIP : KRungData {
		
		private string m_strEnderecoIP;
		
		/// <summary>
		/// Constructor da classe que representa um KRungDataEndIP.
		/// </summary>
		public KRungDataEnderecoIP() {
		}
		
		/// <summary>
		/// Seta o EndIP no formato "IP da MÁQUINA:Porta"
		/// </summary>
		/// <param name="strIp">String com o IP e porta</param>
		public void SetEndereco(string strIp) {
			// The converted bytes are discarded; the conversion only decides whether the text is
			// accepted. A rejected string leaves the previous address unchanged.
			byte[] Abyte = new byte[4];
			if (KRegistroComunicacao.StringToIp(strIp, ref Abyte)) {
				m_strEnderecoIP = strIp;
			}
		} 

		/// <summary>
		/// Retorna o endereco IP da máquina com a porta
		/// </summary>
		/// <returns>String com o IP</returns>
		public string GetEndereco() {
			return m_strEnderecoIP;
		}
		
		/// <summary>
		/// Obtem o array de bytes do RungData.
		/// </summary>
		/// <returns>Array de bytes do RungData.</returns>
		public override byte [] GetData()
		{
			byte[]Abyte = new byte[4];
			
			KRegistroComunicacao.StringToIp(m_strEnderecoIP, ref Abyte);
			
			return Abyte;
		}

		/// <summary>
		/// Modifica o array de bytes do Rung Data.<p/>
		/// Implementação chave pois cada um possui uma forma de geração dos bytes.
		/// </summary>
		/// <param name="Abyte">Array de bytes do Rung Data.</param>
		public override void SetData(byte[] Abyte)
		{
			byte[] AbyteLocal = new byte[4];
			
			// Only the first four bytes are read. An array shorter than four makes Array.Copy
			// throw an ArgumentException.
			Array.Copy(Abyte, 0, AbyteLocal, 0, 4);
			
			m_strEnderecoIP = KRegistroComunicacao.IpToString(AbyteLocal);
		}

		///<value>ToString</value>
		public override string ToString()
		{
			// Prints the address in parentheses after the empty base text.
			return base.ToString()+"("+m_strEnderecoIP+")";
		}
	}
}
