/*
 * What the controller tells about one module it holds: the 40-byte answer of SiriusMonEstadoModulo,
 * whose bytes 0 to 14 are the module's own header as stored in the controller (delimiter 0x5A,
 * type, number, name, language, CPU, size and version; bytes 15 to 39 come only with the CRC flag
 * and are not used here), or the file name of a module on disk (KHierarquiaModulos).
 */
using System;

namespace PelvaBex.ModuloSW
{
	public class KInfoModulo
	{
		private const int N_BYTES_INFO_MODULO = 40;
		private const int N_BYTES_CABECALHO_INFO = 15;

		private string m_strNomeModulo = "";
		private int m_iNumeroModulo = 0;
		private KModulo.TipoModulo m_tipoModulo = KModulo.TipoModulo.Indefinido;
		private KModulo.TipoLinguagem m_tipoLinguagem = KModulo.TipoLinguagem.Ladder;

		/// <summary>
		/// Decodes the module state read from the controller; the name comes out in the form
		/// KCabecalhoModulo.GetNome gives (e.g. E-MOD.001), which LerModuloCP parses back.
		/// </summary>
		public bool Desmontar(byte[] pbyInfo)
		{
			if (pbyInfo == null || pbyInfo.Length != N_BYTES_INFO_MODULO || pbyInfo[0] != 0x5A)
			{
				return false;
			}
			// The header bytes are read through KCabecalhoModulo without a parameter block (byte
			// 15 stays 0) and without the size and checksum checks, which need the whole module.
			byte[] pbyCabecalho = new byte[KCabecalhoModulo.TAMANHO_CABECALHO];
			Array.Copy(pbyInfo, 0, pbyCabecalho, 0, N_BYTES_CABECALHO_INFO);
			KCabecalhoModulo cabecalho = new KCabecalhoModulo();
			if (cabecalho.Desmontar(ref pbyCabecalho, false) == 0)
			{
				return false;
			}
			m_tipoModulo = cabecalho.GetTipoModulo();
			m_iNumeroModulo = cabecalho.GetNumeroModulo();
			m_tipoLinguagem = cabecalho.GetTipoLinguagem();
			m_strNomeModulo = cabecalho.GetNome();
			return true;
		}

		/// <summary>
		/// Takes type and number from a module file name (e.g. C:\Prj\F-CALC.010), with or
		/// without its folder.
		/// </summary>
		public bool Desmontar(string strModulo)
		{
			string strNome = strModulo.Substring(strModulo.LastIndexOfAny(new char[] {'\\', '/'}) + 1);
			KModulo.TipoModulo tipo = KModulo.TipoModulo.Indefinido;
			int iNumero = 0;
			if (KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(strNome, ref tipo, ref iNumero) == false)
			{
				return false;
			}
			m_strNomeModulo = strNome;
			m_tipoModulo = tipo;
			m_iNumeroModulo = iNumero;
			return true;
		}

		public string NomeModulo
		{
			get { return m_strNomeModulo; }
		}

		public int NumeroModulo
		{
			get { return m_iNumeroModulo; }
		}

		public KModulo.TipoModulo TipoModulo
		{
			get { return m_tipoModulo; }
		}

		public KModulo.TipoLinguagem TipoLinguagem
		{
			get { return m_tipoLinguagem; }
		}
	}
}
