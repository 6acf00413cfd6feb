/*
 * Drives KComunicacaoCP against controllers reached by serial node or IP address and checks the
 * results. The tests cover operating modes, forcing and monitoring, forced-point lists, moving
 * modules between PC, RAM and flash, password and protection level, network statistics and error
 * texts. Controllers keep state between calls in a test, so a value forced early is read back
 * later, and the two queue tests share one address on purpose. KFilaMonitoracao is a shared
 * singleton with its own polling thread, so those tests wait on events with time limits and
 * unsubscribe in finally. Send checks go through KVerificadorEnvioModulo and compare occurrence
 * texts from KStringTable.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using Drabevex;
using NUnit.Framework;
using PelvaBex;
using PelvaBex.Comunicacao;
using PelvaBex.InterfaceSirius;
using PelvaBex.Compilador_Ladder;
using PelvaBex.ModuloSW;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Verificador;

namespace PelvaBex.Tests
{
	// Controller link through KComunicacaoCP / KFilaMonitoracao, answered by the driver
	// stand-in (stubs/sirius). Each test addresses controllers of its own (serial node, IP).
	[TestFixture]
	public class LinkTests
	{
		/// <summary>
		/// Only the node is set and the channel keeps its default; serial(1) appears as "Serial
		/// 0.1" in the TraduzErro texts.
		/// </summary>
		static KEnderecoCP serial(byte no)
		{
			KEnderecoCP e = new KEnderecoCP();
			e.SetNo(no);
			return e;
		}

		/// <summary>
		/// The channel is switched to Ethernet before the IP is set.
		/// </summary>
		static KEnderecoCP ethernet(string ip)
		{
			KEnderecoCP e = new KEnderecoCP();
			e.SetTipoCanal(KEnderecoCP.CanalComunicacao.canalEthernet);
			e.SetIp(ip);
			return e;
		}

		/// <summary>
		/// Type and number come from the name itself: "P-CALC.010" gives Procedimento and 10, as
		/// the directory test asserts. The number is cast to byte, so only names numbered up to 255
		/// keep their number.
		/// </summary>
		static KModulo modulo(string nome, KTipoCpu.CpuId cpu)
		{
			KModulo.TipoModulo tipo = KModulo.TipoModulo.Indefinido;
			int num = 0;
			KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(nome, ref tipo, ref num);
			KModulo m = new KModuloFactory().Criar(tipo, KModulo.TipoLinguagem.Assembly);
			m.SetNome(nome);
			m.SetNumeroModulo((byte)num);
			m.SetTipoCpu(cpu);
			return m;
		}

		/// <summary>
		/// Asserting COM_OK here makes every status read in the tests a link check as well.
		/// </summary>
		static KStatusCP status(KComunicacaoCP cp)
		{
			KStatusCP st = new KStatusCP();
			Assert.AreEqual(ErrCom.COM_OK, cp.LerStatusCP(st));
			return st;
		}

		/// <summary>
		/// The text is parsed for the operand's own type; a failed parse fails the test.
		/// </summary>
		static KValorDrabevex valor(string oper, string texto)
		{
			KValorDrabevex v = new KValorDrabevex(new KDrabevex(oper));
			Assert.IsTrue(v.Parse(texto));
			return v;
		}

		/// <summary>
		/// The value is read by its length: 1 byte as unsigned, 2 bytes as signed Int16, anything
		/// else as Int32 from the first four bytes, in BitConverter's machine byte order. A
		/// negative value such as -77 comes back only through the 2- or 4-byte branches.
		/// </summary>
		static long numero(byte[] pby)
		{
			return pby.Length == 1 ? pby[0] : pby.Length == 2 ? BitConverter.ToInt16(pby, 0) : BitConverter.ToInt32(pby, 0);
		}

		static long monitorar(KComunicacaoCP cp, string oper)
		{
			KValorDrabevex v = new KValorDrabevex(new KDrabevex(oper));
			Assert.AreEqual(ErrCom.COM_OK, cp.MonitorarDrabevex(new KDrabevex(oper), v));
			return numero(v.GetValor());
		}

		[Test]
		public void StatusSegueModosCicloESaidas()
		{
			// Serial and Ethernet controllers go through the same sequence and must end in
			// Programacao again.
			foreach (KEnderecoCP endereco in new KEnderecoCP[] { serial(1), ethernet("10.0.0.1") })
			{
				KComunicacaoCP cp = new KComunicacaoCP(endereco);
				KStatusCP st = status(cp);
				Assert.AreEqual(KTipoCpu.CpuId.AL2004, st.TipoCpu);
				Assert.AreEqual("2.1", st.VersaoExecutivo);
				Assert.AreEqual(KStatusCP.ModoOperacao.Programacao, st.modoOperacao);

				// sem programa E-xxx.001 o CP recusa execucao: modulo inexistente
				Assert.AreEqual(ErrCom.ERR_MOD_INEXISTENTE, cp.ColocarCPEmExecucao());
				Assert.AreEqual(ErrCom.COM_OK, cp.EnviarModuloCP(modulo("E-PRINC.001", KTipoCpu.CpuId.AL2004)));
				Assert.AreEqual(ErrCom.COM_OK, cp.ColocarCPEmExecucao());
				Assert.AreEqual(KStatusCP.ModoOperacao.Execucao, status(cp).modoOperacao);
				// In plain Execucao a single cycle is refused with ERR_EX_SEM_CICLO. Only after
				// ColocarCPEmCiclado does ExecutarCiclo run, and then the maximum cycle time must
				// be above zero.
				Assert.AreEqual(ErrCom.ERR_EX_SEM_CICLO, cp.ExecutarCiclo());
				Assert.AreEqual(ErrCom.COM_OK, cp.ColocarCPEmCiclado());
				Assert.AreEqual(ErrCom.COM_OK, cp.ExecutarCiclo());
				st = status(cp);
				Assert.AreEqual(KStatusCP.ModoOperacao.Ciclado, st.modoOperacao);
				Assert.Greater(st.TempoCicloMaximo, 0);

				Assert.AreEqual(ErrCom.COM_OK, cp.DesabilitarSaidas());
				Assert.IsTrue(status(cp).isSaidasDesabilitadas);
				Assert.AreEqual(ErrCom.COM_OK, cp.HabilitarSaidas());
				Assert.IsFalse(status(cp).isSaidasDesabilitadas);
				Assert.AreEqual(ErrCom.COM_OK, cp.ColocarCPEmProgramacao());
				Assert.AreEqual(KStatusCP.ModoOperacao.Programacao, status(cp).modoOperacao);
			}
		}

		[Test]
		public void ForcaEMonitoraOperandoSubdivisaoETabela()
		{
			KComunicacaoCP cp = new KComunicacaoCP(serial(2));
			Assert.AreEqual(ErrCom.COM_OK, cp.ForcarDrabevex(new KDrabevex("%M0010"), valor("%M0010", "1234")));
			Assert.AreEqual(ErrCom.COM_OK, cp.ForcarDrabevex(new KDrabevex("%M0011.3"), valor("%M0011.3", "1")));
			Assert.AreEqual(ErrCom.COM_OK, cp.ForcarDrabevex(new KDrabevex("%TI0002[005]"), valor("%TI0002[005]", "-77")));

			// Forcing bit 3 of %M0011 to 1 makes the whole word read 8 (2 to the 3rd power), while
			// bit 2 reads 0.
			Assert.AreEqual(1234, monitorar(cp, "%M0010"));
			Assert.AreEqual(8, monitorar(cp, "%M0011"));
			Assert.AreEqual(1, monitorar(cp, "%M0011.3"));
			Assert.AreEqual(0, monitorar(cp, "%M0011.2"));
			Assert.AreEqual(-77, monitorar(cp, "%TI0002[005]"));

			// A two-position range from %M0010 returns the values in order: index 0 is 1234 and
			// index 1 is the 8 from %M0011.
			KFaixaDrabevex faixa = new KFaixaDrabevex("%M0010", 2);
			KFaixaValoresDrabevex valores = new KFaixaValoresDrabevex(faixa);
			Assert.AreEqual(ErrCom.COM_OK, cp.MonitorarDrabevex(faixa, valores));
			Assert.AreEqual(1234, numero(valores.GetValor(0).GetValor()));
			Assert.AreEqual(8, numero(valores.GetValor(1).GetValor()));

			// operando fora da memoria do CP
			Assert.AreEqual(ErrCom.ERR_OP_INEXISTENTE, cp.MonitorarDrabevex(new KFaixaDrabevex("%M9999", 2), new KFaixaValoresDrabevex(new KFaixaDrabevex("%M9999", 2))));
		}

		/// <summary>
		/// Each point prints as "operand=value " with a trailing space, so an empty list gives "".
		/// </summary>
		static string pontos(KListaPontosForcados lista)
		{
			string s = "";
			foreach (KUmPontoForcado p in lista.GetArrayOperForcados())
				s += p.GetOper().ToString() + "=" + p.GetValorForcado() + " ";
			return s;
		}

		// octet operands print as the code shows them (%E or %S)
		static string texto(string oper)
		{
			return new KDrabevex(oper).ToString();
		}

		[Test]
		public void PontosForcadosListadosELiberados()
		{
			KComunicacaoCP cp = new KComunicacaoCP(serial(3));
			KListaPontosForcados lista = new KListaPontosForcados();
			Assert.AreEqual(ErrCom.COM_OK, cp.ForcarDrabevex(new KDrabevex("%E0010"), valor("%E0010", "90")));
			Assert.AreEqual(ErrCom.COM_OK, cp.ForcarDrabevex(new KDrabevex("%E0004.2"), valor("%E0004.2", "1")));
			// Forcing any point sets isForcamentoReles in the status; releasing all points clears
			// it.
			Assert.IsTrue(status(cp).isForcamentoReles);
			Assert.AreEqual(ErrCom.COM_OK, cp.LerPontosForcados(lista));
			// The expected order (%E0004.2 first) is not the order in which the points were
			// forced.
			Assert.AreEqual(texto("%E0004.2") + "=1 " + texto("%E0010") + "=90 ", pontos(lista));

			Assert.AreEqual(ErrCom.COM_OK, cp.LiberarPontoForcado(new KDrabevex("%E0004.2")));
			// Reading into the same list again replaces its contents: only %E0010 is left, not
			// three entries.
			Assert.AreEqual(ErrCom.COM_OK, cp.LerPontosForcados(lista));
			Assert.AreEqual(texto("%E0010") + "=90 ", pontos(lista));
			Assert.AreEqual(ErrCom.COM_OK, cp.LiberarTodosPontosForcados());
			Assert.IsFalse(status(cp).isForcamentoReles);
			Assert.AreEqual(ErrCom.COM_OK, cp.LerPontosForcados(lista));
			Assert.AreEqual("", pontos(lista));
		}

		[Test]
		public void PontosForcadosDeCPInalcancavelDevolvemOErro()
		{
			// a failed status read is the link's error, not "nothing forced"
			KComunicacaoCP cp = new KComunicacaoCP(ethernet("10.0.0.999"));
			// The last octet of this address is above 255, and the read returns ERR_INVALHANDLE
			// instead of an empty list.
			Assert.AreEqual(ErrCom.ERR_INVALHANDLE, cp.LerPontosForcados(new KListaPontosForcados()));
		}

		[Test]
		public void ModulosEnviadosListadosLidosEGuardadosEmFlash()
		{
			KComunicacaoCP cp = new KComunicacaoCP(serial(4));
			KModulo mod = modulo("P-CALC.010", KTipoCpu.CpuId.AL2004);
			// Free RAM must drop after the send and, once the module is deleted and RAM compacted,
			// return to exactly this value.
			ushort wLivre = status(cp).RAMLivreBloco1;
			Assert.AreEqual(ErrCom.COM_OK, cp.EnviarModuloCP(mod));
			Assert.Less(status(cp).RAMLivreBloco1, wLivre);

			KDiretorioModulos dir = new KDiretorioModulos();
			Assert.AreEqual(ErrCom.COM_OK, cp.LerDiretorioModulos(dir));
			Assert.AreEqual(1, dir.GetListaModulos().Count);
			KInfoModulo info = (KInfoModulo)dir.GetListaModulos()[0];
			Assert.AreEqual("P-CALC.010", info.NomeModulo);
			Assert.AreEqual(KModulo.TipoModulo.Procedimento, info.TipoModulo);
			Assert.AreEqual(10, info.NumeroModulo);
			Assert.AreEqual(KModulo.TipoLinguagem.Assembly, info.TipoLinguagem);

			KModulo lido;
			Assert.AreEqual(ErrCom.COM_OK, cp.LerModuloCP(info, out lido));
			// Both buffers have the maximum module size and are compared in full, so the bytes
			// after the module must match too.
			byte[] enviado = new byte[KModulo.TAMANHO_MAXIMO], recebido = new byte[KModulo.TAMANHO_MAXIMO];
			Assert.IsTrue(mod.Montar(ref enviado) && lido.Montar(ref recebido));
			CollectionAssert.AreEqual(enviado, recebido);

			// RAM -> flash, apaga da RAM (le-se a copia da flash), compacta, volta da flash
			Assert.AreEqual(ErrCom.COM_OK, cp.Ram2Flash("P-CALC.010"));
			Assert.AreEqual(ErrCom.COM_OK, cp.ApagarModulo("P-CALC.010"));
			// Deleting leaves RAM uncompacted. The info read still succeeds because the copy saved
			// to flash remains.
			Assert.IsFalse(status(cp).isRAMCompactada);
			Assert.AreEqual(ErrCom.COM_OK, cp.LerInformacoesModulo("P-CALC.010", new KInfoModulo()));
			Assert.AreEqual(ErrCom.COM_OK, cp.CompactarRAM());
			Assert.IsTrue(status(cp).isRAMCompactada);
			Assert.AreEqual(wLivre, status(cp).RAMLivreBloco1);
			Assert.AreEqual(ErrCom.COM_OK, cp.Flash2Ram("P-CALC.010"));
			Assert.AreEqual(ErrCom.ERR_MOD_INEXISTENTE, cp.Flash2Ram("F-NADA.020"));
		}

		[Test]
		public void ModuloQueOCPNaoTemDevolveSeuErro()
		{
			KComunicacaoCP cp = new KComunicacaoCP(ethernet("10.0.0.4"));
			KInfoModulo info = new KInfoModulo();
			Assert.AreEqual(ErrCom.ERR_MOD_INEXISTENTE, cp.LerInformacoesModulo("F-NADA.020", info));
			// Since the controller read failed, info is filled from a file path instead, so
			// LerModuloCP and ApagarModulo get a module the controller lacks.
			Assert.IsTrue(info.Desmontar("/prj/F-NADA.020"));
			KModulo mod;
			Assert.AreEqual(ErrCom.ERR_MOD_INEXISTENTE, cp.LerModuloCP(info, out mod));
			Assert.AreEqual(ErrCom.ERR_MOD_INEXISTENTE, cp.ApagarModulo("F-NADA.020"));
		}

		[Test]
		public void SenhaENivelDeProtecao()
		{
			KComunicacaoCP cp = new KComunicacaoCP(serial(5));
			// With no password set, the old password is empty; after that, a wrong old password is
			// refused.
			Assert.AreEqual(ErrCom.COM_OK, cp.TrocarSenhaCP("", "abc"));
			Assert.AreEqual(ErrCom.ERR_OP_NAO_PERMITIDA, cp.TrocarSenhaCP("x", "y"));
			Assert.AreEqual(ErrCom.ERR_OP_NAO_PERMITIDA, cp.TrocarNivelProtecaoCP(3, "xyz"));
			// "xyz" is refused but "ABC" matches the password "abc", so the check here ignores
			// case.
			Assert.AreEqual(ErrCom.COM_OK, cp.TrocarNivelProtecaoCP(3, "ABC"));
			Assert.AreEqual(KStatusCP.NivelProtecao.SomenteMonitoracao, status(cp).nivelProtecao);
			// At level 3 forcing is refused, but monitoring still works and reads 0 because
			// nothing was written.
			Assert.AreEqual(ErrCom.ERR_OP_NAO_PERMITIDA, cp.ForcarDrabevex(new KDrabevex("%M0001"), valor("%M0001", "1")));
			Assert.AreEqual(0, monitorar(cp, "%M0001"));
			Assert.AreEqual(ErrCom.COM_OK, cp.TrocarNivelProtecaoCP(0, "abc"));
			Assert.AreEqual(KStatusCP.NivelProtecao.Nenhuma, status(cp).nivelProtecao);
		}

		[Test]
		public void EstadoDaRedeAlnetIIEZeraEstatisticas()
		{
			KComunicacaoCP cp = new KComunicacaoCP(serial(6));
			// This status read gives the network counter one more error-free transmission before
			// the first state read.
			status(cp);
			KStatusRedeAlnetII rede = new KStatusRedeAlnetII();
			Assert.AreEqual(ErrCom.COM_OK, cp.LerEstadoRedeAlnetII(rede));
			// The station address reported is the serial node given to the controller, 6.
			Assert.AreEqual(6, rede.EnderecoEstacao);
			Assert.Greater(rede.TransmissaoSemErros, 1);
			Assert.AreEqual(ErrCom.COM_OK, cp.ZerarEstatisticasAlnetII());
			Assert.AreEqual(ErrCom.COM_OK, cp.LerEstadoRedeAlnetII(rede));
			// Right after zeroing, the state read itself is the one transmission counted.
			Assert.AreEqual(1, rede.TransmissaoSemErros);
		}

		[Test]
		public void TraduzErroDaTextoParaCadaCodigo()
		{
			KComunicacaoCP cp = new KComunicacaoCP(serial(1));
			// Every ErrCom value must give a text that starts with the controller prefix and has
			// something after it; the value's name goes into the failure message.
			foreach (ErrCom err in Enum.GetValues(typeof(ErrCom)))
			{
				string s = cp.TraduzErro(err);
				StringAssert.StartsWith("CP ( Serial 0.1 ): ", s);
				Assert.Greater(s.Length, "CP ( Serial 0.1 ): ".Length, err.ToString());
			}
			StringAssert.Contains("56", cp.TraduzErro(ErrCom.ERR_MOD_INV));
		}

		[Test]
		public void FilaMonitoracaoAtualizaJanelasAtePausarERetirar()
		{
			KEnderecoCP endereco = ethernet("10.0.0.7");
			KComunicacaoCP cp = new KComunicacaoCP(endereco);
			Assert.AreEqual(ErrCom.COM_OK, cp.ForcarDrabevex(new KDrabevex("%M0020"), valor("%M0020", "55")));
			Assert.AreEqual(ErrCom.COM_OK, cp.ForcarDrabevex(new KDrabevex("%E0001"), valor("%E0001", "3")));

			// The queue is a process-wide singleton, so the handler filters on the %M0020 range
			// and ignores updates for other controllers and windows. Window handles 24 and 25 keep
			// this test and the next one apart.
			KFilaMonitoracao fila = KFilaMonitoracao.GetInstance();
			IntPtr janela = new IntPtr(24);
			int iEventos = 0;
			ManualResetEvent lido = new ManualResetEvent(false);
			EventoDrabevexMonitorado ev = delegate(object o, MonitoracaoEventosArgs e)
			{
				if (e.DrabevexsMonitorados.Equals(new KFaixaDrabevex("%M0020", 2)))
				{
					// The handler runs on the queue's thread, so the count is updated atomically
					// and the wait uses an event.
					Interlocked.Increment(ref iEventos);
					lido.Set();
				}
			};
			fila.EventoAtualizarJanelas += ev;
			try
			{
				Assert.IsTrue(fila.AddDrabevex(new KFaixaDrabevex("%M0020", 2), endereco, janela));
				Assert.IsTrue(lido.WaitOne(5000));
				// Values cached by the queue are read without a new controller call and must equal
				// the forced 55.
				Assert.AreEqual(55, numero(fila.GetValorDrabevex(new KDrabevex("%M0020"), endereco).GetValor()));
				Assert.AreEqual(55, numero(fila.GetFaixaValoresDrabevex(new KFaixaDrabevex("%M0020", 2), endereco).GetValor(0).GetValor()));
				Assert.AreEqual(texto("%E0001") + "=3 ", pontos(fila.GetPontosForcados(endereco)));

				// CPs novos incluidos com a thread lendo os forcados nao a encerram
				for (int i = 0; i < 5; i++)
				{
					Assert.IsTrue(fila.AddDrabevex(new KDrabevex("%M0030"), ethernet("10.0.1." + i), janela));
					Thread.Sleep(20);
				}
				// After the new controllers were added, a fresh update for %M0020 must still
				// arrive, so the thread is still running.
				lido.Reset();
				Assert.IsTrue(lido.WaitOne(5000));

				fila.PauseMonitoracao(true);
				// The first pause lets any update in progress finish. The count must then stay the
				// same for another 200 ms.
				Thread.Sleep(100);
				int iParado = iEventos;
				Thread.Sleep(200);
				Assert.AreEqual(iParado, iEventos);
				fila.PauseMonitoracao(false);
				// Removing the window drops its requests, and the cached %M0020 goes back to
				// evNaoInicializado.
				Assert.IsTrue(fila.DelDrabevexsJanela(janela));
				Assert.AreEqual(KValorDrabevex.EstadoValor.evNaoInicializado,
					fila.GetValorDrabevex(new KDrabevex("%M0020"), endereco).GetEstadoValor());
			}
			finally
			{
				// Unsubscribing in finally keeps the singleton from calling this handler in later
				// tests, even after a failed assert.
				fila.EventoAtualizarJanelas -= ev;
			}
		}

		[Test]
		public void PontosForcadosRespondemComAFilaSuspensa()
		{
			// retirados os pedidos a thread fica suspensa, talvez no meio da leitura dos forcados.
			// O mesmo CP do teste da fila.
			KEnderecoCP endereco = ethernet("10.0.0.7");
			KFilaMonitoracao fila = KFilaMonitoracao.GetInstance();
			IntPtr janela = new IntPtr(25);
			for (int i = 0; i < 5; i++)
			{
				// Each round adds both operands and removes them again, leaving the thread with no
				// requests before GetPontosForcados is called.
				Assert.IsTrue(fila.AddDrabevex(new KDrabevex("%M0030"), endereco, janela));
				Assert.IsTrue(fila.AddDrabevex(new KDrabevex("%M0031"), endereco, janela));
				Assert.IsTrue(fila.DelDrabevex(new KDrabevex("%M0030"), endereco, janela));
				Assert.IsTrue(fila.DelDrabevex(new KDrabevex("%M0031"), endereco, janela));
				Thread pedir = new Thread(delegate() { fila.GetPontosForcados(endereco); });
				// The call runs on a background thread, so if it blocked, the Join timeout fails
				// the test and the hung thread does not keep the process alive.
				pedir.IsBackground = true;
				pedir.Start();
				Assert.IsTrue(pedir.Join(5000), "GetPontosForcados bloqueou");
			}
		}

		[Test]
		public void ConexaoEthernetOciosaEEncerrada()
		{
			KInterfaceSiriusDLL dll = KInterfaceSiriusDLL.GetInstance();
			KComunicacaoCP cp = new KComunicacaoCP(ethernet("10.0.0.9"));
			status(cp);
			// Reflection reads the private connection list and calls the private timer handler
			// directly, so no real minutes have to pass.
			ArrayList lista = (ArrayList)typeof(KInterfaceSiriusDLL).GetField("m_listaDeHOrionCanalEthernet", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dll);
			MethodInfo varrer = typeof(KInterfaceSiriusDLL).GetMethod("timerConexaoEthernet", BindingFlags.NonPublic | BindingFlags.Instance);
			// six idle sweeps (one a minute) end the connection
			for (int i = 0; i < 6; i++)
				varrer.Invoke(dll, null);
			foreach (KConexaoEthernet c in lista)
				Assert.AreNotEqual("10.0.0.9", c.GetIP());
			// After the connection is dropped, the next status read must open a new one and return
			// COM_OK.
			status(cp);
		}

		[Test]
		public void EnvioRecusaModuloDeOutraCpuOuNaoSalvo()
		{
			KComunicacaoCP cp = new KComunicacaoCP(serial(8));
			KVerificadorEnvioModulo verificador = new KVerificadorEnvioModulo();
			KListaDeOcorrVerificacao erros;
			// this build is a beta: its critical warning alone blocks every send
			Assert.IsFalse(verificador.IsPodeEnviarModulo(modulo("P-BOM.001", KTipoCpu.CpuId.AL2004), cp, out erros));
			// The good module gets exactly one occurrence, the critical warning.
			Assert.AreEqual(1, erros.GetQtdOcorrencias());
			Assert.AreEqual(KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarningCritico, erros.GetOcorrencia(0).GetTipo());

			KModulo mod = modulo("P-RUIM.002", KTipoCpu.CpuId.PO3042);
			mod.SetModificado(true);
			Assert.IsFalse(verificador.IsPodeEnviarModulo(mod, cp, out erros));
			// Three occurrences: the warning first, then the CPU mismatch at index 1 and the
			// unsaved module at index 2.
			Assert.AreEqual(3, erros.GetQtdOcorrencias());
			Assert.AreEqual(KStringTable.GetInstance().GetString("IDS_ERRO_ENVIO_MOD_CPU_DIFERENTE"), erros.GetOcorrencia(1).GetDescricao());
			Assert.AreEqual(KStringTable.GetInstance().GetString("IDS_ERRO_ENVIO_MOD_NAO_SALVO"), erros.GetOcorrencia(2).GetDescricao());

			// an unreachable CP: no status, no send
			Assert.IsFalse(verificador.IsPodeEnviarModulo(mod, new KComunicacaoCP(ethernet("10.0.0.999")), out erros));
			// With no status read, the send is refused without any occurrence.
			Assert.AreEqual(0, erros.GetQtdOcorrencias());
		}

		static int ocorrencias(KListaDeOcorrVerificacao erros, string strDescricao)
		{
			// Only exact description matches count, so other occurrences in the list, such as the
			// critical warning, do not change the result.
			int n = 0;
			for (int i = 0; i < erros.GetQtdOcorrencias(); i++)
				if (erros.GetOcorrencia(i).GetDescricao() == strDescricao)
					n++;
			return n;
		}

		[Test]
		public void EnvioApontaInstrucaoQueACpuNaoExecuta()
		{
			KModuloLadder lad = (KModuloLadder)new KModuloFactory().Criar(KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Ladder);
			lad.SetNome("E-LAD.001");
			lad.SetNumeroModulo(1);
			lad.SetTipoCpu(KTipoCpu.CpuId.AL2004);
			KLogica logica = new KLogica();
			// LAH is placed at row 0, column 0 of the only logic; the check must report it as not
			// run by this CPU.
			logica.SetInstrucao(0, 0, KInstrucaoFactory.CriarCInstrucao(KInstrucao.IdInstrucao.LAH));
			lad.AddLogica(logica);
			KListaDeOcorrVerificacao erros;
			// the ladder check reads the CPU of the solution's first project
			KProjeto prj = new KProjeto();
			prj.SetNome("LinkTests");
			// The project is added to the singleton solution and removed in finally, so later
			// tests do not see it.
			Projeto_Kernel.KSolution.GetInstance().Add(prj);
			try
			{
				Assert.IsFalse(new KVerificadorEnvioModulo().IsPodeEnviarModulo(lad, new KComunicacaoCP(serial(9)), out erros));
			}
			finally
			{
				Projeto_Kernel.KSolution.GetInstance().Remove("LinkTests");
			}
			// The message carries the instruction id, the CPU name and version "2.1", the
			// executive version the status test expects for these controllers.
			string strEsperada = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_ENVIO_MOD_INSTRUCAO_INVALIDA_VERSOACPU"),
				KInstrucao.IdInstrucao.LAH, KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.AL2004), "2.1");
			Assert.AreEqual(1, ocorrencias(erros, strEsperada));
		}

		static KModuloConfiguracao moduloC(byte byPosicoesTabela1)
		{
			// a project's C module is a standard-language (ladder) one
			KModuloConfiguracao c = (KModuloConfiguracao)new KModuloFactory().Criar(KModulo.TipoModulo.Configuracao, KModulo.TipoLinguagem.Ladder);
			c.SetNome("C-CFG.000");
			c.SetTipoCpu(KTipoCpu.CpuId.AL2004);
			// Two AL_MEM tables are declared: table 0 with 10 positions, table 1 with the count
			// given.
			KRegistroDrabevexs reg = null;
			Assert.IsTrue(c.GetDeclaracaoDrabevexs(ref reg));
			Assert.IsTrue(reg.SetQuantidadeTabelas(KDrabevex.TipoDrabevex.AL_MEM, 2));
			Assert.IsTrue(reg.SetQuantidadePosicoes(new KDrabevex("%TM0000"), 10));
			Assert.IsTrue(reg.SetQuantidadePosicoes(new KDrabevex("%TM0001"), byPosicoesTabela1));
			return c;
		}

		[Test]
		public void EnvioComparaCadaTabelaComADoModuloCDoCP()
		{
			KComunicacaoCP cp = new KComunicacaoCP(serial(10));
			// The controller gets a C module whose table 1 has 30 positions. The module checked
			// next has 20, so only that table differs, and its message must appear exactly once.
			Assert.AreEqual(ErrCom.COM_OK, cp.EnviarModuloCP(moduloC(30)));
			Assert.AreEqual(ErrCom.COM_OK, cp.EnviarModuloCP(modulo("E-PRINC.001", KTipoCpu.CpuId.AL2004)));
			Assert.AreEqual(ErrCom.COM_OK, cp.ColocarCPEmExecucao());
			KListaDeOcorrVerificacao erros;
			Assert.IsFalse(new KVerificadorEnvioModulo().IsPodeEnviarModulo(moduloC(20), cp, out erros));
			Assert.AreEqual(1, ocorrencias(erros, String.Format("A quantidade de tabelas {0} e suas posições estão diferentes do Projeto para a CPU.",
				KDrabevex.GetNomeDrabevex(KDrabevex.TipoDrabevex.AL_MEM))));
		}
	}
}
