/*
 * Cross-reference entry for an operand used on a configuration screen: it stores which screen, as
 * a KTelasModCMToolXE.TelasModuloC value, and a free observation text. GetLocalizacao turns the
 * stored screen into its display name through KTelasModCMToolXE.GetNomeTela, and Clone makes the
 * shallow copy KXRefLista stores and hands out.
 */
using Drabevex;
using PelvaBex.Compilador_Ladder;
using PelvaBex.Verificador;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.ReferenciaCruzada
{
    /// <summary>
    /// Classe que contém o elemento de referência cruzada do Módulo C
    /// </summary>
	public class KXRefUnitModC : KXRefUnit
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
		public KXRefUnitModC()
		{
			// Inicializa as variáveis membro da classe
			m_tmcTela = KTelasModCMToolXE.TelasModuloC.tmcIndefinida;
			// The screen starts as tmcIndefinida, so GetLocalizacao names that value until SetTela
			// is called; the observation starts empty.
			m_strObservacao = "";
		}

		public override string GetLocalizacao()
		{
			return (KTelasModCMToolXE.GetNomeTela(m_tmcTela));
		}

		public override string GetObservacao()
		{
			return m_strObservacao;
		}

		public void SetObservacao(string strObs)
		{
			m_strObservacao = strObs;
		}

		public void SetTela(KTelasModCMToolXE.TelasModuloC tmcTela)
		{
			m_tmcTela = tmcTela;
		}

		public KTelasModCMToolXE.TelasModuloC GetTela()
		{
			return m_tmcTela;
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
        KTelasModCMToolXE.TelasModuloC m_tmcTela;
	}
}
