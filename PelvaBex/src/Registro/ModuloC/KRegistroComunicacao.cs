using System;
using System.Data;
using Drabevex;
using PelvaBex;

namespace PelvaBex.Registro.ModuloC
{
	/// <summary>
	/// Descrição resumida de KRegistroComunicacao.
	/// </summary>
	public class KRegistroComunicacao: KRegistro
	{
		//
		//	Forward declarations
		//		
		private static readonly byte NUM_CAMPOS_IP = 4; //número de campos no endereço IP
        /// <summary>
        /// Fixed width of the Alnet II station name in the byte layout; shorter names are padded
        /// with zero bytes on write, and all 20 bytes are read back.
        /// </summary>
        private static readonly byte QTD_CARACTERES_NOME_ESTACAO = 20;
		//
		//	Inner types declaration
		//
 		public enum ProtocoloSerial
		{
			/// <summary>
			/// Values are the byte codes stored for each channel's protocol; code 1 has no member,
			/// so a stored 1 casts to an unnamed value that GetNomeProtocoloSerial reports through
			/// its default text.
			/// </summary>
			psAlnetISlave = 0,
			psAlnetIMestre = 2,
			psModbusSlave = 3,
			psModBusMestre = 4,
			psPorLadder = 5,
			psDesconhecido = 6
		};

		//
		// Atributos privados == attributes
		//
		private static readonly byte NUM_BYTES_RESERVADOS1 = 4;
		/// <summary>
		/// RESERVADOS1 sits after the channel addresses and this one at the end of the record; both
		/// are written as zeros and skipped on read without being checked.
		/// </summary>
		private static readonly byte NUM_BYTES_RESERVADOS2 = 4;

		//Endereco da IHM Alnet I
		private byte m_byEnderecoAlnetI;
        //Configuracoes dos canais seriais.
		private KConfigAlnetI m_SerialComI = new KConfigAlnetI();
        private KConfigAlnetI m_SerialComII = new KConfigAlnetI();
        private KConfigAlnetI m_SerialComIII = new KConfigAlnetI();

		//protocolo serial do canal de comunicação I
        private ProtocoloSerial m_psProtocoloComI;
		//protocolo serial do canal de comunicação II
        private ProtocoloSerial m_psProtocoloComII;
		//protocolo serial do canal de comunicação III
        private ProtocoloSerial m_psProtocoloComIII;


		//Configuração do canal Alnet II
		private KConfigAlnetII m_cfgAlnetII = new KConfigAlnetII();

		//Endereco IP.formato de 4 campos de 1 bytes
		private byte[] m_byAEnderecoIP = new byte[NUM_CAMPOS_IP];
		//gateway Default.formato de 4 campos de 1 bytes
		private byte[] m_byAGatewayDefault = new byte[NUM_CAMPOS_IP];         
        //mascara de sub rede IP.formato de 4 campos de 1 bytes
		private byte[] m_byAMascaraSubRede = new byte[NUM_CAMPOS_IP];      
        	
        //Time-out de comunicacao da porta Ethernet em milissegundos (ms).
		private ushort m_wTimeOutEthernet = 0;
		//
		//headers de metodos
		//
        public static string GetNomeProtocoloSerial( ProtocoloSerial protocolo)
        {
            // Maps a protocol to its display text from the string table; psDesconhecido and any
            // code without a case, such as 1, give the fixed text in the default branch.
            switch(protocolo)
            {
                case ProtocoloSerial.psAlnetISlave:
                    return KStringTable.GetInstance().GetString("IDS_ALNETI_ESCRAVO");
                case ProtocoloSerial.psAlnetIMestre:
                    return KStringTable.GetInstance().GetString("IDS_ALNETI_MESTRE");
                case ProtocoloSerial.psModbusSlave:
                    return KStringTable.GetInstance().GetString("IDS_MODBUS_ESCRAVO");
                case ProtocoloSerial.psModBusMestre:
                    return KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE");
                case ProtocoloSerial.psPorLadder:
                    return KStringTable.GetInstance().GetString("IDS_CONFIGURADO_MODULO_F");
                default:
                    return "PROTOCOLO INDEFINIDO";
            }
        }

