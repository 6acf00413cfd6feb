/*
 * Ladder modules built logic by logic through KLogica and the instruction classes, assembled
 * by KModuloLadder.Montar (through the Compilador_Ladder wrappers and P-TEMP.000) and opened again
 * from a module file; instruction syntax and fit; instruction search in a module and in a project;
 * the call hierarchy of modules on disk; operand substitution.
 */
using System;
using System.IO;
using Drabevex;
using NUnit.Framework;
using PelvaBex.Compilador_Ladder;
using PelvaBex.ModuloSW;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Servicos;
using IdInstrucao = PelvaBex.Compilador_Ladder.KInstrucao.IdInstrucao;

namespace PelvaBex.Tests
{
	/// <summary>
	/// Each test builds its modules in memory; gravar writes them to files named after the module
	/// inside m_dir, which comes from PastaTemporaria, and montar supplies the bytes.
	/// </summary>
	[TestFixture]
	public class LadderTests : PastaTemporaria
	{
		/// <summary>
		/// The factory picks the class from the module type and the Ladder language, so the cast
		/// holds. Name and number are set afterwards: type Execucao, name LAD and number 1 make the
		/// full name E-LAD.001 that the search test expects.
		/// </summary>
		private static KModuloLadder novoModulo(KModulo.TipoModulo tipo, string strNome, byte byNumero)
		{
			KModuloLadder modulo = (KModuloLadder) new KModuloFactory().Criar(tipo, KModulo.TipoLinguagem.Ladder);
			modulo.SetNome(strNome);
			modulo.SetNumeroModulo(byNumero);
			return modulo;
		}

		/// <summary>
		/// Appending at index GetQtdLogicas keeps logics in creation order. The returned logic
		/// already belongs to the module, so later inserts change the module itself.
		/// </summary>
		private static KLogica novaLogica(KModuloLadder modulo)
		{
			KLogica logica = new KLogica();
			modulo.InsereLogica(modulo.GetQtdLogicas(), logica);
			return logica;
		}

		/// <summary>
		/// Operands are set by position in argument order (0, 1, 2...) and are not checked here;
		/// ConsistirInstrucao checks them later, as the syntax test shows.
		/// </summary>
		private static KInstrucao instrucao(IdInstrucao id, params string[] astrOper)
		{
			KInstrucao inst = KInstrucaoFactory.CriarCInstrucao(id);
			for (int i = 0; i < astrOper.Length; i++)
				inst.SetOperInst(i, new KDrabevex(astrOper[i]));
			return inst;
		}

		/// <summary>
		/// SetCHF("FUN", 7) gives the full name F-FUN.007, the value read back after reopening.
		/// </summary>
		private static KInstrucaoCHF chamadaFuncao(string strNome, int iNumero)
		{
			KInstrucaoCHF chf = new KInstrucaoCHF();
			chf.SetCHF(strNome, iNumero);
			return chf;
		}

		/// <summary>
		/// SetCHP("PRG", 2) gives the full name P-PRG.002.
		/// </summary>
		private static KInstrucaoCHP chamadaProcedimento(string strNome, int iNumero)
		{
			KInstrucaoCHP chp = new KInstrucaoCHP();
			chp.SetCHP(strNome, iNumero);
			return chp;
		}

		/// <summary>
		/// Local and remote ranges get the same size. The trailing 1 is the index that
		/// GetFaixaLocal(1) and GetFaixaRemoto(1) read back. If the ranges are refused, the assert
		/// fails the calling test at once.
		/// </summary>
		private static KRungDataParamEcr transferencia(string strLocal, string strRemoto, int iTamanho)
		{
			KDrabevex operRemoto = new KDrabevex();
			operRemoto.SetDrabevex(strRemoto, true);
			KRungDataParamEcr dados = new KRungDataParamEcr();
			Assert.IsTrue(dados.SetFaixasDrabevex(new KFaixaDrabevex(strLocal, iTamanho), new KFaixaDrabevex(operRemoto, iTamanho), 1));
			return dados;
		}

		// The module file is made from Montar's bytes (Salvar is refused in demo mode).
		private string gravar(KModulo modulo)
		{
			// The file is named after the module, so two modules with the same name in one test
			// would overwrite each other.
			string strArq = Path.Combine(m_dir, modulo.GetNome());
			File.WriteAllBytes(strArq, montar(modulo));
			return strArq;
		}

