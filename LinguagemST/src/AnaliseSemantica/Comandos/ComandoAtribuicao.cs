/*
 * Assignment statement: the left-hand variable expression generates the store of the right-hand
 * expression, and the write check delegates to it.
 */
using System;

using LinguagemST.Util;
using LinguagemST.Simbolos;
using LinguagemST.Erros;

using LinguagemST.CodigoIntermediarios;

using LinguagemST.AnaliseSemantica.Expressoes;
using LinguagemST.AnaliseSemantica.Util;

namespace LinguagemST.AnaliseSemantica.Comandos
{
	internal class ComandoAtribuicao : ArvoreDeComando
	{		
		//ATRIBUTO////////////////////
		//Expressao que refencia a variavel no lado esquerdo
		//Expressao generica
		private ExpressaoVarComplexa m_expResult;
		
		//OPER1
		//Expressao generica
		private ArvoreDeExpressao m_expOper1;

		public ComandoAtribuicao(ExpressaoVarComplexa expResult,
			ArvoreDeExpressao expOper1)
		{
			if(expResult == null)
				throw new ArgumentNullException();

			if(expOper1 == null)
				throw new ArgumentNullException();			

			m_expResult = expResult;
			m_expOper1 = expOper1;
		}//ComandoAtribuicao

		public override void GerarComando(GeradorCodigo geradorCod)
		{			
			// Sets the coordinate and emits a line marker before the store, so errors and line
			// info point at the assigned variable.
			geradorCod.Coordenada = m_expResult.Coordenada;
			geradorCod.GerarLine();
		
			m_expResult.GerarResultCom(m_expOper1, geradorCod);			
		}//GerarComando

		/// <summary>
		/// BlocoDePrograma uses this to detect that a function's return variable is written.
		/// </summary>
		public override bool VerificarEscritaEm(Simbolo variavel)
		{
			return m_expResult.VerificarEscritaEm(variavel);
		}//VerificarEscritaEm

	}//ComandoAtribuicao
}//LinguagemST.AnaliseSemantica.Comandos
