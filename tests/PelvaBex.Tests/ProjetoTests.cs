/*
 * A project folder made by hand (project XML, module files from
 * Montar's bytes, a document, a monitoring window, the tags file) opened through KProjeto; modules
 * inserted, found and removed; KSolution; project verification; cross-reference and operand
 * substitution over the project; KTradutorOper over the first project's tags.
 */
using System;
using System.IO;
using Drabevex;
using NUnit.Framework;
using PelvaBex.Compilador_Ladder;
using PelvaBex.ModuloSW;
using PelvaBex.Projeto_Kernel;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Tags;
using PelvaBex.Verificador;
using IdInstrucao = PelvaBex.Compilador_Ladder.KInstrucao.IdInstrucao;

namespace PelvaBex.Tests
{
	[TestFixture]
	public class ProjetoTests : PastaTemporaria
	{
		const string FONTE = "PROGRAM P\nVAR\n  a AT %M0010 : INT;\n  b AT %M0011 : INT;\nEND_VAR\na := b + 1;\nEND_PROGRAM\n";
		const KTipoCpu.CpuId CPU = KTipoCpu.CpuId.AL2004;

		/// <summary>
		/// Creates a Ladder module; SetNome gets only the middle part, and the project later lists
		/// LAD with kind Execucao and number 1 as E-LAD.001. The results of SetNome and SetTipoCpu
		/// are not checked.
		/// </summary>
		private static KModulo modulo(KModulo.TipoModulo tipo, string strNome, byte byNumero)
		{
			KModulo modulo = new KModuloFactory().Criar(tipo, KModulo.TipoLinguagem.Ladder);
			Assert.IsTrue(modulo.SetNumeroModulo(byNumero));
			modulo.SetNome(strNome);
			modulo.SetTipoCpu(CPU);
			return modulo;
		}

		// C module whose Modbus master channel reads its status into %M0010..%M0011.
		private static KModulo moduloC()
		{
			// The configuration module is number 0, named C-CONF.000, and its Modbus master
			// register is fetched through a ref argument.
			KModuloConfiguracao c = (KModuloConfiguracao) modulo(KModulo.TipoModulo.Configuracao, "C-CONF.000", 0);
			KRegistro reg = null;
			c.GetRegistro(KRegistro.IDRegistrosModC.idRegRegModBusMestre, ref reg);
			KRegistroModBusMestre mestre = (KRegistroModBusMestre) reg;
			// Channel 1 is created, read back, given a range of 2 from %M0010 (%M0010 and %M0011),
			// and written back through SetCanal.
			mestre.CriaCanal(1);
			KCanalModbusMestre canal = null;
			mestre.GetCanal(1, ref canal);
			Assert.IsTrue(canal.SetFaixaStatusDiag(new KFaixaDrabevex("%M0010", 2)));
			mestre.SetCanal(1, canal);
			return c;
		}

		private static KModulo moduloST(string strFonte)
		{
			KModuloST st = new KModuloST();
			// Criar sets the ST module's name; the result of SetCodigoFonteST is not asserted, so
			// a test with invalid source can still build a project.
			Assert.IsTrue(st.Criar("P-ST.002", CPU));
			st.SetCodigoFonteST(strFonte);
			return st;
		}

		private static KInstrucao instrucao(IdInstrucao id, string strOper)
		{
			// Creates an instruction by id and sets its first operand.
			KInstrucao inst = KInstrucaoFactory.CriarCInstrucao(id);
			inst.SetOperInst(0, new KDrabevex(strOper));
			return inst;
		}

