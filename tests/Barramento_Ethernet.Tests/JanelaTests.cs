/*
 * Drives window mode: the main form shows one button per slot from the bus file, each button opens
 * that interface's dialog, and OK on the main form saves the register, writes the slot 2 IP to
 * Comunicacao.txt and writes the outcome to Log.log. The scripts use Roteiro's step queue, so
 * every modal form opened by a click must have a matching step in the right order. One test edits
 * every dialog and checks what was saved, one checks that an undeclared operand blocks saving, and
 * one checks Cancel.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Drabevex;
using NUnit.Framework;
using PelvaBex.Registro.ModuloC;
using static Barramento_Ethernet.Tests.Roteiro;
using SR = PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet;

namespace Barramento_Ethernet.Tests
{
	/// <summary>Window mode `reg bus com octet modC`.</summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class JanelaTests
	{
		/// <summary>
		/// This is a property so the paths are rebuilt on each use from the Dir that SetUp creates
		/// for the current test.
		/// </summary>
		string[] Args { get { return new[] { Arq("Registro.reg"), Arq("Barramento.txt"), Arq("Comunicacao.txt"), "16", Arq("C-BARRA.000") }; } }

		[SetUp]
		public void Preparar() { CopiarExemplo(); }

		[TearDown]
		public void Fim() { Limpar(); }

		/// <summary>
		/// Finds the button whose Tag equals the slot index. It assumes every button in the group
		/// has an int Tag, and First throws if no button matches.
		/// </summary>
		static Button Slot(Form f, int i)
		{
			return C<GroupBox>(f, "m_grpBarramento0").Controls.OfType<Button>().First(b => (int)b.Tag == i);
		}

		static DataGridView Grade(Form f)
		{
			// The DataGridView holding the relation rows is the grid's first child control.
			return (DataGridView)C<Syncfusion.Windows.Forms.Grid.GridControl>(f, "m_GridControl").Controls[0];
		}

		[Test]
		public void EditaCadaDialogoESalva()
		{
			Rodar(Args,
				"frmPrincipal", (System.Action<Form>)(f =>
				{
					Assert.AreEqual(16, C<GroupBox>(f, "m_grpBarramento0").Controls.Count);
					// Slot button text is the model, a blank line, then "pos" and the slot number.
					Assert.AreEqual("AL-3405\n\npos 2", Slot(f, 2).Text);
					// The slot 4 button is enabled and the slot 3 button is not.
					Assert.IsTrue(Slot(f, 4).Enabled);
					Assert.IsFalse(Slot(f, 3).Enabled);
					Slot(f, 2).PerformClick();
				}),
				"frmEthernet", (System.Action<Form>)(f =>
				{
					// 300 is not a valid octet, so OK shows a message and the dialog stays open.
					// The MessageBoxForm step below is used up inside this click, because Agendar
					// arms the next step before running the current one.
					C<TextBox>(f, "m_txtEnderecoIP").Text = "300.0.0.1";
					Clicar(f, "m_btnOk");
					Assert.IsTrue(f.Visible);
					C<TextBox>(f, "m_txtEnderecoIP").Text = "10.0.0.5";
					Clicar(f, "m_btnOk");
				}),
				"MessageBoxForm", FecharMensagem,
				"frmPrincipal", (System.Action<Form>)(f => Slot(f, 4).PerformClick()),
				"frmEthernet3414", (System.Action<Form>)(f =>
				{
					C<CheckBox>(f, "m_chkProtocoloModBus").Checked = true;
					Clicar(f, "m_btnAvancado");
				}),
				"frmConfigAvancadadasEthernet", (System.Action<Form>)(f =>
				{
					// This value is checked in the saved register as the slot 4 TCP retry count.
					C<NumericUpDown>(f, "m_nudRetentativasTCP").Value = 7;
					Clicar(f, "m_btnOk");
				}),
				"frmEthernet3414", (System.Action<Form>)(f => Clicar(f, "m_btnRedundancia")),
				"frmConfigRedundancia", (System.Action<Form>)(f =>
				{
					C<CheckBox>(f, "m_chkTrocaDinamica").Checked = true;
					Clicar(f, "m_btnOk");
				}),
				"frmEthernet3414", (System.Action<Form>)(f => Clicar(f, "m_btnModBusCliente")),
				"frmModBusCliente", (System.Action<Form>)(f =>
				{
					Grade(f).CurrentCell = Grade(f)[0, 0];
					Clicar(f, "m_btnEditar");
				}),
				"frmEditRelacaoModbusCliente", (System.Action<Form>)(f =>
				{
					C<TextBox>(f, "m_txtIPServer").Text = "10.0.0.9";
					C<RadioButton>(f, "m_radLeituraHoldingRegister").Checked = true;
					C<CFaixaDrabevexUpDown>(f, "m_fopOperCP").strDrabevexInicial = "%M0010";
					C<NumericUpDown>(f, "m_nudQuantidade").Value = 4;
					// Start 65534 with quantity 4 ends at 65537, past 65535, so the first OK is
					// refused with the message that the later MessageBoxForm step closes. Start 1
					// is then accepted.
					C<NumericUpDown>(f, "m_nudEnderecoModBus").Value = 65534;
					Clicar(f, "m_btnOK");
					C<NumericUpDown>(f, "m_nudEnderecoModBus").Value = 1;
					Clicar(f, "m_btnOK");
				}),
				"MessageBoxForm", FecharMensagem,
				"frmModBusCliente", (System.Action<Form>)(f =>
				{
					// Column 1 of row 0 shows the server IP that was just entered.
					Assert.AreEqual("10.0.0.9", Grade(f)[1, 0].Value);
					Clicar(f, "m_btnOk");
				}),
				"frmEthernet3414", (System.Action<Form>)(f => Clicar(f, "m_btnModBusServidor")),
				"frmModBusServidor", (System.Action<Form>)(f =>
				{
					Grade(f).CurrentCell = Grade(f)[0, 1];
					Clicar(f, "m_btnEditar");
				}),
				"frmEditRelacaoModbusServidor", (System.Action<Form>)(f =>
				{
					// The holding-register choice is saved as tfmbWordSaida, as the assertions
					// below confirm.
					C<RadioButton>(f, "m_radHoldingRegister").Checked = true;
					C<CFaixaDrabevexUpDown>(f, "m_fopOperCP").strDrabevexInicial = "%M0020";
					C<NumericUpDown>(f, "m_nudQuantidade").Value = 3;
					Clicar(f, "m_btnOK");
				}),
				"frmModBusServidor", (System.Action<Form>)(f => Clicar(f, "m_btnOk")),
				"frmEthernet3414", (System.Action<Form>)(f => Clicar(f, "m_btnOk")),
				"frmPrincipal", (System.Action<Form>)(f => Clicar(f, "m_btnOk")));

			// Both refusal messages appear once each, in the order they were raised.
			Assert.AreEqual(new[] { "Endereço IP inválido.", "A faixa de endereços MODBUS ultrapassa o endereço 65535." }, Mensagens.ToArray());
			Assert.AreEqual("1", File.ReadAllText(Log).Trim());
			// On OK, the first line of Comunicacao.txt is overwritten with slot 2's new IP.
			Assert.AreEqual("10.0.0.5", File.ReadAllLines(Arq("Comunicacao.txt"))[0]);
			KRegInterfaceEthernet reg = LerRegistro(Arq("Registro.reg"));
			Assert.AreEqual("10.0.0.5", Sub<KSubRegEthernetBasico>(reg, 2, SR.sreBasico).GetEnderecoIP());
			Assert.IsTrue(Sub<KSubRegParametrosModBus>(reg, 4, SR.sreProtocoloModBus).IsProtocoloModBusHabilitado());
			Assert.AreEqual(7, Sub<KSubRegParametrosGenericos>(reg, 4, SR.sreGenerico).GetNumeroRetentativasTCP());
			Assert.IsTrue(Sub<KSubRegRedundancia>(reg, 4, SR.sreRedundancia).IsTrocaDinamicaHabilitado());
			KRelacaoModBusCliente cli = Sub<KSubRegModBusCliente>(reg, 4, SR.sreModBusCliente).GetRelacao(0);
			Assert.AreEqual("10.0.0.9", cli.GetIPCliente());
			// Start %M0010 with quantity 4 covers %M0010 to %M0013.
			Assert.AreEqual("%M0010 a %M0013", cli.GetFaixaOper().ToString());
			KRelacaoModBusServidor srv = Sub<KSubRegModBusServidor>(reg, 4, SR.sreModBusServidor).GetRelacao(1);
			Assert.AreEqual(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida, srv.GetFuncao());
			Assert.AreEqual("%M0020 a %M0022", srv.GetFaixaOper().ToString());
		}

		/// <summary>An undeclared operand stops OK: reported, nothing saved; closing then logs 0 (no stale 1).</summary>
		[Test]
		public void OkComDrabevexNaoDeclaradoNaoSalva()
		{
			// Gives slot 4 a server relation at %M1000 before the window opens. The operand parses
			// here, but the main form's OK reports it as undeclared.
			KRegInterfaceEthernet reg = LerRegistro(Arq("Registro.reg"));
			KConfigInterfaceEthernet cfg = reg.GetInterfaceEthernet(4);
			KSubRegModBusServidor srv = (KSubRegModBusServidor)cfg.GetSubRegistro(SR.sreModBusServidor);
			KRelacaoModBusServidor rel = new KRelacaoModBusServidor();
			rel.SetFuncao(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida);
			rel.SetEnderecoModBus(1);
			Assert.IsTrue(rel.SetDrabevexInicial("%M1000"));
			srv.InserirRelacao(rel);
			cfg.SetSubRegistro(srv);
			reg.SetInterfaceEthernet(cfg);
			SalvarRegistro(reg, Arq("Registro.reg"));
			byte[] antes = File.ReadAllBytes(Arq("Registro.reg"));
			// The log is set to "1" first, so the final "0" shows that closing wrote the log
			// again.
			File.WriteAllText(Log, "1");

			// OK is refused with a message, and the main form is then closed directly rather than
			// through Cancel.
			Rodar(Args,
				"frmPrincipal", (System.Action<Form>)(f => Clicar(f, "m_btnOk")),
				"MessageBoxForm", FecharMensagem,
				"frmPrincipal", (System.Action<Form>)(f => f.Close()));

			StringAssert.Contains("O operando %M1000 não está declarado.", Mensagens.Single());
			// The register file is byte-for-byte as it was before the run.
			Assert.AreEqual(antes, File.ReadAllBytes(Arq("Registro.reg")));
			Assert.AreEqual("192.168.0.10", File.ReadAllLines(Arq("Comunicacao.txt"))[0]);
			Assert.AreEqual("0", File.ReadAllText(Log).Trim());
		}

		[Test]
		public void CancelarGravaZero()
		{
			// Takes a snapshot so the test can show that Cancel leaves the register untouched.
			byte[] antes = File.ReadAllBytes(Arq("Registro.reg"));
			Rodar(Args, "frmPrincipal", (System.Action<Form>)(f => Clicar(f, "m_btnCancelar")));
			Assert.AreEqual("0", File.ReadAllText(Log).Trim());
			Assert.AreEqual(antes, File.ReadAllBytes(Arq("Registro.reg")));
		}
	}
}
