/*
 * Decodes the controller's 80-byte status packet into typed fields that the read-only properties
 * then expose. Desmontar walks the array with a single cursor in packet order: CPU type, executive
 * version, status flags and operating mode, message codes, free RAM and EPROM blocks, bank
 * presence bits, cycle times, timing settings, protection level and an eight-character secondary
 * identification. RAM and cycle-time values are read low byte first, while EPROM block values are
 * read high byte first. Properties hold default values until a successful Desmontar, and a
 * rejected packet leaves the previous values in place. GetNomeModoOperacao turns a mode into
 * display text.
 */
using System;
using PelvaBex;
using PelvaBex.Registro.ModuloC;

namespace PelvaBex.Comunicacao
{
	/// <summary>
	/// A partir do pacote de dados recebido do protocolo 3.4 monta status do Executivo.
	/// </summary>
	public class KStatusCP
	{
		#region Enum
		/// <summary>
		/// Enumerados possíveis para os modos de operação do CP.
		/// </summary>
		public enum ModoOperacao
		{
			/// <summary>
			/// The mode is taken from the upper nibble of status byte 3, and each named mode is one
			/// bit of that nibble. A nibble with several bits set, such as 0xC, casts to an unnamed
			/// value.
			/// </summary>
			Execucao = 0x8,
			Programacao = 0x4,
			Ciclado = 0x2,
			Teste = 0x1,
			Erro = 0x0,
		}

		/// <summary>
		/// Enumerado que indica o nivel de protecao do CP ativado.
		/// </summary>
		public enum NivelProtecao
		{
			/// <summary>
			/// Filled from the two low bits of byte 23, so these four members cover every value
			/// those bits can take: 0 is Nenhuma and 3 is SomenteMonitoracao.
			/// </summary>
			Nenhuma,
			MonitoracaoForcamentoLeituraModulos,
			MonitoracaoForcamento,
			SomenteMonitoracao
		}
		#endregion

		#region Atributos
		/// <summary>
		/// Informaçoes do Status do Versao 3.4.
		/// </summary>
		const byte N_BYTES_STATUS_CURTO = 64;
        /// <summary>
        /// Desmontar accepts only arrays of exactly this length, and its reads consume bytes 0 to
        /// 79 with none left over.
        /// </summary>
        const byte N_BYTES_STATUS_LONGO = 80;
        /// <summary>
        /// Holds 0 until Desmontar succeeds.
        /// </summary>
        private KTipoCpu.CpuId m_cpuId = 0;
        /// <summary>
        /// Null until Desmontar succeeds.
        /// </summary>
        private string m_strVersaoExecutivo;
        private bool m_isSaidasDesabilitadas;
        private bool m_isCompactandoRAM;
        private bool m_isForcamentoReles;
        private bool m_isCopiandoEPROMtoRAM;
        private ModoOperacao m_modoOperacao;
        private UInt16 m_wRAMLivreBloco2;
        private UInt16 m_wRAMLivreBloco1;
        private bool m_isRAMBanco0Existe;
        private bool m_isRAMBanco1Existe;
        private bool m_isRAMBanco2Existe;
        private bool m_isRAMBanco3Existe;
        private UInt16 m_wTempoCicloInstantaneo;
        private UInt16 m_wTempoCicloMedio;
        private UInt16 m_wTempoCicloMaximo;
        private UInt16 m_wTempoCicloMinimo;
        private KRegistroGeral.TempoExcecE018 m_tempoExcecE018;
        private byte m_bPeriodoChamadaE019;
        private KRegistroGeral.TempoMaximoExecucao m_tempoMaximoExecucao;
        private bool m_isRAMCompactada;
		private NivelProtecao m_nivelProtecao;
        private bool m_isApagandoFlashEPROM;
        private bool m_isTrocaQuenteHabilitada;
        private UInt16 m_wRAMLivreBloco8;
        private UInt16 m_wRAMLivreBloco7;
        private UInt16 m_wRAMLivreBloco6;
        private UInt16 m_wRAMLivreBloco5;
        private UInt16 m_wRAMLivreBloco4;
        private UInt16 m_wRAMLivreBloco3;
        private bool m_isEPROMBanco0Existe;
        private bool m_isEPROMBanco1Existe;
        private bool m_isEPROMBanco2Existe;
        private bool m_isEPROMBanco3Existe;
        private UInt16 m_wEPROMLivreBloco8;
        private UInt16 m_wEPROMLivreBloco7;
        private UInt16 m_wEPROMLivreBloco6;
        private UInt16 m_wEPROMLivreBloco5;
        private UInt16 m_wEPROMLivreBloco4;
        private UInt16 m_wEPROMLivreBloco3;
        private UInt16 m_wEPROMLivreBloco2;
        private UInt16 m_wEPROMLivreBloco1;
        private ErrCom m_errComCogidoMensagem1;
        private ErrCom m_errComCogidoMensagem2;
        private ErrCom m_errComCogidoMensagem3;
        private ErrCom m_errComCogidoMensagem4;
        private string m_strIdentificacaoSecundariaCP;
        private UInt16 m_wEPROMLivreBloco16;
        private UInt16 m_wEPROMLivreBloco15;
        private UInt16 m_wEPROMLivreBloco14;
        private UInt16 m_wEPROMLivreBloco13;
        private UInt16 m_wEPROMLivreBloco12;
        private UInt16 m_wEPROMLivreBloco11;
        private UInt16 m_wEPROMLivreBloco10;
        private UInt16 m_wEPROMLivreBloco9;
		#endregion

