/*
 * Represents one call of a function with its argument expressions and call coordinate. GerarCodigo
 * checks the argument count against the function's input parameters and, on a match, evaluates
 * each argument, casts it to its parameter's base type, loads the parameters, releases the
 * temporaries and emits the call, storing the value in a result symbol when one is given. A count
 * mismatch only records an error and emits no call.
 */
using System;
using LinguagemST.Util;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.AnaliseSemantica.Expressoes;

namespace LinguagemST.AnaliseSemantica.Util
{

	internal class ChamadaDeFuncao
	{
		//ATRIBUTO////////////////////
		//Label e Variavel de retorno
		private Simbolo m_simFuncao;

		//Lista de expressoes para os parametros de entrada
		private ListaDeExpressoes m_listaExpressoes;
		
		//Coordenada da chmada da funcao
		//Coordenada usada pela mensagens de erro
		private Coordenada m_referencia;
		//////////////////////////////
		//METODO//////////////////////
		public ChamadaDeFuncao(Simbolo simFuncao, ListaDeExpressoes listaExpressoes, Coordenada referencia)
		{			
			// The function symbol and argument list are required, and the symbol must denote a
			// function.
			if(simFuncao == null)
				throw new ArgumentNullException();
			
			if(listaExpressoes == null)
				throw new ArgumentNullException();

			if(!simFuncao.EhFuncao)
				throw new ArgumentException();

			m_simFuncao = simFuncao;
			m_listaExpressoes = listaExpressoes;
			m_referencia = referencia;
		}//ChamadaDeFuncao

		public Simbolo SimboloFuncao{
			get
			{
				return m_simFuncao;
			}//get
		}//SimboloFuncao

		public Coordenada Coordenada{
			get
			{
				return m_referencia;
			}//get
		}//Coordenada

		/// <summary>
		/// Statement form: the call's value is not stored.
		/// </summary>
		public void GerarCodigo(GeradorCodigo geradorCod){
			GerarCodigo(geradorCod, null);
		}//GerarCodigo

		public void GerarCodigo(GeradorCodigo geradorCod, Simbolo result){	

			geradorCod.Coordenada = Coordenada;

			if(!m_simFuncao.EhFuncao)								
				return;
			
			// Counts are compared first: foo(1,2) against three inputs records a too-few error,
			// foo(1,2,3,4) a too-many error, and neither emits the call.
			Funcao funcao = m_simFuncao.Funcao;
			
			//Variaveis para os prametros de entrada
			//De idex zero ate o no. de parametros
			//Cada idex guarda o resultado da expressoao do respectivo index da
			//lista de parametros de entrada da funcao
			
			//Caso Numero de parametros de entrada e maior do que o da lista de expresso
			//Eh inserido erro 
			//foo (1,2) mas foo = (x :int; y : int; z : int)
			
			//Caso Numero de parametros de entrada e menor do que o da lista de expresso
			//Eh inserido erro 
			//foo (1,2,3,4) mas foo = (x : int; y : int; z : int)
			if(funcao.ParametrosEntrada.Quantidade < m_listaExpressoes.Quantidade)
				ListaDeErros.Instancia.Inserir(Erro.CriarChamadaDeFuncaoComParametrosAMais(
					                               m_referencia, 					                               
					                               m_simFuncao.Nome));
			else if(funcao.ParametrosEntrada.Quantidade > m_listaExpressoes.Quantidade)
				ListaDeErros.Instancia.Inserir(Erro.CriarChamadaDeFuncaoComParametrosAMenos(
					                               m_referencia, 					                               
					                               m_simFuncao.Nome));
			else{
				int iCantidadeParametros = funcao.ParametrosEntrada.Quantidade;
				Simbolo[] listaParametros = new Simbolo[iCantidadeParametros];

				int iIndex = 0;

				// All arguments are evaluated and cast before any parameter is loaded, so code for
				// nested calls inside arguments comes before this call's loads; argument i pairs
				// with input parameter i.
				foreach(ArvoreDeExpressao exp in m_listaExpressoes.Expressoes){
					listaParametros[iIndex] = geradorCod.GerarTypeCastImplicito(
						funcao.ParametrosEntrada[iIndex].DataType.BaseType, 
						exp.GerarResultado(geradorCod));	
					
					iIndex++;	
				}//foreach
				
				//Ja criados os codigos de cada expressao que gerou o parametro de entrada
				//Gera codigo para cargar os parametros de entrada
				//
				iIndex = 0;
				foreach(Simbolo par in listaParametros){						
					geradorCod.GerarCargaParametro(funcao.ParametrosEntrada[iIndex++], par);					
					// Each argument result is released right after its load.
					GerenciadorSimbolos.LiberarVariavelTemporaria(par);
				}//foreach			

				// A non-null result receives the returned value; null emits the call alone.
				if(result != null)
					geradorCod.GerarChamadaFuncao(result, m_simFuncao);	
				else
					geradorCod.GerarChamadaFuncao(m_simFuncao);				
				
			}//ParametrosEntrada...
		}//GerarCodigo
	}//ChamadaDeFuncao
}
