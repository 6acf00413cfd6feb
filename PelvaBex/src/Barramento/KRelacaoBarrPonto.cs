/*
 * Reads and writes a sequential 32-byte relation for point-bus modules, keeping every field in
 * members and rebuilding the whole configuration vector from them. Decoding and encoding walk the
 * same layout: position, a two-byte identifier, type, three ranges of size plus 3-byte operand,
 * ten parameter bytes, relation number, offset and four reserved bytes. Operand validation uses
 * syntax rules fetched by module name and relation number, and each accepted initial operand
 * triggers a rebuild. Bits 0 and 1 of the module type decide which ranges appear as
 * cross-references.
 */
using System;
using Drabevex;
using PelvaBex.Registro.ModuloC;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Barramento
{
	public class KRelacaoBarrPonto : KRelacaoBarramento
	{
		#region Constantes

		private static readonly byte NUM_BYTES_RESERVA = 4;
		/// <summary>
		/// Matches the decoded layout: 1 + 2 + 1 + 3 × (1 + 3) + 10 + 1 + 1 + 4 = 32 bytes.
		/// </summary>
		private static readonly byte TAMANHO_RELACAO = 32;
		private static readonly byte MAX_BYTES_PARAM = 10;
		private static readonly byte POSICAO_MAX = 40;
		private static readonly byte POSICAO_MIN = 0;

		#endregion

		public KRelacaoBarrPonto()
		{
			m_byRelacaoModulo = 0;
			m_byPosBarramento = 0;
			m_byOffSet = 0;
			m_wIdModulo = 0;
			m_wTipoModulo = 0;
			for(int i = 0 ;i < m_byAParam.Length;i++)
				m_byAParam[i] = 0;
		}

		#region Métodos

		protected override int desmontarEspecializado(ref byte[] pby, int iPos)
		{		
			m_byPosBarramento = pby[iPos++];
			// The identifier is stored as two decimal parts, hundreds then units: bytes 12 and 34
			// give 1234.
			m_wIdModulo = (ushort)(pby[iPos]*100 + pby[iPos+1]);
			iPos += 2;
			m_wTipoModulo = pby[iPos++];
			KDrabevex kDrabevex = new KDrabevex();
			m_fopbEntrada.SetTamanho(pby[iPos++]);
			// The position returned by Desmonta3b becomes the next read position.
			iPos = kDrabevex.Desmonta3b( ref pby, iPos);
			m_fopbEntrada.SetDrabevexInicial(kDrabevex);

			m_fopbSaida.SetTamanho(pby[iPos++]);   
			iPos = kDrabevex.Desmonta3b( ref pby, iPos);
			m_fopbSaida.SetDrabevexInicial(kDrabevex);


			m_fopbDiagnostico.SetTamanho(pby[iPos++]);
			iPos = kDrabevex.Desmonta3b( ref pby, iPos);
			m_fopbDiagnostico.SetDrabevexInicial(kDrabevex);

			for(int i = 0; i < MAX_BYTES_PARAM ;i ++)
				m_byAParam[i] = pby[iPos++];
			
			m_byRelacaoModulo = pby[iPos++];
			m_byOffSet = pby[iPos++];
			// The reserved bytes are skipped, so the returned position is iPos + 32.
			iPos += NUM_BYTES_RESERVA;
			return iPos;
		}

		public override ushort GetIDModulo()
		{	
			return m_wIdModulo;
		}

		public override ushort GetQtdBytesPorRelacao()
		{
			return TAMANHO_RELACAO;
		}

		public override void ReferenciaCruzada(KXRefLista xrefLista)
		{
			KXRefUnitModC unit = new KXRefUnitModC();
			unit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcBarramento);
			unit.TipoOcorrencia=PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
			string strPosicao;
			string strObs ;
			// Bit 0 of the module type adds an input entry with write access, bit 1 adds an output
			// entry with read access, and a non-zero diagnostic size adds a diagnostic entry. A
			// type of 3 therefore lists both input and output.
			if(IsDrabevexEntrada() == true)
			{
				strPosicao = KStringTable.GetInstance().GetString("IDS_ENTRADA");
				strObs =  KStringTable.GetInstance().GetString("IDS_XREF_BARRAMENTO_POSICAO_RELACAO");
				strObs = String.Format(strObs, GetNomeModulo() , m_byPosBarramento, m_byRelacaoModulo ,strPosicao);
				unit.SetObservacao(strObs);
				unit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
				unit.SetFaixaDrabevex(m_fopbEntrada);
				xrefLista.Add(unit);				
			}
			if(IsDrabevexSaida())
			{
				strPosicao = KStringTable.GetInstance().GetString("IDS_SAIDA");
				strObs =  KStringTable.GetInstance().GetString("IDS_XREF_BARRAMENTO_POSICAO_RELACAO");
				strObs = String.Format(strObs, GetNomeModulo() ,m_byPosBarramento,m_byRelacaoModulo ,strPosicao);
				unit.SetObservacao(strObs);
				unit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
				unit.SetFaixaDrabevex(m_fopbSaida);
				xrefLista.Add(unit);				
			}
			if(m_fopbDiagnostico.GetTamanho() > 0)
			{
				strPosicao = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO");
				strObs =  KStringTable.GetInstance().GetString("IDS_XREF_BARRAMENTO_POSICAO_RELACAO");
				strObs = String.Format(strObs, GetNomeModulo() , m_byPosBarramento,m_byRelacaoModulo ,strPosicao);
				unit.SetObservacao(strObs);
				unit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
				unit.SetFaixaDrabevex(m_fopbDiagnostico);
				xrefLista.Add(unit);							
			}
		}

		/// <summary>
		/// Substitutes directly in the held ranges; the configuration vector is not rebuilt here.
		/// </summary>
		public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
		{
			m_fopbEntrada.Substituir(opcoes);
			m_fopbSaida.Substituir( opcoes);
			m_fopbDiagnostico.Substituir(opcoes);			
		}


		/// <summary>
		/// Accepts positions 0 to 40 inclusive.
		/// </summary>
		public override bool SetPosicaoBarramento(int iPosicao)
		{
			if(iPosicao> POSICAO_MAX)
				return false;			
			if(iPosicao < POSICAO_MIN)
				return false;			
			m_byPosBarramento=(byte)iPosicao;
			return true;
		}
		public override int GetPosicaoBarramento()
		{
			return (int)m_byPosBarramento;		
		}

		protected override void atualizaVetorConfiguracao()
		{
			int iPos=0;
			m_pbyConfiguracoes[iPos++] = m_byPosBarramento;
			
			// Splits the identifier back into hundreds and units, so 1234 becomes 12 and 34. Only
			// the low byte of the module type is written.
			m_pbyConfiguracoes[iPos++] =(byte)(m_wIdModulo /100);
			m_pbyConfiguracoes[iPos++] =(byte)(m_wIdModulo %100);
			m_pbyConfiguracoes[iPos++] = (byte)(m_wTipoModulo & 0xFF);
			m_pbyConfiguracoes[iPos++] =(byte)GetFaixaOperEntrada().GetTamanho();			
			iPos = m_fopbEntrada.GetDrabevexInicial().Monta3b( ref m_pbyConfiguracoes , iPos);

			m_pbyConfiguracoes[iPos++] = (byte)GetFaixaOperSaida().GetTamanho();			
			iPos = m_fopbSaida.GetDrabevexInicial().Monta3b( ref m_pbyConfiguracoes , iPos);

			m_pbyConfiguracoes[iPos++] =(byte) GetFaixaOperDiagnostico().GetTamanho();			
			iPos = m_fopbDiagnostico.GetDrabevexInicial().Monta3b( ref m_pbyConfiguracoes , iPos);

			for(int i = 0; i < MAX_BYTES_PARAM ;i ++)
				m_pbyConfiguracoes[iPos++] = m_byAParam[i];
			
			m_pbyConfiguracoes[iPos++] = m_byRelacaoModulo;
			m_pbyConfiguracoes[iPos++] = m_byOffSet;

			// The reserved bytes are always written as zero.
			for(int i = 0; i < NUM_BYTES_RESERVA ;i ++)
				m_pbyConfiguracoes[iPos++] = 0;
		}
		/// <summary>
		/// Only the three ranges are cloned; m_byAParam and the other reference fields stay shared
		/// with the original through MemberwiseClone.
		/// </summary>
		public override KRelacaoBarramento Clone()
		{
			KRelacaoBarrPonto relacao = (KRelacaoBarrPonto)this.MemberwiseClone();
			relacao.m_fopbDiagnostico =(KFaixaDrabevexPorByte)m_fopbDiagnostico.Clone();
			relacao.m_fopbEntrada =(KFaixaDrabevexPorByte)m_fopbEntrada.Clone();
			relacao.m_fopbSaida =(KFaixaDrabevexPorByte)m_fopbSaida.Clone();			
			return relacao;
		}
		#endregion

		#region Métodos IRelacaoBarramento Members

		byte m_byRelacaoModulo;
		byte m_byPosBarramento;		
		byte m_byOffSet;
		ushort m_wIdModulo;
		ushort m_wTipoModulo;
		byte[] m_byAParam = new byte[MAX_BYTES_PARAM];
		/// <summary>
		/// Validates against the module's syntax rules, stores a clone of the operand and rebuilds
		/// the configuration vector so the bytes match at once.
		/// </summary>
		public override bool SetOperInicialEntrada(KDrabevex oper)
		{
			if(GetConsistenciaOperIO().ConsisteDrabevex(oper) == false)
				return false;
			m_fopbEntrada.SetDrabevexInicial(oper.Clone());
			atualizaVetorConfiguracao();
			return true;
		}

		public override bool SetOperInicialSaida(KDrabevex oper)
		{
			if(GetConsistenciaOperIO().ConsisteDrabevex(oper) == false)
				return false;
			m_fopbSaida.SetDrabevexInicial(oper.Clone());
			atualizaVetorConfiguracao();
			return true;
		}

		public override bool SetOperInicialDiagnostico(KDrabevex oper)
		{
			if(GetConsistenciaOperDiagnostico().ConsisteDrabevex(oper) == false)
				return false;
			m_fopbDiagnostico.SetDrabevexInicial(oper.Clone());
			atualizaVetorConfiguracao();
			return true;
		}

		public override byte GetNumeroRelacao()
		{
			return m_byRelacaoModulo;
		}

		public bool IsDigital()
		{
			// Asks the descriptor manager whether the module, looked up by its generated name, is
			// digital.
			KSlotEscravoGBL.TipoAnaDig t = KGerenteDescriPto.GetInstance().GetAnaDigModulo(GetNomeModulo());
			return (t == KSlotEscravoGBL.TipoAnaDig.digital? true: false);
		}
		public bool IsDrabevexEntrada()
		{
			if((m_wTipoModulo & 0x1) !=0)
				return true;
			return false;
		}
		public bool IsDrabevexSaida()
		{
			if((m_wTipoModulo &0x2) != 0)
				return true;
			return false;
		}
		/// <summary>
		/// Diagnostic operands are checked against a rule set built from the single operand string
		/// %M0.
		/// </summary>
		public KConsisteDrabevex GetConsistenciaOperDiagnostico()
		{
			KConsisteDrabevex cons =  new KConsisteDrabevex();
			cons.AddstrDrabevex("%M0");
			return cons;
		}
		public KConsisteDrabevex GetConsistenciaOperIO()
		{
			KConsisteDrabevex cons=null;
				
			// The rules are looked up by module name and relation number.
			cons = KGerenteGBL.GetInstance().GetSintaxe( GetNomeModulo() , GetNumeroRelacao());

			return cons;
		}

		public override string GetNomeModulo()
		{
			// Pads the identifier to four digits, so 37 gives PO0037.
			string strNomeModulo = string.Format( "PO{0:0000}",GetIDModulo());
			return strNomeModulo;
		}

		#endregion


		internal void setOffSet(byte byOffSet)
		{
			m_byOffSet = byOffSet;
		}
		internal void setIDModulo(ushort wIdModulo)
		{
			m_wIdModulo = wIdModulo;
		}
		internal void setTipoModulo(ushort wTipoModulo)
		{
			m_wTipoModulo = wTipoModulo;
		}
		internal void setNumeroRelacao(byte byRelacaoModulo)
		{
			m_byRelacaoModulo = byRelacaoModulo;
		}
		internal void setParametro(byte byNum, byte byValor)
		{
			// Indexes 10 and above are ignored.
			if(byNum >= MAX_BYTES_PARAM)
				return ;
			m_byAParam[byNum] = byValor;
		}
		/// <summary>
		/// Returns the internal array itself, so a caller that changes it changes this relation's
		/// parameters.
		/// </summary>
		internal byte[] getParametros()
		{
			return m_byAParam;
		}

	}
}
