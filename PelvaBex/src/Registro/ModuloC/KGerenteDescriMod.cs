/*
 * Reads module descriptions from the Descri.Mod file beside the running assembly, with one section
 * per module name. The Gerais key in each section holds comma-separated fields.
 * getStringNParametro picks one of these fields by index, and each public Is/Get method parses it
 * as a type letter, a decimal count or a hex code. GetListaModulosFamilia scans the same file line
 * by line for section headers, and GetNomeModulo pairs it with GetCodigoModulo to find a module
 * name from its code. The private constructor sets the static file path, so every use goes through
 * GetInstance.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Reflection;

namespace PelvaBex.Registro.ModuloC
{
	public class KGerenteDescriMod
	{
		//Nome das Secoes
		private static readonly string DESCRI_MOD = "Descri.Mod";
		private static readonly string GERAIS = "Gerais";
		private static readonly string IDENTIFICACAO = "Identificacao";

		//Parametros referentes aos Modulos
		private static readonly int PARAMETRO_TIPO_MODULO = 0;
		private static readonly int PARAMETRO_CODIGO = 2;
		private static readonly int PARAMETRO_ENTRADAS = 3;
		private static readonly int PARAMETRO_SAIDAS = 4;
		private static readonly int PARAMETRO_TROCA_QUENTE = 5;

		//Gerente desta classe
		private static string c_strNomeDescriMod;

		//Instancia
		private static KGerenteDescriMod intance;

		/// <summary>
		/// The path is the directory of the assembly's first module joined with Descri.Mod.
		/// </summary>
		private KGerenteDescriMod()
		{
			Module[] modArq =  Assembly.GetExecutingAssembly().GetModules();
			string strNomeArquivo = modArq[0].FullyQualifiedName;
			strNomeArquivo = Path.GetDirectoryName(strNomeArquivo);
			c_strNomeDescriMod = Path.Combine(strNomeArquivo, DESCRI_MOD);
		}

		/// <summary>
		/// Creates the single instance on the first call and returns that same instance afterwards.
		/// </summary>
		public static KGerenteDescriMod GetInstance()
		{
			if(intance == null)
				intance = new KGerenteDescriMod();
			return intance;
		}
		
		//Valores readimitidos para tipoParametro
		//[module] = 0
		//ident = 1
		//codigo = 2
		//entradas = 3
		//saidas = 4
		//TrocaQuente = 5
		//periodo = 6
		//[config] = 7
		//[diag_0] = 8
		//[diag_1] = 9
		//[diag_2] = 10
		private string getStringNParametro(string strNomeModulo, int iParametro)
		{
			// Field 0 starts two characters into the buffer, later fields start two characters
			// after the preceding comma, and each field ends just before the next comma. For
			// "xyAB, CD, EF," parameter 0 gives Substring(2, 2) = "AB" and parameter 1 gives
			// Substring(6, 2) = "CD". A field with no comma after it leaves iFim at -1, and
			// Substring then throws.
			string strRetorno = "";
			string strBuffer = KIniFile.IniReadString(strNomeModulo, GERAIS, c_strNomeDescriMod);

			int iInicio = 0;
			int iFim = strBuffer.IndexOf(",");

			for(int ij = 0; ij <= iParametro; ij++)
			{
				if(ij == iParametro)
				{
					strRetorno = strBuffer.Substring(iInicio+2, iFim-iInicio-2);
				}
				iInicio = iFim;
				iFim = strBuffer.IndexOf(",", iFim+1);
			}

			return strRetorno;
		}
	
		public bool IsModuloEntrada(string strNomeModulo)
		{
			string strBuffer = getStringNParametro(strNomeModulo, PARAMETRO_TIPO_MODULO);
			// An M in the type field counts as input here and as output in IsModuloSaida.
			if(strBuffer.IndexOf("E") != -1)
				return true;

			if(strBuffer.IndexOf("M") != -1)
				return true;

			return false;
		}

		public bool IsModuloSaida(string strNomeModulo)
		{
			string strBuffer = getStringNParametro(strNomeModulo, PARAMETRO_TIPO_MODULO);
			if(strBuffer.IndexOf("S") != -1)
				return true;

			if(strBuffer.IndexOf("M") != -1)
				return true;

			return false;
		}

		public byte GetQtdOctetosEntrada(string strNomeModulo)
		{
			string strBuffer = getStringNParametro(strNomeModulo, PARAMETRO_ENTRADAS);
			// The field is decimal text; Convert.ToByte throws for non-numeric text or for values
			// above 255.
			byte byRetorno = Convert.ToByte(strBuffer);
			return byRetorno;
		}

		public byte GetQtdOctetosSaida(string strNomeModulo)
		{
			string strBuffer = getStringNParametro(strNomeModulo, PARAMETRO_SAIDAS);
			byte byRetorno = Convert.ToByte(strBuffer);
			return byRetorno;
		}

		public bool IsModuloTrocaQuente(string strNomeModulo)
		{
			string strBuffer = getStringNParametro(strNomeModulo, PARAMETRO_TROCA_QUENTE);
			// Returns true whenever the field has no S in it.
			if(strBuffer.IndexOf("S") == -1)
				return true;

			return false;
		}

		public byte GetCodigoModulo(string strNomeModulo)
		{
			string strBuffer = getStringNParametro(strNomeModulo, PARAMETRO_CODIGO);
			// The field is parsed as base 16, so "1A" gives 26.
			byte byRetorno = Convert.ToByte(strBuffer, 16);
			return byRetorno;
		}

		public string GetIdentificacao(string strNomeModulo)
		{
			string strRetorno = KIniFile.IniReadString(strNomeModulo, IDENTIFICACAO, c_strNomeDescriMod);
			return strRetorno;
		}

		public string GetNomeModulo(ushort wCodigoModulo, KTipoCpu.FamiliaCpu familia)
		{
			StringCollection strings = null;
			strings = GetListaModulosFamilia(familia);

			foreach(string strNomeModulo in strings)
			{
				// Each comparison reads the file again for that module. A code above 255 never
				// matches, because GetCodigoModulo returns a byte.
				if(GetCodigoModulo(strNomeModulo) == wCodigoModulo)
				{
					return strNomeModulo;
				}
			}
			return "";
		}
		public StringCollection GetListaModulosFamilia(KTipoCpu.FamiliaCpu familia)
		{
			StringCollection strings = new StringCollection();
			// "[" matches every section header, so a family with no case below lists all modules.
			string strTestaNome = "[";

			switch(familia)
			{
				//Nao existe modulo de drive na serie PO, no Gr e no Ixmeria!
				case KTipoCpu.FamiliaCpu.seriePO :
				case KTipoCpu.FamiliaCpu.serieGR :
				case KTipoCpu.FamiliaCpu.serieIxmeria :
					// These families return an empty list without opening the file.
					return strings;
				case KTipoCpu.FamiliaCpu.serieAL :
					strTestaNome = "[AL-";
					break;
				case KTipoCpu.FamiliaCpu.serieQK :
					strTestaNome = "[QK";
					break;
				case KTipoCpu.FamiliaCpu.seriePL :
					strTestaNome = "[PL";
					break;
				default :
					break;
			}
			//Abre o arquivo descrimod.ini da pasta escolhida para 
			//leitura desempenhando a funcao de um objeto da classe StreamReader.
			StreamReader arquivoEntrada = new StreamReader(c_strNomeDescriMod); 

			while (arquivoEntrada.Peek() > -1)
			{
				string linhaArquivo = arquivoEntrada.ReadLine();
				
				// IndexOf is limited to the first strTestaNome.Length characters, so the prefix
				// must begin the line.
				if((linhaArquivo.Length >= strTestaNome.Length) && (linhaArquivo.IndexOf(strTestaNome, 0, strTestaNome.Length) != -1))
				{
					int iAux = linhaArquivo.IndexOf("]");
			
					// For "[AL-X1]", iAux is 6 and the name added is "AL-X1"; iAux >= 2 requires
					// at least one character between the brackets.
					if(iAux >= 2)
					{
						/* Estamos passando como inicio:
						 * 1 pois nao queremos o [
						 * e o tamanho iAux - 1 =>
						 * iAux: tamanho total da string
						 * -1: nao queremos contar o caracter ]
						 */
						string strBuffer = linhaArquivo.Substring(1, iAux-1);

						strings.Add(strBuffer);
					}
				}
			}
			arquivoEntrada.Close();
			return strings;
		}
	}
}
