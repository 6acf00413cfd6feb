/*
 * Occurrence located on a screen of module C, identified by a KTelasModCMToolXE.TelasModuloC
 * value. Its location text is the screen name looked up from that value. The overlap check creates
 * it for module C references, and the declaration comparison in KVerificadorEnvioModulo creates it
 * for the declaration-operands screen.
 */
using PelvaBex.ModuloSW;

namespace PelvaBex.Verificador
{
	/// <summary>
	/// Classe responsável pela representação de uma ocorrência de verificação de módulos, na tela do Modulo C.
	/// Data Estruturada - um dado.
	/// Responsabilidade - Os tipos de ocorrências são de três tipos = erro, warning e critico.
	/// </summary>
	public class KOcorrVerificacaoUnitModC : KOcorrVerificacaoUnit
	{
		//---- Membros ------------------------------------------------------
		private KTelasModCMToolXE.TelasModuloC m_tmcTela;

		/// <summary>
		/// Construtor.
		/// </summary>
		public KOcorrVerificacaoUnitModC()
		{
			// Until SetTela is called the screen is tmcIndefinida, and GetLocalizacao returns
			// whatever name that value maps to.
			m_tmcTela = KTelasModCMToolXE.TelasModuloC.tmcIndefinida;
		}//-------------------------------------------------

		/// <summary>
		/// Método que retorna a localização da ocorrência para ser exibida no resumo da verificação.
		/// </summary>
		/// <returns>A localização na forma de string.</returns>
		public override string GetLocalizacao()
		{
			return KTelasModCMToolXE.GetNomeTela(m_tmcTela);
		}//-------------------------------------------------

		/// <summary>
		/// Método responsável por clonar o objeto.
		/// </summary>
		/// <returns>Cópia idêntica do objeto.</returns>
		public override KOcorrVerificacaoUnit Clone()
		{
			// MemberwiseClone copies the screen id and the inherited fields. An enum and strings
			// cannot be changed in place, so this shallow copy is independent of the original.
			return (KOcorrVerificacaoUnit)MemberwiseClone();
		}//-------------------------------------------------
		/// <summary>
		/// Método responsável por retornar o identificador da tela de ocorrência do módulo C.
		/// </summary>
		/// <returns>Identificador da tela.</returns>
		public KTelasModCMToolXE.TelasModuloC GetTela()
		{
			return m_tmcTela;
		}//-------------------------------------------------
		/// <summary>
		/// Método responsável por definir a tela de ocorrência no módulo C.
		/// </summary>
		/// <param name="tela">Identificador da tela.</param>
		public void SetTela(KTelasModCMToolXE.TelasModuloC tela)
		{
			m_tmcTela = tela;
		}//-------------------------------------------------
	}//fim da classe KOcorrVerificacaoUnitModC.
}
