/*
 * Binds a bus relation to a skin screen whose lines describe operand fields inside the relation's
 * configuration bytes. Calling setTela with a screen enables the rest of the class. The three
 * consistency getters look up the first existing line named by the subclass's candidate list, and
 * the SetOperInicial methods validate against that line before storing an initial operand.
 * Cross-referencing and substitution walk every operand line of the screen. Without a screen,
 * every screen-based method returns early or yields an empty consistency object.
 */
using System.Text;
using System.Collections.Specialized;
using PelvaBex.Util;
using PelvaBex.ReferenciaCruzada;
using Skin;
using Skin.Formas;
using Drabevex;

namespace PelvaBex.Barramento
{
	public abstract class KRelacaoBarrSkin: KRelacaoBarramento
	{
		/// <summary>
		/// Null until setTela is called; the screen-based methods check for null before using it.
		/// </summary>
		protected CSkinTela m_skinTela;
		/// <summary>
		/// Subclasses return the screen line names to try, in order, when looking up the input
		/// range's consistency rules; the output and diagnostic lists below work the same way.
		/// </summary>
		protected abstract StringCollection getStringLinhaEntrada();
		protected abstract StringCollection getStringLinhaSaida();
		protected abstract StringCollection getStringLinhaDiagnostico();

		public KRelacaoBarrSkin():base()
		{
			m_byNumRelacaoModulo = 0;
			m_skinTela = null;
		}
		protected byte m_byNumRelacaoModulo;

		protected string m_strNomeModulo;
		#region IRelacaoBarramento Members


		/// <summary>
		/// Rejects the operand when the input line's consistency check fails. With no screen or no
		/// matching line, the check uses a freshly constructed KConsisteDrabevex. The configuration
		/// bytes are not rebuilt here.
		/// </summary>
		public override bool SetOperInicialEntrada(KDrabevex oper)
		{
			if(GetConsistenciaFaixaEntrada() .ConsisteDrabevex(oper) == false)
				return false;
			m_fopbEntrada.SetDrabevexInicial(oper);
			return true;
		}

		public override bool SetOperInicialSaida(KDrabevex oper)
		{
			if(GetConsistenciaFaixaSaida().ConsisteDrabevex(oper) == false)
				return false;
			m_fopbSaida.SetDrabevexInicial (oper);
			return true;
		}

		public override bool SetOperInicialDiagnostico(KDrabevex oper)
		{
			if(GetConsistenciaFaixaDiagnostico() .ConsisteDrabevex(oper) == false)
				return false;
			m_fopbDiagnostico.SetDrabevexInicial(oper);
			return true;
		}

		public override void ReferenciaCruzada(KXRefLista xrefLista)
		{
			if(m_skinTela == null)
				return ;
			KXRefUnitModC unit = new KXRefUnitModC();
			unit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcBarramento);
			unit.TipoOcorrencia=PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
			string strCaption;
			string strObs;
			string strValor;
			CSkinDrabevex skinOper=null;
			// Each line whose form is an operand field yields one entry, always with write access.
			// The observation text is formatted with the module name, bus position, relation
			// number and the line's caption.
			for(int i = 0;i < m_skinTela.GetQtdLinhas();i++)
			{
				skinOper=m_skinTela.GetLinha(i).GetForma()as CSkinDrabevex;
				if(skinOper == null)
					continue;
				strCaption = m_skinTela.GetLinha(i).GetCaption();
				strObs = KStringTable.GetInstance().GetString("IDS_XREF_BARRAMENTO_POSICAO_RELACAO");
				strObs= string.Format( strObs,GetNomeModulo(), GetPosicaoBarramento(),GetNumeroRelacao(), strCaption);
				unit.SetObservacao(strObs);
				m_skinTela.GetLinha(i).GetStringValorConfigurado(m_pbyConfiguracoes ,out strValor);
				unit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
				unit.SetFaixaDrabevex(skinOper.GetFaixaDrabevex());
				xrefLista.Add(unit);
			}				
		}

