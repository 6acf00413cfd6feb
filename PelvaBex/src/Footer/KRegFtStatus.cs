/*
 * Implements the status record that closes every footer: a 46-byte block holding a signature, the
 * record count, the position of the first record, the footer length, a CRC, a packed load time, a
 * tool version and an assembly type. On build it fills these fields, then computes a CRC over the
 * buffer up to the end of the footer with the CRC field excluded, and writes that CRC last. On
 * read it first checks id, length and signature through ConsisteRegistro, then decodes the fields.
 * Static helpers locate the footer in a module buffer and fold module CRCs into a project CRC.
 */
using System;
using PelvaBex.ModuloSW;

namespace PelvaBex.Footer
{
	/// <summary>
	/// Registro de fim de módulo
	/// </summary>
	public class KRegFtStatus : KRegFooter
	{		
        /// <summary>
        /// Platform codes stored in the top byte of the version word; GetVersaoMToolModulo uses
        /// them to pick the product name.
        /// </summary>
        private static readonly ulong PLATAFORMA_MTOOLXE = 2;

        private static readonly ulong PLATAFORMA_MT4X00 = 1;
		/// <summary>
		/// Data bytes of the status record: signature 16, count 2, first position 2, footer length
		/// 2, CRC 4, time 4, version 4, type 1 and reserved 11, which sum to 46.
		/// </summary>
		private static readonly byte  TAMANHO_FIXO_REGISTRO = 46;
		private static readonly byte  TAMANHO_ASSINATURA = 16;
		/// <summary>
		/// 50 bytes: the 46 data bytes plus 2 for the id and 2 for the length.
		/// </summary>
		public static readonly byte  TAMANHO_FIXO_REGISTRO_MAIS_ID = (byte)(TAMANHO_FIXO_REGISTRO + 4);
		private static readonly byte	QUANTIDADE_BYTES_RESERVADOS = 11;
		/// <summary>
		/// Exactly 16 characters, matching TAMANHO_ASSINATURA; each is written as one byte.
		/// </summary>
		public static readonly string ASSINATURA_FOOTER = "REGISTRO_FOOTER_";
		private static readonly ulong POLINOMIO_CRC_32BITS = 0x84CE17F7;

		/// <summary>
		/// Only the low 32 bits are used, packed as platform, major, minor and beta from the high
		/// byte to the low byte.
		/// </summary>
		private ulong m_dwVersaoMTool;
		private ulong m_dwCRC;
		private ushort m_wPosRegistrosFooter;
		private ushort m_wQuantidadeRegistrosFooter;
		private ushort m_wTamanhoFooter;
		private TipoAssembly m_taTipoAssembly;
		/// <summary>
		/// When true, the next build keeps the CRC computed with the current load time and then
		/// clears this flag.
		/// </summary>
		private bool m_isRegistrandoMomentoEnvio;
		/// <summary>
		/// A default DateTime means no load time; montarHora writes nothing for it and leaves those
		/// four bytes as they were in the buffer.
		/// </summary>
		private DateTime m_dataHoraCarga = new DateTime();



        public enum TipoAssembly
        {
            taAssembly = 0,
            taST = 1,

        }


		/// <summary>
		/// Este método inicia as variáveis internas para uso do módulo.
		/// </summary>
		public KRegFtStatus()
		{
			m_dwVersaoMTool = 0; 
			m_dwCRC = 0;
			m_wPosRegistrosFooter = 0;
			m_wQuantidadeRegistrosFooter = 0;
			m_wTamanhoFooter = 0;
			m_isRegistrandoMomentoEnvio = false;
            m_taTipoAssembly = TipoAssembly.taAssembly;
		}

        public override bool IsRegistroValido(byte[] pby)
        {
            return true;
        }

        public override IDRegistro GetIdRegistro()
        {
            return IDRegistro.idRegStatus;
        }
        
