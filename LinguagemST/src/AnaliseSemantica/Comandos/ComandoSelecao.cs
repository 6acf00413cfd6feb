/*
 * Selection statements: ComandoSelecao holds the optional ELSE statements and a lazily created end
 * label, and ComandoCASE builds a CASE statement. Conditions (constants or ranges) are added and
 * then the statement list of each case; ListaDeCasos groups the conditions given before each
 * statement list into one Caso. Code generation evaluates the selector once, emits every case's
 * tests as jumps to that case's start label, then the ELSE statements and a jump to the common end
 * label, then each case body followed by a jump to the end label, and the end label.
 */
using System;
using System.Collections;

using LinguagemST.Util;
using LinguagemST.Simbolos;
using LinguagemST.Erros;
using LinguagemST.CodigoIntermediarios;

using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.AnaliseSemantica.Expressoes;

namespace LinguagemST.AnaliseSemantica.Comandos
{
	internal abstract class ComandoSelecao : ArvoreDeComando
	{
		private ListaDeComandos m_listaComandosElse;
		private Simbolo m_labelFim;

		public ComandoSelecao()
		{
			
		}//ComandoSelecao

		public Simbolo LabelFim{
			get
			{
				// Created on first read through GerenciadorSimbolos.CriarProximaLabel.
				if(m_labelFim == null)
					m_labelFim = GerenciadorSimbolos.CriarProximaLabel();

				return m_labelFim;
			}//get
			set
			{
				// Can be set only while still unassigned; a prior read counts as assigning it.
				if(m_labelFim != null)
					throw new ArgumentException();

				m_labelFim = value;
			}//set
		}//LabelFim

		public ListaDeComandos ListaComandosElse{
			get
			{
				return m_listaComandosElse;
			}//get
			set
			{
				m_listaComandosElse = value;
			}//set
		}//ListaComandosElse
	}



	internal class ComandoCASE : ComandoSelecao
	{
		private readonly ListaDeCasos m_listaCasos;	
		private readonly ArvoreDeExpressao m_expComp;

		public ComandoCASE(ArvoreDeExpressao expComp)
		{
			m_expComp = expComp;			
			m_listaCasos = new ListaDeCasos();		
		}//ComandoCASE			

		public void InserirCondicao(Simbolo constante, Coordenada referencia){
			m_listaCasos.InserirCondicao(constante, referencia);
		}//InserirCondicao

		public void InserirFaixa(Faixa faixa, Coordenada referencia){
			m_listaCasos.InserirFaixa(faixa, referencia);
		}//InserirFaixa

		public void InserirListaComandos(ListaDeComandos listaComandos){
			m_listaCasos.SetListaComandos(listaComandos);
		}//InserirListaComandos

		

		public override void GerarComando(GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = m_expComp.Coordenada;
			// The selector is evaluated once into varComp, reused by every comparison and released
			// at the end.
			Simbolo varComp = m_expComp.GerarResultado(geradorCod);
			
			// The ELSE list's end label when ELSE exists, otherwise the last case's list end
			// label; with neither ELSE nor any case, UltimoCaso indexes -1 and throws.
			Simbolo labelfim =  ListaComandosElse != null ?
				ListaComandosElse.LabelFim : 
				m_listaCasos.UltimoCaso.ListaComandos.LabelFim; 
						
			//Gerar comparacao
			foreach(Caso caso in m_listaCasos.ListaCasos)
				caso.GerarSaltoParaListaComandos(varComp, geradorCod);

			// No test matched: the ELSE statements run here, then control goes to the end.
			if(ListaComandosElse != null)
				ListaComandosElse.GerarComando(geradorCod);
			geradorCod.GerarSalto(labelfim);

			// Case bodies follow all tests; each opens with its start label, the target of its
			// tests, and ends with a jump to the common end label.
			ListaDeComandos listaComandos;
			
			foreach(Caso caso in m_listaCasos.ListaCasos){
				listaComandos = caso.ListaComandos;
			
				listaComandos.GerarLabelInicio(geradorCod);
				listaComandos.GerarComando(geradorCod);

				geradorCod.GerarSalto(labelfim);				
			}//foreach			
			
			
				geradorCod.GerarLabel(labelfim);
				GerenciadorSimbolos.LiberarVariavelTemporaria(varComp);
			

			
		}//GerarComando

		private class ListaDeCasos{
			private readonly ArrayList m_listaCasos;
			/// <summary>
			/// True when the next condition must open a new Caso; cleared by a case's first
			/// condition and set again once its statement list is attached.
			/// </summary>
			private bool m_bCriaNovoCaso;

			public ListaDeCasos (){
				m_listaCasos = new ArrayList();
				m_bCriaNovoCaso = true;
			}//ListaDeCasos

			public Caso UltimoCaso{
				get
				{
					return (Caso)m_listaCasos[m_listaCasos.Count - 1];
				}//get
			}//UltimoCaso

			public ArrayList ListaCasos{
				get
				{
					return m_listaCasos;
				}//get
			}//ListaCasos