		public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
		{
			if(m_skinTela == null)
				return ;
			CSkinDrabevex skinOper=null;
			KFaixaDrabevex faixa=null;
			string strValor;
			for(int i = 0;i < m_skinTela.GetQtdLinhas() ;i++)
			{
				skinOper=m_skinTela.GetLinha(i).GetForma()as CSkinDrabevex;
				if(skinOper == null)
					continue;
				// Only byte- and word-oriented fields are substituted; any other orientation skips
				// the line.
				switch(skinOper.GetOrientacao())
				{
					case CSkinDrabevex.Orientacao.orByte:						
						faixa=new KFaixaDrabevexPorByte();
						break;
					case CSkinDrabevex.Orientacao.orOper:						
						faixa=new KFaixaDrabevex();;
						break;
					default:
						continue;
				}
				m_skinTela.GetLinha(i).GetStringValorConfigurado(m_pbyConfiguracoes ,out strValor);
				// The range that gets substituted is the form's own, replacing the object chosen
				// by the switch.
				faixa = skinOper.GetFaixaDrabevex();
				faixa.Substituir(opcoes);
				byte[] byAValorOper = new byte[4];
				ulong ulValorOri=0;
		
				// Packs the first three bytes of the 4-byte encoding into one value, with byte 0
				// most significant: bytes 0x01, 0x02, 0x03, 0x04 give 0x010203, and byte 3 is
				// dropped. That value is then written back into the configuration bytes.
				faixa.GetDrabevexInicial().Monta4b(ref byAValorOper,0);
				ulValorOri = 0;
				ulValorOri+= byAValorOper[2];
				ulValorOri+=(ulong)(byAValorOper[1]<<8);
				ulValorOri+=(ulong)(byAValorOper[0]<<16);
				m_skinTela.GetLinha(i).SetValorConfigurado(m_pbyConfiguracoes ,ulValorOri);
			}			
		}
		
		public KConsisteDrabevex GetConsistenciaFaixaEntrada()
		{
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			if(m_skinTela == null)
				return consisteDrabevex;
			StringCollection strCol = getStringLinhaEntrada();
			CSkinLinha linha=null;
			// The first candidate name that exists on the screen wins; later names are not
			// examined.
			foreach(string strNomeLinha in strCol)
			{
				linha = m_skinTela.GetLinha(strNomeLinha);
				if(linha != null)
					break;
			}
			if(linha == null)
				return consisteDrabevex;
			return ((CSkinDrabevex)linha.GetForma()).GetConsistencia();
		}
		public KConsisteDrabevex GetConsistenciaFaixaSaida()
		{
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			if(m_skinTela == null)
				return consisteDrabevex;
			StringCollection strCol = getStringLinhaSaida();
			CSkinLinha linha=null;
			foreach(string strNomeLinha in strCol)
			{
				linha = m_skinTela.GetLinha(strNomeLinha);
				if(linha != null)
					break;
			}
			if(linha == null)
				return consisteDrabevex;
			return ((CSkinDrabevex)linha.GetForma()).GetConsistencia();
		}
		public KConsisteDrabevex GetConsistenciaFaixaDiagnostico()
		{
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			if(m_skinTela == null)
				return consisteDrabevex;
			StringCollection strCol = getStringLinhaDiagnostico();
			CSkinLinha linha=null;
			foreach(string strNomeLinha in strCol)
			{
				linha = m_skinTela.GetLinha(strNomeLinha);
				if(linha != null)
					break;
			}
			if(linha == null)
				return consisteDrabevex;
			return ((CSkinDrabevex)linha.GetForma()).GetConsistencia();
		}
		public override string GetNomeModulo()
		{
			return m_strNomeModulo;
		}

		public override byte GetNumeroRelacao()
		{
			return m_byNumRelacaoModulo;
		}

		public void SetNumeroRelacao(byte byNumRelacaoModulo)
		{
			m_byNumRelacaoModulo = byNumRelacaoModulo;
		}
		internal void setTela(CSkinTela skinTela ,string strNomeModulo)
		{
			m_skinTela = skinTela;
			m_strNomeModulo=strNomeModulo;
		}
		/// <summary>
		/// Returns the result of the screen's Clone rather than the held screen.
		/// </summary>
		public CSkinTela GetTela()
		{
			return m_skinTela.Clone();
		}

		#endregion
	}
}