		#region Construtor
        /// <summary>
        /// Construtor.
        /// </summary>
        public KStatusCP()
        {
        }

		#endregion
		#region Métodos auxiliares
        /// <summary>
        /// Converte os 2 bytes em um ushort.
        /// </summary>
        /// <param name="byteL">Byte byte menos significativo.</param>
        /// <param name="byteH">Byte byte mais significativo.</param>
        /// <returns>Inteiro</returns>
        private UInt16 Montaushort(byte byteL, byte byteH)
        {
            // Little-endian: the first argument is the low byte, e.g. 0x34 and 0x12 give 0x1234.
            return (UInt16)((byteH << 8) | byteL);
        }

        /// <summary>
        /// Converte os 2 bytes em um ushort, com a ordem dos bytes invertida.
        /// </summary>
        /// <param name="byteL">Byte que vai para a parte mais significativa.</param>
        /// <param name="byteH">Byte que vai para a parte menos significativa.</param>
        /// <returns>Inteiro</returns>
        private UInt16 MontaushortInvertido(byte byteL, byte byteH)
        {
            // Big-endian: the first argument becomes the high byte, e.g. 0x12 and 0x34 give
            // 0x1234.
            return (UInt16)((byteL << 8) | byteH);
        }

        /// <summary>
        /// Pega o bit desejado de um valor. Tomar cuidado, pois esta funcao retorna um bool.
        /// </summary>
        /// <param name="Value">Valor do qual se deseja pegar o bit.</param>
        /// <param name="NBit">Numero do bit, comecando do 0, para extrair.</param>
        /// <returns>True se o bit eh 1, false se a 0.</returns>
        private bool GetBit(ushort Value, byte NBit)
        {
            // Callers pass bytes, which widen to ushort. NBit 0 is the least significant bit.
            return (((Value >> NBit) & 1) == 1);
        }

        /// <summary>
        /// Pega os bits de um valor.
        /// </summary>
        /// <param name="Value">Valor do qual se deseja pegar o bit.</param>
        /// <param name="BitIni">Bit de inicio.</param>
        /// <param name="NBits">Numero de bits a extrair.</param>
        /// <returns>Valor dos bits extraidos.</returns>
        private byte GetBits(ushort Value, byte BitIni, byte NBits)
        {
            // The mask is 2^NBits - 1; for example, NBits 2 gives 3, so value 0x0B read from bit 0
            // yields 3. Math.Pow returns a double, hence the cast to int.
            return (byte)((Value >> BitIni) & (((int)Math.Pow(2, NBits)) - 1));
        }

