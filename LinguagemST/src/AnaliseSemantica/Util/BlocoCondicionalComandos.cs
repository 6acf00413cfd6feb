/*
 * Groups a list of condition expressions with a statement list and exposes that list's start and
 * end labels. GerarSaltoCondicional emits the tests: every expression but the last jumps to the
 * start label when true, and the last jumps to the end label when false, so the statements are
 * reached when any test passes. The caller emits the labels, the statements and any closing jump
 * through the Gerar methods, in the order its construct needs.
 */
using System.Collections;

using LinguagemST.Util;
using LinguagemST.Simbolos;
using LinguagemST.Erros;

using LinguagemST.CodigoIntermediarios;

using LinguagemST.AnaliseSemantica.Expressoes;
using LinguagemST.AnaliseSemantica.Comandos;
namespace LinguagemST.AnaliseSemantica.Util
{
	internal class BlocoCondicionalComandos{

		//ATRIBUTO////////////////////
		//Controle de bloco labels
		//Lista de comandos dentro do bloco
		private ListaDeComandos m_listaComandos;
		/// <summary>
		/// Condition expressions in insertion order; only ArvoreDeExpressao items are added, which
		/// the cast in getExpressao relies on.
		/// </summary>
		private ArrayList m_listaExpressoes;

		//METODO//////////////////////
		public BlocoCondicionalComandos(){
			m_listaComandos = new ListaDeComandos();
			m_listaExpressoes = new ArrayList();
		}//BlocoCondicionalComandos

		public ListaDeComandos ListaDeComandos{
			get
			{
				return m_listaComandos;
			}//get
		}//ListaDeComandos

		public bool TemLabelInicio{
			get
			{
				return m_listaComandos.TemLabelInicio;
			}//get
		}//TemLabelInicio

		public bool TemLabelFim{
			get
			{
				return m_listaComandos.TemLabelFim;
			}//get
		}//TemLabelFim

		/// <summary>
		/// Labels live on the inner statement list, so the block and its statements share one pair
		/// of labels.
		/// </summary>
		public Simbolo LabelInicio{
			get
			{
				return m_listaComandos.LabelInicio;
			}//get
			set
			{
				m_listaComandos.LabelInicio = value;
			}//set
		}//LabelInicio

		public Simbolo LabelFim{
			get
			{
				return m_listaComandos.LabelFim;
			}//get
			set
			{
				m_listaComandos.LabelFim = value;
			}//set
		}//LabelFim

		private ArvoreDeExpressao getExpressao(int iIndex)
		{
			return (ArvoreDeExpressao)(m_listaExpressoes[iIndex]);
		}//getExpressao

		public void InserirExpressao(ArvoreDeExpressao exp)
		{
			m_listaExpressoes.Add(exp);
		}//InserirExpressao

		public void InserirComando(Comandos.ArvoreDeComando cmd)
		{
			m_listaComandos.Inserir(cmd);
		}//InserirComando

		public void GerarSaltoCondicional(GeradorCodigo geradorCod)
		{
			// Example with three expressions e0, e1, e2: e0 and e1 each jump to LabelInicio if
			// true, then e2 jumps to LabelFim if false, otherwise control falls through. With no
			// expressions the last index is -1 and the ArrayList indexer throws.
			int iQuantidadeDeExpressoes= m_listaExpressoes.Count;
			
			int iUltimoIndexExpressoes = 
				iQuantidadeDeExpressoes - 1;

			//Todas as expressoes menos a ultima saltam para o inicio se verdadeiras
			//A ultima expressao salta para o fim se falsa
			for(int i = 0; i < iUltimoIndexExpressoes;i++){
				geradorCod.Coordenada = getExpressao(i).Coordenada;
				getExpressao(i).GerarSaltoCondicional(LabelInicio, geradorCod);
			}//for

			getExpressao(iUltimoIndexExpressoes).GerarSaltoCondicionalNegado(
				LabelFim, geradorCod); 		
		}//GerarSaltoCondicional

		public void GerarComandos(GeradorCodigo geradorCod)
		{
			m_listaComandos.GerarComando(geradorCod);
		}//GerarComandos

		public void GerarLabelInicio(CodigoIntermediario codigo)
		{
			codigo.GravarLabel(LabelInicio);
		}//GerarLabelInicio

		public void GerarLabelFim(CodigoIntermediario codigo)
		{
			codigo.GravarLabel(LabelFim);
		}//GerarLabelFim

		public void GerarSaltoParaLabelInicio(CodigoIntermediario codigo)
		{
			codigo.GravarSalto(LabelInicio);
		}//GerarSaltoParaLabelInicio

		public void GerarSaltoParaLabelFim(CodigoIntermediario codigo)
		{
			codigo.GravarSalto(LabelFim);
		}//GerarSaltoParaLabelFim
	}//BlocoCondicionalComandos
}//LinguagemST.AnaliseSemantica.Util
