/*
 * Holds the controller's general options: maximum execution time, hot swap mode, E018 execution
 * time, module start delay and synchronisation source. DesmontaRegistro and MontaRegistro handle
 * them as five single bytes followed by 19 zero reserved bytes, 24 bytes in all, with no type byte
 * in front. The static name methods turn the two timing enums into display text. Verification,
 * cross reference and operand replacement do nothing for this record.
 */
using System.Data;

namespace PelvaBex.Registro.ModuloC
{
	/// <summary>
	/// Descrição resumida de KRegistroGeral.
	/// </summary>
	public class KRegistroGeral: KRegistro
	{
		//
		//	Declaracao de tipos internos == Inner types declaration
		//
		public enum TempoMaximoExecucao
		{ 
            /// <summary>
            /// Byte codes 0 to 7 map to 100 ms steps up to 800 ms; 0xFF marks no value.
            /// </summary>
            tme100ms = 0,
            tme200ms = 1,
            tme300ms = 2,
            tme400ms = 3,
            tme500ms = 4,
            tme600ms = 5,
            tme700ms = 6,
            tme800ms = 7,
            tmeIndefinido = 0xFF
        }

		public enum TrocaQuente
		{ 
            /// <summary>
            /// Code 2 has no member, so a stored 2 casts to an unnamed value.
            /// </summary>
            tqSemTrocaQuente = 0,
            tqTrocaQuenteComConsistencia = 1,
            tqTrocaQuenteSemConsistencia = 3,
            tqIndefinido = 0xFF
        }

		
		
		public enum TempoExcecE018
		{ 
            /// <summary>
            /// Codes 0 to 7 run from the longest time to the shortest, the reverse of
            /// TempoMaximoExecucao.
            /// </summary>
            te50ms = 0,     
            te25ms = 1,                  
            te10ms = 2,                 
            te5ms = 3,              
            te3ms125 = 4,           
            te2ms5 = 5,               
            te1ms125 = 6,                
            te0ms625 = 7,
            teIndefinido = 0xFF
        }

		public enum SelecaoSincronismo
		{
			/// <summary>
			/// Codes 3 and 4 have no member.
			/// </summary>
			ssSemSincronismo = 0,
			ssRecebeSincronismo = 1,
			ssGeraSincronismo = 2,
			ssSincronismoNMEA = 5,
			ssIndefinido = 0xFF
		}

		//Quantidade de bytes reservados
		private static readonly byte NUM_BYTES_RESERVADOS = 19;
		//
		// Atributos privados == attributes
		//
		private TempoMaximoExecucao m_tmeTempoExcecucao;
		private TrocaQuente m_tqTrocaQuente;
		private TempoExcecE018 m_teTempoE018;
		private byte m_byTempoAtrasoModulo;
		private SelecaoSincronismo m_ssSincronismo;	

		//
		//	Declaracoes de metodos == methods headers
		//		

		//construtor e destrutor
		public KRegistroGeral()
		{
			// Defaults are the longest execution time, no hot swap, a 50 ms E018 time, no delay
			// and no synchronisation.
			m_tmeTempoExcecucao = TempoMaximoExecucao.tme800ms;
			m_tqTrocaQuente = TrocaQuente.tqSemTrocaQuente;
			m_teTempoE018 = TempoExcecE018.te50ms;
			m_byTempoAtrasoModulo = 0;
			m_ssSincronismo = SelecaoSincronismo.ssSemSincronismo;	
		}		

		//redefinicao de metodos virtuais de KRegistro
		public override void VerificarRegistro(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista)
		{	
			//não faz nada nesse momento
			return;
		}
		public override void ReferenciaCruzada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
		{
			//não faz nada nesse momento
			return;
		}
		public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes) 
		{
			//não faz nada nesse momento
			return;
		}
		
		public override KRegistro.IDRegistrosModC GetIDRegistro()
		{
			return KRegistro.IDRegistrosModC.idRegGerais;
		}
		
		//redefinicao de metodos de KRegistro
		protected override int DesmontaRegistro(ref byte[] pby, int iPos)
		{	
			// Stored bytes are cast straight to the enums without checks, so a code with no member
			// still loads and is later shown through the name methods' default text.
			m_tmeTempoExcecucao = (TempoMaximoExecucao) pby[iPos++];
			m_tqTrocaQuente = (TrocaQuente) pby[iPos++];
			m_teTempoE018 = (TempoExcecE018) pby[iPos++];
			m_byTempoAtrasoModulo = pby[iPos++];
			m_ssSincronismo = (SelecaoSincronismo) pby[iPos++];

			//reservado			
			for(int iBytesReservaods = 0; iBytesReservaods < NUM_BYTES_RESERVADOS; iBytesReservaods++)
				iPos++;				
			
			// Returns the position 24 bytes past the start.
			return iPos;
		}
		protected override int MontaRegistro(ref byte[] pby, int iPos)
		{
			//coloca os dados
			pby[iPos++] = (byte) m_tmeTempoExcecucao;
			pby[iPos++] = (byte) m_tqTrocaQuente;
			pby[iPos++] = (byte) m_teTempoE018;
			pby[iPos++] = m_byTempoAtrasoModulo;
			pby[iPos++] = (byte) m_ssSincronismo;
		
			//reservado
			for(int iBytesReservaods = 0; iBytesReservaods < NUM_BYTES_RESERVADOS; iBytesReservaods++)
				pby[iPos++] = 0;
			
			return iPos;
		}

