/*
 * Models a hardware module on the controller bus as an ordered list of bus relations that carry
 * its position, ID, name and operand ranges. Getters read the first relation, while positioning,
 * cross-reference, operand substitution and binary encoding go to every relation in list order.
 * Relations are cloned on the way in and on the way out. Skin-based modules build one relation per
 * screen of a device from the skin files. Grano modules append relations for an attached HardFlex
 * device after their own screens.
 */
using System;
using System.Collections;

namespace PelvaBex.Barramento
{
	using Drabevex;
	using ReferenciaCruzada;
	using Projeto_Kernel;
	using Verificador;

	public abstract class KModuloHW
	{
		/// <summary>
		/// Relation numbers stay unique through adicionaRelacao, and index 0 supplies the position,
		/// ID and name that the getters below read.
		/// </summary>
		protected ArrayList m_lstRelacoes = new ArrayList();
		public KModuloHW()
		{}

		/// <summary>
		/// Returns a clone, so changes the caller makes reach the module only through
		/// SetRelacaoBarramento; an index at or past the count gives null.
		/// </summary>
		public KRelacaoBarramento GetRelacaoBarramento(int iRelacao)
		{
			if(iRelacao >= m_lstRelacoes.Count)
				return null;
			return ((KRelacaoBarramento)m_lstRelacoes[iRelacao]).Clone();
		}

		public bool SetRelacaoBarramento(KRelacaoBarramento relacao,int iRelacao)
		{
			if(iRelacao >= m_lstRelacoes.Count)
				return false;
			m_lstRelacoes[iRelacao] = relacao.Clone();
			return true;
		}

		/// <summary>
		/// A duplicate relation number returns false and leaves the list unchanged; otherwise a
		/// clone of the new relation is appended.
		/// </summary>
		internal bool adicionaRelacao(KRelacaoBarramento relacaoNova)
		{
			foreach(KRelacaoBarramento r in m_lstRelacoes)
			{
				if(relacaoNova.GetNumeroRelacao() == r.GetNumeroRelacao())
				{
					return false;
				}
			}
			m_lstRelacoes.Add(relacaoNova.Clone());
			return true;
		}

		public void ReferenciaCruzada(KXRefLista xrefLista)
		{
			foreach(KRelacaoBarramento rel in m_lstRelacoes)
			{
				rel.ReferenciaCruzada(xrefLista);
			}
		}

		public void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
		{
			foreach(KRelacaoBarramento rel in m_lstRelacoes)
			{
				rel.SubstituirDrabevex(opcoes);
			}
		}

		public virtual void VerificarModulo(KListaDeOcorrVerificacao ocorrLista)
		{
		}

		public abstract string GetCaracteristicaTecnica();
		public abstract string GetManual();

		public abstract KModuloHW Clone();

		#region Funções declaradas e Implementadas
		public byte GetQtdRelacoes()
		{
			return (byte)m_lstRelacoes.Count;
		}

		/// <summary>
		/// An empty module reports position 0, the same as a module really placed at position 0.
		/// </summary>
		public int GetPosicaoBarramento()
		{
			if(m_lstRelacoes.Count == 0)
				return 0;
			return ((KRelacaoBarramento)m_lstRelacoes[0]).GetPosicaoBarramento();
		}

		/// <summary>
		/// Stops at the first relation that refuses the position and returns false, and the
		/// relations before it keep the new position.
		/// </summary>
		public bool SetPosicaoBarramento(int iPosicao)
		{
			foreach(KRelacaoBarramento rel in m_lstRelacoes)
			{
				if(!rel.SetPosicaoBarramento(iPosicao))
					return false;
			}
			return true;
		}

		public ushort GetIDModulo()
		{
			return ((KRelacaoBarramento)m_lstRelacoes[0]).GetIDModulo();
		}

		/// <summary>
		/// Adds up the sizes of the input ranges whose final operand is of type TO, so TO ranges of
		/// sizes 2 and 1 plus one range of another type give 3.
		/// </summary>
		public int GetQtdOctetosEntrada()
		{
			int res = 0;
			KDrabevex drabevex = null;
			for(int i = 0 ;  i < GetQtdRelacoes(); i++)
			{
				drabevex = ((KFaixaDrabevex)GetRelacaoBarramento(i).GetFaixaOperEntrada()).GetDrabevexFinal();
				if (drabevex.GetTipo() == KDrabevex.TipoDrabevex.AL_OCT)
				{
					res += ((KFaixaDrabevex)GetRelacaoBarramento(i).GetFaixaOperEntrada()).GetTamanho();
				}
			}
			return res;
		}

		public int GetQtdOctetosSaida()
		{
			int res = 0;
			KDrabevex drabevex = null;
			for(int i = 0 ;  i < GetQtdRelacoes(); i++)
			{
				drabevex = ((KFaixaDrabevex)GetRelacaoBarramento(i).GetFaixaOperSaida()).GetDrabevexFinal();
				if (drabevex.GetTipo() == KDrabevex.TipoDrabevex.AL_OCT)
				{
					res += ((KFaixaDrabevex)GetRelacaoBarramento(i).GetFaixaOperSaida()).GetTamanho();
				}
			}
			return res;
		}

