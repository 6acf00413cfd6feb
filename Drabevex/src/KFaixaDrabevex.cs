/*
 * Describes a run of consecutive operands as an initial operand plus a count of items. It answers
 * containment and overlap questions about operands and other ranges by comparing bit indexes. The
 * initial operand is held as a private clone and handed out as clones, so callers cannot change it
 * in place. A count of zero makes the range contain and overlap nothing.
 */
using System;

namespace Drabevex
{
	[Serializable]
	public class KFaixaDrabevex
	{
		#region Construtores e destrutor

		public KFaixaDrabevex()
		{
			m_iTamanhoFaixa = 1;
		}
		
		public KFaixaDrabevex( KDrabevex op, int iTamFaixa )
		{
			m_iTamanhoFaixa = iTamFaixa;
			SetDrabevexInicial(op);
		}
		
		public KFaixaDrabevex( string strOper, int iTamFaixa )
		{
			m_iTamanhoFaixa = iTamFaixa;

			KDrabevex op = new KDrabevex(strOper);
			SetDrabevexInicial( op );
		}

		#endregion

		#region métodos principais

		public virtual bool SetTamanho( int iTam )
		{
			m_iTamanhoFaixa = iTam;
			return true;
		}
		
		public virtual int GetTamanho()
		{
			return m_iTamanhoFaixa;
		}
		
		/// <summary>
		/// Virtual so that a subclass can recompute its size whenever the start operand changes.
		/// </summary>
		public virtual bool SetDrabevexInicial( KDrabevex opOperInicial )
		{
			m_opOperInicial = opOperInicial.Clone();
			return true;
		}

		/// <summary>
		/// Returns false and keeps the current operand when the text does not parse.
		/// </summary>
		public bool SetDrabevexInicial(string strOper, bool isPodePosicaoTabela)
		{
			KDrabevex drabevex = new KDrabevex();
			if (!drabevex.SetDrabevex(strOper, isPodePosicaoTabela))
				return false;
			return SetDrabevexInicial(drabevex);
		}
		
		public bool SetDrabevexInicial(string strOper)
		{
			KDrabevex drabevex = new KDrabevex();
			if (!drabevex.SetDrabevex(strOper))
				return false;
			return SetDrabevexInicial(drabevex);
		}

		public KDrabevex GetDrabevexInicial()
		{
			return m_opOperInicial.Clone();
		}
		
		/// <summary>
		/// The initial operand advanced by size minus one through the KDrabevex + operator: size 1
		/// gives the initial operand itself, and size 4 gives the initial operand plus 3.
		/// </summary>
		public KDrabevex GetDrabevexFinal()
		{
			KDrabevex op = new KDrabevex();
			op = m_opOperInicial.Clone();
			op += (m_iTamanhoFaixa-1);
			return op;
		}

		/// <summary>
		/// A size above one uses the IDS_FAIXA_DRABEVEX format with the first and last operand. A
		/// size of one shows just the operand, and a size of zero or less gives an empty string. An
		/// invalid range always shows a single space.
		/// </summary>
		public override string ToString()
		{
			string retorno = "";

			if (m_iTamanhoFaixa > 1)
			{
				retorno = String.Format(	KStringTable.GetInstance().GetString("IDS_FAIXA_DRABEVEX"),
					m_opOperInicial.ToString(),
					GetDrabevexFinal().ToString());
			}
			
			if (m_iTamanhoFaixa == 1)
			{
				retorno = m_opOperInicial.ToString();
			}

			if (!IsFaixaValida())
			{
				retorno = " ";
			}

			return retorno;
		}

		/// <summary>
		/// A positioned table range is invalid when its last position, which is position plus size
		/// minus one, exceeds POSICAO_MAXIMA_TABELA; for example, starting at position 5 with size
		/// 3 needs a maximum of at least 7. A range that starts at AL_NOP is also invalid.
		/// </summary>
		public bool IsFaixaValida()
		{
			if (	m_opOperInicial.IsPosicaoTabela() &&
					m_opOperInicial.GetPosicaoTabela()+m_iTamanhoFaixa-1 
						> KDrabevex.POSICAO_MAXIMA_TABELA)
					return false;

			if (m_opOperInicial.GetTipo() == KDrabevex.TipoDrabevex.AL_NOP)
				return false;
			return true;
		}

