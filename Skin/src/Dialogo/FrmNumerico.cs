/*
 * Modal dialog that edits a numeric setting. It shows the stored value as a signed number with its
 * unit and checks the entered number against the shape's minimum and maximum on OK. It then writes
 * the number back into the configuration bytes as a 32-bit two's-complement pattern.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using skin = Skin.Formas;



namespace Skin.Dialogo
{
	public class FrmNumerico : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_lblUnidade;
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnCancelar;
		private System.Windows.Forms.NumericUpDown m_nudValor;

		#region Atributos
		private CSkinLinha m_sknLinha;
		private byte[] m_pbyConfig;
		private skin.CSkinNumerico m_sknNumerico;
		#endregion

		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FrmNumerico(byte[] pby, CSkinLinha sknLinha)
		{
			m_sknLinha = sknLinha;
			m_pbyConfig = pby;
			m_sknNumerico = (skin.CSkinNumerico)(sknLinha.GetForma());

			InitializeComponent();
			preencheTela();

			if(!sknLinha.IsHabilitado())
			{
				m_btnOk.Enabled = false;
				m_nudValor.Enabled = false;
			}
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
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_btnCancelar = new System.Windows.Forms.Button();
			this.m_lblUnidade = new System.Windows.Forms.Label();
			this.m_nudValor = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.m_nudValor)).BeginInit();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.Location = new System.Drawing.Point(312, 16);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 2;
			this.m_btnOk.Text = "&OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancelar
			// 
			this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancelar.Location = new System.Drawing.Point(312, 48);
			this.m_btnCancelar.Name = "m_btnCancelar";
			this.m_btnCancelar.TabIndex = 3;
			this.m_btnCancelar.Text = "&Cancelar";
			this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
			// 
			// m_lblUnidade
			// 
			this.m_lblUnidade.Location = new System.Drawing.Point(160, 32);
			this.m_lblUnidade.Name = "m_lblUnidade";
			this.m_lblUnidade.Size = new System.Drawing.Size(128, 24);
			this.m_lblUnidade.TabIndex = 1;
			this.m_lblUnidade.Text = "Unidade";
			this.m_lblUnidade.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_nudValor
			// 
			this.m_nudValor.Location = new System.Drawing.Point(24, 32);
			this.m_nudValor.Maximum = new System.Decimal(new int[] {
																	   65535,
																	   0,
																	   0,
																	   0});
			this.m_nudValor.Minimum = new System.Decimal(new int[] {
																	   65535,
																	   0,
																	   0,
																	   -2147483648});
			this.m_nudValor.Name = "m_nudValor";
			this.m_nudValor.TabIndex = 0;
			// 
			// FrmNumerico
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancelar;
			this.ClientSize = new System.Drawing.Size(408, 85);
			this.ControlBox = false;
			this.Controls.Add(this.m_nudValor);
			this.Controls.Add(this.m_lblUnidade);
			this.Controls.Add(this.m_btnCancelar);
			this.Controls.Add(this.m_btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrmNumerico";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FrmNumerico";
			((System.ComponentModel.ISupportInitialize)(this.m_nudValor)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Métodos do botão OK e Cancelar
		/// <summary>
		/// The OK button has no DialogResult of its own, so an out-of-range entry can keep the
		/// dialog open; the result is set here only after the value is stored.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			string strMsg;
			// The range is checked against the shape's limits; the control itself accepts -65535
			// to 65535.
			if( (Int64)(m_nudValor.Value) < m_sknNumerico.GetValorMinimo() || (Int64)(m_nudValor.Value) > m_sknNumerico.GetValorMaximo() )
			{
				strMsg = string.Format(CStringTable.GetInstance().GetString("IDS_DLGSKN_NUMERICO_VALOR_FORA_FAIXA"), (int)m_sknNumerico.GetValorMinimo(), (int)m_sknNumerico.GetValorMaximo());
				MessageBox.Show(strMsg);
				m_nudValor.Focus();
				return;
			}

            // The signed value is kept as its low 32 bits: -1 becomes 0xFFFFFFFF and 100 stays
            // 100.
            UInt64 dwValor;
			Int64 n64 = (Int64)(m_nudValor.Value);
			byte[] pby = BitConverter.GetBytes(n64);
			dwValor = BitConverter.ToUInt32(pby, 0);

			m_sknLinha.SetValorConfigurado(m_pbyConfig, dwValor);

			DialogResult = DialogResult.OK;
			this.Close();
		}
		private void m_btnCancelar_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Métodos Acessórios
		private void preencheTela()
		{
			// Preenche a tela..
			this.Text = m_sknLinha.GetCaption();
			m_lblUnidade.Text = m_sknNumerico.GetUnidade();
			// Reads the low four bytes of the stored value as a signed 32-bit number, or the low
			// two as signed 16-bit when the shape is 16 bits wide, so a stored 0xFFFE in a 16-bit
			// field shows as -2.
			byte[] pby = BitConverter.GetBytes(m_sknLinha.getValorConfigurado(m_pbyConfig));
			Int64 n64 = BitConverter.ToInt32( pby, 0);
			if(m_sknLinha.GetForma().GetQtdBits() == 16)
			{
				n64 = BitConverter.ToInt16(pby, 0);
			}
			m_nudValor.Value = (Decimal)(n64);
		}
		#endregion



	}
}
