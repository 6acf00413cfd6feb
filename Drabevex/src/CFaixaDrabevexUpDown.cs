/*
 * Turns the operand spin box into a range editor. The inherited box edits the initial operand, an
 * optional NumericUpDown sets the range size, and an optional read-only TextBox shows either the
 * whole range or its final operand. UpdateEditText keeps all three in step. Size changes and
 * validations are stored in this class's own static last range, which each new instance clones.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Drabevex
{
	public class CFaixaDrabevexUpDown : CDrabevexUpDown
	{
		#region implementação do UserControl

		private System.Windows.Forms.TextBox m_txtFaixaDrabevex;
		private System.Windows.Forms.NumericUpDown m_nudQuantidade;
		private bool m_isExibirFaixa;
		private System.ComponentModel.Container components = null;

		public CFaixaDrabevexUpDown()
		{
			// The base constructor has already run: it used the base class's static range and
			// called this UpdateEditText while both attached controls were still null. This call
			// replaces the range with a clone of this class's own static range.
			InitializeComponent();
			UpdateEditText();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_nudQuantidade != null)
					m_nudQuantidade.ValueChanged -= new EventHandler(this.m_nudQuantidade_ValueChanged);

				if (m_nudQuantidade != null)
					m_nudQuantidade.Leave	-= new EventHandler(this.m_nudQuantidade_ValueChanged);
				
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();

			m_FaixaDrabevex = c_ultFaixaDrabevex.Clone();
			m_isExibirFaixa = true;
		}
		#endregion

		#endregion

		#region alterações nas funcionalidades do DrabevexUpDown

		/// <summary>
		/// Assigning Value raises ValueChanged only when the number differs, so the handler's
		/// refresh runs once and then stops. A size outside the NumericUpDown's Minimum and Maximum
		/// makes the assignment throw.
		/// </summary>
		protected override void UpdateEditText()
		{
			if (m_nudQuantidade != null)
				m_nudQuantidade.Value = m_FaixaDrabevex.GetTamanho();

			if (m_txtFaixaDrabevex != null)
			{
				if (m_isExibirFaixa)
					m_txtFaixaDrabevex.Text = m_FaixaDrabevex.ToString();

				if (!m_isExibirFaixa)
					m_txtFaixaDrabevex.Text = m_FaixaDrabevex.GetDrabevexFinal().ToString();
			}

			base.UpdateEditText();
		}

		/// <summary>
		/// The base constructor subscribed Validating through the virtual method, so this override
		/// is the one that runs. Unlike the base version, empty text is not skipped and goes
		/// through alterarValor.
		/// </summary>
		protected override void OnValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = !alterarValor(Text);
			c_ultFaixaDrabevex = m_FaixaDrabevex.Clone();
		}

		#endregion

		#region métodos pricnipais

		/// <summary>
		/// Also bound to Leave, so leaving the NumericUpDown reapplies its value even when the
		/// value did not change.
		/// </summary>
		private void m_nudQuantidade_ValueChanged(object sender, System.EventArgs e)
		{
			m_FaixaDrabevex.SetTamanho( (int)m_nudQuantidade.Value );
			c_ultFaixaDrabevex = m_FaixaDrabevex.Clone();
			UpdateEditText();
		}

		#endregion

		#region Propriedades

		[Browsable(false)]
		public KDrabevex DrabevexInicial
		{
			get
			{
				return m_FaixaDrabevex.GetDrabevexInicial();
			}

			set
			{
				m_FaixaDrabevex.SetDrabevexInicial( value );
				UpdateEditText();
			}
		}

		[Browsable(false)]
		public KFaixaDrabevex FaixaDrabevex
		{
			get
			{
				return m_FaixaDrabevex;
			}

			// Stores the given object itself rather than a copy, so the caller's later changes to
			// it show in this control.
			set
			{
				m_FaixaDrabevex = value;
				UpdateEditText();
			}
		}

		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TamanhoFaixa
		{
			get
			{
				return m_FaixaDrabevex.GetTamanho();
			}

			set
			{
				if (m_FaixaDrabevex.SetTamanho( value ))
					UpdateEditText();
			}
		}
		
		[Browsable(false), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string strDrabevexInicial
		{
			get
			{
				return m_FaixaDrabevex.GetDrabevexInicial().ToString();
			}

			set
			{
				if (!alterarValor(value))
					return;

				UpdateEditText();
			}
		}

		[Category("KFaixaDrabevex"),
		Description("NumericUpDown associado ao tamanho da faixa de drabevexs.") ]
		public NumericUpDown NumericUpDownQunatidade
		{
			get
			{
				return m_nudQuantidade;
			}
			// Hooks ValueChanged and Leave on the new control and shows the current size in it.
			set
			{
				if (m_nudQuantidade != null)
				{
					m_nudQuantidade.ValueChanged -= new EventHandler(this.m_nudQuantidade_ValueChanged);
					m_nudQuantidade.Leave	-= new EventHandler(this.m_nudQuantidade_ValueChanged);
				}
				m_nudQuantidade = value;
				if (m_nudQuantidade != null)
				{
					m_nudQuantidade.ValueChanged += new EventHandler(this.m_nudQuantidade_ValueChanged);
					m_nudQuantidade.Leave	+= new EventHandler(this.m_nudQuantidade_ValueChanged);
					UpdateEditText();
				}
			}
		}

		[Category("KFaixaDrabevex"),
		Description("TextBox para exibição da faixa ou drabevex final da faixa.") ]
		public TextBox TextBoxFaixaDrabevex
		{
			get
			{
				return m_txtFaixaDrabevex;
			}

			set
			{
				// The TextBox is made read-only because its text is derived from the range and is
				// never parsed back.
				m_txtFaixaDrabevex = value;
				if (m_txtFaixaDrabevex != null)
					m_txtFaixaDrabevex.ReadOnly = true;

				UpdateEditText();
			}
		}
		
		/// <summary>
		/// True shows the whole range text; false shows only the final operand.
		/// </summary>
		[	Category("KFaixaDrabevex"),
			Description("Tipo de exibição no TextBox de faixa."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool ExibirFaixa
		{
			get
			{
				return m_isExibirFaixa;
			}

			set
			{
				m_isExibirFaixa = value;
				UpdateEditText();
			}
		}
		#endregion
		
		/// <summary>
		/// Separate from the base class's private static field of the same name, so range editors
		/// and single-operand boxes each remember their own last range.
		/// </summary>
		private static KFaixaDrabevex c_ultFaixaDrabevex = new KFaixaDrabevex();
	}
}
