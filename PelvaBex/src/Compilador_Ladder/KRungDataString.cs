/*
 * Holds the short text of a text instruction and converts it to and from a fixed six-byte field.
 * GetData writes the low byte of each of the first six characters and pads with zeros. SetData
 * reads bytes up to the first zero, turns each into a character and trims surrounding white space.
 * Text longer than six characters does not survive a round trip: "ABCDEFGH" goes out as the six
 * bytes of "ABCDEF".
 */
using System;

namespace PelvaBex.Compilador_Ladder
{
	/// <summary>
	/// Classe que trata uma instrução de string. Extende a
	/// classe KRungData que é a base de classes que representam a parte de dados dos Rungs.
	/// </summary>
	[System.Serializable]
	public class 	KRungDatastring : KRungData
	{
		private string m_string;

		/// <summary>
		/// Constructor da classe
		/// </summary>
		public KRungDatastring() {
			// Starts empty rather than null, which GetData relies on when it reads the length.
			m_string = "";
		}

		/// <summary>
		/// Seta o texto da linha da instrução de texto
		/// </summary>
		/// <param name="str"></param>
		public void SetSting(string str) {
			m_string = str;
		}

		/// <summary>
		/// Obtém a String que possui os dados da instrução
		/// </summary>
		/// <returns></returns>
		public string GetSting() {
			return m_string;
		}

		/// <summary>
		/// Obtem o array de bytes do Rung Data.<p/>
		/// Implementação chave pois cada um possui uma forma de geração dos bytes.
		/// </summary>
		/// <returns>Array de bytes do Rung Data.</returns>
		public override byte [] GetData()
		{
			// Example: "AB" gives 0x41 0x42 followed by four zero bytes.
			byte[] destino = new byte [6];

			for (int i=0; i<destino.Length; i++) {
				if (i>=m_string.Length) {
					destino[i] = (byte) 0x00;
				} else {
					// The cast keeps only the low 8 bits of each character.
					destino[i] = (byte) m_string[i];
				}
			}
			return destino;
		}

		/// <summary>
		/// Modifica o array de bytes do Rung Data.<p/>
		/// Implementação chave pois cada um possui uma forma de geração dos bytes.
		/// </summary>
		/// <param name="Abyte">Array de bytes do Rung Data.</param>
		public override void SetData(byte[] Abyte)
		{
			// Extrair a string e "\0" do "abytes"
			m_string = String.Empty;

			foreach(byte t in Abyte)
			{
				// A zero byte ends the text; if there is no zero byte, the whole array is read.
				if (t == 0) 
				{
					break;
				}
				m_string += (char)t;
			}

			// Trimming removes leading and trailing white space, so " AB " comes back as "AB".
			m_string = m_string.Trim();
		}

		///<value>ToString</value>
		public override string ToString()
		{
			return base.ToString()+"["+m_string+"]";
		}

		/// <summary>
		/// Cria um clone do RungData
		/// </summary>
		/// <returns></returns>
		public override KRungData Clone()
		{
			// A shallow copy is enough because the only field is an immutable string.
			KRungDatastring rungdatastring = (KRungDatastring)MemberwiseClone();
			
			return rungdatastring;
		}
	}
}
