/*
 * Keeps an imported web-module configuration file as raw bytes, along with its bus position and
 * short name, and reads the file's configured address and web-server flag when asked.
 * ImportaArquivoConfig loads the bytes from disk, and Montar and Desmontar copy the same fields to
 * and from a project byte buffer. The getters hand the bytes to KCabecalhoModuloEthernet, which
 * walks the file's header and records to reach the summary record. Nothing is cached, so each
 * GetIPConfigurado or IsWebServer call parses the file again from its first byte.
 */
using System;
using System.IO;

namespace PelvaBex.Registro.ModuloC
{
	public class KModuloWebEthernet
	{
		public KModuloWebEthernet()
		{
			m_strNomeArquivoConfig = "";
			m_byPosicaoBarramento = 0;
		}

		public void SetPosicaoBarramento( byte byPos )
		{
			m_byPosicaoBarramento = byPos;
		}

		public int GetPosicaoBarramento()
		{
			return m_byPosicaoBarramento;
		}

		public UInt16 GetTamanhoArquivoConfiguracao()
		{
			return (UInt16)m_pbyArquivo.Length;
		}

		public string GetNomeArquivoConfiguracao()
		{
			return m_strNomeArquivoConfig;
		}

		private bool setNomeArquivoConfiguracao( string strNome )
		{
			// The name may be up to four characters longer than the eight-byte field: a
			// 12-character name passes, and a 13-character one returns false and leaves the stored
			// name unchanged.
			if ( (strNome.Length-4) > TAMANHO_NOME_ARQ_CFG )
			{
				return false;
			}
			m_strNomeArquivoConfig = strNome;
			return true;
		}

		public string GetIPConfigurado()
		{
			// A null buffer yields an empty string. An empty buffer, the state a new object starts
			// in, yields the "Não Declarado" text instead.
			if ( m_pbyArquivo == null )
			{
				return "";
			}
			if( m_pbyArquivo.Length > 0 )
			{
				KCabecalhoModuloEthernet kModBusServer = new KCabecalhoModuloEthernet();
				kModBusServer.Desmontar(ref m_pbyArquivo);
				return kModBusServer.GetIPConfigurado();
			}
			else
			{
				return "Não Declarado";
			}
		}
		public bool IsWebServer()
		{
			if (m_pbyArquivo.Length > 0)
			{
				KCabecalhoModuloEthernet kModBusServer = new KCabecalhoModuloEthernet();
				kModBusServer.Desmontar(ref m_pbyArquivo);
				return kModBusServer.IsConfiguradoWebServer();
			}
			return false;
		}

		public bool ImportaArquivoConfig( string strNomeArq )
		{
			if ( !File.Exists( strNomeArq ) )
			{
				return false;
			}
			if ( !setNomeArquivoConfiguracao( KProjeto.ExtraiNomeArquivo( strNomeArq ) ) )
			{
				return false;
			}
			FileStream fs = new FileStream( strNomeArq, FileMode.Open );
			if ( !fs.CanRead )
			{
				fs.Close();
				return false;
			}

			if ( fs.Length > UInt16.MaxValue )
			{
				fs.Close();
				return false;
			}
			UInt16 wTam = (UInt16)fs.Length;
			m_pbyArquivo = new byte[wTam];
			if ( wTam != fs.Read( m_pbyArquivo, 0, wTam ) )
			{
				fs.Close();
				return false;
			}
			fs.Close();
			return true;
		}

		//
		//	Métodos de montagem e desmontagem dos dados.
		//	Observação: desmontagem é do arquivo e montagem é do disco
		//
		public int Desmontar( ref byte[] pby, int iPos )
		{
			// Reads the layout Montar writes: one bus-position byte, eight name bytes, a two-byte
			// big-endian length, then that many file bytes. Returns the position just after them.
			m_byPosicaoBarramento = pby[iPos++];
			string strName = "";
			for ( int i=0; i<TAMANHO_NOME_ARQ_CFG; i++ )
			{
				strName += Convert.ToChar(pby[iPos++]);
			}
			// Every NUL is removed, not only trailing padding, so a seven-character name written
			// with one zero byte of padding reads back as the bare seven characters.
			while ( strName.IndexOf( "\0" ) > -1 )
			{
				strName = strName.Remove( strName.IndexOf( "\0" ), 1 );
			}
			m_strNomeArquivoConfig = strName;

			// High byte first, so bytes 0x01 then 0x2C give a length of 300.
			UInt16 wTam = (UInt16)((pby[iPos]<<8) + pby[iPos+1]);
			iPos += 2;
			m_pbyArquivo = new byte[wTam];
			for ( int i=0; i<wTam; i++ )
			{
				m_pbyArquivo[i] = pby[iPos++];
			}
			return iPos;
		}

