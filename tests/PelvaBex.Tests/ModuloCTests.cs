/*
 * Configuration module C with its registers, built through KModuloFactory for AL, PO, GR and
 * Ixmeria CPUs; operand declarations, general options, communication, Modbus channels and Ethernet
 * interfaces surviving Montar/Desmontar byte for byte; the bus register of each family with modules
 * added, operands allocated and placement rules; verification findings; GBL files of the point bus.
 */
using System;
using System.IO;
using Drabevex;
using NUnit.Framework;
using PelvaBex.Barramento;
using PelvaBex.ModuloSW;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Verificador;
using ID = PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC;

namespace PelvaBex.Tests
{
	/// <summary>
	/// Tests configuration module C. criar fixes number 0, name C-CONF.000 and a CPU, and relido
	/// packs the module, unpacks it into a fresh module and demands identical bytes on repacking.
	/// Each test edits registers or the bus taken from the module, checks which operands
	/// IsDrabevexDeclarado accepts, and repeats its checks after the round trip. The helpers
	/// inicioEntrada and inicioSaida read the start operands of relation 0 of the module at a bus
	/// position. Expected error texts are built from KStringTable, so the assertions follow the
	/// table's wording rather than fixed literals.
	/// </summary>
	[TestFixture]
	public class ModuloCTests : PastaTemporaria
	{
		/// <summary>
		/// The number and name set here are what every verification finding must report as its
		/// module, as checked in VerificarAcusaNaoDeclaradoSobreposicaoEMemoria.
		/// </summary>
		private static KModuloConfiguracao criar(KTipoCpu.CpuId cpu)
		{
			KModuloConfiguracao modulo = (KModuloConfiguracao)new KModuloFactory().Criar(KModulo.TipoModulo.Configuracao, KModulo.TipoLinguagem.Ladder);
			Assert.IsTrue(modulo.SetNumeroModulo(0));
			Assert.IsTrue(modulo.SetNome("C-CONF.000"));
			Assert.IsTrue(modulo.SetTipoCpu(cpu));
			return modulo;
		}

		// Montar, Desmontar num modulo novo e Montar de novo: os mesmos bytes.
		private static KModuloConfiguracao relido(KModuloConfiguracao modulo)
		{
			byte[] pby = montar(modulo);
			KModuloConfiguracao lido = new KModuloConfiguracao();
			Assert.IsTrue(lido.Desmontar(ref pby));
			CollectionAssert.AreEqual(pby, montar(lido));
			return lido;
		}

		private static T registro<T>(KModuloConfiguracao modulo, ID id) where T : KRegistro
		{
			KRegistro reg = null;
			Assert.IsTrue(modulo.GetRegistro(id, ref reg), id.ToString());
			return (T)reg;
		}

		/// <summary>
		/// Fails the test if the module has no bus register for its CPU.
		/// </summary>
		private static KRegistroBarramento barramento(KModuloConfiguracao modulo)
		{
			KRegistroBarramento barr;
			Assert.IsTrue(modulo.GetBarramento(out barr));
			return barr;
		}

		/// <summary>
		/// Only relation 0 of the module at iPosicao is read; both helpers throw if no module is at
		/// that position.
		/// </summary>
		private static KDrabevex inicioEntrada(KRegistroBarramento barr, int iPosicao)
		{
			return barr.GetModulo(iPosicao).GetRelacaoBarramento(0).GetFaixaOperEntrada().GetDrabevexInicial();
		}

		private static KDrabevex inicioSaida(KRegistroBarramento barr, int iPosicao)
		{
			return barr.GetModulo(iPosicao).GetRelacaoBarramento(0).GetFaixaOperSaida().GetDrabevexInicial();
		}

