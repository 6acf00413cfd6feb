/*
 * Loads localized message strings from the embedded resource set LinguagemST.CommonST.StringTable
 * through one shared instance, created when the type is first used. GetStringFormated fills a
 * message's placeholders with the given values.
 */
using System.Text;
using System.Resources;
using System.Reflection;

namespace LinguagemST
{
    public class CStringTable
    {
        private static readonly CStringTable c_stringtable = new CStringTable();
        private ResourceManager m_Resources;

        private CStringTable()
        {
            m_Resources = new ResourceManager("LinguagemST.CommonST.StringTable", Assembly.GetExecutingAssembly());
        }

        public static CStringTable GetInstance()
        {
            return c_stringtable;
        }

        /// <summary>
        /// ResourceManager returns null for an unknown key.
        /// </summary>
        public string GetString(string strID)
        {
            return m_Resources.GetString(strID);
        }

        public string GetStringFormated(string strID, params string[] strAParams)
        {
            string str = m_Resources.GetString(strID);

            return string.Format(str, strAParams);
        }
    }
}
