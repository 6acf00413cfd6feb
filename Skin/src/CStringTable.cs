/*
 * Creates one shared instance on first use, which looks up localized texts in the Skin.StringTable
 * resources of this assembly; GetString returns null for an unknown ID.
 */
using System.Resources;
using System.Reflection;

namespace Skin
{
	internal class CStringTable
	{
		static CStringTable stringtable;
		private ResourceManager m_Resources;

		private CStringTable()
		{
			m_Resources = new ResourceManager("Skin.StringTable", Assembly.GetExecutingAssembly());
		}

		public static CStringTable GetInstance()
		{
			if (stringtable == null)
				stringtable = new CStringTable();
			return stringtable;
		}

		/// <summary>
		/// Consulta texto de uma string da tabela Strings
		/// </summary>
		/// <param name="strID">ID do texto a ser obtido</param>
		/// <returns>texto pedido</returns>

		public string GetString (string strID)
		{
			return m_Resources.GetString(strID);
		}

	}
}
