/*
 * Keeps cross-reference units, each recording one read or write of an operand range, in an
 * ArrayList and hands out filtered copies of it. Add and GetOcorrencia both go through Clone, so a
 * unit passed in or read out is a different object from the one the list keeps, while
 * SetModuloFaixaOcorrencia changes the stored units in place. Each filter builds a new KXRefLista,
 * keyed either on a ladder instruction with an optional logic range or on overlap with an operand
 * range.
 */
using System;
using System.Collections;
using PelvaBex.Compilador_Ladder;
using Drabevex;


namespace PelvaBex.ReferenciaCruzada
{
    /// <summary>
    /// Lista de unidades de referência cruzada
    /// </summary>
    ////////////////////////////////////////////////////////////////
	public class KXRefLista
    {
        ////////////////////////////////////////////////////////////////
        //
        // Variáveis da classe
        //
        ////////////////////////////////////////////////////////////////
		protected ArrayList m_xrefALista = new ArrayList();
		
        ////////////////////////////////////////////////////////////////
        //
        // Métodos da Classe
        //
        ////////////////////////////////////////////////////////////////  
        /// <summary>
        /// Construtor
        /// </summary>
		public KXRefLista()
		{
		}

        ////////////////////////////////////////////////////////////////
        //
        // Métodos de acesso
        //
        ////////////////////////////////////////////////////////////////  
        /// <summary>
        /// Obtém a quantidade de ocorrências da lista
        /// </summary>
        /// <returns> quantidade </returns>
		public int GetQtdOcorrencias()
		{
			return m_xrefALista.Count;
		}

		public bool Add(KXRefUnit xref)
		{
			m_xrefALista.Add(xref.Clone());
			return true;
		}

		/// <summary>
		/// Copies each entry through GetOcorrencia, which already clones, so the two lists keep
		/// distinct unit objects.
		/// </summary>
		public bool AddLista(KXRefLista xrefLista)
		{
			for (int i = 0; i < xrefLista.GetQtdOcorrencias(); i++)
			{
				m_xrefALista.Add(xrefLista.GetOcorrencia(i));
			}
			return true;
		}

		public void ZerarLista()
		{
            /////////
            // Classe array list faz o delete dos objetos
            // presentes na lista
			m_xrefALista.Clear();
		}

        //
        // Métodos de acesso
        //

		public KXRefLista GetListaFiltrada(KInstrucao.IdInstrucao instrucao)
		{
			// A logic count of zero turns off the range test, keeping every ladder unit with this
			// instruction.
			return GetListaFiltrada(instrucao, 0, 0);
		}

		public KXRefLista GetListaFiltrada(KInstrucao.IdInstrucao instrucao, int iLogicaInicial, int iQtdLogicas)
		{
            //////////////////////////
            // Cria a nova lista
            /////////////////////////
			KXRefLista listaFiltrada = new KXRefLista();

            //////////////////////////////
            // Verifica quais condicoes 
            /////////////////////////////
			for (int i = 0; i < m_xrefALista.Count; i++)
			{
				// Units of any other kind give null here and are skipped.
				KXrefUnitLadder xrefPosicao = m_xrefALista[i] as KXrefUnitLadder;
				if (xrefPosicao != null)
				{
					if (xrefPosicao.GetInstrucao() == instrucao)
					{
						if (iQtdLogicas == 0)
						{
							listaFiltrada.Add(xrefPosicao);
						}
						else
						{
							// Keeps logics iLogicaInicial to iLogicaInicial + iQtdLogicas - 1:
							// start 5 and count 3 keep logics 5, 6 and 7.
							if (xrefPosicao.GetLogica() >= iLogicaInicial &&
                                xrefPosicao.GetLogica() <= iLogicaInicial + iQtdLogicas - 1)
							{
								listaFiltrada.Add(xrefPosicao);
							}
						}
					}
				}
			}
			return listaFiltrada;
		}

		/// <summary>
		/// Keeps units of every kind whose operand range overlaps fop, stored as clones through
		/// Add.
		/// </summary>
		public KXRefLista GetListaFiltrada(KFaixaDrabevex fop)
		{
            /////////////////////////
            // Cria a lista filtrada
			KXRefLista listaFiltrada = new KXRefLista();

            //////////////////////////////
            // Seleciona os elementos 
            // com base na faixa
			for (int i = 0; i < m_xrefALista.Count; i++)
			{
                ///////////////////////////
                // Verifica se o elemento 
                // faz parte da sobreposicao
                if (((KXRefUnit)m_xrefALista[i]).GetFaixaDrabevex().IsFaixaSobrePoe(fop))
				{
					listaFiltrada.Add((KXRefUnit)m_xrefALista[i]);
				}
			}
			return listaFiltrada;
		}

		/// <summary>
		/// True at the first unit whose range contains oper; an empty list gives false.
		/// </summary>
		public bool Contem(KDrabevex oper)
		{
			foreach (KXRefUnit unit in m_xrefALista)
			{
				if (unit.GetFaixaDrabevex().Contem(oper))
					return true;
			}
			return false;
		}

        /// <summary>
        /// Retorna objeto de referencia cruzada da lista de acordo com a ocorrencia
        /// </summary>
        /// <param name="iOcorrencia">Ocorrencia que deseja-se saber</param>
        /// <returns>objeto KXRefUnit da ocorrencia desejada</returns>
		public KXRefUnit GetOcorrencia(int iOcorrencia)
		{
			// Callers get a clone; an index outside 0 to Count - 1 makes the ArrayList indexer
			// throw ArgumentOutOfRangeException.
			return ((KXRefUnit)m_xrefALista[iOcorrencia]).Clone();
		}

        public bool SetModuloFaixaOcorrencia(int iPrimeiraOcorrencia, int iQtdOcorrencia, string strNomeModulo)
        {
            int iQtd = iPrimeiraOcorrencia + iQtdOcorrencia;

            // Changes nothing if the range runs past the end: with 10 entries, start 8 and count 3
            // give 11 and return false, while start 7 and count 3 rename entries 7, 8 and 9.
            if (iQtd > m_xrefALista.Count)
            {
                return false;
            }

            for (int i = iPrimeiraOcorrencia; i < iQtd; i++)
            {
                ((KXRefUnit)m_xrefALista[i]).SetModulo(strNomeModulo);
            }
            return true;
        }

	}
}
