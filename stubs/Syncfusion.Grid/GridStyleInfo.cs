/*
 * Stand-in for the commercial Syncfusion grid (not served by any registry): the style of one cell
 * or of a base style, and the small types the grid's callers name. Only the members Skin and
 * Barramento_Ethernet use exist; every change repaints the grid that owns the style.
 */
using System.Drawing;

namespace Syncfusion.Windows.Forms.Grid
{
	public enum GridHorizontalAlignment { Left, Center, Right }

	public enum GridVerticalAlignment { Top, Middle, Bottom }

	public class GridStyleInfo
	{
		internal GridControl m_grid;
		private object m_oValor;
		private Color m_corTexto = Color.Empty, m_corFundo = Color.Empty;
		private bool m_bWrapText = true, m_bAutoSize;
		private GridHorizontalAlignment m_haAlinhamento = GridHorizontalAlignment.Left;
		private GridVerticalAlignment m_vaAlinhamento = GridVerticalAlignment.Top;
		private string m_strCellType = "TextBox";

		public object CellValue { get { return m_oValor; } set { m_oValor = value; mudou(); } }
		public string Text { get { return m_oValor == null ? "" : m_oValor.ToString(); } set { CellValue = value; } }
		public Color TextColor { get { return m_corTexto; } set { m_corTexto = value; mudou(); } }
		public Color BackColor { get { return m_corFundo; } set { m_corFundo = value; mudou(); } }
		public bool WrapText { get { return m_bWrapText; } set { m_bWrapText = value; mudou(); } }
		/// <summary>Kept for the callers; row heights follow the text through RowHeights.ResizeToFit.</summary>
		public bool AutoSize { get { return m_bAutoSize; } set { m_bAutoSize = value; mudou(); } }
		public GridHorizontalAlignment HorizontalAlignment { get { return m_haAlinhamento; } set { m_haAlinhamento = value; mudou(); } }
		public GridVerticalAlignment VerticalAlignment { get { return m_vaAlinhamento; } set { m_vaAlinhamento = value; mudou(); } }
		/// <summary>Every cell of the stand-in is display-only ("static"), the only kind the callers use.</summary>
		public string CellType { get { return m_strCellType; } set { m_strCellType = value; mudou(); } }

		internal GridStyleInfo Copia()
		{
			GridStyleInfo copia = (GridStyleInfo)MemberwiseClone();
			copia.m_grid = null;
			return copia;
		}

		private void mudou()
		{
			if (m_grid != null)
				m_grid.Atualizar();
		}
	}

	public class GridBaseStyle
	{
		private GridStyleInfo m_estilo;
		internal GridBaseStyle(GridStyleInfo estilo) { m_estilo = estilo; }
		public GridStyleInfo StyleInfo { get { return m_estilo; } }
	}

	public class GridColWidth
	{
		public int Index, Width;
		public GridColWidth(int index, int width) { Index = index; Width = width; }
	}

	public class GridRangeInfo
	{
		public int Top, Left, Bottom, Right;
		public static GridRangeInfo Cells(int top, int left, int bottom, int right)
		{
			GridRangeInfo r = new GridRangeInfo();
			r.Top = top; r.Left = left; r.Bottom = bottom; r.Right = right;
			return r;
		}
	}

	public class GridQueryCellInfoEventArgs : System.EventArgs
	{
		public int RowIndex, ColIndex;
		public GridStyleInfo Style;
		public bool Handled;
		public GridQueryCellInfoEventArgs(int row, int col, GridStyleInfo style) { RowIndex = row; ColIndex = col; Style = style; }
	}

	public delegate void GridQueryCellInfoEventHandler(object sender, GridQueryCellInfoEventArgs e);

	public class GridRowColCountEventArgs : System.EventArgs
	{
		public int Count;
		public bool Handled;
	}

	public delegate void GridRowColCountEventHandler(object sender, GridRowColCountEventArgs e);
}