		// E-LAD.001: logic 0 reads %M0010.3 and writes %M0600.0 (beyond the 512 declared M);
		// logic 1 calls P-ST.002 and the missing F-FUN.007.
		private static KModulo moduloLadder()
		{
			KModuloLadder lad = (KModuloLadder) modulo(KModulo.TipoModulo.Execucao, "LAD", 1);
			KLogica logica = new KLogica();
			lad.InsereLogica(0, logica);
			// The cross-reference later reports this contact at Lógica 0, Linha 0, Coluna 0.
			logica.InserirInstrucao(new KPosicao(0, 0), instrucao(IdInstrucao.RNA, "%M0010.3"));
			logica.InserirInstrucao(new KPosicao(0, 7), instrucao(IdInstrucao.BOB, "%M0600.0"));
			logica = new KLogica();
			lad.InsereLogica(1, logica);
			KInstrucaoCHP chp = new KInstrucaoCHP();
			// SetCHP and SetCHF take the middle name and number, so these name P-ST.002 and
			// F-FUN.007.
			chp.SetCHP("ST", 2);
			logica.InserirInstrucao(new KPosicao(0, 0), chp);
			KInstrucaoCHF chf = new KInstrucaoCHF();
			chf.SetCHF("FUN", 7);
			logica.InserirInstrucao(new KPosicao(0, 2), chf);
			return lad;
		}

		private static void gravar(string strDir, KModulo modulo)
		{
			// The file takes the module's full name, the same name the project XML lists.
			File.WriteAllBytes(Path.Combine(strDir, modulo.GetNome()), montar(modulo));
		}

		// Project folder made by hand (Salvar is refused in demo mode); returns the project file.
		private string montarProjeto(string strNome, string strIp, params KModulo[] modulos)
		{
			// The folder is the lowercased project name, so Linha goes into linha, and the tags
			// file there is named the same way.
			string strDir = Path.Combine(m_dir, strNome.ToLower());
			Directory.CreateDirectory(strDir);
			string strModulos = "";
			foreach (KModulo mod in modulos)
			{
				gravar(strDir, mod);
				strModulos += "<Modulo Nome=\"" + mod.GetNome() + "\"/>";
			}
			// The project XML lists one document and one monitoring window, so both files must
			// exist; later tests delete one of them to provoke errors.
			File.WriteAllText(Path.Combine(strDir, "Leia.txt"), "notas");
			File.WriteAllText(Path.Combine(strDir, "Motor.mon"),
				"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
				"<JanelaMonitoracao Tipo=\"DrabevexSimples\" QtdLinhas=\"1\" Canal=\"canalSerial\" No=\"3\" Subrede=\"1\">" +
				"<Informacoes Versao=\"5.00\" Beta=\"31\"/>" +
				"<LinhaMonitoracao Linha=\"0\" Drabevex=\"%M0010\" BaseNumerica=\"Decimal\"/></JanelaMonitoracao>");
			KListaTags tags = new KListaTags();
			// Only the Linha project tags %M0010 as VALVULA and every other project uses BOMBA,
			// which lets the reopen test tell whose tags are loaded.
			tags.Adicionar(tag("%M0010", strNome == "Linha" ? "VALVULA" : "BOMBA", null));
			tags.Adicionar(tag("%E0002", "SENSOR", "X1-3"));
			Assert.IsTrue(tags.Salvar(Path.Combine(strDir, strNome.ToLower() + ".tags")));
			// Qtd_Modulos is the module count and each Modulo entry matches a file written above;
			// the notes description is the project name, which GetNotas returns later.
			string strArq = Path.Combine(strDir, strNome + ".mtxe");
			File.WriteAllText(strArq, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Arquivo_Projeto>" +
				"<Informacoes Versao=\"5.00\" Beta=\"0\"/>" +
				"<Configuracoes Tipo_CPU=\"" + KTipoCpu.GetNomeCpu(CPU) + "\" Qtd_Documentos=\"1\" Qtd_Janelas_Monitoracao=\"1\" Qtd_Modulos=\"" + modulos.Length + "\"/>" +
				"<Documentos><Documento Nome=\"Leia.txt\"/></Documentos>" +
				"<Janela_Monitoracao><Janela Nome=\"Motor.mon\"/></Janela_Monitoracao>" +
				"<Modulos>" + strModulos + "</Modulos>" +
				"<Endereco_CP Tipo_Canal=\"canalEthernet\" No=\"0\" SubRede=\"0\" IP=\"" + strIp + "\"/>" +
				"<Arquivo_Notas><Notas Data=\"\" Observacoes=\"\" Executivo=\"\" Projetista=\"\" Empresa=\"\" Revisao=\"\" Descricao=\"" + strNome + "\"/></Arquivo_Notas>" +
				"</Arquivo_Projeto>");
			return strArq;
		}

