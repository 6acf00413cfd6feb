/*
 * Empty expression node: it emits no code, leaves the generator's coordinate untouched and always
 * yields the undefined symbol.
 */
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Simbolos;
using LinguagemST.Util;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	/// <summary>
	/// Summary description for ExpressaoNula.
	/// </summary>
	internal class ExpressaoNula : ArvoreDeExpressao
	{
		public ExpressaoNula(Coordenada coordenada)
			: base(coordenada)
		{			
		}

		public override Simbolo GerarResultado(GeradorCodigo geradorCod)
		{
			return Simbolo.SimboloIndefinido;
		}
	}
}
