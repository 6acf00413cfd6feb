/*
 * Drives CompiladorST directly and checks what it exposes after Compilar: tokens and symbols with
 * source coordinates, numbered errors with line and column, the XML intermediate code, and the XML
 * listings and editor tree built from those arrays. Lines and columns start at 1, and a tab counts
 * as four columns, as the worked positions below show. A compiler instance keeps the results of
 * its last Compilar, so tests read tokens, symbols and errors back from the same object after
 * compiling.
 */
using System.IO;
using System.Xml;
using LinguagemST;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;
using LinguagemST.Util;
using NUnit.Framework;

namespace LinguagemST.Tests
{
	// Compilar um módulo, código intermediário XML, listagens em XML
	[TestFixture]
	public class CompiladorTests
	{
		[Test]
		public void CompilaModuloETokensESimbolosDescrevemAFonte()
		{
			CompiladorST compilador = new CompiladorST();
			// Fontes.Modulo is compiled as a non-function module for AL2004; the intermediate
			// output is not inspected here.
			ListaDeErros erros = compilador.Compilar("MOD", Fontes.Modulo, TipoCpu.AL2004, false, new CodigoIntermediarioNulo(false));
			Assert.AreEqual(0, erros.QuantidadeDeErros);

			Token[] tokens = compilador.GetTokens();
			Assert.AreEqual(TipoDeToken.Var, tokens[0].Tipo);
			Assert.AreEqual(TipoDeToken.FimDeArquivo, tokens[tokens.Length - 1].Tipo);
			Token dobro = System.Array.Find(tokens, t => t.Texto == "DOBRO");
			Assert.AreEqual(TipoDeToken.Identificador, dobro.Tipo);
			// In Fontes.Modulo, 'FUNCTION DOBRO' is the fifth source line. FUNCTION and a blank
			// take columns 1 to 9, so DOBRO spans columns 10 to 14 inclusive.
			Assert.AreEqual(5, dobro.Coordenada.LinhaInicio);
			Assert.AreEqual(10, dobro.Coordenada.ColunaInicio);
			Assert.AreEqual(14, dobro.Coordenada.ColunaFim);
			// tabulação de 4 colunas: "\ta AT %M0010" põe o operando na coluna 10
			Token oper = System.Array.Find(tokens, t => t.Tipo == TipoDeToken.DrabevexCPSimples);
			Assert.AreEqual("%M0010", oper.Texto);
			Assert.AreEqual(14, oper.Coordenada.LinhaInicio);
			Assert.AreEqual(10, oper.Coordenada.ColunaInicio);

			Simbolo[] simbolos = compilador.GetSimbolos();
			Assert.IsTrue(System.Array.Find(simbolos, s => s.Nome == "DOBRO" && s.EhFuncao) != null);
			Assert.IsTrue(System.Array.Find(simbolos, s => s.Nome == "PRINCIPAL" && s.EhPrograma) != null);
			Simbolo a = System.Array.Find(simbolos, s => s.Nome == "a");
			Assert.IsTrue(a.EhDrabevex);
			Assert.AreEqual("%M0010", a.Drabevex.ToString());
		}

		[TestCase("\tx := y;", 1202, 6, 10)]			// variável não declarada
		[TestCase("\tx := 1;\n\tx := 2", 1100, 8, 1)]	// falta ';' antes de END_PROGRAM (antes era descartado)
		[TestCase("\tx := b;", 1212, 6, 10)]			// tipos incompatíveis
		[TestCase("\tb := b + 1;", 1213, 6, 10)]		// operando do tipo errado
		[TestCase("\tEXIT;", 1220, 6, 5)]				// EXIT fora de um laço
		public void FonteErradaDaErroNumeradoComPosicao(string strComandos, int iCodigo, int iLinha, int iColuna)
		{
			CompiladorST compilador = new CompiladorST();
			// The returned XML target is kept so its content after the error can be checked.
			CodigoIntermediarioXML xml = Fontes.Xml(compilador, Fontes.Programa("\tx : INT;\n\tb : BOOL;", strComandos));
			Erro[] erros = compilador.GetErros();
			Assert.AreEqual(1, erros.Length);
			Assert.AreEqual(iCodigo, (int)erros[0].Codigo);
			Assert.AreEqual(iLinha, erros[0].Coordenada.LinhaInicio);
			Assert.AreEqual(iColuna, erros[0].Coordenada.ColunaInicio);
			Assert.IsFalse(string.IsNullOrEmpty(erros[0].Descricao));
			// depois de um erro o XML fica vazio
			Assert.AreEqual(0, xml.GetXML().DocumentElement.ChildNodes.Count);
		}

