/*
 * Stand-in for the commercial Syncfusion grid (not served by any registry): GridControl, a grid of
 * display-only cells over a WinForms DataGridView in virtual mode, with only the members Skin and
 * Barramento_Ethernet use. Row 0 is the header row (the DataGridView's column headers) and column 0
 * the row-header column, so grid cell (r, c) is DataGridView cell (r-1, c-1) and the current row is
 * never the header row. Cells take their values and colours from this[row, col] or, in a virtual
 * grid, from the QueryCellInfo, QueryRowCount and QueryColCount events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Grid
{
	public class GridControl : Control, ISupportInitialize
	{
		private DataGridView m_dgv = new DataGridView();
		private Dictionary<long, GridStyleInfo> m_celulas = new Dictionary<long, GridStyleInfo>();
		private int m_iLinhas, m_iColunas;
		private bool m_bIniciando;

		public event GridQueryCellInfoEventHandler QueryCellInfo;
		public event GridRowColCountEventHandler QueryRowCount;
		public event GridRowColCountEventHandler QueryColCount;

		public GridProperties Properties { get; private set; }
		public GridColWidths ColWidths { get; private set; }
		public GridColWidthEntries ColWidthEntries { get; private set; }
		public GridRowHeights RowHeights { get; private set; }
		public GridBaseStylesMap BaseStylesMap { get; private set; }
		public GridCurrentCell CurrentCell { get; private set; }
		public GridSelections Selections { get; private set; }
		public bool SmartSizeBox { get; set; }
		/// <summary>The user never types into a cell of the stand-in; callers fill cells in code.</summary>
		public bool ReadOnly { get; set; }

		public GridControl()
		{
			m_dgv.Dock = DockStyle.Fill;
			m_dgv.VirtualMode = true;
			m_dgv.ReadOnly = true;
			m_dgv.AllowUserToAddRows = false;
			m_dgv.AllowUserToDeleteRows = false;
			m_dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			m_dgv.MultiSelect = false;
			m_dgv.CellValueNeeded += delegate(object s, DataGridViewCellValueEventArgs e) { e.Value = celula(e.RowIndex + 1, e.ColumnIndex + 1).CellValue; };
			m_dgv.CellFormatting += formatarCelula;
			m_dgv.DoubleClick += delegate(object s, EventArgs e) { OnDoubleClick(e); };
			Properties = new GridProperties(m_dgv);
			ColWidths = new GridColWidths(this);
			ColWidthEntries = new GridColWidthEntries(ColWidths);
			RowHeights = new GridRowHeights(m_dgv);
			BaseStylesMap = new GridBaseStylesMap(this);
			CurrentCell = new GridCurrentCell(m_dgv);
			Selections = new GridSelections(m_dgv);
			Controls.Add(m_dgv);
		}

		public int RowCount
		{
			get { return contar(QueryRowCount, m_iLinhas); }
			set { m_iLinhas = value; Atualizar(); }
		}

		public int ColCount
		{
			get { return contar(QueryColCount, m_iColunas); }
			set { m_iColunas = value; Atualizar(); }
		}

		/// <summary>The stored style of a cell; its changes show at once.</summary>
		public GridStyleInfo this[int row, int col]
		{
			get
			{
				long chave = ((long)row << 32) | (uint)col;
				GridStyleInfo estilo;
				if (!m_celulas.TryGetValue(chave, out estilo))
				{
					estilo = new GridStyleInfo();
					estilo.m_grid = this;
					m_celulas[chave] = estilo;
				}
				return estilo;
			}
		}

		/// <summary>Reads the counts and headers again (a virtual grid asks its events anew).</summary>
		public void ResetVolatileData()
		{
			Atualizar();
		}

		public override void Refresh()
		{
			Atualizar();
			base.Refresh();
		}

		public void BeginInit() { m_bIniciando = true; }

		public void EndInit() { m_bIniciando = false; Atualizar(); }

		internal void Atualizar()
		{
			if (m_bIniciando)
				return;
			int iColunas = ColCount;
			if (m_dgv.ColumnCount != iColunas)
				m_dgv.ColumnCount = iColunas;
			int iLinhas = iColunas > 0 ? RowCount : 0;
			if (m_dgv.RowCount != iLinhas)
				m_dgv.RowCount = iLinhas;

			GridStyleInfo padrao = BaseStylesMap["Standard"].StyleInfo;
			m_dgv.DefaultCellStyle.WrapMode = padrao.WrapText ? DataGridViewTriState.True : DataGridViewTriState.False;
			m_dgv.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)(1 << ((int)padrao.HorizontalAlignment + 4 * (int)padrao.VerticalAlignment));
			int iLargura;
			for (int c = 1; c <= iColunas; c++)
			{
				m_dgv.Columns[c - 1].HeaderText = celula(0, c).Text;
				m_dgv.Columns[c - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
				if (ColWidths.m_larguras.TryGetValue(c, out iLargura))
					m_dgv.Columns[c - 1].Width = iLargura;
			}
			if (ColWidths.m_larguras.TryGetValue(0, out iLargura))
				m_dgv.RowHeadersWidth = Math.Max(iLargura, 4);
			m_dgv.Invalidate();
		}

		/// <summary>A copy of the stored style, handed to QueryCellInfo to fill in.</summary>
		private GridStyleInfo celula(int row, int col)
		{
			GridStyleInfo guardado;
			GridStyleInfo estilo = m_celulas.TryGetValue(((long)row << 32) | (uint)col, out guardado) ? guardado.Copia() : new GridStyleInfo();
			if (QueryCellInfo != null)
				QueryCellInfo(this, new GridQueryCellInfoEventArgs(row, col, estilo));
			return estilo;
		}

		private int contar(GridRowColCountEventHandler evento, int iPadrao)
		{
			if (evento == null)
				return iPadrao;
			GridRowColCountEventArgs e = new GridRowColCountEventArgs();
			evento(this, e);
			return e.Handled ? e.Count : iPadrao;
		}

		private void formatarCelula(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			GridStyleInfo estilo = celula(e.RowIndex + 1, e.ColumnIndex + 1);
			if (!estilo.TextColor.IsEmpty)
				e.CellStyle.ForeColor = estilo.TextColor;
			if (!estilo.BackColor.IsEmpty)
				e.CellStyle.BackColor = estilo.BackColor;
		}
	}

	public class GridProperties
	{
		private DataGridView m_dgv;
		internal GridProperties(DataGridView dgv) { m_dgv = dgv; }
		public Color BackgroundColor { get { return m_dgv.BackgroundColor; } set { m_dgv.BackgroundColor = value; } }
		public Color GridLineColor { get { return m_dgv.GridColor; } set { m_dgv.GridColor = value; } }
		public bool RowHeaders { get { return m_dgv.RowHeadersVisible; } set { m_dgv.RowHeadersVisible = value; } }
	}

	public class GridColWidths
	{
		internal Dictionary<int, int> m_larguras = new Dictionary<int, int>();
		private GridControl m_grid;
		internal GridColWidths(GridControl grid) { m_grid = grid; }

		public int this[int col]
		{
			get { int w; return m_larguras.TryGetValue(col, out w) ? w : 100; }
			set { SetSize(col, value); }
		}

		public void SetSize(int col, int width)
		{
			m_larguras[col] = width;
			m_grid.Atualizar();
		}
	}

	public class GridColWidthEntries
	{
		private GridColWidths m_larguras;
		internal GridColWidthEntries(GridColWidths larguras) { m_larguras = larguras; }

		public void AddRange(GridColWidth[] entradas)
		{
			foreach (GridColWidth entrada in entradas)
				m_larguras.SetSize(entrada.Index, entrada.Width);
		}
	}

	public class GridRowHeights
	{
		private DataGridView m_dgv;
		internal GridRowHeights(DataGridView dgv) { m_dgv = dgv; }

		/// <summary>Fits the height of each row of the range to its text.</summary>
		public void ResizeToFit(GridRangeInfo range)
		{
			for (int r = Math.Max(range.Top, 1); r <= range.Bottom && r <= m_dgv.RowCount; r++)
				m_dgv.AutoResizeRow(r - 1, DataGridViewAutoSizeRowMode.AllCells);
		}
	}

	public class GridBaseStylesMap
	{
		private Dictionary<string, GridBaseStyle> m_estilos = new Dictionary<string, GridBaseStyle>();
		private GridControl m_grid;
		internal GridBaseStylesMap(GridControl grid) { m_grid = grid; }

		public GridBaseStyle this[string nome]
		{
			get
			{
				GridBaseStyle estilo;
				if (!m_estilos.TryGetValue(nome, out estilo))
				{
					GridStyleInfo info = new GridStyleInfo();
					info.m_grid = m_grid;
					m_estilos[nome] = estilo = new GridBaseStyle(info);
				}
				return estilo;
			}
		}
	}

	public class GridCurrentCell
	{
		private DataGridView m_dgv;
		internal GridCurrentCell(DataGridView dgv) { m_dgv = dgv; }
		/// <summary>The grid row of the current cell, -1 when there is none.</summary>
		public int RowIndex { get { return m_dgv.CurrentCell == null ? -1 : m_dgv.CurrentCell.RowIndex + 1; } }
	}

	public class GridSelections
	{
		public GridRangeInfoList Ranges { get; private set; }
		internal GridSelections(DataGridView dgv) { Ranges = new GridRangeInfoList(dgv); }
	}

	public class GridRangeInfoList
	{
		private DataGridView m_dgv;
		internal GridRangeInfoList(DataGridView dgv) { m_dgv = dgv; }

		/// <summary>Adds the rows row..row+count-1 to the selection.</summary>
		public void InsertRows(int row, int count)
		{
			for (int r = Math.Max(row, 1); r < row + count && r <= m_dgv.RowCount; r++)
				m_dgv.Rows[r - 1].Selected = true;
		}
	}
}