		private static KTag tag(string strOper, string strTag, string strWire)
		{
			KTag tag = new KTag();
			tag.SetDrabevex(strOper);
			tag.SetTag(strTag);
			if (strWire != null)
				Assert.IsTrue(tag.SetWireInfo(strWire));
			return tag;
		}

		private KProjeto abrirLinha(string strFonteST, params KModulo[] extras)
		{
			// C, ST and Ladder modules come first in that order and extras follow from index 3;
			// the module list checked later follows this order.
			KModulo[] modulos = new KModulo[3 + extras.Length];
			modulos[0] = moduloC();
			modulos[1] = moduloST(strFonteST);
			modulos[2] = moduloLadder();
			extras.CopyTo(modulos, 3);
			KProjeto projeto = new KProjeto();
			Assert.IsTrue(projeto.Abrir(montarProjeto("Linha", "10.0.0.9", modulos)));
			return projeto;
		}

		private static void recusa(TestDelegate acao, string strChave, params object[] args)
		{
			// Expects MToolException whose message is the string-table text for the key, formatted
			// with the given arguments.
			MToolException ex = Assert.Throws<MToolException>(acao);
			Assert.AreEqual(string.Format(KStringTable.GetInstance().GetString(strChave), args), ex.Message);
		}

		[Test]
		public void CriarRecusadoEmModoDemo()
		{
			// Demo mode is asserted first; Criar then throws, writes no project file and leaves
			// nothing open.
			Assert.IsTrue(KLicencaSoftware.IsModoDemo());
			string strArq = Path.Combine(m_dir, "novo", "Novo.mtxe");
			KProjeto projeto = new KProjeto();
			recusa(delegate { projeto.Criar(strArq, CPU); }, "IDS_MODO_DEMO_NAO_SALVA");
			Assert.IsFalse(File.Exists(strArq));
			Assert.IsFalse(projeto.IsProjetoAberto());
		}

