/*
 * Holds one forced point: an operand and the byte it is forced to. The operand is cloned on the
 * way in and on the way out, so callers never hold the stored instance, and KListaPontosForcados
 * relies on this when it rewrites the operand it gets. Equals is not overridden, so list
 * membership checks on these objects compare references.
 */
namespace PelvaBex.Comunicacao
{
	#region Using
	using Drabevex;
	#endregion

	/// <summary>
	/// Esta classe representa um ponto forçado, ou seja, um drabevex 
	/// e o valor para o qual foi forçado.
	/// </summary>
	public class KUmPontoForcado
	{
		#region Atributos
		
		/// <summary>
		/// Drabevex forçado.
		/// </summary>
		private KDrabevex m_oper = new KDrabevex();

		/// <summary>
		/// Valor forçado.
		/// </summary>
		private byte m_byteValorForcado = 0;
		#endregion
		#region Métodos públicos
		
		/// <summary>
		/// Obtém o drabevex atual.
		/// @return O método devolve o drabevex atual.
		/// </summary>
		public KDrabevex GetOper()
		{
			// Each call returns a new copy, so changing it leaves this point untouched.
			return m_oper.Clone();
		}		
		
		/// <summary>
		/// Obtém o valor forçado atual.
		/// @return O método devolve o valor forçado atual.
		/// </summary>
		public byte GetValorForcado()
		{
			return m_byteValorForcado;
		}		

		/// <summary>
		/// Permite alterar o drabevex atual.
		/// @param oper (in) O drabevex a ser forçado.
		/// @return O método devolve sucesso (true) ao alterar o drabevex na
		/// classe.
		/// </summary>
		public bool SetOper(KDrabevex oper)
		{
			// A null operand throws NullReferenceException here when Clone is called.
			m_oper = oper.Clone();

			// Always true.
			return true;
		}		

		/// <summary>
		/// Permite alterar o valor forçado para o drabevex atual.
		/// @param byteValorForcado (in) O valor forçado.
		/// @return O método devolve sucesso (true) ao alterar o valor forçado
		/// para o drabevex na classe.
		/// </summary>
		public bool SetValorForcado(byte byteValorForcado)
		{
			m_byteValorForcado = byteValorForcado;

			return true;
		}
		#endregion
	}
}
