/*
 * Reads and writes a GBL project file. Slot layout is kept in the Desenho section, where slot
 * numbers are mapped to drawing positions before the PO_Modulo and PO_Base keys are built. Slave
 * parameters are kept in Param_Modulo<position> sections. ImportarModulo builds a KModuloHWPonto
 * from the name at a slave position, the point data from KGerenteDescriPto and the stored
 * parameter bytes; ExportarModulo writes the name and parameters back. SetArquivoGBL must be
 * called before any read or write, since m_strArqGBL is the only file path and nothing else sets
 * it.
 */
using System;
using Drabevex;

namespace PelvaBex.Registro.ModuloC
{
	public class KGerenteGBL
	{
		protected static readonly string SECAO_MODULO = "Param_Modulo";
		protected static readonly string CHAVE_ENTRADA_PARAM = "Byte";
		protected static readonly string CHAVE_NUM_BYTES = "NumBytes";
		protected static readonly string CHAVE_PO_MODULO = "PO_Modulo";    
		protected static readonly string CHAVE_PO_BASE = "PO_Base"; 
		protected static readonly string SECAO_DESENHO = "Desenho"; 
		protected static readonly string CHAVE_NUM_ERROS = "NumErrosBarramento"; 
		protected static readonly string CHAVE_NOME_MODULO = "NomeModulo";

		private static KGerenteGBL intance;

		/// <summary>
		/// Path of the GBL file; it is null until SetArquivoGBL is called.
		/// </summary>
		private string m_strArqGBL;

		private KGerenteGBL()
		{
		}

		public static KGerenteGBL GetInstance()
		{
			if(intance == null)
				intance = new KGerenteGBL();

			return intance;
		}

		/// <summary>
		/// Only stores the name and never opens or checks the file, so the result is always true.
		/// </summary>
		public bool SetArquivoGBL(string strNomeArq)
		{
			m_strArqGBL = strNomeArq;
			return true;
		}

		public string GetNomeModuloEscravo(int iPosEscravo)
		{
			int iPosicaoConvertido = converterPosicaoEscrava(iPosEscravo);
			string strRetorno = getNomeModulo(iPosicaoConvertido);
			return strRetorno;
		}

		public string GetNomeModuloNaoEscravo(int iPosNaoEscravo)
		{
			int iPosicaoConvertido = converterPosicaoNaoEscrava(iPosNaoEscravo);
			string strRetorno = getNomeModulo(iPosicaoConvertido);
			return strRetorno;
		}


		private string getNomeModulo(int iPosicaoConvertido)
		{
			// The key is PO_Modulo followed by the converted position, so 12 gives PO_Modulo12 and
			// the -1 of an unknown slot gives PO_Modulo-1.
			string strChave = string.Format("{0}{1}", CHAVE_PO_MODULO, iPosicaoConvertido);

			string strRetorno = KIniFile.IniReadString(SECAO_DESENHO, strChave, m_strArqGBL);
			
			return strRetorno;
		}

		/// <summary>
		/// Non-slave slots take drawing positions 0-1, 12-15, 26-29, 40-43 and 54-55; any slot
		/// outside 0-15 returns -1.
		/// </summary>
		protected int converterPosicaoNaoEscrava(int iPos)
		{
			switch(iPos)
			{
				case 0 : return (0);
				case 1 : return (1);
				case 2 : return (12);
				case 3 : return (13);
				case 4 : return (14);
				case 5 : return (15);
				case 6 : return (26);
				case 7 : return (27);
				case 8 : return (28);
				case 9 : return (29);
				case 10 : return (40);
				case 11 : return (41);
				case 12 : return (42);
				case 13 : return (43);
				case 14 : return (54);
				case 15 : return (55);
				default : return (-1);
			}
		}

		/// <summary>
		/// Slave slots come in blocks of ten shifted by 2, 6, 10 and 14, giving positions 2-11,
		/// 16-25, 30-39 and 44-53, so slot 15 maps to 21. Together with converterPosicaoNaoEscrava
		/// this fills 0-55 with no overlap.
		/// </summary>
		protected int converterPosicaoEscrava(int iPos)
		{
			if(iPos >= 0 && iPos <= 9)
				return (iPos + 2);
			
			if(iPos >= 10 && iPos <= 19)
				return (iPos + 6);
			
			if(iPos >= 20 && iPos <= 29)
				return (iPos + 10);
			
			if(iPos >= 30 && iPos <= 39)
				return (iPos + 14);
			
			return -1;

		}