		/// <summary>
		/// The module returned is a new one loaded from disk, not the one passed in, so later
		/// checks see only what survived the file.
		/// </summary>
		private KModuloLadder gravarEAbrir(KModuloLadder modulo)
		{
			KModuloLadder aberto = new KModuloLadder();
			Assert.IsTrue(aberto.Abrir(gravar(modulo)));
			return aberto;
		}

		[Test]
		public void MontarEAbrirModuloMantemLogicasOperandosEDados()
		{
			// Positions are (row, column): the coil sits in column 7, the contact in column 0, the
			// CAB in row 1. The third, empty logic checks that an empty logic survives too.
			KModuloLadder modulo = novoModulo(KModulo.TipoModulo.Execucao, "LAD", 1);

			KLogica logica0 = novaLogica(modulo);
			KInstrucao contato = instrucao(IdInstrucao.RNA, "%E0000.0");
			contato.SetLigVerticalInst(0, true);
			logica0.InserirInstrucao(new KPosicao(0, 0), contato);
			logica0.InserirInstrucao(new KPosicao(0, 7), instrucao(IdInstrucao.BOB, "%S0001.2"));
			// The CAB holds three values starting at %M0010. Only indices 0 and 2 are parsed;
			// index 1 keeps its default.
			KRungDataParamCab dadosCab = new KRungDataParamCab(new KDrabevex("%M0010"), 3);
			dadosCab.ParserValor(0, "10");
			dadosCab.ParserValor(2, "-7");
			KInstrucaoCAB cab = new KInstrucaoCAB();
			cab.SetRungDataParamCab(dadosCab);
			logica0.InserirInstrucao(new KPosicao(1, 1), cab);
			KInstrucaoCHF chf = chamadaFuncao("FUN", 7);
			chf.SetQtdParamIn(2);
			chf.SetParamIn(0, new KDrabevex("%M0020"));
			chf.SetParamIn(1, new KDrabevex("%KM+00005"));
			chf.SetQtdParamOut(1);
			chf.SetParamOut(0, new KDrabevex("%M0030"));
			logica0.InserirInstrucao(new KPosicao(0, 3), chf);

			KLogica logica1 = novaLogica(modulo);
			logica1.InserirInstrucao(new KPosicao(0, 0), chamadaProcedimento("PRG", 2));
			KInstrucaoECR ecr = (KInstrucaoECR) instrucao(IdInstrucao.ECR, "%KM+00001", "%KM+00002", "%D0003");
			KRungDataParamEcr dadosEcr = transferencia("%M0040", "%TM0005[2]", 4);
			dadosEcr.SetPrioritaria(true);
			ecr.SetRungDataParamEcr(dadosEcr);
			logica1.InserirInstrucao(new KPosicao(0, 1), ecr);
			KInstrucaoECH ech = new KInstrucaoECH();
			ech.SetEnderecoIP("192.168.0.10");
			ech.SetRungDataParamEcr(transferencia("%M0050", "%M0060", 2));
			logica1.InserirInstrucao(new KPosicao(0, 3), ech);
			KInstrucaoLTR ltr = new KInstrucaoLTR();
			ltr.SetRungDataParamEcr(transferencia("%D0070", "%D0080", 1));
			logica1.InserirInstrucao(new KPosicao(2, 1), ltr);
			KInstrucaoLTH lth = new KInstrucaoLTH();
			lth.SetEnderecoIP("10.0.0.2");
			lth.SetRungDataParamEcr(transferencia("%TM0001", "%M0090", 1));
			logica1.InserirInstrucao(new KPosicao(2, 3), lth);
			novaLogica(modulo);

			KModuloLadder aberto = gravarEAbrir(modulo);

			// The checks run at three levels: logic count, the text form of each logic, and
			// reassembly. Reassembling the opened module must give exactly the same bytes as the
			// module built in memory.
			Assert.AreEqual(3, aberto.GetQtdLogicas());
			for (int i = 0; i < 3; i++)
				Assert.AreEqual(modulo.GetLogica(i).ToString(), aberto.GetLogica(i).ToString());
			CollectionAssert.AreEqual(montar(modulo), montar(aberto));

			KLogica aberta0 = aberto.GetLogica(0);
			Assert.IsTrue(aberta0.GetLigacaoVertical(0, 0));
			KInstrucaoCAB cabAberta = (KInstrucaoCAB) aberta0.GetInstrucao(1, 1);
			Assert.AreEqual("%M0010", cabAberta.GetDrabevexInicial().ToString());
			CollectionAssert.AreEqual(dadosCab.GetData(), cabAberta.GetRungDataParamCab().GetData());
			KInstrucaoCHF chfAberta = (KInstrucaoCHF) aberta0.GetInstrucao(0, 3);
			Assert.AreEqual("F-FUN.007", chfAberta.GetNomeCHFCompleto());
			Assert.AreEqual(2, chfAberta.GetQtdParamIn());
			// The expected value goes through KDrabevex.ToString, so the check does not depend on
			// how the constant literal is printed.
			Assert.AreEqual(new KDrabevex("%KM+00005").ToString(), chfAberta.GetParamIn(1).ToString());
			Assert.AreEqual("%M0030", chfAberta.GetParamOut(0).ToString());

			KLogica aberta1 = aberto.GetLogica(1);
			Assert.AreEqual("P-PRG.002", ((KInstrucaoCHP) aberta1.GetInstrucao(0, 0)).GetNomeCHPCompleto());
			KRungDataParamEcr ecrAberta = ((KInstrucaoECR) aberta1.GetInstrucao(0, 1)).GetRungDataParamEcr();
			Assert.IsTrue(ecrAberta.IsPrioritaria());
			Assert.AreEqual(dadosEcr.GetFaixaLocal(1).ToString(), ecrAberta.GetFaixaLocal(1).ToString());
			Assert.AreEqual(dadosEcr.GetFaixaRemoto(1).ToString(), ecrAberta.GetFaixaRemoto(1).ToString());
			Assert.AreEqual("192.168.0.10", ((KInstrucaoECH) aberta1.GetInstrucao(0, 3)).GetEnderecoIP());
			Assert.AreEqual("%D0080", ((KInstrucaoLTR) aberta1.GetInstrucao(2, 1)).GetRungDataParamEcr().GetFaixaRemoto(1).ToString());
			KInstrucaoLTH lthAberta = (KInstrucaoLTH) aberta1.GetInstrucao(2, 3);
			Assert.AreEqual("10.0.0.2", lthAberta.GetEnderecoIP());
			Assert.AreEqual(lth.GetRungDataParamEcr().GetFaixaLocal(1).ToString(), lthAberta.GetRungDataParamEcr().GetFaixaLocal(1).ToString());
		}

