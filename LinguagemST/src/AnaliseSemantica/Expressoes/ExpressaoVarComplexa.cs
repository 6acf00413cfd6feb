/*
 * Base for expression nodes that name a storage place. It resolves the symbol from its token once,
 * and lets subclasses both read it and take the result of another expression.
 */
using System;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	/// <summary>
	/// Summary description for ExpressaoVarComplexa.
	/// </summary>
	internal abstract class ExpressaoVarComplexa : ArvoreDeExpressao
	{
		readonly Token m_tkSimbolo;

		Simbolo m_simbolo;

		public ExpressaoVarComplexa(Token tkSimbolo)
			: base(tkSimbolo.Coordenada)
		{
			this.m_tkSimbolo = tkSimbolo;
		}

		public abstract void GerarResultCom(ArvoreDeExpressao expOper1, GeradorCodigo geradorCod);
	
		protected Token TkSimbolo
		{
			get { return m_tkSimbolo; }
		}

		protected Simbolo Simbolo
		{
			get 
			{ 
				// The lookup runs on first use, and its result is cached for every later read,
				// including VerificarEscritaEm.
				if(m_simbolo == null)
					m_simbolo = PesquisarSimbolo();
				return m_simbolo; 
			}
		}

		protected abstract Simbolo PesquisarSimbolo();

		public bool VerificarEscritaEm(Simbolo variavel)
		{
			return Simbolo.Equals(variavel);
		}
	}
}
