/*
 * Flat form of one ladder logic as the module file keeps it: the 4-by-8 grid of CWrapperRung
 * cells, indexed by row and column like KLogica. Every cell starts as an empty rung.
 */
namespace Compilador_Ladder
{
	using PelvaBex.Compilador_Ladder;

	/// <summary>
	/// Lógica no formato do arquivo de módulo ladder
	/// </summary>
	public class CWrapperLogica
	{
		private CWrapperRung[,] m_rungs = new CWrapperRung[KLogica.MAX_LIN, KLogica.MAX_COL];

		public CWrapperLogica()
		{
			for (int iLin = 0; iLin < KLogica.MAX_LIN; iLin++)
			{
				for (int iCol = 0; iCol < KLogica.MAX_COL; iCol++)
				{
					m_rungs[iLin, iCol] = new CWrapperRung();
				}
			}
		}

		public void SetRung(int iLin, int iCol, CWrapperRung rung)
		{
			m_rungs[iLin, iCol] = rung;
		}

		public CWrapperRung GetRung(int iLin, int iCol)
		{
			return m_rungs[iLin, iCol];
		}
	}
}