		[Test]
		public void CabDeFaixaEFaixaDeTabelaDaEcrMantemSeusDados()
		{
			KRungDataParamCab dadosCab = new KRungDataParamCab(new KDrabevex("%M0010"), 3);
			KInstrucaoCAB cab = new KInstrucaoCAB();
			cab.SetRungDataParamCab(dadosCab);
			// A CAB built from the value range must carry the same address in operand 2 as one
			// given the data through SetRungDataParamCab.
			Assert.AreEqual(cab.GetOperInst(2).GetEndereco(), new KInstrucaoCAB(dadosCab.GetFaixaValores()).GetOperInst(2).GetEndereco());

			KRungDataParamEcr dadosEcr = transferencia("%M0040", "%TM0005[2]", 4);
			string strRemoto = dadosEcr.GetFaixaRemoto(1).ToString();
			// Reading the remote range a second time must give the same text, so reading does not
			// change it.
			Assert.AreEqual(strRemoto, dadosEcr.GetFaixaRemoto(1).ToString());
		}

		[Test]
		public void SintaxeRecusaOperandoErradoEInstrucaoQueNaoCabe()
		{
			KInstrucao contato = instrucao(IdInstrucao.RNA, "%E0000.0");
			Assert.IsTrue(contato.ConsistirInstrucao());
			// A constant operand is not accepted on a contact.
			contato.SetOperInst(0, new KDrabevex("%KM+00005"));
			Assert.IsFalse(contato.ConsistirInstrucao());
			// The same ECR with %D0003 as its third operand is accepted in the round-trip test;
			// with %M0003 it is refused.
			Assert.IsFalse(instrucao(IdInstrucao.ECR, "%KM+00001", "%KM+00002", "%M0003").ConsistirInstrucao());
			// A CHF with no call set makes the check throw rather than return false.
			Assert.Throws<MToolException>(() => new KInstrucaoCHF().ConsistirInstrucao());

			KLogica logica = new KLogica();
			// MOV takes two rows: it does not fit in the last one.
			MToolException ex = Assert.Throws<MToolException>(() => logica.InserirInstrucao(new KPosicao(3, 0), instrucao(IdInstrucao.MOV, "%M0001", "%M0002")));
			// The refusal message names the instruction that did not fit.
			StringAssert.Contains(KInstrucao.ToString(IdInstrucao.MOV), ex.Message);
			// After the refusal, row 3, column 0 is still empty (SPC), so a failed insert leaves
			// the logic unchanged.
			Assert.AreEqual(IdInstrucao.SPC, logica.getRung(3, 0).GetInstId());
			// a coil only in the last column, a contact never there, no overlap
			Assert.Throws<MToolException>(() => logica.InserirInstrucao(new KPosicao(0, 0), instrucao(IdInstrucao.BOB, "%S0001.0")));
			Assert.Throws<MToolException>(() => logica.InserirInstrucao(new KPosicao(0, 7), instrucao(IdInstrucao.RNA, "%E0000.0")));
			// MOV at (0,0) also takes row 1, so a contact at (1,0) would overlap it.
			logica.InserirInstrucao(new KPosicao(0, 0), instrucao(IdInstrucao.MOV, "%M0001", "%M0002"));
			Assert.Throws<MToolException>(() => logica.InserirInstrucao(new KPosicao(1, 0), instrucao(IdInstrucao.RNA, "%E0000.0")));
		}

