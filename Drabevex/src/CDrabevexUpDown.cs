/*
 * Holds one operand as the start of a KFaixaDrabevex and shows it in a spin box that accepts
 * either typed operand text or a tag name from a shared CListaTags. Typed text, the spin buttons
 * and the string property all go through alterarValor, which parses the text, checks it against
 * the optional KConsisteDrabevex rules and stores the operand. UpdateEditText then shows the tag
 * name if the operand has one, or else the operand text. On validation the current range is cloned
 * into a static field, and each new control starts from a clone of it. Pressing Escape restores
 * the text that was captured when the control was entered.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Drabevex
{
	public class CDrabevexUpDown : System.Windows.Forms.UpDownBase
	{
		/// <summary>
		/// The range whose initial operand this control edits; every read and write of the shown
		/// value goes through it.
		/// </summary>
		protected KFaixaDrabevex m_FaixaDrabevex;
		/// <summary>
		/// When false, the spin buttons move table operands by address and the operand text is
		/// parsed without a position; when true, consisteDrabevex may add a position.
		/// </summary>
		protected bool m_isAceitaPosicaoTabela;
		/// <summary>
		/// Optional allowed-operand rules; while this is null, every operand that parses is
		/// accepted.
		/// </summary>
		private KConsisteDrabevex m_ConsisteDrabevex;
		/// <summary>
		/// Text captured on Enter and put back when Escape is pressed.
		/// </summary>
		private string m_strTemp = "";
		/// <summary>
		/// Shared by all instances and set through SetListaTags; while it is null, tag lookup and
		/// tag display are both off.
		/// </summary>
		static private CListaTags c_listaTags = null;

		#region implementação do UserControl

		private System.ComponentModel.Container components = null;

		public CDrabevexUpDown()
		{
			InitializeComponent();
			UpdateEditText();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.Validating -= new System.ComponentModel.CancelEventHandler(this.OnValidating);
				this.Enter		-= new EventHandler(this.CDrabevexUpDown_Enter);
				this.KeyPress	-= new System.Windows.Forms.KeyPressEventHandler(this.CDrabevexUpDown_KeyPress);
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		
		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();

			m_FaixaDrabevex = c_ultFaixaDrabevex.Clone();
			m_FaixaDrabevex.SetTamanho(1);
			m_isAceitaPosicaoTabela = false;

			this.Validating	+= new System.ComponentModel.CancelEventHandler(this.OnValidating);
			this.Enter		+= new EventHandler(this.CDrabevexUpDown_Enter);
			this.KeyPress	+= new System.Windows.Forms.KeyPressEventHandler(this.CDrabevexUpDown_KeyPress);
		}

		#endregion

		#endregion

		/// <summary>
		/// Stores a copy, so later changes to the caller's object do not affect this control.
		/// </summary>
		public void SetConsisteDrabevex(KConsisteDrabevex consiste)
		{
			m_ConsisteDrabevex = consiste.Clone();
		}

		/// <summary>
		/// The current text is applied first, so a value that was typed but not yet validated is
		/// the one stepped from. If that text is invalid, the message is shown and nothing moves.
		/// </summary>
		public override void DownButton()
		{
			if (!alterarValor(this.Text))
				return;

			KDrabevex oper = m_FaixaDrabevex.GetDrabevexInicial();
			if (oper.IsTabela() && !m_isAceitaPosicaoTabela)
			{
				int endOp = (int)oper.GetEndereco();
				int iPos  = endOp-1;
				string strOper = oper.ToString();
				strOper = strOper.Substring(0,3) + iPos.ToString();
				oper.SetDrabevex( strOper );
				m_FaixaDrabevex.SetDrabevexInicial(oper);
			}
			else if (!m_FaixaDrabevex.SetDrabevexInicial(oper - 1))
				m_FaixaDrabevex.SetDrabevexInicial(oper);

			UpdateEditText();
		}

		public override void UpButton()
		{
			if (!alterarValor(this.Text))
				return;

			KDrabevex oper = m_FaixaDrabevex.GetDrabevexInicial();
			if (oper.IsTabela() && !m_isAceitaPosicaoTabela)
			{
				int endOp = (int)oper.GetEndereco();
				int iPos  = endOp+1;
				string strOper = oper.ToString();
				strOper = strOper.Substring(0,3) + iPos.ToString();
				oper.SetDrabevex( strOper );
				m_FaixaDrabevex.SetDrabevexInicial(oper);
			}
			else if (!m_FaixaDrabevex.SetDrabevexInicial(oper + 1))
				m_FaixaDrabevex.SetDrabevexInicial(oper);

			UpdateEditText();
		}

		/// <summary>
		/// Shows the tag name when the shared list has a named tag for the operand, and otherwise
		/// the operand's own text.
		/// </summary>
		protected override void UpdateEditText()
		{
			KTag tag = null;
			if (c_listaTags != null)
				tag = c_listaTags.GetTagDrabevex(m_FaixaDrabevex.GetDrabevexInicial());

			if (tag != null)
				this.Text = tag.GetTag();
			else
				this.Text = m_FaixaDrabevex.GetDrabevexInicial().ToString();
		}

		private void exibeMensagemOperInvalido()
		{
			string strTitulo = "Drabevex Inválido";
			string msg = strTitulo + ".\n" + "\n";

			if (m_ConsisteDrabevex != null)
			{
				msg += "Os drabevexs válidos para o campo são:" + "\n" + "\n";
				msg += m_ConsisteDrabevex.GetListaDescricaoDrabevexsValidos();
			}

			MessageBox.Show(msg, strTitulo);
		}

		/// <summary>
		/// If the operand fails the rules, is a table without a position, and positions are
		/// accepted, the check is retried with "[000]" appended. The operand object is changed in
		/// place, so the caller continues with the positioned form.
		/// </summary>
		private bool consisteDrabevex( ref KDrabevex drabevex )
		{
			bool retorno = true;

			if (m_ConsisteDrabevex != null)
			{
				retorno = m_ConsisteDrabevex.ConsisteDrabevex( drabevex );
				if (	!retorno && 
						drabevex.IsTabela() && 
						!drabevex.IsPosicaoTabela() &&
						m_isAceitaPosicaoTabela)
				{
					drabevex.SetDrabevex( drabevex.ToString() + "[000]" ,true);
					retorno = m_ConsisteDrabevex.ConsisteDrabevex( drabevex );
				}
			}

			return retorno;
		}

		/// <summary>
		/// Adds a leading "%" when it is absent before parsing. On success, the text is replaced
		/// with the operand's canonical form.
		/// </summary>
		private bool isDrabevex( ref string strDrabevex )
		{
			KDrabevex oper = new KDrabevex();
			if (strDrabevex.IndexOf("%") < 0)
				strDrabevex = "%" + strDrabevex;
			bool result = oper.SetDrabevex(strDrabevex, m_isAceitaPosicaoTabela);

			if (result == true)
				strDrabevex = oper.ToString();

			return result;
		}

		private bool isTagDrabevex( string strTagDrabevex, out KDrabevex operTag )
		{
			operTag = null;

			if (c_listaTags != null)
			{
				KTag tag = c_listaTags.GetTag(strTagDrabevex);
				if (tag != null)
				{
					operTag = tag.GetDrabevex();
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Tries the text as a raw operand first, and as a tag name only when that parse fails. A
		/// parse failure or a rule violation shows the invalid-operand message. Returns true only
		/// when the range accepted the new initial operand.
		/// </summary>
		protected bool alterarValor(string strValor)
		{
			bool result = false;
			KDrabevex operTag;

			string sValor = strValor;
			if (isDrabevex( ref sValor ))
			{
				KDrabevex drabevex = new KDrabevex( sValor );
				if (consisteDrabevex( ref drabevex ))
					result = m_FaixaDrabevex.SetDrabevexInicial( drabevex.ToString(), m_isAceitaPosicaoTabela);
				else
					exibeMensagemOperInvalido();
			}
			else if (isTagDrabevex( strValor, out operTag ))
			{
				if (consisteDrabevex( ref operTag ))
				{
					// Re-parses the tag's operand with this control's table-position setting
					// before storing it.
					operTag.SetDrabevex(operTag.ToString(), m_isAceitaPosicaoTabela);
					result = m_FaixaDrabevex.SetDrabevexInicial(operTag);
				}
				else
					exibeMensagemOperInvalido();
			}
			else
				exibeMensagemOperInvalido();

			if (result == true)
				UpdateEditText();

			return result;
		}

		protected virtual void OnValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (this.Text == "")
				return;

			// Cancelling keeps focus in the control while the value is invalid. Empty text returns
			// early above, so the field can be left blank.
			e.Cancel = !alterarValor(this.Text);
			// Runs even when validation failed, so the next control starts from whatever range
			// this one holds.
			c_ultFaixaDrabevex = m_FaixaDrabevex.Clone();
		}

		#region Propriedades

		/// <summary>
		/// Hidden from the designer, so the displayed text, which is derived from the operand, is
		/// not serialized.
		/// </summary>
		[	Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			EditorBrowsable(EditorBrowsableState.Never)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		
		/// <summary>
		/// Sets the operand directly, without the rule check and message that the strDrabevex
		/// setter applies.
		/// </summary>
		[	Browsable(false)]
		public KDrabevex Drabevex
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
		
		/// <summary>
		/// Setting goes through alterarValor, so invalid text shows the message and leaves the
		/// operand unchanged.
		/// </summary>
		[	Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string strDrabevex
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
		
		[	Category("KFaixaDrabevex"),
			Description("Determina se aceita posição de Tabela.") ]
		public bool AceitaPosicaoTabela
		{
			get
			{
				return m_isAceitaPosicaoTabela;
			}
			set
			{
				m_isAceitaPosicaoTabela = value;
			}
		}
		#endregion

		public static void SetListaTags(CListaTags listaTags)
		{
			c_listaTags = listaTags;
		}
		
		private void CDrabevexUpDown_Enter(object sender, EventArgs e)
		{
			m_strTemp = this.Text;
		}

		/// <summary>
		/// Only the text is restored; the operand itself changes again on the next validation.
		/// </summary>
		private void CDrabevexUpDown_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
				this.Text = m_strTemp;
		}

		/// <summary>
		/// Last validated range, shared by all instances; the constructor clones it and sets the
		/// size to 1.
		/// </summary>
		private static KFaixaDrabevex c_ultFaixaDrabevex = new KFaixaDrabevex();
	}
}