		//
		//construtor e destrutor 
		//
		public KRegistroComunicacao()
		{
			m_byEnderecoAlnetI = 0;

            m_psProtocoloComI = ProtocoloSerial.psAlnetISlave;
            m_psProtocoloComII = ProtocoloSerial.psAlnetISlave;
            m_psProtocoloComIII = ProtocoloSerial.psAlnetISlave;
		
			for(int iCampoIP = 0; iCampoIP < NUM_CAMPOS_IP; iCampoIP++)
			{
				m_byAEnderecoIP[iCampoIP] = 0;
				m_byAGatewayDefault[iCampoIP] = 0;
				m_byAMascaraSubRede[iCampoIP] = 0;
			}

			m_wTimeOutEthernet = 0;
        }

		//
		//redefinicao de metodos virtuais de KRegistro
		//
		public override void VerificarRegistro(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista)
		{
			PelvaBex.Verificador.KOcorrVerificacaoUnitModC ocorr;

            // Only channels 2 and 3 are checked, and only for the two slave protocols; every other
            // protocol adds nothing. Example: a Modbus slave on channel 2 with address 0 or 248
            // fails, while any address from 1 to 247 passes.
            switch ( GetProtocoloCom(2))
            {
                case ProtocoloSerial.psAlnetISlave:
                    if(m_SerialComII.GetEndereco() > 254)
                    {
                        ocorr = new PelvaBex.Verificador.KOcorrVerificacaoUnitModC();
                        ocorr.SetTipo(PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                        ocorr.SetTela( KTelasModCMToolXE.TelasModuloC.tmcCOM2 );
                        ocorr.SetDescricao(KStringTable.GetInstance().GetString("IDS_ERRO_ENDERECO_ALNETI"));
                        ocorrLista.Add(ocorr);
                    }
                    break;
                case ProtocoloSerial.psModbusSlave:
                    if(m_SerialComII.GetEndereco() > 247 || m_SerialComII.GetEndereco() < 1)
                    {
                        ocorr = new PelvaBex.Verificador.KOcorrVerificacaoUnitModC();
                        ocorr.SetTipo(PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                        ocorr.SetTela( KTelasModCMToolXE.TelasModuloC.tmcCOM2 );
                        ocorr.SetDescricao(KStringTable.GetInstance().GetString("IDS_ERRO_ENDERECO_MODBUS_SLAVE"));
                        ocorrLista.Add(ocorr);
                    }
                    break;
            }

            // Same rules as channel 2, reported against the COM3 screen.
            switch ( GetProtocoloCom(3))
            {
                case ProtocoloSerial.psAlnetISlave:

                    if(m_SerialComIII.GetEndereco() > 254)
                    {
                        ocorr = new PelvaBex.Verificador.KOcorrVerificacaoUnitModC();
                        ocorr.SetTipo(PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                        ocorr.SetTela( KTelasModCMToolXE.TelasModuloC.tmcCOM3 );
                        ocorr.SetDescricao(KStringTable.GetInstance().GetString("IDS_ERRO_ENDERECO_ALNETI"));
                        ocorrLista.Add(ocorr);
                    }
                    break;
                case ProtocoloSerial.psModbusSlave:
                    if(m_SerialComIII.GetEndereco() > 247 || m_SerialComIII.GetEndereco() < 1)
                    {
                        ocorr = new PelvaBex.Verificador.KOcorrVerificacaoUnitModC();
                        ocorr.SetTipo(PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                        ocorr.SetTela( KTelasModCMToolXE.TelasModuloC.tmcCOM3 );
                        ocorr.SetDescricao(KStringTable.GetInstance().GetString("IDS_ERRO_ENDERECO_MODBUS_SLAVE"));
                        ocorrLista.Add(ocorr);
                    }
                    break;
            }
        }

		public override void ReferenciaCruzada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
		{
			//não faz nada nesse momento
			return;
		}

		public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes) 
		{
			//não faz nada nesse momento
			return;
		}

		public override KRegistro.IDRegistrosModC GetIDRegistro()
		{
			return IDRegistrosModC.idRegComunicacao;
		}

		//redefinicao de metodos de KRegistro
		protected override int DesmontaRegistro(ref byte[] pby, int iPos)
		{
			// Skips the type byte that MontaRegistro writes as 8; its value is not checked here.
			iPos++;//desconsidera byte de tipo		
			
			m_byEnderecoAlnetI = pby[iPos++];

            // Every read below must follow MontaRegistro byte for byte, since each step advances
            // iPos and one mismatch shifts every later field.
            m_SerialComI.SetBaudRate((KConfigSerial.BaudRate)pby[iPos++]);
            m_SerialComI.SetTipoModem((KConfigSerial.TipoModem)pby[iPos++]);

			m_SerialComII.SetBaudRate((KConfigSerial.BaudRate)pby[iPos++]);
            m_SerialComII.SetTipoModem((KConfigSerial.TipoModem)pby[iPos++]);

            m_SerialComIII.SetBaudRate((KConfigSerial.BaudRate)pby[iPos++]);
            m_SerialComIII.SetTipoModem((KConfigSerial.TipoModem)pby[iPos++]);

            m_psProtocoloComI =    (ProtocoloSerial) pby[iPos++];
            m_psProtocoloComII =   (ProtocoloSerial) pby[iPos++];
            m_psProtocoloComIII =  (ProtocoloSerial) pby[iPos++];

            // Only channels II and III carry an address byte.
            m_SerialComII.SetEndereco(pby[iPos++]);
            m_SerialComIII.SetEndereco(pby[iPos++]);

            for( int iReservado = 0; iReservado < NUM_BYTES_RESERVADOS1; iReservado++)
				iPos++;

			m_cfgAlnetII.SetAlnet2No(pby[iPos++]);
			m_cfgAlnetII.SetAlnet2SubRede(pby[iPos++]);
			// 16-bit values are big-endian: bytes 0x12 then 0x34 give 0x1234. iPos is advanced
			// separately because both bytes are read by offset.
			m_cfgAlnetII.SetMascaraMulticast((UInt16) ((pby[iPos] << 8) + pby[iPos+1]));
			iPos+=2;
            
            string str = "";
            // Reads exactly 20 bytes, one character per byte; zero padding bytes stay in the
            // resulting string as '\0' characters.
            for(int iIndice = 0; iIndice < QTD_CARACTERES_NOME_ESTACAO; iIndice++)
            {
                str += Convert.ToChar(pby[iPos++]);
            }
			m_cfgAlnetII.SetNomeEstacao(str);

			m_cfgAlnetII.SetEnderecoGatewayI(pby[iPos++]);
			m_cfgAlnetII.SetEnderecoGatewayII(pby[iPos++]);
			// One byte holds two fields: the high nibble is the Alnet II speed and the low nibble
			// the retry count, so 0x35 gives speed 3 and 5 retries; iPos moves on only after the
			// second read.
			m_cfgAlnetII.SetVelocidadeAlnetII((KConfigAlnetII.BaudRateAlnetII) ((pby[iPos] & 0xF0) >> 4));
			m_cfgAlnetII.SetNumeroRetransmissoes((byte) (pby[iPos++] & 0x0F));
			m_cfgAlnetII.SetTimeOutIntrabarramento((UInt16) ((pby[iPos] << 8) + pby[iPos+1]));
			iPos+=2;

			m_cfgAlnetII.SetTimeOutInterbarramento((UInt16) ((pby[iPos] << 8) + pby[iPos+1]));
			iPos+=2;

			m_cfgAlnetII.SetTipoConexaoFisica((KConfigAlnetII.TipoConexao) pby[iPos++]);
			// Any nonzero byte reads as true.
			m_cfgAlnetII.SetRedundanciaConexaoFisica(Convert.ToBoolean(pby[iPos++]));

			m_cfgAlnetII.SetTempoTesteRedundancia(pby[iPos++]);
			m_cfgAlnetII.SetTempoComutacao(pby[iPos++]);				

			// Twelve bytes follow: IP address, default gateway and subnet mask, four bytes each in
			// dotted order.
			for( int i = 0; i < NUM_CAMPOS_IP; i++)
				m_byAEnderecoIP[i] = pby[iPos++];
			for( int i = 0; i < NUM_CAMPOS_IP; i++)
				m_byAGatewayDefault[i] = pby[iPos++];
			for( int i = 0; i < NUM_CAMPOS_IP; i++)
				m_byAMascaraSubRede[i] = pby[iPos++];

			m_wTimeOutEthernet = (UInt16) ((pby[iPos] << 8) + pby[iPos+1]);
			iPos+=2;

			// The returned position is 70 bytes past the start of the record.
			for( int iReservado = 0; iReservado < NUM_BYTES_RESERVADOS2; iReservado++)
				iPos++;

			return iPos;
		}
		protected override int MontaRegistro(ref byte[] pby, int iPos)
		{
			// Type byte that DesmontaRegistro skips; the buffer must have 70 bytes free from iPos,
			// or indexing past its end throws IndexOutOfRangeException.
			pby[iPos++] = (byte) 8;
			//coloca os dados
			pby[iPos++] = m_byEnderecoAlnetI; 

			pby[iPos++] = (byte) m_SerialComI.GetBaudRate();
			pby[iPos++] = (byte) m_SerialComI.GetTipoModem();

			pby[iPos++] = (byte) m_SerialComII.GetBaudRate();
			pby[iPos++] = (byte) m_SerialComII.GetTipoModem();

			pby[iPos++] = (byte) m_SerialComIII.GetBaudRate();
			pby[iPos++] = (byte) m_SerialComIII.GetTipoModem();

			pby[iPos++] = (byte) m_psProtocoloComI;
			pby[iPos++] = (byte) m_psProtocoloComII;
			pby[iPos++] = (byte) m_psProtocoloComIII;

			// Each address is cast to byte, so only its low 8 bits are stored.
			pby[iPos++] = (byte) m_SerialComII.GetEndereco();
			pby[iPos++] = (byte) m_SerialComIII.GetEndereco();
            for( int iReservado = 0; iReservado < NUM_BYTES_RESERVADOS1; iReservado++)
				pby[iPos++] = (byte) 0;


			pby[iPos++]= (byte) m_cfgAlnetII.GetAlnet2No();
			pby[iPos++]= (byte) m_cfgAlnetII.GetAlnet2SubRede();
			// High byte first, matching the big-endian read in DesmontaRegistro.
			pby[iPos++]= (byte) (m_cfgAlnetII.GetMascaraMulticast() >> 8);
			pby[iPos++]= (byte) (m_cfgAlnetII.GetMascaraMulticast());

            // Names longer than 20 characters keep only their first 20; Convert.ToByte throws for
            // a character above 255.
            for(int iIndice = 0; iIndice < QTD_CARACTERES_NOME_ESTACAO; iIndice++)
			{
				//o nome da estação é gravado como array de bytes de tamanho fixo; as posições
				//além do tamanho do nome são preenchidas com zero.
				if(!(iIndice < m_cfgAlnetII.GetNomeEstacao().Length))
                    pby[iPos++] = Convert.ToByte('\0');
                else
					pby[iPos++] = Convert.ToByte(m_cfgAlnetII.GetNomeEstacao()[iIndice]);
			}

			pby[iPos++]= (byte) m_cfgAlnetII.GetEnderecoGatewayI();
			pby[iPos++]= (byte) m_cfgAlnetII.GetEnderecoGatewayII();
			// Packs speed into the high nibble and retries into the low nibble, each masked to
			// four bits: speed 3 and 5 retries give 0x35, and a retry count of 17 is stored as 1.
			pby[iPos++]= (byte) (((((byte) m_cfgAlnetII.GetVelocidadeAlnetII())& 0x0F) << 4) + (m_cfgAlnetII.GetNumeroRetransmissoes()& 0x0F));
			pby[iPos++]= (byte) (m_cfgAlnetII.GetTimeOutIntrabarramento() >> 8);
			pby[iPos++]= (byte) (m_cfgAlnetII.GetTimeOutIntrabarramento());

			pby[iPos++]= (byte) (m_cfgAlnetII.GetTimeOutInterbarramento() >> 8);
			pby[iPos++]= (byte) m_cfgAlnetII.GetTimeOutInterbarramento();

			pby[iPos++]= (byte) m_cfgAlnetII.GetTipoConexaoFisica();
			// Written as exactly 0 or 1, while reading accepts any nonzero byte as true.
			if ( m_cfgAlnetII.GetRedundanciaConexaoFisica() )
				pby[iPos++] = (byte) 1;
			else
				pby[iPos++] = (byte) 0;

			pby[iPos++]= (byte) m_cfgAlnetII.GetTempoTesteRedundancia();			
			pby[iPos++]= (byte) m_cfgAlnetII.GetTempoComutacao();

			for( int iCampoIP = 0; iCampoIP < NUM_CAMPOS_IP; iCampoIP++)
				pby[iPos++] = m_byAEnderecoIP[iCampoIP];
			for( int iCampoIP = 0; iCampoIP < NUM_CAMPOS_IP; iCampoIP++)
				pby[iPos++] = m_byAGatewayDefault[iCampoIP];
			for( int iCampoIP = 0; iCampoIP < NUM_CAMPOS_IP; iCampoIP++)
				pby[iPos++] = m_byAMascaraSubRede[iCampoIP];

			pby[iPos++] = (byte) (m_wTimeOutEthernet >> 8);
			pby[iPos++] = (byte) m_wTimeOutEthernet;

			for( int iReservado = 0; iReservado < NUM_BYTES_RESERVADOS2; iReservado++)
				pby[iPos++] = (byte) 0;
	
			// Returns the position just past the last reserved byte, 70 bytes after the start.
			return iPos;
		}

		public override KRegistro Clone()
		{
            // MemberwiseClone copies the protocol, address and timeout fields; the three serial
            // configs and the Alnet II config are then replaced with their own copies, so edits to
            // them on the clone do not reach this record.
            KRegistroComunicacao reg = (KRegistroComunicacao) this.MemberwiseClone();
		
			reg.m_SerialComI		= (KConfigAlnetI) m_SerialComI.Clone();
            reg.m_SerialComII		= (KConfigAlnetI) m_SerialComII.Clone();
            reg.m_SerialComIII		= (KConfigAlnetI) m_SerialComIII.Clone();
			reg.m_cfgAlnetII		= m_cfgAlnetII.Clone();
			reg.m_byAEnderecoIP		= (byte[]) m_byAEnderecoIP.Clone();
			reg.m_byAGatewayDefault	= (byte[]) m_byAGatewayDefault.Clone();
			reg.m_byAMascaraSubRede	= (byte[]) m_byAMascaraSubRede.Clone();

			return reg;
		}	

		/*********************************
					Toda a lógica (manipuladores de acesso aos dados internos)
		*********************************/
		public byte GetEnderecoAlnetI()
			{return this.m_byEnderecoAlnetI;}
		/// <summary>
		/// Always succeeds, since every byte value is accepted.
		/// </summary>
		public bool SetEnderecoAlnetI(byte byEndereco)
			{this.m_byEnderecoAlnetI = byEndereco;
			return true;}
        /// <summary>
        /// Retorna a configuração serial de um canal pelo número do canal.
        /// </summary>
        /// <param name="iCom">número do canal de comunicação,range(1-3)</param>
        /// <returns>Configuração do canal.</returns>
        public KConfigAlnetI GetConfigAlnetICom(int iCom)
            {switch (iCom)
                {case 1:
                    return (KConfigAlnetI) m_SerialComI.Clone();
                 case 2:
                    return (KConfigAlnetI) m_SerialComII.Clone();
                 case 3:
                    return (KConfigAlnetI) m_SerialComIII.Clone();
                 default:
                    // Any other channel number falls back to channel I. Valid numbers above return
                    // copies, so changes only take effect when passed to SetConfigAlnetICom.
                    return m_SerialComI;
                }
            }
        /// <summary>
        /// Ajusta a configuração de um canal especificado.
        /// </summary>
        /// <param name="iCom">Número do canal de comunicação, range (1-3).</param>
        /// <param name="config">Configuração.</param>
        /// <returns>True se a configuração foi possível.</returns>
        public bool SetConfigAlnetICom(int iCom, KConfigAlnetI config)
            {switch (iCom)
                {case 1:
                       m_SerialComI = (KConfigAlnetI) config.Clone();
                       return true;
                 case 2:
                       m_SerialComII = (KConfigAlnetI) config.Clone();
                       return true;
                 case 3:
                       m_SerialComIII = (KConfigAlnetI) config.Clone();
                       return true;
                 // Channel numbers outside 1 to 3 change nothing and return false; valid ones
                 // store a copy, so later changes to config are not seen here.
                 default:
                    return false;
                }
            }
        /// <summary>
        /// Retorna o protocolo configurados em um canal específico.
        /// </summary>
        /// <param name="iCom">Número do canal de comunicação, range(1-3)</param>
        /// <returns>Protocolo do canal.</returns>
        public ProtocoloSerial GetProtocoloCom(int iCom)
            {switch (iCom)
                {case 1:
                       return m_psProtocoloComI;
                 case 2:
                       return m_psProtocoloComII;
                 case 3:
                       return m_psProtocoloComIII;
                 default:
                    // An out-of-range channel number reads channel I's protocol, while
                    // SetProtocoloCom rejects the same number.
                    return m_psProtocoloComI;
                }
            }
        /// <summary>
        /// Ajusta o protocolo serial confugurado em um canal específico.
        /// </summary>
        /// <param name="iCom">Número do canal de comunicação, range (1-3).</param>
        /// <param name="protocolo">Protocolo.</param>
        /// <returns>True se a configuração teve êxito.</returns>
        public bool SetProtocoloCom(int iCom, ProtocoloSerial protocolo)
            {switch (iCom)
                {case 1:
                       m_psProtocoloComI = protocolo;
                       return true;
                 case 2:
                       m_psProtocoloComII = protocolo;
                       return true;
                 case 3:
                       m_psProtocoloComIII = protocolo;
                       return true;
                 default:
                    return false;
                 }
            }

		/// <summary>
		/// Returns the stored object itself, not a copy, so changes made through it change this
		/// record directly.
		/// </summary>
		public KConfigAlnetII GetConfigAlnetII()
			{return this.m_cfgAlnetII;}
		public void SetConfigAlnetII(KConfigAlnetII cfgAlnetII)
			{this.m_cfgAlnetII = cfgAlnetII;}

		public string GetEnderecoIP()
			{return IpToString(m_byAEnderecoIP);}
		/// <summary>
		/// On false, some fields of the stored address may already be overwritten, since StringToIp
		/// writes each field as soon as it parses it.
		/// </summary>
		public bool SetEnderecoIP(string strIp)
			{return StringToIp(strIp, ref m_byAEnderecoIP);}

		public string GetGatewayDefault()
			{return IpToString(m_byAGatewayDefault);}
		public bool SetGatewayDefault(string strIp)
			{return StringToIp(strIp, ref m_byAGatewayDefault);}

		public string GetMascaraSubRede()
			{return IpToString(m_byAMascaraSubRede);}
		public bool SetMascaraSubRede(string strIp)
			{return StringToIp(strIp, ref m_byAMascaraSubRede);}

		
		//conversões entre vetor de bytes e representação string IP no formato
		//xxx.xxx.xxx.xxx
		public static string IpToString(byte[] pby)
		{
			// Builds dotted decimal text with no padding: bytes 192, 168, 0, 1 give 192.168.0.1.
			// The array must hold at least four entries.
			string strIp = "";			
		
			for( int iCampo = 0; iCampo < NUM_CAMPOS_IP; iCampo++)
			{					
                strIp += String.Format("{0}",pby[iCampo]);
				
				if( iCampo < NUM_CAMPOS_IP - 1)
					strIp += ".";
			}
			return strIp;
		}
		public static bool StringToIp(string strIp, ref byte[] pby)
		{		
			int iPos = 0;
			int iTerminador = 0;
			// Rejects text longer than 15 characters, which is four three-digit fields plus three
			// dots.
			if( strIp.Length > NUM_CAMPOS_IP*3 + (NUM_CAMPOS_IP-1))
				return false;

			for( int iCampo = 0; iCampo < NUM_CAMPOS_IP; iCampo++)
			{
				// The last field takes all remaining text, so an extra dot ends up in it and fails
				// the digit check.
				if( iCampo == NUM_CAMPOS_IP-1)
					iTerminador = strIp.Length;
				else
					iTerminador = strIp.IndexOf('.', iPos);
			
				// Fewer than three dots makes IndexOf return -1 and the parse fail.
				if( iTerminador == -1)
					return false;

				string strCampo;
				strCampo = strIp.Substring(0, iTerminador);
				
				if( strCampo == "")
					return false;
				
				//verifica se eh uma valor valido
				for( int i = 0; i < strCampo.Length; i++)
					if( !Char.IsDigit(strCampo, i))
						return false;

				int iIpVal = Convert.ToInt32(strCampo);

				if( iIpVal > 255)
					return false;

				pby[iCampo] = (byte) iIpVal;

				//desconsidera o '.'
				if( iCampo != NUM_CAMPOS_IP - 1)
					iTerminador++;

				strIp = strIp.Remove(0, iTerminador);
			}
		return true;
		}
        public ushort GetTimeOutEthernet()
            { return this.m_wTimeOutEthernet; }
        public void SetTimeOutEthernet(ushort wTimeOutEthernet)
            { this.m_wTimeOutEthernet = wTimeOutEthernet; }
	}
}