		[Test]
		public void BuscaInstrucaoNoModuloENoProjeto()
		{
			KModuloLadder modulo = novoModulo(KModulo.TipoModulo.Execucao, "LAD", 1);
			novaLogica(modulo).InserirInstrucao(new KPosicao(0, 0), chamadaFuncao("FUN", 7));
			KLogica logica1 = novaLogica(modulo);
			logica1.InserirInstrucao(new KPosicao(0, 0), chamadaProcedimento("PRG", 2));
			logica1.InserirInstrucao(new KPosicao(0, 2), chamadaFuncao("OUT", 9));

			KXRefLista lista = new KXRefLista();
			// BuscaInstrucao fills the list with the module's instructions; GetListaFiltrada keeps
			// the occurrences of one id.
			modulo.BuscaInstrucao(lista);
			KXRefLista chfs = lista.GetListaFiltrada(IdInstrucao.CHF);
			Assert.AreEqual(2, chfs.GetQtdOcorrencias());
			// Occurrence 1 is the second CHF, OUT in logic 1, column 2, because FUN in logic 0
			// comes first.
			KXrefUnitLadder ocorr = (KXrefUnitLadder) chfs.GetOcorrencia(1);
			Assert.AreEqual(1, ocorr.GetLogica());
			Assert.AreEqual(2, ocorr.GetColuna());
			Assert.AreEqual("E-LAD.001", ocorr.GetModulo());
			// Only the end of the note is checked: it ends with the full name of the called
			// function.
			StringAssert.EndsWith("F-OUT.009", ocorr.GetObservacao());
			Assert.AreEqual(1, lista.GetListaFiltrada(IdInstrucao.CHP).GetQtdOcorrencias());

			// KServicosLadder goes through every ladder module of a project.
			KModuloLadder funcao = novoModulo(KModulo.TipoModulo.Funcao, "OUT", 9);
			novaLogica(funcao).InserirInstrucao(new KPosicao(0, 0), chamadaProcedimento("PRG", 3));
			KProjeto projeto = new KProjeto();
			projeto.InserirModulo(modulo);
			projeto.InserirModulo(funcao);
			KXRefLista listaProjeto = new KXRefLista();
			Assert.IsTrue(new KServicosLadder().XrefInstrucao(projeto, listaProjeto));
			// The CHF count stays at 2 because the function module holds only a CHP. The CHP count
			// becomes 2: PRG.002 in LAD and PRG.003 in OUT.
			Assert.AreEqual(2, listaProjeto.GetListaFiltrada(IdInstrucao.CHF).GetQtdOcorrencias());
			KXRefLista chps = listaProjeto.GetListaFiltrada(IdInstrucao.CHP);
			Assert.AreEqual(2, chps.GetQtdOcorrencias());
			// The OUT module's CHP comes second, after the LAD module, which was inserted first.
			Assert.AreEqual("F-OUT.009", chps.GetOcorrencia(1).GetModulo());
		}

