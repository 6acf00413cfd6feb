/*
 * Main settings editor for one screen. It clones the given screen, does all editing on that copy,
 * and lists each line's caption and current value in a two-column grid. The Configurar button or a
 * double-click opens the dialog for the current row's shape kind, passing the copy's configuration
 * bytes and the line. When that dialog returns OK, every value and row colour is redrawn from
 * those bytes. Grid row i shows line i-1, and row 0 holds the headers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Grid;
using skin = Skin.Formas;

using Skin;
using Skin.Dialogo;

namespace Skin
{
	/// <summary>
	/// Descrição resumida de FrmSkin.
	/// </summary>
	public class FrmSkin : System.Windows.Forms.Form
	{
		/// <summary>
		/// Grid column indexes; column 0 is the narrow row-header column set in the designer.
		/// </summary>
		const byte COL_CAPTION = 1;
		const byte COL_VALOR = 2;

        private Syncfusion.Windows.Forms.Grid.GridControl gridControl1;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancelar;
		private System.Windows.Forms.Button btnConfigurar;
	
		#region Atributos
		private CSkinTela m_sknpTela;
		/// <summary>
		/// Working copy that every dialog edits, so Cancel discards changes simply by closing.
		/// </summary>
		private CSkinTela m_sknCopiaTela;
		#endregion

		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public FrmSkin(CSkinTela tela)
        {
			// The copy is taken before the grid is filled, since every grid row is read from it.
			m_sknCopiaTela = tela.Clone();
			m_sknpTela = tela;

			InitializeComponent();

			// Preenche a tela..
			this.Text = m_sknCopiaTela.GetTitulo();
			
			GridStyleInfo si = gridControl1.BaseStylesMap["Standard"].StyleInfo;
			si.WrapText = true;
			si.AutoSize  = true;
			si.HorizontalAlignment = GridHorizontalAlignment.Left;
			si.VerticalAlignment = GridVerticalAlignment.Middle;
			// Static cells display text without in-place editing, so values are changed through
			// the dialogs rather than typed into the grid.
			si.CellType = "static";

			// Largura das Colunas.
			gridControl1.ColWidths[COL_VALOR] = 220;
			gridControl1.ColWidths[COL_CAPTION] = 220;

			gridControl1[0, COL_CAPTION].CellValue = "Descrição";
			gridControl1[0, COL_VALOR].CellValue = "Valor";

			preencheLinhas();

			// Runs after the rows exist, since wrapped text needs the final content to size each
			// row.
			gridControl1.RowHeights.ResizeToFit(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Cells(0, 0, gridControl1.RowCount, gridControl1.ColCount));
        }

		/// <summary>
		/// Limpar os recursos que estão sendo usados.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Código gerado pelo Windows Form Designer
		/// <summary>
		/// Método necessário para suporte do Designer - não modifique 
		/// o conteúdo deste método com o editor de código.
		/// </summary>
		private void InitializeComponent()
		{
			this.gridControl1 = new Syncfusion.Windows.Forms.Grid.GridControl();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancelar = new System.Windows.Forms.Button();
			this.btnConfigurar = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			this.gridControl1.ColCount = 2;
			this.gridControl1.ColWidthEntries.AddRange(new Syncfusion.Windows.Forms.Grid.GridColWidth[] {
																											 new Syncfusion.Windows.Forms.Grid.GridColWidth(0, 35)});
			this.gridControl1.Location = new System.Drawing.Point(16, 16);
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.Size = new System.Drawing.Size(480, 328);
			this.gridControl1.SmartSizeBox = false;
			this.gridControl1.TabIndex = 0;
			this.gridControl1.Text = "gridControl1";
			this.gridControl1.DoubleClick += new System.EventHandler(this.gridControl1_DoubleClick);
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(512, 24);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancelar
			// 
			this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancelar.Location = new System.Drawing.Point(512, 56);
			this.btnCancelar.Name = "btnCancelar";
			this.btnCancelar.Size = new System.Drawing.Size(80, 23);
			this.btnCancelar.TabIndex = 2;
			this.btnCancelar.Text = "&Cancelar";
			this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
			// 
			// btnConfigurar
			// 
			this.btnConfigurar.Location = new System.Drawing.Point(512, 88);
			this.btnConfigurar.Name = "btnConfigurar";
			this.btnConfigurar.Size = new System.Drawing.Size(80, 23);
			this.btnConfigurar.TabIndex = 3;
			this.btnConfigurar.Text = "Co&nfigurar...";
			this.btnConfigurar.Click += new System.EventHandler(this.btnConfigurar_Click);
			// 
			// FrmSkin
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancelar;
			this.ClientSize = new System.Drawing.Size(602, 357);
			this.ControlBox = false;
			this.Controls.Add(this.btnConfigurar);
			this.Controls.Add(this.btnCancelar);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.gridControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "FrmSkin";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FrmSkin";
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#region Botões de OK e Cancelar da Tela
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			m_sknpTela.SetBytesConfiguracao(m_sknCopiaTela.GetBytesConfiguracao());
			this.Close();
		}

		private void btnCancelar_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btnConfigurar_Click(object sender, System.EventArgs e)
		{
			editaValor(gridControl1.CurrentCell.RowIndex);
		}
		#endregion

		private void gridControl1_DoubleClick(object sender, System.EventArgs e)
		{
			editaValor(gridControl1.CurrentCell.RowIndex);
		}

		#region Métodos acessórios.
		void editaValor(int iLinha)
		{
			// Rejects row 0 (headers), negative indexes and rows past the last line; with 5 lines,
			// only rows 1 to 5 open a dialog. Disabled lines are ignored too.
			if( iLinha > m_sknCopiaTela.GetQtdLinhas())
			{
				return;
			}
			if(iLinha <= 0)
			{
				return;	
			}
			if(!m_sknCopiaTela.GetLinha(iLinha-1).IsHabilitado())
			{
				return;
			}

			// Starts as Cancel, so a shape of kind Indefinido opens nothing and triggers no
			// refresh.
			DialogResult result = DialogResult.Cancel;
			switch( m_sknCopiaTela.GetLinha(iLinha-1).GetForma().GetTipo() )
			{
				case CSkinForma.TipoForma.Lista:
				{
					using(FrmLista dlg = new FrmLista(m_sknCopiaTela.GetBytesConfiguracao(), m_sknCopiaTela.GetLinha(iLinha-1)))
						{
							result = dlg.ShowDialog();
					}
					break;
				}
				case CSkinForma.TipoForma.Numerico:
				{
					using(FrmNumerico dlg = new FrmNumerico(m_sknCopiaTela.GetBytesConfiguracao(), m_sknCopiaTela.GetLinha(iLinha-1)))
						{
							result = dlg.ShowDialog();
					}
					break;
				}
				case CSkinForma.TipoForma.Drabevex:
				{
					using(FrmDrabevex dlg = new FrmDrabevex(m_sknCopiaTela.GetBytesConfiguracao(), m_sknCopiaTela.GetLinha(iLinha-1)))
						{
							result = dlg.ShowDialog();
					}
					break;
				}
			}

			// Only a confirmed edit redraws the grid; Cancel leaves it as it was.
			if(result == DialogResult.OK)
			{
				preencheValores();
			}
		}

		private bool preencheLinhas()
		{
			int iLinhas = m_sknCopiaTela.GetQtdLinhas();
			
			// Grid rows match the line count one to one, not counting the header row.
			gridControl1.RowCount = iLinhas;

			for(ushort i=1; i <= iLinhas; i++)
			{
				gridControl1[i, COL_CAPTION].CellValue = m_sknCopiaTela.GetLinha(i-1).GetCaption();
			}

			preencheValores();

			return true;
		}

		private void preencheValores()
		{
			int iLinhas = m_sknCopiaTela.GetQtdLinhas();
			String str; 

			for(ushort i=1; i <= iLinhas; i++)
			{
				// Each line formats its own value from the current configuration bytes.
				m_sknCopiaTela.GetLinha(i-1).GetStringValorConfigurado(m_sknCopiaTela.GetBytesConfiguracao(), out str);
                gridControl1[i, COL_VALOR].CellValue = str;
			}
			// Colours are refreshed together with the values, so they follow whatever IsHabilitado
			// reports after the edit.
			atualizaEstadoLinha();
			gridControl1.RowHeights.ResizeToFit(Syncfusion.Windows.Forms.Grid.GridRangeInfo.Cells(0, 0, gridControl1.RowCount, gridControl1.ColCount));	
		}

		private void atualizaEstadoLinha()
		{
			int iLinhas = m_sknCopiaTela.GetQtdLinhas();
			for(ushort i=1; i <= iLinhas; i++)
			{
				if(m_sknCopiaTela.GetLinha(i-1).IsHabilitado())
				{
					gridControl1[i, COL_CAPTION].TextColor = Color.Black;
					gridControl1[i, COL_CAPTION].BackColor = Color.White;
					gridControl1[i, COL_VALOR].TextColor = Color.Black;
					gridControl1[i, COL_VALOR].BackColor = Color.White;
				}
				else
				{
					gridControl1[i, COL_CAPTION].TextColor = Color.Gray;
					gridControl1[i, COL_CAPTION].BackColor = Color.LightGray;
					gridControl1[i, COL_VALOR].TextColor = Color.Gray;
					gridControl1[i, COL_VALOR].BackColor = Color.LightGray;
				}
			}
		}

		#endregion



	}
}