        protected override int montarEspecializado(ref byte[] pby, int iPos)
        {
            string szAssinatura = ASSINATURA_FOOTER;

            for (int i = 0; i < TAMANHO_ASSINATURA; ++i, ++iPos)
            {
                pby[iPos] = Convert.ToByte(szAssinatura[i]);
            }

            pby[iPos++] = (byte)( (GetNumRegistro() & 0xFF00 ) >> 8);
            pby[iPos++] = (byte)( GetNumRegistro() & 0xFF );

            pby[iPos++] = (byte)( ( GetPosicaoPrimeiroRegistro() & 0xFF00 ) >> 8 );
            pby[iPos++] = (byte)( GetPosicaoPrimeiroRegistro() & 0xFF );

            // The positions of the length and CRC fields are kept so both can be filled in after
            // the rest of the record is written.
            int iPosTamFooter = iPos;
            iPos += 2;

            int iPosCRC = iPos;
            iPos += 4;

            int iPosInicialDataHora = iPos;
            iPos = montarHora(ref pby, iPos);

            // The version is recomputed on every build, so a value read from the buffer is
            // replaced.
            m_dwVersaoMTool = calcularVersaoMtoolXE();

            pby[iPos++] = (byte)((m_dwVersaoMTool & 0xFF000000) >> 24);
            pby[iPos++] = (byte)((m_dwVersaoMTool & 0x00FF0000) >> 16);
            pby[iPos++] = (byte)((m_dwVersaoMTool & 0x0000FF00) >> 8);
            pby[iPos++] = (byte)(m_dwVersaoMTool & 0x000000FF);            

            pby[iPos++] = (byte)this.m_taTipoAssembly;

            for (int i = 0; i < QUANTIDADE_BYTES_RESERVADOS; i++)
            {
                pby[iPos++] = 0;
            }//End For

            
            // Footer length runs from the first record to the end of this record, so first
            // position plus footer length is the end of the footer and the byte count passed to
            // GeraCrc.
            SetTamanhoFooter((ushort)(iPos - GetPosicaoPrimeiroRegistro()));
            // The footer length is written before the CRC is computed because those bytes lie
            // inside the checked range.
            pby[iPosTamFooter] = (byte)(GetTamanhoFooter() >> 8);
            pby[iPosTamFooter + 1] = (byte)(GetTamanhoFooter());

            // When a load time is being registered, the freshly computed CRC is kept; otherwise
            // the CRC is recomputed and compared with the one held from the last read or build.
            if (this.m_isRegistrandoMomentoEnvio)
            {
                //gerar o crc e setar false
                m_dwCRC = GeraCrc(ref pby, (ushort)(GetPosicaoPrimeiroRegistro() + GetTamanhoFooter()), POLINOMIO_CRC_32BITS );
                this.m_isRegistrandoMomentoEnvio = false;
            }
            else
            {
                ulong dwCrcCalculado = GeraCrc(ref pby, (ushort)(GetPosicaoPrimeiroRegistro() + GetTamanhoFooter()), POLINOMIO_CRC_32BITS );
                if (dwCrcCalculado != this.m_dwCRC)
                {
                    //colocar a hora original
                    zerarHora();
                    Array.Clear(pby, iPosInicialDataHora, 4);
                    // When the held CRC differs, the load time is cleared before the CRC is
                    // computed again and stored.
                    montarHora(ref pby, iPosInicialDataHora);
                    m_dwCRC = GeraCrc(ref pby, (ushort)(GetPosicaoPrimeiroRegistro() + GetTamanhoFooter()), POLINOMIO_CRC_32BITS );
                }
                else
                {
                    m_dwCRC = dwCrcCalculado;
                }
            }

            // The CRC field can only be written now; GeraCrc skips those four bytes, so whatever
            // they held before did not affect the result.
            pby[iPosCRC] = (byte)((m_dwCRC & 0xFF000000) >> 24);
            pby[iPosCRC+1] = (byte)((m_dwCRC & 0x00FF0000) >> 16);
            pby[iPosCRC+2] = (byte)((m_dwCRC & 0x0000FF00) >> 8);
            pby[iPosCRC+3] = (byte)(m_dwCRC & 0x000000FF);


            return iPos;
        }

