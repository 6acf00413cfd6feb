/*
 * State of one bus of the controller as SiriusMonEstadoBar returns it: a 50-byte packet that
 * Desmontar keeps when it has the right size.
 */
namespace PelvaBex.Comunicacao
{
	public class KEstadoBarramento
	{
		private const int N_BYTES_ESTADO_BARRAMENTO = 50;
		private byte[] m_byEstado = new byte[N_BYTES_ESTADO_BARRAMENTO];

		public bool Desmontar(byte[] pbyEstado)
		{
			if (pbyEstado == null || pbyEstado.Length != N_BYTES_ESTADO_BARRAMENTO)
			{
				return false;
			}
			m_byEstado = (byte[])pbyEstado.Clone();
			return true;
		}
	}
}
