/*
 * Abstract base for one verification occurrence: it holds the module name, the description and the
 * severity, and subclasses supply the location text and a Clone. The lists in this namespace store
 * and return clones made through this abstract Clone. Each subclass must therefore return a full
 * copy of its own concrete type, or location data would be lost when stored.
 */
namespace PelvaBex.Verificador
{
	/// <summary>
	/// Classe responsável pela representação de uma ocorrência de verificação de módulos.
	/// Data Estruturada - um dado.
	/// Data de Criação - 15/09/2005.
	/// Responsabilidade - Os tipos de ocorrências são de três tipos = erro, warning e critico.
	/// </summary>
	public abstract class KOcorrVerificacaoUnit
	{
		/// <summary>
		/// tovIndefinido is the default set by the constructor. KListaVerificaCruzamentoOper reads
		/// it as "no severity", and none of the list counters count it.
		/// </summary>
		public enum TipoOcorrVerific {tovIndefinido, tovErro, tovWarning, tovWarningCritico};
		
		//---- Membros ------------------------------------------------------
		/// <summary>
		/// Guarda o nome do módulo, para caso tenha sido realizado uma ocorrencia comparacao entre módulos.
		/// </summary>
		private string m_strNomeModulo;
		/// <summary>
		/// A descrição da ocorrência.
		/// </summary>
		private string m_strDescricao;
		/// <summary>
		/// Tipo da ocorrencia.
		/// </summary>
		private TipoOcorrVerific m_tovTipo;
		//-------------------------------------------------------------------
		
		/// <summary>
		/// Construtor.
		/// </summary>
		public KOcorrVerificacaoUnit()
		{
			// The module name starts empty rather than null. The description stays null until it
			// is set.
			m_tovTipo = TipoOcorrVerific.tovIndefinido;
			m_strNomeModulo = "";
		}
		/// <summary>
		/// Construtor.
		/// </summary>
		/// <param name="strNomeModulo">Nome do módulo onde a ocorrencia aconteceu.</param>
		/// <param name="tipo">Tipo da ocorrencia: erro, warning e critico.</param>
		/// <param name="strDesricao">Escrita sobre a ocorrencia em questão.</param>
		public KOcorrVerificacaoUnit(string strNomeModulo, TipoOcorrVerific tipo, string strDesricao) : this()
		{
			// The chained this() runs first, so these assignments replace its defaults.
			m_strNomeModulo = strNomeModulo;
			m_tovTipo = tipo;
			m_strDescricao = strDesricao;
		}
		/// <summary>
		/// Método para a classe filho fornecesse a descrição da localização da ocorrência.
		/// </summary>
		/// <returns>Descrição.</returns>
		public abstract string GetLocalizacao();
		/// <summary>
		/// Método para filho clonar o obj.
		/// </summary>
		/// <returns></returns>
		public abstract KOcorrVerificacaoUnit Clone();
		/// <summary>
		/// Método para retornar onome do módulo.
		/// </summary>
		/// <returns></returns>
		public string GetModulo()
		{
			return m_strNomeModulo;
		}
		/// <summary>
		/// Método responsável por definir o nome do módulo.
		/// </summary>
		/// <param name="strNomeModulo">Nome do módulo.</param>
		public void SetModulo(string strNomeModulo)
		{
			// KListaDeOcorrVerificacao.SetModuloFaixaOcorrencia calls this to stamp a module name
			// on entries that are already stored.
			m_strNomeModulo = strNomeModulo;
		}
		/// <summary>
		/// Método responsável por retornar o tipo da ocorrência.
		/// </summary>
		/// <returns></returns>
		public TipoOcorrVerific GetTipo()
		{
			return m_tovTipo;
		}
		/// <summary>
		/// Método responsável por definir o tipo de ocorrência: erro, advertencia ou crítica.
		/// </summary>
		/// <param name="tovTipo">Tipo de ocorrência.</param>
		public void SetTipo(TipoOcorrVerific tovTipo)
		{
			// No check is made here. Any enum value is accepted, including tovIndefinido, which
			// the list counters ignore.
			m_tovTipo = tovTipo;
		}
		/// <summary>
		/// Método responsável por retornar a descrição da ocorrência.
		/// </summary>
		/// <returns>Descrição da ocorrência.</returns>
		public string GetDescricao()
		{
			return m_strDescricao;
		}
		/// <summary>
		/// Método responsável por definir a descrição da ocorrência.
		/// </summary>
		/// <param name="strDescricao">Descrição da ocorrência.</param>
		public void SetDescricao(string strDescricao)
		{
			m_strDescricao = strDescricao;
		}
	}//fim da classe.
}//fim do namespace.
