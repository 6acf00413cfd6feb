/*
 * Reads per-module point data from Ponto\DescrPto.Mod beside the running assembly, with one
 * section per module name. Module-wide values use fixed keys. Per-relation values use the key name
 * followed by a two-digit relation number, so KGerenteGBL.ImportarModulo can loop over relations 0
 * to QtdRelacoes-1. Integers are narrowed by casts to byte, ushort or TipoAnaDig without range
 * checks. As in KGerenteDescriMod, the private constructor reached through GetInstance sets the
 * static path once.
 */
using System.Reflection;
using System.IO;

namespace PelvaBex.Registro.ModuloC
{
	internal class KGerenteDescriPto
	{
		//Nome das Secoes
		private static readonly string DESCRI_PONTO = "Ponto\\DescrPto.Mod";
		private static readonly string ANA_DIG = "AnaDigi";
		private static readonly string TIPO_MODULO = "TipoModulo";
		private static readonly string NUM_ENTRADAS = "NumEntradas";
		private static readonly string NUM_SAIDAS = "NumSaidas";
		private static readonly string NUM_DIAG = "NumDiag";
		private static readonly string ID_COMPLETO = "IdCompletaModulo";
		private static readonly string COD_ALMOX = "CodAlmox";
		private static readonly string ID_COMP_BASE = "IdCompletaBase";
		private static readonly string SINTAXE = "Sintaxe";
		private static readonly string QTD_RELACOES = "QtdRelacoes";
		private static readonly string OFFSET = "OffSet";

		//Gerente desta classe
		private static string c_strNomeDescriPto;

		//Instancia
		private static KGerenteDescriPto intance;

		private KGerenteDescriPto()
		{
			Module[] modArq =  Assembly.GetExecutingAssembly().GetModules();
			string strNomeArquivo = modArq[0].FullyQualifiedName;
			strNomeArquivo = Path.GetDirectoryName(strNomeArquivo);
			c_strNomeDescriPto = strNomeArquivo + "\\" + DESCRI_PONTO;
		}

		public static KGerenteDescriPto GetInstance()
		{
			if(intance == null)
				intance = new KGerenteDescriPto();
			return intance;
		}
		
		//Dados pertencentes a secao do modulo
		public ushort GetIdCompletoModulo(string strNomeModulo)
		{
			// The integer is cast to ushort without a check.
			ushort wRetorno = (ushort)KIniFile.IniReadInt(strNomeModulo, ID_COMPLETO, c_strNomeDescriPto);
			return wRetorno;
		}

		public ushort GetIdCompletoBase(string strNomeModulo)
		{
			ushort wRetorno = (ushort)KIniFile.IniReadInt(strNomeModulo, ID_COMP_BASE, c_strNomeDescriPto);
			return wRetorno;
		}


		public KSlotEscravoGBL.TipoAnaDig GetAnaDigModulo(string strNomeModulo)
		{
			// The stored integer is cast straight to TipoAnaDig, so a number with no named member
			// stays unnamed.
			KSlotEscravoGBL.TipoAnaDig tadRetorno = (KSlotEscravoGBL.TipoAnaDig)KIniFile.IniReadInt(strNomeModulo, ANA_DIG, c_strNomeDescriPto);
			return tadRetorno;
		}

		public ushort GetTipoModulo(string strNomeModulo)
		{
			ushort wRetorno = (ushort)KIniFile.IniReadInt(strNomeModulo, TIPO_MODULO, c_strNomeDescriPto);
			return wRetorno;
		}

		public byte GetQtdRelacoes(string strNomeModulo)
		{
			// In the default unchecked context, a stored 300 becomes 44 after the byte cast.
			byte byRetorno = (byte)KIniFile.IniReadInt(strNomeModulo, QTD_RELACOES, c_strNomeDescriPto);
			return byRetorno;
		}

		public byte GetOffSet(string strNomeModulo, byte byRelacao)
		{
			// {1:00} pads the relation to two digits, so relation 3 reads key OffSet03 and
			// relation 12 reads OffSet12.
			string strSecao = string.Format("{0}{1:00}", OFFSET, byRelacao);

			byte byRetorno = (byte)KIniFile.IniReadInt(strNomeModulo, strSecao, c_strNomeDescriPto);
			return byRetorno;
		}

		public ushort GetQtdEntrada(string strNomeModulo, byte byRelacao)
		{
			string strSecao = string.Format("{0}{1:00}", NUM_ENTRADAS, byRelacao);

			ushort wRetorno = (ushort)KIniFile.IniReadInt(strNomeModulo, strSecao, c_strNomeDescriPto);
			return wRetorno;
		}

		public ushort GetQtdSaida(string strNomeModulo, byte byRelacao)
		{
			string strSecao = string.Format("{0}{1:00}", NUM_SAIDAS, byRelacao);

			ushort wRetorno = (ushort)KIniFile.IniReadInt(strNomeModulo, strSecao, c_strNomeDescriPto);
			return wRetorno;
		}

		public ushort GetQtdDiagnostico(string strNomeModulo, byte byRelacao)
		{
			string strSecao = string.Format("{0}{1:00}", NUM_DIAG, byRelacao);

			ushort wRetorno = (ushort)KIniFile.IniReadInt(strNomeModulo, strSecao, c_strNomeDescriPto);
			return wRetorno;
		}

		public string GetSintaxe(string strNomeModulo, byte byRelacao)
		{
			// Same key pattern, for example Sintaxe00; KGerenteGBL.GetSintaxe uses the text as a
			// single operand letter.
			string strSecao = string.Format("{0}{1:00}", SINTAXE, byRelacao);

			string strRetorno = KIniFile.IniReadString(strNomeModulo, strSecao, c_strNomeDescriPto);

			return strRetorno;
		}

		/// <summary>
		/// This overload takes no relation and reads the CodAlmox key, not a Sintaxe key.
		/// </summary>
		public string GetSintaxe(string strNomeModulo)
		{
			string strRetorno = KIniFile.IniReadString(strNomeModulo, COD_ALMOX, c_strNomeDescriPto);

			return strRetorno;
		}
	}
}
