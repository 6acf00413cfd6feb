// Tags, monitoring windows, skin registry, licence, CPU catalogue.
using System;
using System.IO;
using Drabevex;
using NUnit.Framework;
using PelvaBex.ModuloSW;
using PelvaBex.Projeto_Kernel;
using PelvaBex.Tags;
using PelvaBex.Util;

namespace PelvaBex.Tests
{
	/// <summary>
	/// Base fixture: NUnit runs CriarPasta before, and ApagarPasta after, every test of a derived
	/// fixture. Each test therefore gets its own empty folder in m_dir under the temp path.
	/// </summary>
	public abstract class PastaTemporaria
	{
		protected string m_dir;

		[SetUp]
		public void CriarPasta()
		{
			// A GUID in N format, 32 hex digits with no hyphens, keeps the folders of separate
			// tests and runs from colliding.
			m_dir = Path.Combine(Path.GetTempPath(), "pbx-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_dir);
		}

		[TearDown]
		public void ApagarPasta()
		{
			// Attributes are reset first because a file left read-only, as one tags test does,
			// could make the recursive delete fail. Only files at the folder's top level are
			// reset.
			foreach (string f in Directory.GetFiles(m_dir))
				File.SetAttributes(f, FileAttributes.Normal);
			Directory.Delete(m_dir, true);
		}

		protected string Arquivo(string nome, string texto)
		{
			// Writes the text, replacing any file of that name, and returns the full path for the
			// code under test.
			string path = Path.Combine(m_dir, nome);
			File.WriteAllText(path, texto);
			return path;
		}

		// Os bytes que Montar deixa, no tamanho do modulo (o conteudo do arquivo do modulo).
		protected static byte[] montar(KModulo modulo)
		{
			// The buffer starts at the maximum module size. After Montar it is cut to the length
			// that the assembled header reports.
			byte[] pby = new byte[KModulo.TAMANHO_MAXIMO];
			Assert.IsTrue(modulo.Montar(ref pby));
			Array.Resize(ref pby, KCabecalhoModulo.GetTamanhoModulo(pby));
			return pby;
		}
	}

	[TestFixture]
	public class TagsTests : PastaTemporaria
	{
		[Test]
		public void ImportaCsvExportaESalvaXml()
		{
			// The first row uses ',' and an operand without '%'; the second uses ';' and has a
			// comma in its description. Both must import, the operand gaining its '%' and the
			// comma kept in the description.
			string csv = Arquivo("tags.csv", "M0010,VALVULA,Abre a valvula\n%I0020;MOTOR;Liga, desliga\n");
			KListaTags lista = new KListaTags();
			string strErro;
			int n;
			Assert.IsTrue(lista.ImportarExcel(csv, KListaTags.OpcoesImportacao.ApagaTudo, out strErro, out n));
			Assert.AreEqual(2, n);
			Assert.AreEqual("%M0010", lista.GetTag("VALVULA").GetDrabevex().ToString());
			Assert.AreEqual("Liga, desliga", lista.GetTagDrabevex("%I0020").GetDescricao());

			string csv2 = Path.Combine(m_dir, "saida.csv");
			// Exporting and importing again must round-trip both rows, including the description
			// that contains a comma.
			Assert.IsTrue(lista.ExportarExcel(csv2));
			KListaTags copia = new KListaTags();
			Assert.IsTrue(copia.ImportarExcel(csv2, KListaTags.OpcoesImportacao.ApagaTudo, out strErro, out n));
			Assert.AreEqual(2, n);
			Assert.AreEqual("MOTOR", copia.GetTagDrabevex("%I0020").GetTag());
			Assert.AreEqual("Liga, desliga", copia.GetTag("MOTOR").GetDescricao());

			string xml = Path.Combine(m_dir, "tags.xml");
			// The same data also round-trips through the XML format with Salvar and Ler.
			Assert.IsTrue(lista.Salvar(xml));
			KListaTags lida = new KListaTags();
			Assert.IsTrue(lida.Ler(xml));
			Assert.AreEqual("Abre a valvula", lida.GetTag("VALVULA").GetDescricao());
			Assert.AreEqual("%I0020", lida.GetTag("MOTOR").GetDrabevex().ToString());
		}

