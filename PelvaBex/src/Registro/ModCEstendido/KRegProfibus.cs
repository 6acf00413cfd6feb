/*
 * Keeps a list of bus data relations for a fieldbus master module and runs the shared checks,
 * cross-reference listing, operand replacement and binary packing over them, handing
 * module-specific parts to a subclass. Each public operation calls its specialized hook and then
 * walks the relation list. When packing, the subclass writes its header first and this class then
 * appends every relation in list order. When unpacking, the subclass reads both the header and the
 * relations. The list holds clones of what callers pass in, and getters hand out clones, so
 * outside objects never alias stored relations.
 */
namespace PelvaBex.Registro.ModCEstendido
{
	public abstract class KRegProfibus : PelvaBex.Registro.ModuloC.KRegistro
	{
		/// <summary>
		/// Upper limit on the file name length, enforced by SetNomeArquivoPB and used as the fixed
		/// name field width when a subclass unpacks a record.
		/// </summary>
		protected static readonly byte NUM_MAX_CARACTERES_ARQ_PB = 8;

		/// <summary>
		/// Parameter index positions for relation data; nothing in this class reads them.
		/// </summary>
		protected static readonly byte NUM_PARAMETROS_RELACOES   = 4;
		protected static readonly byte PARAMETRO_NO              = 0;
		protected static readonly byte PARAMETRO_TIPO_RELACAO    = 1;
		protected static readonly byte PARAMETRO_ENDERECO_PROFIBUS = 2;
		protected static readonly byte PARAMETRO_QUANTIDADE_BYTES = 3;

		/// <summary>
		/// Indexes into the operand array passed to AlocarDrabevexs, with one slot per relation
		/// type and group pair. The declaration order fixes each slot number, so reordering changes
		/// which array element each relation uses.
		/// </summary>
		public enum PosArrayTipoRelacao
		{
			IBDefault     ,
			IBAlternativo ,
			IWDefault     ,
			IWAlternativo ,
			QBDefault     ,
			QBAlternativo ,
			QWDefault     ,
			QWAlternativo ,
			REDefault     ,
			REAlternativo ,
			RSDefault     ,
			RSAlternativo ,
		};
		/// <summary>
		/// Equals the member count of PosArrayTipoRelacao (12), so an array of this length covers
		/// every slot AlocarDrabevexs can index.
		/// </summary>
		public static readonly int NUM_POS_ARRAY_TIPO_RELACAO = System.Enum.GetNames(typeof(PosArrayTipoRelacao)).Length ;

		/// <summary>
		/// The relations are kept in insertion order. That order is the packed order and the basis
		/// for the 1-based numbers shown in messages.
		/// </summary>
		protected System.Collections.ArrayList m_AListaRelacoes = new System.Collections.ArrayList();

		/// <summary>
		/// The explicit redundancy flag. IsPossuiRedundante also reports true whenever an RE
		/// relation exists, whatever this flag holds.
		/// </summary>
		private bool   m_isRedundante      ;
		private string m_strArquivoPB      ;

		//	Métodos abstratos
		//
		public abstract void SubstituirDrabevexEspecializado(Drabevex.KOpcoesSubstituicao opcoes) ;
		public abstract void ReferenciaCruzadaEspecializada (PelvaBex.ReferenciaCruzada.KXRefLista xrefLista) ;
		public abstract void VerificarRegistroEspecializado (PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista) ;

		protected abstract int DesmontaRegistroEspecializado (ref byte[] pby, int iPos ) ;
		protected abstract int MontaRegistroEspecializado    (ref byte[] pby, int iPos ) ;

		public    abstract byte GetPosicao           ();
		public    abstract bool SetPosicao           (byte byPosicao );
		public    abstract byte GetPosicaoRedundante ();
		public    abstract bool SetPosicaoRedundante (byte byPosicao);

		public abstract string 		 GetNomeModulo ();
		public abstract double 		 GetTempoAtualização () ;

		//
		//	Fim de métodos abstratos.

		public KRegProfibus()
		{
			m_isRedundante      = false;
			m_strArquivoPB      = "";
		}