        /// <summary>
        /// Pega um nibble (4 bits) especificado de um valor.
        /// </summary>
        /// <param name="Value">Valor do byte.</param>
        /// <param name="Nibble">Nibble.</param>
        /// <returns>Nibble valor.</returns>
        private byte GetNibble(ushort Value, byte Nibble)
        {
            // Nibble 0 is bits 0-3 and nibble 1 is bits 4-7, e.g. 0x83 with nibble 1 gives 8.
            return (byte)((Value >> (Nibble * 4)) & 0xf);
        }
        #endregion

        #region Métodos principais

        /// <summary>
        /// Método que desmonta o pacote do Diagnose do Status Basico do CP 3.4.
        /// </summary>
        public bool Desmontar(byte[] pbyStatus)
        {
            //
            // Testa se o sequencia de bytes eh nula ou diferente de 80.
            //
            if (pbyStatus == null)
            {
                // Returning before any assignment keeps the fields from the last accepted packet.
                return false;
            }

            if (pbyStatus.Length != N_BYTES_STATUS_LONGO)
            {
                // Shorter packets, such as 64 bytes, are rejected too, since the reads below run
                // through byte 79.
                return false;
            }
            // Every ++ advances to the next packet byte, so the order of the statements below is
            // the packet layout. Inserting or moving a read shifts every later field.
            int nPosicao = 0;

            // Byte 0.
            m_cpuId = (KTipoCpu.CpuId)pbyStatus[nPosicao++];
            // Bytes 1 and 2 in decimal, joined by a dot, e.g. 3 and 12 give "3.12".
            m_strVersaoExecutivo = Convert.ToString(pbyStatus[nPosicao++]) + "." + Convert.ToString(pbyStatus[nPosicao++]);

            //
            // Byte 3: StatusCP
            //
            m_isSaidasDesabilitadas = GetBit(pbyStatus[nPosicao], 0);
            // The flags share byte 3, so only the last read of it, the mode, advances the cursor.
            m_isCompactandoRAM = GetBit(pbyStatus[nPosicao], 1);
            m_isForcamentoReles = GetBit(pbyStatus[nPosicao], 2);
            m_isCopiandoEPROMtoRAM = GetBit(pbyStatus[nPosicao], 3);
            // Upper nibble of byte 3. For example, 0x85 gives 8, Execucao, and its bits 0 and 2
            // also set the outputs-disabled and relay-forcing flags above.
            m_modoOperacao = (ModoOperacao)GetNibble(pbyStatus[nPosicao++], 1);

            //
            // Byte 4 - CogidoMensagem1.
            //
            m_errComCogidoMensagem1 = (ErrCom)pbyStatus[nPosicao++];

            // C# evaluates arguments left to right, so the first ++ read is the low byte. Bytes
            // 5-6 hold block 2 and bytes 7-8 hold block 1.
            m_wRAMLivreBloco2 = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wRAMLivreBloco1 = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);

            // Byte 9 has one bit per bank in bits 0 to 3; the cursor moves on only with bank 3.
            m_isRAMBanco0Existe = GetBit(pbyStatus[nPosicao], 0);
            m_isRAMBanco1Existe = GetBit(pbyStatus[nPosicao], 1);
            m_isRAMBanco2Existe = GetBit(pbyStatus[nPosicao], 2);
            m_isRAMBanco3Existe = GetBit(pbyStatus[nPosicao++], 3);

            // Bytes 10 to 17 hold the instantaneous, average, maximum and minimum cycle times, low
            // byte first.
            m_wTempoCicloInstantaneo = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wTempoCicloMedio = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wTempoCicloMaximo = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wTempoCicloMinimo = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);