        protected override int desmontarEspecializado(ref byte[] pby, int iPos, int iTamRegistro)
        {
            // iPos minus 4 is the record start, where ConsisteRegistro expects the id; a failed
            // check returns 0, which the base Desmontar turns into a failed read.
            if (ConsisteRegistro(pby, iPos - 4) == false)
            {
                return 0;
            }

            // The signature was already compared by ConsisteRegistro.
            iPos += TAMANHO_ASSINATURA; //pula a assinatura

            SetNumRegistro((ushort)((pby[iPos] << 8) + pby[iPos + 1]));
            iPos += 2;

            SetPosicaoPrimeiroRegistro((ushort)((pby[iPos] << 8) + pby[iPos + 1]));
            iPos += 2;

            SetTamanhoFooter((ushort)((pby[iPos] << 8) + pby[iPos + 1]));
            iPos += 2;

            m_dwCRC = ((ulong)pby[iPos] << 24) + ((ulong)pby[iPos + 1] << 16) + ((ulong)pby[iPos + 2] << 8) + pby[iPos + 3];
            iPos += 4;

            // The load time is decoded before the version, matching the build order.
            iPos = desmontarHora(ref pby, iPos);

            m_dwVersaoMTool = (ulong)((pby[iPos] << 24) + (pby[iPos + 1] << 16) + (pby[iPos + 2] << 8) + pby[iPos + 3]);
            iPos += 4;

            m_taTipoAssembly= (TipoAssembly)pby[iPos++];
            
            // Reserved bytes are skipped unread.
            for (int i = 0; i < QUANTIDADE_BYTES_RESERVADOS; i++)
            {
                iPos++;
            }

            return iPos;
        }

		/// <summary>
		/// Método utilizado para obter o CRC do registro
		/// </summary>
		/// <returns>O CRC</returns>
		public ulong GetCrc()
		{
			return m_dwCRC;
		}		

		/// <summary>
		/// Método utilizado para colocar na estrutura o inicio do registro.
		/// </summary>
		/// <param name="wPos">O inicio do registro</param>
		/// <returns>True caso colocou com sucesso</returns>
		public bool SetPosicaoPrimeiroRegistro(ushort wPos)
		{
			m_wPosRegistrosFooter = wPos;
			return true;
		}

		/// <summary>
		/// Método para obter a posição do primeiro registro.
		/// </summary>
		/// <returns>A posição do primeiro registro</returns>
		public ushort GetPosicaoPrimeiroRegistro()
		{
			return m_wPosRegistrosFooter;
		}		

		/// <summary>
		/// Método para setar o número de registros existentes
		/// </summary>
		/// <param name="wPos">O número de registros</param>
		/// <returns></returns>
		public bool SetNumRegistro(ushort wPos)
		{
			m_wQuantidadeRegistrosFooter = wPos;			
			return true;
		}		

		/// <summary>
		/// Método para setar o tamanho dos registros
		/// </summary>
		/// <param name="wPos">O tamanho dos registros</param>
		/// <returns>true caso sucesso</returns>
		public bool SetTamanhoFooter(ushort wPos)
		{
			m_wTamanhoFooter = wPos;
			return true;
		}

		/// <summary>
		/// Método para obter o tamanho dos registros
		/// </summary>
		/// <returns>O tamanho dos registros</returns>
		public ushort GetTamanhoFooter()
		{
			return m_wTamanhoFooter;
		}

		/// <summary>
		/// Método para obter o número dos registros existentes.
		/// </summary>
		/// <returns>O número dos registros</returns>
		public ushort GetNumRegistro()
		{
			return m_wQuantidadeRegistrosFooter;
		}	

        /// <summary>
        /// Seta o tipo de módulo (DLL comum ou assembly para ST)
        /// </summary>
        /// <param name="tipo">O tipo referente ao assembly</param>
        public void SetTipoAssembly(TipoAssembly tipo)
        {
            m_taTipoAssembly = tipo;
        }

        /// <summary>
        /// Obtém o tipo do módulo atual
        /// </summary>
        /// <returns>O tipo de assembly</returns>
        public TipoAssembly GetTipoAssembly()
        {
            return m_taTipoAssembly;
        }
 
		/// <summary>
		/// Método chamado para registrar o momento da carga do módulo
		/// </summary>
		public void RegistraMomentoCarga()
		{
			// The next build stores this time together with its CRC.
			m_dataHoraCarga = DateTime.Now;
            this.m_isRegistrandoMomentoEnvio = true;
		}
		
