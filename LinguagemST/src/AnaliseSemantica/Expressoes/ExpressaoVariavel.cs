/*
 * Variable leaf of an expression tree. It is read as the variable itself or cast into a
 * destination, and it can serve as the target of an assignment.
 */
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	/// <summary>
	/// Representa o nó variável da árvore de expressão. A rigor mantém a referência da variável que é utilizada
	/// no decorrer do comando e retorna ela para ser utilizada na expressão
	/// </summary>	
	internal class ExpressaoVariavel : ExpressaoVarComplexa
	{
		/// <summary>
		/// Cria um nó do tipo variável e é utilizado na construção da árvore da expressão para o comando de atribuição.
		/// </summary>
		/// <param name="tkVariavel">O token da variável que é representada pelo nó da árvore de expressão.</param>
		public ExpressaoVariavel(Token tkVariavel)
			: base(tkVariavel)
		{					
		}

		protected override Simbolo PesquisarSimbolo()
		{
			return GerenciadorSimbolos.PesquisarVariavel(TkSimbolo);
		}

		/// <summary>
		/// Retorna o resultado da expressão que no pressuposto desse nó é a própria variável.
		/// </summary>
		/// <returns>Retorna a variável utilizada na inicialização do nó.</returns>		
		public override Simbolo GerarResultado(GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = Coordenada;

			// A cast is emitted only when the parent has set a destination; otherwise the variable
			// is the operand and no code is produced.
			return TemResultDefinida ? 
				geradorCod.GerarTypeCastImplicito(Result, Simbolo) : 
				Simbolo;
		}

		public override void GerarResultCom(ArvoreDeExpressao expOper1, GeradorCodigo geradorCod)
		{
			// Making the variable the destination of the right-hand side lets that expression
			// store its value directly into it, instead of through a separate result and a move.
			expOper1.Result = Simbolo;
			expOper1.GerarResultado(geradorCod);
		}
	}
}
