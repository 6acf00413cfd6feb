/*
 * Integer range built from two constant integer symbols; it keeps both the symbols and their int
 * values. Criar returns null instead of a range when the lower bound is above the upper one.
 */
using System;
using LinguagemST.Simbolos;
using LinguagemST.AnaliseSemantica.Util;

namespace LinguagemST.AnaliseSemantica.Util
{
	/// <summary>
	/// Summary description for Faixa.
	/// </summary>
	internal class Faixa
	{
		static readonly int MENOR_LIMITE_FAIXA = Int32.MinValue,
			MAIOR_LIMITE_FAIXA = Int32.MaxValue;		

		readonly int m_iLimiteInferior, m_iLimiteSuperior;
		readonly Simbolo m_limiteInferior, m_limiteSuperior;

		private Faixa(Simbolo limiteInferior,int iLimiteInferior,
			Simbolo limiteSuperior,int iLimiteSuperior)
		{
			this.m_iLimiteInferior = iLimiteInferior;
			this.m_iLimiteSuperior = iLimiteSuperior;
			this.m_limiteInferior = limiteInferior;
			this.m_limiteSuperior = limiteSuperior;
		}

		private static bool validarFaixa(int iLimiteInferior, int iLimiteSuperior)
		{			
			// Any int already lies within the Int32 limits, so the result turns on the ordering:
			// for example, 3..5 passes and 5..3 fails.
			return iLimiteInferior >= MENOR_LIMITE_FAIXA && iLimiteInferior <= MAIOR_LIMITE_FAIXA &&
				iLimiteSuperior >= MENOR_LIMITE_FAIXA && iLimiteSuperior <= MAIOR_LIMITE_FAIXA &&
				iLimiteInferior <= iLimiteSuperior;
		}

		public static Faixa Criar(Simbolo limiteInferior, Simbolo limiteSuperior)
		{
			// Both bounds must be non-null and of ConstantIntegerType; otherwise an argument
			// exception is thrown before any conversion.
			if(limiteInferior == null)
				throw new ArgumentNullException();
			if(!(limiteInferior.DataType is ConstantIntegerType)) 
				throw new ArgumentException();

			if(limiteSuperior == null)
				throw new ArgumentNullException();
			if(!(limiteSuperior.DataType is ConstantIntegerType)) 
				throw new ArgumentException();

			int iLimiteInferior = limiteInferior.ConverterParaInt32(),
				iLimiteSuperior = limiteSuperior.ConverterParaInt32();

			return validarFaixa(
				iLimiteInferior, 
				iLimiteSuperior) ? 
				new Faixa(limiteInferior, iLimiteInferior, limiteSuperior, iLimiteSuperior) :
				null;
		}

		public int NumeroLimiteInferior
		{
			get { return m_iLimiteInferior; }
		}

		public int NumeroLimiteSuperior
		{
			get { return m_iLimiteSuperior; }
		}

		public Simbolo LimiteInferior
		{
			get { return m_limiteInferior; }
		}

		public Simbolo LimiteSuperior
		{
			get { return m_limiteSuperior; }
		}

		public bool TestarSobreposicao(Faixa faixa)
		{
			// When this range starts first, the result is true if it ends before the other starts.
			// For example, 1..3 against 5..8 is true and 1..6 against 5..8 is false. The next
			// branch is the mirror case.
			if(m_iLimiteInferior < faixa.m_iLimiteInferior)
				return m_iLimiteSuperior < faixa.m_iLimiteInferior;

			if(m_iLimiteInferior > faixa.m_iLimiteInferior)
				return faixa.m_iLimiteSuperior < m_iLimiteInferior;

			return false;
		}
	}
}