		/// <summary>
		/// Método chamado para colocar o momento do envio do módulo
		/// </summary>
		/// <param name="dhMomento">O momento do envio do módulo</param>
		/// <param name="isRegistraMomento">Se o envio foi feito a partir de determinado momento</param>
		public void SetDataHoraEnvio(DateTime dhMomento, bool isRegistraMomento)
		{
            this.m_dataHoraCarga = dhMomento;
            // A false flag leaves any pending registration in place; this method never clears it.
            if (isRegistraMomento)
            {
                this.m_isRegistrandoMomentoEnvio = true;
            }
		}

		/// <summary>
		/// Método utilizado para obter a hora de envio
		/// </summary>
		/// <returns>A hora de envio</returns>
		public DateTime GetDataHoraEnvio()
		{
			return this.m_dataHoraCarga;
		}

        private void zerarHora()
        {
            m_dataHoraCarga = new DateTime();
        }

        private int montarHora(ref byte[] pby, int iPos)
        {
            // Packs the time into 4 bytes: year minus 1980 in 7 bits, then month 4, day 5, hour 5,
            // minute 6 and halved seconds 5, so odd seconds lose one. For 14:30:20 the last two
            // bytes are 115 (hour 14 shifted by 3 plus minute bits 3) and 202 (minute low bits 192
            // plus 10 for 20 seconds). A year before 1980 makes Convert.ToByte throw an
            // OverflowException, and offsets over 127 lose their top bit.
            if (m_dataHoraCarga > DateTime.MinValue)
            {
                byte ano = Convert.ToByte(m_dataHoraCarga.Year - 1980);
                byte mes = Convert.ToByte(m_dataHoraCarga.Month);
                byte dia = Convert.ToByte(m_dataHoraCarga.Day);
                byte hora = Convert.ToByte(m_dataHoraCarga.Hour);
                byte minuto = Convert.ToByte(m_dataHoraCarga.Minute);
                byte segundo = Convert.ToByte(m_dataHoraCarga.Second / 2);

                pby[iPos] = Convert.ToByte(((ano << 1) & 0xFE) | ((mes >> 3) & 0x01));
                pby[iPos + 1] = Convert.ToByte(((mes << 5) & 0xE0) | (dia & 0x1F));
                pby[iPos + 2] = Convert.ToByte(((hora << 3) & 0xF8) | ((minuto >> 3) & 0x07));
                pby[iPos + 3] = Convert.ToByte(((minuto << 5) & 0xE0) | (segundo & 0x1F));
            }

            return (iPos + 4);
        }

        private int desmontarHora(ref byte[] pby, int iPos)
        {
            // A zero first byte is taken as no stored time and leaves m_dataHoraCarga unchanged;
            // this also happens for year offset 0 with a month below 8. The DateTime constructor
            // throws for impossible fields such as month 0 or day 0.
            if (pby[iPos] != 0)
            {
                int ano = (((pby[iPos] >> 1) & 0x7F) + 1980);
                int mes = (((pby[iPos] & 0x01) << 3) | ((pby[iPos + 1] >> 5) & 0x07));
                int dia = (pby[iPos + 1] & 0x1F);
                int hora = ((pby[iPos + 2] >> 3) & 0x1F);
                // The minute is rebuilt from its high 3 bits in the third byte and its low 3 bits
                // in the fourth; 115 and 202 give 24 | 6 = 30.
                int minuto = (((pby[iPos + 2] << 3) & 0x38) | ((pby[iPos + 3] >> 5) & 0x07));
                int segundo = ((pby[iPos + 3] & 0x1F) * 2);

                DateTime dhCarga = new DateTime(ano, mes, dia, hora, minuto, segundo);
                m_dataHoraCarga = dhCarga;
            }

            return (iPos + 4);
        }

