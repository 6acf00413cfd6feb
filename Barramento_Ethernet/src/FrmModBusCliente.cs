/*
 * Shows and edits the Modbus client relations of a KSubRegModBusCliente in a virtual grid. It
 * works on a clone made in the constructor, which the caller reads back through GetSubReg. On
 * load, the grid's styles, headers and virtual-mode handlers are set, then MontaLista copies every
 * relation into a string table indexed by relation number, and the query handlers serve cells from
 * that table. Edit and remove change the cloned sub-register and then rebuild the table. NHOLDING
 * relations are kept as adjacent pairs, and getTipoNHoldReg tells input from output by counting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;
using Drabevex;
using PelvaBex.Registro.ModuloC;
using Syncfusion.Windows.Forms.Grid;

namespace Barramento_Ethernet
{
	/// <summary>
	/// Janela de configuração de MODBUS acesso ao cliente
	/// </summary>
	public class frmModBusCliente : System.Windows.Forms.Form
	{
		/// <summary>
		/// Column order of m_strArray; grid column numbers are these values plus one, because grid
		/// column 0 is the header.
		/// </summary>
		private enum Colunas		{NRelacao, EndIPServidor, EndEstDestino, FuncMODBUS, EndMODBUS, Qtd, DrabevexsCP, DrabevexStatus}
		
		//Tratamento especial para funcao NHolding
		public enum TipoNHold		{Entrada, Saida};

		/// <summary>
		/// One row per possible relation number, one column per Colunas value; null until
		/// MontaLista runs.
		/// </summary>
		private string[,] m_strArray;
		/// <summary>
		/// Clone of the sub-register passed to the constructor; all edits and removals go to this
		/// object.
		/// </summary>
		private KSubRegModBusCliente m_SubRegModBusCliente;

		private System.Windows.Forms.Button m_btnRemover;
		private System.Windows.Forms.Button m_btnEditar;
		private System.Windows.Forms.Button m_btnCancelar;
		private System.Windows.Forms.Button m_btnOk;
		private Syncfusion.Windows.Forms.Grid.GridControl m_GridControl;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_lblTitulo;
		private System.Windows.Forms.Label m_lblDescricao;

		private readonly int SIZE_COL_NRELACAO			= 50;
		private readonly int SIZE_COL_ENDIPSERVIDOR		= 130;
		private readonly int SIZE_COL_ENDESTDESTINO		= 130;
		private readonly int SIZE_COL_FUNCMODBUS		= 170;
		private readonly int SIZE_COL_ENDMODBUS			= 100;
		private readonly int SIZE_COL_QTD				= 100;
		private readonly int SIZE_COL_DRABEVEXSCP		= 130;
		private readonly int SIZE_COL_DRABEVEXSTATUS	= 130;
		

		/// <summary>
		/// Reported to the grid by GridQueryColCount, so it must equal the number of Colunas
		/// values.
		/// </summary>
		private int m_iColsArray						= 8;
		/// <summary>
		/// Stays 0 until MontaLista runs, so the grid asks for no body cells while m_strArray is
		/// still null.
		/// </summary>
		private int m_iRowsArray						= 0;

		/// <summary>
		/// Variável necessária para o Designer.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		#region Construtor e Destrutor
		/// <summary>
		/// Construtor
		/// </summary>
		public frmModBusCliente(KSubRegModBusCliente subRegModBusCliente)
		{
			//
			// Necessário para o suporte do Designer
			//
			InitializeComponent();

			// The dialog edits only this clone; changes reach the caller only when it calls
			// GetSubReg.
			m_SubRegModBusCliente	= (KSubRegModBusCliente) subRegModBusCliente.Clone();
			m_iRowsArray			= 0;
			m_iColsArray			= 8;

			//!!!#note Configurações de ajustes de layout & compatibilidade com Abaco "Visual"
			this.Dock				= DockStyle.Fill;
		}

		/// <summary>
		/// Destrutor: Limpar os recursos que estão sendo usados.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
				if(components != null)
					components.Dispose();			
			base.Dispose(disposing);
		}
		#endregion

		#region Código gerado pelo Windows Form Designer
		/// <summary>
		/// Método necessário para suporte ao Designer - não modifique 
		/// o conteúdo deste método com o editor de código.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmModBusCliente));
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
			this.m_btnRemover.Location = new System.Drawing.Point(272, 408);
			this.m_btnRemover.Size = new System.Drawing.Size(120, 23);
			this.m_btnRemover.Name = "m_btnRemover";
			this.m_btnRemover.TabIndex = 2;
			this.m_btnRemover.Text = "&Remover relação...";
			this.m_btnRemover.Click += new System.EventHandler(this.m_btnRemover_Click);
			// 
			// m_btnEditar
			// 
			this.m_btnEditar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.m_btnEditar.Location = new System.Drawing.Point(144, 408);
			this.m_btnEditar.Size = new System.Drawing.Size(120, 23);
			this.m_btnEditar.Name = "m_btnEditar";
			this.m_btnEditar.TabIndex = 1;
			this.m_btnEditar.Text = "&Editar relação...";
			this.m_btnEditar.Click += new System.EventHandler(this.m_btnEditar_Click);
			// 
			// m_GridControl
			// 
			this.m_GridControl.Location = new System.Drawing.Point(8, 96);
			this.m_GridControl.Name = "m_GridControl";
			this.m_GridControl.Properties.BackgroundColor = System.Drawing.Color.White;
			this.m_GridControl.Size = new System.Drawing.Size(680, 296);
			this.m_GridControl.SmartSizeBox = false;
			this.m_GridControl.TabIndex = 0;
			this.m_GridControl.Text = "gridControl1";
			this.m_GridControl.DoubleClick += new System.EventHandler(this.m_GridControl_DoubleClick);
			// 
			// m_btnCancelar
			// 
			this.m_btnCancelar.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancelar.Location = new System.Drawing.Point(560, 408);
			this.m_btnCancelar.Size = new System.Drawing.Size(120, 23);
			this.m_btnCancelar.Name = "m_btnCancelar";
			this.m_btnCancelar.TabIndex = 4;
			this.m_btnCancelar.Text = "Cancelar";
			this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.m_btnOk.Location = new System.Drawing.Point(432, 407);
			this.m_btnOk.Size = new System.Drawing.Size(120, 24);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 3;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.m_lblTitulo);
			this.panel1.Controls.Add(this.m_lblDescricao);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(696, 88);
			this.panel1.TabIndex = 21;
			// 
			// m_lblTitulo
			// 
			this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.m_lblTitulo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
			this.m_lblTitulo.Name = "m_lblTitulo";
			this.m_lblTitulo.Size = new System.Drawing.Size(232, 16);
			this.m_lblTitulo.TabIndex = 3;
			this.m_lblTitulo.Text = "Relações MODBUS Cliente";
			// 
			// m_lblDescricao
			// 
			this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F);
			this.m_lblDescricao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblDescricao.Location = new System.Drawing.Point(32, 40);
			this.m_lblDescricao.Name = "m_lblDescricao";
			this.m_lblDescricao.Size = new System.Drawing.Size(392, 24);
			this.m_lblDescricao.TabIndex = 4;
			this.m_lblDescricao.Text = "Configure as relações MODBUS do cliente.";
			// 
			// frmModBusCliente
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancelar;
			this.ClientSize = new System.Drawing.Size(696, 445);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_btnCancelar);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_GridControl);
			this.Controls.Add(this.m_btnRemover);
			this.Controls.Add(this.m_btnEditar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmModBusCliente";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuração MODBUS Cliente";
			this.Load += new System.EventHandler(this.frmModBusCliente_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_GridControl)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		#region Eventos

		#region Load
		private void frmModBusCliente_Load(object sender, System.EventArgs e)
		{
			// Headers and virtual-mode handlers must be in place before MontaLista calls Refresh.
			InicializarGrid();
			MontaLista();
		}
		#endregion

		#region Inicializar o Grid
		/// <summary>
		/// Inicializar o Grid
		/// </summary>
		private void InicializarGrid()
		{
			// Settings on the "Standard" base style reach every cell, so all cells are centred,
			// unwrapped and display-only.
			GridStyleInfo style = m_GridControl.BaseStylesMap["Standard"].StyleInfo;
			m_GridControl.Properties.RowHeaders = false;
			m_GridControl.Properties.GridLineColor = Color.Tan;
			m_GridControl.Properties.BackgroundColor = Color.White;
			style.WrapText = false;
			style.HorizontalAlignment = GridHorizontalAlignment.Center;
			style.CellType = "static";

			m_GridControl.ColWidths.SetSize((int)Colunas.NRelacao+1,		SIZE_COL_NRELACAO);
			m_GridControl.ColWidths.SetSize((int)Colunas.EndIPServidor+1,	SIZE_COL_ENDIPSERVIDOR);
			m_GridControl.ColWidths.SetSize((int)Colunas.EndEstDestino+1,	SIZE_COL_ENDESTDESTINO);
			m_GridControl.ColWidths.SetSize((int)Colunas.FuncMODBUS+1,	SIZE_COL_FUNCMODBUS);
			m_GridControl.ColWidths.SetSize((int)Colunas.EndMODBUS+1,		SIZE_COL_ENDMODBUS);
			m_GridControl.ColWidths.SetSize((int)Colunas.Qtd+1,			SIZE_COL_QTD);
			m_GridControl.ColWidths.SetSize((int)Colunas.DrabevexsCP+1,	SIZE_COL_DRABEVEXSCP);
			m_GridControl.ColWidths.SetSize((int)Colunas.DrabevexStatus+1,SIZE_COL_DRABEVEXSTATUS);

			// The relation-number column has a blank header.
			m_GridControl[0,(int)Colunas.NRelacao+1].Text			= " ";
			m_GridControl[0,(int)Colunas.EndIPServidor+1].Text		= CStringTable.GetInstance().GetString("IDS_MODBUS_CLIENTE_ENDIPSERVIDOR_COL");
			m_GridControl[0,(int)Colunas.EndEstDestino+1].Text		= CStringTable.GetInstance().GetString("IDS_MODBUS_CLIENTE_ENDESTDESTINO_COL");
			m_GridControl[0,(int)Colunas.FuncMODBUS+1].Text			= CStringTable.GetInstance().GetString("IDS_MODBUS_CLIENTE_FUNCMODBUS_COL");
			m_GridControl[0,(int)Colunas.EndMODBUS+1].Text			= CStringTable.GetInstance().GetString("IDS_MODBUS_CLIENTE_ENDMODBUS_COL");
			m_GridControl[0,(int)Colunas.Qtd+1].Text				= CStringTable.GetInstance().GetString("IDS_MODBUS_CLIENTE_QTD_COL");
			m_GridControl[0,(int)Colunas.DrabevexsCP+1].Text		= CStringTable.GetInstance().GetString("IDS_MODBUS_CLIENTE_DRABEVEXSCP_COL");
			m_GridControl[0,(int)Colunas.DrabevexStatus+1].Text		= CStringTable.GetInstance().GetString("IDS_MODBUS_CLIENTE_DRABEVEXSTATUS_COL");
			
			// From here on, cell contents come from m_strArray through the query handlers rather
			// than being stored in the grid.
			SetVirtualMode();
		}
		#endregion
		
		// Popular o grid com as relacoes.
		private void MontaLista()
		{
			m_GridControl.ReadOnly	= false;

			// The table always has NUMERO_MAXIMO_RELACAO rows, so empty relation slots show as
			// rows holding only their number.
			m_iRowsArray	= (int)KSubRegModBusCliente.NUMERO_MAXIMO_RELACAO;
			m_strArray		= new string[m_iRowsArray, m_iColsArray];
			
			int i;
			for(i=0;i<m_iRowsArray;i++)
			{
				// Pre-fills every row's number so that unused slots can still be selected and
				// edited to create a relation there.
				m_strArray[i,(int)Colunas.NRelacao]	= i.ToString();
			}
			int iNumRelacao;
			foreach (KRelacaoModBusCliente modBusCliente in m_SubRegModBusCliente.GetListaRelacoes())
			{
				// The relation number is used directly as the row index, so it must be below
				// NUMERO_MAXIMO_RELACAO.
				iNumRelacao = modBusCliente.GetNumero();

				m_strArray[iNumRelacao,(int)Colunas.NRelacao]		= iNumRelacao.ToString();
				m_strArray[iNumRelacao,(int)Colunas.EndIPServidor]	= modBusCliente.GetIPCliente();
				m_strArray[iNumRelacao,(int)Colunas.EndEstDestino]	= modBusCliente.GetEnderecoDestino().ToString();				
				// Function names come from the lookup on KRelacaoModBusMestre, whose FuncaoModBus
				// enum the client relations share.
				m_strArray[iNumRelacao,(int)Colunas.FuncMODBUS]		= KRelacaoModBusMestre.GetNomeTipoFuncaoModBusMestre(modBusCliente.GetFuncao());
				m_strArray[iNumRelacao,(int)Colunas.EndMODBUS]		= modBusCliente.GetEnderecoModBus().ToString();
				// The quantity shown is the size of the controller operand range, not a separately
				// stored count.
				m_strArray[iNumRelacao,(int)Colunas.Qtd]			= ((KFaixaDrabevex)modBusCliente.GetFaixaOper()).GetTamanho().ToString();
				m_strArray[iNumRelacao,(int)Colunas.DrabevexsCP]	= ((KFaixaDrabevex)modBusCliente.GetFaixaOper()).ToString();
				m_strArray[iNumRelacao,(int)Colunas.DrabevexStatus]	= ((KFaixaDrabevex)modBusCliente.GetFaixaOperDiagnostico()).ToString();
			}
			m_GridControl.ReadOnly	= true;
			m_GridControl.Refresh();
		}

		/// <summary>
		/// Passou dois cliques em cima de algum item. Abre a janela de
		/// edicao de funcao modbus.
		/// </summary>
		private void m_btnEditar_Click(object sender, System.EventArgs e)
		{
			bool bSetaFaixa = false;

			// A negative row index means no current cell, so there is nothing to edit.
			if(m_GridControl.CurrentCell.RowIndex<0)
				return;

			// Grid row 0 is the header, so row r shows relation r-1; for example, row 5 edits
			// relation 4.
			KRelacaoModBusCliente modBusCliente = m_SubRegModBusCliente.GetRelacao((byte)(m_GridControl.CurrentCell.RowIndex-1));
			// Relacao ainda nao existe!
			if(modBusCliente==null)
			{
				// Criar nova relacao
				modBusCliente = new KRelacaoModBusCliente();
				// An empty slot becomes a new relation numbered after the selected row.
				modBusCliente.SetNumero((byte)(m_GridControl.CurrentCell.RowIndex-1));
			}
			else if(modBusCliente.GetFuncao()==KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida)
				bSetaFaixa = (getTipoNHoldReg(modBusCliente.GetNumero())==TipoNHold.Saida) ? true : false;

			// Kept so that a change of function can be detected after the dialog edits the
			// relation.
			KRelacaoModBusMestre.FuncaoModBus   funcaoSave    = modBusCliente.GetFuncao();
			
			// bSetaFaixa is true only when the selected relation is the output half of an NHOLDING
			// pair.
			frmEditRelacaoModbusCliente editRelacao = new frmEditRelacaoModbusCliente(modBusCliente, bSetaFaixa);
			if (editRelacao.ShowDialog() == DialogResult.OK)
			{
				// Uma relacao que passa a ser de leitura/escrita leva o par no numero seguinte, que
				// precisa existir e estar livre; senao nada eh alterado.
				int iNumPar = editRelacao.GetRelacao().GetNumero() + 1;
				if (editRelacao.GetRelacao().GetFuncao() == KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida
					&& funcaoSave != KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida
					&& (iNumPar >= KSubRegModBusCliente.NUMERO_MAXIMO_RELACAO || m_SubRegModBusCliente.GetRelacao(iNumPar) != null))
				{
					MessageBox.Show("A relação " + iNumPar + " precisa estar livre para o par de leitura/escrita.");
					editRelacao.Dispose();
					return;
				}
				// A false return from InserirRelacao leads to the update path below instead of the
				// new-relation path.
				if( !m_SubRegModBusCliente.InserirRelacao(editRelacao.GetRelacao()) )
				{
					// A relacao ja existe, entao apenas atualiza
					// Caso que o tipo de funcao modificado.
					if (funcaoSave != editRelacao.GetRelacao().GetFuncao())
					{
						//Relacao modificada era NHOLDING
						if (funcaoSave == KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida)
						{
							// Remove modbus alterado
							m_SubRegModBusCliente.RemoverRelacao(modBusCliente);
							// Insere nova relacao
							if (!m_SubRegModBusCliente.InserirRelacao(editRelacao.GetRelacao()))
								MessageBox.Show("Erro");
						}
						// A nova relacao inserida eh NHOLDING. Entao troca as posicoes.
						else if (editRelacao.GetRelacao().GetFuncao() == KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida)
						{
							// Stores the relation object that was handed to the dialog back at its
							// own number. A copy of the edited relation then goes in at the next
							// number as the second entry of the new NHOLDING pair.
							m_SubRegModBusCliente.SetRelacao(modBusCliente);

							KRelacaoModBusCliente novorelacao = editRelacao.GetRelacao().Clone();
							// For example, an edited relation 6 that became NHOLDING gets its
							// partner as relation 7.
							novorelacao.SetNumero((byte)(novorelacao.GetNumero() + 1));
							m_SubRegModBusCliente.InserirRelacao(novorelacao);
						}
						else if (!m_SubRegModBusCliente.SetRelacao(editRelacao.GetRelacao()))
							MessageBox.Show("Erro");
					}
					// Relacao nao mudou de funcao, apenas atualiza
					else if (!m_SubRegModBusCliente.SetRelacao(editRelacao.GetRelacao()))
							MessageBox.Show("Erro");
				}
				else if (editRelacao.GetRelacao().GetFuncao() == KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida)
				{
					// A newly inserted NHOLDING relation always gets a partner copy at the next
					// number, e.g. 2 and 3; that number was checked free above.
					KRelacaoModBusCliente novorelacao = editRelacao.GetRelacao().Clone();
					novorelacao.SetNumero((byte)(novorelacao.GetNumero() + 1));
					m_SubRegModBusCliente.InserirRelacao(novorelacao);
				}

				// Rebuilds the whole table from the sub-register, so the grid reflects every
				// insert, set or removal made above.
				MontaLista();
			}
			editRelacao.Dispose();
		}

		/// <summary>
		/// Retorna o TipoNHold que a relacao em questão representa.
		/// </summary>
		/// <param name="iNRelacao">Numero da relacao.</param>
		/// <returns>Refere-se a um registro NHold Entrada ou Saida.</returns>
		private TipoNHold getTipoNHoldReg(int iNRelacao)
		{
			// Counts the NHOLDING relations numbered 0 through iNRelacao, inclusive.
			int iNhold		= 0;

			for(int i=0; i<=iNRelacao; i++)
			{
				// Numbers with no relation return null and are skipped.
				KRelacaoModBusCliente modBusCliente = m_SubRegModBusCliente.GetRelacao(i);
				if( (modBusCliente!=null) 
				&&  (modBusCliente.GetFuncao()==KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida))
					iNhold++;
			}

			// With a pair at relations 2 and 3, relation 2 counts 1 (odd, Entrada) and relation 3
			// counts 2 (even, Saida). The result is correct only while every NHOLDING pair sits in
			// two adjacent numbers.
			if(iNhold%2 > 0)
				return TipoNHold.Entrada;
			else
				return TipoNHold.Saida;
		}

		/// <summary>
		/// Removes only one relation per click and then rebuilds the table; an empty slot just
		/// triggers the rebuild.
		/// </summary>
		private void m_btnRemover_Click(object sender, System.EventArgs e)
		{
			// Same row-to-relation mapping as in editing: grid row r is relation r-1.
			KRelacaoModBusCliente modBusCliente = m_SubRegModBusCliente.GetRelacao((byte)(m_GridControl.CurrentCell.RowIndex-1));

			if(modBusCliente!=null)
			{
				// Caso em que remove o ultimo registro NHolding que deixou
				// apenas o de entrada. Apaga o de entrada.
				if(modBusCliente.GetFuncao()==KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida
				   && getTipoNHoldReg(modBusCliente.GetNumero())==TipoNHold.Saida)
					modBusCliente = m_SubRegModBusCliente.GetRelacao(modBusCliente.GetNumero()-1);

				// For a pair at 2 and 3, selecting either row removes relation 2, the input half.
				m_SubRegModBusCliente.RemoverRelacao(	modBusCliente	);
			}

			MontaLista();
		}

		#region Grid

		/// <summary>
		/// Inicializar função para veriável de tabela grid
		/// </summary>
		private void SetVirtualMode()
		{
			// reset in case SetVirtualMode is called for a second time
			m_GridControl.ResetVolatileData();

			// These handlers make the grid read its sizes and cell values on demand instead of
			// storing them.
			m_GridControl.QueryCellInfo += new GridQueryCellInfoEventHandler(this.QueryCellInfoHandler);
			m_GridControl.QueryColCount += new GridRowColCountEventHandler(this.GridQueryColCount);
			m_GridControl.QueryRowCount += new GridRowColCountEventHandler(this.GridQueryRowCount);
		}

		private void QueryCellInfoHandler(object sender, GridQueryCellInfoEventArgs e)
		{
			// Row 0 and column 0 are headers and keep their own text.
			if (e.ColIndex > 0 && e.RowIndex > 0) // don't preprocess the row and column header
			{
				// Grid cell (1,1) maps to m_strArray[0,0], the number of relation 0.
				e.Style.CellValue	= m_strArray[e.RowIndex-1, e.ColIndex-1];
				e.Handled			= true;
			}
		}

		private void GridQueryColCount(object sender, GridRowColCountEventArgs e)
		{
			// Column count excludes the header column.
			e.Count				= m_iColsArray;
			e.Handled			= true;
		}

		private void GridQueryRowCount(object sender, GridRowColCountEventArgs e)
		{
			// One body row per relation slot; 0 before MontaLista.
			e.Count				= m_iRowsArray;
			e.Handled			= true;
		}

		#endregion

		private void m_GridControl_DoubleClick(object sender, System.EventArgs e)
		{
			// A double-click runs the same edit path on the current cell; the edit handler does
			// not use its arguments.
			m_btnEditar_Click(null, null);
		}
		
		#region OK e Cancelar
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal dialog with OK, so the caller can then read
			// GetSubReg.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The button's DialogResult is set to Cancel in InitializeComponent, so clicking it closes
		/// the dialog without any code here.
		/// </summary>
		private void m_btnCancelar_Click(object sender, System.EventArgs e)
		{
		}
		#endregion

		#endregion

		#region Propriedades

		/// <summary>
		/// Returns the edited clone itself rather than a copy, whether the dialog was confirmed or
		/// cancelled.
		/// </summary>
		public KSubRegModBusCliente GetSubReg()
		{
			return m_SubRegModBusCliente;
		}

		#endregion

	}
}
