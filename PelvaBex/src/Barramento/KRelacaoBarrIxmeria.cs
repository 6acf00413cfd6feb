/*
 * Reads and writes a fixed 64-byte relation layout for modules whose identifier sits at offset 3.
 * Each of the three operand ranges takes a size byte followed by a 3-byte initial operand. Bus
 * position and absolute relation number are bytes 1 and 0 of the configuration. Consistency rules
 * come from the skin lines IB/IW, QB/QW and Diagnóstico.
 */
using Drabevex;
using PelvaBex.ReferenciaCruzada;
using System.Collections.Specialized;

namespace PelvaBex.Barramento
{
	public class KRelacaoBarrIxmeria : KRelacaoBarrSkin
	{
		private static readonly byte TAMANHO_RELACAO=64;
		private static readonly byte POSICAO_MAXIMA_BARRAMENTO=3;
		private static readonly byte POSICAO_NUM_RELACAO_ABSOLUTA=0;
		private static readonly byte POSICAO_BARRAMENTO=1;
		public static readonly byte POSICAO_ID_MODULO=3;
		private static readonly byte POSICAO_FAIXA_OPER_ENTRADA=0x06;
		private static readonly byte POSICAO_FAIXA_OPER_SAIDA=0x0C;
		private static readonly byte POSICAO_FAIXA_OPER_DIAGNOSTICO=0x12;

		private static readonly string ENTRADA_DIGITAL="IB";
		private static readonly string ENTRADA_ANALOGICA="IW";
		private static readonly string SAIDA_DIGITAL="QB";
		private static readonly string SAIDA_ANALOGICA="QW";
		private static readonly string DIAGNOSTICO="Diagnóstico"; 
		private byte m_byID;

		/// <summary>
		/// m_byID keeps its default of 0 until a relation is decoded.
		/// </summary>
		public KRelacaoBarrIxmeria()
		{
		}
		#region Métodos Sobrescritos Da Classe Base
		/// <summary>
		/// Input rules come from the IB line if the screen has one, otherwise from IW.
		/// </summary>
		protected override StringCollection getStringLinhaEntrada()
		{
			StringCollection lstLinhas = new StringCollection();
			lstLinhas.Add(ENTRADA_DIGITAL);
			lstLinhas.Add(ENTRADA_ANALOGICA);
			return lstLinhas;
		}

		protected override System.Collections.Specialized.StringCollection getStringLinhaSaida()
		{
			StringCollection lstLinhas = new StringCollection();
			lstLinhas.Add(SAIDA_DIGITAL);
			lstLinhas.Add(SAIDA_ANALOGICA);
			return lstLinhas;
		}
		protected override System.Collections.Specialized.StringCollection getStringLinhaDiagnostico()
		{
			StringCollection lstLinhas = new StringCollection();
			lstLinhas.Add(DIAGNOSTICO);
			return lstLinhas;
		}
		/// <summary>
		/// Offsets are relative to iPos: the input size is at 0x06 with its operand at 0x07 to
		/// 0x09, the output size at 0x0C with its operand at 0x0D to 0x0F, and the diagnostic size
		/// at 0x12 with its operand at 0x13 to 0x15. The results of SetTamanho are not checked, so
		/// this always returns iPos + 64.
		/// </summary>
		protected override int desmontarEspecializado(ref byte[] pby, int iPos)
		{		
			m_byID = pby[iPos+ POSICAO_ID_MODULO];
						
				
			KDrabevex kDrabevex=new KDrabevex();
				
			m_fopbEntrada.SetTamanho(pby[iPos+POSICAO_FAIXA_OPER_ENTRADA]);
			kDrabevex.Desmonta3b( ref pby
				,iPos+POSICAO_FAIXA_OPER_ENTRADA+1);
			m_fopbEntrada.SetDrabevexInicial(kDrabevex);

			m_fopbSaida.SetTamanho(pby[iPos+POSICAO_FAIXA_OPER_SAIDA]);
			kDrabevex.Desmonta3b( ref pby
				,iPos+POSICAO_FAIXA_OPER_SAIDA+1);
			m_fopbSaida.SetDrabevexInicial(kDrabevex);

			m_fopbDiagnostico.SetTamanho(pby[iPos+ POSICAO_FAIXA_OPER_DIAGNOSTICO]);
			kDrabevex.Desmonta3b( ref pby
				, iPos+ POSICAO_FAIXA_OPER_DIAGNOSTICO+1);
			m_fopbDiagnostico.SetDrabevexInicial(kDrabevex);

			return iPos+TAMANHO_RELACAO;		
		}

		public override ushort GetIDModulo()
		{	
			return m_byID;
		}

		public override ushort GetQtdBytesPorRelacao()
		{
			return TAMANHO_RELACAO;
		}

		/// <summary>
		/// Positions above 3 are rejected; no lower bound is checked.
		/// </summary>
		public override bool SetPosicaoBarramento(int iPosicao)
		{
			if(iPosicao > POSICAO_MAXIMA_BARRAMENTO)
				return false;		
			m_pbyConfiguracoes[POSICAO_BARRAMENTO] = (byte)iPosicao;
			return true;
		}
		public override int GetPosicaoBarramento()
		{
			return m_pbyConfiguracoes[POSICAO_BARRAMENTO];		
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
		/// Uses the same offsets as decoding, counted from the start of m_pbyConfiguracoes.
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
		/// The three ranges get their own clones; other reference fields stay shared with the
		/// original through MemberwiseClone.
		/// </summary>
		public override KRelacaoBarramento Clone()
		{
			KRelacaoBarrIxmeria relacao = (KRelacaoBarrIxmeria)this.MemberwiseClone();
			relacao.m_fopbDiagnostico =(KFaixaDrabevexPorByte)m_fopbDiagnostico.Clone();
			relacao.m_fopbEntrada =(KFaixaDrabevexPorByte)m_fopbEntrada.Clone();
			relacao.m_fopbSaida =(KFaixaDrabevexPorByte)m_fopbSaida.Clone();			
			return relacao;
		}

		#endregion






	}
}