		/// <summary>
		/// Método utilizado para calcular a versão do MTool.
		/// </summary>
		/// <returns>A versão do Mtool-XE</returns>
		private ulong calcularVersaoMtoolXE()
		{
			// The top byte is the platform code; the next two bytes are the major and minor
			// numbers parsed from the version string, and the low byte takes the beta number.
			ulong dwMToolVersion = PLATAFORMA_MTOOLXE << 24;
			string szVersao = KLicencaSoftware.GetVersaoMToolXE();

			int iPos = szVersao.IndexOf('.');
			// Major is the text before the first dot and minor the two characters after it; each
			// must parse as a byte or Convert.ToByte throws, and a string with no dot makes
			// Substring throw.
			dwMToolVersion += (ulong)(Convert.ToByte(szVersao.Substring(0, iPos)) << 16);
			dwMToolVersion += (ulong)(Convert.ToByte(szVersao.Substring(iPos + 1, 2)) << 8);
			dwMToolVersion += KLicencaSoftware.GetBetaMToolXE();			
			
			return dwMToolVersion;
		}

		/// <summary>
		/// Método utilizado para obter o número da versão que foi utilizada para criar o módulo em questão.
		/// </summary>
		/// <returns>A versão</returns>
		public string GetVersaoMToolModulo()
		{
			string szVersao = "";

			// Platform codes other than 1 and 2 give no product name, only the version text.
			if( ( m_dwVersaoMTool & 0xFF000000) >> 24 == PLATAFORMA_MTOOLXE )
			{
				szVersao = KLicencaSoftware.NOME_MTOOL_XE + " ";
			}

			if( ( m_dwVersaoMTool & 0xFF000000) >> 24 == PLATAFORMA_MT4X00 )
			{
				szVersao = "MasterTool Programming ";
			}

			// Minor is padded to two digits, so a minor byte of 3 prints as 03.
			szVersao += ("Versão " + string.Format("{0}.{1:00}", (m_dwVersaoMTool & 0x00FF0000) >> 16, 
				(m_dwVersaoMTool & 0x0000FF00) >> 8));

			// A zero beta byte adds no beta suffix.
			if ((m_dwVersaoMTool & 0x000000FF) != 0)
			{
				szVersao += (" Beta " + string.Format("{0}", (m_dwVersaoMTool & 0x000000FF)));
			}	
			
			return szVersao;
		}


		/// <summary>
		/// Realiza a geração do CRC com base na entrada passada.  O CRC da área do registro é desconsiderado na geração.
		/// </summary>
		/// <param name="puch">Os dados para calculo de CRC do módulo</param>
		/// <param name="wSize">O tamanho dos dados</param>
		/// <param name="dwPolinomio">O polinômio para calculo do CRC</param>
		/// <returns></returns>
		public static ulong GeraCrc(ref byte[] puch, ushort wSize, ulong dwPolinomio)
		{
			ushort i, j;
			// Starts from 0 and, for each byte, shifts right eight times, XORing the polynomial
			// whenever the low bit is set; there is no final inversion.
			ulong dwCRC = 0;

			// Desconsidera o canpo CRC na área do footer para geração do CRC
			for (i = 0; i < wSize; i++)
			{
				// Excludes the CRC field, given that the status record ends at wSize: the record
				// starts at wSize - 50 and its CRC sits at offset 26, so bytes wSize - 24 through
				// wSize - 21 are skipped. These bytes and the one at index 9 are not XORed in, but
				// the eight shift steps still run for them.
				if (i >= wSize - TAMANHO_FIXO_REGISTRO_MAIS_ID + 4 + TAMANHO_ASSINATURA + 2 + 2 + 2 &&
					i < wSize - TAMANHO_FIXO_REGISTRO_MAIS_ID + 4 + TAMANHO_ASSINATURA + 2 + 2 + 2 + 4 )
				{
					dwCRC = dwCRC;
				}
				//data e hora influenciam na versão padrão de GC.
				else if( i == 9 )
				{
					dwCRC = dwCRC;
				}
				else
				{
					dwCRC ^= puch[i];
				}

				for (j = 0; j < 8; j++)
				{
					if (System.Convert.ToBoolean(dwCRC & 0x00000001))
					{
						dwCRC = (dwCRC >> 1)^dwPolinomio;
					}
					else
					{
						dwCRC >>= 1;
					}
				}
			}
			return dwCRC;
		}

		/// <summary>
		/// Obtém o tamanho inicial do registro de status
		/// </summary>
		/// <returns>Tamanho do registro</returns>
		public static byte GetTamanhoRegistro()
		{
			// 46, the data length a valid status record must declare.
			return TAMANHO_FIXO_REGISTRO;
		}

