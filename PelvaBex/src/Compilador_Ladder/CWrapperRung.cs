/*
 * Flat form of one cell of a ladder logic as the module file keeps it: instruction id, vertical
 * link, operand, position relative to the instruction's origin cell and the cell's data bytes.
 * ReAlloc sizes the data buffer (zero-filled) before SetByteDataPtr writes it byte by byte, and
 * GetDadoPtr hands the buffer back.
 */
namespace Compilador_Ladder
{
	/// <summary>
	/// Rung (célula da lógica) no formato do arquivo de módulo ladder
	/// </summary>
	public class CWrapperRung
	{
		private int m_iInstId;
		private uint m_uiLigVer;
		private CWrapperOperand m_operand = new CWrapperOperand();
		private uint m_uiPosRelC;
		private uint m_uiPosRelL;
		private byte[] m_abyDado = new byte[0];

		public CWrapperRung() {}

		public void SetInstId(int iInstId) { m_iInstId = iInstId; }
		public int GetInstId() { return m_iInstId; }

		public void SetLigVer(uint uiLigVer) { m_uiLigVer = uiLigVer; }
		public uint GetLigVer() { return m_uiLigVer; }

		public void SetOperand(CWrapperOperand operand) { m_operand = operand; }
		public CWrapperOperand GetOperand() { return m_operand; }

		public void SetPosRelC(uint uiPosRelC) { m_uiPosRelC = uiPosRelC; }
		public uint GetPosRelC() { return m_uiPosRelC; }

		public void SetPosRelL(uint uiPosRelL) { m_uiPosRelL = uiPosRelL; }
		public uint GetPosRelL() { return m_uiPosRelL; }

		/// <summary>
		/// Troca o buffer de dados por um novo, zerado, com a quantidade de bytes pedida.
		/// </summary>
		public void ReAlloc(uint uiQtdBytes)
		{
			m_abyDado = new byte[uiQtdBytes];
		}

		public void SetByteDataPtr(int iIndice, byte byDado)
		{
			m_abyDado[iIndice] = byDado;
		}

		public byte[] GetDadoPtr()
		{
			return m_abyDado;
		}
	}
}
