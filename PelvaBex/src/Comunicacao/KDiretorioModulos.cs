/*
 * Directory of the modules held by a controller, as KInterfaceSiriusDLL.LerDirModulo lists them:
 * one KInfoModulo per module, in the order read.
 */
using System.Collections;
using PelvaBex.ModuloSW;

namespace PelvaBex.Comunicacao
{
	public class KDiretorioModulos
	{
		private ArrayList m_listaModulos = new ArrayList();

		public void AddModuloLista(KInfoModulo infoModulo)
		{
			m_listaModulos.Add(infoModulo);
		}

		/// <summary>
		/// The list itself, holding KInfoModulo objects.
		/// </summary>
		public ArrayList GetListaModulos()
		{
			return m_listaModulos;
		}
	}
}