		/// <summary>
		/// Realiza a consistência do registro
		/// </summary>
		/// <param name="pbyBuf">Dados do módulo</param>
		/// <param name="iPos">Sempre, o tamanho total do módulo menos (footer + 4)</param>
		/// <returns>true se o registro é válido</returns>
		public static bool ConsisteRegistro(byte[] pbyBuf, int iPos)
		{
			// Checks, in order, module size, id 0x4000, declared length 46 and signature; the CRC
			// is not checked here.
			int iTamModulo = KCabecalhoModulo.GetTamanhoModulo( pbyBuf );
			if( iTamModulo < KCabecalhoModulo.TAMANHO_CABECALHO + TAMANHO_FIXO_REGISTRO_MAIS_ID )
			{
				return false;
			}

			if( ( (pbyBuf[iPos] << 8) + pbyBuf[iPos + 1] ) != 0x4000 )
			{
				return false;
			}
			
			iPos += 2;
			
			ulong dwTamIniStatus = (ushort) ( ( pbyBuf[iPos] << 8 ) + pbyBuf[iPos + 1]);
			iPos += 2;
			if( GetTamanhoRegistro() != dwTamIniStatus )
			{
				return false;
			}
			
			string sz = "";
			for( int j = 0; j < TAMANHO_ASSINATURA; ++j )
			{
				sz += (char)pbyBuf[iPos + j];
			}
			iPos += TAMANHO_ASSINATURA;
			if( sz != ASSINATURA_FOOTER )
			{
				return false;
			}			
			return true;
		}

		/// <summary>
		/// Dados os bytes do módulo será determinada a posição inicial dos registros
		/// no footer.
		/// </summary>
		/// <param name="pbyBuf">Os dados do módulo</param>
		/// <returns>A posição dos registros no módulo</returns>
		public static int PosicaoInicialFooter( byte[] pbyBuf )
		{
			int iTamModulo = KCabecalhoModulo.GetTamanhoModulo( pbyBuf );
			// The status record starts 50 bytes before the module size read from the header; a
			// failed read gives 0.
			int iPos = iTamModulo - TAMANHO_FIXO_REGISTRO_MAIS_ID;
		
			KRegFtStatus regStatus = new KRegFtStatus();
			if( regStatus.Desmontar( ref  pbyBuf, iPos ) == 0 )
			{
				return 0;
			}

			return regStatus.GetPosicaoPrimeiroRegistro();
		}

		/// <summary>
		/// Calcula o CRC do projeto
		/// </summary>
		/// <param name="pdwListaCRCModulos">Os CRCs dos módulos é usado para calcular o CRC do projeto.</param>
		/// <param name="wQtCRC">Número de CRCs presentes na lista</param>
		/// <returns>O CRC do projeto</returns>
		public static ulong CalculoCRCProjeto(ulong[] pdwListaCRCModulos, ushort wQtCRC)
		{
			ushort i, j;
			ulong dwCRCProjeto = 0;

			// Only the first wQtCRC entries are used; each value is XORed in whole and then
			// shifted only eight times, so bits above the low byte carry into later rounds.
			for (i = 0; i < wQtCRC; i++)
			{
				dwCRCProjeto ^= pdwListaCRCModulos[i];

				for (j = 0; j < 8; j++)
				{
					if (System.Convert.ToBoolean(dwCRCProjeto & 0x00000001))
					{
						dwCRCProjeto = (dwCRCProjeto >> 1)^KRegFtStatus.POLINOMIO_CRC_32BITS;
					}
					else
					{
						dwCRCProjeto >>= 1;
					}
				}
			}

			return dwCRCProjeto;
		}

		/// <summary>
		/// Método para clonar objeo
		/// </summary>
		/// <returns>O objeto copiado</returns>
		public override KRegFooter  Clone()
		{
			// All fields are value types, so the clone shares no state with the original.
			KRegFtStatus ftStatus = (KRegFtStatus)this.MemberwiseClone();
			ftStatus.m_dataHoraCarga = this.m_dataHoraCarga;
			return ftStatus;
		}
	}
}