		[Test]
		public void HierarquiaMarcaModuloAusenteEChamadaCircular()
		{
			// E-MAIN.001 calls F-FA.001 and the missing F-MISS.003; F-FA.001 calls P-PB.002,
			// which calls F-FA.001 back.
			KModuloLadder principal = novoModulo(KModulo.TipoModulo.Execucao, "MAIN", 1);
			KLogica logica = novaLogica(principal);
			logica.InserirInstrucao(new KPosicao(0, 0), chamadaFuncao("FA", 1));
			logica.InserirInstrucao(new KPosicao(0, 3), chamadaFuncao("MISS", 3));
			KModuloLadder funcao = novoModulo(KModulo.TipoModulo.Funcao, "FA", 1);
			novaLogica(funcao).InserirInstrucao(new KPosicao(0, 0), chamadaProcedimento("PB", 2));
			KModuloLadder procedimento = novoModulo(KModulo.TipoModulo.Procedimento, "PB", 2);
			novaLogica(procedimento).InserirInstrucao(new KPosicao(0, 0), chamadaFuncao("FA", 1));
			// Only FA and PB are written to the folder, so MISS has no file, and the tree expects
			// it to be reported as not found.
			gravar(funcao);
			gravar(procedimento);

			KHierarquiaModulos hierarquia = new KHierarquiaModulos(null);
			// The root is the copy reopened from disk, so its module also has a file in the
			// folder.
			hierarquia.GetHierarquiaModulo(gravarEAbrir(principal));

			// Each level adds one tab. The asterisk on P-PB.002 marks the call back to F-FA.001,
			// and the tree stops there rather than repeating FA below PB.
			Assert.AreEqual("\nE-MAIN.001\n\tF-FA.001\n\t\tP-PB.002*\n\tF-MISS.003 (Módulo não encontrado)", hierarquia.ToString(0, false));
		}

		[Test]
		public void SubstituirDrabevexTrocaOperandosEMarcaModificado()
		{
			KModuloLadder modulo = novoModulo(KModulo.TipoModulo.Execucao, "LAD", 1);
			KLogica logica = novaLogica(modulo);
			logica.InserirInstrucao(new KPosicao(0, 0), instrucao(IdInstrucao.RNA, "%M0010.3"));
			logica.InserirInstrucao(new KPosicao(0, 7), instrucao(IdInstrucao.BOB, "%M0011.0"));
			KModuloLadder aberto = gravarEAbrir(modulo);
			// A module fresh from the file starts unmodified, so the later IsModificado check
			// shows that the substitution set the flag.
			Assert.IsFalse(aberto.IsModificado());

			KOpcoesSubstituicao opcoes = new KOpcoesSubstituicao();
			// The one-position range %M0010 maps to %M0020: %M0010.3 becomes %M0020.3 with its bit
			// kept, while %M0011.0 is outside the range and stays unchanged.
			Assert.IsTrue(opcoes.SetFaixaSubstituicao(new KFaixaDrabevex("%M0010", 1), new KFaixaDrabevex("%M0020", 1)));
			aberto.SubstituirDrabevex(opcoes);

			Assert.AreEqual(new KDrabevex("%M0020.3").ToString(), aberto.GetLogica(0).GetInstrucao(0, 0).GetOperInst(0).ToString());
			Assert.AreEqual(new KDrabevex("%M0011.0").ToString(), aberto.GetLogica(0).GetInstrucao(0, 7).GetOperInst(0).ToString());
			Assert.IsTrue(aberto.IsModificado());
		}
	}
}