		public virtual string GetNomeModulo()
		{
			return ((KRelacaoBarramento)m_lstRelacoes[0]).GetNomeModulo();
		}

		/// <summary>
		/// Each relation starts where the previous one ended, so the encoding is the relations laid
		/// end to end in list order, and Desmontar must read them in that same order.
		/// </summary>
		public int Montar(ref byte[] pby, int iPos)
		{
			foreach(KRelacaoBarramento rel in m_lstRelacoes)
			{
				iPos = rel.Montar(ref pby, iPos);
			}
			return iPos;
		}

		public int Desmontar(ref byte[] pby, int iPos)
		{
			foreach(KRelacaoBarramento rel in m_lstRelacoes)
			{
				iPos = rel.Desmontar(ref pby, iPos);
			}
			return iPos;
		}
		#endregion
	}

	public class KModuloHWAL3000 : KModuloHW
	{
		public KModuloHWAL3000()
		{
		}
		/// <summary>
		/// Integer division of the position by 16 modules per bus, so position 35 gives bus 2.
		/// </summary>
		public int GetBarramento()
		{
			return GetPosicaoBarramento() / (int)NUM_MODULOS_BARRAMENTO;
		}

		public override string GetCaracteristicaTecnica()
		{
			return "";
		}
		public override string GetManual()
		{
			return "";
		}
		public override KModuloHW Clone()
		{
			KModuloHWAL3000 ret = (KModuloHWAL3000)this.MemberwiseClone();
			// The list is copied so the clone can add or replace relations on its own.
			// ArrayList.Clone is shallow, so the clone and this module share the relation objects.
			ret.m_lstRelacoes = (ArrayList)m_lstRelacoes.Clone();
			return ret;
		}

		private static readonly byte  NUM_MODULOS_BARRAMENTO = 16;
	}

	public abstract class KModuloSkinHW : KModuloHW
	{
		/// <summary>
		/// Stays null with the type-only constructor; while it is null, no relations are built and
		/// the name is empty.
		/// </summary>
		protected Skin.CSkinDispositivo	m_modulo;
		KArquivosSkin.TipoArq m_tipoSkin;
		public KModuloSkinHW(KArquivosSkin.TipoArq tipo)
		{	m_tipoSkin = tipo;	}
		public KModuloSkinHW(KArquivosSkin.TipoArq tipo, ushort wID)
		{	
			m_tipoSkin = tipo;
			m_modulo = KArquivosSkin.GetInstance().GetDispositivo(m_tipoSkin , wID);
			inicializaModulo();
		}
		public KModuloSkinHW(KArquivosSkin.TipoArq tipo, string strNomeModulo)
		{
			m_tipoSkin = tipo;
			m_modulo = KArquivosSkin.GetInstance().GetDispositivo(m_tipoSkin , strNomeModulo);
			inicializaModulo();
		}

		/// <summary>
		/// Builds one relation per screen. The relation's class follows the skin type, it is
		/// decoded from the screen's configuration bytes starting at offset 0, it is numbered with
		/// the screen index, and it gets the screen and the device name. Every other type, HardFlex
		/// included, returns before adding anything.
		/// </summary>
		private void inicializaModulo()
		{
			if(m_modulo != null)
			{
				int numTelas = m_modulo.GetQtdTelas();
				KRelacaoBarrSkin relacao = null;
				for(byte i = 0 ; i < numTelas ; i++)
				{
					switch(this.m_tipoSkin)
					{
						case KArquivosSkin.TipoArq.Grano:
							relacao = new KRelacaoBarrGrano();
							break;
						case KArquivosSkin.TipoArq.Ixmeria:
							relacao = new KRelacaoBarrIxmeria();
							break;
						case KArquivosSkin.TipoArq.HardFlex:
							return;
						default:
							return;
					}
					byte[] dados = m_modulo.GetTela(i).GetBytesConfiguracao();
					relacao.Desmontar(ref dados, 0);
					// The number is set after decoding so that the screen index is the final
					// relation number, and indices 0, 1, 2 and so on keep the numbers unique for
					// adicionaRelacao.
					relacao.SetNumeroRelacao(i);
					relacao.setTela(m_modulo.GetTela(i) , m_modulo.GetNome());
					adicionaRelacao(relacao);
				}
			}
		}

		public override string GetNomeModulo()
		{
			if(m_modulo == null)
				return "";
			return m_modulo.GetNome();
		}
	}

	public class KModuloHWGrano : KModuloSkinHW
	{
		private Skin.CSkinDispositivo m_hardflex;

		#region Construtor e Init
		public KModuloHWGrano()
			:
			base(KArquivosSkin.TipoArq.Grano)
		{
			m_hardflex = null;
		}

		public KModuloHWGrano(ushort wID)
			:
			base(KArquivosSkin.TipoArq.Grano , wID)
		{
			m_hardflex = null;
		}
		public KModuloHWGrano(string strNomeModulo)
			:
			base(KArquivosSkin.TipoArq.Grano , strNomeModulo)
		{
			m_hardflex = null;
		}		
		#endregion