		public bool Contem( KDrabevex oper )
		{
			// se tamanho 0, nao contem nada
			if (m_iTamanhoFaixa == 0)
				return false;

			KDrabevex operFinal = GetDrabevexFinal();
			// os tipos dos drabevexs devem ser iguais
			if (	oper.GetTipo() == m_opOperInicial.GetTipo() &&
					oper.IsTabela() == m_opOperInicial.IsTabela() &&
					oper.IsConstante() == m_opOperInicial.IsConstante() )
			{
				// no caso de this estar posicionado mas oper nao, entao oper nao esta contido
				if (	m_opOperInicial.IsPosicaoTabela() &&
						!oper.IsPosicaoTabela() )
					return false;

				// no caso de ambos estarem posicionados mas com posicoes diferentes,
				// entao nao esta contido
				if (	m_opOperInicial.IsPosicaoTabela() &&
						oper.IsPosicaoTabela() &&
						m_opOperInicial.GetEndereco() != oper.GetEndereco() )
					return false;
				
				// Contained means the operand's bit span lies inside the span from the range's
				// first bit to the final operand's last bit.
				if (	oper.GetIndicePrimeiroBit() >= m_opOperInicial.GetIndicePrimeiroBit() &&
						oper.GetIndiceUltimoBit() <= operFinal.GetIndiceUltimoBit())
					return true;
			}

			return false;
		}

		/// <summary>
		/// Apart from the table cases, overlap means the operand's first or last bit falls inside
		/// the range's bit span.
		/// </summary>
		public bool IsFaixaSobrePoe( KDrabevex oper )
		{
			// se tamanho 0, nao sobrepoe nada
			if (m_iTamanhoFaixa == 0)
				return false;

			KDrabevex operFinal = GetDrabevexFinal();
			// ambos os tipos dos drabevexs devem ser iguais
			if (	oper.GetTipo() == m_opOperInicial.GetTipo() &&
					oper.IsTabela() == m_opOperInicial.IsTabela() &&
					oper.IsConstante() == m_opOperInicial.IsConstante() )
			{
				// no caso de this ser tabela sem posição, este representa tudo
				// entao, para se sobrepor, o parametro deve ser tabela, e ambas as posições 
				// na tabela devem ser iguais
				if (	m_opOperInicial.IsTabela() &&
						!m_opOperInicial.IsPosicaoTabela() )
				{
					// A table without a position stands for the whole table here, so it is
					// compared only by address.
					if (	oper.IsTabela() ||
							oper.IsPosicaoTabela() )
						if (m_opOperInicial.GetEndereco() == oper.GetEndereco())
							return true;
					return false;
				}

				// no caso do parametro ser tabela sem posição, ele representa tudo
				// entao, para se sobrepor, this deve ser tabela, e ambas as posições 
				// na tabela devem ser iguais
				if (	oper.IsTabela() &&
						!oper.IsPosicaoTabela() )
				{
					if (	m_opOperInicial.IsTabela() ||
							m_opOperInicial.IsPosicaoTabela() )
						if (m_opOperInicial.GetEndereco() == oper.GetEndereco())
							return true;
					return false;
				}

				// no caso de ambos estarem posicionados mas com posicoes diferentes,
				// entao nao sobrepoe
				if (	m_opOperInicial.IsPosicaoTabela() &&
						oper.IsPosicaoTabela() &&
						m_opOperInicial.GetEndereco() != oper.GetEndereco() )
					return false;

				// se posição inicial do oper esta compreendida em this, sobrepoe
				if (	oper.GetIndicePrimeiroBit() >= m_opOperInicial.GetIndicePrimeiroBit() &&
						oper.GetIndicePrimeiroBit() <= operFinal.GetIndiceUltimoBit())
					return true;

				// se posição final do oper esta compreendida em this, sobrepoe
				if (	oper.GetIndiceUltimoBit() >= m_opOperInicial.GetIndicePrimeiroBit() &&
						oper.GetIndiceUltimoBit() <= operFinal.GetIndiceUltimoBit())
					return true;
			}

			return false;
		}

		/// <summary>
		/// True when both the first and the last operand of the other range are contained.
		/// </summary>
		public bool Contem( KFaixaDrabevex fop )
		{
			// se tamanho 0, nao contem nada
			if (m_iTamanhoFaixa == 0)
				return false;

			if (	Contem( fop.GetDrabevexInicial() ) &&
					Contem( fop.GetDrabevexFinal() ))
				return true;

			return false;
		}

