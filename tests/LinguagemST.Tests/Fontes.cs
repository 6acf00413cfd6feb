/*
 * Holds the ST sources the tests share and the helpers that compile them as the caller does:
 * module name MOD and CPU AL2004, into XML or into 80251 assembly. Each helper returns either the
 * output target or the generated text, and errors are read from the compiler. Tests depend on
 * exact line and column positions inside these strings, so editing a source shifts the coordinates
 * they expect.
 */
using System.Text.RegularExpressions;
using Drabevex;
using LinguagemST;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Util;

namespace LinguagemST.Tests
{
	// Fontes de teste e a compilação como o chamador a faz
	public static class Fontes
	{
		public const string Modulo =
			"VAR\n\tg : INT;\nEND_VAR\n\n" +
			"FUNCTION DOBRO : INT\nVAR_INPUT\n\tx : INT;\nEND_VAR\n\tDOBRO := x * 2;\nEND_FUNCTION\n\n" +
			"PROGRAM PRINCIPAL\nVAR\n\ta AT %M0010 : INT;\n\tb : INT;\n\td : DINT;\n\tr : REAL;\n\ti : INT;\nEND_VAR\n" +
			"\tIF a > 10 THEN\n\t\tb := 1;\n\tELSEIF a = 5 THEN\n\t\tb := 2;\n\tELSE\n\t\tb := DOBRO(a);\n\tEND_IF;\n" +
			"\tFOR i := 1 TO 10 BY 1 DO\n\t\td := d + 1;\n\tEND_FOR;\n" +
			"\tWHILE b < 100 DO\n\t\tb := b + 10;\n\tEND_WHILE;\n" +
			"\tREPEAT\n\t\tb := b - 1;\n\tUNTIL b <= 0\n\tEND_REPEAT;\n" +
			"\tCASE a OF\n\t\t1: b := 10;\n\t\t2, 3: b := 20;\n\tELSE\n\t\tb := 7;\n\tEND_CASE;\n" +
			"\tr := INT_TO_REAL(b);\n\tg := b;\nEND_PROGRAM\n";

		/// <summary>
		/// A function module with one input and one output.
		/// </summary>
		public const string ModuloFuncao =
			"PROGRAM F\nVAR_INPUT\n\ta : INT;\nEND_VAR\nVAR_OUTPUT\n\ts : INT;\nEND_VAR\n\ts := a + 1;\nEND_PROGRAM\n";

		public static string Programa(string strVars, string strComandos)
		{
			return "PROGRAM P\nVAR\n" + strVars + "\nEND_VAR\n" + strComandos + "\nEND_PROGRAM\n";
		}

		public static CodigoIntermediarioXML Xml(CompiladorST compilador, string strFonte)
		{
			// The compile is always a non-function module. The compiler comes from the caller,
			// which reads errors, tokens and symbols from it afterwards.
			CodigoIntermediarioXML xml = new CodigoIntermediarioXML(false);
			compilador.Compilar("MOD", strFonte, TipoCpu.AL2004, false, xml);
			return xml;
		}

		public static CodigoIntermediarioASM Asm(string strFonte, bool ehFuncao, out Erro[] erros)
		{
			// The generator receives four fixed operands and the same function flag that the
			// compiler receives.
			CodigoIntermediarioASM asm = new CodigoIntermediarioASM("MOD", TipoCpu.AL2004, new KDrabevex("%M1000"),
				new KDrabevex("%M1010"), new KDrabevex("%I0100"), new KDrabevex("%F0100"), ehFuncao);
			CompiladorST compilador = new CompiladorST();
			compilador.Compilar("MOD", strFonte, TipoCpu.AL2004, ehFuncao, asm);
			erros = compilador.GetErros();
			return asm;
		}

		public static string Asm(string strFonte)
		{
			Erro[] erros;
			string str = Asm(strFonte, false, out erros).GerarFonteAsm();
			// Fails the calling test if the source produced any error.
			NUnit.Framework.Assert.AreEqual(0, erros.Length);
			return str;
		}

		// Trecho gerado para uma instrução intermediária (do comentário ";; NOME" até o próximo)
		public static string Trecho(string strAsm, string strComentario)
		{
			// Singleline lets the lazy group cross lines up to the next ';;' or the end.
			// strComentario is a regex, so callers can pass patterns such as \t+. Only the first
			// match is returned.
			Match m = Regex.Match(strAsm, ";; " + strComentario + @"[^\n]*\n(.*?)(;;|$)", RegexOptions.Singleline);
			NUnit.Framework.Assert.IsTrue(m.Success, strComentario);
			return m.Groups[1].Value;
		}
	}
}
