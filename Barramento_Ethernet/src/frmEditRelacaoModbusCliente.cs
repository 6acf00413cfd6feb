/*
 * Edits one Modbus client relation (a KRelacaoModBusCliente) in a modal dialog. On Load, each
 * function radio button is tagged with its FuncaoModBus value, the stored function is selected and
 * the stored values are copied into the controls. As the user edits, the event handlers write
 * function, size, Modbus address and start operand straight into the relation and refresh the
 * read-only range boxes from it. OK runs getDadosTela, which validates and writes every field, and
 * closes the dialog only if all checks pass. GetRelacao then hands out a clone of the relation.
 */
#region  using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PelvaBex;
using PelvaBex.Registro.ModuloC;
using Drabevex;
using System.Resources;

#endregion // End of using directives

namespace Barramento_Ethernet
{
	/// <summary>
	/// Summary description for frmEditRelacaoModbusCliente.
	/// </summary>
	public class frmEditRelacaoModbusCliente : System.Windows.Forms.Form
	{
		#region  Variáveis

		/// <summary>
		/// The relation being edited. Event handlers write into this object while the user edits,
		/// before OK is pressed, so it is the single source for the range text shown in the
		/// read-only boxes.
		/// </summary>
		private KRelacaoModBusCliente m_relacaoModBusCliente;
		private System.Windows.Forms.GroupBox grpFuncaoMODBUS;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_lblTitulo;
		private System.Windows.Forms.Label m_lblDescricao;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox m_txtIPServer;
		private System.Windows.Forms.NumericUpDown m_nudEndEstacaoDestino;
		private System.Windows.Forms.NumericUpDown m_nudEnderecoModBus;
		private Drabevex.CFaixaDrabevexUpDown m_fopOperCP;
		private Drabevex.CFaixaDrabevexUpDown m_fopOperStatus;
		private System.Windows.Forms.NumericUpDown m_nudPooling;
		private System.Windows.Forms.TextBox m_txtFaixaOper;
		private System.Windows.Forms.TextBox m_txtFaixaDrabevexStatus;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;
		private System.Windows.Forms.RadioButton m_radRelacaoGenerica;
		private System.Windows.Forms.RadioButton m_radEscritaNHoldingRegister;
		private System.Windows.Forms.RadioButton m_radEscritaNCoil;
		private System.Windows.Forms.RadioButton m_radEscritaUmHoldingRegister;
		private System.Windows.Forms.RadioButton m_radEscritaUmCoil;
		private System.Windows.Forms.RadioButton m_radLeituraInputRegister;
		private System.Windows.Forms.RadioButton m_radLeituraHoldingRegister;
		private System.Windows.Forms.RadioButton m_radLeituraInput;
		private System.Windows.Forms.RadioButton m_radLeituraCoil;
		private System.Windows.Forms.NumericUpDown m_nudTimeOut;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown m_nudQuantidade;
		private System.Windows.Forms.TextBox m_txtFaixaEndModBus;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox m_chkMultiplasReq;
		private KDrabevex m_DrabevexInicialBuffer = new KDrabevex();
		private System.Windows.Forms.RadioButton m_radLeituraEscritaNHoldingRegister;
		private System.Windows.Forms.NumericUpDown m_nudPortaDestino;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.CheckBox m_chkSwapWord;

		#endregion

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// When true, Load disables the function group, IP, station, status operand, polling,
		/// timeout, multiple requests and port. Only the Modbus address, quantity, CP operand and
		/// swap stay editable.
		/// </summary>
		private bool m_isLeituraNHold = false;
		/// <summary>
		/// Stays true until Load finishes. While it is true, m_nudEnderecoModBus_ValueChanged
		/// returns early, so the range clamping in the constructor and the value loading in
		/// setDadosTela don't write the address back into the relation.
		/// </summary>
		private bool m_isInicializando = true;

		#region  Inicialização

