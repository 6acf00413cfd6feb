/*
 * Modal dialog that edits a list-type setting. It loads the shape's text/value pairs into a list
 * box and preselects the entry whose value equals the one currently stored in the configuration
 * bytes. On OK or double-click it writes the chosen entry's value back through the line's
 * SetValorConfigurado. The value array is filled in step with the list items, so a list index maps
 * straight to its value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using skin = Skin.Formas;



namespace Skin.Dialogo
{
	public class FrmLista : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnCancelar;
		private System.Windows.Forms.ListBox m_lstOpcoes;

		#region Atributos
		private CSkinLinha m_sknLinha;
		private byte[] m_pbyConfig;
		private skin.CSkinLista m_sknLista;
		/// <summary>
		/// Values kept parallel to m_lstOpcoes.Items: entry i holds the value of list item i.
		/// </summary>
		private ushort[] m_pwAValores;
		#endregion

		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public FrmLista(byte[] pby, CSkinLinha sknLinha)
        {
			m_sknLinha = sknLinha;
			m_pbyConfig = pby;
			m_sknLista = (skin.CSkinLista)(sknLinha.GetForma());

			InitializeComponent();

			// Preenche a tela..
			this.Text = m_sknLinha.GetCaption();
			preencheLista();
			
			// With the line disabled, the current choice is shown but cannot be changed or
			// confirmed; Cancel still closes.
			if(!sknLinha.IsHabilitado())
			{
				m_btnOk.Enabled = false;
				m_lstOpcoes.Enabled = false;
			}
		}
		
		#region Métodos Acessórios
		private void preencheLista()
		{
			m_pwAValores = new ushort[m_sknLista.GetQuantidadeValores()];
			for(byte b=0; b < m_sknLista.GetQuantidadeValores(); b++)
			{
				String strTxt;
				m_sknLista.GetTexto(b, out strTxt);
				m_lstOpcoes.Items.Add(strTxt);
				m_sknLista.GetValor(b, out m_pwAValores[b]);

				// Coloca o valor atual da configuração como o selecionado.
				if(m_pwAValores[b] == m_sknLinha.getValorConfigurado(m_pbyConfig) )
				{
					m_lstOpcoes.SelectedIndex = b;
				}
			}
		}

		private void selecionaValorConfigurado()
		{
			// No selection, for instance when the stored value matched no entry, leaves the
			// configuration unchanged.
			if(m_lstOpcoes.SelectedIndex < 0)
			{
				return;
			}
			ushort dwValor = m_pwAValores[m_lstOpcoes.SelectedIndex];
			m_sknLinha.SetValorConfigurado(m_pbyConfig, dwValor);
		}
		#endregion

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
			this.m_lstOpcoes = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.Location = new System.Drawing.Point(352, 16);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 1;
			this.m_btnOk.Text = "&OK";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancelar
			// 
			this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancelar.Location = new System.Drawing.Point(352, 56);
			this.m_btnCancelar.Name = "m_btnCancelar";
			this.m_btnCancelar.TabIndex = 2;
			this.m_btnCancelar.Text = "&Cancelar";
			this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
			// 
			// m_lstOpcoes
			// 
			this.m_lstOpcoes.HorizontalScrollbar = true;
			this.m_lstOpcoes.Location = new System.Drawing.Point(16, 16);
			this.m_lstOpcoes.Name = "m_lstOpcoes";
			this.m_lstOpcoes.Size = new System.Drawing.Size(320, 225);
			this.m_lstOpcoes.TabIndex = 3;
			this.m_lstOpcoes.DoubleClick += new System.EventHandler(this.m_lstOpcoes_DoubleClick);
			// 
			// FrmLista
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancelar;
			this.ClientSize = new System.Drawing.Size(434, 253);
			this.ControlBox = false;
			this.Controls.Add(this.m_lstOpcoes);
			this.Controls.Add(this.m_btnCancelar);
			this.Controls.Add(this.m_btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrmLista";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FrmLista";
			this.ResumeLayout(false);

		}
		#endregion

		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			this.selecionaValorConfigurado();
			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void m_lstOpcoes_DoubleClick(object sender, System.EventArgs e)
		{
			m_btnOk_Click(null, null);
		}

		private void m_btnCancelar_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}



	}
}