		public override KRegistro Clone()
		{
			// A memberwise copy is complete here, because every field is an enum or a byte.
			KRegistroGeral reg = (KRegistroGeral) this.MemberwiseClone();
			
			return reg;
		}

		/*********************************
					Toda a lógica 
		*********************************/	

        /// <summary>
        /// Retorna o tempo de execução E018
        /// </summary>
        /// <param name="tempoExcecE018">TempoExcecE018</param>
        /// <returns>Tempo de Execução e018</returns>
		public static string GetNomeTempoExcecE018(TempoExcecE018 tempoExcecE018)
		{
			// teIndefinido gets string-table text, while a code with no member gets the fixed text
			// in the default branch.
			switch(tempoExcecE018)
			{
				case TempoExcecE018.te0ms625:
					return "0,625 ms";
				case TempoExcecE018.te1ms125:
					return "1,125 ms";
				case TempoExcecE018.te2ms5:
					return "2,5 ms";
				case TempoExcecE018.te3ms125:
					return "3,125 ms";
				case TempoExcecE018.te5ms:
					return "5 ms";
				case TempoExcecE018.te10ms:
					return "10 ms";
				case TempoExcecE018.te25ms:
					return "25 ms";
				case TempoExcecE018.te50ms:
					return "50 ms";
				case TempoExcecE018.teIndefinido:
					return KStringTable.GetInstance().GetString("IDS_SEM_E018");
				default:
					return "TEMPO EXECUCAO E018 INDEFINIDO";
			}
		}

        /// <summary>
        /// Retorna o tempo Máximo de execução.
        /// </summary>
        /// <param name="tempoMaximoExecucao">TempoMaximoExecucao</param>
        /// <returns>Tempo de execução</returns>
		public static string GetNomeTempoMaximoExecucao(TempoMaximoExecucao tempoMaximoExecucao)
		{
			// tmeIndefinido shows as an empty string; a code with no member gets the fixed text in
			// the default branch.
			switch(tempoMaximoExecucao)
			{
				case TempoMaximoExecucao.tme100ms:
					return "100 ms";
				case TempoMaximoExecucao.tme200ms:
					return "200 ms";
				case TempoMaximoExecucao.tme300ms:
					return "300 ms";
				case TempoMaximoExecucao.tme400ms:
					return "400 ms";
				case TempoMaximoExecucao.tme500ms:
					return "500 ms";
				case TempoMaximoExecucao.tme600ms:
					return "600 ms";
				case TempoMaximoExecucao.tme700ms:
					return "700 ms";
				case TempoMaximoExecucao.tme800ms:
					return "800 ms";
				case TempoMaximoExecucao.tmeIndefinido:
					return "";
				default:
					return "TEMPO MAXIMO EXECUCAO INDEFINIDO";
			}
		}		
		
		/// <summary>
        /// Obtém Tempo Máximo de Execucao.
        /// </summary>		
		public TempoMaximoExecucao GetTempoMaximoExecucao()
		{
			return m_tmeTempoExcecucao;
		}

        /// <summary>
        /// Obtém a troca quente.
        /// </summary>
        /// <returns>Troca Quente</returns>
		public TrocaQuente GetTrocaQuente()
		{
			return m_tqTrocaQuente;
		}

        /// <summary>
        /// Obtém o tempo máximo de execução E018.
        /// </summary>
        /// <returns>Tempo E018</returns>
		public TempoExcecE018 GetTempoE018()
		{
			return m_teTempoE018;
		}        

		/// <summary>
        /// Obtém o tempo de atraso para ligar módulo.
        /// </summary>
        /// <returns>Tempo Atraso</returns>
		public byte GetTempoAtrasoModulo()
		{
			return m_byTempoAtrasoModulo;
		}        

		/// <summary>
        /// Obtém a seleção de sincronismo.
        /// </summary>
        /// <returns>Selecao Sincronismo</returns>
		public SelecaoSincronismo GetSelecaoSincronismo()
		{
			return m_ssSincronismo;
		}        

		/// <summary>
        /// Ajusta o tempo máximo de execução.
        /// </summary>
        /// <param name="tempo">Tempo Máximo de Execução</param>
		public void SetTempoMaximoExecucao(TempoMaximoExecucao tempo)
		{ 
			m_tmeTempoExcecucao = tempo;
		}

		/// <summary>
        /// Ajusta a troca quente.
        /// </summary>
        /// <param name="troca">Troca Quente</param>
		public void SetTrocaQuente(TrocaQuente troca)
		{ 
			m_tqTrocaQuente = troca;
		}

		/// <summary>
        /// Ajusta o tempo E018
        /// </summary>        
		public void SetTempoE018(TempoExcecE018 tempo)
		{ 
			m_teTempoE018 = tempo;
		}        

		/// <summary>
        /// Ajusta o Tempo de Atraso do Módulo
        /// </summary>
        /// <param name="byTempo">Tempo</param>
		public void GetTempoAtrasoModulo(byte byTempo)
		{ 
			// Stores the delay byte exactly as given, with no range check.
			m_byTempoAtrasoModulo = byTempo;
		}

		/// <summary>
        /// Ajusta a seleção de sincronismo
        /// </summary>
        /// <param name="sinc">Selecao Sincronismo</param>
		public void SetSelecaoSincronismo(SelecaoSincronismo sinc)
		{ 
			m_ssSincronismo = sinc;
		}				
	}	
}
