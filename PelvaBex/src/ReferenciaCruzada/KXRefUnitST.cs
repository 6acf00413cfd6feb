/*
 * Cross-reference entry for a use of an operand in structured text. A LocalModulo value says
 * whether the use sits in the code, where line and column apply, or among the diagnostic or
 * temporary operands, which have no position. GetLocalizacao picks its text from that value, and
 * GetObservacao returns the detail text as stored.
 */
using System;
using PelvaBex.Compilador_Ladder;
using Drabevex;
using PelvaBex.Verificador;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.ReferenciaCruzada
{

    /// <summary>
    /// Classe que contém o elemento de referência cruzada do ST
    /// </summary>
	public class KXRefUnitST : KXRefUnit
	{
        // Enumeração que define o LocalModulo
        public enum LocalModulo
        {
            /// <summary>
            /// Explicit values 0 to 2; GetLocalizacao has a case for each, and any other value
            /// makes it throw.
            /// </summary>
            Codigo = 0,
            DrabevexDiagnostico = 1,
            DrabevexTemporario = 2,
        };

        ////////////////////////////////////////////////////////////////
        //
        // Métodos da Classe
        //
        ////////////////////////////////////////////////////////////////  
        /// <summary>
        /// Construtor
        /// </summary>
        /// <remarks>Inicia as variáveis com valores default</remarks>
		public KXRefUnitST()
		{
			// Inicializa as variáveis membro da classe
			m_iColuna = 0;
			m_iLinha = 0;
			m_strObsDetalhe = "";
			m_localModulo = LocalModulo.Codigo;
		}

        public LocalModulo GetLocalModulo()
        {
            return m_localModulo;
        }

        public void SetLocalModulo(LocalModulo localModulo)
        {
            m_localModulo = localModulo;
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

        /// <summary>
        /// Retorna o local modulo de acordo com a variavel membro do modulo
        /// </summary>
        /// <returns>string do local modulo.</returns>
		public override string GetLocalizacao()
		{
            switch (m_localModulo)
            {
                case LocalModulo.Codigo: return string.Format("Linha {0}, Coluna {1}",
                                                                    m_iLinha, m_iColuna);
                // Diagnostic and temporary operands get a localized label from the KStringTable
                // singleton instead of a position.
                case LocalModulo.DrabevexDiagnostico: return (KStringTable.GetInstance()).GetString("IDS_DRABEVEX_DIAGNOSTICO");
                case LocalModulo.DrabevexTemporario: return (KStringTable.GetInstance()).GetString("IDS_DRABEVEX_TEMPORARIO");
                // A LocalModulo value with no case, such as an integer cast to the enum, throws
                // ArgumentException rather than returning text.
                default: throw new ArgumentException("Esqueceram de colocar mais uma opção no switch"); 
            }
		}

        /// <summary>
        /// Retorna a observação referente a este acesso.
        /// </summary>
        /// <returns>String</returns>
		public override string GetObservacao()
		{
			return m_strObsDetalhe;
		}

		public void SetObsDetalhe(string strObs)
		{
			m_strObsDetalhe = strObs;
		}

        public override KXRefUnit Clone()
        {
            // Shallow copy by MemberwiseClone; the base operand range object is shared with the
            // entry it was copied from.
            return (KXRefUnit)MemberwiseClone();
        }

        ////////////////////////////////////////////////////////////////
        //
        // Variáveis da Classe
        //
        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Guarda a coluna onde o drabevex foi usado
        /// </summary>
        int m_iColuna;

        /// <summary>
        /// Guarda a linha onde o drabevex foi usado
        /// </summary>
        int m_iLinha;

        /// <summary>
        /// Guarda a observação associada ao uso do drabevex
        /// </summary>
        string m_strObsDetalhe;

        /// <summary>
        /// Guarda o dispositivo onde o drabevex foi usado
        /// </summary>
        LocalModulo m_localModulo;

	}
}