		public string GetNomeBaseEscravo(int iPosEscravo)
		{
			int iPosicaoConvertido = converterPosicaoEscrava(iPosEscravo);
			string strRetorno = getNomeBase(iPosicaoConvertido);
			return strRetorno;
		}

		public string GetNomeBaseNaoEscravo(int iPosNaoEscravo)
		{
			int iPosicaoConvertido = converterPosicaoNaoEscrava(iPosNaoEscravo);
			string strRetorno = getNomeBase(iPosicaoConvertido);
			return strRetorno;
		}


		private string getNomeBase(int iPosicaoConvertido)
		{
			string strChave = string.Format("{0}{1}", CHAVE_PO_BASE, iPosicaoConvertido);

			string strRetorno = KIniFile.IniReadString(SECAO_DESENHO, strChave, m_strArqGBL);
			
			return strRetorno;
		}

		public bool IsTemModuloEscravoPosicao(int iPosicao)
		{
			if(GetNomeModuloEscravo(iPosicao) != "")
				return true;

			return false;
		}



		public bool ImportarModulo(
			out PelvaBex.Barramento.KModuloHWPonto modulo, 
			int iPosicao)
		{
			// modulo stays null whenever false is returned.
			modulo = null;

			if(!IsTemModuloEscravoPosicao(iPosicao))
				return false;

			modulo = new PelvaBex.Barramento.KModuloHWPonto();
			string strNomeModulo = GetNomeModuloEscravo(iPosicao);

			KGerenteDescriPto gdp = KGerenteDescriPto.GetInstance();

			int iQtdRelacoes = gdp.GetQtdRelacoes(strNomeModulo);
			// Relations are numbered from 0, and that index is passed to every per-relation
			// KGerenteDescriPto getter.
			for(byte ij = 0; ij < iQtdRelacoes; ij++)
			{
				PelvaBex.Barramento.KRelacaoBarrPonto rel = new PelvaBex.Barramento.KRelacaoBarrPonto();

				rel.SetPosicaoBarramento(iPosicao);
				rel.setNumeroRelacao(ij);
				rel.setOffSet(gdp.GetOffSet(strNomeModulo, ij));
				rel.setIDModulo(gdp.GetIdCompletoModulo(strNomeModulo));
				rel.setTipoModulo(gdp.GetTipoModulo(strNomeModulo));

				//Consulta ao GlobalModulos
				KSlotEscravoGBL.TipoAnaDig tipo = 
					KGerenteDescriPto.GetInstance().GetAnaDigModulo(strNomeModulo);
				int iQtdEntradas = gdp.GetQtdEntrada(strNomeModulo, ij);
				int iQtdSaidas = gdp.GetQtdSaida(strNomeModulo, ij);
				if(tipo == KSlotEscravoGBL.TipoAnaDig.digital)
				{
					rel.SetOperInicialEntrada("%E0");
					rel.SetOperInicialSaida("%S0");
					// Digital counts use integer division by 8, so 12 gives 1 and 7 gives 0.
					iQtdEntradas = iQtdEntradas/8;
					iQtdSaidas = iQtdSaidas/8;
				}
				else
				{
					rel.SetOperInicialEntrada("%M0");
					rel.SetOperInicialSaida("%M0");
				}
				
				rel.setTamanhoFaixaOperEntrada(iQtdEntradas);
				rel.setTamanhoFaixaOperSaida(iQtdSaidas);
				rel.setTamanhoFaixaOperDiagnostico(gdp.GetQtdDiagnostico(strNomeModulo, ij));
				
				// Only relation 0 receives the stored parameter bytes.
				if(ij == 0)
				{
					byte[] pby = null;
					pby = GetParametros(iPosicao, ij);
					if(pby != null)
					{
						for(byte jj = 0; jj < pby.Length; jj++)
						{
							rel.setParametro(jj, pby[jj]);
						}
					}
				}

				modulo.adicionaRelacao(rel);
			}
			return true;
		}

