/*
 * EXIT statement: jumps to the end label of the innermost enclosing loop body, which loops
 * register in a shared static field, or records an error when no loop encloses it.
 */
using LinguagemST.Util;
using LinguagemST.Simbolos;
using LinguagemST.Erros;

using LinguagemST.CodigoIntermediarios;

using LinguagemST.AnaliseSemantica.Expressoes;
using LinguagemST.AnaliseSemantica.Util;

namespace LinguagemST.AnaliseSemantica.Comandos
{
	internal class ComandoEXIT : ArvoreDeComando
	{
		static private ListaDeComandos c_bloco;

		//ATRIBUTO////////////////////
		//Coordenada
		private Coordenada m_referencia;

		//METODO//////////////////////
		public ComandoEXIT(Coordenada referencia)
		{
			m_referencia = referencia;
		}//ComandoEXIT

		/// <summary>
		/// Installs a new target and returns the previous one, which the caller must pass back when
		/// its loop ends to restore nesting.
		/// </summary>
		public static ListaDeComandos ComutarBloco(ListaDeComandos blocoExit){
			ListaDeComandos blocoReturn = c_bloco;
			c_bloco = blocoExit;

			return blocoReturn;
		}//ComutarBloco

		public override void GerarComando(GeradorCodigo geradorCod)
		{
			if(c_bloco != null){
				geradorCod.Coordenada = m_referencia;
				geradorCod.GerarLine();
				geradorCod.GerarSalto(c_bloco.LabelFim);
			}//if
			else ListaDeErros.Instancia.Inserir(Erro.CriarComandoExitForaDeLaco(m_referencia));
				
		}//GerarComando
	}//ComandoEXIT
}//LinguagemST.AnaliseSemantica.Comandos
