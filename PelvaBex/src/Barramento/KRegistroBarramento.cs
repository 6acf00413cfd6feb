/*
 * Base for the bus registers. It keeps the bus's hardware modules, each identified by its bus
 * position, and guards every change to that list. Adding or replacing a module first checks the
 * module limit, a free position and that input octets stay below the first digital output operand,
 * then stores a clone and calls AlocarDrabevexs to reassign operands; removal reallocates the same
 * way. Operand queries compare ranges against the highest input and output octets the modules use,
 * and moving the first digital output operand also reallocates and updates KDrabevex.
 */
using System.Collections;

namespace PelvaBex.Barramento
{
	using Drabevex;
	using ReferenciaCruzada;
	using Registro.ModuloC;

	public abstract class KRegistroBarramento : KRegistro
	{
		/// <summary>
		/// Holds at most one module per bus position. The list stores clones and GetModulo hands
		/// out clones, so changes made outside reach it only through SetModulo.
		/// </summary>
		protected ArrayList m_lstModulosHw = new ArrayList();
		public KRegistroBarramento()
		{
		
		}

		#region Exported Functions Declared
		public abstract bool AlocarDrabevexs(bool isSomenteOcteto);
		/// <summary>
		/// utilizado para setar se a barra pode ser insetida sem modulos, ex: grano ou ixmeria
		/// </summary>
		public abstract bool PodeBarramentoVazio();

		public abstract bool AutoDeclaracao(KTipoCpu.CpuId IdCpu);
		#endregion

		#region Exported Functions Implemented
		public KModuloHW GetModulo(int iPosicaoBarramento)
		{
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				if(mod.GetPosicaoBarramento() == iPosicaoBarramento)
				{
					return mod.Clone();
				}
			}
			return null;
		}

		/// <summary>
		/// Método específico para o carregamento do sistema de arquivos, evita comparações de overflow quando o arquivo esta ficando zuado
		/// </summary>
		protected bool setarModuloSemAlocar(KModuloHW modulo)
		{
			// Replaces the module at the same position without the octet check and without
			// allocating operands, and returns false when no module is there.
			for(int i = 0 ; i < m_lstModulosHw.Count ; i++)
			{
				if(((KModuloHW)m_lstModulosHw[i]).GetPosicaoBarramento() == modulo.GetPosicaoBarramento())
				{
					m_lstModulosHw[i] = modulo.Clone();
					return true;
				}
			}
			return false;
		}

		public bool SetModulo(KModuloHW modulo)
		{
			for(int i = 0 ; i < m_lstModulosHw.Count ; i++)
			{
				if(((KModuloHW)m_lstModulosHw[i]).GetPosicaoBarramento() == modulo.GetPosicaoBarramento())
				{
					// After the swap, the input total minus one must stay below the first digital
					// output operand. With a total of 10, an old module of 2 octets and a first
					// output of 12, a 4-octet module gives 11 and is accepted, while a 5-octet
					// module gives 12 and is refused.
					if(getQtdOctetoEntrada() - 1 + modulo.GetQtdOctetosEntrada() - ((KModuloHW)m_lstModulosHw[i]).GetQtdOctetosEntrada() >= GetPrimeiroDrabevexSaidaDigital())
					{
						return false;
					}
					m_lstModulosHw[i] = modulo.Clone();
					AlocarDrabevexs(true);
					return true;
				}
			}
			return false;
		}

		public bool AdicionaModulo(KModuloHW moduloNovo)
		{
			// All three checks throw before the list changes, so a rejected module leaves the bus
			// and its operands as they were.
			if(m_lstModulosHw.Count + 1 > GetQtdMaximaModulos())
			{
				throw MToolException.CriarStringTableMessageFormatada("IDS_ERRO_NUM_MAX_MOD_BAR" , GetQtdMaximaModulos().ToString());
			}

			foreach(KModuloHW mod in m_lstModulosHw)
			{
				if(mod.GetPosicaoBarramento() == moduloNovo.GetPosicaoBarramento())
					throw MToolException.CriarStringTableMessageFormatada("IDS_ERRO_MOD_JA_EXISTE",moduloNovo.GetPosicaoBarramento().ToString());
			}
			
			if(getQtdOctetoEntrada() - 1 + moduloNovo.GetQtdOctetosEntrada() >= GetPrimeiroDrabevexSaidaDigital() )
			{
				throw MToolException.CriarStringTableMessage("IDS_ERRO_NUM_OCT");
			}
			
			m_lstModulosHw.Add(moduloNovo.Clone());
			return AlocarDrabevexs(true);
		}

		public bool RemoverModulo(int iPosicaoBarramento)
		{
			string msg;
			return RemoverModulo(iPosicaoBarramento, out msg); 
		}

		public bool RemoverModulo(int iPosicaoBarramento, out string strMsgErro)
		{
		    strMsgErro = string.Empty;
		    
			// Position 0 can be emptied only on buses that allow no modules. A position with no
			// module returns false with an empty message.
			if(iPosicaoBarramento == 0 && !PodeBarramentoVazio())
			{
                strMsgErro = PelvaBex.KStringTable.GetInstance().GetString("IDS_ERRO_BAR_VAZIO");
				return false;
			}

			for(int i = 0 ; i < m_lstModulosHw.Count ; i++)
			{
				if(((KModuloHW)m_lstModulosHw[i]).GetPosicaoBarramento() == iPosicaoBarramento)
				{
					m_lstModulosHw.RemoveAt(i);
					return AlocarDrabevexs(true);
				}
			}
			return false;
		}

