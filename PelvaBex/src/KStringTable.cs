/*
 * Gives the program one shared source of localized messages: a single ResourceManager over the
 * "PelvaBex.StringTable" resources embedded in this assembly. GetInstance creates it on first use,
 * GetString looks a message up by key, and GetStringFormatada fills in its placeholders.
 */
using System;
using System.Resources;
using System.Reflection;

namespace PelvaBex
{
	/// <summary>
	/// Implementa a classe StringTable com gerenciamento de recursos de Idioma
	/// </summary>
	///<remarks>
	/// Observação:
	/// Esta classe utiliza o design patern Init Once. Isto faz com que esta classe seja instanciada 
	/// uma única vez e o tempo de vida da classe seja o tempo da aplicação.
	/// A instanciação é feita através do método GetInstance.
	///</remarks>
	///<example>
	///Para carregar uma determinada string desde que já esteja declarada na StringTable.resx
	/// <code>
	/// string message = KStringTable.GetInstance().GetString("M000");
	/// </code>
	///Para carregar uma determinada string com parâmetros de substituição
	/// <code>
	/// string message = KStringTable.GetInstance().GetStringFormatada("M000", "Erro de teste", "-1");
	/// </code>
	///</example>
	public class KStringTable
	{
		/// <summary>
		/// Created on the first GetInstance call and kept for the life of the application.
		/// </summary>
		private static KStringTable stringtable;

		private ResourceManager m_Resources;

		/// <summary>
		/// Este construtor privado impede uma instanicação externa.
		/// </summary>
		private KStringTable()
		{
			// The base name must match the embedded resource name, and each lookup uses the
			// current UI culture.
			m_Resources = new ResourceManager("PelvaBex.StringTable", Assembly.GetExecutingAssembly());
		}


		/// <summary>
		/// Retorna a única instância desta classe. 
		/// </summary>
		/// <remarks>
		/// Como não instancia-se mais a classe em lugar nenhum, esta função cria a instância da classe caso ela seja null.
		/// Caso ela já tenha sido criada, esta função retorna apenas a instância criada anteriormente. 
		/// Ela foi construída desta maneira para não ser possível implementar mais de uma instância desta classe.
		/// </remarks>
		public static KStringTable GetInstance()
		{
			// Created only on the first call; every later call returns the same object.
			if (stringtable == null)
			{
				stringtable = new KStringTable();
			}
			return stringtable;   
		}

		/// <summary>
		/// Retorna uma string.
		/// </summary>
		/// <remarks>
		/// Importante: Use o método <c>GetString</c> se o texto não contém substituição
		/// </remarks>
		/// <example>
		/// Para carregar uma determinada string 
		/// <code>
		/// KStringTable strTable = KStringTable.GetInstance();
		/// strTable.GetString("IDS_NomeDoMeuString");
		/// </code>
		/// </example>
		/// <param name="strID">Nome da string (ex: IDS_NomeDoMeuString)</param>
		/// <returns>Retorna a string com o text</returns>
		public string GetString(string strID)
		{
			// ResourceManager returns null for a key that is not in the resources.
			return m_Resources.GetString( strID );
		}

		/// <summary>
		/// Retorna uma string de acordo com os parâmetros passados.
		/// </summary>
		/// <remarks>
		/// Importante: Use o método <c>GetStringFormatada</c> se o texto conter valores para substituição
		/// </remarks>
		/// <example>
		/// Para carregar uma determinada string que contem o seguinte formato: 
		/// "IDS_MinhaString": "Esta é a minha string que contem o teste={0} e o objeto={1}"
		/// <code>
		/// KStringTable strTable = KStringTable.GetInstance();
		/// strTable.GetStringFormatada("IDS_MinhaString", "Este texto de teste", "objeto");
		/// </code>
		/// </example>
		/// <param name="strID">Nome da string (ex: IDS_NomeDoMeuString)</param>
		/// <param name="AobjComplementos">Array de objetos de substituição na seqüência</param>
		/// <returns>Retorna a string com o texto</returns>
		public string GetStringFormatada(string strID, params object[] AobjComplementos)
		{
			// Placeholders are filled in the order the arguments are given: "teste={0} e
			// objeto={1}" with "A" and "B" gives "teste=A e objeto=B".
			string strMsg = GetString(strID);
			// If the key was not found, strMsg is null, and String.Format throws
			// ArgumentNullException.
			return String.Format(strMsg, AobjComplementos);
		}
	}
}
