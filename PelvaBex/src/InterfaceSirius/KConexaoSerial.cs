/*
 * Opens a serial channel through the interface DLL when built and exposes the returned handle.
 */
namespace PelvaBex.InterfaceSirius
{
	public class KConexaoSerial
	{
		private int m_HOrion = 0;

		public KConexaoSerial()
		{
			m_HOrion = KInterfaceSiriusDLL.InicializarConexao(KEnderecoCP.CanalComunicacao.canalSerial, "");
		}

		public int GetHOrion()
		{
			return m_HOrion;
		}
	}
}