		[Test]
		public void CodigoXmlDiretoPelaValidacaoENulo()
		{
			CompiladorST compilador = new CompiladorST();
			// The XPath checks find elements by name and attributes anywhere among the root's
			// children; the only order checked is MEMSET coming first.
			XmlDocument doc = Fontes.Xml(compilador, Fontes.Modulo).GetXML();
			XmlElement raiz = doc.DocumentElement;
			Assert.AreEqual("MEMSET", raiz.FirstChild.Name);
			Assert.IsNotNull(raiz.SelectSingleNode("CHECK_OPER[@oper1='%M0010']"));
			Assert.IsNotNull(raiz.SelectSingleNode("LABEL[@label='PRINCIPAL']"));
			Assert.IsNotNull(raiz.SelectSingleNode("CALL[@label='DOBRO'][@result='PROGRAM:b']"));
			Assert.IsNotNull(raiz.SelectSingleNode("TYPECAST[@result='PROGRAM:r']"));
			Assert.IsNotNull(raiz.SelectSingleNode("RETURN[@name='DOBRO']"));

			CodigoIntermediarioXML validado = new CodigoIntermediarioXML(false);
			// The same source is compiled again through CodigoIntermediarioValidacao wrapping
			// another XML target. It must give the same OuterXml, so the validation layer is
			// expected to pass every call through unchanged.
			compilador.Compilar("MOD", Fontes.Modulo, TipoCpu.AL2004, false, new CodigoIntermediarioValidacao(validado, false));
			Assert.AreEqual(0, compilador.GetErros().Length);
			Assert.AreEqual(doc.OuterXml, validado.GetXML().OuterXml);
		}

		[Test]
		public void ListagensDeErrosTokensEArvoreDeSimbolos()
		{
			// A unique folder under the temp path keeps these listing files apart between runs;
			// the finally removes it together with its contents.
			string strDir = Path.Combine(Path.GetTempPath(), "lst-" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(strDir);
			try
			{
				CompiladorST compilador = new CompiladorST();
				Fontes.Xml(compilador, Fontes.Programa("\tx : INT;", "\tx := y;"));
				string strErros = Path.Combine(strDir, "m" + Utilities.Arquivos.ExtensaoErros);
				Utilities.ErroUtil.ListarEmXml(compilador.GetErros(), strErros);
				XmlDocument doc = new XmlDocument();
				doc.Load(strErros);
				XmlElement erro = (XmlElement)doc.SelectSingleNode("/erros/erro");
				Assert.AreEqual("1202", erro.GetAttribute("codigo"));
				Assert.AreEqual("VariavelNaoDeclarada", erro.GetAttribute("mensagem"));
				Assert.AreEqual("5", erro.GetAttribute("linha-inicio"));
				StringAssert.Contains("'y'", erro.SelectSingleNode("comp").InnerText);

				string strTokens = Path.Combine(strDir, "m" + Utilities.Arquivos.ExtensaoTokens);
				Utilities.TokenUtil.ListarEmXml(compilador.GetTokens(), strTokens);
				doc.Load(strTokens);
				Assert.AreEqual(compilador.GetTokens().Length, doc.SelectNodes("/tokens/token").Count);
				// The first token of a Programa source is PROGRAM, listed with its token type
				// name.
				Assert.AreEqual("Program", ((XmlElement)doc.SelectSingleNode("/tokens/token")).GetAttribute("tipo"));
			}
			finally { Directory.Delete(strDir, true); }

			CompiladorST comp = new CompiladorST();
			// A separate compiler provides the symbols of Fontes.Modulo for the editor tree.
			comp.Compilar("MOD", Fontes.Modulo, TipoCpu.AL2004, false, new CodigoIntermediarioNulo(false));
			XmlDocument arvore = Utilities.SimboloUtil.ConvertToEditorTreeView(comp.GetSimbolos());
			// The function folder's element name comes from the string table, so the XPath follows
			// whatever text IDS_FUNCOES holds.
			string strPasta = CStringTable.GetInstance().GetString("IDS_FUNCOES");
			XmlElement funcao = (XmlElement)arvore.SelectSingleNode("/TreeView/" + strPasta + "/DOBRO");
			Assert.AreEqual("5", funcao.GetAttribute("Linha"));
			Assert.IsNotNull(arvore.SelectSingleNode("/TreeView/PRINCIPAL[@Linha='12']"));
			Assert.IsNull(arvore.SelectSingleNode("/TreeView/DOBRO"));
		}
	}
}
