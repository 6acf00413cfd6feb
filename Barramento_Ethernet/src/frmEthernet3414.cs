/*
 * Shows a modal dialog that edits a working copy of an Ethernet interface configuration. The copy
 * is held in one field that every handler reads and writes through GetSubRegistro and
 * SetSubRegistro. Load fills the text boxes and check boxes from that copy. Each sub-dialog button
 * hands one sub-register to its own form and stores the result only when that form returns OK. Ok
 * validates the address fields, writes them and the protocol flags, then closes with OK so the
 * caller can read the result through GetRegistro.
 */
using System;
using PelvaBex.Registro.ModuloC;
namespace Barramento_Ethernet
{
	/// <summary>
	/// Descrição resumida de frmEthernet3414.
	/// </summary>
	public class frmEthernet3414 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Working copy shared by every handler; the controls mirror it, and nothing here writes
		/// back to the object the caller passed in.
		/// </summary>
		private PelvaBex.Registro.ModuloC.KConfigInterfaceEthernet m_cfgInterfaceEthernet3414;
		private System.Windows.Forms.TextBox m_txtGateway;
		private System.Windows.Forms.TextBox m_txtMascaraSubrede;
		private System.Windows.Forms.TextBox m_txtEnderecoIP;
		private System.Windows.Forms.Button m_btnCancelar;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox m_chkProtocoloAlnetII;
		private System.Windows.Forms.CheckBox m_chkProtocoloModBus;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_lblTitulo;
		private System.Windows.Forms.Label m_lblDescricao;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button m_btnModBusCliente;
		private System.Windows.Forms.Button m_btnModBusServidor;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Button m_btnRedundancia;
		private System.Windows.Forms.Button m_btnAvancado;
		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The two flags control availability: isAlnetIIHabilitado enables or disables the ALNET II
		/// check box, and isRedundanciaHabilitada enables or disables the redundancy button.
		/// </summary>
		public frmEthernet3414(PelvaBex.Registro.ModuloC.KConfigInterfaceEthernet cfgInterfaceEthernet3414,
								bool isAlnetIIHabilitado,
								bool isRedundanciaHabilitada)
		{
			//
			// Necessário para o suporte ao Designer do Windows Forms
			//
			InitializeComponent();
			// All edits go to the object returned by Clone rather than to the caller's instance,
			// which is why the caller must read the result through GetRegistro.
			m_cfgInterfaceEthernet3414 = cfgInterfaceEthernet3414.Clone();
			m_chkProtocoloAlnetII.Enabled = isAlnetIIHabilitado;
			m_btnRedundancia.Enabled = isRedundanciaHabilitada;
			// When redundancy is not allowed, NIC teaming is switched off in the copy, because the
			// disabled button leaves the user no way to change that setting. If the redundancy
			// sub-register is absent (null), the copy is left unchanged.
			if (!(isRedundanciaHabilitada))
			{
				PelvaBex.Registro.ModuloC.KSubRegRedundancia subReg = 
					(PelvaBex.Registro.ModuloC.KSubRegRedundancia)m_cfgInterfaceEthernet3414.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia);
				if (subReg != null)
				{
					subReg.SetNICTeamingHabilitado(false);
					m_cfgInterfaceEthernet3414.SetSubRegistro(subReg);
				}
			}
		}

		/// <summary>
		/// Limpar os recursos que estão sendo usados.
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
		/// Método necessário para suporte ao Designer - não modifique 
		/// o conteúdo deste método com o editor de código.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmEthernet3414));
			this.m_txtGateway = new System.Windows.Forms.TextBox();
			this.m_txtMascaraSubrede = new System.Windows.Forms.TextBox();
			this.m_txtEnderecoIP = new System.Windows.Forms.TextBox();
			this.m_btnCancelar = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_chkProtocoloModBus = new System.Windows.Forms.CheckBox();
			this.m_chkProtocoloAlnetII = new System.Windows.Forms.CheckBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_lblTitulo = new System.Windows.Forms.Label();
			this.m_lblDescricao = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_btnModBusCliente = new System.Windows.Forms.Button();
			this.m_btnModBusServidor = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.m_btnRedundancia = new System.Windows.Forms.Button();
			this.m_btnAvancado = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_txtGateway
			// 
			this.m_txtGateway.Location = new System.Drawing.Point(112, 152);
			this.m_txtGateway.Name = "m_txtGateway";
			this.m_txtGateway.Size = new System.Drawing.Size(144, 20);
			this.m_txtGateway.TabIndex = 2;
			this.m_txtGateway.Text = "";
			// 
			// m_txtMascaraSubrede
			// 
			this.m_txtMascaraSubrede.Location = new System.Drawing.Point(112, 128);
			this.m_txtMascaraSubrede.Name = "m_txtMascaraSubrede";
			this.m_txtMascaraSubrede.Size = new System.Drawing.Size(144, 20);
			this.m_txtMascaraSubrede.TabIndex = 1;
			this.m_txtMascaraSubrede.Text = "";
			// 
			// m_txtEnderecoIP
			// 
			this.m_txtEnderecoIP.Location = new System.Drawing.Point(112, 104);
			this.m_txtEnderecoIP.Name = "m_txtEnderecoIP";
			this.m_txtEnderecoIP.Size = new System.Drawing.Size(144, 20);
			this.m_txtEnderecoIP.TabIndex = 0;
			this.m_txtEnderecoIP.Text = "";
			// 
			// m_btnCancelar
			// 
			this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancelar.Location = new System.Drawing.Point(320, 232);
			this.m_btnCancelar.Name = "m_btnCancelar";
			this.m_btnCancelar.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancelar.TabIndex = 7;
			this.m_btnCancelar.Text = "Cancelar";
			this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Location = new System.Drawing.Point(320, 200);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 6;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 128);
			this.label2.Name = "label2";
			this.label2.TabIndex = 11;
			this.label2.Text = "Máscara sub-rede";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 152);
			this.label3.Name = "label3";
			this.label3.TabIndex = 10;
			this.label3.Text = "Gateway default";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 104);
			this.label1.Name = "label1";
			this.label1.TabIndex = 9;
			this.label1.Text = "Endereço IP";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkProtocoloModBus);
			this.groupBox1.Controls.Add(this.m_chkProtocoloAlnetII);
			this.groupBox1.Location = new System.Drawing.Point(264, 96);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(136, 80);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Protocolos utilizados";
			// 
			// m_chkProtocoloModBus
			// 
			this.m_chkProtocoloModBus.Location = new System.Drawing.Point(8, 48);
			this.m_chkProtocoloModBus.Name = "m_chkProtocoloModBus";
			this.m_chkProtocoloModBus.Size = new System.Drawing.Size(124, 24);
			this.m_chkProtocoloModBus.TabIndex = 1;
			this.m_chkProtocoloModBus.Text = "Protocolo MODBUS";
			this.m_chkProtocoloModBus.CheckedChanged += new System.EventHandler(this.m_chkProtocoloModBus_CheckedChanged);
			// 
			// m_chkProtocoloAlnetII
			// 
			this.m_chkProtocoloAlnetII.Location = new System.Drawing.Point(8, 16);
			this.m_chkProtocoloAlnetII.Name = "m_chkProtocoloAlnetII";
			this.m_chkProtocoloAlnetII.Size = new System.Drawing.Size(120, 24);
			this.m_chkProtocoloAlnetII.TabIndex = 0;
			this.m_chkProtocoloAlnetII.Text = "Protocolo ALNET II";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.m_lblTitulo);
			this.panel1.Controls.Add(this.m_lblDescricao);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(410, 88);
			this.panel1.TabIndex = 22;
			// 
			// m_lblTitulo
			// 
			this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.m_lblTitulo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
			this.m_lblTitulo.Name = "m_lblTitulo";
			this.m_lblTitulo.Size = new System.Drawing.Size(272, 24);
			this.m_lblTitulo.TabIndex = 3;
			this.m_lblTitulo.Text = "Configuração do módulo ethernet";
			// 
			// m_lblDescricao
			// 
			this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F);
			this.m_lblDescricao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblDescricao.Location = new System.Drawing.Point(32, 40);
			this.m_lblDescricao.Name = "m_lblDescricao";
			this.m_lblDescricao.Size = new System.Drawing.Size(392, 24);
			this.m_lblDescricao.TabIndex = 4;
			this.m_lblDescricao.Text = "Configure os protocolos e endereços do módulo.";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_btnModBusCliente);
			this.groupBox2.Controls.Add(this.m_btnModBusServidor);
			this.groupBox2.Location = new System.Drawing.Point(8, 184);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(152, 80);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "MODBUS";
			// 
			// m_btnModBusCliente
			// 
			this.m_btnModBusCliente.Location = new System.Drawing.Point(8, 16);
			this.m_btnModBusCliente.Name = "m_btnModBusCliente";
			this.m_btnModBusCliente.Size = new System.Drawing.Size(136, 23);
			this.m_btnModBusCliente.TabIndex = 0;
			this.m_btnModBusCliente.Text = "MODBUS Cliente...";
			this.m_btnModBusCliente.Click += new System.EventHandler(this.m_btnModBusCliente_Click);
			// 
			// m_btnModBusServidor
			// 
			this.m_btnModBusServidor.Location = new System.Drawing.Point(8, 48);
			this.m_btnModBusServidor.Name = "m_btnModBusServidor";
			this.m_btnModBusServidor.Size = new System.Drawing.Size(136, 23);
			this.m_btnModBusServidor.TabIndex = 1;
			this.m_btnModBusServidor.Text = "MODBUS Servidor...";
			this.m_btnModBusServidor.Click += new System.EventHandler(this.m_btnModBusServidor_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.m_btnRedundancia);
			this.groupBox3.Controls.Add(this.m_btnAvancado);
			this.groupBox3.Location = new System.Drawing.Point(168, 184);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(104, 80);
			this.groupBox3.TabIndex = 5;
			this.groupBox3.TabStop = false;
			// 
			// m_btnRedundancia
			// 
			this.m_btnRedundancia.Location = new System.Drawing.Point(8, 48);
			this.m_btnRedundancia.Name = "m_btnRedundancia";
			this.m_btnRedundancia.Size = new System.Drawing.Size(88, 23);
			this.m_btnRedundancia.TabIndex = 1;
			this.m_btnRedundancia.Text = "Redundância...";
			this.m_btnRedundancia.Click += new System.EventHandler(this.m_btnRedundancia_Click);
			// 
			// m_btnAvancado
			// 
			this.m_btnAvancado.Location = new System.Drawing.Point(8, 16);
			this.m_btnAvancado.Name = "m_btnAvancado";
			this.m_btnAvancado.Size = new System.Drawing.Size(88, 23);
			this.m_btnAvancado.TabIndex = 0;
			this.m_btnAvancado.Text = "Avançado...";
			this.m_btnAvancado.Click += new System.EventHandler(this.m_btnAvancado_Click);
			// 
			// frmEthernet3414
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancelar;
			this.ClientSize = new System.Drawing.Size(410, 271);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.m_txtGateway);
			this.Controls.Add(this.m_txtMascaraSubrede);
			this.Controls.Add(this.m_txtEnderecoIP);
			this.Controls.Add(this.m_btnCancelar);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEthernet3414";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuração de módulo ethernet";
			this.Load += new System.EventHandler(this.frmEthernet3414_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Copies the address fields from the basic sub-register and the two protocol flags from
		/// the generic and MODBUS sub-registers. The casts assume GetSubRegistro returns those
		/// exact types.
		/// </summary>
		private void frmEthernet3414_Load(object sender, System.EventArgs e)
		{
			PelvaBex.Registro.ModuloC.KSubRegEthernetBasico reg = 
					(PelvaBex.Registro.ModuloC.KSubRegEthernetBasico)m_cfgInterfaceEthernet3414.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreBasico);
			m_txtEnderecoIP.Text = reg.GetEnderecoIP();
			m_txtMascaraSubrede.Text = reg.GetMascaraSubRede();
			m_txtGateway.Text = reg.GetGatewayDefault();

			PelvaBex.Registro.ModuloC.KSubRegParametrosGenericos gen = 
					(PelvaBex.Registro.ModuloC.KSubRegParametrosGenericos)m_cfgInterfaceEthernet3414.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico);
			m_chkProtocoloAlnetII.Checked = gen.IsProtocoloAlnetIIHabilitado();

			PelvaBex.Registro.ModuloC.KSubRegParametrosModBus modBus =
					(PelvaBex.Registro.ModuloC.KSubRegParametrosModBus)m_cfgInterfaceEthernet3414.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreProtocoloModBus);
			m_chkProtocoloModBus.Checked = modBus.IsProtocoloModBusHabilitado();
			// Called directly because assigning Checked its current value raises no
			// CheckedChanged. For example, with MODBUS off in the configuration, Checked goes from
			// false to false, no event fires, and the client and server buttons would stay at
			// their designer default of enabled.
			m_chkProtocoloModBus_CheckedChanged(this, e);
		}

		/// <summary>
		/// Keeps the MODBUS client and server buttons usable only while the MODBUS check box is
		/// ticked.
		/// </summary>
		private void m_chkProtocoloModBus_CheckedChanged(object sender, System.EventArgs e)
		{
			m_btnModBusCliente.Enabled = m_chkProtocoloModBus.Checked;
			m_btnModBusServidor.Enabled = m_chkProtocoloModBus.Checked;
		}

		private void m_btnAvancado_Click(object sender, System.EventArgs e)
		{
			PelvaBex.Registro.ModuloC.KSubRegParametrosGenericos gen = 
				(PelvaBex.Registro.ModuloC.KSubRegParametrosGenericos)m_cfgInterfaceEthernet3414.GetSubRegistro(
					PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico);
			PelvaBex.Registro.ModuloC.KSubRegParametrosModBus modBus =
				(PelvaBex.Registro.ModuloC.KSubRegParametrosModBus)m_cfgInterfaceEthernet3414.GetSubRegistro(
					PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreProtocoloModBus);
			// Receives the current check box states, not the stored flags, so a protocol toggled
			// in this dialog but not yet saved is already reflected in the advanced form.
			frmConfigAvancadadasEthernet frm = new frmConfigAvancadadasEthernet(m_chkProtocoloAlnetII.Checked,
																				m_chkProtocoloModBus.Checked,
																				gen,
																				modBus);
			// Only OK from the sub-form stores its sub-registers. Those edits stay in the working
			// copy even if this dialog is later cancelled.
			if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				gen = frm.GetSubRegGenericos();
				m_cfgInterfaceEthernet3414.SetSubRegistro(gen);
				modBus = frm.GetSubRegModbus();
				m_cfgInterfaceEthernet3414.SetSubRegistro(modBus);
			}
			frm.Dispose();
		}

		/// <summary>
		/// Follows the same fetch, edit in a sub-form, and store-on-OK pattern as the other
		/// sub-dialog buttons.
		/// </summary>
		private void m_btnRedundancia_Click(object sender, System.EventArgs e)
		{
			PelvaBex.Registro.ModuloC.KSubRegRedundancia subReg =
					(PelvaBex.Registro.ModuloC.KSubRegRedundancia)m_cfgInterfaceEthernet3414.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia);
			frmConfigRedundancia frm = new frmConfigRedundancia(subReg);
			if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				subReg = frm.GetSubReg();
				m_cfgInterfaceEthernet3414.SetSubRegistro(subReg);
			}
			frm.Dispose();
		}

		private void m_btnModBusCliente_Click(object sender, System.EventArgs e)
		{
			// The wait cursor covers fetching the sub-register and building the client form. It is
			// reset before ShowDialog so the modal form opens with a normal cursor.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			PelvaBex.Registro.ModuloC.KSubRegModBusCliente subReg =
				(PelvaBex.Registro.ModuloC.KSubRegModBusCliente)m_cfgInterfaceEthernet3414.GetSubRegistro(
					PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreModBusCliente);
			frmModBusCliente frm = new frmModBusCliente(subReg);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				subReg = frm.GetSubReg();
				m_cfgInterfaceEthernet3414.SetSubRegistro(subReg);
			}
			frm.Dispose();
		}

		private void m_btnModBusServidor_Click(object sender, System.EventArgs e)
		{
			// Same cursor handling as the MODBUS client button, applied to the server
			// sub-register.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			PelvaBex.Registro.ModuloC.KSubRegModBusServidor subReg =
				(PelvaBex.Registro.ModuloC.KSubRegModBusServidor)m_cfgInterfaceEthernet3414.GetSubRegistro(
					PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreModBusServidor);
			frmModBusServidor frm = new frmModBusServidor(subReg);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
			if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				subReg = frm.GetSubReg();
				m_cfgInterfaceEthernet3414.SetSubRegistro(subReg);
			}
			frm.Dispose();
		}

		/// <summary>
		/// Validates IP, then mask, then gateway. The first failure shows a message and returns
		/// without setting DialogResult, so the dialog stays open. For example, with a valid IP but
		/// an invalid mask, SetEnderecoIP has already run on reg, the mask message appears, and
		/// SetSubRegistro for reg is never reached.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			PelvaBex.Registro.ModuloC.KSubRegEthernetBasico reg = 
					(PelvaBex.Registro.ModuloC.KSubRegEthernetBasico)m_cfgInterfaceEthernet3414.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreBasico);
			if (!reg.SetEnderecoIP(m_txtEnderecoIP.Text))
			{
				System.Windows.Forms.MessageBox.Show("Endereço IP inválido.");
				return;
			}
			if (!reg.SetMascaraSubRede(m_txtMascaraSubrede.Text))
			{
				System.Windows.Forms.MessageBox.Show("Mascara de Sub-rede inválida.");
				return;
			}
			if (!reg.SetGatewayDefault(m_txtGateway.Text))
			{
				System.Windows.Forms.MessageBox.Show("Gateway Default inválido.");
				return;
			}
			// Only stores the basic sub-register once all three setters have accepted their text.
			m_cfgInterfaceEthernet3414.SetSubRegistro(reg);

			PelvaBex.Registro.ModuloC.KSubRegParametrosGenericos gen = 
					(PelvaBex.Registro.ModuloC.KSubRegParametrosGenericos)m_cfgInterfaceEthernet3414.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico);
			// The check box state is written into the sub-register here, overwriting any value for
			// this flag set earlier by the advanced sub-dialog.
			gen.SetProtocoloAlnetIIHabilitado(m_chkProtocoloAlnetII.Checked);
			m_cfgInterfaceEthernet3414.SetSubRegistro(gen);

			gen = 
				(PelvaBex.Registro.ModuloC.KSubRegParametrosGenericos)m_cfgInterfaceEthernet3414.GetSubRegistro(
					PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico);

			PelvaBex.Registro.ModuloC.KSubRegParametrosModBus modBus =
					(PelvaBex.Registro.ModuloC.KSubRegParametrosModBus)m_cfgInterfaceEthernet3414.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreProtocoloModBus);
			// As with ALNET II, the MODBUS flag saved is always the check box state at the moment
			// Ok is clicked.
			modBus.SetProtocoloModBusHabilitado(m_chkProtocoloModBus.Checked);
			m_cfgInterfaceEthernet3414.SetSubRegistro(modBus);
			// This assignment is the only thing that closes the form with OK, because m_btnOk has
			// no DialogResult of its own.
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Closing with Cancel comes from m_btnCancelar.DialogResult and CancelButton set in
		/// InitializeComponent, so this handler has nothing to do.
		/// </summary>
		private void m_btnCancelar_Click(object sender, System.EventArgs e)
		{
			
		}

		/// <summary>
		/// Returns the working copy. After Cancel it can still hold changes stored earlier by
		/// sub-dialogs that returned OK, so callers normally read it only when ShowDialog returned
		/// OK.
		/// </summary>
		public PelvaBex.Registro.ModuloC.KConfigInterfaceEthernet GetRegistro()
		{
			return m_cfgInterfaceEthernet3414;
		}
	}
}
