/*
 * Builds one shared lookup, on the first GetInstance call, that returns localized message text by
 * key from the Drabevex.StringTable resources embedded in this assembly.
 */
using System.Resources;

namespace Drabevex
{
	public class KStringTable
	{    
		private static KStringTable stringtable;
		private ResourceManager m_Resources; 
		
		private KStringTable()
		{
			m_Resources = new ResourceManager("Drabevex.StringTable", System.Reflection.Assembly.GetExecutingAssembly()); 

		}

		public static KStringTable GetInstance()
		{
			if (stringtable == null)
			{
				stringtable = new KStringTable();
			}
			return stringtable; 
		}

		public string GetString (string strID)
		{
			return m_Resources.GetString(strID); 
		}

	}
}
