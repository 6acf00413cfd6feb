/*
 * Shows a modal settings dialog that edits private clones of the generic and MODBUS parameter
 * records passed to the constructor. The constructor fills the controls from those clones through
 * setDadosTela, and the Ok button writes them back through getDadosTela. MODBUS fields are read
 * and written only while m_grpModBus is enabled, so that flag must be set before either method
 * runs. After the dialog closes, the caller reads the edited records back through one of two
 * getter pairs. Cancel closes without calling getDadosTela, so the clones keep their loaded
 * values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PelvaBex.Registro.ModuloC;
using Drabevex;

namespace Barramento_Ethernet
{
	/// <summary>
	/// Form that the caller shows modally. AcceptButton maps Enter to Ok and CancelButton maps
	/// Escape to Cancel, and the fixed border with no minimize or maximize box keeps the layout at
	/// its designed 738 by 455 client size.
	/// </summary>
	public class frmConfigAvancadadasEthernet : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox m_chkTamanhoAlnetII;
        private System.Windows.Forms.CheckBox m_chkPacotesAlnetII;
        private System.Windows.Forms.NumericUpDown m_nudComunicacoesVarredura;
        private System.Windows.Forms.NumericUpDown m_nudInatividade;
        private System.Windows.Forms.CheckBox m_chkDiagnostico;
        private System.Windows.Forms.RadioButton m_radProtocoloTCPModBus;
        private System.Windows.Forms.RadioButton m_radProtocoloRTUModBus;
        private System.Windows.Forms.NumericUpDown m_nudTimeoutTCP;
        private System.Windows.Forms.NumericUpDown m_nudRetentativasTCP;
        private System.Windows.Forms.NumericUpDown m_nudComunicacoesVarreduraModbus;
        private System.Windows.Forms.Button m_btnCancelar;
        private System.Windows.Forms.Button m_btnOk;
        /// <summary>
        /// Range picker for the diagnostic operands. It writes its range text into
        /// m_txtDrabevexsDiagnostico and has AceitaPosicaoTabela set to true, unlike the MODBUS
        /// picker, which is why the Ok handler checks table positions only on this picker.
        /// </summary>
        private CFaixaDrabevexUpDown m_fnudDrabevexsDiagnostico;
        private System.Windows.Forms.TextBox m_txtDrabevexsDiagnostico;
        private CFaixaDrabevexUpDown m_fnudControleRelacaoModbus;
        private System.Windows.Forms.TextBox m_txtControleRelacaoModBus;
        private System.Windows.Forms.GroupBox m_grpModBus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label m_lblTitulo;
        private System.Windows.Forms.Label m_lblDescricao;
        private System.Windows.Forms.NumericUpDown nudAtrasoACK;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox m_grpAlnetII;

        /// <summary>
        /// Copies owned by this dialog; the caller's original records are never written to.
        /// </summary>
        private KSubRegParametrosGenericos m_paramGenericos;
        private KSubRegParametrosModBus m_paramModbus;
        /// <summary>
        /// Read only in the constructor to enable the ALNET II group. Unlike the MODBUS group, the
        /// ALNET II fields are loaded and stored whether or not that group is enabled.
        /// </summary>
        private bool m_isAlnetII;
        /// <summary>
        /// Stays null unless components are added to it, which Dispose checks for.
        /// </summary>
        private System.ComponentModel.Container components = null;

		/// <summary>
		/// Both records are cloned at once, so passing null for either throws a
		/// NullReferenceException before any control is filled.
		/// </summary>
		public frmConfigAvancadadasEthernet(bool isAlnetII, bool isModBusEnabled, KSubRegParametrosGenericos paramGenericos,
            KSubRegParametrosModBus paramModbus)
		{
			InitializeComponent();

            // The enablement flags must be set before setDadosTela, because that method tests
            // m_grpModBus.Enabled to decide whether to load the MODBUS fields.
            m_isAlnetII = isAlnetII;
            m_grpModBus.Enabled = isModBusEnabled;
            m_grpAlnetII.Enabled = m_isAlnetII;

            m_paramGenericos = (KSubRegParametrosGenericos)paramGenericos.Clone();
            m_paramModbus = (KSubRegParametrosModBus)paramModbus.Clone();

            // NumericUpDown throws ArgumentOutOfRangeException when Value falls outside
            // Minimum..Maximum, so this limit must be in place before setDadosTela assigns the
            // stored inactivity time.
            m_nudInatividade.Minimum = KSubRegParametrosGenericos.TIME_INATIVIDADE_MIN;
            setDadosTela();
            // Called directly because CheckedChanged fires only when Checked actually changes. If
            // the stored flag is false, matching the designer default, the handler would never run
            // and the operand picker would stay enabled.
            m_chkDiagnostico_CheckedChanged(this, null);
		}
		/// <summary>
		/// When disposing is false the call comes from finalization, so only the base form is
		/// released and managed members are left alone.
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
        private void setDadosTela()
        {
            // The ALNET II check boxes are set even when their group is disabled. A disabled
            // control cannot be edited, so these values go back to the clone unchanged on Ok.
            m_chkTamanhoAlnetII.Checked = m_paramGenericos.IsMensagemTamanhoReal();
            m_chkPacotesAlnetII.Checked = m_paramGenericos.IsMultiploPacote();
            // Each stored value must fit its control's range, for example 1 to 99 here, or the
            // assignment throws.
            m_nudComunicacoesVarredura.Value = m_paramGenericos.GetNumeroComunicacoes();
            m_nudInatividade.Value = m_paramGenericos.GetTempoInatividade();
            
            //Configurações de Diagnóstico
            m_chkDiagnostico.Checked = m_paramGenericos.IsDiagnosticoHabilitado();
            // If the check box above changed to true, its CheckedChanged handler has already
            // enabled this picker. If it stayed false, the constructor's direct call disables it
            // later.
            m_fnudDrabevexsDiagnostico.SetConsisteDrabevex(m_paramGenericos.GetConsistenciaOperInicialDiag());
            m_fnudDrabevexsDiagnostico.FaixaDrabevex = (KFaixaDrabevex)m_paramGenericos.GetFaixaDiagnostico();

            // Configurações de TCP
            m_nudTimeoutTCP.Value = m_paramGenericos.GetTimeOutTCP();
            m_nudRetentativasTCP.Value = m_paramGenericos.GetNumeroRetentativasTCP();
            nudAtrasoACK.Value = m_paramGenericos.GetTempoAtrasoACK();

            // When MODBUS is disabled, its controls keep their designer defaults and the MODBUS
            // clone is left untouched.
            if (m_grpModBus.Enabled)
            {
                // The two radio buttons share groupBox3, so checking one clears the other. When
                // MODBUS is disabled, neither is set here.
                if (m_paramModbus.IsProtocoloRTU())
                    m_radProtocoloRTUModBus.Checked = true;
                else
                    m_radProtocoloTCPModBus.Checked = true;
                // Uses the same 1 to 99 range as the ALNET II count. The designer value of 1
                // remains if MODBUS is disabled.
                m_nudComunicacoesVarreduraModbus.Value = m_paramModbus.GetNumeroComunicacoes();

                m_fnudControleRelacaoModbus.SetConsisteDrabevex(m_paramModbus.GetConsistenciaOperInicialDesabilitaRelacoes());
                m_fnudControleRelacaoModbus.FaixaDrabevex = (KFaixaDrabevex)m_paramModbus.GetFaixaDesabilitaRelacoes();
            }
        }
        /// <summary>
        /// Copies every control back into the clones. The byte casts cannot overflow because no
        /// control allows more than 255. The method always returns true, so the Ok branch always
        /// proceeds.
        /// </summary>
        private bool getDadosTela()
        {
            m_paramGenericos.SetMensagemTamanhoReal(m_chkTamanhoAlnetII.Checked);
            m_paramGenericos.SetMultiploPacote(m_chkPacotesAlnetII.Checked);
            // The explicit decimal to byte conversion keeps the integer part. With no decimal
            // places shown, 42 becomes 42.
            m_paramGenericos.SetNumeroComunicacoes((byte)m_nudComunicacoesVarredura.Value);
            m_paramGenericos.SetTempoInatividade((byte)m_nudInatividade.Value);
            
            //Configurações de Diagnóstico
            m_paramGenericos.SetDiagnosticoHabilitado(m_chkDiagnostico.Checked);
            // Only the initial operand of the chosen range is stored; the rest of the range is not
            // written here.
            m_paramGenericos.SetDrabevexInicialDiagnostico(m_fnudDrabevexsDiagnostico.FaixaDrabevex.GetDrabevexInicial());
            
            // Configurações de TCP
            m_paramGenericos.SetTimeOutTCP((byte)m_nudTimeoutTCP.Value);
            // The 1 to 9 ranges keep these casts far below the byte limit.
            m_paramGenericos.SetNumeroRetentativasTCP((byte)m_nudRetentativasTCP.Value);
            m_paramGenericos.SetTempoAtrasoACK((byte)nudAtrasoACK.Value);

            if (m_grpModBus.Enabled)
            {
                // A TCP selection stores false, because only the RTU button is read.
                m_paramModbus.SetProtocoloRTU(m_radProtocoloRTUModBus.Checked);
                m_paramModbus.SetNumeroComunicacoes((byte)m_nudComunicacoesVarreduraModbus.Value);
                // As with diagnostics, only the initial operand of the MODBUS range goes into the
                // clone.
                m_paramModbus.SetDrabevexInicialDesabilitaRelacoes(m_fnudControleRelacaoModbus.FaixaDrabevex.GetDrabevexInicial());
            }

            // No validation happens here. Out-of-range values were already blocked by the control
            // limits.
            return true;
        }
        /// <summary>
        /// Each call returns a new clone, so later edits by the caller do not reach the dialog's
        /// own copy.
        /// </summary>
        public KSubRegParametrosGenericos GetParametrosGenericos()
        {
            return (KSubRegParametrosGenericos)m_paramGenericos.Clone();
        }
        /// <summary>
        /// Like GetParametrosGenericos, each call returns a fresh clone of the MODBUS copy.
        /// </summary>
        public KSubRegParametrosModBus GetParametrosModBus()
        {
            return (KSubRegParametrosModBus)m_paramModbus.Clone();
        }
		/// <summary>
		/// Sets the value ranges: communications 1 to 99, inactivity up to 255, TCP timeout 1 to 9,
		/// retries 1 to 9 (as KSubRegParametrosGenericos accepts). The ACK delay control keeps the
		/// NumericUpDown defaults of 0 to 100.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmConfigAvancadadasEthernet));
            this.m_chkTamanhoAlnetII = new System.Windows.Forms.CheckBox();
            this.m_chkPacotesAlnetII = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_nudComunicacoesVarredura = new System.Windows.Forms.NumericUpDown();
            this.m_nudInatividade = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_txtDrabevexsDiagnostico = new System.Windows.Forms.TextBox();
            this.m_fnudDrabevexsDiagnostico = new Drabevex.CFaixaDrabevexUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.m_chkDiagnostico = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.m_grpModBus = new System.Windows.Forms.GroupBox();
            this.m_txtControleRelacaoModBus = new System.Windows.Forms.TextBox();
            this.m_fnudControleRelacaoModbus = new Drabevex.CFaixaDrabevexUpDown();
            this.m_nudComunicacoesVarreduraModbus = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_radProtocoloRTUModBus = new System.Windows.Forms.RadioButton();
            this.m_radProtocoloTCPModBus = new System.Windows.Forms.RadioButton();
            this.m_nudTimeoutTCP = new System.Windows.Forms.NumericUpDown();
            this.m_nudRetentativasTCP = new System.Windows.Forms.NumericUpDown();
            this.m_btnCancelar = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_lblTitulo = new System.Windows.Forms.Label();
            this.m_lblDescricao = new System.Windows.Forms.Label();
            this.nudAtrasoACK = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_grpAlnetII = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudComunicacoesVarredura)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudInatividade)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.m_grpModBus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudComunicacoesVarreduraModbus)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudTimeoutTCP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudRetentativasTCP)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAtrasoACK)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.m_grpAlnetII.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_chkTamanhoAlnetII
            // 
            this.m_chkTamanhoAlnetII.Location = new System.Drawing.Point(8, 16);
            this.m_chkTamanhoAlnetII.Name = "m_chkTamanhoAlnetII";
            this.m_chkTamanhoAlnetII.Size = new System.Drawing.Size(280, 24);
            this.m_chkTamanhoAlnetII.TabIndex = 0;
            this.m_chkTamanhoAlnetII.Text = "Mensagens ALNET II com tamanho real";
            // 
            // m_chkPacotesAlnetII
            // 
            this.m_chkPacotesAlnetII.Location = new System.Drawing.Point(8, 48);
            this.m_chkPacotesAlnetII.Name = "m_chkPacotesAlnetII";
            this.m_chkPacotesAlnetII.Size = new System.Drawing.Size(280, 24);
            this.m_chkPacotesAlnetII.TabIndex = 1;
            this.m_chkPacotesAlnetII.Text = "Mensagens com múltiplos pacotes ALNET II";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(208, 32);
            this.label1.TabIndex = 2;
            this.label1.Text = "Número de comunicações ALNET II por ciclo do CP";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(216, 32);
            this.label2.TabIndex = 3;
            this.label2.Text = "Tempo de inatividade para fechamento da conexão (x60 seg)";
            // 
            // m_nudComunicacoesVarredura
            // 
            this.m_nudComunicacoesVarredura.Location = new System.Drawing.Point(224, 104);
            this.m_nudComunicacoesVarredura.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.m_nudComunicacoesVarredura.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudComunicacoesVarredura.Name = "m_nudComunicacoesVarredura";
            this.m_nudComunicacoesVarredura.TabIndex = 3;
            this.m_nudComunicacoesVarredura.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_nudInatividade
            // 
            this.m_nudInatividade.Location = new System.Drawing.Point(232, 112);
            this.m_nudInatividade.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.m_nudInatividade.Name = "m_nudInatividade";
            this.m_nudInatividade.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_txtDrabevexsDiagnostico);
            this.groupBox1.Controls.Add(this.m_fnudDrabevexsDiagnostico);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.m_chkDiagnostico);
            this.groupBox1.Location = new System.Drawing.Point(8, 248);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(352, 120);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Diagnóstico do Módulo";
            // 
            // m_txtDrabevexsDiagnostico
            // 
            this.m_txtDrabevexsDiagnostico.Location = new System.Drawing.Point(144, 88);
            this.m_txtDrabevexsDiagnostico.Name = "m_txtDrabevexsDiagnostico";
            this.m_txtDrabevexsDiagnostico.ReadOnly = true;
            this.m_txtDrabevexsDiagnostico.Size = new System.Drawing.Size(200, 20);
            this.m_txtDrabevexsDiagnostico.TabIndex = 3;
            this.m_txtDrabevexsDiagnostico.TabStop = false;
            this.m_txtDrabevexsDiagnostico.Text = " ";
            // 
            // m_fnudDrabevexsDiagnostico
            // 
            this.m_fnudDrabevexsDiagnostico.AceitaPosicaoTabela = true;
            this.m_fnudDrabevexsDiagnostico.ExibirFaixa = true;
            this.m_fnudDrabevexsDiagnostico.FaixaDrabevex = ((Drabevex.KFaixaDrabevex)(resources.GetObject("m_fnudDrabevexsDiagnostico.FaixaDrabevex")));
            this.m_fnudDrabevexsDiagnostico.Location = new System.Drawing.Point(8, 88);
            this.m_fnudDrabevexsDiagnostico.Name = "m_fnudDrabevexsDiagnostico";
            this.m_fnudDrabevexsDiagnostico.NumericUpDownQunatidade = null;
            this.m_fnudDrabevexsDiagnostico.Drabevex = ((Drabevex.KDrabevex)(resources.GetObject("m_fnudDrabevexsDiagnostico.Drabevex")));
            this.m_fnudDrabevexsDiagnostico.DrabevexInicial = ((Drabevex.KDrabevex)(resources.GetObject("m_fnudDrabevexsDiagnostico.DrabevexInicial")));
            this.m_fnudDrabevexsDiagnostico.TabIndex = 2;
            this.m_fnudDrabevexsDiagnostico.TextBoxFaixaDrabevex = this.m_txtDrabevexsDiagnostico;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Drabevexs de Diagnóstico";
            // 
            // m_chkDiagnostico
            // 
            this.m_chkDiagnostico.Location = new System.Drawing.Point(8, 24);
            this.m_chkDiagnostico.Name = "m_chkDiagnostico";
            this.m_chkDiagnostico.Size = new System.Drawing.Size(128, 24);
            this.m_chkDiagnostico.TabIndex = 0;
            this.m_chkDiagnostico.Text = "Habilitar Diagnóstico";
            this.m_chkDiagnostico.CheckedChanged += new System.EventHandler(this.m_chkDiagnostico_CheckedChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(216, 32);
            this.label4.TabIndex = 7;
            this.label4.Text = "Timeout inicial do TCP (x100 ms)";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 48);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(216, 23);
            this.label5.TabIndex = 8;
            this.label5.Text = "Número de retentativas do TCP";
            // 
            // m_grpModBus
            // 
            this.m_grpModBus.Controls.Add(this.m_txtControleRelacaoModBus);
            this.m_grpModBus.Controls.Add(this.m_fnudControleRelacaoModbus);
            this.m_grpModBus.Controls.Add(this.m_nudComunicacoesVarreduraModbus);
            this.m_grpModBus.Controls.Add(this.label8);
            this.m_grpModBus.Controls.Add(this.label6);
            this.m_grpModBus.Controls.Add(this.groupBox3);
            this.m_grpModBus.Location = new System.Drawing.Point(368, 248);
            this.m_grpModBus.Name = "m_grpModBus";
            this.m_grpModBus.Size = new System.Drawing.Size(360, 200);
            this.m_grpModBus.TabIndex = 3;
            this.m_grpModBus.TabStop = false;
            this.m_grpModBus.Text = "Configurações MODBUS";
            // 
            // m_txtControleRelacaoModBus
            // 
            this.m_txtControleRelacaoModBus.Location = new System.Drawing.Point(160, 168);
            this.m_txtControleRelacaoModBus.Name = "m_txtControleRelacaoModBus";
            this.m_txtControleRelacaoModBus.ReadOnly = true;
            this.m_txtControleRelacaoModBus.Size = new System.Drawing.Size(168, 20);
            this.m_txtControleRelacaoModBus.TabIndex = 7;
            this.m_txtControleRelacaoModBus.TabStop = false;
            this.m_txtControleRelacaoModBus.Text = " ";
            // 
            // m_fnudControleRelacaoModbus
            // 
            this.m_fnudControleRelacaoModbus.AceitaPosicaoTabela = false;
            this.m_fnudControleRelacaoModbus.ExibirFaixa = true;
            this.m_fnudControleRelacaoModbus.FaixaDrabevex = ((Drabevex.KFaixaDrabevex)(resources.GetObject("m_fnudControleRelacaoModbus.FaixaDrabevex")));
            this.m_fnudControleRelacaoModbus.Location = new System.Drawing.Point(16, 168);
            this.m_fnudControleRelacaoModbus.Name = "m_fnudControleRelacaoModbus";
            this.m_fnudControleRelacaoModbus.NumericUpDownQunatidade = null;
            this.m_fnudControleRelacaoModbus.Drabevex = ((Drabevex.KDrabevex)(resources.GetObject("m_fnudControleRelacaoModbus.Drabevex")));
            this.m_fnudControleRelacaoModbus.DrabevexInicial = ((Drabevex.KDrabevex)(resources.GetObject("m_fnudControleRelacaoModbus.DrabevexInicial")));
            this.m_fnudControleRelacaoModbus.TabIndex = 6;
            this.m_fnudControleRelacaoModbus.TextBoxFaixaDrabevex = this.m_txtControleRelacaoModBus;
            // 
            // m_nudComunicacoesVarreduraModbus
            // 
            this.m_nudComunicacoesVarreduraModbus.Location = new System.Drawing.Point(224, 104);
            this.m_nudComunicacoesVarreduraModbus.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.m_nudComunicacoesVarreduraModbus.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudComunicacoesVarreduraModbus.Name = "m_nudComunicacoesVarreduraModbus";
            this.m_nudComunicacoesVarreduraModbus.TabIndex = 2;
            this.m_nudComunicacoesVarreduraModbus.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(16, 144);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(264, 23);
            this.label8.TabIndex = 5;
            this.label8.Text = "Drabevexs de controle das relações";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(16, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(192, 40);
            this.label6.TabIndex = 1;
            this.label6.Text = "Número de comuicações MODBUS  por cilco do CP";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_radProtocoloRTUModBus);
            this.groupBox3.Controls.Add(this.m_radProtocoloTCPModBus);
            this.groupBox3.Location = new System.Drawing.Point(12, 24);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(332, 64);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Protocolo MODBUS";
            // 
            // m_radProtocoloRTUModBus
            // 
            this.m_radProtocoloRTUModBus.Location = new System.Drawing.Point(146, 20);
            this.m_radProtocoloRTUModBus.Name = "m_radProtocoloRTUModBus";
            this.m_radProtocoloRTUModBus.Size = new System.Drawing.Size(169, 24);
            this.m_radProtocoloRTUModBus.TabIndex = 1;
            this.m_radProtocoloRTUModBus.Text = "MODBUS RTU sobre TCP/IP";
            // 
            // m_radProtocoloTCPModBus
            // 
            this.m_radProtocoloTCPModBus.Location = new System.Drawing.Point(18, 20);
            this.m_radProtocoloTCPModBus.Name = "m_radProtocoloTCPModBus";
            this.m_radProtocoloTCPModBus.TabIndex = 0;
            this.m_radProtocoloTCPModBus.Text = "MODBUS TCP";
            // 
            // m_nudTimeoutTCP
            // 
            this.m_nudTimeoutTCP.Location = new System.Drawing.Point(232, 16);
            this.m_nudTimeoutTCP.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.m_nudTimeoutTCP.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudTimeoutTCP.Name = "m_nudTimeoutTCP";
            this.m_nudTimeoutTCP.TabIndex = 0;
            this.m_nudTimeoutTCP.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_nudRetentativasTCP
            // 
            this.m_nudRetentativasTCP.Location = new System.Drawing.Point(232, 48);
            this.m_nudRetentativasTCP.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.m_nudRetentativasTCP.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudRetentativasTCP.Name = "m_nudRetentativasTCP";
            this.m_nudRetentativasTCP.TabIndex = 1;
            this.m_nudRetentativasTCP.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_btnCancelar
            // 
            this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancelar.Location = new System.Drawing.Point(144, 424);
            this.m_btnCancelar.Name = "m_btnCancelar";
            this.m_btnCancelar.Size = new System.Drawing.Size(120, 23);
            this.m_btnCancelar.TabIndex = 5;
            this.m_btnCancelar.Text = "Cancelar";
            this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new System.Drawing.Point(16, 424);
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.Size = new System.Drawing.Size(120, 24);
            this.m_btnOk.TabIndex = 4;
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
            this.panel1.Size = new System.Drawing.Size(738, 88);
            this.panel1.TabIndex = 16;
            // 
            // m_lblTitulo
            // 
            this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.m_lblTitulo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
            this.m_lblTitulo.Name = "m_lblTitulo";
            this.m_lblTitulo.Size = new System.Drawing.Size(248, 24);
            this.m_lblTitulo.TabIndex = 3;
            this.m_lblTitulo.Text = "Configurações Avançadas";
            // 
            // m_lblDescricao
            // 
            this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F);
            this.m_lblDescricao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_lblDescricao.Location = new System.Drawing.Point(32, 40);
            this.m_lblDescricao.Name = "m_lblDescricao";
            this.m_lblDescricao.Size = new System.Drawing.Size(392, 24);
            this.m_lblDescricao.TabIndex = 4;
            this.m_lblDescricao.Text = "Configure parâmetros avançados dos protocolos do módulo.";
            // 
            // nudAtrasoACK
            // 
            this.nudAtrasoACK.Location = new System.Drawing.Point(232, 80);
            this.nudAtrasoACK.Name = "nudAtrasoACK";
            this.nudAtrasoACK.TabIndex = 2;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 80);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(216, 16);
            this.label9.TabIndex = 18;
            this.label9.Text = "Atraso de envio de ACK do TCP (x10 ms)";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.nudAtrasoACK);
            this.groupBox2.Controls.Add(this.m_nudInatividade);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.m_nudRetentativasTCP);
            this.groupBox2.Controls.Add(this.m_nudTimeoutTCP);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Location = new System.Drawing.Point(368, 96);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(360, 144);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Configurações TCP";
            // 
            // m_grpAlnetII
            // 
            this.m_grpAlnetII.Controls.Add(this.m_chkPacotesAlnetII);
            this.m_grpAlnetII.Controls.Add(this.label1);
            this.m_grpAlnetII.Controls.Add(this.m_chkTamanhoAlnetII);
            this.m_grpAlnetII.Controls.Add(this.m_nudComunicacoesVarredura);
            this.m_grpAlnetII.Location = new System.Drawing.Point(8, 96);
            this.m_grpAlnetII.Name = "m_grpAlnetII";
            this.m_grpAlnetII.Size = new System.Drawing.Size(352, 144);
            this.m_grpAlnetII.TabIndex = 0;
            this.m_grpAlnetII.TabStop = false;
            this.m_grpAlnetII.Text = "Configurações ALNET II";
            // 
            // frmConfigAvancadadasEthernet
            // 
            this.AcceptButton = this.m_btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancelar;
            this.ClientSize = new System.Drawing.Size(738, 455);
            this.Controls.Add(this.m_grpAlnetII);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_btnCancelar);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_grpModBus);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConfigAvancadadasEthernet";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configurações Avançadas do Módulo Ethernet";
            ((System.ComponentModel.ISupportInitialize)(this.m_nudComunicacoesVarredura)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudInatividade)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.m_grpModBus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_nudComunicacoesVarreduraModbus)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_nudTimeoutTCP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudRetentativasTCP)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudAtrasoACK)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.m_grpAlnetII.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The clones are updated before the check below runs. The warning appears only when the
        /// initial diagnostic operand is a table position other than 0, and the dialog closes with
        /// OK either way.
        /// </summary>
        private void m_btnOk_Click(object sender, System.EventArgs e)
        {
            // The branch always runs, so the clones are overwritten before the warning is
            // considered.
            if (getDadosTela())
            {
                // Reads the picker's own DrabevexInicial, not the clone. A table position of 3
                // shows the warning. Position 0, or an operand that is not a table position, shows
                // nothing. The message does not change any value in this handler.
                if (m_fnudDrabevexsDiagnostico.DrabevexInicial.IsPosicaoTabela() && m_fnudDrabevexsDiagnostico.DrabevexInicial.GetPosicaoTabela() != 0)
                {
                    MessageBox.Show("A posição inicial para a tabela de diagnósticos deve ser 0 e será alterada.", "Atenção");

                }
                // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// The dialog closes because this button's DialogResult is Cancel, not because of this
        /// handler.
        /// </summary>
        private void m_btnCancelar_Click(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Returns the internal instance itself, unlike GetParametrosGenericos, so changes the
        /// caller makes also alter the dialog's copy.
        /// </summary>
        public KSubRegParametrosGenericos GetSubRegGenericos()
        {
            return m_paramGenericos;
        }
        public KSubRegParametrosModBus GetSubRegModbus()
        {
            // Returns the live MODBUS instance, so edits made by the caller also reach the
            // dialog's copy.
            return m_paramModbus;
        }

        /// <summary>
        /// Also called from the constructor with a null argument, so it must not rely on sender or
        /// e.
        /// </summary>
        private void m_chkDiagnostico_CheckedChanged(object sender, System.EventArgs e)
        {
            // The picker's Enabled state always follows the check box, both when the user clicks
            // it and when the constructor calls this handler directly.
            if (m_chkDiagnostico.Checked)
                m_fnudDrabevexsDiagnostico.Enabled = true;
            else
                m_fnudDrabevexsDiagnostico.Enabled = false;
        }
    }
}