		/// <summary>
		/// The buffer must have room for 11 bytes plus the file length; a 300-byte file takes 311
		/// bytes, and the method returns iPos + 311.
		/// </summary>
		public int Montar( ref byte[] pby, int iPos )
		{
			pby[iPos++] = m_byPosicaoBarramento;
			for ( int i=0; i<TAMANHO_NOME_ARQ_CFG; i++ )
			{
				// Positions past the end of the name are written as zero, so the name field always
				// takes exactly eight bytes.
				if ( i >= m_strNomeArquivoConfig.Length )
				{
					pby[iPos++] = 0;
				}
				else
				{
					pby[iPos++] = (byte)(int)m_strNomeArquivoConfig[i];
				}
			}

			pby[iPos++] = (byte)(( m_pbyArquivo.Length & 0xFF00 )>>8);
			pby[iPos++] = (byte)(( m_pbyArquivo.Length & 0x00FF ));
			for ( int i=0; i<m_pbyArquivo.Length; i++ )
			{
				pby[iPos++] = m_pbyArquivo[i];
			}
			return iPos;
		}
		public byte[] GetBytesArquivoConfiguracao()
		{
			return (byte[])m_pbyArquivo.Clone();
		}

		//	M E M B E R W I S E C L O N E
		public KModuloWebEthernet Clone()
		{
			// MemberwiseClone alone would share the byte array, so the array is copied to keep the
			// clone's file independent.
			KModuloWebEthernet modWebServer = (KModuloWebEthernet)this.MemberwiseClone();
			if ( m_pbyArquivo != null )
			{
				modWebServer.m_pbyArquivo = (byte[])m_pbyArquivo.Clone();
			}
			else
			{
				modWebServer.m_pbyArquivo = null;
			}
			return modWebServer;
		}

		//	V A R I A V E I S   D E   I N S T A N C I A
		private byte m_byPosicaoBarramento;
		private static readonly byte TAMANHO_NOME_ARQ_CFG = 8;
		private string m_strNomeArquivoConfig;
		private byte[] m_pbyArquivo = new byte[0];
	}

	/// <summary>
	/// Cabeçalho do módulo Etherner, usado para
	/// desmontar o valor do IP que está em um registro reservado
	/// </summary>
	public class KCabecalhoModuloEthernet
	{
		//	C O N S T R U T O R
		public KCabecalhoModuloEthernet()
		{
			m_isWebServer = false;
			m_strIP = "";
		}