		[Test]
		public void OpcoesDeImportacao()
		{
			string csv = Arquivo("tags.csv", "M0010,VALVULA,nova\nM0011,BOMBA,agua\n");
			string strErro;
			int n;

			// Each option starts from a fresh list holding VALVULA on %M0010 with description
			// 'velha'. The CSV repeats VALVULA and adds BOMBA.
			KListaTags lista = listaComValvula();
			Assert.IsTrue(lista.ImportarExcel(csv, KListaTags.OpcoesImportacao.NaoSubstituiExistentes, out strErro, out n));
			// n counts the rows taken. With NaoSubstituiExistentes only BOMBA is taken, so VALVULA
			// keeps 'velha'.
			Assert.AreEqual(1, n);
			Assert.AreEqual("velha", lista.GetTag("VALVULA").GetDescricao());

			lista = listaComValvula();
			Assert.IsTrue(lista.ImportarExcel(csv, KListaTags.OpcoesImportacao.SubstituiExistentes, out strErro, out n));
			// With SubstituiExistentes both rows count, and VALVULA gets 'nova'.
			Assert.AreEqual(2, n);
			Assert.AreEqual("nova", lista.GetTag("VALVULA").GetDescricao());

			lista = listaComValvula();
			// ApagaTudo discards what the list held before importing; this overload has no out
			// parameters.
			lista.ImportarExcel(Arquivo("um.csv", "M0020,SENSOR,s\n"), KListaTags.OpcoesImportacao.ApagaTudo);
			Assert.IsNull(lista.GetTag("VALVULA"));
			Assert.IsNotNull(lista.GetTag("SENSOR"));
		}

		[Test]
		public void DuplicadoERecusaDeArquivo()
		{
			KListaTags lista = listaComValvula();
			string strErro;
			// A repeated name is refused even on another operand, and a repeated operand even
			// under another name, each with its own message. Only the start of the first message
			// is fixed.
			Assert.IsFalse(lista.Adicionar(novaTag("%M0012", "VALVULA"), out strErro));
			StringAssert.StartsWith("Já existe um tag com este nome.", strErro);
			Assert.IsFalse(lista.Adicionar(novaTag("%M0010", "OUTRA"), out strErro));
			Assert.AreEqual("Já existe um tag para este operando.", strErro);

			int n;
			Assert.IsFalse(lista.ImportarExcel(Path.Combine(m_dir, "nao.csv"), KListaTags.OpcoesImportacao.NaoSubstituiExistentes, out strErro, out n));
			Assert.AreEqual("O arquivo não existe.", strErro);
			// A row with only two fields is refused.
			Assert.IsFalse(lista.ImportarExcel(Arquivo("curto.csv", "M0020;SENSOR\n"), KListaTags.OpcoesImportacao.NaoSubstituiExistentes, out strErro, out n));
		}

		[Test]
		public void ListaLidaDeArquivoSomenteLeituraNaoSalva()
		{
			string xml = Path.Combine(m_dir, "tags.xml");
			Assert.IsTrue(listaComValvula().Salvar(xml));
			// The saved file is made read-only before it is read back.
			File.SetAttributes(xml, FileAttributes.ReadOnly);
			KListaTags lida = new KListaTags();
			Assert.IsTrue(lida.Ler(xml));
			string strErro;
			// A list read from a read-only file refuses Salvar even to a different path, and
			// nothing is written there.
			Assert.IsFalse(lida.Salvar(Path.Combine(m_dir, "outro.xml"), out strErro));
			Assert.AreEqual("O arquivo é somente leitura.", strErro);
			Assert.IsFalse(File.Exists(Path.Combine(m_dir, "outro.xml")));
		}

		private static KTag novaTag(string strOper, string strTag)
		{
			KTag tag = new KTag();
			tag.SetDrabevex(strOper);
			tag.SetTag(strTag);
			return tag;
		}

		/// <summary>
		/// The list holds VALVULA on %M0010 with description 'velha'; the result of Adicionar is
		/// not checked here.
		/// </summary>
		private static KListaTags listaComValvula()
		{
			KListaTags lista = new KListaTags();
			KTag tag = novaTag("%M0010", "VALVULA");
			tag.SetDescricao("velha");
			lista.Adicionar(tag);
			return lista;
		}
	}

