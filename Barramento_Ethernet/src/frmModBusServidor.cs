/*
 * Shows and edits the Modbus server relations of a cloned KSubRegModBusServidor in a Syncfusion
 * grid running in virtual mode. On Load, InicializarGrid sets column widths, header texts and the
 * query handlers, then MontaLista copies every relation into m_strArray, which
 * QueryCellInfoHandler reads cell by cell. The edit and remove actions change the clone and then
 * rebuild the array with MontaLista. After the dialog returns OK, the caller reads the edited
 * clone through GetSubReg.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;

using PelvaBex.Registro.ModuloC;

namespace Barramento_Ethernet
{
	public class frmModBusServidor : System.Windows.Forms.Form
	{
		/// <summary>
		/// Zero-based column positions in m_strArray; each grid column is this value plus one,
		/// because QueryCellInfoHandler reads no data for grid column 0.
		/// </summary>
		private enum Colunas
		{
			NRelacao = 0, 
			TipoDado = 1, 
			EndMODBUS = 2, 
			Qtd = 3, 
			DrabevexsCP = 4,
			FiltroIP = 5,
			MascaraIP = 6,
		}

		/// <summary>
		/// Widths applied to the grid columns in InicializarGrid, one for each Colunas entry.
		/// </summary>
		private readonly int SIZE_COL_NRELACAO = 65;
		private readonly int SIZE_COL_TIPODADO = 110;
		private readonly int SIZE_COL_ENDMODBUS = 90; 
		private readonly int SIZE_COL_QTD = 80;
		private readonly int SIZE_COL_DRABEVEXSCP = 130;
		private readonly int SIZE_COL_FILTROIP = 130;
		private readonly int SIZE_COL_MASCARAIP = 130;

		/// <summary>
		/// Sizes reported to the grid by GridQueryColCount and GridQueryRowCount. The row count
		/// stays 0 until MontaLista allocates the array, so the grid asks for no data cells before
		/// m_strArray exists.
		/// </summary>
		private int m_iColsArray = 7;
		private int m_iRowsArray = 0; 

		private string[,] m_strArray;
		/// <summary>
		/// Working copy made with Clone in the constructor; every insert, update and removal goes
		/// here, and GetSubReg hands it back.
		/// </summary>
		private KSubRegModBusServidor m_SubRegModBusServidor = null;
		private bool m_isAlterado = false;

		private System.Windows.Forms.Button m_btnRemover;
		private System.Windows.Forms.Button m_btnEditar;
		private System.Windows.Forms.Button m_btnCancelar;
		private System.Windows.Forms.Button m_btnOk;
		private Syncfusion.Windows.Forms.Grid.GridControl m_GridControl;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_lblTitulo;
		private System.Windows.Forms.Label m_lblDescricao;

		public frmModBusServidor( KSubRegModBusServidor subRegModBusServidor ):base()
		{
			InitializeComponent();

			m_SubRegModBusServidor = (KSubRegModBusServidor)subRegModBusServidor.Clone();

			m_iRowsArray = 0;
			m_iColsArray = 7;
			
			this.Dock = System.Windows.Forms.DockStyle.Fill;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region / / / / / / / / / /   D E S I G N E R   / / / / / / / / / /

		private System.ComponentModel.Container components = null;

        void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmModBusServidor));
            this.m_btnRemover = new System.Windows.Forms.Button();
            this.m_btnEditar = new System.Windows.Forms.Button();
            this.m_GridControl = new Syncfusion.Windows.Forms.Grid.GridControl();
            this.m_btnCancelar = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_lblTitulo = new System.Windows.Forms.Label();
            this.m_lblDescricao = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnRemover
            // 
            this.m_btnRemover.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_btnRemover.Location = new System.Drawing.Point(224, 408);
            this.m_btnRemover.Name = "m_btnRemover";
            this.m_btnRemover.Size = new System.Drawing.Size(120, 23);
            this.m_btnRemover.TabIndex = 2;
            this.m_btnRemover.Text = "&Remover relação...";
            this.m_btnRemover.Click += new System.EventHandler(this.m_btnRemover_Click);
            this.m_btnEditar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_btnEditar.Location = new System.Drawing.Point(96, 408);
            this.m_btnEditar.Name = "m_btnEditar";
            this.m_btnEditar.Size = new System.Drawing.Size(120, 23);
            this.m_btnEditar.TabIndex = 1;
            this.m_btnEditar.Text = "&Editar relação...";
            this.m_btnEditar.Click += new System.EventHandler(this.m_btnEditar_Click);
            this.m_GridControl.Location = new System.Drawing.Point(8, 96);
            this.m_GridControl.Name = "m_GridControl";
            this.m_GridControl.Properties.BackgroundColor = System.Drawing.Color.White;
            this.m_GridControl.Size = new System.Drawing.Size(784, 296);
            this.m_GridControl.SmartSizeBox = false;
            this.m_GridControl.TabIndex = 0;
            this.m_GridControl.Text = "gridControl1";
            this.m_GridControl.DoubleClick += new System.EventHandler(this.m_GridControl_DoubleClick);
            this.m_btnCancelar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancelar.Location = new System.Drawing.Point(672, 410);
            this.m_btnCancelar.Name = "m_btnCancelar";
            this.m_btnCancelar.Size = new System.Drawing.Size(120, 23);
            this.m_btnCancelar.TabIndex = 4;
            this.m_btnCancelar.Text = "Cancelar";
            this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
            this.m_btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.m_btnOk.Location = new System.Drawing.Point(544, 409);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(120, 24);
            this.m_btnOk.TabIndex = 3;
            this.m_btnOk.Text = "Ok";
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.m_lblTitulo);
            this.panel1.Controls.Add(this.m_lblDescricao);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(802, 88);
            this.panel1.TabIndex = 20;
            this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.m_lblTitulo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
            this.m_lblTitulo.Name = "m_lblTitulo";
            this.m_lblTitulo.Size = new System.Drawing.Size(232, 16);
            this.m_lblTitulo.TabIndex = 3;
            this.m_lblTitulo.Text = "Relações MODBUS Servidor";
            this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F);
            this.m_lblDescricao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDescricao.Location = new System.Drawing.Point(32, 40);
            this.m_lblDescricao.Name = "m_lblDescricao";
            this.m_lblDescricao.Size = new System.Drawing.Size(392, 24);
            this.m_lblDescricao.TabIndex = 4;
            this.m_lblDescricao.Text = "Configure as relações MODBUS do servidor.";
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancelar;
            this.ClientSize = new System.Drawing.Size(802, 447);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_btnCancelar);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_GridControl);
            this.Controls.Add(this.m_btnRemover);
            this.Controls.Add(this.m_btnEditar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmModBusServidor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuração MODBUS Servidor";
            this.Load += new System.EventHandler(this.frmModBusCliente_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_GridControl)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

		/// <summary>
		/// InicializarGrid must run first so the query handlers are attached before MontaLista
		/// refreshes the grid with the filled array.
		/// </summary>
		void frmModBusCliente_Load(object sender, System.EventArgs e)
		{
			InicializarGrid();
			MontaLista();
		}
		
		private void InicializarGrid()
		{
			GridStyleInfo GridDefaultStyle = m_GridControl.BaseStylesMap["Standard"].StyleInfo;

			m_GridControl.Properties.RowHeaders	                = false;
			m_GridControl.Properties.GridLineColor              = Color.Tan;
			m_GridControl.Properties.BackgroundColor            = Color.White;	
			GridDefaultStyle.WrapText                           = false;
			GridDefaultStyle.HorizontalAlignment                = Syncfusion.Windows.Forms.Grid.GridHorizontalAlignment.Center;
			GridDefaultStyle.CellType                           = "static";

			m_GridControl.ColWidths.SetSize((int)Colunas.NRelacao    + 1, SIZE_COL_NRELACAO);
			m_GridControl.ColWidths.SetSize((int)Colunas.TipoDado    + 1, SIZE_COL_TIPODADO);
			m_GridControl.ColWidths.SetSize((int)Colunas.EndMODBUS   + 1, SIZE_COL_ENDMODBUS);
			m_GridControl.ColWidths.SetSize((int)Colunas.Qtd         + 1, SIZE_COL_QTD);
			m_GridControl.ColWidths.SetSize((int)Colunas.DrabevexsCP + 1, SIZE_COL_DRABEVEXSCP);
			m_GridControl.ColWidths.SetSize((int)Colunas.FiltroIP    + 1, SIZE_COL_FILTROIP);
			m_GridControl.ColWidths.SetSize((int)Colunas.MascaraIP   + 1, SIZE_COL_MASCARAIP);

			// Header texts go in grid row 0, which QueryCellInfoHandler skips, so the texts set
			// here are the ones shown.
			m_GridControl[0, (int)Colunas.NRelacao    + 1].Text      = CStringTable.GetInstance().GetString("IDS_MODBUS_SERVIDOR_NUMERO_COL");
			m_GridControl[0, (int)Colunas.TipoDado    + 1].Text      = CStringTable.GetInstance().GetString("IDS_MODBUS_SERVIDOR_TIPODADO_COL");
			m_GridControl[0, (int)Colunas.EndMODBUS   + 1].Text      = CStringTable.GetInstance().GetString("IDS_MODBUS_SERVIDOR_ENDMODBUS_COL");			
			m_GridControl[0, (int)Colunas.Qtd         + 1].Text      = CStringTable.GetInstance().GetString("IDS_MODBUS_SERVIDOR_QTD_COL");
			m_GridControl[0, (int)Colunas.DrabevexsCP + 1].Text      = CStringTable.GetInstance().GetString("IDS_MODBUS_SERVIDOR_DRABEVEXSCP_COL");
			m_GridControl[0, (int)Colunas.FiltroIP    + 1].Text      = CStringTable.GetInstance().GetString("IDS_MODBUS_SERVIDOR_FILTROIP_COL");
			m_GridControl[0, (int)Colunas.MascaraIP   + 1].Text      = CStringTable.GetInstance().GetString("IDS_MODBUS_SERVIDOR_MASCARAIP_COL");

			SetVirtualMode();
		}

		private void MontaLista()
		{
			m_GridControl.ReadOnly = false;
			
			// One row for every possible relation number, so empty slots still appear and can be
			// selected to create a relation.
			m_iRowsArray = KSubRegModBusServidor.NUMERO_MAXIMO_RELACAO;
			m_strArray = new string[m_iRowsArray, m_iColsArray];

			for( int i = 0; i < m_iRowsArray; i++)
			{
				// Every slot gets its number, and the other columns stay null until a relation
				// fills them.
				m_strArray[i, 0] = i.ToString();
			}
			
			foreach( KRelacaoModBusServidor rel in m_SubRegModBusServidor.GetListaRelacoes() )
			{
				// The relation number is used as the array row, so grid row N+1 shows relation N.
				int iN = rel.GetNumero();
				m_strArray[iN, 0] = iN.ToString();
				m_strArray[iN, 1] = KRelacaoModBusServidor.GetNomeTipoFuncaoModBusSlave(rel.GetFuncao());
				m_strArray[iN, 2] = rel.GetEnderecoModBus().ToString();
				m_strArray[iN, 3] = rel.GetFaixaOper().GetTamanho().ToString();
				m_strArray[iN, 4] = rel.GetFaixaOper().ToString();
				m_strArray[iN, 5] = rel.GetFiltroIP();
				m_strArray[iN, 6] = rel.GetMascaraIP();
			}

			m_GridControl.ReadOnly = true;
			m_GridControl.Refresh();
		}

		private void m_btnEditar_Click(object sender, System.EventArgs e)
		{
			if( m_GridControl.CurrentCell.RowIndex < 0 ) return;

			// Subtracting one from the grid row gives the relation number, so grid row 3 asks for
			// relation 2. When no relation has that number, a new one is created with it, and the
			// edit dialog starts from that.
			KRelacaoModBusServidor rel = m_SubRegModBusServidor.GetRelacao( (byte)(this.m_GridControl.CurrentCell.RowIndex - 1) );

			if ( rel == null ) 
			{
				rel = new KRelacaoModBusServidor();
				rel.SetNumero((byte)( m_GridControl.CurrentCell.RowIndex - 1) );	
			}

			frmEditRelacaoModbusServidor frm = new frmEditRelacaoModbusServidor(rel);

			if( DialogResult.OK == frm.ShowDialog() )
			{
				// When InserirRelacao returns false, the edited relation goes to SetRelacao
				// instead, and a message appears only if that also returns false. After OK the
				// list is rebuilt in every case.
				if ( false == m_SubRegModBusServidor.InserirRelacao(frm.GetRelacao()) )
				{
					if ( false == m_SubRegModBusServidor.SetRelacao(frm.GetRelacao()) ) 
					{
						MessageBox.Show("Erro");
					} 
				} 

				setModificado(true);
				MontaLista();
			}
			frm.Dispose();
		}

		private void m_btnRemover_Click(object sender, System.EventArgs e)
		{
			// An empty slot gives null, so nothing is removed, but the list is still rebuilt.
			KRelacaoModBusServidor rel = m_SubRegModBusServidor.GetRelacao( (byte)(this.m_GridControl.CurrentCell.RowIndex - 1) );
			 
			if ( rel != null )
			{
				m_SubRegModBusServidor.RemoverRelacao(rel);
				setModificado(true);
			}

			MontaLista();
		}
		
		private void SetVirtualMode()
		{
			// Clears cached cell data before the query handlers take over supplying the row count,
			// the column count and the cell values.
			m_GridControl.ResetVolatileData();
			m_GridControl.QueryCellInfo     += new GridQueryCellInfoEventHandler(this.QueryCellInfoHandler);
			m_GridControl.QueryColCount     += new GridRowColCountEventHandler(this.GridQueryColCount);
			m_GridControl.QueryRowCount     += new GridRowColCountEventHandler(this.GridQueryRowCount);
		}

		private void QueryCellInfoHandler(object sender, Syncfusion.Windows.Forms.Grid.GridQueryCellInfoEventArgs e)
		{
			// Header row 0 and column 0 are skipped and both indices shift down by one, so grid
			// cell (2, 3) reads m_strArray[1, 2].
			if( (e.ColIndex > 0) && (e.RowIndex > 0) )
			{
				e.Style.CellValue = m_strArray[e.RowIndex - 1, e.ColIndex - 1];
				e.Handled = true;
			}
		}
		
		private void GridQueryColCount(object sender, GridRowColCountEventArgs e)
		{
			e.Count = m_iColsArray;
			e.Handled = true;
		}
		
		private void GridQueryRowCount(object sender, GridRowColCountEventArgs e)
		{
			e.Count = m_iRowsArray;
			e.Handled = true;
		}


		/// <summary>
		/// A double-click behaves like the Edit button on the current cell.
		/// </summary>
		private void m_GridControl_DoubleClick(object sender, EventArgs e)
		{
			m_btnEditar_Click(null, null);
		}

		private void setModificado(bool isModificado)
		{
			m_isAlterado = isModificado;
			m_btnOk.Enabled = isModificado;

		}

		public bool IsModificado()
		{
			return m_isAlterado;
		}

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal dialog with OK. Cancel closes through the
			// DialogResult that InitializeComponent gives its button, so its click handler needs
			// no code.
			this.DialogResult = DialogResult.OK;
		}
		
		private void m_btnCancelar_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Returns the working clone with all edits, and the caller decides from the dialog result
		/// whether to keep it.
		/// </summary>
		public KSubRegModBusServidor GetSubReg()
		{
			return m_SubRegModBusServidor;
		}
	}
}
