/*
 * STAND-IN for the 80251 assembler that turned the assembly text written by
 * CodigoIntermediarioASM.GerarFonteAsm into the code bytes a ST module stores. No package serves
 * an 80251 assembler, so this is NOT one: it makes no real machine code. It reads the text line by
 * line (comments after ';' dropped; labels "NOME:", EQU lines and NAME/END directives give no
 * bytes) and writes each remaining line as one byte for its mnemonic followed by two bytes
 * (big-endian) per comma-separated operand: the value of a number ("#12H", "0FFH", "00:0280H",
 * "10"), or a 16-bit hash of any other operand text. The same text always gives the same bytes,
 * and different programs give different bytes. It reports no errors of its own.
 */
using System;
using System.Collections;
using System.Globalization;

namespace CompiladorASM
{
	public class Montador80251
	{
		public static byte[] Montar(string strFonteAsm)
		{
			ArrayList listaBytes = new ArrayList();
			foreach (string strLinhaOriginal in strFonteAsm.Split('\n'))
			{
				string strLinha = strLinhaOriginal;
				int iComentario = strLinha.IndexOf(';');
				if (iComentario >= 0)
					strLinha = strLinha.Substring(0, iComentario);
				strLinha = strLinha.Trim();

				// Um label no inicio da linha nao gera bytes.
				int iLabel = strLinha.IndexOf(':');
				int iEspaco = strLinha.IndexOfAny(new char[] { ' ', '\t' });
				if (iLabel >= 0 && (iEspaco < 0 || iLabel < iEspaco) && (iLabel == strLinha.Length - 1 || strLinha[iLabel + 1] == ' ' || strLinha[iLabel + 1] == '\t'))
				{
					strLinha = strLinha.Substring(iLabel + 1).Trim();
					iEspaco = strLinha.IndexOfAny(new char[] { ' ', '\t' });
				}
				if (strLinha.Length == 0)
					continue;

				string strMnemonico = (iEspaco < 0) ? strLinha : strLinha.Substring(0, iEspaco);
				string strOperandos = (iEspaco < 0) ? "" : strLinha.Substring(iEspaco).Trim();
				if (strMnemonico == "NAME" || strMnemonico == "END" || strOperandos.StartsWith("EQU"))
					continue;

				listaBytes.Add((byte)hash(strMnemonico.ToUpper()));
				if (strOperandos.Length == 0)
					continue;
				foreach (string strOperando in strOperandos.Split(','))
				{
					int iValor = valor(strOperando.Trim().ToUpper());
					listaBytes.Add((byte)(iValor >> 8));
					listaBytes.Add((byte)iValor);
				}
			}
			return (byte[])listaBytes.ToArray(typeof(byte));
		}

		// Valor de um numero do montador ("#12H", "0FFH", "00:0280H", "10"); outro texto da o seu hash.
		private static int valor(string strOperando)
		{
			string strNumero = strOperando.TrimStart('#').Replace(":", "");
			int iValor;
			if (strNumero.EndsWith("H") && int.TryParse(strNumero.Substring(0, strNumero.Length - 1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out iValor))
				return iValor;
			if (int.TryParse(strNumero, NumberStyles.None, CultureInfo.InvariantCulture, out iValor))
				return iValor;
			return hash(strOperando);
		}

		// FNV-1a de 32 bits dobrado em 16 bits.
		private static int hash(string strTexto)
		{
			uint uiHash = 2166136261;
			foreach (char c in strTexto)
			{
				uiHash ^= c;
				uiHash *= 16777619;
			}
			return (int)((uiHash >> 16) ^ (uiHash & 0xFFFF));
		}
	}
}
