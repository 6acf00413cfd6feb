/*
 * Occurrence located in a structured-text program by a start and an end line/column pair. The
 * seven-argument constructor sets the module, type and description through the base class and then
 * the span. The read-only properties expose the span.
 */
namespace PelvaBex.Verificador
{
	/// <summary>
	/// Classe responsável pela representação de uma ocorrência de verificação de módulos na programação ST.
	/// </summary>																						
	public class KOcorrVerificUnitST : KOcorrVerificacaoUnit
	{
		/// <summary>
		/// Linha Inicial da ocorrencia.
		/// </summary>
		private int m_iLinhaInicial = 0;
		/// <summary>
		/// Linha Final da ocorrencia.
		/// </summary>
		private int m_iLinhaFinal = 0;
		/// <summary>
		/// Coluna inicial.
		/// </summary>
		private int m_iColunaInicial = 0;
		/// <summary>
		/// Coluna Final.
		/// </summary>
		private int m_iColunaFinal = 0;

		/// <summary>
		/// Construtor.
		/// </summary>
		public KOcorrVerificUnitST() : base()
		{

		}

		/// <summary>
		/// Construtor.
		/// </summary>
		/// <param name="strNomeModulo">Nome do módulo onde a ocorrencia aconteceu.</param>
		/// <param name="tipo">Tipo da ocorrencia: erro, warning e critico.</param>
		/// <param name="strDescricao">Escrita sobre a ocorrencia em questão.</param>
		public KOcorrVerificUnitST(string strNomeModulo, TipoOcorrVerific tipo, string strDescricao, int l1, int c1, int l2, int c2)
			                             : base(strNomeModulo, tipo, strDescricao)
		{																					  
			SetLocalizacaoErro(l1,c1,l2,c2);
		}

		/// <summary>
		/// Método responsável para o salvamento da localização do erro encontrado.
		/// </summary>
		public void SetLocalizacaoErro(int l1, int c1, int l2, int c2)
		{
			// No check is made that the end comes after the start. The four values are kept as
			// given.
			m_iLinhaInicial = l1;
			m_iColunaInicial = c1;
			m_iLinhaFinal = l2;
			m_iColunaFinal = c2;
		}															   
		/// <summary>
		/// Método responsável por fornecer o form de localização da ocorrência.
		/// </summary>
		/// <returns>A descrição da localização.</returns>
		public override string GetLocalizacao()
		{
			string strLocalizacao = "Linha " + m_iLinhaInicial + ", Coluna " + m_iColunaInicial;
			return strLocalizacao;
		}
		/// <summary>
		/// Método para clonar este ojeto.
		/// </summary>
		/// <returns>Retorna o clone do objeto.</returns>
		public override KOcorrVerificacaoUnit Clone()
		{
			return (KOcorrVerificacaoUnit)MemberwiseClone();
		}

		public int LinhaInicial
		{
			get
			{
				return m_iLinhaInicial;
			}
		}

		public int ColunaInicial
		{
			get
			{
				return m_iColunaInicial;
			}
		}

		public int LinhaFinal
		{
			get
			{
				return m_iLinhaFinal;
			}
		}

		public int ColunaFinal
		{
			get
			{
				return m_iColunaFinal;
			}
		}

	}//fim da classe.
}//fim do namespace.
