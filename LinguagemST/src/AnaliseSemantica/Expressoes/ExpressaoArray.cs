/*
 * Array element node: it reads an element into Result for expressions, and writes another
 * expression's value into an element for assignments.
 */
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	/// <summary>
	/// Summary description for ExpressaoArray.
	/// </summary>
	internal class ExpressaoArray : ExpressaoVarComplexa
	{
		readonly ArvoreDeExpressao m_expIndex;

		public ExpressaoArray(Token tkArray,ArvoreDeExpressao expIndex)
			: base(tkArray)
		{			
			this.m_expIndex = expIndex;
		}

		protected override Simbolo PesquisarSimbolo()
		{
			return GerenciadorSimbolos.PesquisarArray(TkSimbolo);
		}

		public override Simbolo GerarResultado(GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = Coordenada;

			// The index code is emitted here, and its symbol is passed with Result as the
			// destination of the read.
			return geradorCod.GerarLeituraArray(Result, Simbolo, m_expIndex.GerarResultado(geradorCod));
		}
		
		public override void GerarResultCom(ArvoreDeExpressao expOper1, GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = Coordenada;
			// Arguments are evaluated left to right, so the index code is emitted before the code
			// for the assigned value.
			geradorCod.GerarEscritaArray(
				Simbolo,
				m_expIndex.GerarResultado(geradorCod),
				expOper1.GerarResultado(geradorCod));
		}
	}
}
