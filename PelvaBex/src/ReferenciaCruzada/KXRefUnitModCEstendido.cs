/*
 * Cross-reference entry for an operand used in an extended configuration register: the location is
 * the register id, whose screen name comes from KModuloConfigEstendido.GetNomeTelaModCEstendido,
 * and a free observation text goes with it. Clone makes the shallow copy that KXRefLista stores
 * and hands out.
 */
using Drabevex;
using PelvaBex.Compilador_Ladder;
using PelvaBex.Verificador;
using PelvaBex.ModuloSW;
using PelvaBex.Registro.ModuloC;

namespace PelvaBex.ReferenciaCruzada
{
    /// <summary>
    /// Classe que contém o elemento de referência cruzada do sistema offboard estendido
    /// </summary>
	public class KXRefUnitModCEstendido : KXRefUnit
	{
        ////////////////////////////////////////////////////////////////
        //
        // Métodos da Classe
        //
        ////////////////////////////////////////////////////////////////  
        /// <summary>
        /// Construtor
        /// </summary>
        /// <remarks>Inicia as variáveis com valores default</remarks>
		public KXRefUnitModCEstendido()
		{
			// Inicializa as variáveis membro da classe
			m_idregTela = KRegistro.IDRegistrosModC.idRegC2ProfibusAL; //valor default
			// The register id starts as idRegC2ProfibusAL rather than an undefined value, so an
			// entry whose SetTela is never called reports that register's screen as its location.
			m_strObservacao = "";
		}

		public override string GetLocalizacao()
		{
			// The name is looked up on each call from the current register id.
			return (KModuloConfigEstendido.GetNomeTelaModCEstendido(m_idregTela));
		}

		public override string GetObservacao()
		{
			return m_strObservacao;
		}

		public void SetObservacao(string strObs)
		{
			m_strObservacao = strObs;
		}

		public void SetTela(KRegistro.IDRegistrosModC idregTela)
		{
			m_idregTela = idregTela;
		}

		public KRegistro.IDRegistrosModC GetTela()
		{
			return m_idregTela;
		}

        public override KXRefUnit Clone()
        {
            // Shallow copy; the base operand range object stays shared with the entry it was
            // copied from.
            return (KXRefUnit)MemberwiseClone();
        }

        ////////////////////////////////////////////////////////////////
        //
        // Variáveis da Classe
        //
        ////////////////////////////////////////////////////////////////
        /// <summary>
        /// Guarda a observação associada ao uso do drabevex
        /// </summary>
        string m_strObservacao;

        /// <summary>
        /// Guarda a tela onde o drabevex foi usado
        /// </summary>
        KRegistro.IDRegistrosModC m_idregTela;
	}
}