		//////////////////////////////////////////////////////////////////////
		//	M E T O D O S   D E   D E S M O N T A G E M   D O   A R Q U I V O
		//
		public int Desmontar( ref byte[] pby )
		{
			//	Pesquisar o início do registro onde estão as configurações
			int iPos = 0;
			// The first two bytes, read big-endian, must equal ID_7091. Otherwise the method
			// returns 0 and the constructor defaults stay: no web server and an empty address.
			if ( ((pby[iPos]<<8) + pby[iPos+1]) != ID_7091 )
			{
				return 0;
			}
			iPos += 2;
			//	WORD não utilizada
			iPos += 2;
			//	4 BYTEs reservados
			iPos += 4;
			//	WORD que informa o tamanho do KBcalho
			UInt16 tpm1_iTamKBcalho = (UInt16)((pby[iPos]<<8) + pby[iPos+1]);
			// The header-length word sits at offset 8, after 2 identifier, 2 unused and 4 reserved
			// bytes. The area-length word follows at offset 18, after 1 + 7 more reserved bytes.
			iPos += 2;
			//	1 BYTE reservado
			iPos += 1;
			//	7 BYTEs reservados
			iPos += QTD_BYTES_RESERVADO_KBCALHO;
			//	WORD tamanho da área não criptografada
			UInt16	tpm1_wTamAreaNaoCripto = (UInt16)((pby[iPos]<<8) + pby[iPos+1]);
			iPos += 2;

			//	A partir daqui pesquisar o registro de resumo de configuração
			iPos = buscarPosicaoRegistro( ID_REGISTRO_RESUMO_CONFIG, pby,
				tpm1_iTamKBcalho, tpm1_wTamAreaNaoCripto );
			if ( iPos == 0 )
			{
				return 0;
			}

			return desmontarRegistro( ref pby, iPos );
		}
		/// <summary>
		/// Offsets inside the record are 4 bytes for identifier and length, then 10 reserved, the
		/// flag byte at 14, 12 skipped bytes, and the four address bytes at 27 to 30. Returns the
		/// offset 31 past the record start.
		/// </summary>
		private int desmontarRegistro( ref byte[] pby, int iPos )
		{
			//	Ler o ID do registro e o Tamanho
			iPos += 4;
			//	Ler os bytes reservados
			iPos += QTD_BYTES_RESERVADO_REGISTRO;
			//	Abrir a variavel que indica se é ou não Web Server
			if ( Convert.ToBoolean( pby[iPos++] & 0x01 ) )
			{
				m_isWebServer = true;
			}
			else
			{
				m_isWebServer = false;
			}
			//	Pular o resto da estrutura
			iPos += 12;
			//	Ler o valor do IP
			byte[] pws1_byAEndIP = new byte[4];
			pws1_byAEndIP[0] = pby[iPos++];
			pws1_byAEndIP[1] = pby[iPos++];
			pws1_byAEndIP[2] = pby[iPos++];
			pws1_byAEndIP[3] = pby[iPos++];
			m_strIP = KRegistroComunicacao.IpToString( pws1_byAEndIP );

			return iPos;
		}
		/// <summary>
		/// Each record is a two-byte identifier, a two-byte big-endian body length and the body, so
		/// a record at 20 with length 16 is followed by the next one at 40. Returns the first match
		/// that starts before header length plus area length, or 0 when none does.
		/// </summary>
		private static UInt16 buscarPosicaoRegistro( UInt16 wRegistro, byte[] pby,
			int iTamKBcalho, int iTamAreaNaoCripto )
		{
			//	Pesquisar a posição inicial da área não criptografada
			UInt16 wPosicaoEmPesquisa = (ushort)iTamKBcalho;
			int iPosUltimaPesquisa = iTamKBcalho+iTamAreaNaoCripto;
			//	Procure até ultrapassar o tamanho da área não criptografada
			while ( wPosicaoEmPesquisa < iPosUltimaPesquisa )
			{
				//	Quando encontrar o tipo de registro, queremos a posição dele.
				if ( wRegistro == (UInt16)((pby[wPosicaoEmPesquisa]<<8) +
					(UInt16)pby[wPosicaoEmPesquisa+1]) )
				{
					return wPosicaoEmPesquisa;
				}

				//	Pular para o próximo registro
				wPosicaoEmPesquisa = (UInt16)( wPosicaoEmPesquisa + 4 +
					(UInt16)((pby[wPosicaoEmPesquisa+2]<<8) +
					(UInt16)pby[wPosicaoEmPesquisa+3]) );
			}
			return 0;
		}
		public KCabecalhoModuloEthernet Clone()
		{
			return (KCabecalhoModuloEthernet)this.MemberwiseClone();
		}

		///////////////////////////////////////////////////////////////////
		//	M E T O D O S   D E   A C E S S O   A O S   V A L O R E S
		public bool IsConfiguradoWebServer()
		{
			return m_isWebServer;
		}

		public string GetIPConfigurado()
		{
			return m_strIP;
		}

		//////////////////////////////////////////////////////////////////
		///	I N S T A N C I A
		private static readonly UInt16 ID_7091 = 0xDB0F;
		private static readonly UInt16 ID_REGISTRO_RESUMO_CONFIG = 0xAB06;

		//	Quantidade de bytes reservados em KBcalho e em registros
		private static readonly byte QTD_BYTES_RESERVADO_KBCALHO = 7;
		private static readonly byte QTD_BYTES_RESERVADO_REGISTRO = 10;

		//	1 se Webserver, 0 caso contrario
		private bool m_isWebServer;
		private string	m_strIP;
	}
}
