/*
 * Covers four separate behaviours: the advanced dialog stores the highest retry count it accepts,
 * a client read/write relation in the last slot is refused without changing the list, a server
 * range inside a later range counts as an overlap, and a register file without the redundancy
 * sub-register can still be read. Each test starts from a fresh temp copy of the sample files, and
 * the fixture runs in an STA apartment because the tests open WinForms dialogs.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Drabevex;
using NUnit.Framework;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Verificador;
using static Barramento_Ethernet.Tests.Roteiro;
using SR = PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet;
using FMB = PelvaBex.Registro.ModuloC.KRelacaoModBusMestre.FuncaoModBus;

namespace Barramento_Ethernet.Tests
{
	/// <summary>The slips mended on the program's path.</summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class DeslizesTests
	{
		[SetUp]
		public void Preparar() { CopiarExemplo(); }

		[TearDown]
		public void Fim() { Limpar(); }

		/// <summary>Whatever retry count the advanced dialog lets through is stored.</summary>
		[Test]
		public void RetentativasAceitasSaoGravadas()
		{
			// The dialog is built with both flags true and empty sub-registers, so any value read
			// back after OK comes from the dialog.
			using (frmConfigAvancadadasEthernet frm = new frmConfigAvancadadasEthernet(true, true, new KSubRegParametrosGenericos(), new KSubRegParametrosModBus()))
			{
				frm.Show();
				NumericUpDown nud = C<NumericUpDown>(frm, "m_nudRetentativasTCP");
				// Setting the spinner to its Maximum checks that the top of the allowed range is
				// stored rather than clamped or refused.
				nud.Value = nud.Maximum;
				Clicar(frm, "m_btnOk");
				// OK copies the spinner value into the generic parameters that
				// GetParametrosGenericos returns.
				Assert.AreEqual(nud.Maximum, frm.GetParametrosGenericos().GetNumeroRetentativasTCP());
			}
		}

		/// <summary>A read/write client relation at the last number has no room for its pair: refused, nothing changes.</summary>
		[Test]
		public void ParLeituraEscritaSemLugarRecusado()
		{
			// This is the zero-based index of the last relation row, so a relation that needs a
			// second row after it has nowhere to go.
			int iUltima = KSubRegModBusCliente.NUMERO_MAXIMO_RELACAO - 1;
			frmModBusCliente lista = new frmModBusCliente(new KSubRegModBusCliente());
			// The steps run in order. The Cancelar click on the list runs only after the modal
			// edit dialog opened by Editar has returned and its refusal message has been closed.
			Rodar(() => lista.ShowDialog(),
				"frmModBusCliente", (System.Action<Form>)(f =>
				{
					// The Syncfusion grid's first child control is cast to the DataGridView that
					// holds the rows.
					DataGridView dgv = (DataGridView)C<Syncfusion.Windows.Forms.Grid.GridControl>(f, "m_GridControl").Controls[0];
					dgv.CurrentCell = dgv[0, iUltima];
					Clicar(f, "m_btnEditar");
					Clicar(f, "m_btnCancelar");
				}),
				"frmEditRelacaoModbusCliente", (System.Action<Form>)(f =>
				{
					C<TextBox>(f, "m_txtIPServer").Text = "10.0.0.9";
					C<RadioButton>(f, "m_radLeituraEscritaNHoldingRegister").Checked = true;
					C<CFaixaDrabevexUpDown>(f, "m_fopOperCP").strDrabevexInicial = "%M0010";
					Clicar(f, "m_btnOK");
				}),
				"MessageBoxForm", FecharMensagem);
			// The message counts relations from 1, so index iUltima is reported as iUltima + 1.
			StringAssert.Contains("relação " + (iUltima + 1), Mensagens.Single());
			// Zero relations shows that the refused pair added nothing to the sub-register.
			Assert.AreEqual(0, lista.GetSubReg().GetQtdRelacoes());
		}

		/// <summary>A server range lying inside a later one overlaps it (10..12 inside 5..20).</summary>
		[Test]
		public void SobreposicaoServidorNosDoisSentidos()
		{
			KSubRegModBusServidor sub = new KSubRegModBusServidor();
			// Each pair is {start, size}: 10 + 3 - 1 gives 10..12, and 5 + 16 - 1 gives 5..20, so
			// the first range lies inside the second.
			int[,] faixas = { { 10, 3 }, { 5, 16 } };
			for (byte i = 0; i < 2; i++)
			{
				KRelacaoModBusServidor rel = new KRelacaoModBusServidor();
				rel.SetNumero(i);
				rel.SetFuncao(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida);
				rel.SetDrabevexInicial("%M0100");
				rel.SetEnderecoModBus((ushort)faixas[i, 0]);
				rel.SetTamanhoFaixa((ushort)faixas[i, 1]);
				// Insertion accepts both relations; the overlap is only found by
				// VerificarRegistro.
				Assert.IsTrue(sub.InserirRelacao(rel));
			}
			KListaDeOcorrVerificacao ocorr = new KListaDeOcorrVerificacao();
			sub.VerificarRegistro(ocorr);
			// Exactly one occurrence: the pair is reported once, even though the earlier range is
			// the inner one.
			Assert.AreEqual(1, ocorr.GetQtdOcorrencias());
		}

		/// <summary>A register file whose 3414 lacks the redundancy sub-register still reads the others.</summary>
		[Test]
		public void SubRegistroAusenteNaoDerrubaLeitura()
		{
			KRegInterfaceEthernet reg = new KRegInterfaceEthernet();
			KConfigInterfaceEthernet cfg = new KConfigInterfaceEthernet(KConfigInterfaceEthernet.InterfaceEthernet.iePX3414, 4);
			KSubRegParametrosModBus mb = (KSubRegParametrosModBus)cfg.GetSubRegistro(SR.sreProtocoloModBus);
			mb.SetProtocoloModBusHabilitado(true);
			cfg.SetSubRegistro(mb);
			reg.AdicionaInterfaceEthernet(cfg);
			SalvarRegistro(reg, Arq("Registro.reg"));
			var b = File.ReadAllBytes(Arq("Registro.reg")).ToList();
			// header 16, register id/len 4, count 1, interface slot/type/len 4, basic 16, generic 24
			int iRed = 16 + 4 + 1 + 4 + 16 + 24;
			// This checks that the offset lands on the 16-byte block that is cut out next; if the
			// layout in the comment above changes, this assertion fails first.
			Assert.AreEqual(0x02, b[iRed]);
			b.RemoveRange(iRed, 16);
			// Removing 16 bytes is matched in three length fields: byte 13 is the low byte of the
			// total size that SalvarRegistro writes, byte 19 ends the register id/len field, and
			// byte 24 ends the interface slot/type/len field. Only low bytes are changed, so each
			// must be at least 16.
			b[13] -= 16; b[19] -= 16; b[16 + 4 + 1 + 3] -= 16;
			File.WriteAllBytes(Arq("Registro.reg"), b.ToArray());

			// The ModBus sub-register that follows the gap must still parse and keep its enabled
			// flag.
			reg = LerRegistro(Arq("Registro.reg"));
			Assert.IsTrue(Sub<KSubRegParametrosModBus>(reg, 4, SR.sreProtocoloModBus).IsProtocoloModBusHabilitado());
		}
	}
}
