/*
 * Decodes the network status packet into counters and settings exposed as properties. Desmontar
 * reads the array from the start as 16-bit values, low byte first. It takes 28 transmit, receive
 * and configuration words from bytes 0 to 55, a 20-byte station name from bytes 56 to 75, and 13
 * more words from bytes 76 to 101. Only a null array is rejected; an array shorter than 102 bytes
 * makes an index throw IndexOutOfRangeException partway, after some fields have already been
 * overwritten. Most properties return a word as received, while VelocidadeComunicacao,
 * GruposMulticast and NomeEstacao convert theirs.
 */
using System;
using PelvaBex;

namespace PelvaBex.Comunicacao
{
	/// <summary>
	/// A partir do pacote de dados recebido do protocolo 3.4 monta status da Rede.
	/// </summary>
	public class KStatusRedeAlnetII
	{
		#region Atributos
		/// <summary>
		/// Informaçoes do Status da rede.
		/// </summary>
		private UInt16 m_wtx_ok = 0;
		private UInt16 m_wtx_colisao = 0;
		private UInt16 m_wtx_underrun = 0;
		private UInt16 m_wtx_sem_ack = 0;
		private UInt16 m_wtx_excesso = 0;
		private UInt16 m_wtx_buf_to = 0;
		private UInt16 m_wtx_exce_buf = 0;
		private UInt16 m_wtx_reserva_1 = 0;
		private UInt16 m_wtx_reserva_2 = 0;
		private UInt16 m_wrx_ok = 0;
		private UInt16 m_wrx_colisao = 0;
		private UInt16 m_wrx_overrun = 0;
		private UInt16 m_wrx_crc = 0;
		private UInt16 m_wrx_alinha = 0;
		private UInt16 m_wrx_pac_grande = 0;
		private UInt16 m_wrx_pac_to = 0;
		private UInt16 m_wrx_exce_err = 0;
		private UInt16 m_wrx_reserva_1 = 0;
		private UInt16 m_wvel_com = 0;
		private UInt16 m_wend_no = 0;
		private UInt16 m_wsub_local = 0;
		private UInt16 m_wmulticast = 0;
		private UInt16 m_wgat1 = 0;
		private UInt16 m_wgat2 = 0;
		private UInt16 m_wto_local = 0;
		private UInt16 m_wto_externo = 0;
		private UInt16 m_wpac_to = 0;
		private UInt16 m_wretransmissao = 0;
		/// <summary>
		/// Null until Desmontar runs. NomeEstacao reads its Length and so needs a decoded packet
		/// first.
		/// </summary>
		private byte[] m_byAnome_est = null;

        // - Protocolo 3.4.4 -

        private UInt16 m_wTipo = 0;

        /// <summary>
        /// With m_wTipo, this field and the ones below come from bytes 76 to 101.
        /// </summary>
        private UInt16 m_wRedudancia = 0;
        private UInt16 m_wPeriodoTesteRedundancia = 0;
        private UInt16 m_wTempoComutacao = 0;

        private UInt16 m_wReserva1 = 0;
        private UInt16 m_wReserva2 = 0;

        private UInt16 m_wSelecao = 0;
        private UInt16 m_wEstado1 = 0;
        private UInt16 m_wEstado2 = 0;

        private UInt16 m_wReserva3 = 0;

        private UInt16 m_wForcamento = 0;
        private UInt16 m_wEstadoForcado1 = 0;
        private UInt16 m_wEstadoForcado2 = 0;
		#endregion
		
        #region Construtor
        /// <summary>
        /// Construtor
        /// </summary>
        public KStatusRedeAlnetII()
        {
        }
		#endregion
		
        #region Métodos auxiliares
        /// <summary>
        /// Converte char em UInt16
        /// </summary>
        /// <param name="byteL">char menos significativo.</param>
        /// <param name="byteH">char mais significativo.</param>
        /// <returns>Inteiro</returns>
        private UInt16 Montaushort(byte byteL, byte byteH)
        {
            // Follows the same little-endian rule as KStatusCP: the first argument is the low
            // byte. C# evaluates the two i++ reads left to right, so the earlier byte is the low
            // one.
            return (UInt16)((byteH << 8) | byteL);
        }
        #endregion

        #region Métodos principais

        /// <summary>
        /// Método que desmonta o pacote do Diagnose do Status da Rede do CP 3.4.
        /// </summary>
        internal bool Desmontar(byte[] pbyStatus)
        {
            //
            // Testa se o sequencia de bytes eh nula.
            //
            if (pbyStatus == null)
            {
                // Returns before any assignment, so values from an earlier packet stay.
                return false;
            }

            // A single cursor is used; each statement consumes the next two bytes, so the order of
            // statements fixes which offset feeds which field.
            int i = 0;
            m_wtx_ok = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wtx_colisao = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wtx_underrun = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wtx_sem_ack = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wtx_excesso = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wtx_buf_to = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wtx_exce_buf = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wtx_reserva_1 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wtx_reserva_2 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_ok = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_colisao = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_overrun = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_crc = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_alinha = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_pac_grande = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_pac_to = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_exce_err = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wrx_reserva_1 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wvel_com = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wend_no = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wsub_local = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wmulticast = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wgat1 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wgat2 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wto_local = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wto_externo = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wpac_to = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wretransmissao = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            // A new array is created on each call and filled from bytes 56 to 75.
            m_byAnome_est = new byte[20];
            for (int j = 0; j < m_byAnome_est.Length; j++)
            {
                m_byAnome_est[j] = pbyStatus[i++];
            }

            // - Protocolo 3.4.4 -
            m_wTipo = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            
            // Bytes 78 to 83; m_wTipo above used bytes 76-77.
            m_wRedudancia = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wPeriodoTesteRedundancia = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wTempoComutacao = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            
            m_wReserva1 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wReserva2 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            
            m_wSelecao = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wEstado1 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wEstado2 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            
            m_wReserva3 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);