		[Test, Timeout(10000)]
		public void AbreProjetoFeitoAMaoInsereERetiraModulos()
		{
			KProjeto projeto = abrirLinha(FONTE);
			Assert.IsTrue(projeto.IsProjetoAberto());
			Assert.IsFalse(projeto.IsModificado());
			Assert.AreEqual("Linha.mtxe", projeto.GetNome());
			Assert.AreEqual(CPU, projeto.GetTipoCpu());
			// Modules come back in the order the XML lists them.
			CollectionAssert.AreEqual(new string[] { "C-CONF.000", "P-ST.002", "E-LAD.001" }, projeto.GetListaModulos());
			KModulo mod;
			Assert.IsTrue(projeto.GetModulo("P-ST.002", out mod));
			Assert.AreEqual(FONTE, ((KModuloST) mod).GetCodigoFonteST());
			// GetModulo also finds by kind and number; number 9 is absent, so it returns false.
			Assert.IsTrue(projeto.GetModulo(KModulo.TipoModulo.Execucao, 1, out mod));
			Assert.AreEqual(2, ((KModuloLadder) mod).GetQtdLogicas());
			Assert.IsTrue(projeto.GetModulo(KModulo.TipoModulo.Configuracao, 0, out mod));
			Assert.IsInstanceOf<KModuloConfiguracao>(mod);
			Assert.IsFalse(projeto.GetModulo(KModulo.TipoModulo.Execucao, 9, out mod));
			CollectionAssert.AreEqual(new string[] { "Leia.txt" }, projeto.GetListaDocumentos());
			KJanelaMonitoracao janela;
			Assert.IsTrue(projeto.GetJanelaMonitoracao("Motor.mon", out janela));
			Assert.AreEqual("%M0010", janela.ListaMonitoracao.GetDrabevex(0).ToString());
			Assert.AreEqual(KEnderecoCP.CanalComunicacao.canalEthernet, projeto.GetDadosEnderecoCP().GetTipoCanal());
			Assert.AreEqual("10.0.0.9", projeto.GetDadosEnderecoCP().GetIp());
			Assert.AreEqual("Linha", projeto.GetNotas().GetDescricao());
			Assert.AreEqual("X1-3", projeto.GetListaTags().GetTag("SENSOR").GetWireInfo());

			// A module from outside the folder is copied in and then read from the copy.
			string strFora = Path.Combine(m_dir, "fora");
			Directory.CreateDirectory(strFora);
			gravar(strFora, modulo(KModulo.TipoModulo.Execucao, "EXT", 0));
			// The source file is deleted right after inserting, so finding the module afterwards
			// shows it is read from the copy in the project folder.
			Assert.IsTrue(projeto.InserirModulo(Path.Combine(strFora, "E-EXT.000")));
			File.Delete(Path.Combine(strFora, "E-EXT.000"));
			Assert.IsTrue(projeto.GetModulo("E-EXT.000", out mod));
			Assert.AreEqual(projeto.GetPath(), mod.GetPath());
			Assert.IsTrue(projeto.IsModificado());

			// Three refusals: the same file again, E-OUT.001 with the kind and number of
			// E-LAD.001, and removing C-CONF.000; the message arguments are the path, the new
			// module name and the C module name.
			recusa(delegate { projeto.InserirModulo(Path.Combine(projeto.GetPath(), "E-LAD.001")); }, "IDS_ERRO_PROJETO_INSERIR_MODULO_IGUAL", Path.Combine(projeto.GetPath(), "E-LAD.001"));
			recusa(delegate { projeto.InserirModulo(modulo(KModulo.TipoModulo.Execucao, "OUT", 1)); }, "IDS_ERRO_PROJETO_INSERIR_MODULO_EQUIVALENTE", "E-OUT.001");
			recusa(delegate { projeto.RetirarModulo("C-CONF.000"); }, "IDS_ERRO_PROJETO_REMOVER_MODULO_C_000", "C-CONF.000");
			Assert.IsTrue(projeto.RetirarModulo("E-EXT.000"));
			Assert.IsFalse(projeto.GetModulo("E-EXT.000", out mod));

			// Open only after Fechar; the next project brings its own lists, address, notes and tags.
			string strOutro = montarProjeto("Outro", "10.0.0.20", moduloC());
			// Abrir returns false while a project is open; Fechar then clears the modified flag,
			// the CP address, the notes and the tags.
			Assert.IsFalse(projeto.Abrir(strOutro));
			Assert.IsTrue(projeto.Fechar());
			Assert.IsFalse(projeto.IsModificado());
			Assert.AreEqual("", projeto.GetDadosEnderecoCP().GetIp());
			Assert.IsNull(projeto.GetNotas().GetDescricao());
			Assert.IsNull(projeto.GetListaTags().GetTag("VALVULA"));
			// A project whose monitoring window is missing does not open and leaves nothing behind.
			string strFalho = montarProjeto("Falho", "10.0.0.30", moduloC());
			File.Delete(Path.Combine(Path.GetDirectoryName(strFalho), "Motor.mon"));
			// The failed Abrir must leave the object closed, or the next Abrir would return false
			// like the one above.
			Assert.IsFalse(projeto.Abrir(strFalho));
			Assert.IsTrue(projeto.Abrir(strOutro));
			Assert.AreEqual("Outro.mtxe", projeto.GetNome());
			CollectionAssert.AreEqual(new string[] { "C-CONF.000" }, projeto.GetListaModulos());
			Assert.AreEqual("10.0.0.20", projeto.GetDadosEnderecoCP().GetIp());
			Assert.AreEqual("Outro", projeto.GetNotas().GetDescricao());
			// VALVULA came from Linha; finding BOMBA shows that Outro's own tags file was read.
			Assert.IsNull(projeto.GetListaTags().GetTag("VALVULA"));
			Assert.AreEqual("BOMBA", projeto.GetListaTags().GetTagDrabevex("%M0010").GetTag());
		}

