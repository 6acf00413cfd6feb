/*
 * Checks a software licence made of a company name, a serial number and a 20-character hexadecimal
 * key, and keeps the result in static state that the rest of the program reads through static
 * getters. LerLicensaRegistroWindows reads the stored values from HKEY_LOCAL_MACHINE and hands
 * them to SetLicenca. SetLicenca tries each product code through verificaLicenca. verificaLicenca
 * decodes the key and compares its fields with geraCRC checksums of the expected values. On
 * success the operating mode, serial number, key, company and key version are set, and
 * GetListaCpuHabilitada uses the mode to choose which CPUs to offer. Until one of these entry
 * points succeeds, every query reports demo mode.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace PelvaBex
{
	/// <summary>
	/// Summary description for KLicencaSoftware.
	/// </summary>
	public class KLicencaSoftware
	{
		/// <summary>
		/// The private constructor prevents instances, because all state and behaviour are static.
		/// </summary>
		private KLicencaSoftware()
		{
		}
		/// <summary>
		/// Subkey under HKEY_LOCAL_MACHINE that holds the three licence values. It is opened
		/// read-only for reading and created if absent when saving.
		/// </summary>
		private static readonly string REG_KEY_LICENCA = @"SOFTWARE\Veltebex S.A.\MasterTool XE\Licensa";
		private static readonly string KEY_NOME_EMPRESA = "NomeEmpresa";
		private static readonly string KEY_NUMERO_SERIE = "NumeroSerie";
		private static readonly string KEY_CHAVE_SOFTWARE = "ChaveSoftware";

		public static readonly string NOME_MTOOL_XE = "MasterTool Extended Edition";//Descrição

		/// <summary>
		/// Indices into c_strACodigosMToolXE. SetModoOperacao pairs 0 with 3, 1 with 4 and 2 with
		/// 5, and maps each pair to one mode, so reordering the array changes which mode a key
		/// unlocks.
		/// </summary>
		private static readonly int MTXE_PROFESSIONAL = 0;
		private static readonly int MTXE_LITE = 1;
		private static readonly int MTXE_ADVANCED = 2;
		private static readonly int MTXE_PROFESSIONAL_LIC  = 3;
		private static readonly int MTXE_LITE_LIC  = 4;                      
		private static readonly int MTXE_ADVANCED_LIC  = 5;                      
		/// <summary>
		/// Product codes, tried in this order by SetLicenca. The first code whose checksum matches
		/// the key's product field decides the mode.
		/// </summary>
		private static readonly string[] c_strACodigosMToolXE = new string[] {"6003-500.5",
				                                                              "6003-XXX.X",
				                                                              "6003-YYY.Y",
				                                                              "6003-ZZZ.Z",
			                                                                  "6003-WWW.W",
			                                                                  "6003-QQQ.Q"};
		/// <summary>
		/// Required key length: five 4-character hexadecimal fields for product, version, serial,
		/// key and date.
		/// </summary>
		private static readonly int MAX_LICENCA = 20;
		
		
		/// <summary>
		/// Avaliacao, Ixmeria ...
		/// </summary>
		private enum ModoOperacao { modoDemo, modoLite, modoProfessional , modoAdvanced , modoIxmeria = 10};
		/// <summary>
		/// analisar com a tabela de errro;
		/// </summary>	
		private enum ErrosLicencaSoftware { elsLicencaOk, elsLicencaInvalida, elsProdutoInvalido, 
			elsVersaoInvalida, elsNumeroSerieInvalido, elsDataValidadeExpirada};
		
		
		/// <summary>
		/// Stays at modoDemo until a licence verifies, and falls back to it whenever SetLicenca
		/// fails.
		/// </summary>
		private static ModoOperacao c_modoOperacao = ModoOperacao.modoDemo;

		/// <summary>
		/// Set only on success: true when the key's date field lies in the future, with
		/// c_iDiasRestantes holding the positive number of days left.
		/// </summary>
		private static bool c_isLicencaTemporaria = false;
		private static int c_iDiasRestantes = 0;
		private static string c_strNumeroSerie = "";
		private static string c_strChaveSoftware = "";
		private static string c_strEmpresa = "";
		private static string c_strVersaoChaveSw = "";
		/// <summary>
		/// Key versions accepted by SetLicenca. On success the matching entry becomes
		/// c_strVersaoChaveSw.
		/// </summary>
		private static readonly string[] c_strAListaVersoesChaveSwValidas = {"5.00"}; 

		


		private static readonly string c_strVersaoMToolXE = "5.00";
		private static readonly byte c_byBetaMToolXE =31 ;

		public static string GetNumeroSerie()
		{
			return c_strNumeroSerie;
		}

		public static string GetChaveSoftware()
		{
			return c_strChaveSoftware;
		}

		public static string GetEmpresa()
		{
			return c_strEmpresa;
		}

		public static string GetVersaoChaveSoftware()
		{
			return c_strVersaoChaveSw;
		}

		public static bool IsLicencaTemporaria()
		{
			return c_isLicencaTemporaria;
		}

		/// <summary>
		/// Reports zero for a permanent licence, even though c_iDiasRestantes already holds zero in
		/// that case after a successful SetLicenca.
		/// </summary>
		public static int GetQtdDiasValidaChave()
		{
			if(!IsLicencaTemporaria())
				return 0;

			return c_iDiasRestantes;
		}

		public static bool IsModoDemo()
		{
			return c_modoOperacao == ModoOperacao.modoDemo;
		}

		public static bool IsMToolXELite()
		{
			return c_modoOperacao == ModoOperacao.modoLite;
		}

		public static bool IsMToolXEProfessional()
		{
			return c_modoOperacao == ModoOperacao.modoProfessional;
		}

		public static bool IsMToolXEAdvanced()
		{
			return c_modoOperacao == ModoOperacao.modoAdvanced;
		}

		public static bool IsMToolXEIxmeria()
		{
			return c_modoOperacao == ModoOperacao.modoIxmeria;
		}

		/// <summary>
		/// Returns a fresh list of CPU names on each call. Every mode gets the first seven entries.
		/// Demo, professional, advanced and Ixmeria modes add nine more. Ixmeria adds three further
		/// entries, so lite gets 7 names, Ixmeria 19 and the other modes 16.
		/// </summary>
		public static ArrayList GetListaCpuHabilitada()
		{
			ArrayList CPUsHabilitadas = new ArrayList();
			CPUsHabilitadas.Clear();

			CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.GR310));
			CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.GR316));
			CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.GR330));
			CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.GR350));
			CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.GR351));
			CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.GR370));
			CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.GR371));
		
			// Lite mode is the only one left out of this group.
			if((IsMToolXEProfessional())||(IsMToolXEAdvanced())||(IsMToolXEIxmeria())||(IsModoDemo()))
			{
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.AL2004));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.PO3042));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.PO3142));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.PO3242));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.PO3342));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.PO3045));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.PO3145));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.PO3245));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.PO3345));
			}

			if(IsMToolXEIxmeria())
			{
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.S60GT));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.S80G));
				CPUsHabilitadas.Add(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.S80T));
			}

			return CPUsHabilitadas;
		}

		/// <summary>
		/// Metodo que le a licensa caso exista
		/// </summary>
		public static bool LerLicensaRegistroWindows()
		{
			// Empty defaults stand in when the subkey or a value is missing. An empty key then
			// fails the length check in verificaLicenca, so the program ends up in demo mode.
			string strNomeEmpresa = "";
			string strNumeroSerieTemp  = "";
			string strChaveSoftwareTemp = "";

			RegistryKey hkLocalMachine = Registry.LocalMachine ;
			// OpenSubKey returns null when the subkey does not exist, which is why the reads below
			// are guarded.
			RegistryKey key = hkLocalMachine.OpenSubKey(REG_KEY_LICENCA);
			
			if(key != null)
			{
				strNomeEmpresa = (string)key.GetValue(KEY_NOME_EMPRESA, "");
				strNumeroSerieTemp = (string)key.GetValue(KEY_NUMERO_SERIE, "");
				strChaveSoftwareTemp = (string)key.GetValue(KEY_CHAVE_SOFTWARE, "");
			}

			string strErroLicenca = "";
			// The error text from SetLicenca is discarded here, and only the boolean reaches the
			// caller.
			return SetLicenca(strNomeEmpresa, strNumeroSerieTemp, strChaveSoftwareTemp, ref strErroLicenca);
		}

		/// <summary>
		/// Metodo que libera o acesso as CPUs e grava na registry
		/// </summary>
		public static bool SetLicenca(string strEmpresa, string strNumeroSerie, string strChaveSoftware, ref string strErro)
		{
			string strChaveSoftwareTemp = strChaveSoftware;

			// The key is upper-cased only for this character check, which allows nothing but
			// digits and A–F. An empty key passes this check and is rejected later by the length
			// test.
			strChaveSoftwareTemp = strChaveSoftwareTemp.ToUpper();
			for(int i=0;i<strChaveSoftwareTemp.Length;i++)
			{
				if((!Char.IsDigit(strChaveSoftwareTemp,i))&&(strChaveSoftwareTemp[i] != 'A')&&(strChaveSoftwareTemp[i] != 'B')&&(strChaveSoftwareTemp[i] != 'C')&&(strChaveSoftwareTemp[i] != 'D')&&(strChaveSoftwareTemp[i] != 'E')&&(strChaveSoftwareTemp[i] != 'F'))
				{
					strErro = "Licença inválida.";
					return false;
				}
			}

			RegistryKey hkLocalMachine = Registry.LocalMachine ;
			// CreateSubKey opens the subkey, or creates it if absent, with write access, because
			// both the success path and the failure path below store the supplied values.
			RegistryKey				key		   = hkLocalMachine.CreateSubKey(REG_KEY_LICENCA);
			int iDiasRestantes = 0;

			ErrosLicencaSoftware iret;
			// The outer loop walks the accepted key versions and the inner loop the product codes.
			// Only a product mismatch moves on to the next code, and any other result ends both
			// loops.
			for(int j=0; j<c_strAListaVersoesChaveSwValidas.Length; j++)
			{
				for(int i=0; i<c_strACodigosMToolXE.Length; i++)
				{
					iret= verificaLicenca(c_strACodigosMToolXE[i], c_strAListaVersoesChaveSwValidas[j], strNumeroSerie, strChaveSoftware, ref iDiasRestantes);
					switch(iret)
					{
						case ErrosLicencaSoftware.elsLicencaOk:
							SetModoOperacao(c_strACodigosMToolXE[i]);
							// The literal serial "IXMERIA" upgrades any non-demo mode to
							// modoIxmeria, which unlocks the extra CPUs in GetListaCpuHabilitada.
							if((strNumeroSerie=="IXMERIA")&&(c_modoOperacao != ModoOperacao.modoDemo))
							{
								c_modoOperacao = ModoOperacao.modoIxmeria;
							}
							c_strNumeroSerie  = strNumeroSerie;
							c_strChaveSoftware = strChaveSoftware;
							c_strEmpresa = strEmpresa;
							
							// verificaLicenca leaves a negative value here for a key with no
							// expiry, because it subtracts today's day count from zero. Only a
							// positive value marks the licence as temporary.
							if(iDiasRestantes > 0)
							{
								c_isLicencaTemporaria = true;
								c_iDiasRestantes = iDiasRestantes;
							}
							else
							{
								c_isLicencaTemporaria = false;
								c_iDiasRestantes = 0;
							}
							c_strVersaoChaveSw = c_strAListaVersoesChaveSwValidas[j];
							key.SetValue(KEY_NOME_EMPRESA, strEmpresa);
							key.SetValue(KEY_NUMERO_SERIE, strNumeroSerie);
							key.SetValue(KEY_CHAVE_SOFTWARE, strChaveSoftware);
							return true;
							
						// A product mismatch means the key may belong to another product code, so
						// the next code is tried.
						case ErrosLicencaSoftware.elsProdutoInvalido:
							continue;

						case ErrosLicencaSoftware.elsVersaoInvalida:
							strErro = "A versão da chave de software é inválida. A chave de Software é para uma versão mais nova que o MTool XE que esta rodando. Por favor,atualizar a versão de software em www.veltebex.com.br";
							break;

						case ErrosLicencaSoftware.elsDataValidadeExpirada:
							strErro = "O tempo de uso da chave de softwaretemporária acabou.";
							break;

						default:
							strErro = "Licença inválida.";
							break;
					}
					// Forcing j past the end together with the break leaves both loops at once, so
					// version and date errors are not retried against later product codes.
					j = c_strAListaVersoesChaveSwValidas.Length;
					break;
				}
			}
			// Reached when no combination verifies. The identity fields and mode are cleared, but
			// the rejected values are still written to the registry, so LerLicensaRegistroWindows
			// will submit them again next time.
			c_strNumeroSerie  = "";
			c_strChaveSoftware = "";
			c_strEmpresa = "";
			c_strVersaoChaveSw = "";
			c_modoOperacao = ModoOperacao.modoDemo;
			//Atualiza a Chave de licensa no registro do windows

			key.SetValue(KEY_NOME_EMPRESA, strEmpresa);
			key.SetValue(KEY_NUMERO_SERIE, strNumeroSerie);
			key.SetValue(KEY_CHAVE_SOFTWARE, strChaveSoftware);

			// This overwrites any more specific message set inside the loop, so a failing call
			// always ends with this text.
			strErro = "Licença inválida.";
			return false;
		}

		/// <summary>
		/// Maps a product code to a mode through the paired indices. An unknown code sets demo mode
		/// and returns false.
		/// </summary>
		private static bool SetModoOperacao(string strCodProduto)
		{
			if((strCodProduto == c_strACodigosMToolXE[MTXE_PROFESSIONAL])||(strCodProduto == c_strACodigosMToolXE[MTXE_PROFESSIONAL_LIC]))
			{
				c_modoOperacao = ModoOperacao.modoProfessional;
				return true;
			}
			
			if((strCodProduto == c_strACodigosMToolXE[MTXE_LITE])||(strCodProduto == c_strACodigosMToolXE[MTXE_LITE_LIC]))
			{
				c_modoOperacao = ModoOperacao.modoLite;
				return true;
			}
			
			if((strCodProduto == c_strACodigosMToolXE[MTXE_ADVANCED])||(strCodProduto == c_strACodigosMToolXE[MTXE_ADVANCED_LIC]))
			{
				c_modoOperacao = ModoOperacao.modoAdvanced;
				return true;
			}
			
			c_modoOperacao = ModoOperacao.modoDemo;
			return false;
		}


		/// <summary>
		/// Bitwise CRC-16 in shifted-right form, starting from zero. It XORs the full 16-bit value
		/// of each of the first wSize characters into the low bits and then applies the polynomial
		/// over eight shifts.
		/// </summary>
		private static UInt16 geraCRC(string puch, UInt16 wSize, int Polinomio)
		{
			UInt16 i,j,crc;
			crc = 0;
			
			for (i = 0; i < wSize; i++)
			{
				crc = (UInt16)(crc ^ puch[i]);
				for(j = 0; j < 8; j++)
				{
					if(System.Convert.ToBoolean(crc & 1))
						crc = (UInt16)((crc >> 1)^ (UInt16)Polinomio);
					else
						crc = (UInt16)(crc >> 1);
				}
			}
			
			return crc;
		}
		
		private static ErrosLicencaSoftware verificaLicenca(string szCodProdutoRec, string szVersaoRec, string szNumSerieRec, string szLicencaRec, ref int piDiasRestantes)
		{

			// Checked first so that the fixed-offset Substring calls below cannot run past the end
			// of the key.
			if (szLicencaRec.Length != MAX_LICENCA)
			{
				return ErrosLicencaSoftware.elsLicencaInvalida;
			}
			
			// String intermediária para formar o CRC do programa de geração de chave
			string sCrcTemp;

			// Tempo de Vida da Licença
			UInt16 wTempoVida;

			// CRC
			UInt16 wCRC_Cod;
			UInt16 wCRC_Ver;
			UInt16 wCRC_Tmp;
			UInt16 wCRC_Num;

			// Campos da licença
			string sCodProduto;
			string sVersao;
			string sNumSerie;
			string sChave;
			string sData;

			UInt16 wCodProduto;
			UInt16 wVersao;
			UInt16 wNumSerie;
			UInt16 wChave;
			UInt16 wData;

			DateTime hoje = new DateTime();
			hoje = DateTime.Now;

			// Day count built from the year and day of year counting from 1970, with one extra day
			// per leap-year interval. The key's date field is compared against this value.
			wTempoVida = (UInt16)(hoje.DayOfYear + (hoje.Year-1970)*365 + ((hoje.Year-1972)/4 + 1));
	  

			// Gera CRC de CPU
			wCRC_Cod = geraCRC(szCodProdutoRec,(UInt16)szCodProdutoRec.Length, 0xA081);
			// Checksums of the expected product code, version and serial number, which the decoded
			// key fields must equal.
			wCRC_Ver = geraCRC(szVersaoRec,(UInt16)szVersaoRec.Length, 0xA081);
			wCRC_Num = geraCRC(szNumSerieRec,(UInt16)szNumSerieRec.Length, 0xA081);
	  
			// The date field is masked with a checksum of serial, product and version concatenated
			// in that order, under a second polynomial, so it decodes correctly only for the same
			// three inputs.
			sCrcTemp = String.Format("{0}{1}{2}",szNumSerieRec,szCodProdutoRec,szVersaoRec);
			wCRC_Tmp = geraCRC(sCrcTemp,(UInt16)sCrcTemp.Length, 0xA6DF);

			// separa a Licensa
			sCodProduto = szLicencaRec.Substring(0,4);
			sVersao     = szLicencaRec.Substring(4,4);
			sNumSerie   = szLicencaRec.Substring(8,4);
			sChave      = szLicencaRec.Substring(12,4);
			sData       = szLicencaRec.Substring(16,4);

			// Each 4-character field parses as a 16-bit hexadecimal value. SetLicenca has already
			// checked that the characters are hexadecimal.
			wCodProduto = System.Convert.ToUInt16(sCodProduto, 16);
			wVersao = System.Convert.ToUInt16(sVersao, 16);
			wNumSerie = System.Convert.ToUInt16(sNumSerie, 16);
			wChave = System.Convert.ToUInt16(sChave, 16);
			wData = System.Convert.ToUInt16(sData, 16);

			// retira a chave dos codigos da licença
			wCodProduto ^= wChave; 
			// The key field is the mask for the product, version and serial fields. XOR undoes the
			// masking, so the decoded values can be compared directly with the checksums.
			wVersao ^= wChave; 
			wNumSerie ^= wChave; 
			wData ^= wCRC_Tmp; 

			//Verifica se tem Produto 
			if (wCRC_Cod != wCodProduto)
			{
				// The product check comes first because SetLicenca treats only this result as "try
				// the next product code".
				return ErrosLicencaSoftware.elsProdutoInvalido;
			}
			//Verifica se é a versao desejada

			if (wCRC_Ver != wVersao)
			{
				return ErrosLicencaSoftware.elsVersaoInvalida;
			}

			//Verifica se o Numero de Serie é Válido

			if (wCRC_Num != wNumSerie)
			{
				return ErrosLicencaSoftware.elsNumeroSerieInvalido;
			}
	
			//Verifica a data de validade

			if ((wData!=0) && (wData < wTempoVida))
			{
				// A decoded date of zero means no expiry. Otherwise the key expires once today's
				// day count passes the stored value.
				return ErrosLicencaSoftware.elsDataValidadeExpirada;
			}

			// The subtraction is done in int, so for a non-expiring key the result is negative.
			// For a date still in the future it is the positive number of days remaining.
			piDiasRestantes = wData-wTempoVida;

			return ErrosLicencaSoftware.elsLicencaOk;
		}

		public static string GetVersaoMToolXE()
		{
			return c_strVersaoMToolXE;
		}

		public static byte GetBetaMToolXE()
		{
			return c_byBetaMToolXE;
		}
	}
}
