/*
 * A single instance, created on first use, loads images and strings from the running assembly's
 * embedded StringTable resources. Callers go through GetInstance because the constructor is
 * private.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace Barramento_Ethernet
{
	public class CStringTable
	{
		static CStringTable stringtable;
		private ResourceManager m_Resources;
		
		private CStringTable()
		{	
				m_Resources = new ResourceManager("Barramento_Ethernet.StringTable"
					,System.Reflection.Assembly.GetExecutingAssembly());										
		}
		public static CStringTable GetInstance()
		{
			if (stringtable == null) 
			{
				stringtable = new CStringTable();
			}
			return stringtable;
		}
		public Image GetImage(string strID)
		{
			// The cast throws if the resource with that ID is not an Image.
			return (Image)m_Resources.GetObject(strID);
		}

		public string GetString(string strID)
		{
			return m_Resources.GetString(strID);
		}
	}
}
