/*
 * Ladder list helpers that stamp one line and column, or one logic number, on every stored unit;
 * any entry that isn't a KXrefUnitLadder makes the foreach cast throw.
 */
namespace PelvaBex.ReferenciaCruzada
{
	public class KXRefListaLadder : KXRefLista
	{
        /// <summary>
        /// Construtor
        /// </summary>
		public KXRefListaLadder()
		{
		}
		public void SetLinhaColuna(int l, int c)
		{
			foreach (KXrefUnitLadder unit in m_xrefALista)
			{
				unit.SetLinha(l);
				unit.SetColuna(c);
			}
		}
		public void SetLogica(int iLogica)
		{
			foreach (KXrefUnitLadder unit in m_xrefALista)
			{
				unit.SetLogica(iLogica);
			}
		}

	}
}