		[Test]
		public void SolutionGuardaVariosProjetosPeloNome()
		{
			// KSolution is one shared instance, so the finally block removes both names to keep
			// other tests unaffected.
			KSolution solution = KSolution.GetInstance();
			KProjeto beta = new KProjeto(), alfa = new KProjeto(), outroAlfa = new KProjeto();
			beta.SetNome("Beta.mtxe");
			alfa.SetNome("Alfa.mtxe");
			outroAlfa.SetNome("Alfa.mtxe");
			try
			{
				Assert.IsTrue(solution.Add(beta));
				Assert.IsTrue(solution.Add(alfa));
				// A second project with a name already present is refused.
				Assert.IsFalse(solution.Add(outroAlfa));
				// Alfa comes before Beta although Beta was added first, and an index past the end
				// gives null.
				Assert.AreSame(alfa, solution.Get(0));
				Assert.AreSame(beta, solution.Get(1));
				Assert.IsNull(solution.Get(2));
				Assert.IsTrue(solution.Remove("Alfa.mtxe"));
				// Remove by name returns false once the name is gone.
				Assert.IsFalse(solution.Remove("Alfa.mtxe"));
				Assert.AreSame(beta, solution.Get(0));
			}
			finally
			{
				solution.Remove("Alfa.mtxe");
				solution.Remove("Beta.mtxe");
			}
		}

		[Test]
		public void VerificarProjetoApontaArquivosChamadasOperandosEProfibus()
		{
			// C-PB.003 holds the AL-3406 Profibus register, while the C module's bus is empty.
			KProjeto projeto = abrirLinha("PROGRAM P\nVAR\n  a AT %M0010 : INT;\nEND_VAR\na := x + 1;\nEND_PROGRAM\n",
				modulo(KModulo.TipoModulo.Funcao, "NC", 4), modulo(KModulo.TipoModulo.ConfigurcaoEstendido, "PB", 3));
			// The document listed in the XML is deleted so verification reports it missing.
			File.Delete(Path.Combine(projeto.GetPath(), "Leia.txt"));

			// Ladder verification reads the CPU of the solution's first project, as in the program.
			KListaDeOcorrVerificacao ocorr = new KListaDeOcorrVerificacao();
			KSolution.GetInstance().Add(projeto);
			try
			{
				projeto.VerificarProjeto(ocorr);
			}
			finally
			{
				// Removed in finally so a failing verification does not leave Linha in the shared
				// solution.
				KSolution.GetInstance().Remove("Linha.mtxe");
			}
			string strTodas = "";
			// Each occurrence becomes a line of module name, colon and description, so the checks
			// below can tie a message to the module that raised it.
			for (int i = 0; i < ocorr.GetQtdOcorrencias(); i++)
				strTodas += ocorr.GetOcorrencia(i).GetModulo() + ": " + ocorr.GetOcorrencia(i).GetDescricao() + "\n";

			KStringTable st = KStringTable.GetInstance();
			StringAssert.Contains("Linha.mtxe: " + string.Format(st.GetString("IDS_ERRO_ARQUIVO_NAO_EXISTENTE_NO_PROJETO"), "Leia.txt"), strTodas);
			// F-FUN.007 is called but absent, while the call to P-ST.002 finds its module.
			StringAssert.Contains("E-LAD.001: " + string.Format(st.GetString("IDS_ERRO_CHF_MODULO_INEXISTENTE"), "F-FUN.007"), strTodas);
			StringAssert.DoesNotContain(string.Format(st.GetString("IDS_ERRO_CHF_MODULO_INEXISTENTE"), "P-ST.002"), strTodas);
			// F-NC.004 is in the project but no logic calls it, while logic 1 calls P-ST.002, so
			// that one is not reported.
			StringAssert.Contains("Linha.mtxe: " + string.Format(st.GetString("IDS_ERRO_CHF_MODULO_NAO_CHAMADO"), "F-NC.004"), strTodas);
			StringAssert.DoesNotContain(string.Format(st.GetString("IDS_ERRO_CHF_MODULO_NAO_CHAMADO"), "P-ST.002"), strTodas);
			// The message is formatted with a range of length 1 from the operand: %M0600.0 is
			// reported and %M0010.3 is not.
			StringAssert.Contains(string.Format(st.GetString("IDS_ERRO_DRABEVEX_NAO_DECLARADO"), new KFaixaDrabevex(new KDrabevex("%M0600.0"), 1)), strTodas);
			StringAssert.DoesNotContain(string.Format(st.GetString("IDS_ERRO_DRABEVEX_NAO_DECLARADO"), new KFaixaDrabevex(new KDrabevex("%M0010.3"), 1)), strTodas);
			// The undeclared x in the ST source is reported under P-ST.002.
			StringAssert.Contains("P-ST.002: ", strTodas);
			StringAssert.Contains("'x'", strTodas);
			StringAssert.Contains(string.Format(st.GetString("IDS_ERRO_PROFIBUS_BARRAMENTO_SEM_MODULO_PROFIBUS"), "AL-3406"), strTodas);
		}

