/*
 * Keeps the module's Modbus client relations in an ordered list of at most NUMERO_MAXIMO_RELACAO
 * entries, each identified by its number and stored as a clone. Relations using
 * fmbEscreveLeNWordSaida sit as adjacent pairs, and removal and update treat each pair as one
 * unit. The first of a pair is told apart by counting such entries in list order. The list is also
 * checked for address overflow, turned into cross-reference entries, and serialized as a count
 * byte, a two-byte per-relation size and the relations.
 */
using System;
using System.Collections;
using Drabevex;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.Registro.ModuloC
{
	public class KSubRegModBusCliente:KSubRegistroInterfaceEthernet
	{
		//=============================== I N I C I O   P U B L I C ================================================
		public KSubRegModBusCliente()
		{
		}

		public override SubRegistroEthernet GetIDSubRegistro()
		{
			return SubRegistroEthernet.sreModBusCliente;
		}

		public override void VerificarRegistro( KListaDeOcorrVerificacao ocorrLista )
		{
			KOcorrVerificacaoUnitModC Ocorrencia = new KOcorrVerificacaoUnitModC();
			Ocorrencia.SetTipo( KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro );
			Ocorrencia.SetTela( KTelasModCMToolXE.TelasModuloC.tmcModBusCliente );
			string strDescricao;

			for ( int i=0; i<m_lstRelacoes.Count; i++ )
			{
				KRelacaoModBusCliente relacao = (KRelacaoModBusCliente)m_lstRelacoes[i];
				// The last Modbus address used is the start plus the range size minus one; start
				// 100 with size 10 ends at 109. An error is reported only when that end passes
				// NUMERO_MAXIMO_OPER_MODBUS.
				if ( (relacao.GetEnderecoModBus()+relacao.GetFaixaOper().GetTamanho()-1) >
					KRelacaoModBusCliente.NUMERO_MAXIMO_OPER_MODBUS )
				{
					strDescricao = " ";
					strDescricao = String.Format(
						KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_OPER_MODBUS_MAIOR_65535"),
						relacao.GetNumero(),
						KRelacaoModBusCliente.NUMERO_MAXIMO_OPER_MODBUS);
					Ocorrencia.SetDescricao( strDescricao );
					ocorrLista.Add( Ocorrencia );
				}//if
			}//for
		}//function

		public override void ReferenciaCruzada( KXRefLista xrefLista )
		{
			KXRefUnitModC xref;
			string pszObs;

			foreach (KRelacaoModBusCliente relacao in m_lstRelacoes)
			{
				xref = new KXRefUnitModC();
				xref.TipoOcorrencia = KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
				xref.SetTela( KTelasModCMToolXE.TelasModuloC.tmcModBusCliente );

				// Read functions mark the range as read. Every other value, including the
				// write-and-read pairs and any unlisted function, counts as a write.
				switch ( relacao.GetFuncao() )
				{
					case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsSaida:
					case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsEntrada:
					case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida:
					case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordEntrada:
						xref.SetTipoAcesso( KXRefUnit.TipoAcesso.taAcessoLeitura );
						break;
					case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1BitSaida:
					case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1WordSaida:
					case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNBitsSaida:
					case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNWordSaida:
					case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida:
					default:
						xref.SetTipoAcesso( KXRefUnit.TipoAcesso.taAcessoEscrita );
						break;
				}//switch

				xref.SetFaixaDrabevex( relacao.GetFaixaOper() );
				pszObs = string.Format("Faixa de drabevex da relação {0}", relacao.GetNumero() );
				xref.SetObservacao( pszObs );
				xrefLista.Add( xref );
			}
		}

		public override void SubstituirDrabevex( KOpcoesSubstituicao opcoes )
		{
			foreach ( KRelacaoModBusCliente relacao in m_lstRelacoes )
			{
				relacao.SubstituirDrabevex( opcoes );
			}
		}

		//
		//	M E M B E R W I S E C L O N E
		//
		public override KSubRegistroInterfaceEthernet Clone()
		{
			KSubRegModBusCliente modEth = (KSubRegModBusCliente)this.MemberwiseClone();
			// ArrayList.Clone copies the list but not the relation objects, so each relation is
			// cloned as well.
			modEth.m_lstRelacoes = (ArrayList)m_lstRelacoes.Clone();
			for ( int i=0; i<m_lstRelacoes.Count; i++ )
			{
				modEth.m_lstRelacoes[i] = ((KRelacaoModBusCliente)m_lstRelacoes[i]).Clone();
			}
			return modEth;
		}

		//	R E L A C A O
		//	Leitura
		public ArrayList GetListaRelacoes()
		{
			return (ArrayList)m_lstRelacoes.Clone();
		}

		public KRelacaoModBusCliente GetRelacao( int iNumero )
		{
			foreach (KRelacaoModBusCliente _relacao in m_lstRelacoes)
			{
				if ( _relacao.GetNumero() == iNumero )
				{
					// A clone is returned, so changes reach the list only through SetRelacao. Null
					// means no relation has that number.
					return _relacao.Clone();
				}
			}
			return null;
		}
		//	Remover
		public bool RemoverRelacao( KRelacaoModBusCliente relacao )
		{
			for ( int i=0; i<m_lstRelacoes.Count; i++ )
			{
				KRelacaoModBusCliente relacao_ = m_lstRelacoes[i] as KRelacaoModBusCliente;
				if ( relacao_ != null )
				{
					if ( relacao_.GetNumero() == relacao.GetNumero() )
					{
						// A write-and-read entry that is first of its pair is removed together with
						// the next entry, and only if that one is also fmbEscreveLeNWordSaida. For
						// numbers [3, 5, 6], where 5 and 6 are a pair, removing 5 deletes indexes 1
						// and 2. Removing 6, the second of the pair, returns false.
						if( relacao_.GetFuncao()== KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida )
						{
							if ( i < (m_lstRelacoes.Count-1) && isPrimeiraRelacaoEscreveLeNWord( relacao_.GetNumero() ) )
							{
								relacao_ = m_lstRelacoes[i+1] as KRelacaoModBusCliente;
								if ( relacao_.GetFuncao() == KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida )
								{
									m_lstRelacoes.RemoveAt(i);
									m_lstRelacoes.RemoveAt(i);
									return true;
								}
							}
							return false;
						}//if
						else
						{
							m_lstRelacoes.RemoveAt(i);
							return true;
						}
					}//if
				}//if
			}
			return false;
		}
		//	Alterar
		private bool isPrimeiraRelacaoEscreveLeNWord( int iRelacao )
		{
			// Counts write-and-read entries 1, 2, 3 in list order; the asked relation is first of
			// its pair when its count is odd. With pairs (5, 6) and (9, 10), relation 9 is third
			// and gives true.
			int i = 0;
			for ( int index=0; index<m_lstRelacoes.Count; index++ )
			{
				if( ((KRelacaoModBusCliente)m_lstRelacoes[index]).GetFuncao() ==
					KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida)
				{
					i++;
					if( iRelacao == ((KRelacaoModBusCliente)m_lstRelacoes[index]).GetNumero() )
					{
						if( i%2 == 1 )
						{
							return true;
						}
						return false;
					}
				}
			}
			return false;
		}
		public bool SetRelacao( KRelacaoModBusCliente relacaoNova )
		{
			for ( int i=0; i<m_lstRelacoes.Count; i++ )
			{
				KRelacaoModBusCliente relacao = (KRelacaoModBusCliente)m_lstRelacoes[i];
				if ( relacao.GetNumero() == relacaoNova.GetNumero() )
				{
					// The stored list is checked before replacement, so the old entry's place
					// among the pairs decides which path is taken.
					if ( isPrimeiraRelacaoEscreveLeNWord( relacaoNova.GetNumero() ) )
					{
						// The partner starts as a copy of the new relation and takes back its own
						// operand start, Modbus address, range size, number and swap. Every other
						// setting of the new relation thus reaches both halves.
						KRelacaoModBusCliente relacaoPar = relacaoNova.Clone();

						KRelacaoModBusCliente _relacao = m_lstRelacoes[i+1] as KRelacaoModBusCliente;

						relacaoPar.SetDrabevexInicial( _relacao.GetFaixaOper().GetDrabevexInicial().ToString() );

						relacaoPar.SetEnderecoModBus( _relacao.GetEnderecoModBus() );
						relacaoPar.SetTamanhoFaixa((UInt16) _relacao.GetFaixaOper().GetTamanho() );
						relacaoPar.SetNumero( _relacao.GetNumero() );
						relacaoPar.SetSwap( _relacao.GetSwap());


						m_lstRelacoes[i] = relacaoNova.Clone();
						m_lstRelacoes[i+1] = relacaoPar.Clone();
						return true;
					}//if
					else
					{
						m_lstRelacoes[i] = relacaoNova.Clone();
						return true;
					}//else
				}//if
			}
			return false;
		}
		//	Inserir
		public bool InserirRelacao( KRelacaoModBusCliente relacaoNova )
		{
			// With 63 entries already present, the insert is refused, as is a number already in
			// use. New relations go to the end of the list.
			if ( (m_lstRelacoes.Count + 1 ) > NUMERO_MAXIMO_RELACAO )
			{
				return false;
			}
			for ( int i=0; i<m_lstRelacoes.Count; i++ )
			{
				KRelacaoModBusCliente relacao = (KRelacaoModBusCliente)m_lstRelacoes[i];
				if ( relacao.GetNumero() == relacaoNova.GetNumero() )
				{
					return false;
				}
			}
			m_lstRelacoes.Add( relacaoNova.Clone() );
			return true;
		}

		//	Quantidade de relações
		public int GetQtdRelacoes()
		{
			return m_lstRelacoes.Count;
		}

		//	Número máximo de relações por registro
		public static readonly int NUMERO_MAXIMO_RELACAO = 63;
		//============================ F I M  P U B L I C =====================================

		//========================== I N I C I O   P R O T E C T E D ==========================
		//
		//	Especialização da montagem e desmontagem dos dados
		//
		protected override int desmontarEspecializado( ref byte[] pby, int iPos )
		{
			m_lstRelacoes.Clear();
			int _iQtdRelacoesPorPacote = pby[iPos++];
			int _iBytesPorRelacao = ( (pby[iPos]<<8) + pby[iPos+1] );
			iPos += 2;
			KRelacaoModBusCliente relacao = new KRelacaoModBusCliente();
			for ( int i=0; i<_iQtdRelacoesPorPacote; i++ )
			{
				// One temporary relation is reused, and a clone of it is added each time so
				// entries do not share state.
				relacao.Desmontar( ref pby, iPos );
				m_lstRelacoes.Add( relacao.Clone() );
				// The position advances by the per-relation size stored in the buffer rather than
				// by what Desmontar returns.
				iPos += _iBytesPorRelacao;
			}
			return iPos;
		}

		protected override int montarEspecializado( ref byte[] pby, int iPos )
		{
			// InserirRelacao stops at 63, which fits one byte. Two relations take 3 + 2 ×
			// NUMERO_BYTES_POR_RELACAO bytes.
			pby[iPos++] = (byte)m_lstRelacoes.Count;
			pby[iPos++] = (byte)(KRelacaoModBusCliente.NUMERO_BYTES_POR_RELACAO>>8);
			pby[iPos++] = (byte)KRelacaoModBusCliente.NUMERO_BYTES_POR_RELACAO;
			foreach ( KRelacaoModBusCliente relacao in m_lstRelacoes )
			{
				iPos = relacao.Montar( ref pby, iPos );
			}
			return iPos;
		}

		//======================= F I M  P R O T E C T E D ===========================
		//================================= I N I C I O   P R I V A T E ===================================
		//
		//	V A R I A V E I S   D E   I N S T A N C I A
		//
		//	Lista de objetos com as relações
		private ArrayList m_lstRelacoes = new ArrayList();
		//====================== F I M  P R I V A T E ==========================
	}
}
