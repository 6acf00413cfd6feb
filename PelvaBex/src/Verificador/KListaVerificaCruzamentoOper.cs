/*
 * Finds overlapping operand ranges among cross-reference entries and reports each overlapping pair
 * as an occurrence. Add copies the entries into an internal list, either one at a time or from a
 * whole KXRefLista. Verificar then compares each entry with every later one, so each unordered
 * pair is tested once. It appends an occurrence when the two ranges overlap and at least one of
 * the two entries carries a defined occurrence type. The location given in the report always comes
 * from the first entry of the pair.
 */
using System;
using System.Collections;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Verificador
{
	/// <summary>
	/// Classe responsável pela representação e consistência de lista de verificação de drabevexs.
	/// Data Estruturada - porque esta classe guarda todas as referências de drabevexs internamente.
	/// Data de Criação - 19/07/2005.
	/// Responsabilidade - Verificar se os drabevexs cruzam umas nelas outras.
	/// </summary>
	class KListaVerificaCruzamentoOper
	{
		/// <summary>
		/// Este membro é responsavel por guardar a lista de ID de faixas a testar.
		/// </summary>
		private ArrayList m_ListaIDFaixas = new ArrayList();
		/// <summary>
		/// Construtor.
		/// </summary>
		public KListaVerificaCruzamentoOper()
		{

		}	
		/// <summary>
		/// Método responsável por adicionar uma referência a uma lista de verificação.
		/// </summary>
		/// <param name="unidade">Referência a adicionar na lista.</param>
		public void Add (KXRefUnit unidade)
		{
			// The entry is stored as a clone, so later changes to the caller's reference cannot
			// alter the ranges that Verificar compares.
			m_ListaIDFaixas.Add( ((KXRefUnit)unidade).Clone() );
		}//fim do add.
		/// <summary>
		/// Método responsável por adicionar uma referência a uma lista de verficação.
		/// </summary>
		/// <param name="lista">Vários referências a adicionar na lista.</param>
		public void Add (KXRefLista lista)
		{
			// Each entry of the given list goes through the single-entry Add, so it is cloned as
			// well.
			for (int i=0; i<lista.GetQtdOcorrencias(); i++)
				Add( (KXRefUnit) lista.GetOcorrencia(i));
		}//fim do add.
		/// <summary>
		/// Método responsável por verificar se as faixas de drabevexs estão sentado utilizadna na sobreposição de drabevexs.
		/// </summary>
		/// <param name="ocorrLista"></param>
		public void Verificar (KListaDeOcorrVerificacao ocorrLista )
		{
			KOcorrVerificacaoUnit ocorrencia = null;

			KXRefUnit Referencia1 = null;
			KXRefUnit Referencia2 = null;
		
			// For n entries the loops test n*(n-1)/2 pairs. With 3 entries they test (0,1), (0,2)
			// and (1,2).
			for ( int j=0; j<m_ListaIDFaixas.Count; j++)
			{
				//Verificando as referėncias de módulo C.
				Referencia1 = m_ListaIDFaixas[j] as KXRefUnitModC;
				// The occurrence class follows the concrete class of the reference. Module C
				// references carry their screen, and ladder references carry their logic, line and
				// column.
				if (Referencia1 != null)
				{
					ocorrencia = new KOcorrVerificacaoUnitModC ();
					((KOcorrVerificacaoUnitModC)ocorrencia).SetTela(((KXRefUnitModC)Referencia1).GetTela());
				}
				//Verificando as referėncias de Ladder.
				Referencia1 = m_ListaIDFaixas[j] as KXrefUnitLadder;
				if (Referencia1 != null)
				{
					ocorrencia = new KOcorrVerificUnitLadder ();
					((KOcorrVerificUnitLadder)ocorrencia).SetLinha(((KXrefUnitLadder)Referencia1).GetLinha());
					((KOcorrVerificUnitLadder)ocorrencia).SetColuna(((KXrefUnitLadder)Referencia1).GetColuna());
					((KOcorrVerificUnitLadder)ocorrencia).SetLogica(((KXrefUnitLadder)Referencia1).GetLogica());
				}
				//Todas são unidades de referência.
				Referencia1 = m_ListaIDFaixas[j] as KXRefUnit;
				//Percorrendo as faixas seguintes.
				for ( int i=j+1; i<m_ListaIDFaixas.Count; i++)
				{
					Referencia2 = m_ListaIDFaixas[i] as KXRefUnit;

					//Realizando a verificação.
					if (Referencia1.GetFaixaDrabevex().IsFaixaSobrePoe(Referencia2.GetFaixaDrabevex()))
					{
						// A pair where both entries are tovIndefinido is skipped even when the two
						// ranges overlap.
						if ((Referencia1.TipoOcorrencia != KOcorrVerificacaoUnit.TipoOcorrVerific.tovIndefinido)||(Referencia2.TipoOcorrencia != KOcorrVerificacaoUnit.TipoOcorrVerific.tovIndefinido))
						{
							// The severity is chosen from both entries. If the first is
							// tovIndefinido or tovWarning, the second entry's type is used unless it
							// is tovIndefinido; for example, tovWarning followed by tovErro gives
							// tovErro. If the first is tovErro, the result is tovErro. For
							// tovWarningCritico the result is tovErro when the second is tovErro,
							// otherwise tovWarningCritico.
							switch (Referencia1.TipoOcorrencia)
							{
								case KOcorrVerificacaoUnit.TipoOcorrVerific.tovIndefinido:
								case KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarning:
									if (Referencia2.TipoOcorrencia != KOcorrVerificacaoUnit.TipoOcorrVerific.tovIndefinido)
										ocorrencia.SetTipo(Referencia2.TipoOcorrencia);
									else
										ocorrencia.SetTipo(Referencia1.TipoOcorrencia);
									break;
								case KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarningCritico:
									if (Referencia2.TipoOcorrencia == KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro)
										ocorrencia.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
									else
										ocorrencia.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarningCritico);
									break;
								case KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro:
									ocorrencia.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
									break;
							}
							// The localized template gets the two references' observation texts as
							// its first and second arguments.
							string strOcorrencia = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXAS_DRABEVEXS_CPU");
							string strMontaOcorrencia= String.Format(strOcorrencia,Referencia1.GetObservacao(),Referencia2.GetObservacao());
							ocorrencia.SetDescricao(strMontaOcorrencia);
							// ocorrLista.Add stores a clone, so the same occurrence object can be
							// given a new description for the next overlapping pair.
							ocorrLista.Add(ocorrencia);
						}
					}				
				}			                       
			}//fim do for j
		}//fim do método.
	}//fim da classe.
}//fim do namespace.
