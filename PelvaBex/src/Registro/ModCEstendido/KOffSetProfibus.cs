/*
 * The four-byte offset block of the PO4053 Profibus register (KRegProfibusPO4053.m_cOffSetPb).
 * Nothing reads its fields one by one, so the block is kept as it came and written back unchanged;
 * like the register expects, neither Monta nor Desmontar moves the caller's position.
 */
namespace PelvaBex.Registro.ModCEstendido
{
	public class KOffSetProfibus
	{
		public static readonly byte TAMANHO_OFFSET = 4;

		private byte[] m_pbyOffSet = new byte[TAMANHO_OFFSET];

		public KOffSetProfibus()
		{
		}

		public void Desmontar(ref byte[] pby, int iPos)
		{
			for (int i = 0; i < TAMANHO_OFFSET; i++)
				m_pbyOffSet[i] = pby[iPos + i];
		}

		public void Monta(ref byte[] pby, int iPos)
		{
			for (int i = 0; i < TAMANHO_OFFSET; i++)
				pby[iPos + i] = m_pbyOffSet[i];
		}
	}
}