		[Test]
		public void ModuloCCarregaOsRegistrosEOBarramentoDaFamilia()
		{
			// Each case pairs a CPU from one family with the bus register class that family is
			// expected to get.
			object[][] casos =
			{
				new object[] { KTipoCpu.CpuId.AL2004, typeof(KRegBarramentoAL3000) },
				new object[] { KTipoCpu.CpuId.PO3242, typeof(KRegBarramentoPonto) },
				new object[] { KTipoCpu.CpuId.GR351, typeof(KRegBarramentoGrano) },
				new object[] { KTipoCpu.CpuId.S60GT, typeof(KRegBarramentoIxmeria) },
			};
			foreach (object[] caso in casos)
			{
				KModuloConfiguracao modulo = criar((KTipoCpu.CpuId)caso[0]);
				Assert.AreEqual(caso[1], barramento(modulo).GetType());
				// All six registers are asked for their CPU, and each must report the one set by
				// criar.
				foreach (ID id in new ID[] { ID.idRegDrabevexs, ID.idRegGerais, ID.idRegComunicacao, ID.idRegRegModBusMestre, ID.idRegRegModBusSlave, ID.idRegInterfaceEthernet })
					Assert.AreEqual(caso[0], registro<KRegistro>(modulo, id).GetTipoCpu());
				Assert.AreEqual(caso[0], barramento(modulo).GetTipoCpu());

				// The round trip must rebuild the same bus class and CPU from the bytes alone.
				KModuloConfiguracao lido = relido(modulo);
				Assert.AreEqual(caso[1], barramento(lido).GetType());
				Assert.AreEqual(caso[0], lido.GetTipoCpu());
			}

			// a troca de CPU troca o barramento pelo da nova familia
			KModuloConfiguracao conv = criar(KTipoCpu.CpuId.AL2004);
			// Converting the CPU replaces the bus and updates the operand declarations to the new
			// CPU.
			Assert.IsTrue(conv.ConverteTipoCpu(KTipoCpu.CpuId.PO3242));
			Assert.IsInstanceOf<KRegBarramentoPonto>(barramento(conv));
			Assert.AreEqual(KTipoCpu.CpuId.PO3242, registro<KRegistroDrabevexs>(conv, ID.idRegDrabevexs).GetTipoCpu());
		}