			/// <summary>
			/// Example: for 1, 3..5 followed by statements, the constant opens a Caso, the range
			/// joins it, and SetListaComandos closes it so the next condition opens another.
			/// </summary>
			public void InserirCondicao(Simbolo constante, Coordenada referencia){
				if(m_bCriaNovoCaso){
					m_listaCasos.Add(new Caso(referencia));
					m_bCriaNovoCaso = false;
				}//if

				UltimoCaso.InserirConstante(constante);
			}//InserirCondicao

			public void InserirFaixa(Faixa faixa, Coordenada referencia){
				if(m_bCriaNovoCaso){
					m_listaCasos.Add(new Caso(referencia));
					m_bCriaNovoCaso = false;
				}//if

				UltimoCaso.InserirFaixa(faixa);
			}//InserirFaixa

			public void SetListaComandos(ListaDeComandos listaComandos){
				UltimoCaso.ListaComandos = listaComandos;
				m_bCriaNovoCaso = true;
			}//SetListaComandos
		}//ListaDeCasos

		private class Caso{
			/// <summary>
			/// Constants and Faixa ranges mixed in insertion order; their tests are emitted in that
			/// order.
			/// </summary>
			readonly ArrayList m_listaCondicoes;
			private ListaDeComandos m_listaComandos;
			readonly private Coordenada m_referencia;

			public Caso(Coordenada referencia){
				m_listaCondicoes = new ArrayList();
				m_referencia = referencia;
			}//Caso

			public ListaDeComandos ListaComandos{
				get
				{
					return m_listaComandos;
				}//get
				set
				{
					m_listaComandos = value;
				}//set
			}//ListaComandos

			public void InserirFaixa(Faixa faixa){
				if(faixa == null)
					throw new ArgumentNullException();

				m_listaCondicoes.Add(faixa);				
			}//InserirFaixa

			public void InserirConstante(Simbolo constante){
				if(constante == null)
					throw new ArgumentNullException();

				if(!constante.EhConstante)
					throw new ArgumentException();

				m_listaCondicoes.Add(constante);
			}//InserirConstante

			public void GerarSaltoParaListaComandos(Simbolo varComp, GeradorCodigo geradorCod){
				// Every condition jumps to the same start label of this case's statements, so any
				// match selects the case.
				Simbolo salto = ListaComandos.LabelInicio;
				
				foreach(object item in m_listaCondicoes)
					if(item is Simbolo){
						Simbolo constante = (Simbolo)item;						
						// Constants are cast to the selector's base type; if the cast leaves an
						// invalid type, no test is emitted.
						constante = geradorCod.GerarTypeCastImplicito(varComp.DataType.BaseType, constante);

						if(constante.DataType.EhValido)
							geradorCod.GerarSaltoCondicional(Operacao.JMP_EQ, varComp, constante, salto);
						
						GerenciadorSimbolos.LiberarVariavelTemporaria(constante);					
					}//if
					else if(item is Faixa){
						Faixa faixa = (Faixa)item;
						Simbolo inf = faixa.LimiteInferior;
						Simbolo sup = faixa.LimiteSuperior;

						inf = geradorCod.GerarTypeCastImplicito(varComp.DataType.BaseType, inf);
						sup = geradorCod.GerarTypeCastImplicito(varComp.DataType.BaseType, sup);

						
						// A range is tested as varComp >= inf AND varComp <= sup: selector 4 with
						// 3..5 gives true and true, so the jump is taken; three BOOL temporaries
						// hold the partial results and are released afterwards.
						if(inf.DataType.EhValido && sup.DataType.EhValido){
							Simbolo ge = GerenciadorSimbolos.AlocarVariavelTemporaria(BaseDataType.BOOL);
							Simbolo le = GerenciadorSimbolos.AlocarVariavelTemporaria(BaseDataType.BOOL);
							Simbolo and = GerenciadorSimbolos.AlocarVariavelTemporaria(BaseDataType.BOOL);

							geradorCod.GerarOperacaoBinaria(Operacao.GE, ge, varComp, inf);					
							geradorCod.GerarOperacaoBinaria(Operacao.LE, le, varComp, sup);
							geradorCod.GerarOperacaoBinaria(Operacao.AND, and, ge, le);

							geradorCod.GerarSaltoCondicional(
								Operacao.JMP_EQ, and, Simbolo.ConstanteTrue, salto);
							
							GerenciadorSimbolos.LiberarVariavelTemporaria(ge);
							GerenciadorSimbolos.LiberarVariavelTemporaria(le);
							GerenciadorSimbolos.LiberarVariavelTemporaria(and);
						}//if

						GerenciadorSimbolos.LiberarVariavelTemporaria(inf);
						GerenciadorSimbolos.LiberarVariavelTemporaria(sup);
					}//else if
					else throw new Exception();
			}//GerarSaltoParaListaComandos
		
		}//Caso
	}//ComandoCASE
}//LinguagemST.AnaliseSemantica.Comandos
