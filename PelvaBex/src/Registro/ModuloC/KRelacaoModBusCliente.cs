/*
 * Holds one Modbus TCP client relation: the target IP, port and device address, the Modbus
 * function, the start address and size of the local operand range, a diagnostic operand range,
 * polling, timeout and two option flags. Setters check values against per-function limits and
 * operand consistency lists, and those checks read the current function, so the function should be
 * set before the size and initial operand. Montar packs the relation into the configuration bytes
 * in a fixed big-endian layout, and Desmontar reads the same layout back; each returns the
 * position just past the record. Clone and the range getters hand out Clone results rather than
 * the stored objects.
 */
using System;
using System.Text;

using PelvaBex.Registro.ModuloC;

using Drabevex;

namespace PelvaBex.Registro.ModuloC
{
/// <summary>
/// Classe que armazena a relação MODBUS Cliente Configuração de cada cliente que vai acessar o CP.
/// </summary>
	public class KRelacaoModBusCliente
	{
		/// <summary>
		/// Record length reserved per relation in the configuration bytes. Montar writes 20 bytes
		/// directly, so for a record to fill exactly this length the two Monta3b calls must supply
		/// the other 6.
		/// </summary>
		public static readonly int NUMERO_BYTES_POR_RELACAO = 26;

		/// <summary>
		/// Zero bytes written at the end of each record and skipped by Desmontar.
		/// </summary>
		static readonly byte NUM_BYTES_RESERVADOS = 2;
		static readonly byte NUM_CAMPOS_IP = 4;
		/// <summary>
		/// Size given to the diagnostic operand range in the constructor; Desmontar sets only its
		/// initial operand, so the size kept is whatever the object already had.
		/// </summary>
		static readonly byte QTD_BYTES_RELACAO_DIAGNOSTICO = 4;

		/// <summary>
		/// Polling is stored as UInt16, yet SetPooling accepts values only up to Int16.MaxValue,
		/// 32767.
		/// </summary>
		public static readonly int POOLING_MAX = Int16.MaxValue;
		public static readonly int POOLING_MIN = 0;
		/// <summary>
		/// TIME_OUT_MAX equals the largest byte value, so SetTimeOut in effect rejects only 0.
		/// </summary>
		public static readonly int TIME_OUT_MAX = 255;
		public static readonly int TIME_OUT_MIN = 1;

		/// <summary>
		/// Per-function caps on the operand range size, checked by SetTamanhoFaixa; reads allow
		/// more bits or words than writes.
		/// </summary>
		public static readonly int QTD_MAX_LER_COIL = 2000;
		public static readonly int QTD_MAX_INPUT_STATUS = 2000;
		public static readonly int QTD_MAX_LER_HOLDING_REGISTER = 125;
		public static readonly int QTD_MAX_INPUT_REGISTER = 125;

		public static readonly int QTD_MAX_ESCRITA_COIL = 1968;
		public static readonly int QTD_MAX_ESCRITA_REGISTERS = 123;	
		public static readonly int QTD_MAX_R_W_REGISTER_R = 125;
		public static readonly int QTD_MAX_R_W_REGISTER_W = 121;

		/// <summary>
		/// Cap used by SetTamanhoFaixa for the generic function and for any function it does not
		/// match.
		/// </summary>
		public static readonly int QTD_MAX_GENERICA_RTU = 253;	// 255 - 2 = 253 Bytes Comando + Bytes Resposta (Linha Fax)
		public static readonly int QTD_MAX_GENERICA = 255;

		static readonly UInt16 PORTA_DESTINO_DEFAULT = 502;

		private byte m_byNumero;
		/// <summary>
		/// Four IP octets, written to the configuration bytes in array order by Montar and filled
		/// by SetIPCliente and Desmontar.
		/// </summary>
		private byte[] m_byAIPCliente = new byte[NUM_CAMPOS_IP];
		private byte m_byEnderecoDestino;
		private KRelacaoModBusMestre.FuncaoModBus m_tipoFuncao;
		private UInt16 m_wEnderecoModBus;
		/// <summary>
		/// Local operand range of the relation; its size is also the Modbus quantity, which fixes
		/// the end address used for overlap checks and the displayed range.
		/// </summary>
		private KFaixaDrabevexWordBit m_fopOper = new KFaixaDrabevexWordBit();
		/// <summary>
		/// Diagnostic operand range, four bytes long from the constructor and limited to %M
		/// operands.
		/// </summary>
		private KFaixaDrabevexPorByte m_fopDiagnostico = new KFaixaDrabevexPorByte();
        private UInt16 m_wPooling;
        private Byte m_byTimeOut;
		private Boolean m_isMultiplasRequisicoes;
		private Boolean m_isSwap;
		private UInt16 m_wPortaDestino;