		[Test]
		public void ReferenciaCruzadaEFiltrosESubstituicaoNoProjeto()
		{
			KProjeto projeto = abrirLinha(FONTE);
			KModulo st;
			Assert.IsTrue(projeto.GetModulo("P-ST.002", out st));
			// The ST module is verified, which compiles its source, before the project
			// cross-reference is built.
			st.VerificarModulo(new KListaDeOcorrVerificacao());

			KXRefLista lista = new KXRefLista();
			projeto.ReferenciaCruzada(lista);
			// Filtering on %M0010 with length 1 also matches the bit %M0010.3, giving three hits
			// in module order: the Modbus channel in C-CONF.000, the ST declaration, and the
			// Ladder contact.
			KXRefLista m10 = lista.GetListaFiltrada(new KFaixaDrabevex("%M0010", 1));
			Assert.AreEqual(3, m10.GetQtdOcorrencias());
			Assert.AreEqual("C-CONF.000", m10.GetOcorrencia(0).GetModulo());
			Assert.AreEqual(KTelasModCMToolXE.GetNomeTela(KTelasModCMToolXE.TelasModuloC.tmcModBusMestre), m10.GetOcorrencia(0).GetLocalizacao());
			Assert.AreEqual("P-ST.002", m10.GetOcorrencia(1).GetModulo());
			Assert.AreEqual("Linha 3, Coluna 3", m10.GetOcorrencia(1).GetLocalizacao());
			Assert.AreEqual(KXRefUnit.TipoAcesso.taAcessoEscrita, m10.GetOcorrencia(1).GetTipoAcesso());
			Assert.AreEqual("E-LAD.001", m10.GetOcorrencia(2).GetModulo());
			Assert.AreEqual("Lógica 0, Linha 0, Coluna 0", m10.GetOcorrencia(2).GetLocalizacao());
			// Filtering by instruction id keeps only the coil on %M0600.0.
			KXRefLista bobinas = lista.GetListaFiltrada(IdInstrucao.BOB);
			Assert.AreEqual(1, bobinas.GetQtdOcorrencias());
			Assert.AreEqual(new KDrabevex("%M0600.0"), bobinas.GetOcorrencia(0).GetFaixaDrabevex().GetDrabevexInicial());

			KOpcoesSubstituicao opcoes = new KOpcoesSubstituicao();
			// The two operands from %M0010 map onto the two from %M0020, keeping the bit, so
			// %M0010.3 becomes %M0020.3.
			Assert.IsTrue(opcoes.SetFaixaSubstituicao(new KFaixaDrabevex("%M0010", 2), new KFaixaDrabevex("%M0020", 2)));
			projeto.SubstituirDrabevex(opcoes);

			KModulo mod;
			Assert.IsTrue(projeto.GetModulo("E-LAD.001", out mod));
			Assert.IsTrue(mod.IsModificado());
			Assert.AreEqual(new KDrabevex("%M0020.3"), ((KModuloLadder) mod).GetLogica(0).GetInstrucao(0, 0).GetOperInst(0));
			Assert.IsTrue(projeto.GetModulo("C-CONF.000", out mod));
			// Both the Ladder and the C module are marked modified by the substitution.
			Assert.IsTrue(mod.IsModificado());
			lista = new KXRefLista();
			projeto.ReferenciaCruzada(lista);
			// Of the three earlier hits, one stays at %M0010 while the C and Ladder ones move to
			// %M0020, so the ST reference is not rewritten.
			Assert.AreEqual(1, lista.GetListaFiltrada(new KFaixaDrabevex("%M0010", 1)).GetQtdOcorrencias());
			KXRefLista m20 = lista.GetListaFiltrada(new KFaixaDrabevex("%M0020", 1));
			Assert.AreEqual(2, m20.GetQtdOcorrencias());
			Assert.AreEqual("C-CONF.000", m20.GetOcorrencia(0).GetModulo());
			Assert.AreEqual("E-LAD.001", m20.GetOcorrencia(1).GetModulo());
		}

