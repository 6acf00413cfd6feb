/*
 * Constant leaf of an expression tree, returned as is or cast into the destination chosen by the
 * parent node.
 */
using System;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Simbolos;
using LinguagemST.Util;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	/// <summary>
	/// Representa a constante. A partir dessa constante é representado uma árvore de expressão na qual é
	/// utilizada na construção do comando: Atribuição.
	/// </summary>	
	internal class ExpressaoConstante : ArvoreDeExpressao
	{
		readonly Simbolo m_constante;

		/// <summary>
		/// Representa a constante. A partir dessa constante é representado uma árvore de expressão na qual é
		/// utilizada na construção do comando: Atribuição.
		/// </summary>
		/// <param name="constante">O símbolo que representa a constante.</param>
		public ExpressaoConstante(Simbolo constante, Coordenada referencia)
			: base(referencia)
		{
			if(constante == null)
				throw new ArgumentNullException();

			this.m_constante = constante;
		}

		/// <summary>
		///  Retorna o resultado da expressão que nesse caso é a constante
		/// </summary>		
		/// <returns>A constante que representa a expressão.</returns>
		public override Simbolo GerarResultado(GeradorCodigo geradorCod)
		{
			// A constant whose type is invalid yields the undefined symbol and emits no code.
			if(m_constante.DataType.EhValido)
			{
				geradorCod.Coordenada = Coordenada;

				// With a destination set, an implicit cast emits code that stores the constant
				// there; otherwise the constant itself is used as an operand and nothing is
				// emitted.
				return TemResultDefinida ? 
					geradorCod.GerarTypeCastImplicito(Result, m_constante) : 
					m_constante;
			}

			return Simbolo.SimboloIndefinido;
		}
	}
}
