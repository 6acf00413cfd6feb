/*
 * Reads and writes INI files ("[Secao]" lines followed by "Chave=Valor" lines) in managed code,
 * for the module description files beside the assembly (Descri.Mod, Ponto\DescrPto.Mod) and the
 * GBL files of the point bus. Sections and keys are found without regard to case; a missing file,
 * section or key reads as "" (text) or 0 (number). A path may use '\' as its separator.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

namespace PelvaBex.Registro.ModuloC
{
	internal class KIniFile
	{
		private KIniFile()
		{}

		public static string IniReadString(string strSecao, string strChave, string strArquivo)
		{
			string strArq = ajustaPath(strArquivo);
			if(!File.Exists(strArq)){
				return "";
			}
			string[] linhas = File.ReadAllLines(strArq, Encoding.Default);
			int iLinha = procuraChave(linhas, strSecao, strChave);
			if(iLinha < 0){
				return "";
			}
			string strLinha = linhas[iLinha];
			return strLinha.Substring(strLinha.IndexOf('=') + 1).Trim();
		}

		/// <summary>
		/// Como no Windows, lê o número no início do valor ("12 ; comentario" dá 12) e 0 quando não
		/// há número.
		/// </summary>
		public static int IniReadInt(string strSecao, string strChave, string strArquivo)
		{
			string strValor = IniReadString(strSecao, strChave, strArquivo);
			int iFim = 0;
			if(iFim < strValor.Length && (strValor[iFim] == '-' || strValor[iFim] == '+')){
				iFim++;
			}
			while(iFim < strValor.Length && Char.IsDigit(strValor[iFim])){
				iFim++;
			}
			int iValor;
			if(!Int32.TryParse(strValor.Substring(0, iFim), out iValor)){
				return 0;
			}
			return iValor;
		}

		/// <summary>
		/// Troca o valor da chave, ou a acrescenta ao fim da seção; uma seção nova vai para o fim
		/// do arquivo, que é criado se não existir.
		/// </summary>
		public static bool IniWriteString(string strSecao, string strChave, string strValor, string strArquivo)
		{
			string strArq = ajustaPath(strArquivo);
			ArrayList linhas = new ArrayList();
			if(File.Exists(strArq)){
				linhas.AddRange(File.ReadAllLines(strArq, Encoding.Default));
			}
			string[] vetLinhas = (string[])linhas.ToArray(typeof(string));
			string strNova = strChave + "=" + strValor;
			int iLinha = procuraChave(vetLinhas, strSecao, strChave);
			if(iLinha >= 0){
				linhas[iLinha] = strNova;
			}
			else{
				int iSecao = procuraSecao(vetLinhas, strSecao);
				if(iSecao < 0){
					linhas.Add("[" + strSecao + "]");
					linhas.Add(strNova);
				}
				else{
					// insere depois da ultima linha nao vazia da secao
					int iPos = iSecao + 1;
					for(int i = iSecao + 1; i < vetLinhas.Length && !isSecao(vetLinhas[i]); i++){
						if(vetLinhas[i].Trim().Length > 0){
							iPos = i + 1;
						}
					}
					linhas.Insert(iPos, strNova);
				}
			}
			File.WriteAllLines(strArq, (string[])linhas.ToArray(typeof(string)), Encoding.Default);
			return true;
		}

		private static string ajustaPath(string strArquivo)
		{
			return strArquivo.Replace('\\', Path.DirectorySeparatorChar);
		}

		private static bool isSecao(string strLinha)
		{
			string str = strLinha.Trim();
			return (str.StartsWith("[") && str.IndexOf(']') > 0);
		}

		private static int procuraSecao(string[] linhas, string strSecao)
		{
			for(int i = 0; i < linhas.Length; i++){
				if(isSecao(linhas[i])){
					string str = linhas[i].Trim();
					str = str.Substring(1, str.IndexOf(']') - 1).Trim();
					if(String.Compare(str, strSecao, true) == 0){
						return i;
					}
				}
			}
			return -1;
		}

		private static int procuraChave(string[] linhas, string strSecao, string strChave)
		{
			int iSecao = procuraSecao(linhas, strSecao);
			if(iSecao < 0){
				return -1;
			}
			for(int i = iSecao + 1; i < linhas.Length && !isSecao(linhas[i]); i++){
				int iIgual = linhas[i].IndexOf('=');
				if(iIgual > 0 && String.Compare(linhas[i].Substring(0, iIgual).Trim(), strChave, true) == 0){
					return i;
				}
			}
			return -1;
		}
	}
}