            m_wForcamento = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wEstadoForcado1 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);
            m_wEstadoForcado2 = Montaushort((byte)pbyStatus[i++], (byte)pbyStatus[i++]);

            // Reached after 102 bytes have been read.
            return true;
        }

        #endregion

        #region Propriedades
		public UInt16 TransmissaoSemErros
		{
            get {return m_wtx_ok;}
		}

		public UInt16 TransmissaoErrosColisao
		{
            get { return m_wtx_colisao; }
		}

		public UInt16 TransmissaoErrosUnderrun
		{
            get { return m_wtx_underrun; }
		}

		public UInt16 TransmisssaoSemACK
		{
            get { return m_wtx_sem_ack; }
		}

		public UInt16 TransmissaoEsgotadasRetentativas
		{
            get { return m_wtx_excesso; }
		}

		public UInt16 TransmissaoTimeOutPacote
		{
            get { return m_wtx_buf_to; }
		}

		public UInt16 TransmissaoEsgotadosBufferTx
		{
            get { return m_wtx_exce_buf; }
		}

		public UInt16 TransmissaoReserva1
		{
            get { return m_wtx_reserva_1; }
		}

		public UInt16 TransmissaoReseva2
		{
            get { return m_wtx_reserva_2; }
		}

		public UInt16 RecepcaoSemErros
		{
            get { return m_wrx_ok; }
		}

		public UInt16 RecepcaoErrosColisao
		{
            get { return m_wrx_colisao; }
		}

		public UInt16 RecepcaoErrosOverrun
		{
            get { return m_wrx_overrun; }
		}

		public UInt16 RecepcaoErrosCRC
		{
            get { return m_wrx_crc; }
		}

		public UInt16 RecepcaoErrosAlinhamento
		{
            get { return m_wrx_alinha; }
		}

		public UInt16 RecepcaoErrosTamanhoPacote
		{
            get { return m_wrx_pac_grande; }
		}

		public UInt16 RecepcaoErroTimeOutServico
		{
            get { return m_wrx_pac_to; }
		}

		public UInt16 RecepcaoEsgotadosBufferRx
		{
            get { return m_wrx_exce_err; }
		}

		public UInt16 RecepcaoReserva1
		{
            get { return m_wrx_reserva_1; }
		}

		public int VelocidadeComunicacao
		{
			// The word is an index into a seven-entry table, e.g. 1 gives 1000. A value of 7 or
			// more throws IndexOutOfRangeException.
			get { return new int[] {2000, 1000, 500, 250, 125, 64, 25}[m_wvel_com]; }
		}

		public UInt16 EnderecoEstacao
		{
            get { return m_wend_no; }
		}

		public UInt16 EnderecoSubrede
		{
            get { return m_wsub_local; }
		}

		public string GruposMulticast
		{
			get
			{
				string strGruposMulticast = "";
				// A working copy, so the shifts below leave the field unchanged.
				UInt16 wMulticast = m_wmulticast;
				for (int i = 1; i <= 15; i++)
				{
                    // Shifting before the test means bit 0 is never examined; pass i tests bit i,
                    // for i from 1 to 15.
                    wMulticast = (UInt16)(wMulticast >> 1);
					if (Convert.ToBoolean(wMulticast & 0x1))
					{
						char c1, c2;
						// Group numbers print as two digits: 1 to 9 as "01" to "09", and 10 to 15
						// as "10" to "15".
						if (i <= 9)
							c1 = '0';
						else
							c1 = '1';
						if (i <= 9)
						{
							c2 = Convert.ToChar('0' + i);
						}
						else
						{
							c2 = Convert.ToChar('0' + i - 10);
						}
						// Each group is followed by a hyphen. For example, 0x0406, with bits 1, 2
						// and 10 set, builds "01-02-10-".
						strGruposMulticast = strGruposMulticast + c1 + c2 + "-";
					}
				}
				// Drops the final hyphen, giving "01-02-10". With no group bits set, the result
				// stays empty.
				if (strGruposMulticast.Length > 0)
					strGruposMulticast = strGruposMulticast.Substring(0, strGruposMulticast.Length - 1);

				return strGruposMulticast;
			}
		}

		public UInt16 TimeOutIntra
		{
            get { return m_wto_local; }
		}

		public UInt16 TimeOutInter
		{
            get { return m_wto_externo; }
		}

		public UInt16 TimeOutPacote
		{
            get { return m_wpac_to; }
		}

		public UInt16 MaximaRetentativaTx
		{
            get { return m_wretransmissao; }
		}

		public string NomeEstacao
		{
			get
			{
				string strNomeEstacao = "";
				//
                // Vai somando os caracteres do nome da estacao.
                //
                for (int i = 0; i < m_byAnome_est.Length; i++)
				{
					// Each byte becomes the character with the same code. All 20 are kept, so zero
					// padding appears in the result.
					strNomeEstacao += Convert.ToChar(m_byAnome_est[i]);
				}
				return strNomeEstacao;
			}
		}
        #endregion
    }
}