		public override void ReferenciaCruzada(KXRefLista xrefLista)
		{
			ReferenciaCruzadaEspecializada(xrefLista);
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				mod.ReferenciaCruzada(xrefLista);
			}
		}

		protected abstract void ReferenciaCruzadaEspecializada(KXRefLista xrefLista);

		public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
		{
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				mod.SubstituirDrabevex(opcoes);
			}
			SubstituirDrabevexEspecializado(opcoes);
		}

		protected abstract void SubstituirDrabevexEspecializado(KOpcoesSubstituicao opcoes);

		public bool ExisteModuloBarramento(string strModulo)
		{
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				if(mod.GetNomeModulo() == strModulo)
					return true;
			}
			return false;
		}

		public ArrayList QuantosEQualPosicaoModulos(string strModulo)
		{
			ArrayList lst = new ArrayList();
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				if(mod.GetNomeModulo() == strModulo)
					lst.Add(mod.GetPosicaoBarramento());
			}
			return lst;
		}
		#endregion

		#region Controle dos drabevexs

		private int getQtdOctetoEntrada()
		{
			int qtd = 0;
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				qtd += mod.GetQtdOctetosEntrada();
			}
			return qtd;
		}

		private int getQtdOctetoSaida()
		{
			int qtd = 0;
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				qtd += mod.GetQtdOctetosSaida();
			}
			return qtd;
		}

		/// <summary>
		/// Highest end address among the TO input ranges of all relations, or 0 when there are
		/// none.
		/// </summary>
		private int getUltimoOctetoEntrada()
		{
			int res = 0;
			KDrabevex drabevex = null;
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				for(int i = 0 ; i < mod.GetQtdRelacoes() ; i++)
				{
					drabevex = ((KFaixaDrabevex)mod.GetRelacaoBarramento(i).GetFaixaOperEntrada()).GetDrabevexFinal();
					if (drabevex.GetTipo() == KDrabevex.TipoDrabevex.AL_OCT && res < drabevex.GetEndereco())
					{
						res = (int)drabevex.GetEndereco();
					}
				}
			}
			return res;
		}

		private int getUltimoOctetoSaida()
		{
			int res = 0;
			KDrabevex drabevex = null;
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				for(int i = 0 ; i < mod.GetQtdRelacoes() ; i++)
				{
					drabevex = ((KFaixaDrabevex)mod.GetRelacaoBarramento(i).GetFaixaOperSaida()).GetDrabevexFinal();
					if (drabevex.GetTipo() == KDrabevex.TipoDrabevex.AL_OCT && res < drabevex.GetEndereco())
					{
						res = (int)drabevex.GetEndereco();
					}
				}
			}
			return res;
		}

		public virtual bool IsDrabevexDeclarado(KFaixaDrabevex fop)
		{
			//somente para drabevexs que nao podem ser ultilizados
			KConsisteDrabevex cons = new KConsisteDrabevex();
			cons.AddstrDrabevex("%E0");
			cons.AddstrDrabevex("%E0.0");
			cons.AddstrDrabevex("%R0");

			// The operand must pass a KConsisteDrabevex set up with these three texts; otherwise
			// it counts as not declared.
			if(!cons.ConsisteDrabevex(fop.GetDrabevexInicial()))
				return false;

			int iUltimoOctetoEntrada, iUltimoOctetoSaida;
			KDrabevex.TipoDrabevex type = fop.GetDrabevexInicial().GetTipo();
			// A TO range is declared when it ends at or before the last input octet, or when it
			// ends at or after the first digital output and starts at or before the last output
			// octet. With last input 5, first output 8 and last output 10, a range ending at 4 and
			// the range 9..9 are declared, but 6..7 is not. Operands of other types are never
			// declared.
			if(type == KDrabevex.TipoDrabevex.AL_OCT)
			{
				iUltimoOctetoEntrada = getUltimoOctetoEntrada();
				iUltimoOctetoSaida = getUltimoOctetoSaida();
				if(fop.GetDrabevexFinal().GetEndereco() <= iUltimoOctetoEntrada)
				{
					return true;
				}
				if(fop.GetDrabevexFinal().GetEndereco() >= GetPrimeiroDrabevexSaidaDigital() && fop.GetDrabevexInicial().GetEndereco() <= iUltimoOctetoSaida)
				{
					return true;
				}
			}
			return false;
		}
		public bool IsDrabevexDeclarado(KDrabevex oper)
		{
			KFaixaDrabevex fop = new KFaixaDrabevex(oper.ToString() , 1);
			return IsDrabevexDeclarado(fop);
		}

		public bool SetPrimeiroDrabevexSaidaDigital(ushort wPrimeiro)
		{
			// The new first output must lie above every input octet in use, so a last input of 7
			// refuses 7 and accepts 8. Operands are reallocated before KDrabevex receives the new
			// value.
			if(getUltimoOctetoEntrada() >= wPrimeiro)
				return false;
			if(!setPrimeiroDrabevexSaidaDigital(wPrimeiro))
				return false;
			AlocarDrabevexs(true);
			KDrabevex.SetPrimeiroOctetoSaida(wPrimeiro);
			return true;
		}

		public abstract ushort GetPrimeiroDrabevexSaidaDigital();
		protected abstract bool setPrimeiroDrabevexSaidaDigital(ushort wPrimeiro);
		#endregion
		
		#region Controle quanto a quantidade maxima de modulos
		/// <summary>
		/// Total de Relações no barrmento atual, no conjunto de todos os módulos.
		/// </summary>
		public int GetQtdRelacoes()
		{
			int res = 0;
			foreach(KModuloHW mod in m_lstModulosHw)
			{
				res += mod.GetQtdRelacoes();
			}
			return res;
		}
		public int GetQtdModulos()
		{
			return m_lstModulosHw.Count;
		}
		
		/// <summary>
		/// quantidade maxima de modulos possivel de se alocar no barramento
		/// </summary>
		public abstract int GetQtdMaximaModulos();
		#endregion
	}
}
