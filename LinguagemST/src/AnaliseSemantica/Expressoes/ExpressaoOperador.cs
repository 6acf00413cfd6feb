/*
 * Unary or binary operator node. It generates its operands first and then emits one operation into
 * Result. For relational operators used as a condition, it emits a single compare-and-jump to a
 * label instead of computing a boolean value.
 */
using System;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;
using LinguagemST.AnaliseSemantica.Util;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	/// <summary> 
	/// Implementa o nó operador da árvore de expressão. O presente nó representa uma operação binária, sendo que
	/// ele mantém referências para o operador da expressão e para os drabevexs do mesmo. Ele é utilizado para construir
	/// a árvore da expressão por meio de agrupamentos e ela é utilizada para definir a expressão para execução do comando
	/// de atribuição.
	/// </summary>	
	internal class ExpressaoOperador : ArvoreDeExpressao
	{				
		Operacao m_operacao;
		ArvoreDeExpressao m_expOper1;
		ArvoreDeExpressao m_expOper2;

		/// <summary>
		/// Constrói um novo nó operador binário.
		/// </summary>
		/// <param name="operacao">Operador binário utilizado pelo nó.</param>
		/// <param name="oper1">Primeiro drabevex.</param>
		/// <param name="oper2">Segundo drabevex.</param>
		public ExpressaoOperador(Operacao operacao, ArvoreDeExpressao oper1, ArvoreDeExpressao oper2)			
			: base(oper1.Coordenada.JuntarCom(oper2.Coordenada))									
		{	
			// Each constructor accepts only operations of its own arity, so GerarResultado always
			// finds either the unary or the binary case.
			if(! operacao.EhBinario)
				throw new ArgumentException("Operacao inválida");
			if(oper1 == null)
				throw new ArgumentNullException("oper1 null");
			if(oper2 == null)
				throw new ArgumentNullException("oper1 null");

			this.m_operacao = operacao;
			this.m_expOper1 = oper1;
			this.m_expOper2 = oper2;
		}
		
		public ExpressaoOperador(Operacao operacao, ArvoreDeExpressao oper1)			
			: base(oper1.Coordenada)									
		{	
			if(! operacao.EhUnario)
				throw new ArgumentException("Operacao inválida");
			if(oper1 == null)
				throw new ArgumentNullException("oper1 null");

			this.m_operacao = operacao;
			this.m_expOper1 = oper1;
			this.m_expOper2 = null;
		}
		
		public override Simbolo GerarResultado(GeradorCodigo geradorCod)
		{
			if(m_operacao.EhUnario)
			{
				Simbolo oper = m_expOper1.GerarResultado(geradorCod);

				// This is set after the operand because each child sets the generator's coordinate
				// to its own position. Resetting it makes the operation itself carry the
				// operator's span.
				geradorCod.Coordenada = Coordenada;
				return geradorCod.GerarOperacaoUnaria(m_operacao, Result, oper);
			}

			if(m_operacao.EhBinario)
			{
				// The left operand is generated before the right, which fixes the order of their
				// code; the coordinate is reset afterwards for the same reason as in the unary
				// case.
				Simbolo op1= m_expOper1.GerarResultado(geradorCod),
					op2 = m_expOper2.GerarResultado(geradorCod);

				geradorCod.Coordenada = Coordenada;
				return geradorCod.GerarOperacaoBinaria(
					m_operacao,
					Result, op1, op2);
			}

			throw new Exception();
		}				

		public override void GerarSaltoCondicional(Simbolo label, GeradorCodigo geradorCod)
		{
			// A relational operator jumps to label straight from the comparison of its two
			// operands, without computing a boolean first; other operators use the base behaviour.
			if(m_operacao.EhRelacional)
			{
				Simbolo op1 = m_expOper1.GerarResultado(geradorCod),
					op2 = m_expOper2.GerarResultado(geradorCod);
				geradorCod.Coordenada = Coordenada;
				geradorCod.GerarSaltoCondicional(
					m_operacao.ConverterParaSaltoRelacional(),
					op1,
					op2,
					label);
			}			
			else
				base.GerarSaltoCondicional(label, geradorCod);				
		}

		public override void GerarSaltoCondicionalNegado(Simbolo label, GeradorCodigo geradorCod)
		{
			if(m_operacao.EhRelacional)
			{
				Simbolo op1 = m_expOper1.GerarResultado(geradorCod),
					op2 = m_expOper2.GerarResultado(geradorCod);
				geradorCod.Coordenada = Coordenada;
				// The relational jump is negated, so control goes to label when the comparison
				// does not hold.
				geradorCod.GerarSaltoCondicional(
					m_operacao.ConverterParaSaltoRelacional().NegarOperadorRelacional(),
					op1,
					op2,
					label);
			}			
			else
				base.GerarSaltoCondicionalNegado(label, geradorCod);				
		}	
	}
}