	[TestFixture]
	public class JanelaMonitoracaoTests : PastaTemporaria
	{
		[Test]
		public void AbreJanelaDeDrabevexsSimplesComEnderecoSerial()
		{
			// QtdLinhas is 2 while the rows are numbered 0 and 4, so rows are sparse: the count is
			// 2 and the highest row is 4.
			string path = Arquivo("Motor.mon",
				"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
				"<JanelaMonitoracao Tipo=\"DrabevexSimples\" QtdLinhas=\"2\" Canal=\"canalSerial\" No=\"3\" Subrede=\"1\">" +
				"<Informacoes Versao=\"5.00\" Beta=\"31\"/>" +
				"<LinhaMonitoracao Linha=\"0\" Drabevex=\"%M0010\" BaseNumerica=\"Decimal\"/>" +
				"<LinhaMonitoracao Linha=\"4\" Drabevex=\"%I0002\" BaseNumerica=\"Binaria\"/>" +
				"</JanelaMonitoracao>");
			KJanelaMonitoracao janela = new KJanelaMonitoracao();
			Assert.IsTrue(janela.Abrir(path));
			// GetNome gives the file name without its folder, and a window just opened is not
			// marked modified.
			Assert.AreEqual("Motor.mon", janela.GetNome());
			Assert.IsFalse(janela.IsModificado());
			Assert.AreEqual(KListaMonitoracao.TipoListaMonitoracao.DrabevexSimples, janela.GetTipoMonitoracao());

			KListaMonitoracao lista = janela.ListaMonitoracao;
			Assert.AreEqual(2, lista.GetQtdLinhasMonitoracoes());
			Assert.AreEqual(4, lista.GetMaiorLinhaMonitoracao());
			Assert.AreEqual("%I0002", lista.GetDrabevex(4).ToString());
			Assert.AreEqual(KValorDrabevex.BaseNumerica.Decimal, lista.GetBaseNumerica(0));
			Assert.AreEqual(KValorDrabevex.BaseNumerica.Binaria, lista.GetBaseNumerica(4));

			// The root's Canal, No and Subrede attributes become the serial endpoint.
			KEnderecoCP endereco = janela.GetEndereco();
			Assert.AreEqual(KEnderecoCP.CanalComunicacao.canalSerial, endereco.GetTipoCanal());
			Assert.AreEqual(3, endereco.GetNo());
			Assert.AreEqual(1, endereco.GetSubrede());
		}

		[Test]
		public void AbreJanelaDeFaixaComEnderecoEthernet()
		{
			// A range of 3 starting at %M0020 covers rows 0 to 2 with %M0020 to %M0022, so row 2
			// maps to %M0022.
			string faixa = "<FaixaOper Drabevex=\"%M0020\" Tamanho=\"3\"/>";
			KJanelaMonitoracao janela = new KJanelaMonitoracao();
			Assert.IsTrue(janela.Abrir(Arquivo("Faixa.mon", janelaFaixa(faixa + "<LinhaMonitoracao Linha=\"1\" BaseNumerica=\"Binaria\"/>"))));
			KListaMonitoracao lista = janela.ListaMonitoracao;
			Assert.AreEqual(KListaMonitoracao.TipoListaMonitoracao.FaixaDrabevex, lista.GetTipoListaMonitoracao());
			Assert.AreEqual(3, lista.GetQtdLinhasMonitoracoes());
			Assert.AreEqual("%M0022", lista.GetDrabevex(2).ToString());
			Assert.AreEqual(KValorDrabevex.BaseNumerica.Binaria, lista.GetBaseNumerica(1));
			// Only row 1 sets a base in the file; row 0 sets none and reads back as Hexadecimal.
			Assert.AreEqual(KValorDrabevex.BaseNumerica.Hexadecimal, lista.GetBaseNumerica(0));
			Assert.AreEqual(KEnderecoCP.CanalComunicacao.canalEthernet, janela.GetEndereco().GetTipoCanal());
			Assert.AreEqual("10.0.0.5", janela.GetEndereco().GetIp());

			// uma linha alem do fim da faixa recusa o arquivo
			Assert.IsFalse(new KJanelaMonitoracao().Abrir(Arquivo("Ruim.mon", janelaFaixa(faixa + "<LinhaMonitoracao Linha=\"3\" BaseNumerica=\"Binaria\"/>"))));
		}