        public static readonly int NUMERO_MAXIMO_OPER_MODBUS = UInt16.MaxValue;

        /// <summary>
        /// Construtor obrigatório
        /// </summary>
        public KRelacaoModBusCliente()
		{
			for(int i=0; i < NUM_CAMPOS_IP; i++)
				m_byAIPCliente[i] = 0;
			SetIPCliente("192.168.0.1");

			m_byNumero = 0;
			m_byEnderecoDestino = 0;
			m_tipoFuncao = KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1WordSaida;
			m_wEnderecoModBus = 1;
			m_wPooling = 10;
			m_byTimeOut = 30;
			m_isMultiplasRequisicoes = true;
			m_isSwap = false;
			m_wPortaDestino = PORTA_DESTINO_DEFAULT;

			// Defaults: one operand at %M2, matching the write-one-word function set above, and a
			// four-byte diagnostic range at %M0.
			m_fopOper.SetDrabevexInicial("%M2");
            m_fopOper.SetTamanho(1);
			m_fopDiagnostico.SetDrabevexInicial("%M0");
			m_fopDiagnostico.SetTamanho((int)QTD_BYTES_RELACAO_DIAGNOSTICO);
		}
		/// <summary>
		/// Teoricamente já copia os dados em otimo formato para página do CP
		/// </summary>
		/// <param name="pby"></param>
		/// <param name="iPos"></param>
		/// <returns></returns>
		public int Montar(ref byte[] pby,int iPos)
		{
			// Writes the record from iPos in a fixed order and returns the index just past it.
			// 16-bit fields go high byte first, so a Modbus address of 300 becomes 0x01, 0x2C. The
			// caller must supply an array with room for the whole record.
			pby[iPos++] = m_byNumero;
			int i;
			for(i=0 ; i < NUM_CAMPOS_IP ; i++)
			{
				pby[iPos++] = m_byAIPCliente[i];
			}

			pby[iPos++] = m_byEnderecoDestino;
			// The function is written as a single byte, and Desmontar casts that byte back to the
			// enum.
			pby[iPos++] = (Byte)m_tipoFuncao;

			pby[iPos++] = (Byte)(m_wEnderecoModBus >> 8);
			pby[iPos++] = (Byte)m_wEnderecoModBus;

			// The range size doubles as the Modbus quantity and is written as two bytes before the
			// initial operand.
			pby[iPos++] = (Byte)(m_fopOper.GetTamanho() >> 8);
			pby[iPos++] = (Byte)(m_fopOper.GetTamanho());
			iPos = m_fopOper.GetDrabevexInicial().Monta3b(ref pby,iPos);

			// The byte after the operand depends on the function: bit functions store the
			// operand's subdivision; the others store the table position, or 0 when the operand
			// has none. Desmontar merges this byte back into the operand text.
			switch(m_tipoFuncao)
			{
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1BitSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNBitsSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsEntrada:
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsSaida:
					pby[iPos++] = m_fopOper.GetDrabevexInicial().GetEnderecoSubdivisao();
					break;
				default:
					if(m_fopOper.GetDrabevexInicial().IsPosicaoTabela())
						pby[iPos++] = m_fopOper.GetDrabevexInicial().GetPosicaoTabela();
					else
						pby[iPos++] = 0;
					break;
			}
			// The diagnostic range contributes only its initial operand; its size is not stored.
			iPos = m_fopDiagnostico.GetDrabevexInicial().Monta3b(ref pby,iPos);
			pby[iPos++] = (Byte)(m_wPooling >> 8);
			pby[iPos++] = (Byte)(m_wPooling);
			pby[iPos++] = (Byte)(m_byTimeOut);

            // Flag byte: bit 0 is set when multiple requests are off and bit 1 when swap is on.
            // With multiple requests on and swap on, the byte is 0x02.
            Byte byCampo = 0;
			if(m_isMultiplasRequisicoes==false)   byCampo |= 0x01;
			if(m_isSwap==true)					  byCampo |= 0x02;

			pby[iPos++] = byCampo;

			pby[iPos++] = (Byte)(m_wPortaDestino >> 8);
			pby[iPos++] = (Byte)m_wPortaDestino;

			for(i=0 ; i < NUM_BYTES_RESERVADOS ; i++)
			{
				pby[iPos++] = 0;
			}

			return iPos;
		}
		/// <summary>
		/// Obriga retorno do Iterador
		/// </summary>
		/// <param name="pby"></param>
		/// <param name="iPos"></param>
		/// <returns></returns>
		public int Desmontar(ref byte[] pby,int iPos)
		{
			// Reads the layout that Montar writes, in the same order, and returns the index after
			// the record. 16-bit fields are rebuilt high byte first, so bytes 0x01, 0x2C give
			// address 300.
			m_byNumero = pby[iPos++];
			int i;
			for(i=0 ; i < NUM_CAMPOS_IP ; i++)
			{
				m_byAIPCliente[i] = pby[iPos++];
			}
			m_byEnderecoDestino = pby[iPos++];
			m_tipoFuncao = (KRelacaoModBusMestre.FuncaoModBus)pby[iPos++];

			m_wEnderecoModBus = pby[iPos];
			m_wEnderecoModBus<<=8;
			m_wEnderecoModBus += pby[iPos+1];
			iPos += 2;

			int iTamanhoOper = pby[iPos];
			iTamanhoOper <<= 8;
			iTamanhoOper += pby[iPos+1];
			iPos += 2;

			// The operand is decoded into a temporary object, and the byte that follows is merged
			// into its text before the range receives it.
			KDrabevex oper = new KDrabevex();
			iPos = oper.Desmonta3b(ref pby,iPos);

			// Table operands get the stored byte as their index, so byte 3 appends "[3]".
			if(oper.IsTabela())
			{
				string strPos = "[" + pby[iPos] + "]";
				oper.SetDrabevex(oper.ToString() + strPos, true);
			}
			// Subdivision operands have their last character replaced by the byte written in hex,
			// so byte 10 makes the text end in "a". The byte is consumed whether or not either
			// case applies.
			if(oper.IsSubdivisao())
			{				
				string strSub;
				strSub = oper.ToString();
				strSub = strSub.Substring(0,strSub.Length-1);
				strSub += Convert.ToString(pby[iPos],16);
				oper.SetDrabevex(strSub, true);
			}
			iPos++;

			m_fopOper.SetDrabevexInicial(oper);
            m_fopOper.SetTamanho(iTamanhoOper);

			iPos = oper.Desmonta3b(ref pby,iPos);
			m_fopDiagnostico.SetDrabevexInicial(oper);

			m_wPooling = pby[iPos];
			m_wPooling<<=8;
			m_wPooling += pby[iPos+1];
			iPos += 2;

			m_byTimeOut = pby[iPos++];

			// Bit 0 is read back inverted: a set bit means multiple requests are off.
			m_isMultiplasRequisicoes = !(Convert.ToBoolean(pby[iPos] & 0x01));
			m_isSwap = Convert.ToBoolean(pby[iPos] & 0x02);

			iPos++;

			m_wPortaDestino = pby[iPos];
			m_wPortaDestino<<=8;
			m_wPortaDestino += pby[iPos+1];
			iPos += 2;

			iPos += NUM_BYTES_RESERVADOS;

			return iPos;
		}
		/// <summary>
		/// Implementa clones para as cópias dos ClassArray
		/// </summary>
		/// <returns></returns>
		public KRelacaoModBusCliente Clone()
		{
			// MemberwiseClone shares reference fields, so both ranges and the IP array are copied
			// separately; otherwise the clone and the original would edit the same objects.
			KRelacaoModBusCliente rel = (KRelacaoModBusCliente)this.MemberwiseClone();
			rel.m_fopOper			   =  (KFaixaDrabevexWordBit)m_fopOper.Clone();
			rel.m_fopDiagnostico	   =  (KFaixaDrabevexPorByte)m_fopDiagnostico.Clone();
			rel.m_byAIPCliente         =  (Byte[])m_byAIPCliente.Clone();
			return rel;
		}
		/// <summary>
		/// Implementa substituição de drabevex
		/// </summary>
		/// <param name="opcoes"></param>
		public void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
		{
			// Replacement applies to both the main and the diagnostic operand ranges.
			m_fopOper.Substituir(opcoes);
			m_fopDiagnostico.Substituir(opcoes);
		}
		/// <summary>
		/// retorna uma String com o IP nomalizado para String
		/// </summary>
		/// <returns></returns>
		public String GetIPCliente()
		{
			return KRegistroComunicacao.IpToString(m_byAIPCliente);
		}
		/// <summary>
		/// recebe um string de IP normalizado e coloca na variável interna
		/// </summary>
		/// <param name="strIp"></param>
		/// <returns></returns>
		public Boolean SetIPCliente(String strIp)
		{
			// Returns the result of KRegistroComunicacao.StringToIp, which receives m_byAIPCliente
			// by ref.
			return KRegistroComunicacao.StringToIp(strIp,ref m_byAIPCliente);
		}

