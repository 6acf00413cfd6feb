/*
 * Numbered error codes, grouped by range. 1000s are bad characters and comments, 1100s are
 * unexpected tokens, 1200s are symbol, type and call checks, 1300s are size limits, and 2000s are
 * instruction, label and directive failures plus a missing ASM file. ErroUtil writes both the
 * number and the member name.
 */
namespace LinguagemST.Erros
{
	public enum CodigoDeErro
	{
		SemErro					= 0,

		CaracterInvalido		= 1000,
		SimboloInvalido			= 1001,
		ComentarioInvalido		= 1002,
		

		EraEsperadoToken		= 1100,
		NaoEraEsperadoTokenApos	= 1101,
		NaoEraEsperadoToken		= 1102,

		
		/// <summary>
		/// Name and kind checks against the symbol table, such as duplicates, undeclared symbols
		/// and wrong symbol kind.
		/// </summary>
		SimboloJaDeclarado			= 1200,
		SimboloNaoDeclarado		= 1201,
		VariavelNaoDeclarada		= 1202,
		ArrayNaoDeclarado			= 1203,
		FuncaoNaoDeclarada			= 1204,

		EraEsperadoExpressaoBooleana	= 1210,
		EraEsperadoExpressaoInteira	= 1211,
		ImpossivelConverter			= 1212,
		OperadorNaoAplicavel		= 1213,

		ComandoExitForaDeLaco		= 1220,
		CodigoNuncaExecutado		= 1221,
		ChamadaRecursivaFuncao				= 1230,
		FuncaoNaoRetornaValor		= 1231,

		ChamadaDeFuncaoComParametrosAMais	= 1232,
		ChamadaDeFuncaoComParametrosAMenos	= 1233,

		SimboloNaoEhFuncao		= 1240,
		SimboloNaoEhArray		= 1241,
		SimboloNaoEhVariavel		= 1242,
		SimboloNaoEhConstante	= 1243,
		SimboloNaoPermiteLeitura	= 1244,
		SimboloNaoPermiteEscrita	= 1245,

		ConstanteJaUtilizadaEmOutraCase	= 1250,
		VariavelControleNaoPodeSerDrabevex = 1251,
		VariavelControleNaoPodeSerEscrita = 1252,
		NumeroElementosInvalido = 1260,
		DrabevexCpIncompativelComTipo = 1261,
		TipoNaoPermitidoParaParametro = 1262,
		NumeroParametrosEntradaSaidaInvalido = 1263,
		NumeroParametrosSaidaInvalido = 1264,
		ProcedimentoNaoPermiteParametros = 1265,
		FunctionNaoSuportaParametro = 1270,
		ValorForaDosLimites = 1272,
		ValorMinimoMaiorMaximo = 1273,
		DrabevexInvalido = 1274,

		/// <summary>
		/// Size limits and assembling failures.
		/// </summary>
		TamanhoProgramaExcedeLimite		= 1300,
		NumeroVariaveisExcedeLimite	= 1301,
		FalhaMontagemModulo			= 1302,

		/// <summary>
		/// Instructions, relative jumps, labels, directives and the ASM file.
		/// </summary>
		InstruçãoInvalida = 2001,
		ExcedidoLimiteSaltoRelativo = 2002,
		LabelNaoExiste = 2003,

		TipoLinhaInvalido = 2004,
		LabelDuplicado = 2005,
		ErroLinhaDiretiva = 2006,
		ErroLinhaDefine = 2007,
		ArquivoASMnaoEncontrado = 2008,
	}

	/// <summary>
	/// Severity level attached to a reported problem.
	/// </summary>
	public enum Gravidade
	{
		Error,
		Warning
	}
}
