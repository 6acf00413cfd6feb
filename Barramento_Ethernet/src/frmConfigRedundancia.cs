/*
 * Shows a modal dialog that edits the redundancy settings of a module on a private clone of the
 * settings object it receives. The constructor builds the controls, applies the numeric limits and
 * takes the clone. Load then copies the clone's values into the controls, and OK writes the
 * controls back into the same clone. The caller reads the result through GetSubReg, so the
 * original object passed in is never modified here.
 */
#region Using

using PelvaBex.Registro.ModuloC;
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace Barramento_Ethernet
{
	public class frmConfigRedundancia : System.Windows.Forms.Form
	{
		#region Atributos

		/// <summary>
		/// Working copy owned by the dialog; OK is the only place that writes to it.
		/// </summary>
		private PelvaBex.Registro.ModuloC.KSubRegRedundancia m_SubRegRedundancia;
		private System.Windows.Forms.CheckBox m_chkNICTeaming;
		private System.Windows.Forms.CheckBox m_chkTrocaDinamica;
		private System.Windows.Forms.NumericUpDown m_nudPeriodoTeste;
		private System.Windows.Forms.NumericUpDown m_nudRetentativas;
		private System.Windows.Forms.NumericUpDown m_nudPeriodominimo;
		private System.Windows.Forms.Button m_btnCancelar;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label m_lblTitulo;
		private System.Windows.Forms.Label m_lblDescricao;
		private System.Windows.Forms.Label m_lblPeriodoTeste;
		private System.Windows.Forms.Label m_lblRetentativas;
		private System.Windows.Forms.Label m_lblPeriodoChaveamento;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion


		#region Construtores

		public frmConfigRedundancia(KSubRegRedundancia subRegRedundancia)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs before Load assigns the Value properties, because NumericUpDown rejects a value
			// outside its Minimum and Maximum.
			setValoresMinimosMaximos();

			// Cloning lets Cancel discard edits without touching the caller's object.
			m_SubRegRedundancia = (KSubRegRedundancia)subRegRedundancia.Clone();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmConfigRedundancia));
			this.m_chkNICTeaming = new System.Windows.Forms.CheckBox();
			this.m_chkTrocaDinamica = new System.Windows.Forms.CheckBox();
			this.m_lblPeriodoTeste = new System.Windows.Forms.Label();
			this.m_lblRetentativas = new System.Windows.Forms.Label();
			this.m_lblPeriodoChaveamento = new System.Windows.Forms.Label();
			this.m_nudPeriodoTeste = new System.Windows.Forms.NumericUpDown();
			this.m_nudRetentativas = new System.Windows.Forms.NumericUpDown();
			this.m_nudPeriodominimo = new System.Windows.Forms.NumericUpDown();
			this.m_btnCancelar = new System.Windows.Forms.Button();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.m_lblTitulo = new System.Windows.Forms.Label();
			this.m_lblDescricao = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPeriodoTeste)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudRetentativas)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPeriodominimo)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_chkNICTeaming
			// 
			this.m_chkNICTeaming.Location = new System.Drawing.Point(16, 96);
			this.m_chkNICTeaming.Name = "m_chkNICTeaming";
			this.m_chkNICTeaming.Size = new System.Drawing.Size(184, 24);
			this.m_chkNICTeaming.TabIndex = 0;
			this.m_chkNICTeaming.Text = "Redundância de comunicação";
			this.m_chkNICTeaming.CheckedChanged += new System.EventHandler(this.m_chkNICTeaming_CheckedChanged);
			// 
			// m_chkTrocaDinamica
			// 
			this.m_chkTrocaDinamica.Location = new System.Drawing.Point(16, 120);
			this.m_chkTrocaDinamica.Name = "m_chkTrocaDinamica";
			this.m_chkTrocaDinamica.Size = new System.Drawing.Size(208, 24);
			this.m_chkTrocaDinamica.TabIndex = 1;
			this.m_chkTrocaDinamica.Text = "Troca dinâmica de endereços MACs";
			// 
			// m_lblPeriodoTeste
			// 
			this.m_lblPeriodoTeste.Location = new System.Drawing.Point(16, 152);
			this.m_lblPeriodoTeste.Name = "m_lblPeriodoTeste";
			this.m_lblPeriodoTeste.Size = new System.Drawing.Size(224, 23);
			this.m_lblPeriodoTeste.TabIndex = 2;
			this.m_lblPeriodoTeste.Text = "Período de teste da redundância (x100 ms)";
			// 
			// m_lblRetentativas
			// 
			this.m_lblRetentativas.Location = new System.Drawing.Point(16, 176);
			this.m_lblRetentativas.Name = "m_lblRetentativas";
			this.m_lblRetentativas.Size = new System.Drawing.Size(192, 23);
			this.m_lblRetentativas.TabIndex = 3;
			this.m_lblRetentativas.Text = "Retentativas do teste da redundância";
			// 
			// m_lblPeriodoChaveamento
			// 
			this.m_lblPeriodoChaveamento.Location = new System.Drawing.Point(16, 200);
			this.m_lblPeriodoChaveamento.Name = "m_lblPeriodoChaveamento";
			this.m_lblPeriodoChaveamento.Size = new System.Drawing.Size(240, 23);
			this.m_lblPeriodoChaveamento.TabIndex = 4;
			this.m_lblPeriodoChaveamento.Text = "Período para chaveamento (x100 ms)";
			// 
			// m_nudPeriodoTeste
			// 
			this.m_nudPeriodoTeste.Location = new System.Drawing.Point(256, 152);
			this.m_nudPeriodoTeste.Name = "m_nudPeriodoTeste";
			this.m_nudPeriodoTeste.TabIndex = 2;
			// 
			// m_nudRetentativas
			// 
			this.m_nudRetentativas.Location = new System.Drawing.Point(256, 176);
			this.m_nudRetentativas.Name = "m_nudRetentativas";
			this.m_nudRetentativas.TabIndex = 3;
			// 
			// m_nudPeriodominimo
			// 
			this.m_nudPeriodominimo.Location = new System.Drawing.Point(256, 200);
			this.m_nudPeriodominimo.Name = "m_nudPeriodominimo";
			this.m_nudPeriodominimo.TabIndex = 4;
			// 
			// m_btnCancelar
			// 
			this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancelar.Location = new System.Drawing.Point(192, 232);
			this.m_btnCancelar.Name = "m_btnCancelar";
			this.m_btnCancelar.Size = new System.Drawing.Size(120, 23);
			this.m_btnCancelar.TabIndex = 6;
			this.m_btnCancelar.Text = "Cancelar";
			this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
			// 
			// m_btnOk
			// 
			this.m_btnOk.Location = new System.Drawing.Point(64, 232);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(120, 24);
			this.m_btnOk.TabIndex = 5;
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
			this.panel1.Size = new System.Drawing.Size(384, 88);
			this.panel1.TabIndex = 18;
			// 
			// m_lblTitulo
			// 
			this.m_lblTitulo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
			this.m_lblTitulo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblTitulo.Location = new System.Drawing.Point(16, 16);
			this.m_lblTitulo.Name = "m_lblTitulo";
			this.m_lblTitulo.Size = new System.Drawing.Size(264, 24);
			this.m_lblTitulo.TabIndex = 3;
			this.m_lblTitulo.Text = "Configuração de redundância";
			// 
			// m_lblDescricao
			// 
			this.m_lblDescricao.Font = new System.Drawing.Font("Arial", 8.25F);
			this.m_lblDescricao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_lblDescricao.Location = new System.Drawing.Point(32, 40);
			this.m_lblDescricao.Name = "m_lblDescricao";
			this.m_lblDescricao.Size = new System.Drawing.Size(392, 24);
			this.m_lblDescricao.TabIndex = 4;
			this.m_lblDescricao.Text = "Configure os parâmetros de redundância do módulo.";
			// 
			// frmConfigRedundancia
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancelar;
			this.ClientSize = new System.Drawing.Size(384, 263);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.m_btnCancelar);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_nudPeriodominimo);
			this.Controls.Add(this.m_nudRetentativas);
			this.Controls.Add(this.m_nudPeriodoTeste);
			this.Controls.Add(this.m_lblPeriodoChaveamento);
			this.Controls.Add(this.m_lblRetentativas);
			this.Controls.Add(this.m_lblPeriodoTeste);
			this.Controls.Add(this.m_chkTrocaDinamica);
			this.Controls.Add(this.m_chkNICTeaming);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmConfigRedundancia";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuração de redundância";
			this.Load += new System.EventHandler(this.frmConfigRedundancia_Load);
			((System.ComponentModel.ISupportInitialize)(this.m_nudPeriodoTeste)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudRetentativas)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_nudPeriodominimo)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Metodos
        // Indica que o form foi carregado
		private void frmConfigRedundancia_Load(object sender, System.EventArgs e)
		{
			m_chkNICTeaming.Checked = m_SubRegRedundancia.IsNICTeamingHabilitado();
			m_chkTrocaDinamica.Checked = m_SubRegRedundancia.IsTrocaDinamicaHabilitado();
			m_nudPeriodoTeste.Value = (decimal) m_SubRegRedundancia.GetPeriodoTstRedundancia();
			m_nudRetentativas.Value = (decimal) m_SubRegRedundancia.GetRetentativasTstRedundancia();
			m_nudPeriodominimo.Value = (decimal) m_SubRegRedundancia.GetTempoMinimoChaveamento();

			// Called directly because assigning Checked its default false raises no
			// CheckedChanged, which would leave the dependent controls enabled.
			m_chkNICTeaming_CheckedChanged( sender, e );
		}

		// Seta os valores mínimos e máximos
		private void setValoresMinimosMaximos()
		{
			// The limits come from KSubRegRedundancia constants, so every value later read back
			// lies within them.
			m_nudPeriodoTeste.Maximum   = (decimal) KSubRegRedundancia.PERIODO_TST_MAX;
			m_nudPeriodoTeste.Minimum   = (decimal) KSubRegRedundancia.PERIODO_TST_MIN;
			m_nudRetentativas.Maximum   = (decimal) KSubRegRedundancia.RETENTATIVAS_TST_MAX;
			m_nudRetentativas.Minimum   = (decimal) KSubRegRedundancia.RETENTATIVAS_TST_MIN;
			m_nudPeriodominimo.Maximum   = (decimal) KSubRegRedundancia.CHAVEAMENTOMIN_MAX;
			m_nudPeriodominimo.Minimum   = (decimal) KSubRegRedundancia.CHAVEAMENTOMIN_MIN;
		}

		# region Metodos associados aos controles existentes no Form

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			// Every field is written even when redundancy is off, so disabled controls still save
			// the values loaded into them.
			m_SubRegRedundancia.SetNICTeamingHabilitado( m_chkNICTeaming.Checked );
			m_SubRegRedundancia.SeTrocaDinamicaHabilitado( m_chkTrocaDinamica.Checked );
			// The spinners are bounded by the constants, so the cast keeps the chosen number, e.g.
			// 25 becomes byte 25.
			m_SubRegRedundancia.SetPeriodoTstRedundancia( (byte) m_nudPeriodoTeste.Value );
			m_SubRegRedundancia.SetRetentativasTstRedundancia( (byte) m_nudRetentativas.Value );
			m_SubRegRedundancia.SetTemposChaveamento( (ushort) m_nudPeriodominimo.Value );
			// Setting DialogResult closes the modal dialog and reports OK to ShowDialog.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Closing is handled by the button's DialogResult.Cancel, so this handler does nothing.
		/// </summary>
		private void m_btnCancelar_Click(object sender, System.EventArgs e)
		{
		}

		#endregion

		#region Metodos Publicos

		/// <summary>
		/// After Cancel this still returns the clone, with the values it held when the dialog
		/// opened.
		/// </summary>
		public KSubRegRedundancia GetSubReg()
		{
			return m_SubRegRedundancia;
		}

		#endregion

		/// <summary>
		/// Enables the dependent options only while redundancy is checked.
		/// </summary>
		private void m_chkNICTeaming_CheckedChanged(object sender, System.EventArgs e)
		{
			m_chkTrocaDinamica.Enabled		= m_chkNICTeaming.Checked;
			m_nudPeriodoTeste.Enabled		= m_chkNICTeaming.Checked;
			m_nudRetentativas.Enabled		= m_chkNICTeaming.Checked;
			m_nudPeriodominimo.Enabled		= m_chkNICTeaming.Checked;
			m_lblPeriodoTeste.Enabled		= m_chkNICTeaming.Checked;
			m_lblRetentativas.Enabled		= m_chkNICTeaming.Checked;
			m_lblPeriodoChaveamento.Enabled	= m_chkNICTeaming.Checked;
		}

		#endregion
	}
}