		[Test]
		public void SalvarRecusadoEmModoDemo()
		{
			// Building a window in code, adding a row and setting an Ethernet endpoint marks the
			// window modified.
			KJanelaMonitoracao janela = new KJanelaMonitoracao(KListaMonitoracao.TipoListaMonitoracao.DrabevexSimples);
			((KJanelaMonitDrabevex)janela.ListaMonitoracao).IncluiMonitoracao(0, new KDrabevex("%M0001"), KValorDrabevex.BaseNumerica.Decimal);
			KEnderecoCP endereco = new KEnderecoCP();
			endereco.SetTipoCanal(KEnderecoCP.CanalComunicacao.canalEthernet);
			endereco.SetIp("10.0.0.7");
			janela.SetEndereco(endereco);
			Assert.IsTrue(janela.IsModificado());
			Assert.AreEqual("%M0001", janela.ListaMonitoracao.GetDrabevex(0).ToString());

			string path = Path.Combine(m_dir, "Nova.mon");
			// LicencaTests shows the software in demo mode without a key. In that mode Salvar
			// throws MToolException with the demo text, and no file is created.
			MToolException ex = Assert.Throws<MToolException>(() => janela.Salvar(path));
			Assert.AreEqual(KStringTable.GetInstance().GetString("IDS_MODO_DEMO_NAO_SALVA"), ex.Message);
			Assert.IsFalse(File.Exists(path));
		}

		[Test]
		public void ProjetoGuardaCopiaDeCadaLinha()
		{
			KJanelaMonitoracao janela = new KJanelaMonitoracao(KListaMonitoracao.TipoListaMonitoracao.DrabevexSimples);
			// SetNome gives the name the project later looks the window up by.
			Assert.IsTrue(janela.SetNome("Copia.mon"));
			((KJanelaMonitDrabevex)janela.ListaMonitoracao).IncluiMonitoracao(2, new KDrabevex("%M0010"), KValorDrabevex.BaseNumerica.Decimal);
			KProjeto projeto = new KProjeto();
			Assert.IsTrue(projeto.InserirJanelaMonitoracao(janela));

			// o projeto entrega um clone: mudar uma linha dele nao muda a janela guardada
			KJanelaMonitoracao copia;
			// The copy handed out is changed in monitoring row 2 to %M0099 in Binaria. A second
			// lookup must still see %M0010 in Decimal.
			Assert.IsTrue(projeto.GetJanelaMonitoracao("Copia.mon", out copia));
			((KJanelaMonitDrabevex)copia.ListaMonitoracao).IncluiMonitoracao(2, new KDrabevex("%M0099"), KValorDrabevex.BaseNumerica.Binaria);
			Assert.IsTrue(projeto.GetJanelaMonitoracao("Copia.mon", out copia));
			Assert.AreEqual("%M0010", copia.ListaMonitoracao.GetDrabevex(2).ToString());
			Assert.AreEqual(KValorDrabevex.BaseNumerica.Decimal, copia.ListaMonitoracao.GetBaseNumerica(2));
		}

		private static string janelaFaixa(string corpo)
		{
			// Builds the root of a FaixaDrabevex window with QtdLinhas 3 and an Ethernet endpoint
			// at a fixed IP; corpo supplies the range and row elements.
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
				"<JanelaMonitoracao Tipo=\"FaixaDrabevex\" QtdLinhas=\"3\" Canal=\"canalEthernet\" IP=\"10.0.0.5\">" +
				corpo + "</JanelaMonitoracao>";
		}
	}

