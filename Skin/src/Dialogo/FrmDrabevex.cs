/*
 * Modal dialog that edits an operand setting. It hands the shape's operand range and validation
 * rule to a CFaixaDrabevexUpDown control. On OK it packs the control's starting operand into bytes
 * and folds them into one integer, which is written into the configuration bytes. The shape's bit
 * count decides between the eight-byte and the four-byte packing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using skin = Skin.Formas;
using drabevex = Drabevex;


namespace Skin.Dialogo
{
	public class FrmDrabevex : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnOk;
		private System.Windows.Forms.Button m_btnCancelar;

		#region Atributos
		private CSkinLinha m_sknLinha;
		private byte[] m_pbyConfig;
		private skin.CSkinDrabevex m_sknDrabevex;
		#endregion

		/// <summary>
		/// Variável de designer necessária.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Drabevex.CFaixaDrabevexUpDown cFaixaDrabevexUpDown1;
		/// <summary>
		/// Bound to the up-down control as its TextBoxFaixaDrabevex target; it is read-only, so the
		/// user cannot type in it.
		/// </summary>
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		
		public FrmDrabevex(byte[] pby, CSkinLinha sknLinha)
		{
			m_sknLinha = sknLinha;
			m_pbyConfig = pby;
			m_sknDrabevex = (skin.CSkinDrabevex)(sknLinha.GetForma());

			InitializeComponent();
			preencherTela();
			
			if(!sknLinha.IsHabilitado())
			{
				m_btnOk.Enabled = false;
				cFaixaDrabevexUpDown1.Enabled = false;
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
			this.cFaixaDrabevexUpDown1 = new Drabevex.CFaixaDrabevexUpDown();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOk.Location = new System.Drawing.Point(312, 24);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.TabIndex = 2;
			this.m_btnOk.Text = "&Ok";
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancelar
			// 
			this.m_btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancelar.Location = new System.Drawing.Point(312, 64);
			this.m_btnCancelar.Name = "m_btnCancelar";
			this.m_btnCancelar.TabIndex = 3;
			this.m_btnCancelar.Text = "&Cancelar";
			this.m_btnCancelar.Click += new System.EventHandler(this.m_btnCancelar_Click);
			// 
			// cFaixaDrabevexUpDown1
			// 
			this.cFaixaDrabevexUpDown1.AceitaPosicaoTabela = true;
			this.cFaixaDrabevexUpDown1.ExibirFaixa = false;
			this.cFaixaDrabevexUpDown1.Location = new System.Drawing.Point(24, 48);
			this.cFaixaDrabevexUpDown1.Name = "cFaixaDrabevexUpDown1";
			this.cFaixaDrabevexUpDown1.NumericUpDownQunatidade = null;
			this.cFaixaDrabevexUpDown1.TabIndex = 0;
			this.cFaixaDrabevexUpDown1.TextBoxFaixaDrabevex = this.textBox1;
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(176, 48);
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(120, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "Drabevex Inicial";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(152, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(16, 16);
			this.label2.TabIndex = 6;
			this.label2.Text = "a";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(176, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 16);
			this.label3.TabIndex = 5;
			this.label3.Text = "Drabevex Final";
			// 
			// FrmDrabevex
			// 
			this.AcceptButton = this.m_btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_btnCancelar;
			this.ClientSize = new System.Drawing.Size(408, 111);
			this.ControlBox = false;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.cFaixaDrabevexUpDown1);
			this.Controls.Add(this.m_btnCancelar);
			this.Controls.Add(this.m_btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "FrmDrabevex";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FrmDrabevex";
			this.ResumeLayout(false);

		}
		#endregion

		#region Métodos de botões
		/// <summary>
		/// OK closes through the button's designer DialogResult, so the caller sees OK even though
		/// no result is set here.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			UInt64 qwValor;
			byte[] byVetor = null;

			if(m_sknDrabevex.GetQtdBits() == skin.CSkinDrabevex.QTD_BITS_OPER_8BYTES)
			{
				byVetor = new byte[8];
				cFaixaDrabevexUpDown1.FaixaDrabevex.GetDrabevexInicial().Monta8b(ref byVetor, 0);
				// Bytes are read most significant first: {01,02,03,04,05,06,07,08} gives
				// 0x0102030405060708.
				qwValor = (UInt64)byVetor[0] << 56;
				qwValor += (UInt64)byVetor[1] << 48;
				qwValor += (UInt64)byVetor[2] << 40;
				qwValor += (UInt64)byVetor[3] << 32;
				qwValor += (UInt64)byVetor[4] << 24;
				qwValor += (UInt64)byVetor[5] << 16;
				qwValor += (UInt64)byVetor[6] << 8;
				qwValor += (UInt64)byVetor[7];
			}
			else
			{
				byVetor = new byte[4];
				cFaixaDrabevexUpDown1.FaixaDrabevex.GetDrabevexInicial().Monta4b(ref byVetor, 0);
				// Only the first three of the four bytes count, with byte 0 highest:
				// {0x01,0x02,0x03,any} gives 0x010203.
				qwValor = 0;
				qwValor += byVetor[2];
				qwValor += (UInt64)byVetor[1] << 8;
				qwValor += (UInt64)byVetor[0] << 16;
			}

			m_sknLinha.SetValorConfigurado(m_pbyConfig, qwValor);

			this.Close();
		}
		private void m_btnCancelar_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		#endregion

		#region Métodos Acessórios

		private void preencherTela()
		{
			this.Text = m_sknLinha.GetCaption();
			
			// Loads the stored operand range into the control; the disabled-line branch in the
			// constructor runs after this, so the value is shown even when it cannot be changed.
			cFaixaDrabevexUpDown1.FaixaDrabevex = m_sknDrabevex.GetFaixaDrabevex();
			cFaixaDrabevexUpDown1.SetConsisteDrabevex(m_sknDrabevex.GetConsistencia());
		}

		#endregion



	}
}
