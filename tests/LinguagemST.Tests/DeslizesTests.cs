/*
 * Compiles short ST sources and pins down specific outcomes. These include jump targets of CASE
 * and comparisons, two's-complement constants, the validation wrapper, function-module parameter
 * elements and MEMSET size, error codes for bad sources and nested FOR, table bases, vector copies
 * and a DINT MOD. Most assembly checks cut out the snippet of one intermediate instruction with
 * Fontes.Trecho and match a regex inside it. Executar runs the XML intermediate code of an
 * INT-only program on a tiny interpreter, so FOR loops are judged by the values they compute, not
 * by their text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Util;
using NUnit.Framework;

namespace LinguagemST.Tests
{
	// Deslizes corrigidos: cada teste falha sem a correção
	[TestFixture]
	public class DeslizesTests
	{
		[Test]
		public void CaseSemCasoAtendidoExecutaElseENaoOPrimeiroCaso()
		{
			XmlElement raiz = Fontes.Xml(new CompiladorST(), Fontes.Modulo).GetXML().DocumentElement;
			// The last CASE test compares against 3, from the '2, 3' selector. Right after it,
			// past a LINE element, come the ELSE body b := 7 and its jump, so a failing last test
			// falls into ELSE.
			XmlNode ultimoTeste = raiz.SelectSingleNode("JMP_EQ[@oper2='3']");
			Assert.AreEqual("LINE", ultimoTeste.NextSibling.Name);
			XmlElement depois = (XmlElement)ultimoTeste.NextSibling.NextSibling;
			Assert.AreEqual("MOV", depois.Name);
			Assert.AreEqual("7", depois.GetAttribute("oper1"));		// ELSE
			Assert.AreEqual("JMP", depois.NextSibling.Name);

			// Without ELSE the only selector is 4. The regex backreference requires that the label
			// the JNE targets is the one placed right before the ';; JMP' snippet.
			string strAsm = Fontes.Asm(Fontes.Programa("\tx : INT;", "\tCASE x OF 4: x := 1; END_CASE;"));
			// sem ELSE, o teste que falha segue para o salto ao fim do CASE
			StringAssert.IsMatch(@"(?s)JNE     (\S+)\s.*?\1:\s+;; JMP\t", strAsm);
		}

		[Test]
		public void OperandosTrocadosEspelhamARelacao()
		{
			// v < m com m em %M é testado como m > v; v = m continua igualdade
			string strAsm = Fontes.Asm(Fontes.Programa("\tm AT %M0020 : INT;\n\tv : INT;\n\tx : INT;",
				"\tIF v < m THEN x := 1; END_IF;\n\tIF v = m THEN x := 2; END_IF;"));
			// Trecho picks the snippet under the ';; JMP_LE' header whose first operand is m. Each
			// assertion only requires the mnemonic somewhere in that snippet, and equality is
			// symmetric, so its snippet keeps JE.
			StringAssert.Contains("JSG", Fontes.Trecho(strAsm, @"JMP_LE\t+PROGRAM:m"));
			StringAssert.Contains("JE ", Fontes.Trecho(strAsm, @"JMP_NE\t+PROGRAM:m"));
		}

		[Test]
		public void ComparacoesSaltamParaOLadoCerto()
		{
			// Trecho with "NE" matches only a header reading ';; NE', never ';; JMP_NE', because
			// the pattern follows ';; ' directly.
			string strAsm = Fontes.Asm(Fontes.Programa("\tx : INT;\n\ty : INT;\n\tb : BOOL;\n\td : DINT;\n\tr : REAL;\n\ts : REAL;",
				"\tb := x <> y;\n\tIF r = s THEN x := 1; END_IF;\n\tIF d < 5 THEN x := 2; END_IF;\n\tCASE x OF 1..5: x := 3; END_CASE;"));
			// x <> y: diferentes seguem adiante e guardam 1
			StringAssert.IsMatch(@"JE\s+\S+\s+MOV     R0,#01", Fontes.Trecho(strAsm, "NE"));
			// r = s (REAL, 4 bytes): parte alta diferente já sai para o ELSE, baixa igual fica
			StringAssert.IsMatch(@"JNE\s+(\S+)\s+CMP\s+WR10,\S+\s+JE\s+\S+\s+\1:", Fontes.Trecho(strAsm, "JMP_NE"));
			// d < 5 (DINT, biblioteca): R3 diferente de zero (d >= 5) salta para o fim
			StringAssert.IsMatch(@"CMP     R3,#00\s+JE ", strAsm);
			// BOOL comparado com TRUE na faixa do CASE
			StringAssert.IsMatch(@"CMP     R11,#001H\s+JNE", Fontes.Trecho(strAsm, "JMP_EQ"));
		}

		[Test]
		public void ConstantesNegativasEmDoisComplementos()
		{
			// -5 as INT is 65536 - 5 = 65531 = 0FFFBH. -2 as DINT is 0FFFFFFFEH, loaded as the
			// high word 0FFFFH into WR8 and the low word 0FFFEH into WR10.
			string strAsm = Fontes.Asm(Fontes.Programa("\tx : INT;\n\td : DINT;", "\tx := -5;\n\td := -2;"));
			StringAssert.Contains("MOV     WR10,#0FFFBH", strAsm);
			StringAssert.IsMatch(@"MOV     WR8,#0FFFFH\s+MOV     WR10,#0FFFEH", strAsm);
		}

		[Test]
		public void ComparacaoComConstanteDeDoisBytesUsaAPalavraInteira()
		{
			string strAsm = Fontes.Asm(Fontes.Programa("\tentrada : INT;\n\tsaida : INT;",
				"\tIF entrada < -300 THEN saida := 1; END_IF;\n\tIF saida <> 1000 THEN saida := 2; END_IF;"));
			// -300 is 65536 - 300 = 65236 = 0FED4H, and 1000 is 003E8H. Both need all 16 bits, so
			// the compare against WR10 must carry the full constant.
			StringAssert.Contains("CMP     WR10,#0FED4H", strAsm);
			StringAssert.Contains("CMP     WR10,#003E8H", strAsm);
		}

		[Test]
		public void ValidacaoRecusaTiposQueNaoConcordam()
		{
			string strFonte = Fontes.Programa("\tx : INT;\n\ty : INT;\n\tb : BOOL;\n\td : DINT;\n\tr : REAL;",
				"\tb := x <> y;\n\tb := TRUE;\n\td := d + x;\n\tr := r * 1.5;\n\tIF 1000 <> x THEN x := -300; END_IF;\n\tIF r > 1.5 AND d < 70000 THEN b := NOT b; END_IF;");
			CompiladorST compilador = new CompiladorST();
			// The direct XML and the XML produced through CodigoIntermediarioValidacao must match.
			// Every mixed statement here (INT with DINT, REAL with a literal, a constant on the
			// left) is therefore expected to pass validation without being changed.
			string strDireto = Fontes.Xml(compilador, strFonte).GetXML().OuterXml;
			Assert.AreEqual(0, compilador.GetErros().Length);
			CodigoIntermediarioXML validado = new CodigoIntermediarioXML(false);
			compilador.Compilar("MOD", strFonte, TipoCpu.AL2004, false, new CodigoIntermediarioValidacao(validado, false));
			Assert.AreEqual(strDireto, validado.GetXML().OuterXml);

			// GetSimbolos reflects the last Compilar on this instance, which used the same source.
			Simbolo[] simbolos = compilador.GetSimbolos();
			Simbolo x = System.Array.Find(simbolos, s => s.Nome == "x"), b = System.Array.Find(simbolos, s => s.Nome == "b");
			// A move between the INT x and the BOOL b, requested directly from the validator, must
			// raise ArgumentException.
			Assert.Throws<System.ArgumentException>(() => new CodigoIntermediarioValidacao(new CodigoIntermediarioNulo(false), false).GravarMov(x, b));
		}

		[Test]
		public void XmlDoModuloFuncaoTemParametrosELinhas()
		{
			CodigoIntermediarioXML xml = new CodigoIntermediarioXML(true);
			new CompiladorST().Compilar("MOD", "PROGRAM F\nVAR_INPUT\n\ta : INT;\nEND_VAR\nVAR_IN_OUT\n\tio : INT;\nEND_VAR\n" +
				"VAR_OUTPUT\n\ts : INT;\nEND_VAR\n\ts := a + 1;\n\tio := io + a;\nEND_PROGRAM\n", TipoCpu.AL2004, true, xml);
			// For each element carrying a number attribute, this collects its name, its number,
			// and result and oper1 joined with no separator.
			string strElementos = "";
			foreach (XmlElement e in xml.GetXML().DocumentElement.ChildNodes)
				if (e.HasAttribute("number"))
					strElementos += e.Name + " " + e.GetAttribute("number") + " " + e.GetAttribute("result") + e.GetAttribute("oper1") + "; ";
			Assert.AreEqual("LOAD_PARAM_IN 0 a; LOAD_PARAM_IN_OUT 1 io; CHECK_PARAM_OUT 0 s; LINE 11 ; LINE 12 ; " +
				"UNLOAD_PARAM_IN_OUT 1 io; UNLOAD_PARAM_OUT 0 s; ", strElementos);
		}

		[Test]
		public void MemsetEscreveOsBytesDeclarados()
		{
			string strFonte = Fontes.Programa("\tx : INT;\n\td : DINT;", "\tx := 1;");
			// MEMSET is the root's first child. Its last attribute is the declared size: INT 2
			// bytes plus DINT 4 bytes gives 6.
			XmlElement memset = (XmlElement)Fontes.Xml(new CompiladorST(), strFonte).GetXML().DocumentElement.FirstChild;
			Assert.AreEqual("6", memset.GetAttribute("last"));
			string strAsm = Fontes.Asm(strFonte);
			// The assembly header text reports the same 6 bytes.
			StringAssert.Contains("Num. bytes:6,", strAsm);
			StringAssert.Contains("MOV     WR8,#5", strAsm);	// o laço grava contador + 1 bytes
		}

		[Test]
		public void ExcessoDeParametrosDeSaidaTemMensagemPropria()
		{
			string strSaidas = "";
			// Eleven outputs, s0 to s10, are declared in a function module.
			for (int i = 0; i < 11; i++)
				strSaidas += "\ts" + i + " : INT;\n";
			CompiladorST compilador = new CompiladorST();
			compilador.Compilar("MOD", "PROGRAM F\nVAR_OUTPUT\n" + strSaidas + "END_VAR\n\t;\nEND_PROGRAM\n",
				LinguagemST.Util.TipoCpu.AL2004, true, new LinguagemST.CodigoIntermediarios.CodigoIntermediarioNulo(true));
			Erro erro = compilador.GetErros()[0];
			Assert.AreEqual(CodigoDeErro.NumeroParametrosSaidaInvalido, erro.Codigo);
			// The first error must carry this specific code and exactly the text of
			// IDS_NUMERO_PARAMETROS_SAI_INVALIDO.
			Assert.AreEqual(CStringTable.GetInstance().GetString("IDS_NUMERO_PARAMETROS_SAI_INVALIDO"), erro.Descricao);
		}

		/// <summary>
		/// The 10000 ms timeout makes a hang fail the test instead of stalling the run.
		/// </summary>
		[Test, Timeout(10000)]
		public void SublinhadoSemLetraEAtIncompativelComValorTerminamComOErro()
		{
			// um '_' sozinho ou no fim de um nome travava o léxico; AT incompatível com valor inicial lançava exceção
			string[] strFontes = { Fontes.Programa("\tx : INT;", "\tx := _;"), Fontes.Programa("\tx_ : INT;", "\t;"),
				Fontes.Programa("\ta AT %M0010 : DINT := 5;", "\t;") };
			CodigoDeErro[] codigos = { CodigoDeErro.SimboloInvalido, CodigoDeErro.SimboloInvalido, CodigoDeErro.DrabevexCpIncompativelComTipo };
			// A fresh compiler is used for each source. Only the first error is compared, against
			// the code at the same index in codigos.
			for (int i = 0; i < strFontes.Length; i++)
			{
				CompiladorST compilador = new CompiladorST();
				Fontes.Xml(compilador, strFontes[i]);
				Assert.AreEqual(codigos[i], compilador.GetErros()[0].Codigo);
			}
		}

		[Test]
		public void ElsifEConversaoAntesDeUmOperadorCompilam()
		{
			CompiladorST compilador = new CompiladorST();
			Fontes.Xml(compilador, Fontes.Programa("\tx : INT;\n\tr : REAL;",
				"\tIF INT_TO_REAL(x) > 1.5 THEN x := 1; ELSIF x < 0 THEN x := 2; END_IF;"));
			// Both an ELSIF branch and a conversion call used as the left operand of '>' must
			// compile without errors.
			Assert.AreEqual(0, compilador.GetErros().Length);
		}

		[Test]
		public void ForDentroDeForCompilaERecusaAMesmaVariavelDeControle()
		{
			CompiladorST compilador = new CompiladorST();
			Fontes.Xml(compilador, Fontes.Programa("\ti : INT;\n\tj : INT;\n\tx : INT;",
				"\tFOR i := 1 TO 3 DO\n\t\tFOR j := 1 TO 3 DO x := x + 1; END_FOR;\n\tEND_FOR;"));
			Assert.AreEqual(0, compilador.GetErros().Length);
			// The same compiler is reused. The first compile had no errors, so the first error
			// read now comes from this source, whose inner FOR writes the outer control variable
			// i.
			Fontes.Xml(compilador, Fontes.Programa("\ti : INT;\n\tx : INT;",
				"\tFOR i := 1 TO 3 DO\n\t\tFOR i := 1 TO 2 DO x := x + 1; END_FOR;\n\tEND_FOR;"));
			Assert.AreEqual(CodigoDeErro.VariavelControleNaoPodeSerEscrita, compilador.GetErros()[0].Codigo);
		}

		[Test]
		public void TabelaDeOutroTipoRecebeSuaPropriaBase()
		{
			string strAsm = Fontes.Asm(Fontes.Programa("\ta AT %TM0000[0] : INT;\n\tb AT %TM0001[0] : INT;\n\tc AT %TI0002[0] : DINT;",
				"\ta := 1;\n\tb := 2;\n\tc := 3;"));
			// c (%TI) é registrada antes e fica com o índice 0; b, de índice 2, não herda a base 2 de a
			StringAssert.Contains("MOV     WR30,PTR_ENDER_TAB + 4", Fontes.Trecho(strAsm, @"MOV\t+PROGRAM:b"));
		}

		[Test]
		public void SaidaVetorNaoPerdeOPonteiroDosDescritores()
		{
			Erro[] erros;
			// Compiled as a function module whose outputs are a two-element vector and a scalar.
			string strAsm = Fontes.Asm("PROGRAM F\nVAR_OUTPUT\n\tv : ARRAY[0..1] OF INT;\n\ts : INT;\nEND_VAR\n\tv[0] := 1;\n\ts := 2;\nEND_PROGRAM\n",
				true, out erros).GerarFonteAsm();
			Assert.AreEqual(0, erros.Length);
			// WR2 aponta os descritores; a cópia do vetor conta em outro registrador
			StringAssert.DoesNotMatch(@"(MOV|DEC)\s+WR2,", Fontes.Trecho(strAsm, "Copia resultado"));
		}

		// Executa o código intermediário de um programa só de INT (temporários USINT em um byte)
		static Dictionary<string, int> Executar(string strComandos)
		{
			// Declares i, k and n as INT and compiles the commands to XML. The root's children are
			// the instructions in program order.
			XmlElement raiz = Fontes.Xml(new CompiladorST(), Fontes.Programa("\ti : INT;\n\tk : INT;\n\tn : INT;", strComandos)).GetXML().DocumentElement;
			// The instructions are copied into a list so that a jump target can be found by its
			// position with IndexOf.
			List<XmlNode> ops = new List<XmlNode>(raiz.ChildNodes.Cast<XmlNode>());
			// Values are keyed by the names used in result attributes, such as PROGRAM:n.
			Dictionary<string, int> v = new Dictionary<string, int>();
			// An operand attribute is read as an integer literal if it parses, otherwise as a
			// variable's current value, otherwise as 0. The 0 covers both missing attributes and
			// variables never written.
			Func<XmlElement, string, int> ler = (e, a) => { int x; string s = e.GetAttribute(a); return int.TryParse(s, out x) ? x : v.ContainsKey(s) ? v[s] : 0; };
			// The 1000-step cap stops a loop that never exits. After a jump, pc++ moves past the
			// LABEL element itself.
			for (int pc = 0, passos = 0; pc < ops.Count && passos < 1000; pc++, passos++)
			{
				XmlElement e = (XmlElement)ops[pc];
				// Only ADD, SUB and XOR are computed; any other element yields oper1, which is how
				// moves copy their value.
				int a = ler(e, "oper1"), b = ler(e, "oper2"), r = e.Name == "ADD" ? a + b : e.Name == "SUB" ? a - b : e.Name == "XOR" ? a ^ b : a;
				string strResult = e.GetAttribute("result");
				if (strResult != "")
					v[strResult] = strResult.Contains("USINT") ? (byte)r : (short)r;
				// Only these three conditional jumps are taken, each when its test on oper1 and
				// oper2 holds. && binds before ||, so each name stays paired with its own test.
				if (e.Name == "JMP_EQ" && a == b || e.Name == "JMP_LT" && a < b || e.Name == "JMP_GE" && a >= b)
					pc = ops.IndexOf(raiz.SelectSingleNode("LABEL[@label='" + e.GetAttribute("label") + "']"));
			}
			return v;
		}

		[Test]
		public void ForDescendenteVaiAteOFim()
		{
			// Counting down from 3 sums 3 + 2 + 1 = 6, whether the start is a constant or the
			// variable k. From 3 to 3 the body runs once, giving 3.
			Assert.AreEqual(6, Executar("\tFOR i := 3 TO 1 BY -1 DO n := n + i; END_FOR;")["PROGRAM:n"]);
			Assert.AreEqual(6, Executar("\tk := 3;\n\tFOR i := k TO 1 BY -1 DO n := n + i; END_FOR;")["PROGRAM:n"]);
			Assert.AreEqual(3, Executar("\tFOR i := 3 TO 3 BY -1 DO n := n + i; END_FOR;")["PROGRAM:n"]);
			Assert.AreEqual(6, Executar("\tFOR i := 1 TO 3 DO n := n + i; END_FOR;")["PROGRAM:n"]);
			// From 1 to 0 the body never runs, so n is never written and has no key.
			Assert.IsFalse(Executar("\tFOR i := 1 TO 0 DO n := n + i; END_FOR;").ContainsKey("PROGRAM:n"));
		}

		[Test]
		public void VetorRecebeOperandoNaPropriaBaseEModDintPorZeroDaErro()
		{
			string strAsm = Fontes.Asm(Fontes.Programa("\tv : ARRAY[0..3] OF INT;\n\tm AT %M0020 : INT;\n\ti : INT;\n\td : DINT;",
				"\tv[i] := m;\n\td := d MOD d;"));
			// o operando muda WR30; a base do vetor volta da pilha antes de somar o deslocamento
			StringAssert.IsMatch(@"MOV     WR10,@DR28\+40\s+POP     WR30\s+PUSH    WR30\s+ADD     WR30,WR0", Fontes.Trecho(strAsm, "SET_IDX"));
			// A DINT MOD goes through the DIV_OPER call, and that snippet must reach the
			// division-by-zero error label.
			StringAssert.Contains("ERRO_DIV_ZERO", Fontes.Trecho(strAsm, "Chamada DIV_OPER"));
		}
	}
}