	[TestFixture]
	public class ArquivosSkinTests : PastaTemporaria
	{
		[Test]
		public void ListaEAchaDispositivosDasFamilias()
		{
			// GetInstance returns the registry that both skin tests use.
			KArquivosSkin skins = KArquivosSkin.GetInstance();
			CollectionAssert.AreEqual(new[] { "GR-8E8S" }, skins.GetListaDispositivos(KArquivosSkin.TipoArq.Grano));
			CollectionAssert.AreEqual(new[] { "HF-8E" }, skins.GetListaDispositivos(KArquivosSkin.TipoArq.HardFlex));
			CollectionAssert.AreEqual(new[] { "IX-8E8S" }, skins.GetListaDispositivos(KArquivosSkin.TipoArq.Ixmeria));
			CollectionAssert.AreEqual(new[] { "F-SOMA.001" }, skins.GetListaDispositivos(KArquivosSkin.TipoArq.ModuloF));

			// Devices are found by numeric ID or by name within a family. An unknown ID, or a name
			// from another family, gives null, and an unknown skin name gives false.
			Assert.AreEqual("GR-8E8S", skins.GetDispositivo(KArquivosSkin.TipoArq.Grano, (ushort)1).GetNome());
			Assert.AreEqual(2, skins.GetDispositivo(KArquivosSkin.TipoArq.ModuloF, "F-SOMA.001").GetQtdTelas());
			Assert.IsTrue(skins.IsSkinInstalado(KArquivosSkin.TipoArq.Grano, "Grano"));

			Assert.IsNull(skins.GetDispositivo(KArquivosSkin.TipoArq.Grano, (ushort)99));
			Assert.IsNull(skins.GetDispositivo(KArquivosSkin.TipoArq.HardFlex, "GR-8E8S"));
			Assert.IsFalse(skins.IsSkinInstalado(KArquivosSkin.TipoArq.Grano, "Nenhum"));
		}

		[Test]
		public void InstalarSkinCopiaParaAPastaDaFamilia()
		{
			// A GUID in the file name keeps the new skin from matching any skin already installed.
			string nome = "Teste" + Guid.NewGuid().ToString("N");
			string origem = Arquivo(nome + ".skin",
				"<?xml version=\"1.0\" encoding=\"utf-8\"?><Arquivo><IDDispositivo Nome=\"F-NOVO.002\" ID=\"2\"/>" +
				"<Dispositivo Nome=\"F-NOVO.002\" Descricao=\"x\"><Tela Titulo=\"Entrada\" QtdBytesConfig=\"8\"/></Dispositivo></Arquivo>");
			KArquivosSkin skins = KArquivosSkin.GetInstance();
			// Installing is expected to copy the file into Skin\ModuloFuncao beside the assembly,
			// which is where the finally deletes it from. Its device must be listed right after
			// installation.
			Assert.IsTrue(skins.InstalarSkin(KArquivosSkin.TipoArq.ModuloF, origem));
			try
			{
				Assert.IsTrue(skins.IsSkinInstalado(KArquivosSkin.TipoArq.ModuloF, nome));
				CollectionAssert.Contains(skins.GetListaDispositivos(KArquivosSkin.TipoArq.ModuloF), "F-NOVO.002");
			}
			finally
			{
				File.Delete(Path.Combine(Path.GetDirectoryName(typeof(KArquivosSkin).Assembly.Location), "Skin", "ModuloFuncao", nome + ".skin"));
			}
			// A source file that does not exist is refused.
			Assert.IsFalse(skins.InstalarSkin(KArquivosSkin.TipoArq.ModuloF, Path.Combine(m_dir, "nao.skin")));
		}
	}

	[TestFixture]
	public class MensagensDoBarramentoTests
	{
		[Test]
		public void RecusasDoBarramentoUsamATabelaDoKernel()
		{
			// sem octetos de entrada livres (o primeiro octeto de saida e 0)
			PelvaBex.Barramento.KRegBarramentoIxmeria ixmeria = new PelvaBex.Barramento.KRegBarramentoIxmeria();
			PelvaBex.Barramento.KModuloHWIxmeria modulo = new PelvaBex.Barramento.KModuloHWIxmeria((ushort)1);
			modulo.SetPosicaoBarramento(1);
			// Adding the module at position 1 must throw MToolException carrying IDS_ERRO_NUM_OCT.
			// Comparing against the string table keeps the check independent of the message text.
			MToolException ex = Assert.Throws<MToolException>(() => ixmeria.AdicionaModulo(modulo));
			Assert.AreEqual(KStringTable.GetInstance().GetString("IDS_ERRO_NUM_OCT"), ex.Message);

			string strMsg;
			// Removing position 0 from a new, empty register returns false with the empty-bus
			// message.
			Assert.IsFalse(new PelvaBex.Barramento.KRegBarramentoGrano().RemoverModulo(0, out strMsg));
			Assert.AreEqual(KStringTable.GetInstance().GetString("IDS_ERRO_BAR_VAZIO"), strMsg);
		}
	}

