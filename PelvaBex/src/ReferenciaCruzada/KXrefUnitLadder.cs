/*
 * Cross-reference entry for a ladder instruction: it stores the instruction id and the logic, line
 * and column where the operand is used, plus an optional detail text. KXRefLista filters on the
 * instruction and logic number, and KXRefListaLadder sets line, column and logic on many entries
 * at once.
 */
using System;
using PelvaBex.Compilador_Ladder;
using Drabevex;

namespace PelvaBex.ReferenciaCruzada
{

    /// <summary>
    /// Classe de RefCruzada que contém informações especificas para o ladder
    /// </summary>
    /// <remarks>
    /// Essa classe é usada para guardar informações de localização da instrução
    /// e o tipo da instrução que acessa o drabevex
    /// </remarks>
	public class KXrefUnitLadder : KXRefUnit
	{
        public KXrefUnitLadder()
		{
			m_iLogica = 0;
			m_iColuna = 0;
            m_iLinha = 0;
			m_strObsDetalhe = "";
        }

        public KInstrucao.IdInstrucao GetInstrucao()
		{
			return m_instrucao;
		}

		public void SetInstrucao(KInstrucao.IdInstrucao instrucao)
		{
			m_instrucao = instrucao;
		}

		public int GetLogica()
		{
			return m_iLogica;
		}

		public void SetLogica(int iNum)
		{
			m_iLogica = iNum;
		}
			
		public int GetColuna()
		{
			return m_iColuna;
		}

		public void SetColuna(int iNum)
		{
			m_iColuna = iNum;
		}

		public int GetLinha()
		{
			return m_iLinha;
		}
		public void SetLinha(int iNum)
		{
			m_iLinha = iNum;
		}

		public override string GetLocalizacao()
		{
			string strLocaliza = String.Format("Lógica {0}, Linha {1}, Coluna {2}", 
				m_iLogica, m_iLinha, m_iColuna);
			return strLocaliza;
		}

		public override string GetObservacao()
		{
			// With no detail the text is only the instruction name; otherwise the detail follows
			// after " - ".
			if (m_strObsDetalhe == "")
			{
                return (KInstrucao.ToString(m_instrucao));
			}
            return (KInstrucao.ToString(m_instrucao) + " - " + m_strObsDetalhe);  
		}

		public void SetObsDetalhe(string strObs)
		{
			m_strObsDetalhe = strObs;
		}

        public override KXRefUnit Clone()
        {
            KXrefUnitLadder ladder;
            // A shallow copy; the base class's operand range object is shared with the entry it
            // was copied from.
            ladder = (KXrefUnitLadder)this.MemberwiseClone();

            return ladder;
        }

        private KInstrucao.IdInstrucao m_instrucao;
        int m_iLogica;
        int m_iColuna;
        int m_iLinha;
        string m_strObsDetalhe;

	}
}