		/// <summary>
		/// Uses the same rules as the operand overload, plus the case where the other range starts
		/// at or before this one and ends at or after it, enclosing it entirely.
		/// </summary>
		public bool IsFaixaSobrePoe( KFaixaDrabevex fop )
		{
			// se tamanho 0, nao sobrepoe nada
			if (m_iTamanhoFaixa == 0)
				return false;

			KDrabevex operFinal = GetDrabevexFinal();
			// ambos os tipos dos drabevexs devem ser iguais
			if (	fop.GetDrabevexInicial().GetTipo() == m_opOperInicial.GetTipo() &&
					fop.GetDrabevexInicial().IsTabela() == m_opOperInicial.IsTabela() &&
					fop.GetDrabevexInicial().IsConstante() == m_opOperInicial.IsConstante() )
			{
				// no caso de this ser tabela sem posição, este representa tudo
				// entao, para se sobrepor, o parametro deve ser tabela, e ambas as posições 
				// na tabela devem ser iguais
				if (	m_opOperInicial.IsTabela() &&
						!m_opOperInicial.IsPosicaoTabela() )
				{
					if (	fop.GetDrabevexInicial().IsTabela() ||
							fop.GetDrabevexInicial().IsPosicaoTabela() )
						if (m_opOperInicial.GetEndereco() == fop.GetDrabevexInicial().GetEndereco())
							return true;
					return false;
				}

				// no caso do parametro ser tabela sem posição, ele representa tudo
				// entao, para se sobrepor, this deve ser tabela, e ambas as posições 
				// na tabela devem ser iguais
				if (	fop.GetDrabevexInicial().IsTabela() &&
						!fop.GetDrabevexInicial().IsPosicaoTabela() )
				{
					if (	m_opOperInicial.IsTabela() ||
							m_opOperInicial.IsPosicaoTabela() )
						if (m_opOperInicial.GetEndereco() == fop.GetDrabevexInicial().GetEndereco())
							return true;
					return false;
				}

				// no caso de ambos estarem posicionados mas com posicoes diferentes,
				// entao nao sobrepoe
				if (	m_opOperInicial.IsPosicaoTabela() &&
						fop.GetDrabevexInicial().IsPosicaoTabela() &&
						m_opOperInicial.GetEndereco() != fop.GetDrabevexInicial().GetEndereco() )
					return false;

				// se posição inicial da faixa esta compreendida em this, sobrepoem
				if (	fop.GetDrabevexInicial().GetIndicePrimeiroBit() >= m_opOperInicial.GetIndicePrimeiroBit() &&
						fop.GetDrabevexInicial().GetIndicePrimeiroBit() <= operFinal.GetIndiceUltimoBit())
					return true;

				// se posição final da faixa esta compreendida em this, sobrepoe
				if (	fop.GetDrabevexFinal().GetIndiceUltimoBit() >= m_opOperInicial.GetIndicePrimeiroBit() &&
						fop.GetDrabevexFinal().GetIndiceUltimoBit() <= operFinal.GetIndiceUltimoBit())
					return true;

				// se posição inicial da faixa anterior a this e
				// se posição final da faixa posterior a this, sobrepoe
				if (	fop.GetDrabevexInicial().GetIndicePrimeiroBit() <= m_opOperInicial.GetIndicePrimeiroBit() &&
						fop.GetDrabevexFinal().GetIndiceUltimoBit() >= operFinal.GetIndiceUltimoBit())
					return true;
			}

			return false;
		}

		/// <summary>
		/// The copy gets its own initial operand, so changing it does not affect the original.
		/// </summary>
		public virtual KFaixaDrabevex Clone()
		{
			KFaixaDrabevex op = (KFaixaDrabevex)base.MemberwiseClone();
			op.m_opOperInicial = m_opOperInicial.Clone();
			return op;
		}

		#endregion

		#region Propriedades

		private string text
		{
			get
			{
				string aux = ToString();
				aux += " Tamanho = "+  m_iTamanhoFaixa.ToString();

				return aux;
			}
		}
		#endregion

		#region Variaveis membro
		/// <summary>
		/// Number of operands in the range, counted in items rather than bytes.
		/// </summary>
		int m_iTamanhoFaixa;
		/// <summary>
		/// Starts as a default KDrabevex, which the range holds until an operand is set.
		/// </summary>
		KDrabevex m_opOperInicial = new KDrabevex();
		#endregion

		/// <summary>
		/// Equal when both size and initial operand are equal. Because the exact types must match,
		/// a subclass instance never equals a base instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			KFaixaDrabevex fop1 = (KFaixaDrabevex)obj;

			if (m_iTamanhoFaixa != fop1.m_iTamanhoFaixa)
				return false;

			if (!m_opOperInicial.Equals(fop1.m_opOperInicial))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			return m_iTamanhoFaixa ^ m_opOperInicial.GetHashCode();
		}

		/// <summary>
		/// Applies only when the substitution's source range contains this whole range. The
		/// substitution runs on a copy, so a failed operand substitution leaves this range
		/// unchanged.
		/// </summary>
		public bool Substituir( KOpcoesSubstituicao substituicao )
		{
			if (!substituicao.GetFaixaOperOrigem().Contem(this))
				return false;
			
			KDrabevex operAux = GetDrabevexInicial();
			if (!operAux.Substituir( substituicao ))
				return false;

			return SetDrabevexInicial( operAux );
		}

		/// <summary>
		/// Bytes per operand of the initial type times the item count; for example, 2 bytes per
		/// operand and a size of 5 give 10.
		/// </summary>
		public int GetQtdBytes()
		{
			return KDrabevex.GetQtdBytesOper(m_opOperInicial.GetTipo()) * m_iTamanhoFaixa;
		}
	}
}
