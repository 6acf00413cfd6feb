/*
 * Tests for the ST module, each built through one helper that creates a module on the accepted CPU
 * and loads source text. They check that the source and the temporary-operand settings survive
 * Montar and Desmontar, and that a read password hides the source until the right one is typed.
 * They also check that verification raises QuandoVerificarModulo and fills the cross-reference,
 * that errors carry line and column, that the code bytes follow the compiled program, and that
 * Salvar is refused in demo mode.
 */
using System;
using Drabevex;
using NUnit.Framework;
using PelvaBex;
using PelvaBex.Footer;
using PelvaBex.ModuloSW;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.Tests
{
	// ST module (source, settings, compile, errors, cross-reference)
	[TestFixture]
	public class ModuloSTTests : PastaTemporaria
	{
		/// <summary>
		/// Three variables: a and b bound to %M0010 and %M0011, and a local i; the loop writes a
		/// and reads b, which the cross-reference test checks.
		/// </summary>
		const string FONTE = "PROGRAM P\nVAR\n  a AT %M0010 : INT;\n  b AT %M0011 : INT;\n  i : INT;\nEND_VAR\n" +
			"FOR i := 1 TO 10 DO\n  a := b + i;\nEND_FOR;\nEND_PROGRAM\n";

		/// <summary>
		/// Both calls are asserted, so a refused CPU or source fails the test here instead of
		/// later.
		/// </summary>
		static KModuloST criar(string strFonte)
		{
			KModuloST st = new KModuloST();
			Assert.IsTrue(st.Criar("P-TESTE.010", KTipoCpu.CpuId.AL2004));
			Assert.IsTrue(st.SetCodigoFonteST(strFonte));
			return st;
		}

		// Bytes do código: entre o cabeçalho e o início do footer.
		static byte[] codigo(KModuloST st)
		{
			byte[] pby = montar(st);
			int iFim = KRegFtStatus.PosicaoInicialFooter(pby);
			// The code runs from offset 16 up to the footer; with a footer starting at 40 the
			// array holds 24 bytes, offsets 16 to 39.
			byte[] cod = new byte[iFim - 16];
			Array.Copy(pby, 16, cod, 0, cod.Length);
			return cod;
		}

		[Test]
		public void CriaMontaEDesmontaComFonteEConfiguracoes()
		{
			Assert.IsTrue(KModuloST.IsCpuValida("AL-2004"));
			// A CPU other than the accepted one is refused both by IsCpuValida and by Criar, which
			// returns false.
			Assert.IsFalse(KModuloST.IsCpuValida(KTipoCpu.GetNomeCpu(KTipoCpu.CpuId.AL2002)));
			Assert.IsFalse(new KModuloST().Criar("P-TESTE.010", KTipoCpu.CpuId.AL2002));

			KModuloST st = criar(FONTE);
			Assert.IsTrue(st.SetOperDiagnostico(new KDrabevex("%M0100")));
			Assert.IsTrue(st.SetOperMTemporario(new KDrabevex("%M0200"), 12, true));
			Assert.IsTrue(st.SetOperITemporario(new KDrabevex("%I0300"), 8, false));
			// Binding the F range to an %M operand returns false, so after reading back
			// IsOperFHabilitado stays false.
			Assert.IsFalse(st.SetOperFTemporario(new KDrabevex("%M0400"), 8, true));
			byte[] pby = montar(st);

			KModuloST lido = new KModuloST();
			Assert.IsTrue(lido.Desmontar(ref pby));
			Assert.AreEqual(FONTE, lido.GetCodigoFonteST());
			Assert.AreEqual(new KDrabevex("%M0100"), lido.GetOperDiagnostico());
			Assert.AreEqual(new KDrabevex("%M0200"), lido.GetOperMTemporario());
			Assert.AreEqual(12, lido.GetQtdOperMTemporarios());
			Assert.IsTrue(lido.IsOperMHabilitado);
			Assert.AreEqual(new KDrabevex("%I0300"), lido.GetOperITemporario());
			Assert.IsFalse(lido.IsOperIHabilitado);
			Assert.IsFalse(lido.IsOperFHabilitado);
		}

		[Test]
		public void SenhaEscondeFonteAteSerDigitada()
		{
			KModuloST st = criar(FONTE);
			Assert.IsTrue(st.SetSenhaLeitura("abc"));
			byte[] pby = montar(st);

			KModuloST lido = new KModuloST();
			Assert.IsTrue(lido.Desmontar(ref pby));
			// Until TestarSenhaDigitada succeeds, GetCodigoFonteST returns something other than
			// the source, and a wrong password leaves it hidden.
			Assert.AreNotEqual(FONTE, lido.GetCodigoFonteST());
			Assert.IsFalse(lido.TestarSenhaDigitada("xyz"));
			Assert.IsTrue(lido.TestarSenhaDigitada("abc"));
			Assert.AreEqual(FONTE, lido.GetCodigoFonteST());
		}

		[Test]
		public void VerificaFonteValidaComReferenciaCruzadaEEvento()
		{
			KModuloST st = criar(FONTE);
			Assert.IsTrue(st.SetOperMTemporario(new KDrabevex("%M0200"), 12, true));
			int iEventos = 0;
			// The handler counts calls; the count of 1 below shows the event is raised once per
			// verification, here with an empty error array.
			st.QuandoVerificarModulo += delegate(object sender, KModuloST.QuandoVerificarEventArgs e)
			{
				iEventos++;
				Assert.AreEqual(0, e.Erros.Length);
			};
			KListaDeOcorrVerificacao ocorr = new KListaDeOcorrVerificacao();
			st.VerificarModulo(ocorr);
			Assert.AreEqual(0, ocorr.GetQtdOcorrencias());
			Assert.AreEqual(1, iEventos);

			KXRefLista xref = new KXRefLista();
			st.ReferenciaCruzada(xref);
			// a is the target of the assignment, so it is a write; b is only read.
			Assert.AreEqual(KXRefUnit.TipoAcesso.taAcessoEscrita, acesso(xref, "%M0010"));
			Assert.AreEqual(KXRefUnit.TipoAcesso.taAcessoLeitura, acesso(xref, "%M0011"));
			// A faixa temporária escolhida pelo usuário sobrevive à compilação.
			Assert.AreEqual(KXRefUnit.TipoAcesso.taAcessoEscrita, acesso(xref, "%M0200"));
			Assert.AreEqual(new KDrabevex("%M0200"), st.GetOperMTemporario());
			Assert.AreEqual(12, st.GetQtdOperMTemporarios());
			Assert.IsFalse(st.IsOperIHabilitado);
		}

		/// <summary>
		/// Returns the access type of the first occurrence whose range starts at the given operand
		/// text; an operand absent from the list fails the test, and since Assert.Fail throws, the
		/// return after it only satisfies the compiler.
		/// </summary>
		static KXRefUnit.TipoAcesso acesso(KXRefLista xref, string strOper)
		{
			for (int i = 0; i < xref.GetQtdOcorrencias(); i++)
				if (xref.GetOcorrencia(i).GetFaixaDrabevex().GetDrabevexInicial().ToString() == strOper)
					return xref.GetOcorrencia(i).GetTipoAcesso();
			Assert.Fail(strOper);
			return KXRefUnit.TipoAcesso.taAcessoIndefinido;
		}

		[Test]
		public void VariavelNaoDeclaradaDaErroComLinhaEColuna()
		{
			KModuloST st = criar("PROGRAM P\nVAR\n  a AT %M0010 : INT;\nEND_VAR\na := x + 1;\nEND_PROGRAM\n");
			KListaDeOcorrVerificacao ocorr = new KListaDeOcorrVerificacao();
			st.VerificarModulo(ocorr);
			Assert.AreEqual(1, ocorr.GetQtdErros());
			KOcorrVerificUnitST erro = (KOcorrVerificUnitST)ocorr.GetOcorrencia(0);
			Assert.AreEqual(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro, erro.GetTipo());
			StringAssert.Contains("'x'", erro.GetDescricao());
			Assert.AreEqual(5, erro.LinhaInicial);
			Assert.AreEqual(6, erro.ColunaInicial);
		}

		[Test]
		public void CodigoVemDoProgramaCompilado()
		{
			byte[] cod1 = codigo(criar(FONTE));
			Assert.Greater(cod1.Length, 0);
			// The same source gives the same bytes, and changing b + i to b - i changes them, so
			// the bytes follow the compiled program.
			CollectionAssert.AreEqual(cod1, codigo(criar(FONTE)));
			CollectionAssert.AreNotEqual(cod1, codigo(criar(FONTE.Replace("b + i", "b - i"))));
		}

		[Test]
		public void SalvarRecusadoEmModoDemo()
		{
			KModuloST st = criar(FONTE);
			MToolException ex = Assert.Throws<MToolException>(delegate { st.Salvar(); });
			Assert.AreEqual(KStringTable.GetInstance().GetString("IDS_MODO_DEMO_NAO_SALVA"), ex.Message);
		}
	}
}