		public void ExportarModulo(PelvaBex.Barramento.KModuloHWPonto modulo)
		{
			//Salva o nome do modulo:
			string strNomeModulo = modulo.GetNomeModulo();
			int iPosicao = modulo.GetPosicaoBarramento();
			
			string secaoModulo = SECAO_MODULO+iPosicao.ToString()+"";
			// The name goes where ImportarModulo reads it: PO_Modulo of the slave position in
			// Desenho.
			KIniFile.IniWriteString(SECAO_DESENHO, string.Format("{0}{1}", CHAVE_PO_MODULO, converterPosicaoEscrava(iPosicao)), strNomeModulo, m_strArqGBL);

			//Salva os parametros
			PelvaBex.Barramento.KRelacaoBarrPonto rel = (PelvaBex.Barramento.KRelacaoBarrPonto)modulo.GetRelacaoBarramento(0);
			byte[] pby = rel.getParametros();
			// The low four bits of the first parameter byte give the count. A first byte of 0x23
			// writes three bytes, Byte0 to Byte2, so at most fifteen are stored. GetParametros
			// reads this count back from NumBytes.
			int iNumBytes = pby[0] & 0x0f;

			KIniFile.IniWriteString(secaoModulo, CHAVE_NUM_BYTES, iNumBytes.ToString(), m_strArqGBL);

			for(int ij = 0; ij < iNumBytes; ij++)
			{
				string chave = CHAVE_ENTRADA_PARAM + ij.ToString();

				KIniFile.IniWriteString(secaoModulo, chave, pby[ij].ToString(), m_strArqGBL);
			}
		}

		public byte[] GetParametros(int iPosicao, int iRelacao)
		{
			string secaoModulo = string.Format("{0}{1}", SECAO_MODULO, iPosicao);

			int iQtdBytes = KIniFile.IniReadInt(secaoModulo, CHAVE_NUM_BYTES, m_strArqGBL);

			// A missing or non-positive NumBytes returns null, and ImportarModulo then sets no
			// parameters.
			if(iQtdBytes <= 0)
				return null;
			
			byte[] pby = new byte[iQtdBytes];

			for(int ij = 0; ij < iQtdBytes; ij++)
			{
				string strChave = string.Format("{0}{1}", CHAVE_ENTRADA_PARAM, ij);

				// Each value is read from key Byte0, Byte1 and so on, and is cast to byte without
				// a range check.
				pby[ij] = (byte)KIniFile.IniReadInt(secaoModulo, strChave, m_strArqGBL);
			}

			return pby;
		}

		//DrabevexInicial agora e retornado como KConsisteDrabevex para que ele
		//possa ser tipo constante. A funcao era get_C_DrabevexInicialSaida...
		public KConsisteDrabevex GetSintaxe(string strNomeModulo, int iRelacao)
		{
			string strPtrSintaxeSaida = 
				KGerenteDescriPto.GetInstance().GetSintaxe(strNomeModulo, (byte)iRelacao);

			KConsisteDrabevex consiste = new KConsisteDrabevex();

			KSlotEscravoGBL.TipoAnaDig tipo = KGerenteDescriPto.GetInstance().GetAnaDigModulo(strNomeModulo);
			// Este General Slave adiciona internamente a pontualidade ao drabevex inicial,
			// entao eh necessario ignora-la quando este e o driver de comunicacao
			if(tipo == KSlotEscravoGBL.TipoAnaDig.digital)
			{
				consiste.AddstrDrabevex("%E0");
			}
			else if(strPtrSintaxeSaida.Length == 1)
			{
				// Reached only for non-digital modules whose syntax text is exactly one character,
				// so "M" gives "%M0". Empty or longer text leaves the check with no operands.
				string str = string.Format("%{0}0", strPtrSintaxeSaida);
				consiste.AddstrDrabevex(str);
			}

			return consiste;
		}

		public int GetQtdErrosArquivoGBL()
		{
			// The count stored under NumErrosBarramento in the Desenho section.
			int iRetorno = KIniFile.IniReadInt(SECAO_DESENHO, CHAVE_NUM_ERROS, m_strArqGBL);
			return iRetorno;
		}
	}
}
