/*
 * Flat form of one operand as the ladder module file keeps it: the four flags (constant, table,
 * indirect, subdivision), the address, the subdivision address and the operand and subdivision
 * types as plain numbers. KRung fills it from a KDrabevex and rebuilds the KDrabevex from it.
 */
namespace Compilador_Ladder
{
	/// <summary>
	/// Operando de um rung no formato do arquivo de módulo ladder
	/// </summary>
	public class CWrapperOperand
	{
		private bool m_isConstante;
		private bool m_isTabela;
		private bool m_isIndireto;
		private bool m_isSubdivisao;
		private int m_iEndereco;
		private byte m_byEndSubdiv;
		private int m_iTipo;
		private int m_iTipoSubdiv;

		public CWrapperOperand() {}

		public void SetConstante(bool isConstante) { m_isConstante = isConstante; }
		public bool IsConstante() { return m_isConstante; }

		public void SetTabela(bool isTabela) { m_isTabela = isTabela; }
		public bool IsTabela() { return m_isTabela; }

		public void SetIndireto(bool isIndireto) { m_isIndireto = isIndireto; }
		public bool IsIndireto() { return m_isIndireto; }

		public void SetSubdivisao(bool isSubdivisao) { m_isSubdivisao = isSubdivisao; }
		public bool IsSubdivisao() { return m_isSubdivisao; }

		public void SetEndereco(int iEndereco) { m_iEndereco = iEndereco; }
		public int GetEndereco() { return m_iEndereco; }

		public void SetEndSubdiv(byte byEndSubdiv) { m_byEndSubdiv = byEndSubdiv; }
		public byte GetEnderecoSubdivisao() { return m_byEndSubdiv; }

		public void SetTipo(int iTipo) { m_iTipo = iTipo; }
		public int GetTipo() { return m_iTipo; }

		public void SetTipoSubdiv(int iTipoSubdiv) { m_iTipoSubdiv = iTipoSubdiv; }
		public int GetTipoSubdiv() { return m_iTipoSubdiv; }
	}
}
