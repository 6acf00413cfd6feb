/*
 * Forwards rung placement and lookup at a given row and column to the KLogica instance passed in,
 * so callers can work on a logic through this object instead of calling it directly.
 */

namespace PelvaBex.Compilador_Ladder
{
	/// <summary>
	/// Classe wrapper para a classe KLogica
	/// </summary>
	public class KWrapperLogica
	{
		#region Construtor

		/// <summary>
		///  Construtor da classe.
		/// </summary>
		public KWrapperLogica() {}

		#endregion Construtor

		/// <summary>
		/// Chamada do método KLogica.setRung
		/// </summary>
		/// <param name="kLogica">Logica que terá a rung inserida</param>
		/// <param name="l">linha</param>
		/// <param name="c">coluna</param>
		/// <param name="kRung">Contatos e bobinas da rung</param>
		/// <returns>verdadeira se foi bem sucedida</returns>
		public bool SetRung( KLogica kLogica, int l, int c, KRung kRung)
		{
			// The result of setRung is not looked at, so this method always returns true.
			kLogica.setRung( l, c, kRung);	
			return true;
		}

		/// <summary>
		/// Pega a rung em uma determinada coluna e linha
		/// </summary>
		/// <param name="kLogica">Logica que terá a rung buscada</param>
		/// <param name="l">linha</param>
		/// <param name="c">coluna</param>
		/// <returns>Rung</returns>
		public KRung GetRung(KLogica kLogica, int l, int c)
		{
			return kLogica.getRung(l, c);
		}
	}
}
