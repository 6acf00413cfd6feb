/*
 * Occurrence whose location is free text, used for findings that have no screen or program
 * position, such as a wrong CPU model, an unsaved module or the beta warning raised by
 * KVerificadorEnvioModulo.
 */
namespace PelvaBex.Verificador
{
	/// <summary>
	/// Classe responsável pela representação de uma ocorrência geral de verificação de módulos.
	/// Data Estruturada - um dado estruturado com duas informações fornecidas pelo filho.
	/// Data de Criação - 16/09/2005.
	/// Responsabilidade - Fornecer uma ocorrência geral que não tenho nenhum identificador para ser colocada na lista de ocorrências.
	/// Exemplo: Comparação de dois módulos um de CPU e do PC.
	/// </summary>
	public class KOcorrVerificUnitGeral : KOcorrVerificacaoUnit
	{
		/// <summary>
		/// Membro responsável por representar a localização da ocorrência em código texto.
		/// </summary>
		private string m_strLocalizacao;

		public KOcorrVerificUnitGeral()
		{
			// The location starts empty. The checks in KVerificadorEnvioModulo don't set it, so
			// their occurrences show an empty location.
			m_strLocalizacao = "";
		}
		public override string GetLocalizacao()
		{
			return m_strLocalizacao;
		}
		public void SetLocalizacao (string strLocalizacao)
		{
			m_strLocalizacao = strLocalizacao;
		}
		public override  KOcorrVerificacaoUnit Clone()
		{
			return (KOcorrVerificacaoUnit)MemberwiseClone();
		}
	}
}
