/*
 * Runs the program in background mode (register, bus file, communication file, "x", BACK) and in
 * equalize mode (register, communication file, BACK), then reads the saved register and Log.log.
 * Setup switches Alnet II on for the 3414 in slot 4 so each test can see it switched off. A "1" in
 * the log marks a finished run and a "0" marks an abandoned one.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using PelvaBex.Registro.ModuloC;
using static Barramento_Ethernet.Tests.Roteiro;
using SR = PelvaBex.Registro.ModuloC.KSubRegistroInterfaceEthernet.SubRegistroEthernet;
using IE = PelvaBex.Registro.ModuloC.KConfigInterfaceEthernet.InterfaceEthernet;

namespace Barramento_Ethernet.Tests
{
	/// <summary>Background mode `reg bus com x BACK` and equalize mode `reg com BACK`.</summary>
	[TestFixture, Apartment(ApartmentState.STA)]
	public class FundoTests
	{
		[SetUp]
		public void Preparar()
		{
			// This must come first, because it sets Dir, which Arq uses to find Registro.reg.
			CopiarExemplo();
			// Alnet II on in the 3414 of slot 4, to be cleared
			KRegInterfaceEthernet reg = LerRegistro(Arq("Registro.reg"));
			KConfigInterfaceEthernet cfg = reg.GetInterfaceEthernet(4);
			KSubRegParametrosGenericos gen = (KSubRegParametrosGenericos)cfg.GetSubRegistro(SR.sreGenerico);
			gen.SetProtocoloAlnetIIHabilitado(true);
			cfg.SetSubRegistro(gen);
			reg.SetInterfaceEthernet(cfg);
			SalvarRegistro(reg, Arq("Registro.reg"));
		}

		[TearDown]
		public void Fim() { Limpar(); }

		[Test]
		public void FundoSegueBarramento()
		{
			// Each line is "slot,model". The run must end with interfaces in exactly slots 2, 4
			// and 7.
			File.WriteAllText(Arq("Barramento.txt"), "2,AL-3405\n4,AL-3414\n7,AL-3412\n");
			// The keyword is lowercase here but uppercase in the other tests, so both spellings
			// must be accepted.
			Rodar(new[] { Arq("Registro.reg"), Arq("Barramento.txt"), Arq("Comunicacao.txt"), "x", "back" });

			KRegInterfaceEthernet reg = LerRegistro(Arq("Registro.reg"));
			// Slot 5 from the sample is dropped and slot 7 is added as a 3412, following the bus
			// file.
			Assert.AreEqual(new[] { 2, 4, 7 }, Enumerable.Range(0, 16).Where(i => reg.GetInterfaceEthernet(i) != null).ToArray());
			Assert.AreEqual(IE.iePX3412, reg.GetInterfaceEthernet(7).GetIDInterface());
			KSubRegEthernetBasico bas = Sub<KSubRegEthernetBasico>(reg, 2, SR.sreBasico);
			// Slot 2 takes the IP, mask and gateway from the sample Comunicacao.txt.
			Assert.AreEqual(new[] { "192.168.0.10", "255.255.255.0", "192.168.0.1" }, new[] { bas.GetEnderecoIP(), bas.GetMascaraSubRede(), bas.GetGatewayDefault() });
			Assert.IsFalse(Sub<KSubRegParametrosGenericos>(reg, 4, SR.sreGenerico).IsProtocoloAlnetIIHabilitado());
			Assert.AreEqual("1", File.ReadAllText(Log).Trim());
		}

		[Test]
		public void FundoSemArquivoDeBarramentoGravaZero()
		{
			// A missing bus file raises a message box, so the script must close it or the run
			// would stall until the watchdog fires.
			Rodar(new[] { Arq("Registro.reg"), Arq("Nenhum.txt"), Arq("Comunicacao.txt"), "x", "BACK" },
				"MessageBoxForm", FecharMensagem);
			Assert.AreEqual(new[] { "Arquivo de Barramento não encontrado." }, Mensagens.ToArray());
			Assert.AreEqual("0", File.ReadAllText(Log).Trim());
			// sem barramento a configuracao gravada fica como estava
			KRegInterfaceEthernet reg = LerRegistro(Arq("Registro.reg"));
			// Without a bus file the saved slots stay as in the sample: 2, 4 and 5.
			Assert.AreEqual(new[] { 2, 4, 5 }, Enumerable.Range(0, 16).Where(i => reg.GetInterfaceEthernet(i) != null).ToArray());
		}

		[Test]
		public void EqualizarAplicaEnderecos()
		{
			// The file holds three lines: IP address, subnet mask and default gateway.
			File.WriteAllText(Arq("Comunicacao.txt"), "10.1.1.1\n255.255.0.0\n10.1.0.254\n");
			// The three-argument form has no bus file, so the slot layout is left alone.
			Rodar(new[] { Arq("Registro.reg"), Arq("Comunicacao.txt"), "BACK" });

			KRegInterfaceEthernet reg = LerRegistro(Arq("Registro.reg"));
			Assert.AreEqual(new[] { 2, 4, 5 }, Enumerable.Range(0, 16).Where(i => reg.GetInterfaceEthernet(i) != null).ToArray());
			KSubRegEthernetBasico bas = Sub<KSubRegEthernetBasico>(reg, 2, SR.sreBasico);
			Assert.AreEqual(new[] { "10.1.1.1", "255.255.0.0", "10.1.0.254" }, new[] { bas.GetEnderecoIP(), bas.GetMascaraSubRede(), bas.GetGatewayDefault() });
			// The 3414 in slot 4 keeps its own address; only slot 2 takes the new values.
			Assert.AreEqual("192.168.0.1", Sub<KSubRegEthernetBasico>(reg, 4, SR.sreBasico).GetEnderecoIP());
			// Alnet II is switched off in equalize mode too, not only in background mode.
			Assert.IsFalse(Sub<KSubRegParametrosGenericos>(reg, 4, SR.sreGenerico).IsProtocoloAlnetIIHabilitado());
			Assert.AreEqual("1", File.ReadAllText(Log).Trim());
		}
	}
}
