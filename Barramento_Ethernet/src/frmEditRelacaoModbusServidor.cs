/*
 * A dialog that edits a KRelacaoModBusServidor in place. The constructor keeps the caller's
 * reference, and Load copies its values into the controls. While m_isInicializando is true, the
 * change handlers only refresh what is displayed. After loading, each change to address, quantity,
 * operand or data type is written straight into the same object, and the read-only range boxes are
 * refilled from it. OK runs getDadosTela, which validates and stores every field and stops at the
 * first failure. GetRelacao is then read by the caller.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Drabevex;
using PelvaBex.Registro.ModuloC;
namespace Barramento_Ethernet
{
	/// <summary>
	/// Summary description for frmEditRelacaoModbusServidor.
	/// </summary>
	public class frmEditRelacaoModbusServidor : System.Windows.Forms.Form
	{
		/// <summary>
		/// The relation being edited. It is the same instance the caller passed, so every setter
		/// call below changes the caller's object.
		/// </summary>
		KRelacaoModBusServidor m_relacaoModBusServidor;
		private System.Windows.Forms.GroupBox grpFuncaoMODBUS;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_lblTitulo;
		private System.Windows.Forms.Label m_lblDescricao;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label11;
	    private System.Windows.Forms.Label label2;
		private	System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown m_nudEnderecoModBus;
		private System.Windows.Forms.NumericUpDown m_nudQuantidade;
		private CFaixaDrabevexUpDown m_fopOperCP;
		private System.Windows.Forms.TextBox m_txtFaixaOper;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.TextBox m_txtFiltroIP;
		private KDrabevex m_DrabevexInicialBuffer = new KDrabevex();
		private System.Windows.Forms.TextBox m_txtFaixaEndModBus;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox m_txtMascaraIP;
		private System.Windows.Forms.RadioButton m_radInputRegister;
		private System.Windows.Forms.RadioButton m_radHoldingRegister;
		private System.Windows.Forms.RadioButton m_radInputStatus;
		private System.Windows.Forms.RadioButton m_radCoil;
		private System.Windows.Forms.CheckBox m_chkSwapWord;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//Desabilita os eventos ValueChanged e TextChanged durante o init
		private bool m_isInicializando = true;

		/// <summary>
		/// The reference is stored before InitializeComponent because designer code sets
		/// m_fopOperCP properties, and those can raise TextChanged while the flag is still true.
		/// </summary>
		public frmEditRelacaoModbusServidor(KRelacaoModBusServidor relacaoModBusServidor)
		{
			m_relacaoModBusServidor = relacaoModBusServidor;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			#region Definindo os limites dos controles Numericos
			// The 1..65535 limits keep the later (ushort) casts of both values in range.
			m_nudQuantidade.Maximum = (decimal)65535;
			m_nudEnderecoModBus.Maximum = (decimal)65535;
			m_nudEnderecoModBus.Minimum = (decimal)1;
			#endregion
			//Configura a consistência na seleção do drabevex inicial, caso seleção do drabevex esteja errada() e como combina com o tipo de dado setado na tela.
			m_fopOperCP.SetConsisteDrabevex(m_relacaoModBusServidor.GetConsistenciaOperIncial());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Standard Windows Forms disposal: designer components are released only on an
			// explicit dispose, then the base form cleans up.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmEditRelacaoModbusServidor));
			this.m_txtFaixaOper = new System.Windows.Forms.TextBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.grpFuncaoMODBUS = new System.Windows.Forms.GroupBox();
			this.m_radInputRegister = new System.Windows.Forms.RadioButton();
			this.m_radHoldingRegister = new System.Windows.Forms.RadioButton();
			this.m_radInputStatus = new System.Windows.Forms.RadioButton();
			this.m_radCoil = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_lblTitulo = new System.Windows.Forms.Label();
			this.m_lblDescricao = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_nudEnderecoModBus = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.m_nudQuantidade = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.m_fopOperCP = new Drabevex.CFaixaDrabevexUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.m_txtFiltroIP = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.m_txtFaixaEndModBus = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_txtMascaraIP = new System.Windows.Forms.TextBox();
			this.m_chkSwapWord = new System.Windows.Forms.CheckBox();
			this.grpFuncaoMODBUS.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_nudEnderecoModBus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudQuantidade)).BeginInit();
			this.SuspendLayout();
			// 
			// m_txtFaixaOper
			// 
			this.m_txtFaixaOper.Location = new System.Drawing.Point(352, 152);
			this.m_txtFaixaOper.Name = "m_txtFaixaOper";
			this.m_txtFaixaOper.ReadOnly = true;
			this.m_txtFaixaOper.Size = new System.Drawing.Size(176, 20);
			this.m_txtFaixaOper.TabIndex = 3;
			this.m_txtFaixaOper.TabStop = false;
			this.m_txtFaixaOper.Text = "";
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOK.Location = new System.Drawing.Point(368, 288);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 9;
			this.m_btnOK.Text = "&OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(456, 288);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 10;
			this.m_btnCancel.Text = "&Cancel";
			// 
			// grpFuncaoMODBUS
			// 
			this.grpFuncaoMODBUS.Controls.Add(this.m_radInputRegister);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radHoldingRegister);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radInputStatus);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radCoil);
			this.grpFuncaoMODBUS.Location = new System.Drawing.Point(8, 96);
			this.grpFuncaoMODBUS.Name = "grpFuncaoMODBUS";
			this.grpFuncaoMODBUS.Size = new System.Drawing.Size(200, 128);
			this.grpFuncaoMODBUS.TabIndex = 8;
			this.grpFuncaoMODBUS.TabStop = false;
			this.grpFuncaoMODBUS.Text = "Tipo do dado";
			// 
			// m_radInputRegister
			// 
			this.m_radInputRegister.Location = new System.Drawing.Point(8, 72);
			this.m_radInputRegister.Name = "m_radInputRegister";
			this.m_radInputRegister.Size = new System.Drawing.Size(160, 24);
			this.m_radInputRegister.TabIndex = 2;
			this.m_radInputRegister.Text = "Input Register";
			this.m_radInputRegister.CheckedChanged += new System.EventHandler(this.m_radInputStatus_CheckedChanged);
			// 
			// m_radHoldingRegister
			// 
			this.m_radHoldingRegister.Location = new System.Drawing.Point(8, 48);
			this.m_radHoldingRegister.Name = "m_radHoldingRegister";
			this.m_radHoldingRegister.Size = new System.Drawing.Size(160, 24);
			this.m_radHoldingRegister.TabIndex = 1;
			this.m_radHoldingRegister.Text = "Holding Register";
			this.m_radHoldingRegister.CheckedChanged += new System.EventHandler(this.m_radInputStatus_CheckedChanged);
			// 
			// m_radInputStatus
			// 
			this.m_radInputStatus.Location = new System.Drawing.Point(8, 96);
			this.m_radInputStatus.Name = "m_radInputStatus";
			this.m_radInputStatus.TabIndex = 3;
			this.m_radInputStatus.Text = "Input Status";
			this.m_radInputStatus.CheckedChanged += new System.EventHandler(this.m_radInputStatus_CheckedChanged);
			// 
			// m_radCoil
			// 
			this.m_radCoil.Location = new System.Drawing.Point(8, 24);
			this.m_radCoil.Name = "m_radCoil";
			this.m_radCoil.TabIndex = 0;
			this.m_radCoil.Text = "Coil";
			this.m_radCoil.CheckedChanged += new System.EventHandler(this.m_radInputStatus_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.m_lblTitulo);
			this.panel1.Controls.Add(this.m_lblDescricao);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(552, 88);
			this.panel1.TabIndex = 38;
			// 
			// m_lblTitulo
			// 
			this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold)));
			this.m_lblTitulo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
			this.m_lblTitulo.Name = "m_lblTitulo";
			this.m_lblTitulo.Size = new System.Drawing.Size(224, 16);
			this.m_lblTitulo.TabIndex = 3;
			this.m_lblTitulo.Text = "Relação MODBUS Servidor";
			// 
			// m_lblDescricao
			// 
			this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F);
			this.m_lblDescricao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblDescricao.Location = new System.Drawing.Point(48, 40);
			this.m_lblDescricao.Name = "m_lblDescricao";
			this.m_lblDescricao.Size = new System.Drawing.Size(328, 24);
			this.m_lblDescricao.TabIndex = 4;
			this.m_lblDescricao.Text = "Configure a relação para acesso aos dados MODBUS Servidor";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(216, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 40;
			this.label1.Text = "Endereço MODBUS";
			// 
			// m_nudEnderecoModBus
			// 
			this.m_nudEnderecoModBus.Location = new System.Drawing.Point(216, 112);
			this.m_nudEnderecoModBus.Name = "m_nudEnderecoModBus";
			this.m_nudEnderecoModBus.TabIndex = 0;
			this.m_nudEnderecoModBus.Validated += new System.EventHandler(this.m_nudEnderecoModBus_ValueChanged);
			this.m_nudEnderecoModBus.ValueChanged += new System.EventHandler(this.m_nudEnderecoModBus_ValueChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(352, 176);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(152, 16);
			this.label4.TabIndex = 51;
			this.label4.Text = "Quantidade";
			// 
			// m_nudQuantidade
			// 
			this.m_nudQuantidade.Location = new System.Drawing.Point(352, 192);
			this.m_nudQuantidade.Maximum = new System.Decimal(new int[] {
																			65535,
																			0,
																			0,
																			0});
			this.m_nudQuantidade.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.m_nudQuantidade.Name = "m_nudQuantidade";
			this.m_nudQuantidade.Size = new System.Drawing.Size(176, 20);
			this.m_nudQuantidade.TabIndex = 5;
			this.m_nudQuantidade.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.m_nudQuantidade.Validated += new System.EventHandler(this.m_nudQuantidade_ValueChanged);
			this.m_nudQuantidade.ValueChanged += new System.EventHandler(this.m_nudQuantidade_ValueChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(216, 136);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(136, 16);
			this.label5.TabIndex = 56;
			this.label5.Text = "Drabevex no CP";
			// 
			// m_fopOperCP
			// 
			this.m_fopOperCP.AceitaPosicaoTabela = true;
			this.m_fopOperCP.ExibirFaixa = true;
			this.m_fopOperCP.FaixaDrabevex = ((Drabevex.KFaixaDrabevex)(resources.GetObject("m_fopOperCP.FaixaDrabevex")));
			this.m_fopOperCP.Location = new System.Drawing.Point(216, 152);
			this.m_fopOperCP.Name = "m_fopOperCP";
			this.m_fopOperCP.NumericUpDownQunatidade = this.m_nudQuantidade;
			this.m_fopOperCP.Drabevex = ((Drabevex.KDrabevex)(resources.GetObject("m_fopOperCP.Drabevex")));
			this.m_fopOperCP.DrabevexInicial = ((Drabevex.KDrabevex)(resources.GetObject("m_fopOperCP.DrabevexInicial")));
			this.m_fopOperCP.TabIndex = 2;
			this.m_fopOperCP.TextBoxFaixaDrabevex = null;
			this.m_fopOperCP.TextChanged += new System.EventHandler(this.m_fopOperCP_TextChanged);
			this.m_fopOperCP.Validated += new System.EventHandler(this.m_fopOperCP_TextChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(352, 136);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(184, 16);
			this.label11.TabIndex = 58;
			this.label11.Text = "Faixa drabevexs no CP";
			// 
			// m_txtFiltroIP
			// 
			this.m_txtFiltroIP.Location = new System.Drawing.Point(216, 248);
			this.m_txtFiltroIP.Name = "m_txtFiltroIP";
			this.m_txtFiltroIP.Size = new System.Drawing.Size(112, 20);
			this.m_txtFiltroIP.TabIndex = 6;
			this.m_txtFiltroIP.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(216, 232);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 16);
			this.label2.TabIndex = 65;
			this.label2.Text = "Filtro IP";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(352, 232);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(176, 16);
			this.label6.TabIndex = 66;
			this.label6.Text = "Mascara IP";
			// 
			// m_txtFaixaEndModBus
			// 
			this.m_txtFaixaEndModBus.Location = new System.Drawing.Point(352, 112);
			this.m_txtFaixaEndModBus.Name = "m_txtFaixaEndModBus";
			this.m_txtFaixaEndModBus.ReadOnly = true;
			this.m_txtFaixaEndModBus.Size = new System.Drawing.Size(176, 20);
			this.m_txtFaixaEndModBus.TabIndex = 1;
			this.m_txtFaixaEndModBus.TabStop = false;
			this.m_txtFaixaEndModBus.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(352, 96);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(200, 16);
			this.label3.TabIndex = 69;
			this.label3.Text = "Faixa endereços MODBUS";
			// 
			// m_txtMascaraIP
			// 
			this.m_txtMascaraIP.Location = new System.Drawing.Point(352, 248);
			this.m_txtMascaraIP.Name = "m_txtMascaraIP";
			this.m_txtMascaraIP.Size = new System.Drawing.Size(176, 20);
			this.m_txtMascaraIP.TabIndex = 7;
			this.m_txtMascaraIP.Text = "";
			// 
			// m_chkSwapWord
			// 
			this.m_chkSwapWord.Location = new System.Drawing.Point(216, 192);
			this.m_chkSwapWord.Name = "m_chkSwapWord";
			this.m_chkSwapWord.TabIndex = 4;
			this.m_chkSwapWord.Text = "Swap word";
			// 
			// frmEditRelacaoModbusServidor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(538, 319);
			this.Controls.Add(this.m_chkSwapWord);
			this.Controls.Add(this.m_txtMascaraIP);
			this.Controls.Add(this.m_txtFaixaEndModBus);
			this.Controls.Add(this.m_txtFiltroIP);
			this.Controls.Add(this.m_txtFaixaOper);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.grpFuncaoMODBUS);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_nudEnderecoModBus);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.m_nudQuantidade);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.m_fopOperCP);
			this.Controls.Add(this.label11);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditRelacaoModbusServidor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Edição de relação MODBUS Servidor";
			this.Load += new System.EventHandler(this.frmEditRelacaoModbusServidor_Load);
			this.grpFuncaoMODBUS.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_nudEnderecoModBus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudQuantidade)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns Clone() of the edited relation, meant to be read after OK has applied
		/// getDadosTela.
		/// </summary>
		public KRelacaoModBusServidor GetRelacao()
		{
			return m_relacaoModBusServidor.Clone();
		}
		

		/// <summary>
		/// Tags must be set before converterFuncaoControle compares them. Checking a radio here
		/// raises CheckedChanged, which is ignored because the flag is cleared only at the end.
		/// </summary>
		private void frmEditRelacaoModbusServidor_Load(object sender, System.EventArgs e)
		{
			inicializarRadioButtons();
			converterFuncaoControle(m_relacaoModBusServidor.GetFuncao());
			setDadosTela();
			m_isInicializando = false;
		}

		/// <summary>
		/// Returns the Tag of the first checked radio in the group, or tfmbBitsSaida when none is checked.
		/// </summary>
		private KRelacaoModBusEscravo.TipoFuncaoModBusSlave converterControleFuncao()
		{
			foreach(Control controle in grpFuncaoMODBUS.Controls)
			{
				if ( controle is RadioButton)
				{
					if (((RadioButton)controle).Checked)
					{
						return (KRelacaoModBusEscravo.TipoFuncaoModBusSlave)((RadioButton)controle).Tag;
					}
				}
			}
			return KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida; 
		}

		private void inicializarRadioButtons()
		{
			m_radCoil.Tag = KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida; 
			m_radHoldingRegister.Tag = KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida; 
			m_radInputRegister.Tag = KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada; 
			m_radInputStatus.Tag = KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada; 
		}

		/// <summary>
		/// Checks the radio whose Tag equals the given type. If no Tag matches, every radio stays
		/// as it was.
		/// </summary>
		private void converterFuncaoControle(KRelacaoModBusEscravo.TipoFuncaoModBusSlave tipo)
		{
			foreach(Control controle in grpFuncaoMODBUS.Controls)
			{
				if (controle is RadioButton )
				{
					if ((KRelacaoModBusEscravo.TipoFuncaoModBusSlave)((RadioButton)controle).Tag == tipo)
					{
						((RadioButton)controle).Checked = true;
						return;
					}
				}
			}
		}

		private void setDadosTela()
		{
			m_txtFiltroIP.Text = m_relacaoModBusServidor.GetFiltroIP();
			m_txtMascaraIP.Text = m_relacaoModBusServidor.GetMascaraIP();
			m_nudEnderecoModBus.Value = (decimal)m_relacaoModBusServidor.GetEnderecoModBus();
			m_txtFaixaEndModBus.Text = m_relacaoModBusServidor.GetFaixaEnderecoModBus();
			m_fopOperCP.FaixaDrabevex = (KFaixaDrabevex)m_relacaoModBusServidor.GetFaixaOper();
			m_chkSwapWord.Checked = m_relacaoModBusServidor.GetSwap();
		}

		/// <summary>
		/// Fields are validated and stored one by one, so the values set before a failing check
		/// remain in the relation. The range check works like this: address 65530 with size 10
		/// gives 65539, which is over 65535 and is rejected.
		/// </summary>
		private bool getDadosTela()
		{
			if (!m_relacaoModBusServidor.SetFiltroIP(m_txtFiltroIP.Text))
			{
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_FILTRO_IP_INVALIDO"));
				return false;
			}
			if (!m_relacaoModBusServidor.SetMascaraIP(m_txtMascaraIP.Text))
			{
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_MASCARA_IP_INVALIDA"));
				return false;
			}
			if (m_nudEnderecoModBus.Value + (decimal)m_fopOperCP.FaixaDrabevex.GetTamanho() - 1 > (decimal)65535)
			{
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_FAIXA_END_MODBUS_INVALIDA"), "Atenção");
				return false;
			}
			
			// The address is stored before the operand range is checked, so a rejection further
			// down does not undo it.
			m_relacaoModBusServidor.SetEnderecoModBus((ushort)m_nudEnderecoModBus.Value);

			if ( ! m_fopOperCP.FaixaDrabevex.IsFaixaValida() )
			{
				MessageBox.Show("Faixa de Drabevex no CP Inválida.");
				return false;
			}
			if(!m_relacaoModBusServidor.SetDrabevexInicial(m_fopOperCP.DrabevexInicial))
			{
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_DRABEVEX_NO_CP_INVALIDO"));
				return false;
			}

			// The stored size comes from the operand range, not directly from m_nudQuantidade.
			m_relacaoModBusServidor.SetTamanhoFaixa((ushort)m_fopOperCP.FaixaDrabevex.GetTamanho());

			m_relacaoModBusServidor.SetFuncao( converterControleFuncao() );
			m_relacaoModBusServidor.SetSwap( m_chkSwapWord.Checked );
			return true;
		}

		/// <summary>
		/// Also wired to Validated, so the range boxes are refreshed again when focus leaves.
		/// </summary>
		private void m_nudQuantidade_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_isInicializando) return;
			// Forces the value onto a multiple of the step. With Increment 2, a value of 5 becomes
			// 6, and 65535 becomes 65534 because 65536 is over Maximum. Setting Value re-enters
			// this handler, which then finds no remainder and carries on.
			if (m_nudQuantidade.Value % m_nudQuantidade.Increment != 0)
			{
				int nValue = (int)(m_nudQuantidade.Value + 1);
				if ((decimal)nValue <= m_nudQuantidade.Maximum)
				{
					m_nudQuantidade.Value += 1;
				}
				else
				{
					m_nudQuantidade.Value -= 1;
				}
			}
			//Tamanho.
			m_relacaoModBusServidor.SetTamanhoFaixa( (ushort) m_nudQuantidade.Value);
			m_txtFaixaEndModBus.Text = m_relacaoModBusServidor.GetFaixaEnderecoModBus();
			m_txtFaixaOper.Text = ((KFaixaDrabevex)m_relacaoModBusServidor.GetFaixaOper()).ToString();
		}

		/// <summary>
		/// Runs on both ValueChanged and Validated, and writes the address into the relation at
		/// once.
		/// </summary>
		private void m_nudEnderecoModBus_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_isInicializando) return;
			//Endereço Modbus.
			m_relacaoModBusServidor.SetEnderecoModBus((ushort)m_nudEnderecoModBus.Value);
			m_txtFaixaEndModBus.Text = m_relacaoModBusServidor.GetFaixaEnderecoModBus();
			m_txtFaixaOper.Text = ((KFaixaDrabevex)m_relacaoModBusServidor.GetFaixaOper()).ToString();
		}

		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			if (!getDadosTela()) return;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// For Input or Holding Register, the start operand is compared by IsEquivalente with I0,
		/// F0, TI0[0] and TF0[0]. On a match, quantity steps by 2 with a minimum of 2 and swap word
		/// is enabled. Otherwise it steps by 1 and swap word is disabled.
		/// </summary>
		private void SetaConfigOper32Bits()
		{
			KDrabevex operIAuto = new KDrabevex("I0"); 
			KDrabevex operFAuto = new KDrabevex("F0"); 
			KDrabevex operISBin = new KDrabevex(); operISBin.SetDrabevex("TI0[0]", true);
			KDrabevex operFSBin = new KDrabevex(); operFSBin.SetDrabevex("TF0[0]", true);

			KRelacaoModBusEscravo.TipoFuncaoModBusSlave tipoFuncao = converterControleFuncao();

			if ( tipoFuncao == KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada
				|| tipoFuncao == KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida )
			{
				if ( m_fopOperCP.DrabevexInicial.IsEquivalente(operIAuto) 
					|| m_fopOperCP.DrabevexInicial.IsEquivalente(operFAuto)
					|| m_fopOperCP.DrabevexInicial.IsEquivalente(operISBin) 
					|| m_fopOperCP.DrabevexInicial.IsEquivalente(operFSBin) )
				{
					// Raising Minimum to 2 lifts a current value of 1 up to 2.
					m_nudQuantidade.Increment = 2;
					m_nudQuantidade.Minimum = m_nudQuantidade.Increment;
					m_chkSwapWord.Enabled = true;
					return;
				}
			}
			m_nudQuantidade.Increment = 1;
			m_nudQuantidade.Minimum = m_nudQuantidade.Increment;
			m_chkSwapWord.Enabled = false;
		}

		/// <summary>
		/// During initialization only the control's own range is shown. Afterwards the operand text
		/// is stored in the relation, and the range shown is the relation's. Both paths reapply the
		/// step rules.
		/// </summary>
		private void m_fopOperCP_TextChanged(object sender, System.EventArgs e)
		{
			if (m_isInicializando)
			{
				m_txtFaixaOper.Text = m_fopOperCP.FaixaDrabevex.ToString();				
			}
			else
			{
				m_relacaoModBusServidor.SetDrabevexInicial(m_fopOperCP.DrabevexInicial.ToString());
				m_txtFaixaOper.Text = ((KFaixaDrabevex)m_relacaoModBusServidor.GetFaixaOper()).ToString();
			}

            SetaConfigOper32Bits();
			
		}

		/// <summary>
		/// Shared by all four radios, so a switch fires it once for the unchecked radio and once
		/// for the checked one.
		/// </summary>
		private void m_radInputStatus_CheckedChanged(object sender, System.EventArgs e)
		{
			if (m_isInicializando) return;
			// SetaConfigOper32Bits reads the checked radio directly, so it does not depend on
			// SetFuncao running first.
			SetaConfigOper32Bits();
			m_relacaoModBusServidor.SetFuncao( converterControleFuncao() );
			m_txtFaixaOper.Text  = ((KFaixaDrabevex)m_relacaoModBusServidor.GetFaixaOper()).ToString();
			// After the function changes, the operand picker is given the relation's current
			// consistency rule.
			m_fopOperCP.SetConsisteDrabevex(m_relacaoModBusServidor.GetConsistenciaOperIncial());
		}
	}
}