		[Test]
		public void TradutorMostraOperandoTagOuFioETraduzTagDigitado()
		{
			KProjeto projeto = abrirLinha(FONTE);
			// KTradutorOper is a shared instance that looks up tags through the solution, so the
			// finally block restores its options and removes the project.
			KTradutorOper tradutor = KTradutorOper.GetInstance();
			try
			{
				Assert.IsTrue(KSolution.GetInstance().Add(projeto));
				// The default view shows the operand text.
				Assert.AreEqual(new KDrabevex("%M0010").ToString(), tradutor.GetString("%M0010"));

				tradutor.SetOpcoesVisualizacao(KTradutorOper.OpcoesVisualizacao.Tag);
				Assert.AreEqual("VALVULA", tradutor.GetString("%M0010"));
				// A bit of a tagged word shows as the operand until SetTagMaisBit is on, then as
				// tag, dot and bit.
				Assert.AreEqual(new KDrabevex("%M0010.3").ToString(), tradutor.GetString("%M0010.3"));
				Assert.AreEqual(KTradutorOper.OpcoesVisualizacao.Drabevex, tradutor.GetOpcaoVisualizacao(new KDrabevex("%M0010.3")));
				tradutor.SetTagMaisBit(true);
				Assert.AreEqual("VALVULA.3", tradutor.GetString("%M0010.3"));
				Assert.AreEqual(KTradutorOper.OpcoesVisualizacao.Tag, tradutor.GetOpcaoVisualizacao(new KDrabevex("%M0010.3")));
				// %M0011 has no tag, so its operand is shown.
				Assert.AreEqual(new KDrabevex("%M0011").ToString(), tradutor.GetString("%M0011"));

				tradutor.SetOpcoesVisualizacao(KTradutorOper.OpcoesVisualizacao.WireInfo);
				Assert.AreEqual("X1-3", tradutor.GetString("%E0002"));
				// In WireInfo view only %E0002 has wire data, %M0010 falls back to its operand,
				// and %Q9 gives null.
				Assert.AreEqual(new KDrabevex("%M0010").ToString(), tradutor.GetString("%M0010"));
				Assert.IsNull(tradutor.GetString("%Q9"));

				KDrabevex oper;
				// GetDrabevex goes the other way: a tag, a tag with a bit, or operand text give
				// the operand, while an unknown name gives false and a null out value.
				Assert.IsTrue(tradutor.GetDrabevex("VALVULA", out oper));
				Assert.AreEqual(new KDrabevex("%M0010"), oper);
				Assert.IsTrue(tradutor.GetDrabevex("VALVULA.3", out oper));
				Assert.AreEqual(new KDrabevex("%M0010.3"), oper);
				Assert.IsTrue(tradutor.GetDrabevex("%M0033", out oper));
				Assert.AreEqual(new KDrabevex("%M0033"), oper);
				Assert.IsFalse(tradutor.GetDrabevex("NADA", out oper));
				Assert.IsNull(oper);
			}
			finally
			{
				tradutor.SetOpcoesVisualizacao(KTradutorOper.OpcoesVisualizacao.Drabevex);
				tradutor.SetTagMaisBit(false);
				KSolution.GetInstance().Remove("Linha.mtxe");
			}
		}
	}
}
