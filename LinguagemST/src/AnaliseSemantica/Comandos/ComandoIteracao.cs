/*
 * Base for loop statements: holds an optional test expression and the body, and brackets body
 * generation so EXIT statements inside jump to the body's end label.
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
	internal abstract class ComandoIteracao : ArvoreDeComando
	{
		private readonly ArvoreDeExpressao m_expTeste;
		private readonly ListaDeComandos m_listaComandos;
		private ListaDeComandos m_blocoExit;	


		/// <summary>
		/// The test may be null, as the single-argument constructor passes; the body is required.
		/// </summary>
		public ComandoIteracao(
			ArvoreDeExpressao expTeste, 
			ListaDeComandos listaComandos
			) : this()
		{
			if(listaComandos == null)
				throw new ArgumentNullException();
			
			

			m_listaComandos = listaComandos;
			m_expTeste = expTeste;			
		}//ComandoIteracao

		public ComandoIteracao(ListaDeComandos listaComandos)
			: this(null, listaComandos) 
		{
			
		}//ComandoIteracao

		public ComandoIteracao()
		{

		}//ComandoIteracao

		protected ListaDeComandos ListaComandos{
			get
			{
				return m_listaComandos;
			}//get
		}//ListaComandos

		protected ArvoreDeExpressao ExpressaoTeste{
			get
			{
				return m_expTeste;
			}//get
		}//ExpressaoTeste

		/// <summary>
		/// MarcarInicio and MarcarFim must be called in pairs around the body; the saved target
		/// restores the outer loop for later EXITs.
		/// </summary>
		protected void MarcarInicio(){
			m_blocoExit = ComandoEXIT.ComutarBloco(m_listaComandos);
		}//MarcarInicio

		protected void MarcarFim(){
			ComandoEXIT.ComutarBloco(m_blocoExit);
			m_blocoExit = null;
		}//MarcarFim

		/// <summary>
		/// Unless a subclass overrides this, writes inside a loop do not count, so a return
		/// variable set only in a loop still triggers the missing-return error.
		/// </summary>
		public override bool VerificarEscritaEm(Simbolo variavel)
		{
			return false;
		}//VerificarEscritaEm
	}//ComandoIteracao
}