		public override string GetCaracteristicaTecnica()
		{
			return "";
		}
		public override string GetManual()
		{
			return "";
		}
		public override KModuloHW Clone()
		{
			KModuloHWGrano ret = (KModuloHWGrano)this.MemberwiseClone();
			ret.m_lstRelacoes = (ArrayList)m_lstRelacoes.Clone();
			return ret;
		}

		#region Hardflex
		/// <summary>
		/// The answer comes from the CPU code that KTipoCpu derives from the module's name, not
		/// from whether a HardFlex device is attached.
		/// </summary>
		public bool PossuiHardFlex()
		{
			return KTipoCpu.IsPossuiHardflex(KTipoCpu.GetCodigoCpu(GetNomeModulo()));
		}

		/// <summary>
		/// HardFlex relations start right after the module's own screens, so index GetQtdTelas()
		/// holds the first HardFlex relation; with 3 screens it is index 3.
		/// </summary>
		public string GetStringHardFlex()
		{
			if(PossuiHardFlex())
			{
				if(m_modulo == null || m_lstRelacoes.Count <= m_modulo.GetQtdTelas())
					return "";
				return ((KRelacaoBarrGrano)m_lstRelacoes[m_modulo.GetQtdTelas()]).GetNomeModulo();
			}
			return "";
		}

		public byte GetIDHardFlex()
		{
			if(PossuiHardFlex())
			{
				if(m_modulo == null || m_lstRelacoes.Count <= m_modulo.GetQtdTelas())
					return 0;
				return (byte)((KRelacaoBarrGrano)m_lstRelacoes[m_modulo.GetQtdTelas()]).GetIDModulo();
			}
			return 0;
		}

		public bool TrocarHardFlex(ushort wID)
		{
			Skin.CSkinDispositivo hardflex = KArquivosSkin.GetInstance().GetDispositivo(KArquivosSkin.TipoArq.HardFlex , wID);
			return trocarHardFlex(hardflex);
		}
		public bool TrocarHardFlex(string strNomeHardFlex)
		{
			Skin.CSkinDispositivo hardflex = KArquivosSkin.GetInstance().GetDispositivo(KArquivosSkin.TipoArq.HardFlex , strNomeHardFlex);
			return trocarHardFlex(hardflex);
		}
		#endregion

		#region Private Methods
		private bool trocarHardFlex(Skin.CSkinDispositivo hardflex)
		{
			if(hardflex == null)
				return false;
			if(m_modulo == null)
				return false;
			int i,j;
			// Drops every relation beyond the module's own screens. With 3 screens and 5
			// relations, j=3,i=0 removes one (count 4), j=4,i=1 removes another (count 3), and
			// then j=5 fails 5<5.
			for(i = 0 , j = m_modulo.GetQtdTelas() ; j < (m_lstRelacoes.Count + i) ; j++ , i++)
			{
				m_lstRelacoes.RemoveAt((m_lstRelacoes.Count) - 1);
			}
			int numTelas = hardflex.GetQtdTelas();
			for(ushort n = 0 ; n < numTelas ; n++)
			{
				KRelacaoBarrGrano relacao = new KRelacaoBarrGrano();
				byte[] dados = hardflex.GetTela(n).GetBytesConfiguracao();
				relacao.Desmontar(ref dados , 0);
				// Numbers continue after the module's screens, and the position comes from
				// relation 0, so the new relations sit in the module's own bus slot.
				relacao.SetNumeroRelacao((byte)(m_modulo.GetQtdTelas() + n));
				relacao.setTela(hardflex.GetTela(n) , hardflex.GetNome());
				relacao.SetPosicaoBarramento(GetPosicaoBarramento());
				adicionaRelacao(relacao);
			}
			m_hardflex = hardflex;
			return true;
		}
		#endregion
	}

	public class KModuloHWPonto : KModuloHW
	{
		public KModuloHWPonto()
		{
			
		}
		public override string GetCaracteristicaTecnica()
		{
			return "";
		}
		public override string GetManual()
		{
			return "";
		}
		public override KModuloHW Clone()
		{
			KModuloHWPonto ret = (KModuloHWPonto)this.MemberwiseClone();
			ret.m_lstRelacoes = (ArrayList)m_lstRelacoes.Clone();
			return ret;
		}
	}

	public class KModuloHWIxmeria : KModuloSkinHW
	{
		public KModuloHWIxmeria()
			: base(KArquivosSkin.TipoArq.Ixmeria)
		{

		}
		public KModuloHWIxmeria(ushort wID)
			:
			base(KArquivosSkin.TipoArq.Ixmeria ,wID)
		{
		}
		public KModuloHWIxmeria(string strNomeModulo)
			:
			base(KArquivosSkin.TipoArq.Ixmeria , strNomeModulo)
		{
		}
		public override string GetCaracteristicaTecnica()
		{
			return "";
		}
		public override string GetManual()
		{
			return "";
		}
		public override KModuloHW Clone()
		{
			KModuloHWIxmeria ret = (KModuloHWIxmeria)this.MemberwiseClone();
			ret.m_lstRelacoes = (ArrayList)m_lstRelacoes.Clone();
			return ret;
		}
	}
}
