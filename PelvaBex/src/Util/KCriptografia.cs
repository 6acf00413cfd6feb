/*
 * Stored form of a module password in the module file's footer: each UTF-8 byte of the text is
 * combined (XOR) with the byte of the key at the same position, repeating the key, and written as
 * two hexadecimal digits. The same text and key always give the same form, so a typed password is
 * checked by encoding it and comparing; an empty text gives "".
 */
using System;
using System.Text;

namespace MTUtil
{
	public class KCriptografia
	{
		private KCriptografia()
		{}

		public static string Encrypt(string strTexto, string strChave)
		{
			byte[] pbyTexto = Encoding.UTF8.GetBytes(strTexto);
			byte[] pbyChave = Encoding.UTF8.GetBytes(strChave);
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < pbyTexto.Length; i++){
				byte by = pbyTexto[i];
				if(pbyChave.Length > 0){
					by ^= pbyChave[i % pbyChave.Length];
				}
				sb.Append(by.ToString("X2"));
			}
			return sb.ToString();
		}
	}
}
