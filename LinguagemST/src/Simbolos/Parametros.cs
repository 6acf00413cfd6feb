/*
 * Keeps an ordered parameter list that admits a symbol only when the validation delegate given at
 * construction accepts it; otherwise it passes back that delegate's error. The object is its own
 * enumerator, so GetEnumerator resets and returns the same cursor.
 */
namespace LinguagemST.Simbolos
{
	using LinguagemST.Erros;
	using System.Collections;

	public class Parametros : IEnumerable, IEnumerator
	{
		public delegate bool ValidarParametro(Simbolo parametro, out Erro erro);

		private readonly ArrayList m_parametros;
		private readonly ValidarParametro m_validar;
		private int m_iIndex;

		public Parametros(ValidarParametro validar)
		{
			m_parametros = new ArrayList();
			m_validar = validar;
			Reset();
		}

		public bool Inserir(Simbolo parametro, out Erro erro)
		{
			if (m_validar(parametro, out erro))
			{
				m_parametros.Add(parametro);
				return true;
			}
			else
				return false;
		}

		public Simbolo this[int iIndex]
		{
			get
			{
				return (Simbolo)m_parametros[iIndex];
			}
		}

		public int Quantidade
		{
			get
			{
				return m_parametros.Count;
			}
		}

		public bool TemParametros
		{
			get
			{
				return (m_parametros.Count > 0);
			}
		}

		public Simbolo[] ToArray()
		{
			Simbolo[] simbolos = new Simbolo[m_parametros.Count];
			m_parametros.CopyTo(simbolos);

			return simbolos;
		}

		#region IEnumerable

		/// <summary>
		/// Because the cursor is shared, starting a second enumeration, even one nested inside a
		/// foreach over this list, restarts the first.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			Reset();
			return this;
		}

		#endregion

		#region IEnumerator

		public object Current
		{
			get
			{
				return m_parametros[m_iIndex];
			}
		}

		public bool MoveNext()
		{
			m_iIndex++;
			return (m_iIndex < m_parametros.Count);
		}

		public void Reset()
		{
			// Starts before the first item, so the first MoveNext moves to index 0.
			m_iIndex = -1;
		}

		#endregion
	}
}
