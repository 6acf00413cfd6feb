/*
 * Reads and writes a fixed 50-byte relation layout in which the module identifier and three
 * operand ranges sit at fixed offsets. Each range is stored as a size byte followed by a 3-byte
 * initial operand. desmontarEspecializado decodes the ranges and atualizaVetorConfiguracao encodes
 * them again. Bus position and absolute relation number live in bytes 1 and 0 of the
 * configuration. Consistency rules come from the skin lines IB/IW, QB/QW and Diagnóstico.
 */
using Drabevex;
using System.Collections.Specialized;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Barramento
{
	public class KRelacaoBarrGrano : KRelacaoBarrSkin
	{
		public enum TipoPorta
		{
			tpIndefinido=0,
			tpEntrada=1,
			tpSaida=2,
			/// <summary>
			/// Equals tpEntrada | tpSaida (1 | 2).
			/// </summary>
			tpEntradaSaidaMisto=3,
			tpSaidaDiagnosticoMisto=6
		}
		private static readonly byte TAMANHO_RELACAO=50;
		private static readonly byte POSICAO_POS_BARRAMENTO=1;
		public static readonly byte POSICAO_ID_MODULO=4;
		private static readonly byte POSICAO_FAIXA_OPER_ENTRADA=0x08;
		private static readonly byte POSICAO_FAIXA_OPER_SAIDA=0x0C;
		private static readonly byte POSICAO_FAIXA_OPER_DIAGNOSTICO=0x11;
		private static readonly byte POSICAO_NUM_RELACAO_ABSOLUTA=0;
		private static readonly int POSICAO_MAXIMA_BARRAMENTO=8;
		private static readonly string ENTRADA_DIGITAL="IB";
		private static readonly string ENTRADA_ANALOGICA="IW";
		private static readonly string SAIDA_DIGITAL="QB";
		private static readonly string SAIDA_ANALOGICA="QW";
		private static readonly string DIAGNOSTICO="Diagnóstico"; 

		private byte m_byID;
		public KRelacaoBarrGrano():base()
		{
			m_byID=0;
		}

		#region Métodos Sobrescritos Da Classe Base
		#region Métodos Herdados Da Classe KRelacaoBarrSkin
		protected override StringCollection getStringLinhaEntrada()
		{	
			StringCollection lstLinhas = new StringCollection();
			lstLinhas.Add(ENTRADA_DIGITAL);
			lstLinhas.Add(ENTRADA_ANALOGICA);
			return lstLinhas;
		}

		protected override StringCollection getStringLinhaSaida()
		{
			StringCollection lstLinhas = new StringCollection();
			lstLinhas.Add(SAIDA_DIGITAL);
			lstLinhas.Add(SAIDA_ANALOGICA);
			return lstLinhas;
		}
		protected override StringCollection getStringLinhaDiagnostico()
		{
			StringCollection lstLinhas = new StringCollection();
			lstLinhas.Add(DIAGNOSTICO);
			return lstLinhas;
		}
		#endregion
		/// <summary>
		/// Offsets are relative to iPos: the input size is at 0x08 with its operand at 0x09 to
		/// 0x0B, the output size at 0x0C with its operand at 0x0D to 0x0F, and the diagnostic size
		/// at 0x11 with its operand at 0x12 to 0x14. Returns 0 as soon as a range rejects its size;
		/// otherwise returns the position just past this 50-byte relation.
		/// </summary>
		protected override int desmontarEspecializado(ref byte[] pby, int iPos)
		{		
			m_byID = pby[iPos+ POSICAO_ID_MODULO];
						
				
				KDrabevex oper=new KDrabevex();
				if(m_fopbEntrada.SetTamanho(pby[iPos  +POSICAO_FAIXA_OPER_ENTRADA]) == false)
					return 0;
				oper.Desmonta3b(ref pby, iPos+POSICAO_FAIXA_OPER_ENTRADA+1);
				m_fopbEntrada.SetDrabevexInicial(oper);

				if(m_fopbSaida.SetTamanho(pby[iPos+  POSICAO_FAIXA_OPER_SAIDA ]) == false)
					return 0;
				oper.Desmonta3b(ref pby, iPos+POSICAO_FAIXA_OPER_SAIDA+1);
				m_fopbSaida.SetDrabevexInicial(oper);

				if(m_fopbDiagnostico.SetTamanho(pby[iPos+ POSICAO_FAIXA_OPER_DIAGNOSTICO ]) == false)
					return 0;
				oper.Desmonta3b(ref pby, iPos+ POSICAO_FAIXA_OPER_DIAGNOSTICO+1);
				m_fopbDiagnostico.SetDrabevexInicial(oper);

			return iPos+TAMANHO_RELACAO;		
		}

		/// <summary>
		/// The identifier is the single byte read at offset 4 while decoding; it stays 0 before
		/// that.
		/// </summary>
		public override ushort GetIDModulo()
		{	
			return m_byID;
		}

		public override ushort GetQtdBytesPorRelacao()
		{
			return TAMANHO_RELACAO;
		}

		public override bool SetPosicaoBarramento(int iPosicao)
		{
			// Only values above 8 are rejected.
			if(iPosicao > POSICAO_MAXIMA_BARRAMENTO)
				return false;		
			m_pbyConfiguracoes[POSICAO_POS_BARRAMENTO] = (byte)iPosicao;
			return true;
		}
		public override int GetPosicaoBarramento()
		{
			return m_pbyConfiguracoes[POSICAO_POS_BARRAMENTO];		
		}
		/// <summary>
		/// Writes byte 0 of the configuration directly; atualizaVetorConfiguracao never touches
		/// that byte.
		/// </summary>
		internal void setNumeroAbsolutoRelacao(byte byNum)
		{
			m_pbyConfiguracoes[POSICAO_NUM_RELACAO_ABSOLUTA]  = byNum;
		}

		/// <summary>
		/// Uses the same offsets that desmontarEspecializado reads, counted here from the start of
		/// m_pbyConfiguracoes instead of from iPos.
		/// </summary>
		protected override void atualizaVetorConfiguracao()
		{
			//Montagem do operador de entrada
			m_pbyConfiguracoes[POSICAO_FAIXA_OPER_ENTRADA ] = (byte)m_fopbEntrada.GetTamanho();
			m_fopbEntrada.GetDrabevexInicial().Monta3b( ref m_pbyConfiguracoes , POSICAO_FAIXA_OPER_ENTRADA+1);
				
			//Montagem do operador de saída
			m_pbyConfiguracoes[POSICAO_FAIXA_OPER_SAIDA] = (byte)m_fopbSaida.GetTamanho();
			m_fopbSaida.GetDrabevexInicial().Monta3b( ref m_pbyConfiguracoes , POSICAO_FAIXA_OPER_SAIDA+1);
				
			//Montagem do operador de diagnóstico
			m_pbyConfiguracoes[POSICAO_FAIXA_OPER_DIAGNOSTICO] = (byte)m_fopbDiagnostico.GetTamanho();
			m_fopbDiagnostico.GetDrabevexInicial().Monta3b( ref m_pbyConfiguracoes , POSICAO_FAIXA_OPER_DIAGNOSTICO+1);
		}
		/// <summary>
		/// MemberwiseClone copies fields shallowly, so the three operand ranges are replaced by
		/// their own clones. Other reference fields, such as the configuration array, still point
		/// to the original's objects.
		/// </summary>
		public override KRelacaoBarramento Clone()
		{
			KRelacaoBarrGrano relacao = (KRelacaoBarrGrano)this.MemberwiseClone();
			relacao.m_fopbDiagnostico =(KFaixaDrabevexPorByte)m_fopbDiagnostico.Clone();
			relacao.m_fopbEntrada =(KFaixaDrabevexPorByte)m_fopbEntrada.Clone();
			relacao.m_fopbSaida =(KFaixaDrabevexPorByte)m_fopbSaida.Clone();			
			return relacao;
		}

		#endregion



	
	}
}
