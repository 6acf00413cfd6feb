/*
 * Tests the operand spin box and the range spin box on a plain form, typing text and then
 * validating as focus loss would. SetUp installs a static tag list that maps BOMBA to %M0010,
 * which every CDrabevexUpDown uses, and TearDown clears it so later tests do not see it. Digitar
 * reports whether validation accepted the text and records the title of any message the box shows.
 */
using System.Threading;
using System.Windows.Forms;
using Drabevex;
using NUnit.Framework;

namespace Drabevex.Tests
{
	// The spin boxes in a form
	[TestFixture, Apartment(ApartmentState.STA)]
	public class ControlTests
	{
		// raises the events a user's focus and keys raise
		class Caixa : CFaixaDrabevexUpDown
		{
			/// <summary>
			/// These expose the protected Enter and KeyPress handlers so a test can act like a
			/// user's focus and keystrokes.
			/// </summary>
			public void Entrar() { OnEnter(System.EventArgs.Empty); }
			public void Tecla(char ch) { OnKeyPress(new KeyPressEventArgs(ch)); }
		}

		Form m_form;
		string m_strMensagem;

		[SetUp]
		public void Abrir()
		{
			CListaTags lista = new CListaTags();
			KTag tag = new KTag();
			tag.SetTag("Bomba");
			tag.SetDrabevex("%M0010");
			lista.Adicionar(tag);
			// The tag list is static, so it applies to every operand box in the process.
			CDrabevexUpDown.SetListaTags(lista);
			m_form = new Form();
			m_strMensagem = null;
		}

		[TearDown]
		public void Fechar()
		{
			CDrabevexUpDown.SetListaTags(null);
			m_form.Dispose();
		}

		// types the text and leaves the field; returns whether it was accepted
		bool Digitar(Control caixa, string strTexto)
		{
			caixa.Text = strTexto;
			// ValidateChildren blocks while a modal message is shown, so this timer closes the
			// first form other than m_form and stores its title in m_strMensagem.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
					if (f != m_form) { m_strMensagem = f.Text; f.Close(); timer.Stop(); break; }
			};
			timer.Start();
			bool ok = m_form.ValidateChildren();
			timer.Dispose();
			return ok;
		}

		[Test]
		public void OperandBoxAcceptsOperandOrTagAndRefusesInvalid()
		{
			CDrabevexUpDown caixa = new CDrabevexUpDown();
			m_form.Controls.Add(caixa);
			m_form.Show();
			// Short, lowercase input is normalised to the full operand %M0020.
			Assert.IsTrue(Digitar(caixa, "m20"));
			Assert.AreEqual("%M0020", caixa.Text);
			// UpButton steps to the next operand, %M0021.
			caixa.UpButton();
			Assert.AreEqual("%M0021", caixa.Drabevex.ToString());
			// Tag names match without regard to case. The box then shows the upper-case name while
			// strDrabevex holds the tag's operand.
			Assert.IsTrue(Digitar(caixa, "bomba"));
			Assert.AreEqual("BOMBA", caixa.Text);
			Assert.AreEqual("%M0010", caixa.strDrabevex);
			Assert.IsNull(m_strMensagem);
			// A refused entry keeps the previous operand.
			Assert.IsFalse(Digitar(caixa, "%E0003.8"));
			Assert.AreEqual("Drabevex Inválido", m_strMensagem);
			Assert.AreEqual("%M0010", caixa.strDrabevex);
		}

		[Test]
		public void RangeBoxShowsRangeAndEscapeRestores()
		{
			Caixa caixa = new Caixa();
			TextBox txt = new TextBox();
			NumericUpDown nud = new NumericUpDown();
			m_form.Controls.AddRange(new Control[] { caixa, txt, nud });
			caixa.TextBoxFaixaDrabevex = txt;
			caixa.NumericUpDownQunatidade = nud;
			m_form.Show();
			Assert.IsTrue(Digitar(caixa, "%I0020"));
			// Size 4 from %I0020 shows %I0020 to %I0023. The quantity spinner then drives the
			// size, and 2 gives %I0020 to %I0021.
			caixa.TamanhoFaixa = 4;
			Assert.AreEqual("%I0020 a %I0023", txt.Text);
			nud.Value = 2;
			Assert.AreEqual("%I0020 a %I0021", txt.Text);
			Assert.IsTrue(Digitar(caixa, "Bomba"));
			Assert.AreEqual("BOMBA", caixa.Text);
			// Switching to a tag keeps the size of 2 and moves the range to the tag's operand.
			Assert.AreEqual("%M0010 a %M0011", txt.Text);

			// Enter takes a snapshot of the text, so Escape after the edit to "%X" restores BOMBA.
			caixa.Entrar();
			caixa.Text = "%X";
			caixa.Tecla((char)Keys.Escape);
			Assert.AreEqual("BOMBA", caixa.Text);
			Assert.IsFalse(Digitar(caixa, "NADA"));
			Assert.AreEqual("Drabevex Inválido", m_strMensagem);
			Assert.AreEqual("%M0010", caixa.strDrabevexInicial);
		}
	}
}