            // Byte 18 is cast directly to the enum, while byte 19 below is kept as a raw number.
            m_tempoExcecE018 = (KRegistroGeral.TempoExcecE018)pbyStatus[nPosicao++];
            m_bPeriodoChamadaE019 = (byte)pbyStatus[nPosicao++];

            // Byte 20 is skipped without being stored, which keeps byte 21 and everything after it
            // at their offsets.
            nPosicao++;
            // Byte 21.
            m_tempoMaximoExecucao = (KRegistroGeral.TempoMaximoExecucao)pbyStatus[nPosicao++];
            // Byte 22, bit 0 only.
            m_isRAMCompactada = (GetBit(pbyStatus[nPosicao++], 0));

            // Byte 23 carries two flags in bits 3 and 2 and the protection level in bits 0-1. For
            // example, 0x0A gives hot swap enabled, not erasing, and level 2,
            // MonitoracaoForcamento.
            m_isTrocaQuenteHabilitada = GetBit(pbyStatus[nPosicao], 3);
            m_isApagandoFlashEPROM = GetBit(pbyStatus[nPosicao], 2);
            m_nivelProtecao = (NivelProtecao)GetBits(pbyStatus[nPosicao++], 0, 2);

            // Bytes 24 to 35 hold RAM blocks 8 down to 3, low byte first.
            m_wRAMLivreBloco8 = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wRAMLivreBloco7 = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wRAMLivreBloco6 = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wRAMLivreBloco5 = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wRAMLivreBloco4 = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wRAMLivreBloco3 = Montaushort(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);

            // Byte 36 has one bit per EPROM bank, laid out as for RAM in byte 9.
            m_isEPROMBanco0Existe = GetBit(pbyStatus[nPosicao], 0);
            m_isEPROMBanco1Existe = GetBit(pbyStatus[nPosicao], 1);
            m_isEPROMBanco2Existe = GetBit(pbyStatus[nPosicao], 2);
            m_isEPROMBanco3Existe = GetBit(pbyStatus[nPosicao++], 3);