	[TestFixture]
	public class LicencaTests
	{
		[Test]
		public void SemChaveModoDemo()
		{
			// With no key set, the software runs in demo mode with exactly 16 CPU models enabled.
			Assert.IsTrue(KLicencaSoftware.IsModoDemo());
			var cpus = KLicencaSoftware.GetListaCpuHabilitada();
			Assert.AreEqual(16, cpus.Count);
			CollectionAssert.Contains(cpus, "GR310");
			CollectionAssert.Contains(cpus, "PO3345");
			CollectionAssert.DoesNotContain(cpus, "S80G");

			string strErro = "";
			// A wrong key is refused with this message and leaves demo mode on.
			Assert.IsFalse(KLicencaSoftware.SetLicenca("Empresa", "123", "CHAVE-ERRADA", ref strErro));
			Assert.AreEqual("Licença inválida.", strErro);
			Assert.IsTrue(KLicencaSoftware.IsModoDemo());
		}
	}

	[TestFixture]
	public class TipoCpuTests
	{
		[Test]
		public void NomeECodigoDeCadaModelo()
		{
			// Every model except cpuIndefinida must map from its name back to the same code; the
			// name serves as the assert message.
			foreach (KTipoCpu.CpuId cpu in Enum.GetValues(typeof(KTipoCpu.CpuId)))
			{
				if (cpu == KTipoCpu.CpuId.cpuIndefinida)
					continue;
				Assert.AreEqual(cpu, KTipoCpu.GetCodigoCpu(KTipoCpu.GetNomeCpu(cpu)), KTipoCpu.GetNomeCpu(cpu));
			}
			// A name with no matching model maps to cpuIndefinida.
			Assert.AreEqual(KTipoCpu.CpuId.cpuIndefinida, KTipoCpu.GetCodigoCpu("al-2000"));
		}

		[Test]
		public void FamiliaLimitesEInstrucoes()
		{
			Assert.AreEqual(KTipoCpu.FamiliaCpu.serieGR, KTipoCpu.GetFamiliaCpu(KTipoCpu.CpuId.GR350));
			Assert.AreEqual(KTipoCpu.FamiliaCpu.seriePO, KTipoCpu.GetFamiliaCpu(KTipoCpu.CpuId.PO3042));
			Assert.AreEqual(KTipoCpu.FamiliaCpu.serieIxmeria, KTipoCpu.GetFamiliaCpu(KTipoCpu.CpuId.S80T));
			Assert.AreEqual(KTipoCpu.FamiliaCpu.serieAL, KTipoCpu.GetFamiliaCpu(KTipoCpu.CpuId.QK2400));

			// Per-model limits: 16 I/O points for GR310 and 49152 operand bytes for PO3342.
			Assert.AreEqual(16, KTipoCpu.GetMaxPontosEntradaSaida(KTipoCpu.CpuId.GR310));
			Assert.AreEqual(49152, KTipoCpu.GetMaxBytesDrabevexs(KTipoCpu.CpuId.PO3342));

			// ECR is allowed on AL2004 but not on AL3004.
			Assert.IsFalse(KTipoCpu.IsInstrucaoPermitida(KTipoCpu.CpuId.AL3004, PelvaBex.Compilador_Ladder.KInstrucao.IdInstrucao.ECR));
			Assert.IsTrue(KTipoCpu.IsInstrucaoPermitida(KTipoCpu.CpuId.AL2004, PelvaBex.Compilador_Ladder.KInstrucao.IdInstrucao.ECR));
			Assert.IsTrue(KTipoCpu.IsInstrucaoPermitida(KTipoCpu.CpuId.PO5063, PelvaBex.Compilador_Ladder.KInstrucao.IdInstrucao.LAH));
		}

		[Test]
		public void NomeDoSistemaOperacional()
		{
			// OSFullName must begin with the Environment.OSVersion text followed by ' ['.
			StringAssert.StartsWith(Environment.OSVersion.ToString() + " [", KOSVersion.OSFullName);
		}
	}
}
