/*
 * Occurrence located on a screen of the extended module C, identified by a
 * KRegistro.IDRegistrosModC value. Its location text comes from
 * KModuloConfigEstendido.GetNomeTelaModCEstendido. It has the same shape as the module C
 * occurrence but uses a different screen identifier type.
 */
using PelvaBex.Registro.ModuloC;
using PelvaBex.ModuloSW;
namespace PelvaBex.Verificador
{
	/// <summary>
	/// Classe responsável pela representação de uma ocorrência de verificação de módulos, na tela do Modulo C estendido.
	/// Data Estruturada - um dado.
	/// Data de Criação - 15/09/2005.
	/// Responsabilidade - Os tipos de ocorrências são de três tipos = erro, warning e critico.
	/// </summary>
	public class KOcorrVerificacaoUnitModCEstendido : KOcorrVerificacaoUnit
	{
		//---- Membros ------------------------------------------------------
		private KRegistro.IDRegistrosModC m_idregTela;
		
		/// <summary>
		/// Construtor.
		/// </summary>
		public KOcorrVerificacaoUnitModCEstendido()
		{
			// The screen defaults to idRegGerais, so an occurrence whose screen was never set
			// reports that screen's name as its location.
			m_idregTela = KRegistro.IDRegistrosModC.idRegGerais;
		}//-------------------------------------------------

		/// <summary>
		/// Método que retorna a localização da ocorrência para ser exibida no resumo da verificação.
		/// </summary>
		/// <returns>A localização na forma de string.</returns>
		public override string GetLocalizacao()
		{
			return KModuloConfigEstendido.GetNomeTelaModCEstendido(m_idregTela);			
		}//-------------------------------------------------

		/// <summary>
		/// Método responsável por clonar o objeto.
		/// </summary>
		/// <returns>Cópia idêntica do objeto.</returns>
		public override KOcorrVerificacaoUnit Clone()
		{
			// A shallow copy is enough, because every field is an enum or a string.
			return (KOcorrVerificacaoUnit)MemberwiseClone();
		}//-------------------------------------------------
		/// <summary>
		/// Método responsável por retornar o identificador da tela de ocorrência do módulo C Estendida.
		/// </summary>
		/// <returns>Identificador da tela.</returns>
		public KRegistro.IDRegistrosModC GetTela()
		{
			return m_idregTela;
		}//-------------------------------------------------
		/// <summary>
		/// Método responsável por definir a tela de ocorrência no módulo C.
		/// </summary>
		/// <param name="tela">Identificador da tela.</param>
		public void SetTela(KRegistro.IDRegistrosModC tela)
		{
			m_idregTela = tela;
		}//-------------------------------------------------
	}//fim da classe KOcorrVerificacaoUnitModCEstendido.
}
