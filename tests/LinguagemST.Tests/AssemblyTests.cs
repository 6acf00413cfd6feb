/*
 * Compiles small sources through the Fontes helpers into 80251 assembly text and checks that text
 * with substring and regex assertions. It covers a plain program, a function module that is also
 * saved to a file, and a source with one error. Every case also passes through
 * verificarSimbolosDefinidos, which asserts that a fixed set of symbols is defined inside the
 * generated text itself.
 */
using System.IO;
using System.Text.RegularExpressions;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using NUnit.Framework;

namespace LinguagemST.Tests
{
	// Texto assembly 80251 de um programa e de um módulo função
	[TestFixture]
	public class AssemblyTests
	{
		// Todo símbolo citado pelo código gerado é rótulo ou EQU do próprio texto
		private static void verificarSimbolosDefinidos(string strAsm)
		{
			// Each symbol must open a line and be followed either by ':' (a label) or by blanks
			// and EQU. The symbol is also the assert message, so a failure names the missing one.
			foreach (string strSimbolo in new string[] { "PTR_DIR", "ENDER_MOD_CHAMADO", "ENDERECO_RETORNO", "NUM_CHAMADAS", "PARAM_CHF" })
				Assert.IsTrue(Regex.IsMatch(strAsm, "^" + strSimbolo + @"(:|\s+EQU)", RegexOptions.Multiline), strSimbolo);
		}

		[Test]
		public void GeraAssemblyDoPrograma()
		{
			string strAsm = Fontes.Asm(Fontes.Modulo);
			verificarSimbolosDefinidos(strAsm);
			StringAssert.StartsWith("NAME F_ESQUELETO", strAsm);
			StringAssert.Contains("UCP                         EQU         024H", strAsm);
			// Multiline lets each ^ anchor at any line start, and Singleline lets .* cross lines,
			// so this one match checks that these labels appear in this order.
			Assert.IsTrue(Regex.IsMatch(strAsm, @"^PRINCIPAL:.*^DOBRO:.*^ERRO_CHAMADA_EXCEDENTE:.*^IMPRIMIR_DIAG:.*^ENDERECO_RETORNO:", RegexOptions.Multiline | RegexOptions.Singleline));
			StringAssert.Contains("ADD     WR26,#(DOBRO - PTR_DIR + 16)", strAsm);
			StringAssert.Contains("Sinal de entrada da instrucao CHP", strAsm);
			// The function module test expects this operand, while the plain program must not
			// contain it anywhere.
			StringAssert.DoesNotContain("PARAM_CHF + 1", strAsm);
			StringAssert.EndsWith("END                                                           \r\n\r\n", strAsm);
		}

		[Test]
		public void GeraAssemblyDoModuloFuncaoESalva()
		{
			Erro[] erros;
			CodigoIntermediarioASM asm = Fontes.Asm(Fontes.ModuloFuncao, true, out erros);
			Assert.AreEqual(0, erros.Length);
			string strAsm = asm.GerarFonteAsm();
			verificarSimbolosDefinidos(strAsm);
			StringAssert.Contains("MOV     R11,PARAM_CHF + 1", strAsm);
			StringAssert.Contains("Sinais de entrada da instrucao CHF", strAsm);
			StringAssert.Contains("ERRO_NUM_PARAM_SAIDA_INCORRETO:", strAsm);

			string strArquivo = Path.GetTempFileName();
			try
			{
				asm.SalvarASM(strArquivo);
				// SalvarASM is expected to write exactly the generated text plus one
				// Environment.NewLine at the end.
				Assert.AreEqual(strAsm + System.Environment.NewLine, File.ReadAllText(strArquivo));
			}
			finally { File.Delete(strArquivo); }
		}

		[Test]
		public void DepoisDeErroGeraOCorpoDeErro()
		{
			Erro[] erros;
			string strAsm = Fontes.Asm(Fontes.Programa("\tx : INT;", "\tx := y;"), false, out erros).GerarFonteAsm();
			Assert.AreEqual(1, erros.Length);
			verificarSimbolosDefinidos(strAsm);
			StringAssert.Contains("ERRO_MODULO_SALVO_COM_ERROS:", strAsm);
			// The second argument is false, so the erroneous source is compiled as a plain
			// program.
			StringAssert.Contains("MOV     00:08003H,R11", strAsm);	// OUTPUT1 zerada
			StringAssert.DoesNotContain("TESTE_E018_OK", strAsm);
			// With the error, the program's own label P is not emitted at the start of any line.
			Assert.IsFalse(Regex.IsMatch(strAsm, "^P:", RegexOptions.Multiline));
		}
	}
}