		[Test]
		public void RegistrosEditadosSobrevivemAMontagem()
		{
			KModuloConfiguracao modulo = criar(KTipoCpu.CpuId.AL2004);

			KRegistroDrabevexs decl = null;
			Assert.IsTrue(modulo.GetDeclaracaoDrabevexs(ref decl));
			// Declares 100 AL_INT operands, 200 retentive AL_MEM, 2 AL_INT tables, and 10
			// positions for table %TI0001; the same declarations are checked again after the round
			// trip.
			Assert.IsTrue(decl.SetQuantidadeDrabevexsDeclarados(KDrabevex.TipoDrabevex.AL_INT, 100));
			Assert.IsTrue(decl.SetQuantidadeDrabevexsRetentivos(KDrabevex.TipoDrabevex.AL_MEM, 200));
			Assert.IsTrue(decl.SetQuantidadeTabelas(KDrabevex.TipoDrabevex.AL_INT, 2));
			Assert.IsTrue(decl.SetQuantidadePosicoes(new KDrabevex("%TI0001"), 10));

			registro<KRegistroGeral>(modulo, ID.idRegGerais).SetTempoMaximoExecucao(KRegistroGeral.TempoMaximoExecucao.tme300ms);
			KRegistroComunicacao com = registro<KRegistroComunicacao>(modulo, ID.idRegComunicacao);
			Assert.IsTrue(com.SetEnderecoIP("192.168.0.10"));
			// Serial channel 2 is switched to Modbus master; only the IP address is compared after
			// reading back.
			Assert.IsTrue(com.SetProtocoloCom(2, KRegistroComunicacao.ProtocoloSerial.psModBusMestre));

			KRegistroModBusMestre mestre = registro<KRegistroModBusMestre>(modulo, ID.idRegRegModBusMestre);
			// The channel is created, fetched, given a relation and handed back with SetCanal, the
			// same get-edit-set order used for the slave channel and the Ethernet register.
			Assert.IsTrue(mestre.CriaCanal(1));
			KCanalModbusMestre canal = null;
			Assert.IsTrue(mestre.GetCanal(1, ref canal));
			KRelacaoModBusMestre rel = new KRelacaoModBusMestre();
			rel.SetFuncaoModBus(KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida);
			Assert.IsTrue(rel.SetQuantidade(4));
			Assert.IsTrue(rel.SetOperInicialDestino(new KDrabevex("%M0100")));
			Assert.IsTrue(canal.AdicionarRelacao(rel));
			Assert.IsTrue(mestre.SetCanal(1, canal));

			KRegistroModBusEscravo escravo = registro<KRegistroModBusEscravo>(modulo, ID.idRegRegModBusSlave);
			Assert.IsTrue(escravo.CriaCanal(2));
			KCanalModbusEscravo canalEscravo = null;
			Assert.IsTrue(escravo.GetCanal(2, ref canalEscravo));
			KRelacaoModBusEscravo relEscravo = new KRelacaoModBusEscravo();
			relEscravo.SetFuncao(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida);
			relEscravo.SetTamanhoFaixa(8);
			Assert.IsTrue(relEscravo.SetDrabevexInicial("%M0200"));
			Assert.IsTrue(canalEscravo.AdicionarRelacao(relEscravo));
			Assert.IsTrue(escravo.SetCanal(2, canalEscravo));

			KRegInterfaceEthernet eth = null;
			Assert.IsTrue(modulo.GetBarramentoEthernet(ref eth));
			// Creates an AL3405 interface at index 2, edits its basic sub-register and stores that
			// sub-register back into the interface before adding it; index 2 is the one read after
			// the round trip.
			KConfigInterfaceEthernet cfg = new KConfigInterfaceEthernet(KConfigInterfaceEthernet.InterfaceEthernet.ieAL3405, 2);
			KSubRegEthernetBasico basico = (KSubRegEthernetBasico)cfg.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreBasico);
			Assert.IsTrue(basico.SetEnderecoIP("10.0.0.5"));
			Assert.IsTrue(cfg.SetSubRegistro(basico));
			Assert.IsTrue(eth.AdicionaInterfaceEthernet(cfg));
			Assert.IsTrue(modulo.SetBarramentoEthernet(eth));

			Assert.IsTrue(modulo.IsDrabevexDeclarado(new KFaixaDrabevex("%I0120", 8)));
			// The declared input range ends at %I0127, so %I0120 with 8 passes and %I0128 fails.
			Assert.IsFalse(modulo.IsDrabevexDeclarado(new KFaixaDrabevex("%I0128", 1)));
			Assert.IsTrue(modulo.IsDrabevexDeclarado(new KFaixaDrabevex("%TI0001[009]", 1)));
			// Table %TI0001 has 10 positions, so index 009 is the last declared one and 010 is
			// rejected.
			Assert.IsFalse(modulo.IsDrabevexDeclarado(new KFaixaDrabevex("%TI0001[010]", 1)));
			Assert.IsFalse(modulo.IsDrabevexDeclarado(new KFaixaDrabevex("%TI0002", 1)));