		/// <summary>
		/// Runs the subclass checks first, then reports each overlapping pair of relation ranges as
		/// an error.
		/// </summary>
		public override void VerificarRegistro (PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista)
		{
			PelvaBex.Verificador.KOcorrVerificacaoUnitModCEstendido ocorrUnit = new PelvaBex.Verificador.KOcorrVerificacaoUnitModCEstendido() ;
			ocorrUnit.SetTipo (PelvaBex.Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
			ocorrUnit.SetTela (GetIDRegistro ());

			VerificarRegistroEspecializado (ocorrLista);

			for (int i=0; i<m_AListaRelacoes.Count; i++)
			{
				// j starts at i and j != i skips self-comparison, so each unordered pair is tested
				// once. Three relations give the pairs (1,2), (1,3) and (2,3).
				for (int j=i; j<m_AListaRelacoes.Count; j++)
				{
					if (j!= i && ((Drabevex.KFaixaDrabevex)((KRelacoesProfibus) m_AListaRelacoes[i]).GetFaixaDrabevex()).IsFaixaSobrePoe((Drabevex.KFaixaDrabevex)((KRelacoesProfibus) m_AListaRelacoes[j]).GetFaixaDrabevex()))
					{
						string strErro = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXA_DRABEVEX_PROFIBUS") ;
						string strDescricao = System.String.Format(strErro, GetNomeModulo() , GetPosicao() , i+1 , j+1);
						ocorrUnit.SetDescricao (strDescricao);
						ocorrLista.Add(ocorrUnit);
					}
				}
			}
		}

		/// <summary>
		/// Adds one cross-reference entry per relation after the subclass entries. IB, IW and RE
		/// relations are recorded as write access and every other type as read access.
		/// </summary>
		public override void ReferenciaCruzada (PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
		{
			PelvaBex.ReferenciaCruzada.KXRefUnitModCEstendido xrefUnit = new PelvaBex.ReferenciaCruzada.KXRefUnitModCEstendido() ;
			xrefUnit.SetTela (GetIDRegistro ());

			ReferenciaCruzadaEspecializada (xrefLista);

			for (int i=0 ; i<m_AListaRelacoes.Count ; i++)
			{
				switch (((KRelacoesProfibus)m_AListaRelacoes[i]).GetTipoRelacao())
				{
					case KRelacoesProfibus.TipoRelacao.IB :
					case KRelacoesProfibus.TipoRelacao.IW :
					case KRelacoesProfibus.TipoRelacao.RE :
						xrefUnit.SetTipoAcesso (PelvaBex.ReferenciaCruzada.KXRefUnit.TipoAcesso.taAcessoEscrita) ;
						break ;
					default :
						xrefUnit.SetTipoAcesso (PelvaBex.ReferenciaCruzada.KXRefUnit.TipoAcesso.taAcessoLeitura) ;
						break ;
				}
				xrefUnit.SetFaixaDrabevex ((Drabevex.KFaixaDrabevex)((KRelacoesProfibus)m_AListaRelacoes[i]).GetFaixaDrabevex());

				string strXref = KStringTable.GetInstance().GetString("IDS_XREF_RELACAO_PROFIBUS") ;
				string strObservacao = System.String.Format(strXref, GetNomeModulo() , GetPosicao() , i+1);

				xrefUnit.SetObservacao (strObservacao);
				xrefLista.Add (xrefUnit);
			}
			
		}

		/// <summary>
		/// Relations are replaced first, then the subclass-owned ranges.
		/// </summary>
		public override void SubstituirDrabevex (Drabevex.KOpcoesSubstituicao opcoes)
		{
			foreach (KRelacoesProfibus relac in m_AListaRelacoes)
			{
				relac.SubstituirDrabevex (opcoes);
			}

			SubstituirDrabevexEspecializado (opcoes);
		}

		/// <summary>
		/// Only the subclass hook runs here, because the subclass reads the relation list itself.
		/// Putting relation reading here too would consume the relation bytes twice.
		/// </summary>
		protected override int DesmontaRegistro (ref byte[] pby, int iPos )
		{
			iPos = DesmontaRegistroEspecializado ( ref pby, iPos );
			return iPos ;
		}

		/// <summary>
		/// Writes the subclass header and then each relation. The header carries the relation count
		/// that the unpack side uses to know how many relations follow.
		/// </summary>
		protected override int MontaRegistro (ref byte[] pby, int iPos)
		{
			iPos = MontaRegistroEspecializado (ref pby, iPos );

			for (int i=0 ; i<m_AListaRelacoes.Count ; i++)
			{
				iPos = ((KRelacoesProfibus)m_AListaRelacoes[i]).Montar ( ref pby , iPos );
			}

			return iPos ;
		}

		/// <summary>
		/// Gives every relation consecutive operands from the slot that matches its type and group,
		/// moving that slot past the relation's range. Aoper is updated in place. On the first
		/// relation that rejects its start operand the method returns false, and earlier relations
		/// keep their new operands.
		/// </summary>
		public bool AlocarDrabevexs ( Drabevex.KDrabevex[] Aoper )
		{
			PosArrayTipoRelacao iPosArray ;
			foreach (KRelacoesProfibus relac in m_AListaRelacoes)
			{
				// Fallback slot for a relation whose group is neither default nor alternative.
				iPosArray = PosArrayTipoRelacao.IBDefault ;
				switch (relac.GetTipoRelacao ())
				{
					case KRelacoesProfibus.TipoRelacao.IB :
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grDefault)
							iPosArray = PosArrayTipoRelacao.IBDefault ;
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grAlternativo)
							iPosArray = PosArrayTipoRelacao.IBAlternativo ;
						break ;
					case KRelacoesProfibus.TipoRelacao.IW :
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grDefault)
							iPosArray = PosArrayTipoRelacao.IWDefault ;
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grAlternativo)
							iPosArray = PosArrayTipoRelacao.IWAlternativo ;
						break ;
					case KRelacoesProfibus.TipoRelacao.QB :
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grDefault)
							iPosArray = PosArrayTipoRelacao.QBDefault ;
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grAlternativo)
							iPosArray = PosArrayTipoRelacao.QBAlternativo ;
						break ;
					case KRelacoesProfibus.TipoRelacao.QW :
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grDefault)
							iPosArray = PosArrayTipoRelacao.QWDefault ;
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grAlternativo)
							iPosArray = PosArrayTipoRelacao.QWAlternativo ;
						break ;
					case KRelacoesProfibus.TipoRelacao.RE :
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grDefault)
							iPosArray = PosArrayTipoRelacao.REDefault ;
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grAlternativo)
							iPosArray = PosArrayTipoRelacao.REAlternativo ;
						break ;
					case KRelacoesProfibus.TipoRelacao.RS :
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grDefault)
							iPosArray = PosArrayTipoRelacao.RSDefault ;
						if (relac.GetGrupoRelacao() == KRelacoesProfibus.GrupoRelacao.grAlternativo)
							iPosArray = PosArrayTipoRelacao.RSAlternativo ;
						break ;
				}

				if (!relac.SetDrabevexInicial(Aoper[(int)iPosArray]))
					return false ;

				// Moves the slot one past the relation's last operand. If the slot held X and the
				// relation spans X through X+3, the next relation of the same kind starts at X+4.
				Aoper[(int)iPosArray] =
					((Drabevex.KFaixaDrabevex)relac.GetFaixaDrabevex()).GetDrabevexFinal()+1 ;
			}
			return true ;
		}

		public int GetQtdRelacoes () {
			return m_AListaRelacoes.Count;
		}

		/// <summary>
		/// Returns a clone through rel, so editing it does not change the stored relation. An index
		/// at or past Count gives false and leaves rel untouched.
		/// </summary>
		public bool GetRelacao (int iRelacao, ref KRelacoesProfibus rel)
		{
			if (iRelacao >= m_AListaRelacoes.Count)
				return false ;

			rel = ( (KRelacoesProfibus) m_AListaRelacoes[iRelacao]).Clone () ;

			return true ;
		}

		/// <summary>
		/// Stores a clone of rel, so the caller's later edits do not reach the list.
		/// </summary>
		public bool SetRelacao (int iRelacao, KRelacoesProfibus rel)
		{
			if (iRelacao >= m_AListaRelacoes.Count)
				return false ;

			m_AListaRelacoes[iRelacao] = rel.Clone() ;

			return true ;
		}

		/// <summary>
		/// Appends a clone and always returns true.
		/// </summary>
		public bool AdicionarRelacao (KRelacoesProfibus rel)
		{
			m_AListaRelacoes.Add ( rel.Clone() ) ;

			return true ;
		}

		public void RemoverRelacoes ()
		{
			m_AListaRelacoes.Clear();
		}



		/// <summary>
		/// True when the flag is set or when any relation has type RE.
		/// </summary>
		public bool IsPossuiRedundante ()
		{
			if (possuiModuloRedundante ())
				return true ;
			else
				return m_isRedundante ;
		}

		private bool possuiModuloRedundante ()
		{
			foreach (KRelacoesProfibus relac in m_AListaRelacoes)
			{
				if (relac.GetTipoRelacao () == KRelacoesProfibus.TipoRelacao.RE)
					return true ;
			}
			return false ;
		}

		/// <summary>
		/// Refused with false while any RE relation exists, so the flag can't be turned off while
		/// such a relation is present.
		/// </summary>
		public bool SetPossuiRedundante (bool isPossui)
		{
			if (possuiModuloRedundante ())
				return false ;

			m_isRedundante = isPossui ;
			return true ;
		}

		// Verifica se o drabevex se encaixa no range inicial de uma determinada relação do Profibus.
		//
		public bool IsDrabevexDeclarado (Drabevex.KDrabevex oper)
		{
			Drabevex.KFaixaDrabevex fop = new Drabevex.KFaixaDrabevex (oper , 1);
			return IsDrabevexDeclarado (fop);
		}
		/// <summary>
		/// Only tpAUX_OCTAL operands are considered. Any other type gives false without looking at
		/// the relations. It returns true when any one relation's range contains the whole given
		/// range.
		/// </summary>
		public bool IsDrabevexDeclarado (Drabevex.KFaixaDrabevex fop)
		{
			if (fop.GetDrabevexInicial().GetTipo() != Drabevex.KDrabevex.TipoDrabevex.AL_AUX)
				return false ;

			foreach (KRelacoesProfibus relac in m_AListaRelacoes)
			{
				if (((Drabevex.KFaixaDrabevex)relac.GetFaixaDrabevex()).Contem (fop))
					return true ;
			}
			return false ;
		}

		/// <summary>
		/// A relation's operand type is taken from the start operand of its range.
		/// </summary>
		protected int getQtdRelacoesUsamOper (Drabevex.KDrabevex.TipoDrabevex tipo)
		{
			int iQuantidade = 0 ;
			for (int i=0 ; i<m_AListaRelacoes.Count ; i++)
			{
				if (((Drabevex.KFaixaDrabevex)((KRelacoesProfibus)m_AListaRelacoes[i]).GetFaixaDrabevex()).GetDrabevexInicial().GetTipo () == tipo)
					iQuantidade++ ;
			}
			return iQuantidade ;
		}
		/// <summary>
		/// Adds up GetTamanho of each relation range whose start operand has the given type. The
		/// update time estimate uses these totals.
		/// </summary>
		protected int getQtdBytesOperRelacoes (Drabevex.KDrabevex.TipoDrabevex tipo)
		{
			int iQuantidade = 0 ;
			for (int i=0 ; i<m_AListaRelacoes.Count ; i++)
			{
				if (((Drabevex.KFaixaDrabevex)((KRelacoesProfibus)m_AListaRelacoes[i]).GetFaixaDrabevex()).GetDrabevexInicial().GetTipo() == tipo)
					iQuantidade += ((Drabevex.KFaixaDrabevex)((KRelacoesProfibus)m_AListaRelacoes[i]).GetFaixaDrabevex()).GetTamanho() ;
			}
			return iQuantidade ;
		}

		public string GetNomeArquivoPB ()
		{
			return m_strArquivoPB ;
		}

		/// <summary>
		/// A name longer than the limit is rejected and the stored name is left unchanged. Any
		/// shorter name, including an empty one, is accepted.
		/// </summary>
		public bool SetNomeArquivoPB (string strNome)
		{
			if (strNome.Length > NUM_MAX_CARACTERES_ARQ_PB)
				return false ;

			m_strArquivoPB = strNome ;
			return true ;
		}
	}
}