		public byte GetNumero()
		{
			return m_byNumero;
		}

		public void SetNumero(byte byValor)
		{
			m_byNumero = byValor;
		}
		/// <summary>
		/// Retorna função gerenciada pela relação
		/// </summary>
		/// <returns></returns>
		public KRelacaoModBusMestre.FuncaoModBus GetFuncao()
		{
			return m_tipoFuncao;
		}
		/// <summary>
		/// Ajusta a função da relação
		/// </summary>
		/// <param name="funcao"></param>
		public void SetFuncao(KRelacaoModBusMestre.FuncaoModBus funcao)
		{
			// Also switches the range mode: bit functions turn it off, word and generic functions
			// turn it on, and any other value leaves it unchanged. Set the function before the
			// size and initial operand, because SetTamanhoFaixa and GetConsistenciaOperInicial
			// read it.
			m_tipoFuncao = funcao;

			switch(m_tipoFuncao)
			{
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1BitSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNBitsSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsEntrada:
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsSaida:
					m_fopOper.SetModoFaixa(false);
					break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordEntrada:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1WordSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNWordSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbGenerico:
					m_fopOper.SetModoFaixa(true);
					break;
			}
		}
		/// <summary>
		/// Ajusta o endereço modbus para a relação
		/// </summary>
		/// <param name="wEndereco"></param>
		public void SetEnderecoModBus(UInt16 wEndereco)
		{
			m_wEnderecoModBus = wEndereco;
		}
		/// <summary>
		/// Retorna o endereço modbus da relação
		/// </summary>
		/// <returns></returns>
		public UInt16 GetEnderecoModBus()
		{
			return m_wEnderecoModBus;
		}
		/// <summary>
		/// Retorna a Faixa de endereço modbus, já pronta para mostrar na tela
		/// </summary>
		/// <returns></returns>
		public string GetFaixaEnderecoModBus()
		{
		 	// The end address is a ushort and can wrap. Start 65535 with size 2 gives an end of 0,
		 	// which is below the start, so an empty string is returned instead of a range.
		 	if(this.GetEnderecoFinalModbus()<this.GetEnderecoModBus())
			{
				return "";
			}
		 	string strRetorno = string.Format(KStringTable.GetInstance().GetString("IDS_FAIXA_DRABEVEX"),this.m_wEnderecoModBus,this.GetEnderecoFinalModbus());
			return strRetorno;
		}
		/// <summary>
		/// Verifica se esta relação contém os drabevexs modbus da relação enviada por parametro [relacao].
		/// Para verificar apenas se é a mesma relação, de parametro, só enviar função e endereço modbus.
		/// O mesmo vale para os outros ContemOperModbus.
		/// </summary>
		/// <param name="relacao"></param>
		/// <returns></returns>
		public bool ContemOperModbus(KRelacaoModBusCliente relacao)
		{
			// True when the other relation's start or end address lies inside this relation's
			// range. With this relation at 10 and size 5 (10 to 14), a relation covering 12 to 20
			// matches by its start.
			if(this.intervalo(m_wEnderecoModBus,relacao.GetEnderecoModBus(),this.GetEnderecoFinalModbus()))
				return true;
			
			if(this.intervalo(m_wEnderecoModBus,relacao.GetEnderecoFinalModbus(),this.GetEnderecoFinalModbus()))
					return true;

			return false;		
		}
		/// <summary>
		/// Endereco final do Drabevex modbus
		/// </summary>
		/// <returns></returns>
		private ushort GetEnderecoFinalModbus()
		{
			// Last address covered is start plus size minus one, so start 100 with size 10 ends at
			// 109. The ushort cast wraps sums past 65535.
			return (ushort)(m_wEnderecoModBus + m_fopOper.GetTamanho()-1);
		}
		private bool intervalo(int x1, int x, int x2)
		{
			return ((x1<=x)&&(x<=x2)) ;
		}
		/// <summary>
		/// Verifica se o campo swap esta habilitado ou não
		/// </summary>
		/// <returns></returns>
		public bool GetSwap()
		{
			return m_isSwap;
		}
		/// <summary>
		/// Habilita o campo Swap
		/// </summary>
		/// <param name="isHabilitado"></param>
		public void SetSwap(bool isHabilitado)
		{
			m_isSwap = isHabilitado;
		}
		/// <summary>
		/// Retorna a classe de drabevexs da relação
		/// </summary>
		/// <returns></returns>
		public KFaixaDrabevexWordBit GetFaixaOper()
		{
			// Returns a copy, so any change must go back through SetTamanhoFaixa or
			// SetDrabevexInicial to take effect.
			return (KFaixaDrabevexWordBit)m_fopOper.Clone();
		}
		/// <summary>
		/// Ajusta o tamanho da faixa do drabevex
		/// </summary>
		/// <param name="wTamanho"></param>
		/// <returns></returns>
		public bool SetTamanhoFaixa(UInt16 wTamanho)
		{
			// Zero is always rejected. Otherwise the cap depends on the current function, and the
			// size is stored only when it passes.
			if(wTamanho==0)
			{
				return false;
			}
			
			switch(m_tipoFuncao)
			{
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsSaida:
					if(wTamanho>QTD_MAX_LER_COIL)
						return false;
					break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsEntrada:
					if(wTamanho>QTD_MAX_INPUT_STATUS)
						return false;
					break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida:
					if(wTamanho>QTD_MAX_LER_HOLDING_REGISTER)
						return false;
					break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordEntrada:
					if(wTamanho>QTD_MAX_INPUT_REGISTER)
						return false;
					break;
				// Single-write functions accept exactly 1.
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1BitSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1WordSaida:
					if(wTamanho!=1)
						return false;
					break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNBitsSaida:
					if(wTamanho>QTD_MAX_ESCRITA_COIL)
						return false;
					break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNWordSaida:
					if(wTamanho>QTD_MAX_ESCRITA_REGISTERS)
						return false;
					break;
				// The read/write function is checked only against the write cap, 121.
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida:
					if(wTamanho>QTD_MAX_R_W_REGISTER_W)
						return false;
					break;
				// Generic and unmatched functions share the 253 cap, so size 254 returns false and
				// leaves the range unchanged.
				case KRelacaoModBusMestre.FuncaoModBus.fmbGenerico:
				default:
					if(wTamanho>QTD_MAX_GENERICA_RTU)
						return false;
					break;
			}
			m_fopOper.SetTamanho(wTamanho);
			return true;
		}
		/// <summary>
		/// Ajusta o drabevex inicial da faixa do drabevex
		/// </summary>
		/// <param name="strOper"></param>
		/// <returns></returns>
		public bool SetDrabevexInicial(string strOper)
		{
			// Parses the text, checks it against the list for the current function, and stores it
			// in the range only if the check passes.
			KDrabevex oper = new KDrabevex();
			if(oper.SetDrabevex(strOper,true)==false)
				return false;
			if(!GetConsistenciaOperInicial().ConsisteDrabevex(oper))
			{
				// A table operand given without a position is retried with "[0]" appended, so
				// "%TM0" would be tried as "%TM0[0]".
				if(oper.IsTabela() && !oper.IsPosicaoTabela())
				{
					oper.SetDrabevex(oper.ToString()+"[0]" );
					if(!GetConsistenciaOperInicial().ConsisteDrabevex(oper)) 
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			return m_fopOper.SetDrabevexInicial(oper);
		}
		/// <summary>
		/// Retorna a consistencia de drabevexs do drabevex inicial da relação
		/// </summary>
		/// <returns></returns>
		public KConsisteDrabevex GetConsistenciaOperInicial()
		{
			KConsisteDrabevex consisteFop = new KConsisteDrabevex();

			switch(this.GetFuncao())
			{
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsEntrada:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1BitSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNBitsSaida:
					consisteFop.AddstrDrabevex("%M0.0");
					consisteFop.AddstrDrabevex("%E0.0");
					consisteFop.AddstrDrabevex("%A0.0");
					break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordEntrada:				
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNWordSaida:
					consisteFop.AddstrDrabevex("%M0");
					consisteFop.AddstrDrabevex("%F0");
					consisteFop.AddstrDrabevex("%I0");
					consisteFop.AddstrDrabevex("%TM0[0]");
					consisteFop.AddstrDrabevex("%TI0[0]");
					consisteFop.AddstrDrabevex("%TF0[0]");
					break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1WordSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbGenerico:
					consisteFop.AddstrDrabevex("%M0");
					consisteFop.AddstrDrabevex("%TM0[0]");
					break;
			}

			return consisteFop;
		}
		/// <summary>
		/// Retorna a classe de drabevexs do Diagnostico
		/// </summary>
		/// <returns></returns>
		public  KFaixaDrabevexPorByte GetFaixaOperDiagnostico()
		{
			return (KFaixaDrabevexPorByte) this.m_fopDiagnostico.Clone();
		}
		/// <summary>
		/// Ajusta o Drabevex inicial do Diagnóstico
		/// </summary>
		/// <param name="stroper"></param>
		/// <returns></returns>
		public bool SetDrabevexInicialDiagnostico(string stroper)
		{
			// A parse failure returns false before any check; otherwise the KDrabevex overload
			// checks and stores the operand.
			KDrabevex oper = new KDrabevex();
			if(oper.SetDrabevex(stroper,true)==false)
					return false;
			return this.SetDrabevexInicialDiagnostico(oper);
		}
		/// <summary>
		/// Ajusta o Drabevex inicial do Diagnóstico
		/// </summary>
		/// <param name="oper"></param>
		/// <returns></returns>
		public bool SetDrabevexInicialDiagnostico(KDrabevex oper)
		{
			// Only %M operands pass, and the range keeps its current size.
			if(!this.GetConsistenciaOperInicialDiagnostico().ConsisteDrabevex(oper))
					return false;
			return m_fopDiagnostico.SetDrabevexInicial(oper);
		}
		/// <summary>
		/// Retorna a consistencia de drabevex do endereço do Diagnostico.
		/// </summary>
		/// <returns></returns>
		public KConsisteDrabevex GetConsistenciaOperInicialDiagnostico()
		{
			KConsisteDrabevex consisteFop = new KConsisteDrabevex();
			consisteFop.AddstrDrabevex("%M0");
			return consisteFop;
		}
		/// <summary>
		/// Retorna o endereço de destino
		/// </summary>
		/// <returns></returns>
		public byte GetEnderecoDestino()
		{
			return m_byEnderecoDestino;
		}
		/// <summary>
		/// Ajusta o endereço destino da relação
		/// </summary>
		/// <param name="byValor"></param>
		/// <returns></returns>
		public bool SetEnderecoDestino(byte byValor)
		{
			// Any byte value is accepted, so this always returns true.
			m_byEnderecoDestino = byValor;
			return true;
		}
		public byte GetTimeOut()
		{
			return m_byTimeOut;
		}
		public bool SetTimeOut(byte byValor)
		{
			if(byValor>TIME_OUT_MAX)
				return false;
			if(byValor<TIME_OUT_MIN)
				return false;

			m_byTimeOut = byValor;
			return true;
		}
		/// <summary>
		/// retorna o pooling da relação
		/// </summary>
		/// <returns></returns>
		public ushort GetPooling()
		{
			return m_wPooling;
		}
		/// <summary>
		/// Ajusta o pooling da relação
		/// </summary>
		/// <param name="wValor"></param>
		/// <returns></returns>
		public bool SetPooling(ushort wValor)
		{
			// Values above 32767, such as 40000, return false and leave the polling unchanged.
			if (wValor>POOLING_MAX)
				return false;
			if (wValor<POOLING_MIN)
				return false;

			m_wPooling = wValor;
			return true;
		}
		/// <summary>
		/// Verifica se a relação esta faznedo multiplas requisições ou retorna um bloco para cada requisição
		/// </summary>
		/// <returns></returns>
		public bool IsMultiplasRequisicoes()
		{
			return m_isMultiplasRequisicoes;
		}
		/// <summary>
		/// Ajusta se a classe ira fazer multiplas requisições ou retornar os blocos em uma só requisição
		/// </summary>
		/// <param name="isValor"></param>
		public void SetMultiplasRequisicoes(bool isValor)
		{
			// Montar stores this value inverted, in bit 0 of the flag byte.
			m_isMultiplasRequisicoes = isValor;
		}
		/// <summary>
		/// retorna a porta destino da relação
		/// </summary>
		/// <returns></returns>
		public ushort GetPortaDestino()
		{
			return m_wPortaDestino;
		}
		/// <summary>
		/// ajusta a ajusta a porta de destino da relação
		/// </summary>
		/// <param name="portaDestino"></param>
		public void SetPortaDestino(ushort portaDestino)
		{
			// Any port value is accepted without a check.
			m_wPortaDestino = portaDestino;
		}
	}
}