			KModuloConfiguracao lido = relido(modulo);
			KRegistroDrabevexs declLido = null;
			Assert.IsTrue(lido.GetDeclaracaoDrabevexs(ref declLido));
			Assert.IsTrue(lido.IsDrabevexDeclarado(new KFaixaDrabevex("%I0120", 8)));
			Assert.IsTrue(lido.IsDrabevexDeclarado(new KFaixaDrabevex("%TI0001[009]", 1)));
			Assert.IsFalse(lido.IsDrabevexDeclarado(new KFaixaDrabevex("%TI0001[010]", 1)));
			KFaixaDrabevex fop = null;
			Assert.IsTrue(declLido.GetFaixaDrabevexsRetentivos(KDrabevex.TipoDrabevex.AL_MEM, ref fop));
			// The 200 retentive memory operands are expected to read back as the range %M0256 with
			// size 256.
			Assert.AreEqual(new KFaixaDrabevex("%M0256", 256), fop);
			Assert.AreEqual(KRegistroGeral.TempoMaximoExecucao.tme300ms, registro<KRegistroGeral>(lido, ID.idRegGerais).GetTempoMaximoExecucao());
			Assert.AreEqual("192.168.0.10", registro<KRegistroComunicacao>(lido, ID.idRegComunicacao).GetEnderecoIP());
			Assert.IsTrue(registro<KRegistroModBusMestre>(lido, ID.idRegRegModBusMestre).GetCanal(1, ref canal));
			Assert.AreEqual(1, canal.GetQtdRelacoes());
			Assert.IsTrue(canal.GetRelacao(0, ref rel));
			Assert.AreEqual(new KDrabevex("%M0100"), rel.GetFaixaDestino().GetDrabevexInicial());
			Assert.AreEqual(4, rel.GetQuantidade());
			Assert.IsTrue(registro<KRegistroModBusEscravo>(lido, ID.idRegRegModBusSlave).GetCanal(2, ref canalEscravo));
			Assert.AreEqual(1, canalEscravo.GetNumeroRelacoes());
			KRegInterfaceEthernet ethLido = null;
			Assert.IsTrue(lido.GetBarramentoEthernet(ref ethLido));
			basico = (KSubRegEthernetBasico)ethLido.GetInterfaceEthernet(2).GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreBasico);
			Assert.AreEqual("10.0.0.5", basico.GetEnderecoIP());
		}

		[Test]
		public void BarramentoALAlocaDrabevexsEAplicaRegrasDePosicao()
		{
			KModuloConfiguracao modulo = criar(KTipoCpu.CpuId.AL2004);
			KRegBarramentoAL3000 barr = (KRegBarramentoAL3000)barramento(modulo);
			// Digital outputs of the bus start at octet 16.
			Assert.IsTrue(barr.SetPrimeiroDrabevexSaidaDigital(16));
			Assert.IsTrue(barr.AdicionaModulo("AL-3130", 0));
			Assert.IsTrue(barr.AdicionaModulo("AL-3230", 1));
			Assert.IsTrue(barr.AdicionaModulo("AL-3330", 2));
			Assert.AreEqual("AL-3230", barr.GetModulo(1).GetNomeModulo());
			// The modules sit at positions 0 to 2. AL-3230 at position 1 takes outputs %S0016 and
			// %S0017, so AL-3330 at position 2 starts at %S0018, and its inputs start at %E0002.
			Assert.AreEqual(new KDrabevex("%E0002"), inicioEntrada(barr, 2));
			Assert.AreEqual(new KDrabevex("%S0016"), inicioSaida(barr, 1));
			Assert.AreEqual(new KDrabevex("%S0018"), inicioSaida(barr, 2));

			// AL-3406 is not accepted at position 8, and a second module at the occupied position
			// 0 is rejected with the position formatted into the message.
			MToolException ex = Assert.Throws<MToolException>(() => barr.AdicionaModulo("AL-3406", 8));
			Assert.AreEqual(KStringTable.GetInstance().GetString("IDS_MODULO_INVALIDO_BARRAMENTO"), ex.Message);
			ex = Assert.Throws<MToolException>(() => barr.AdicionaModulo("AL-3130", 0));
			Assert.AreEqual(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_MOD_JA_EXISTE"), 0), ex.Message);
			// Neither rejected add changed the bus, so three modules remain.
			Assert.AreEqual(3, barr.GetQtdModulos());

			// octetos do barramento estao declarados, tambem depois de ler o modulo de volta
			foreach (KModuloConfiguracao m in new KModuloConfiguracao[] { modulo, relido(modulo) })
			{
				KRegistroBarramento b = barramento(m);
				Assert.AreEqual(new KDrabevex("%S0018"), inicioSaida(b, 2));
				Assert.IsTrue(m.IsDrabevexDeclarado(new KFaixaDrabevex("%E0002", 1)));
				// %S0017 with size 2 covers octets 17 and 18, both allocated to bus outputs, while
				// %E0003 lies past the inputs taken by the modules.
				Assert.IsTrue(m.IsDrabevexDeclarado(new KFaixaDrabevex("%S0017", 2)));
				Assert.IsFalse(m.IsDrabevexDeclarado(new KFaixaDrabevex("%E0003", 1)));
			}
		}

		[Test]
		public void BarramentosGranoEIxmeriaComModulos()
		{
			KModuloConfiguracao gr = criar(KTipoCpu.CpuId.GR351);
			KRegBarramentoGrano barrGr = (KRegBarramentoGrano)barramento(gr);
			// A Grano module of type 1 at position 1 starts its inputs at %E0000 and its outputs
			// at %S0002.
			KModuloHWGrano modGr = new KModuloHWGrano(1);
			Assert.IsTrue(modGr.SetPosicaoBarramento(1));
			Assert.IsTrue(barrGr.AdicionaModulo(modGr));
			Assert.AreEqual(new KDrabevex("%E0000"), inicioEntrada(barrGr, 1));
			Assert.AreEqual(new KDrabevex("%S0002"), inicioSaida(barrGr, 1));
			KModuloHWGrano outro = new KModuloHWGrano(1);
			outro.SetPosicaoBarramento(2);
			// A second module is rejected with the limit 2 formatted into the message, and after
			// the round trip the module at position 1 must still be named GR-8E8S.
			MToolException ex = Assert.Throws<MToolException>(() => barrGr.AdicionaModulo(outro));
			Assert.AreEqual(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_NUM_MAX_MOD_BAR"), 2), ex.Message);
			Assert.AreEqual("GR-8E8S", barramento(relido(gr)).GetModulo(1).GetNomeModulo());

			KModuloConfiguracao ix = criar(KTipoCpu.CpuId.S60GT);
			KRegBarramentoIxmeria barrIx = (KRegBarramentoIxmeria)barramento(ix);
			// The first digital output is octet 4, so the Ixmeria module at position 0 starts its
			// outputs at %S0004, before and after reading back.
			Assert.IsTrue(barrIx.SetPrimeiroDrabevexSaidaDigital(4));
			KModuloHWIxmeria modIx = new KModuloHWIxmeria(1);
			Assert.IsTrue(barrIx.AdicionaModulo(modIx));
			Assert.AreEqual(new KDrabevex("%S0004"), inicioSaida(barrIx, 0));
			KRegistroBarramento barrLido = barramento(relido(ix));
			Assert.AreEqual("IX-8E8S", barrLido.GetModulo(0).GetNomeModulo());
			Assert.AreEqual(new KDrabevex("%S0004"), inicioSaida(barrLido, 0));
		}

		[Test]
		public void VerificarAcusaNaoDeclaradoSobreposicaoEMemoria()
		{
			KModuloConfiguracao modulo = criar(KTipoCpu.CpuId.PO3242);
			KRegistroDrabevexs decl = null;
			modulo.GetDeclaracaoDrabevexs(ref decl);
			// 1024 memory operands are declared, covering %M0000 to %M1023.
			Assert.IsTrue(decl.SetQuantidadeDrabevexsDeclarados(KDrabevex.TipoDrabevex.AL_MEM, 1024));
			KRegistroModBusMestre mestre = registro<KRegistroModBusMestre>(modulo, ID.idRegRegModBusMestre);
			mestre.CriaCanal(1);
			KCanalModbusMestre canal = null;
			mestre.GetCanal(1, ref canal);
			// o diagnostico da CPU no barramento Ponto comeca em %M0800
			foreach (string strOper in new string[] { "%M0800", "%M1100" })
			{
				KRelacaoModBusMestre rel = new KRelacaoModBusMestre();
				rel.SetFuncaoModBus(KRelacaoModBusMestre.FuncaoModBus.fmbLeNWordSaida);
				rel.SetQuantidade(2);
				Assert.IsTrue(rel.SetOperInicialDestino(new KDrabevex(strOper)));
				canal.AdicionarRelacao(rel);
			}
			mestre.SetCanal(1, canal);

			KListaDeOcorrVerificacao ocorr = new KListaDeOcorrVerificacao();
			modulo.VerificarModulo(ocorr);
			string strNaoDeclarado = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_DRABEVEX_NAO_DECLARADO"), new KFaixaDrabevex("%M1100", 2).ToString());
			string strSobrepoe = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXAS_DRABEVEXS_CPU");
			// The template is cut at its first placeholder, so any description starting with that
			// fixed text and naming the CPU diagnostic counts as the overlap.
			strSobrepoe = strSobrepoe.Substring(0, strSobrepoe.IndexOf("{"));
			bool isNaoDeclarado = false, isSobrepoe = false;
			for (int i = 0; i < ocorr.GetQtdOcorrencias(); i++)
			{
				string str = ocorr.GetOcorrencia(i).GetDescricao();
				isNaoDeclarado |= str.EndsWith(strNaoDeclarado);
				isSobrepoe |= str.StartsWith(strSobrepoe) && str.Contains("Diagnóstico da CPU");
				// Every finding, whatever its kind, must carry the module name set by criar.
				Assert.AreEqual("C-CONF.000", ocorr.GetOcorrencia(i).GetModulo());
			}
			Assert.IsTrue(isNaoDeclarado, "nao declarado");
			Assert.IsTrue(isSobrepoe, "sobreposicao");

			// memoria alem do limite da CPU
			Assert.IsTrue(decl.SetQuantidadeDrabevexsDeclarados(KDrabevex.TipoDrabevex.AL_INT, KTipoCpu.GetMaxBytesDrabevexs(KTipoCpu.CpuId.PO3242)));
			ocorr = new KListaDeOcorrVerificacao();
			modulo.VerificarModulo(ocorr);
			string strMemoria = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_MEMORIA_DRABEVEXS_EXCEDIDA"), "PO3242");
			bool isMemoria = false;
			for (int i = 0; i < ocorr.GetQtdOcorrencias(); i++)
				isMemoria |= ocorr.GetOcorrencia(i).GetDescricao() == strMemoria;
			Assert.IsTrue(isMemoria, "memoria");

			// seis relações de uma só função num canal escravo
			KRegistroModBusEscravo escravo = registro<KRegistroModBusEscravo>(modulo, ID.idRegRegModBusSlave);
			Assert.IsTrue(escravo.CriaCanal(2));
			KCanalModbusEscravo canalEscravo = null;
			Assert.IsTrue(escravo.GetCanal(2, ref canalEscravo));
			// Adds six single-word output relations, %M0000 to %M0005, all with the same function
			// on slave channel 2; verification must report the maximum-relations error.
			for (int i = 0; i < 6; i++)
			{
				KRelacaoModBusEscravo rel = new KRelacaoModBusEscravo();
				rel.SetFuncao(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida);
				rel.SetTamanhoFaixa(1);
				Assert.IsTrue(rel.SetDrabevexInicial("%M000" + i));
				Assert.IsTrue(canalEscravo.AdicionarRelacao(rel));
			}
			Assert.IsTrue(escravo.SetCanal(2, canalEscravo));
			ocorr = new KListaDeOcorrVerificacao();
			modulo.VerificarModulo(ocorr);
			bool isMaximo = false;
			for (int i = 0; i < ocorr.GetQtdOcorrencias(); i++)
				isMaximo |= ocorr.GetOcorrencia(i).GetDescricao() == KStringTable.GetInstance().GetString("IDS_ERRO_MAX_RELACOES_MODBUS_ESCRAVO");
			Assert.IsTrue(isMaximo, "relacoes");
		}

		[Test]
		public void BarramentoPontoLeEGravaArquivosGbl()
		{
			string strGbl = Path.Combine(m_dir, "Barra.gbl");
			// The section holds the error count, the CPU at PO_Modulo0 and three modules at
			// positions 2 to 4.
			File.WriteAllLines(strGbl, new string[] { "[Desenho]", "NumErrosBarramento=0", "PO_Modulo0=PO3242",
				"PO_Modulo2=PO1112", "PO_Modulo3=PO2112", "PO_Modulo4=PO1212" });
			KModuloConfiguracao modulo = criar(KTipoCpu.CpuId.PO3242);
			KRegBarramentoPonto barr = (KRegBarramentoPonto)barramento(modulo);
			string strErro;
			Assert.IsTrue(barr.LerArquivoGbl(strGbl, out strErro), strErro);
			// The CPU entry is not loaded as a module, so three modules remain.
			Assert.AreEqual(3, barr.GetQtdModulos());
			// The first module's inputs start at %E0000 with size 2, the second's outputs start at
			// %S0050, and the third's inputs start at %M0200.
			Assert.AreEqual(new KDrabevex("%E0000"), inicioEntrada(barr, 0));
			Assert.AreEqual(2, barr.GetModulo(0).GetRelacaoBarramento(0).GetFaixaOperEntrada().GetTamanho());
			Assert.AreEqual(new KDrabevex("%S0050"), inicioSaida(barr, 1));
			Assert.AreEqual(new KDrabevex("%E0000"), inicioEntrada(barr, 1));
			Assert.AreEqual(new KDrabevex("%M0200"), inicioEntrada(barr, 2));
			// Bus outputs loaded from the file count as declared operands.
			Assert.IsTrue(modulo.IsDrabevexDeclarado(new KFaixaDrabevex("%S0051", 1)));
			// Only the byte-identical round trip is checked here; the returned module is not used.
			relido(modulo);

			// grava os modulos num outro arquivo GBL do ProPonto e le de volta
			string strGbl2 = Path.Combine(m_dir, "Outro.gbl");
			// The second file already names the CPU, and EscreveArquivoGbl writes the modules into
			// it; a fresh PO3242 bus must then read back the same names in the same order.
			File.WriteAllLines(strGbl2, new string[] { "[Desenho]", "NumErrosBarramento=0", "PO_Modulo0=PO3242" });
			Assert.IsTrue(barr.EscreveArquivoGbl(strGbl2, out strErro));
			KRegBarramentoPonto barr2 = (KRegBarramentoPonto)barramento(criar(KTipoCpu.CpuId.PO3242));
			Assert.IsTrue(barr2.LerArquivoGbl(strGbl2, out strErro), strErro);
			Assert.AreEqual(3, barr2.GetQtdModulos());
			for (int i = 0; i < 3; i++)
				Assert.AreEqual(barr.GetModulo(i).GetNomeModulo(), barr2.GetModulo(i).GetNomeModulo());

			// outra CPU no arquivo e arquivo inexistente
			Assert.IsFalse(((KRegBarramentoPonto)barramento(criar(KTipoCpu.CpuId.PO3342))).LerArquivoGbl(strGbl, out strErro));
			// Reading a file that does not exist also fails and leaves the three modules already
			// loaded in place.
			Assert.IsFalse(barr2.LerArquivoGbl(Path.Combine(m_dir, "Nada.gbl"), out strErro));
			Assert.AreEqual(3, barr2.GetQtdModulos());
		}
	}
}