		/// <summary>
		/// Ranges are set after InitializeComponent so the designer values don't replace them. The
		/// address Minimum of 1 clamps the designer's default value of 0 up to 1, which fires
		/// ValueChanged; m_isInicializando absorbs that event. The 0..255 station range and the
		/// 0..65535 port range keep the byte and UInt16 casts in getDadosTela in range.
		/// </summary>
		public frmEditRelacaoModbusCliente( KRelacaoModBusCliente relacaoModBusCliente,bool isLeituraNHold)
		{
			m_isLeituraNHold = isLeituraNHold;
			InitializeComponent();

			m_relacaoModBusCliente = relacaoModBusCliente;

			m_nudEnderecoModBus.Maximum = 65535;
			m_nudEnderecoModBus.Minimum = 1;

			m_nudEndEstacaoDestino.Maximum = 255;
			m_nudEndEstacaoDestino.Minimum = 0;

			m_nudPooling.Maximum = KRelacaoModBusCliente.POOLING_MAX;
			m_nudPooling.Minimum = KRelacaoModBusCliente.POOLING_MIN;

			m_nudTimeOut.Maximum = KRelacaoModBusCliente.TIME_OUT_MAX;
			m_nudTimeOut.Minimum = KRelacaoModBusCliente.TIME_OUT_MIN;

			m_nudPortaDestino.Maximum = 65535;
			m_nudPortaDestino.Minimum = 0;

			// Gives both operand pickers the validity rules the relation reports for its current
			// function. The radio handler refreshes them whenever the function changes.
			m_fopOperCP.SetConsisteDrabevex(m_relacaoModBusCliente.GetConsistenciaOperInicial());
			m_fopOperStatus.SetConsisteDrabevex(m_relacaoModBusCliente.GetConsistenciaOperInicialDiagnostico());
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmEditRelacaoModbusCliente));
			this.m_txtFaixaOper = new System.Windows.Forms.TextBox();
			this.m_txtFaixaDrabevexStatus = new System.Windows.Forms.TextBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.grpFuncaoMODBUS = new System.Windows.Forms.GroupBox();
			this.m_radLeituraEscritaNHoldingRegister = new System.Windows.Forms.RadioButton();
			this.m_radRelacaoGenerica = new System.Windows.Forms.RadioButton();
			this.m_radEscritaNHoldingRegister = new System.Windows.Forms.RadioButton();
			this.m_radEscritaNCoil = new System.Windows.Forms.RadioButton();
			this.m_radEscritaUmHoldingRegister = new System.Windows.Forms.RadioButton();
			this.m_radEscritaUmCoil = new System.Windows.Forms.RadioButton();
			this.m_radLeituraInputRegister = new System.Windows.Forms.RadioButton();
			this.m_radLeituraHoldingRegister = new System.Windows.Forms.RadioButton();
			this.m_radLeituraInput = new System.Windows.Forms.RadioButton();
			this.m_radLeituraCoil = new System.Windows.Forms.RadioButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_lblTitulo = new System.Windows.Forms.Label();
			this.m_lblDescricao = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_nudEnderecoModBus = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.m_fopOperCP = new Drabevex.CFaixaDrabevexUpDown();
			this.label11 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.m_fopOperStatus = new Drabevex.CFaixaDrabevexUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.m_nudPooling = new System.Windows.Forms.NumericUpDown();
			this.m_txtIPServer = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.m_nudEndEstacaoDestino = new System.Windows.Forms.NumericUpDown();
			this.m_nudTimeOut = new System.Windows.Forms.NumericUpDown();
			this.label10 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.m_nudQuantidade = new System.Windows.Forms.NumericUpDown();
			this.m_txtFaixaEndModBus = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.m_chkMultiplasReq = new System.Windows.Forms.CheckBox();
			this.m_nudPortaDestino = new System.Windows.Forms.NumericUpDown();
			this.label9 = new System.Windows.Forms.Label();
			this.m_chkSwapWord = new System.Windows.Forms.CheckBox();
			this.grpFuncaoMODBUS.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_nudEnderecoModBus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPooling)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudEndEstacaoDestino)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudTimeOut)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudQuantidade)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPortaDestino)).BeginInit();
			this.SuspendLayout();
			// 
			// m_txtFaixaOper
			// 
			this.m_txtFaixaOper.Location = new System.Drawing.Point(392, 200);
			this.m_txtFaixaOper.Name = "m_txtFaixaOper";
			this.m_txtFaixaOper.ReadOnly = true;
			this.m_txtFaixaOper.Size = new System.Drawing.Size(208, 20);
			this.m_txtFaixaOper.TabIndex = 5;
			this.m_txtFaixaOper.TabStop = false;
			this.m_txtFaixaOper.Text = " ";
			// 
			// m_txtFaixaDrabevexStatus
			// 
			this.m_txtFaixaDrabevexStatus.Location = new System.Drawing.Point(392, 240);
			this.m_txtFaixaDrabevexStatus.Name = "m_txtFaixaDrabevexStatus";
			this.m_txtFaixaDrabevexStatus.ReadOnly = true;
			this.m_txtFaixaDrabevexStatus.Size = new System.Drawing.Size(208, 20);
			this.m_txtFaixaDrabevexStatus.TabIndex = 7;
			this.m_txtFaixaDrabevexStatus.TabStop = false;
			this.m_txtFaixaDrabevexStatus.Text = " ";
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOK.Location = new System.Drawing.Point(432, 384);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.TabIndex = 15;
			this.m_btnOK.Text = "&OK";
			this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Location = new System.Drawing.Point(520, 384);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.TabIndex = 16;
			this.m_btnCancel.Text = "&Cancel";
			// 
			// grpFuncaoMODBUS
			// 
			this.grpFuncaoMODBUS.Controls.Add(this.m_radLeituraEscritaNHoldingRegister);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radRelacaoGenerica);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radEscritaNHoldingRegister);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radEscritaNCoil);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radEscritaUmHoldingRegister);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radEscritaUmCoil);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radLeituraInputRegister);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radLeituraHoldingRegister);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radLeituraInput);
			this.grpFuncaoMODBUS.Controls.Add(this.m_radLeituraCoil);
			this.grpFuncaoMODBUS.Location = new System.Drawing.Point(8, 96);
			this.grpFuncaoMODBUS.Name = "grpFuncaoMODBUS";
			this.grpFuncaoMODBUS.Size = new System.Drawing.Size(224, 280);
			this.grpFuncaoMODBUS.TabIndex = 14;
			this.grpFuncaoMODBUS.TabStop = false;
			this.grpFuncaoMODBUS.Text = "Função MODBUS";
			// 
			// m_radLeituraEscritaNHoldingRegister
			// 
			this.m_radLeituraEscritaNHoldingRegister.Location = new System.Drawing.Point(8, 216);
			this.m_radLeituraEscritaNHoldingRegister.Name = "m_radLeituraEscritaNHoldingRegister";
			this.m_radLeituraEscritaNHoldingRegister.Size = new System.Drawing.Size(208, 32);
			this.m_radLeituraEscritaNHoldingRegister.TabIndex = 8;
			this.m_radLeituraEscritaNHoldingRegister.Text = "Leitura/Escrita de N Holding Register";
			this.m_radLeituraEscritaNHoldingRegister.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radRelacaoGenerica
			// 
			this.m_radRelacaoGenerica.Location = new System.Drawing.Point(8, 248);
			this.m_radRelacaoGenerica.Name = "m_radRelacaoGenerica";
			this.m_radRelacaoGenerica.Size = new System.Drawing.Size(120, 24);
			this.m_radRelacaoGenerica.TabIndex = 9;
			this.m_radRelacaoGenerica.Text = "Relação genérica";
			this.m_radRelacaoGenerica.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radEscritaNHoldingRegister
			// 
			this.m_radEscritaNHoldingRegister.Location = new System.Drawing.Point(8, 192);
			this.m_radEscritaNHoldingRegister.Name = "m_radEscritaNHoldingRegister";
			this.m_radEscritaNHoldingRegister.Size = new System.Drawing.Size(176, 24);
			this.m_radEscritaNHoldingRegister.TabIndex = 7;
			this.m_radEscritaNHoldingRegister.Text = "Escrita de N Holding Register";
			this.m_radEscritaNHoldingRegister.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radEscritaNCoil
			// 
			this.m_radEscritaNCoil.Location = new System.Drawing.Point(8, 168);
			this.m_radEscritaNCoil.Name = "m_radEscritaNCoil";
			this.m_radEscritaNCoil.Size = new System.Drawing.Size(136, 24);
			this.m_radEscritaNCoil.TabIndex = 6;
			this.m_radEscritaNCoil.Text = "Escrita de N Coil";
			this.m_radEscritaNCoil.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radEscritaUmHoldingRegister
			// 
			this.m_radEscritaUmHoldingRegister.Location = new System.Drawing.Point(8, 144);
			this.m_radEscritaUmHoldingRegister.Name = "m_radEscritaUmHoldingRegister";
			this.m_radEscritaUmHoldingRegister.Size = new System.Drawing.Size(184, 24);
			this.m_radEscritaUmHoldingRegister.TabIndex = 5;
			this.m_radEscritaUmHoldingRegister.Text = "Escrita de 1 Holding Register";
			this.m_radEscritaUmHoldingRegister.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radEscritaUmCoil
			// 
			this.m_radEscritaUmCoil.Location = new System.Drawing.Point(8, 120);
			this.m_radEscritaUmCoil.Name = "m_radEscritaUmCoil";
			this.m_radEscritaUmCoil.TabIndex = 4;
			this.m_radEscritaUmCoil.Text = "Escrita de 1 Coil";
			this.m_radEscritaUmCoil.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radLeituraInputRegister
			// 
			this.m_radLeituraInputRegister.Location = new System.Drawing.Point(8, 96);
			this.m_radLeituraInputRegister.Name = "m_radLeituraInputRegister";
			this.m_radLeituraInputRegister.Size = new System.Drawing.Size(160, 24);
			this.m_radLeituraInputRegister.TabIndex = 3;
			this.m_radLeituraInputRegister.Text = "Leitura de Input Register";
			this.m_radLeituraInputRegister.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radLeituraHoldingRegister
			// 
			this.m_radLeituraHoldingRegister.Location = new System.Drawing.Point(8, 72);
			this.m_radLeituraHoldingRegister.Name = "m_radLeituraHoldingRegister";
			this.m_radLeituraHoldingRegister.Size = new System.Drawing.Size(160, 24);
			this.m_radLeituraHoldingRegister.TabIndex = 2;
			this.m_radLeituraHoldingRegister.Text = "Leitura de Holding Register";
			this.m_radLeituraHoldingRegister.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radLeituraInput
			// 
			this.m_radLeituraInput.Location = new System.Drawing.Point(8, 48);
			this.m_radLeituraInput.Name = "m_radLeituraInput";
			this.m_radLeituraInput.TabIndex = 1;
			this.m_radLeituraInput.Text = "Leitura de Input";
			this.m_radLeituraInput.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// m_radLeituraCoil
			// 
			this.m_radLeituraCoil.Location = new System.Drawing.Point(8, 24);
			this.m_radLeituraCoil.Name = "m_radLeituraCoil";
			this.m_radLeituraCoil.TabIndex = 0;
			this.m_radLeituraCoil.Text = "Leitura de Coil";
			this.m_radLeituraCoil.CheckedChanged += new System.EventHandler(this.m_radLeituraCoil_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.m_lblTitulo);
			this.panel1.Controls.Add(this.m_lblDescricao);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(632, 88);
			this.panel1.TabIndex = 38;
			// 
			// m_lblTitulo
			// 
			this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.m_lblTitulo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
			this.m_lblTitulo.Name = "m_lblTitulo";
			this.m_lblTitulo.Size = new System.Drawing.Size(208, 16);
			this.m_lblTitulo.TabIndex = 3;
			this.m_lblTitulo.Text = "Relação MODBUS Cliente";
			// 
			// m_lblDescricao
			// 
			this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F);
			this.m_lblDescricao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblDescricao.Location = new System.Drawing.Point(40, 40);
			this.m_lblDescricao.Name = "m_lblDescricao";
			this.m_lblDescricao.Size = new System.Drawing.Size(336, 24);
			this.m_lblDescricao.TabIndex = 4;
			this.m_lblDescricao.Text = "Configure a relação para acesso aos dados MODBUS Cliente";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(256, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 40;
			this.label1.Text = "Endereço MODBUS";
			// 
			// m_nudEnderecoModBus
			// 
			this.m_nudEnderecoModBus.Location = new System.Drawing.Point(256, 160);
			this.m_nudEnderecoModBus.Name = "m_nudEnderecoModBus";
			this.m_nudEnderecoModBus.TabIndex = 2;
			this.m_nudEnderecoModBus.ValueChanged += new System.EventHandler(this.m_nudEnderecoModBus_ValueChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(256, 184);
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
			this.m_fopOperCP.Location = new System.Drawing.Point(256, 200);
			this.m_fopOperCP.Name = "m_fopOperCP";
			this.m_fopOperCP.NumericUpDownQunatidade = null;
			this.m_fopOperCP.Drabevex = ((Drabevex.KDrabevex)(resources.GetObject("m_fopOperCP.Drabevex")));
			this.m_fopOperCP.DrabevexInicial = ((Drabevex.KDrabevex)(resources.GetObject("m_fopOperCP.DrabevexInicial")));
			this.m_fopOperCP.TabIndex = 4;
			this.m_fopOperCP.TextBoxFaixaDrabevex = this.m_txtFaixaOper;
			this.m_fopOperCP.TextChanged += new System.EventHandler(this.m_fopOperCP_TextChanged);
			this.m_fopOperCP.Validated += new System.EventHandler(this.m_fopOperCP_TextChanged);
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(392, 184);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(216, 16);
			this.label11.TabIndex = 58;
			this.label11.Text = "Faixa drabevex no CP";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(256, 224);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 16);
			this.label7.TabIndex = 59;
			this.label7.Text = "Drabevex status";
			// 
			// m_fopOperStatus
			// 
			this.m_fopOperStatus.AceitaPosicaoTabela = true;
			this.m_fopOperStatus.ExibirFaixa = true;
			this.m_fopOperStatus.FaixaDrabevex = ((Drabevex.KFaixaDrabevex)(resources.GetObject("m_fopOperStatus.FaixaDrabevex")));
			this.m_fopOperStatus.Location = new System.Drawing.Point(256, 240);
			this.m_fopOperStatus.Name = "m_fopOperStatus";
			this.m_fopOperStatus.NumericUpDownQunatidade = null;
			this.m_fopOperStatus.Drabevex = ((Drabevex.KDrabevex)(resources.GetObject("m_fopOperStatus.Drabevex")));
			this.m_fopOperStatus.DrabevexInicial = ((Drabevex.KDrabevex)(resources.GetObject("m_fopOperStatus.DrabevexInicial")));
			this.m_fopOperStatus.TabIndex = 6;
			this.m_fopOperStatus.TextBoxFaixaDrabevex = this.m_txtFaixaDrabevexStatus;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(392, 224);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(208, 16);
			this.label15.TabIndex = 62;
			this.label15.Text = "Faixa drabevex status";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(256, 264);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(100, 16);
			this.label8.TabIndex = 61;
			this.label8.Text = "Pooling (x100 ms)";
			// 
			// m_nudPooling
			// 
			this.m_nudPooling.Location = new System.Drawing.Point(256, 280);
			this.m_nudPooling.Minimum = new System.Decimal(new int[] {
																		 1,
																		 0,
																		 0,
																		 0});
			this.m_nudPooling.Name = "m_nudPooling";
			this.m_nudPooling.TabIndex = 8;
			this.m_nudPooling.Value = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   0});
			// 
			// m_txtIPServer
			// 
			this.m_txtIPServer.Location = new System.Drawing.Point(256, 120);
			this.m_txtIPServer.Name = "m_txtIPServer";
			this.m_txtIPServer.Size = new System.Drawing.Size(112, 20);
			this.m_txtIPServer.TabIndex = 0;
			this.m_txtIPServer.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(256, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 16);
			this.label2.TabIndex = 65;
			this.label2.Text = "Endereço IP Servidor";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(392, 104);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(208, 16);
			this.label6.TabIndex = 66;
			this.label6.Text = "End. estação destino";
			// 
			// m_nudEndEstacaoDestino
			// 
			this.m_nudEndEstacaoDestino.Location = new System.Drawing.Point(392, 120);
			this.m_nudEndEstacaoDestino.Name = "m_nudEndEstacaoDestino";
			this.m_nudEndEstacaoDestino.Size = new System.Drawing.Size(208, 20);
			this.m_nudEndEstacaoDestino.TabIndex = 1;
			// 
			// m_nudTimeOut
			// 
			this.m_nudTimeOut.Location = new System.Drawing.Point(256, 320);
			this.m_nudTimeOut.Name = "m_nudTimeOut";
			this.m_nudTimeOut.TabIndex = 10;
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(256, 304);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(144, 16);
			this.label10.TabIndex = 69;
			this.label10.Text = "Timeout serviço (x100 ms)";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(392, 264);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(184, 16);
			this.label4.TabIndex = 71;
			this.label4.Text = "Quantidade";
			// 
			// m_nudQuantidade
			// 
			this.m_nudQuantidade.Location = new System.Drawing.Point(392, 280);
			this.m_nudQuantidade.Maximum = new System.Decimal(new int[] {
																			9984,
																			0,
																			0,
																			0});
			this.m_nudQuantidade.Minimum = new System.Decimal(new int[] {
																		   1,
																		   0,
																		   0,
																		   0});
			this.m_nudQuantidade.Name = "m_nudQuantidade";
			this.m_nudQuantidade.Size = new System.Drawing.Size(208, 20);
			this.m_nudQuantidade.TabIndex = 9;
			this.m_nudQuantidade.Value = new System.Decimal(new int[] {
																		  1,
																		  0,
																		  0,
																		  0});
			this.m_nudQuantidade.Validated += new System.EventHandler(this.m_nudQuantidade_ValueChanged);
			this.m_nudQuantidade.ValueChanged += new System.EventHandler(this.m_nudQuantidade_ValueChanged);
			// 
			// m_txtFaixaEndModBus
			// 
			this.m_txtFaixaEndModBus.Location = new System.Drawing.Point(392, 160);
			this.m_txtFaixaEndModBus.Name = "m_txtFaixaEndModBus";
			this.m_txtFaixaEndModBus.ReadOnly = true;
			this.m_txtFaixaEndModBus.Size = new System.Drawing.Size(208, 20);
			this.m_txtFaixaEndModBus.TabIndex = 3;
			this.m_txtFaixaEndModBus.TabStop = false;
			this.m_txtFaixaEndModBus.Text = "";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(392, 144);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(224, 16);
			this.label3.TabIndex = 73;
			this.label3.Text = "Faixa endereço MODBUS";
			// 
			// m_chkMultiplasReq
			// 
			this.m_chkMultiplasReq.Location = new System.Drawing.Point(392, 352);
			this.m_chkMultiplasReq.Name = "m_chkMultiplasReq";
			this.m_chkMultiplasReq.Size = new System.Drawing.Size(224, 24);
			this.m_chkMultiplasReq.TabIndex = 13;
			this.m_chkMultiplasReq.Text = "Múltiplas requisições";
			// 
			// m_nudPortaDestino
			// 
			this.m_nudPortaDestino.Location = new System.Drawing.Point(392, 320);
			this.m_nudPortaDestino.Name = "m_nudPortaDestino";
			this.m_nudPortaDestino.Size = new System.Drawing.Size(208, 20);
			this.m_nudPortaDestino.TabIndex = 11;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(392, 304);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(184, 16);
			this.label9.TabIndex = 75;
			this.label9.Text = "Porta destino";
			// 
			// m_chkSwapWord
			// 
			this.m_chkSwapWord.Location = new System.Drawing.Point(256, 352);
			this.m_chkSwapWord.Name = "m_chkSwapWord";
			this.m_chkSwapWord.Size = new System.Drawing.Size(120, 24);
			this.m_chkSwapWord.TabIndex = 12;
			this.m_chkSwapWord.Text = "Swap word";
			// 
			// frmEditRelacaoModbusCliente
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(618, 415);
			this.Controls.Add(this.m_chkSwapWord);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.m_nudPortaDestino);
			this.Controls.Add(this.m_chkMultiplasReq);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.m_txtFaixaEndModBus);
			this.Controls.Add(this.m_txtIPServer);
			this.Controls.Add(this.m_txtFaixaOper);
			this.Controls.Add(this.m_txtFaixaDrabevexStatus);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.m_nudQuantidade);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.m_nudTimeOut);
			this.Controls.Add(this.m_nudEndEstacaoDestino);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnCancel);
			this.Controls.Add(this.grpFuncaoMODBUS);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.m_nudEnderecoModBus);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.m_fopOperCP);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.m_fopOperStatus);
			this.Controls.Add(this.label15);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.m_nudPooling);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEditRelacaoModbusCliente";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Edição de relação MODBUS Cliente";
			this.Load += new System.EventHandler(this.frmEditRelacaoModbusCliente_Load);
			this.grpFuncaoMODBUS.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_nudEnderecoModBus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPooling)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudEndEstacaoDestino)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudTimeOut)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudQuantidade)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPortaDestino)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region  Métodos e funções

		/// <summary>
		/// Returns the result of Clone on the edited relation, so it holds whatever getDadosTela
		/// and the event handlers last wrote.
		/// </summary>
		public KRelacaoModBusCliente GetRelacao()
		{
			return m_relacaoModBusCliente.Clone();
		}

		private void frmEditRelacaoModbusCliente_Load(object sender, System.EventArgs e)
		{
			
			// Must run first, because converterFuncaoControle and the radio handler unbox every
			// radio's Tag to FuncaoModBus, and unboxing a null Tag throws. Checking a radio fires
			// m_radLeituraCoil_CheckedChanged. That sets the quantity limits for the function
			// before setDadosTela assigns the stored quantity, and NumericUpDown.Value throws if
			// given a value outside Minimum..Maximum.
			inicializarRadioButtons();
			converterFuncaoControle(m_relacaoModBusCliente.GetFuncao());
			setDadosTela();
			

			grpFuncaoMODBUS.Enabled =  (!m_isLeituraNHold);
			m_txtIPServer.Enabled = (!m_isLeituraNHold);
			m_nudEndEstacaoDestino.Enabled =(!m_isLeituraNHold);
			m_fopOperStatus.Enabled = (!m_isLeituraNHold);
			m_nudPooling.Enabled = (!m_isLeituraNHold);
			m_nudTimeOut.Enabled = (!m_isLeituraNHold);
			m_chkMultiplasReq.Enabled = (!m_isLeituraNHold);
			m_nudPortaDestino.Enabled = (!m_isLeituraNHold);

			// From here on, address changes update the relation live.
			m_isInicializando = false;
		}

		/// <summary>
		/// Returns the Tag of the first checked radio in the group. If none is checked, it returns
		/// the enum's default value, which the radio handler's switch sends to its default branch.
		/// </summary>
		private KRelacaoModBusMestre.FuncaoModBus converterControleFuncao()
		{
			KRelacaoModBusMestre.FuncaoModBus iRet = default(KRelacaoModBusMestre.FuncaoModBus);
			foreach(Control control in grpFuncaoMODBUS.Controls)
				if (control is RadioButton && ((RadioButton)control).Checked)
				{
					iRet = (KRelacaoModBusMestre.FuncaoModBus)((RadioButton)control).Tag;
					break;
				}

			return iRet;
		}

		private void inicializarRadioButtons()
		{
			m_radEscritaNCoil.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNBitsSaida;
			m_radEscritaNHoldingRegister.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNWordSaida;
			m_radEscritaUmCoil.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1BitSaida;
			m_radEscritaUmHoldingRegister.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1WordSaida;
			m_radLeituraCoil.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsSaida;
			m_radLeituraHoldingRegister.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida;
			m_radLeituraInput.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsEntrada;
			m_radLeituraInputRegister.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordEntrada;
			m_radLeituraEscritaNHoldingRegister.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida;
			m_radRelacaoGenerica.Tag = KRelacaoModBusMestre.FuncaoModBus.fmbGenerico;
		}

		/// <summary>
		/// The enum's default value is treated as "no function set" and selects the coil-read
		/// radio. Otherwise the radio whose Tag matches is checked. If none matches, nothing is
		/// checked and the quantity limits are not set by the radio handler.
		/// </summary>
		private void converterFuncaoControle (KRelacaoModBusMestre.FuncaoModBus tipo)
		{
			if (tipo == default(KRelacaoModBusMestre.FuncaoModBus))
				m_radLeituraCoil.Checked = true;
			else
				foreach(Control control in grpFuncaoMODBUS.Controls)
					if (control is RadioButton && ((KRelacaoModBusMestre.FuncaoModBus)(((RadioButton)control).Tag)) == tipo)
					{
						((RadioButton)control).Checked = true;
						break;
					}
		}

		/// <summary>
		/// Setting m_nudQuantidade.Value fires m_nudQuantidade_ValueChanged. That handler may round
		/// the value to a multiple of Increment, writes the size back with SetTamanhoFaixa and
		/// refreshes the range boxes.
		/// </summary>
		private void setDadosTela()
		{
			this.m_nudPortaDestino.Value = m_relacaoModBusCliente.GetPortaDestino();
			this.m_chkMultiplasReq.Checked = m_relacaoModBusCliente.IsMultiplasRequisicoes();
			this.m_nudQuantidade.Value = m_relacaoModBusCliente.GetFaixaOper().GetTamanho();
			this.m_txtIPServer.Text = m_relacaoModBusCliente.GetIPCliente();
			this.m_nudEndEstacaoDestino.Value = m_relacaoModBusCliente.GetEnderecoDestino();

			this.m_fopOperCP.FaixaDrabevex = m_relacaoModBusCliente.GetFaixaOper();
			this.m_fopOperStatus.FaixaDrabevex = m_relacaoModBusCliente.GetFaixaOperDiagnostico();

			this.m_nudPooling.Value = m_relacaoModBusCliente.GetPooling();
			this.m_nudTimeOut.Value = m_relacaoModBusCliente.GetTimeOut();

			// The Modbus range text is loaded directly because the address handler below is still
			// muted by m_isInicializando.
			this.m_txtFaixaEndModBus.Text = m_relacaoModBusCliente.GetFaixaEnderecoModBus();
			this.m_nudEnderecoModBus.Value = m_relacaoModBusCliente.GetEnderecoModBus();

			this.m_chkSwapWord.Checked = m_relacaoModBusCliente.GetSwap();
		}

		/// <summary>
		/// Validates and writes fields in order, stopping at the first failure with a message and
		/// returning false. Fields written before the failure stay written in the relation. The
		/// function is written last.
		/// </summary>
		private bool getDadosTela()
		{
			//Setar dados da porta de aquisição
			this.m_relacaoModBusCliente.SetPortaDestino((UInt16)this.m_nudPortaDestino.Value);

			//Setar tamanho da rela[ç]ão
			this.m_fopOperCP.FaixaDrabevex.SetTamanho((int)this.m_nudQuantidade.Value);

			// SetIPCliente reports invalid text by returning false. This is the only check on the
			// IP text.
			if (!this.m_relacaoModBusCliente.SetIPCliente(this.m_txtIPServer.Text))
			{
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_ENDERECO_IP_INVALIDO"));
				return false;
			}
			this.m_relacaoModBusCliente.SetEnderecoDestino((byte)this.m_nudEndEstacaoDestino.Value);

			//Verificar se a faixa do endereço MODBUS ultrapassará os 65535.
			if ( m_nudEnderecoModBus.Value + m_fopOperCP.FaixaDrabevex.GetTamanho() - 1 > 65535)
			{
				// The last address, start + size - 1, must fit in 16 bits. For example, start
				// 65000 with size 600 gives 65599 and is rejected, while size 536 gives exactly
				// 65535 and is accepted.
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_FAIXA_END_MODBUS_INVALIDA"), "Atenção");
				return false;
			}
			else
			{
				this.m_relacaoModBusCliente.SetEnderecoModBus((UInt16) (m_nudEnderecoModBus.Value));
			}		

			// The size comes from the CP operand range, which the quantity value was copied into
			// just above.
			if (!this.m_relacaoModBusCliente.SetTamanhoFaixa( (UInt16) (this.m_fopOperCP.FaixaDrabevex.GetTamanho()) ) )
			{
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_TAMANHO_FAIXA_INVALIDO"));
				return false;
			}

			if ( !this.m_fopOperCP.FaixaDrabevex.IsFaixaValida() )
			{
				MessageBox.Show("Faixa de Drabevex no CP Inválida.");
				return false;
			}

			// The CP operand is passed as text, while the status operand below is passed as the
			// KDrabevex object.
			if (!this.m_relacaoModBusCliente.SetDrabevexInicial(this.m_fopOperCP.DrabevexInicial.ToString()))
			{
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_DRABEVEX_NO_CP_INVALIDO"));
				return false;
			}

			if (!this.m_relacaoModBusCliente.SetDrabevexInicialDiagnostico(this.m_fopOperStatus.DrabevexInicial))
			{
				MessageBox.Show(CStringTable.GetInstance().GetString("IDS_DRABEVEX_STATUS_INVALIDO"));
				return false;
			}

			// Polling, timeout, multiple requests, function and swap have no checks here. Their
			// controls already limit the first two, and the swap state is saved even while its
			// checkbox is disabled.
			this.m_relacaoModBusCliente.SetPooling((UInt16)this.m_nudPooling.Value);
			this.m_relacaoModBusCliente.SetTimeOut((byte)this.m_nudTimeOut.Value);

			this.m_relacaoModBusCliente.SetMultiplasRequisicoes(this.m_chkMultiplasReq.Checked);
			this.m_relacaoModBusCliente.SetFuncao(converterControleFuncao());
			this.m_relacaoModBusCliente.SetSwap(this.m_chkSwapWord.Checked);

			return true;
		}
		#endregion

		#region  Tratamento de eventos

		/// <summary>
		/// The quantity handler runs first so the value is rounded to a multiple of Increment and
		/// pushed into the relation before validation. DialogResult is set only on success, so a
		/// failed check leaves the dialog open.
		/// </summary>
		private void m_btnOK_Click(object sender, System.EventArgs e)
		{
			//Foi adicionado esse metodo dado ao evento de validated do nudquantidade causar problemas
			m_nudQuantidade_ValueChanged(this, e);
			if (getDadosTela() == false)
			{
				return;
			}
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Rounds an off-step quantity up by one, which works because Increment is only ever 1 or
		/// 2. For example, with Increment 2, a value of 5 becomes 6. If the value is 125 and the
		/// Maximum is 125, 126 is over the limit, so the value is set to 125 and then stepped down
		/// to 124. Each assignment re-enters this handler, and the second pass only refreshes.
		/// </summary>
		private void m_nudQuantidade_ValueChanged(object sender, System.EventArgs e)
		{
			//Verificar se o valor é par quando se trata de inteiro longo.
			if ( this.m_nudQuantidade.Value % this.m_nudQuantidade.Increment != 0)
			{
				int valorNovo = (int)(this.m_nudQuantidade.Value) + 1;
				if ( valorNovo > this.m_nudQuantidade.Maximum)
				{
					this.m_nudQuantidade.Value = this.m_nudQuantidade.Maximum;

					if ( this.m_nudQuantidade.Value % this.m_nudQuantidade.Increment != 0)
					{
						this.m_nudQuantidade.Value --;
					}
				}
				else
				{
					this.m_nudQuantidade.Value = valorNovo;
				}
			}

			// Keeps the relation size and both range boxes in step with the quantity.
			this.m_relacaoModBusCliente.SetTamanhoFaixa( (UInt16)(this.m_nudQuantidade.Value) );
			this.m_txtFaixaEndModBus.Text = this.m_relacaoModBusCliente.GetFaixaEnderecoModBus();
			this.m_txtFaixaOper.Text = this.m_relacaoModBusCliente.GetFaixaOper().ToString();
		}

		/// <summary>
		/// Shares the refresh logic of the quantity handler, but is muted during Load.
		/// </summary>
		private void m_nudEnderecoModBus_ValueChanged(object sender, System.EventArgs e)
		{
			if (m_isInicializando)
				return;

			this.m_relacaoModBusCliente.SetEnderecoModBus( (UInt16) (this.m_nudEnderecoModBus.Value));
			this.m_txtFaixaEndModBus.Text = this.m_relacaoModBusCliente.GetFaixaEnderecoModBus();
			this.m_txtFaixaOper.Text = this.m_relacaoModBusCliente.GetFaixaOper().ToString();
		}

		/// <summary>
		/// Also wired to Validated. It updates the start operand, refreshes the CP range, and
		/// re-evaluates the two-word quantity mode, since that depends on the operand type.
		/// </summary>
		private void m_fopOperCP_TextChanged(object sender, System.EventArgs e)
		{
			this.m_relacaoModBusCliente.SetDrabevexInicial(this.m_fopOperCP.DrabevexInicial.ToString());
			this.m_txtFaixaOper.Text = this.m_relacaoModBusCliente.GetFaixaOper().ToString();

			SetaConfigOper32Bits();
		}

		/// <summary>
		/// Verifica se relacao está configurada como 32bits e se o drabevex pode ser 32 bits
		/// caso estas duas condiçoes se verifiquem, coloca o controle da quantidade para o
		/// incremento com valor 2 e coloca o check box swap como enabled = true
		/// </summary>
		private void SetaConfigOper32Bits()
		{
			// Reference operands, compared against the chosen start operand through IsEquivalente
			// only.
			KDrabevex opI = new KDrabevex("I0"), opF = new KDrabevex("F0"), opTI = new KDrabevex(), opTF = new KDrabevex();
			opTI.SetDrabevex("TI0[0]",true );
			opTF.SetDrabevex("TF0[0]", true);

			KRelacaoModBusMestre.FuncaoModBus converteFunc = converterControleFuncao();
			
			//Verifica se a funcao modbus é 4, 3 , 16 ou 23
			if ((converteFunc == KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordEntrada)
				|| (converteFunc == KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida)
				|| (converteFunc == KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNWordSaida)
				|| (converteFunc == KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida)
				)
			{
				//verifica se o drabevex é do tipo I ou F ou TI ou TF de palavra
				if (m_fopOperCP.DrabevexInicial.IsEquivalente(opI) || m_fopOperCP.DrabevexInicial.IsEquivalente(opF)
					|| m_fopOperCP.DrabevexInicial.IsEquivalente(opTI) || m_fopOperCP.DrabevexInicial.IsEquivalente(opTF)
					)
				{
					// Raising Minimum to 2 pulls a value of 1 up to 2 and fires the quantity
					// handler, so the quantity stays a whole number of word pairs.
					m_nudQuantidade.Increment = 2;
					m_nudQuantidade.Minimum = 2;
					m_chkSwapWord.Enabled = true;
				}
				else
				{
					m_nudQuantidade.Increment = 1;
					m_nudQuantidade.Minimum = 1;
					m_chkSwapWord.Enabled = false;
				}
			}
			else
			{
				m_nudQuantidade.Increment = 1;
				m_nudQuantidade.Minimum = 1;
				m_chkSwapWord.Enabled = false;
			}

			
		}
		/// <summary>
		/// Shared by all ten function radios. The function is written first so the range text and
		/// the operand rules fetched at the end reflect the new function. Increment is reset to 1
		/// before the limits change, and SetaConfigOper32Bits raises it again if it applies.
		/// Lowering Maximum clamps a larger current value, which fires the quantity handler.
		/// </summary>
		private void m_radLeituraCoil_CheckedChanged(object sender, System.EventArgs e)
		{
			this.m_relacaoModBusCliente.SetFuncao(converterControleFuncao());
			this.m_txtFaixaOper.Text = this.m_relacaoModBusCliente.GetFaixaOper().ToString();

			this.m_nudQuantidade.Increment = 1;

			switch (converterControleFuncao())
			{
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsSaida:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_LER_COIL;
					this.m_nudQuantidade.Enabled = true;
				break;
				case  KRelacaoModBusMestre.FuncaoModBus.fmbLeNBitsEntrada:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_INPUT_STATUS ;
					this.m_nudQuantidade.Enabled = true;
				break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNBitsSaida:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_ESCRITA_COIL;
					this.m_nudQuantidade.Enabled = true;
				break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_LER_HOLDING_REGISTER;
					this.m_nudQuantidade.Enabled = true;
				break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordEntrada:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_INPUT_REGISTER;
					this.m_nudQuantidade.Enabled = true;
				break;
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveNWordSaida:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_ESCRITA_REGISTERS;
					this.m_nudQuantidade.Enabled = true;
				break;
				// Single-write functions fix the quantity at 1 and lock the control.
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1BitSaida:
				case KRelacaoModBusMestre.FuncaoModBus.fmbEscreve1WordSaida:
					m_nudQuantidade.Maximum = 1;
					m_nudQuantidade.Value = 1;
					
					this.m_nudQuantidade.Enabled = false;
				break;

                case KRelacaoModBusMestre.FuncaoModBus.fmbEscreveLeNWordSaida:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_R_W_REGISTER_W;
					this.m_nudQuantidade.Enabled = true;
					break;
                case KRelacaoModBusMestre.FuncaoModBus.fmbGenerico:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_GENERICA_RTU;
					this.m_nudQuantidade.Enabled = true;
					break;
                // Reached for any other value, including the default returned when no radio is
                // checked.
                default:
					m_nudQuantidade.Maximum = KRelacaoModBusCliente.QTD_MAX_LER_COIL;
					this.m_nudQuantidade.Enabled = true;
				break;
			}

			SetaConfigOper32Bits();

			this.m_fopOperCP.SetConsisteDrabevex(this.m_relacaoModBusCliente.GetConsistenciaOperInicial());
			this.m_fopOperStatus.SetConsisteDrabevex(this.m_relacaoModBusCliente.GetConsistenciaOperInicialDiagnostico());

		}

		#endregion
	}
}
