/*
 * Drives FrmSkin and its dialogs through real WinForms controls, each test starting from the
 * AL-2000 screen that SkinArquivoTests.Carregar loads. A modal dialog blocks the click that opens
 * it, so QuandoAbrir arms a timer that finds the dialog from inside its message loop and presses
 * its buttons; it has to be called before that click. Rows are addressed 1-based through the
 * DataGridView held in the grid control, with the value in column 1. Dialog results show in the
 * grid at once but reach the screen's bytes only when the form's own Ok is pressed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Skin.Dialogo;
using NUnit.Framework;

namespace Skin.Tests
{
	/// <summary>FrmSkin lists the lines of a screen; its dialogs change them.</summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class FrmSkinTests
	{
		/// <summary>
		/// Searches only direct children of pai, not nested containers; First throws when nothing
		/// matches, so a renamed control fails the test here.
		/// </summary>
		static T Controle<T>(Control pai, string nome = null) where T : Control
		{
			return pai.Controls.OfType<T>().First(c => nome == null || c.Name == nome);
		}

		/// <summary>Runs acao on the dialog T as soon as it is open (it is modal).</summary>
		static void QuandoAbrir<T>(Action<T> acao) where T : Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			// Tick runs on the UI thread, which keeps pumping messages inside ShowDialog, so the
			// action reaches the dialog while the opening PerformClick has not yet returned.
			timer.Tick += delegate
			{
				T dlg = Application.OpenForms.OfType<T>().FirstOrDefault();
				if (dlg == null)
					return;
				// Stopped before the action so that it runs once for this dialog.
				timer.Stop();
				acao(dlg);
			};
			timer.Start();
		}

		/// <summary>Makes grid row iLinha current and opens its dialog with Configurar.</summary>
		static void Configurar(FrmSkin frm, int iLinha)
		{
			DataGridView dgv = (DataGridView)Controle<Syncfusion.Windows.Forms.Grid.GridControl>(frm).Controls[0];
			// iLinha 1 is the grid's first row, which is GetLinha(0) in SkinArquivoTests.
			dgv.CurrentCell = dgv[1, iLinha - 1];
			Controle<Button>(frm, "btnConfigurar").PerformClick();
		}

		static string Valor(FrmSkin frm, int iLinha)
		{
			DataGridView dgv = (DataGridView)Controle<Syncfusion.Windows.Forms.Grid.GridControl>(frm).Controls[0];
			return (string)dgv[1, iLinha - 1].Value;
		}

		[Test]
		public void GridListaLegendasEValores()
		{
			using (FrmSkin frm = new FrmSkin(SkinArquivoTests.Carregar()))
			{
				frm.Show();
				var grid = Controle<Syncfusion.Windows.Forms.Grid.GridControl>(frm);
				DataGridView dgv = (DataGridView)grid.Controls[0];
				Assert.AreEqual(5, dgv.RowCount);
				Assert.AreEqual("Descrição", dgv.Columns[0].HeaderText);
				Assert.AreEqual("Tempo", dgv[0, 1].Value);
				Assert.AreEqual("100 ms", Valor(frm, 2));
				Assert.AreEqual("%M0000 a %M0003", Valor(frm, 3));
				// Indexed on the GridControl itself, not on the DataGridView used for the other
				// cells.
				Assert.AreEqual(Color.LightGray, grid[2, 2].BackColor);
			}
		}

		[Test]
		public void DialogosOkMudamValor()
		{
			CSkinTela tela = SkinArquivoTests.Carregar();
			using (FrmSkin frm = new FrmSkin(tela))
			{
				frm.Show();
				// Armed before Configurar because btnConfigurar's click returns only after the
				// dialog closes; list index 1 shows as "Ligado".
				QuandoAbrir<FrmLista>(dlg => { Controle<ListBox>(dlg).SelectedIndex = 1; Controle<Button>(dlg, "m_btnOk").PerformClick(); });
				Configurar(frm, 1);
				Assert.AreEqual("Ligado", Valor(frm, 1));
				QuandoAbrir<FrmNumerico>(dlg => { Controle<NumericUpDown>(dlg).Value = 50; Controle<Button>(dlg, "m_btnOk").PerformClick(); });
				Configurar(frm, 2);
				Assert.AreEqual("50 ms", Valor(frm, 2));
				QuandoAbrir<FrmDrabevex>(dlg => { Controle<Drabevex.CFaixaDrabevexUpDown>(dlg).strDrabevexInicial = "%I0010"; Controle<Button>(dlg, "m_btnOk").PerformClick(); });
				Configurar(frm, 3);
				Assert.AreEqual("%I0010 a %I0013", Valor(frm, 3));
				// Still 0 after three accepted dialogs: the form edits its own copy of the bytes
				// until btnOk.
				Assert.AreEqual(0, tela.GetBytesConfiguracao()[0]);
				Controle<Button>(frm, "btnOk").PerformClick();
			}
			// Byte 0 = 1 from the list, byte 1 = 50 from the numeric dialog, bytes 2–4 = 1, 0,
			// 0x28 for %I0010, the same layout EscreveValores writes as 0x010028.
			Assert.AreEqual(new byte[] { 1, 50, 1, 0, 0x28 }, tela.GetBytesConfiguracao().Take(5).ToArray());
		}

		[Test]
		public void CancelarNaoMudaTela()
		{
			CSkinTela tela = SkinArquivoTests.Carregar();
			using (FrmSkin frm = new FrmSkin(tela))
			{
				frm.Show();
				QuandoAbrir<FrmLista>(dlg => { Controle<ListBox>(dlg).SelectedIndex = 2; Controle<Button>(dlg, "m_btnOk").PerformClick(); });
				Configurar(frm, 1);
				Assert.AreEqual("Automatico", Valor(frm, 1));
				Controle<Button>(frm, "btnCancelar").PerformClick();
			}
			// The grid showed "Automatico", yet after btnCancelar byte 0 keeps its loaded 0.
			Assert.AreEqual(0, tela.GetBytesConfiguracao()[0]);
		}

		[Test]
		public void NumericoRecusaValorForaDosLimites()
		{
			CSkinTela tela = SkinArquivoTests.Carregar();
			tela.GetBytesConfiguracao()[0] = 1;
			using (FrmNumerico dlg = new FrmNumerico(tela.GetBytesConfiguracao(), tela.GetLinha(1)))
			{
				dlg.Show();
				bool bAviso = false;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 50;
				timer.Tick += delegate
				{
					// Any open form other than dlg is taken as the warning box; closing it lets
					// the Ok handler return.
					Form caixa = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dlg);
					if (caixa == null)
						return;
					timer.Stop();
					bAviso = true;
					caixa.Close();
				};
				timer.Start();
				// 250 exceeds the 0–200 range given in ReportaErros, so the dialog stays open
				// (DialogResult None) and byte 1 keeps its loaded 100.
				Controle<NumericUpDown>(dlg).Value = 250;
				Controle<Button>(dlg, "m_btnOk").PerformClick();
				Assert.IsTrue(bAviso);
				Assert.AreEqual(DialogResult.None, dlg.DialogResult);
				Assert.AreEqual(100, tela.GetBytesConfiguracao()[1]);
			}
		}
	}
}