            // Bytes 37 to 52 hold EPROM blocks 8 down to 1, read high byte first, unlike the RAM
            // blocks.
            m_wEPROMLivreBloco8 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco7 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco6 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco5 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco4 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco3 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco2 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco1 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);

            //
            // Byte 53, 54 e 55
            //
            m_errComCogidoMensagem2 = (ErrCom)pbyStatus[nPosicao++];
            m_errComCogidoMensagem3 = (ErrCom)pbyStatus[nPosicao++];
            m_errComCogidoMensagem4 = (ErrCom)pbyStatus[nPosicao++];

            // Identificacao secundaria do CP
            m_strIdentificacaoSecundariaCP = "";
            // Bytes 56 to 63, each byte becoming the character with the same code. Nothing is
            // trimmed, so padding bytes stay in the string. These close the first 64 bytes of the
            // packet.
            for (int i = 0; i < 8; i++)
                m_strIdentificacaoSecundariaCP += (char)pbyStatus[nPosicao++];

            //
            // Acrescentados com o alargamento da area de status.
            //
            m_wEPROMLivreBloco16 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            // The extended area, bytes 64 to 79, holds EPROM blocks 16 down to 9, high byte first.
            // Block 16 above took bytes 64-65 and this one takes 66-67.
            m_wEPROMLivreBloco15 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco14 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco13 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco12 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco11 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco10 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);
            m_wEPROMLivreBloco9 = MontaushortInvertido(pbyStatus[nPosicao++], pbyStatus[nPosicao++]);

            // Reached only after all 80 bytes have been consumed.
            return true;
        }

        /// <summary>
        /// Converte so status ok do modo de operacao em string...
        /// </summary>
        /// <param name="modoOperacao">Modo de Operacao atual.</param>
        /// <returns>String do modo</returns>
        public static string GetNomeModoOperacao(ModoOperacao modoOperacao)
        {
            // Static, so it can label any mode value, not only a decoded one.
            switch (modoOperacao)
            {
                case ModoOperacao.Ciclado:
                    return "Ciclado";

                case ModoOperacao.Execucao:
                    return "Execução";

                case ModoOperacao.Programacao:
                    return "Programação";

                case ModoOperacao.Teste:
                    return "Teste";

                case ModoOperacao.Erro:
                    return "Erro";

                default:
                    // Reached by unnamed values, such as an upper nibble of 0xC from the packet.
                    return "MODO OPERAÇÃO INDEFINIDO";
            }
        }

        #endregion

		#region Propriedades
		/// <summary>
		/// Tipo da CPU.
		/// </summary>
		public KTipoCpu.CpuId TipoCpu
		{
            // Cast from byte 0; it is 0 before a successful Desmontar.
            get {return m_cpuId;}
		}

		/// <summary>
		/// Versão atual do Executivo.
		/// </summary>
		public string VersaoExecutivo
		{
            // Null before a successful Desmontar.
            get {return m_strVersaoExecutivo;}
		}

		/// <summary>
		/// Saídas desabilitadas.
		/// </summary>
		public bool isSaidasDesabilitadas
		{
            get {return m_isSaidasDesabilitadas;}
		}

		/// <summary>
		/// Compactando a RAM?
		/// </summary>
		public bool isCompactandoRAM
		{
            get {return m_isCompactandoRAM;}
		}

		/// <summary>
		/// Esta forçando?
		/// </summary>
		public bool isForcamentoReles
		{
            get {return m_isForcamentoReles;}
		}

		/// <summary>
		/// Copiando a EPROM para a RAM?
		/// </summary>
		public bool isCopiandoEPROMtoRAM
		{
            get {return m_isCopiandoEPROMtoRAM;}
		}

		/// <summary>
		/// Modo de operação.
		/// </summary>
		public ModoOperacao modoOperacao
		{
            // Can hold a value outside the named members, which GetNomeModoOperacao shows as
            // undefined.
            get {return m_modoOperacao;}
		}

		/// <summary>
		/// Área Livre do Bloco 2 da RAM.
		/// </summary>
		public UInt16 RAMLivreBloco2
		{
            get {return m_wRAMLivreBloco2;}
		}

		/// <summary>
		/// Área Livre do Bloco 1 da RAM.
		/// </summary>
		public UInt16 RAMLivreBloco1
		{
            get {return m_wRAMLivreBloco1;}
		}

		/// <summary>
		/// O banco 0 de RAM existe?
		/// </summary>
		public bool isRAMBanco0Existe
		{
            get {return m_isRAMBanco0Existe;}
		}

		/// <summary>
		/// O banco 1 de RAM existe?
		/// </summary>
		public bool isRAMBanco1Existe
		{
            get {return m_isRAMBanco1Existe;}
		}

		/// <summary>
		/// O banco 2 de RAM existe?
		/// </summary>
		public bool isRAMBanco2Existe
		{
            get {return m_isRAMBanco2Existe;}
		}

		/// <summary>
		/// O banco 3 de RAM existe?
		/// </summary>
		public bool isRAMBanco3Existe
		{
            get {return m_isRAMBanco3Existe;}
		}

		/// <summary>
		/// Obtém o tempo de ciclo instantâneo.
		/// </summary>
		public UInt16 TempoCicloInstantaneo
		{
			get {return m_wTempoCicloInstantaneo;}
		}

		/// <summary>
		/// Obtém o tempo de ciclo médio.
		/// </summary>
		public UInt16 TempoCicloMedio
		{
            get {return m_wTempoCicloMedio;}
		}

		/// <summary>
		/// Obtém o tempo de ciclo máximo.
		/// </summary>
		public UInt16 TempoCicloMaximo
		{
            get {return m_wTempoCicloMaximo;}
		}

		/// <summary>
		/// Obtém o tempo de ciclo mínimo.
		/// </summary>
		public UInt16 TempoCicloMinimo
		{
            get {return m_wTempoCicloMinimo;}
		}

		/// <summary>
		/// Período de chamada da E018.
		/// </summary>
		public KRegistroGeral.TempoExcecE018 PeriodoChamadaE018
		{
            get {return m_tempoExcecE018;}
		}

		/// <summary>
		/// Byte 19 as received, not mapped to an enum as the E018 period is.
		/// </summary>
		public byte PeriodoChamadaE019
		{
            get {return m_bPeriodoChamadaE019;}
		}

		/// <summary>
		/// Tempo máximo de execução do programa.
		/// </summary>
		public KRegistroGeral.TempoMaximoExecucao TempoMaximoExecucaoPrograma
		{
            get {return m_tempoMaximoExecucao;}
		}

		/// <summary>
		/// A RAM está compactada?
		/// </summary>
		public bool isRAMCompactada
		{
            get {return m_isRAMCompactada;}
		}

		/// <summary>
		/// Nivel de proteção do CP.
		/// </summary>
        public NivelProtecao nivelProtecao
		{
            // Always one of the four members, since only two bits feed it.
            get { return m_nivelProtecao; }
		}

		/// <summary>
		/// Apagando a Flash EPROM?
		/// </summary>
		public bool isApagandoFlashEPROM
		{
            get {return m_isApagandoFlashEPROM;}
		}

		/// <summary>
		/// Troca a quente habilitada?
		/// </summary>
		public bool isTrocaQuenteHabilitada
		{
            get {return m_isTrocaQuenteHabilitada;}
		}

		/// <summary>
		/// Área Livre do Bloco 8 da RAM.
		/// </summary>
		public UInt16 RAMLivreBloco8
		{
            get {return m_wRAMLivreBloco8;}
		}

		/// <summary>
		/// Área Livre do Bloco 7 da RAM.
		/// </summary>
		public UInt16 RAMLivreBloco7
		{
            get {return m_wRAMLivreBloco7;}
		}

		/// <summary>
		/// Área Livre do Bloco 6 da RAM.
		/// </summary>
		public UInt16 RAMLivreBloco6
		{
            get {return m_wRAMLivreBloco6;}
		}

		/// <summary>
		/// Área Livre do Bloco 5 da RAM.
		/// </summary>
		public UInt16 RAMLivreBloco5
		{
            get { return m_wRAMLivreBloco5; }
		}

		/// <summary>
		/// Área Livre do Bloco 4 da RAM.
		/// </summary>
		public UInt16 RAMLivreBloco4
		{
            get { return m_wRAMLivreBloco4; }
		}

		/// <summary>
		/// Área Livre do Bloco 3 da RAM.
		/// </summary>
		public UInt16 RAMLivreBloco3
		{
            get { return m_wRAMLivreBloco3; }
		}

		/// <summary>
		/// O banco 0 de EPROM existe?
		/// </summary>
		public bool isEPROMBanco0Existe
		{
            get { return m_isEPROMBanco0Existe; }
		}

		/// <summary>
		/// O banco 1 de EPROM existe?
		/// </summary>
		public bool isEPROMBanco1Existe
		{
            get { return m_isEPROMBanco1Existe; }
		}

		/// <summary>
		/// O banco 2 de EPROM existe?
		/// </summary>
		public bool isEPROMBanco2Existe
		{
            get { return m_isEPROMBanco2Existe; }
		}

		/// <summary>
		/// O banco 3 de EPROM existe?
		/// </summary>
		public bool isEPROMBanco3Existe
		{
            get { return m_isEPROMBanco3Existe; }
		}

		/// <summary>
		/// Área Livre do Bloco 8 da EPROM
		/// </summary>
		public UInt16 EPROMLivreBloco8
		{
            get {return m_wEPROMLivreBloco8;}
		}

		/// <summary>
		/// Área Livre do Bloco 7 da EPROM
		/// </summary>
		public UInt16 EPROMLivreBloco7
		{
            get {return m_wEPROMLivreBloco7;}
		}

		/// <summary>
		/// Área Livre do Bloco 6 da EPROM
		/// </summary>
		public UInt16 EPROMLivreBloco6
		{
            get {return m_wEPROMLivreBloco6;}
		}

		/// <summary>
		/// Área Livre do Bloco 5 da EPROM
		/// </summary>
		public UInt16 EPROMLivreBloco5
		{
            get {return m_wEPROMLivreBloco5;}
		}

		/// <summary>
		/// Área Livre do Bloco 4 da EPROM
		/// </summary>
		public UInt16 EPROMLivreBloco4
		{
            get {return m_wEPROMLivreBloco4;}
		}

		/// <summary>
		/// Área Livre do Bloco 3 da EPROM
		/// </summary>
		public UInt16 EPROMLivreBloco3
		{
            get {return m_wEPROMLivreBloco3;}
		}

		/// <summary>
		/// Área Livre do Bloco 2 da EPROM
		/// </summary>
		public UInt16 EPROMLivreBloco2
		{
            get {return m_wEPROMLivreBloco2;}
		}

		/// <summary>
		/// Área Livre do Bloco 1 da EPROM
		/// </summary>
		public UInt16 EPROMLivreBloco1
		{
            get {return m_wEPROMLivreBloco1;}
		}

		/// <summary>
		/// Código da mensagem 1.
		/// </summary>
		public ErrCom CogidoMensagem1
		{
            get { return m_errComCogidoMensagem1; }
		}

		/// <summary>
		/// Código da mensagem 2.
		/// </summary>
		public ErrCom CogidoMensagem2
		{
            get {return m_errComCogidoMensagem2;}
		}

		/// <summary>
		/// Código da mensagem 3.
		/// </summary>
		public ErrCom CogidoMensagem3
		{
            get { return m_errComCogidoMensagem3; }
		}

		/// <summary>
		/// Código da mensagem 4.
		/// </summary>
		public ErrCom CogidoMensagem4
		{
            get {return m_errComCogidoMensagem4;}
		}

		/// <summary>
		/// Identificação secundária do CP.
		/// </summary>
		public string IdentificacaoSecundariaCP
		{
            // After a successful Desmontar it always has eight characters, including any padding
            // bytes.
            get {return m_strIdentificacaoSecundariaCP;}
		}

		/// <summary>
		/// Área Livre da EPROM nesse bloco.
		/// </summary>
		public UInt16 EPROMLivreBloco16
		{
            // Read from bytes 64-65 of the extended area.
            get {return m_wEPROMLivreBloco16;}
		}

		/// <summary>
		/// Área Livre da EPROM nesse bloco.
		/// </summary>
		public UInt16 EPROMLivreBloco15
		{
            get {return m_wEPROMLivreBloco15;}
		}

		/// <summary>
		/// Área Livre da EPROM nesse bloco.
		/// </summary>
		public UInt16 EPROMLivreBloco14
		{
            get {return m_wEPROMLivreBloco14;}
		}

		/// <summary>
		/// Área Livre da EPROM nesse bloco.
		/// </summary>
		public UInt16 EPROMLivreBloco13
		{
            get {return m_wEPROMLivreBloco13;}
		}

		/// <summary>
		/// Área Livre da EPROM nesse bloco.
		/// </summary>
		public UInt16 EPROMLivreBloco12
		{
            get {return m_wEPROMLivreBloco12;}
		}

		/// <summary>
		/// Área Livre da EPROM nesse bloco.
		/// </summary>
		public UInt16 EPROMLivreBloco11
		{
            get {return m_wEPROMLivreBloco11;}
		}

		/// <summary>
		/// Área Livre da EPROM nesse bloco.
		/// </summary>
		public UInt16 EPROMLivreBloco10
		{
            get {return m_wEPROMLivreBloco10;}
		}

		/// <summary>
		/// Área Livre da EPROM nesse bloco.
		/// </summary>
		public UInt16 EPROMLivreBloco9
		{
            get {return m_wEPROMLivreBloco9;}
		}
		#endregion
    }
}
