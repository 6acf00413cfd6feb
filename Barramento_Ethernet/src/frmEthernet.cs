/*
 * Shows a modal dialog that edits a working copy of an AL-3405 or AL-3412 interface. These modules
 * carry only the basic sub-register, so the dialog edits the IP address, the subnet mask and the
 * default gateway, the same way frmEthernet3414 does. Ok validates the three fields and closes with
 * OK so the caller can read the result through GetRegistro.
 */
using System;
using PelvaBex.Registro.ModuloC;
namespace Barramento_Ethernet
{
	/// <summary>
	/// Janela de configuração dos módulos ethernet AL-3405 e AL-3412.
	/// </summary>
	public class frmEthernet : System.Windows.Forms.Form
	{
		/// <summary>
		/// Working copy; nothing here writes back to the object the caller passed in.
		/// </summary>
		private PelvaBex.Registro.ModuloC.KConfigInterfaceEthernet m_cfgInterfaceEthernet;
		private System.Windows.Forms.TextBox m_txtGateway;
		private System.Windows.Forms.TextBox m_txtMascaraSubrede;
		private System.Windows.Forms.TextBox m_txtEnderecoIP;
		private System.Windows.Forms.Button m_btnCancelar;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_lblTitulo;
		private System.Windows.Forms.Label m_lblDescricao;
		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmEthernet(PelvaBex.Registro.ModuloC.KConfigInterfaceEthernet cfgInterfaceEthernet)
		{
			//
			// Necessário para o suporte ao Designer do Windows Forms
			//
			InitializeComponent();
			m_cfgInterfaceEthernet = cfgInterfaceEthernet.Clone();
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
			this.m_txtGateway = new System.Windows.Forms.TextBox();
			this.m_txtMascaraSubrede = new System.Windows.Forms.TextBox();
			this.m_txtEnderecoIP = new System.Windows.Forms.TextBox();
			this.m_btnCancelar = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_lblTitulo = new System.Windows.Forms.Label();
			this.m_lblDescricao = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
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
			this.m_btnCancelar.Location = new System.Drawing.Point(280, 136);
			this.m_btnCancelar.Name = "m_btnCancelar";
			this.m_btnCancelar.Size = new System.Drawing.Size(80, 23);
			this.m_btnCancelar.TabIndex = 4;
			this.m_btnCancelar.Text = "Cancelar";
			// 
			// m_btnOk
			// 
			this.m_btnOk.Location = new System.Drawing.Point(280, 104);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(80, 24);
			this.m_btnOk.TabIndex = 3;
			this.m_btnOk.Text = "Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 128);
			this.label2.Name = "label2";
			this.label2.TabIndex = 6;
			this.label2.Text = "Máscara sub-rede";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 152);
			this.label3.Name = "label3";
			this.label3.TabIndex = 7;
			this.label3.Text = "Gateway default";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 104);
			this.label1.Name = "label1";
			this.label1.TabIndex = 5;
			this.label1.Text = "Endereço IP";
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this.m_lblTitulo);
			this.panel1.Controls.Add(this.m_lblDescricao);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(370, 88);
			this.panel1.TabIndex = 8;
			// 
			// m_lblTitulo
			// 
			this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
			this.m_lblTitulo.Name = "m_lblTitulo";
			this.m_lblTitulo.Size = new System.Drawing.Size(272, 24);
			this.m_lblTitulo.TabIndex = 0;
			this.m_lblTitulo.Text = "Configuração do módulo ethernet";
			// 
			// m_lblDescricao
			// 
			this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F);
			this.m_lblDescricao.Location = new System.Drawing.Point(32, 40);
			this.m_lblDescricao.Name = "m_lblDescricao";
			this.m_lblDescricao.Size = new System.Drawing.Size(320, 24);
			this.m_lblDescricao.TabIndex = 1;
			this.m_lblDescricao.Text = "Configure os endereços do módulo.";
			// 
			// frmEthernet
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancelar;
			this.ClientSize = new System.Drawing.Size(370, 185);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_txtGateway);
			this.Controls.Add(this.m_txtMascaraSubrede);
			this.Controls.Add(this.m_txtEnderecoIP);
			this.Controls.Add(this.m_btnCancelar);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEthernet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuração de módulo ethernet";
			this.Load += new System.EventHandler(this.frmEthernet_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmEthernet_Load(object sender, System.EventArgs e)
		{
			PelvaBex.Registro.ModuloC.KSubRegEthernetBasico reg = 
					(PelvaBex.Registro.ModuloC.KSubRegEthernetBasico)m_cfgInterfaceEthernet.GetSubRegistro(
							PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreBasico);
			m_txtEnderecoIP.Text = reg.GetEnderecoIP();
			m_txtMascaraSubrede.Text = reg.GetMascaraSubRede();
			m_txtGateway.Text = reg.GetGatewayDefault();
		}

		/// <summary>
		/// Validates IP, then mask, then gateway. The first failure shows a message and returns
		/// without setting DialogResult, so the dialog stays open and the copy keeps its old
		/// addresses.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			PelvaBex.Registro.ModuloC.KSubRegEthernetBasico reg = 
					(PelvaBex.Registro.ModuloC.KSubRegEthernetBasico)m_cfgInterfaceEthernet.GetSubRegistro(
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
			m_cfgInterfaceEthernet.SetSubRegistro(reg);
			DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		/// <summary>
		/// Returns the working copy; callers read it only when ShowDialog returned OK.
		/// </summary>
		public PelvaBex.Registro.ModuloC.KConfigInterfaceEthernet GetRegistro()
		{
			return m_cfgInterfaceEthernet;
		}
	}
}
