/*
 * Root node for a function or program: it owns the body statements and their start and end labels.
 * While generating the body it installs itself as the RETURN target, selects the POU's symbol
 * scope and discards temporaries. For programs flagged EhModuloFuncao it wraps the body in
 * parameter load and unload code. It ends with a function return or end-of-program instruction,
 * and for functions it reports an error when the body never writes the return variable.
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

	/// <summary>
	/// Program	root of the syntax tree
	/// </summary>
	internal class BlocoDePrograma : ArvoreDeComando
	{
		//Atributo///////////////////
		//Simbolo
		//Lista de Comandos
		//Label de inicio do programa e fim
		readonly private Simbolo m_simPou;
		readonly private ListaDeComandos m_listaComandos;
		/// <summary>
		/// RETURN target that was active before this block; set only during GerarComando so it can
		/// be restored afterwards.
		/// </summary>
		private BlocoDePrograma m_blocoReturn;
		//Metodo/////////////////////

		public BlocoDePrograma(Simbolo simPou)
		{			
			if(simPou == null) 
				throw new ArgumentNullException();

			if(!simPou.EhFuncao && !simPou.EhPrograma)
				throw new ArgumentException();

			m_simPou = simPou;
			m_listaComandos = new ListaDeComandos();

			// Labels derive from the POU name; the end label appends _FIM, so a POU named P gets P
			// and P_FIM.
			LabelInicio = Simbolo.CriarLabel(m_simPou.Nome, string.Empty);
			LabelFim = Simbolo.CriarLabel(m_simPou.Nome + "_FIM", string.Empty);
		}//BlocoDePrograma

		public Simbolo Pou{
			get
			{
				return m_simPou;			
			}//get
		}//Pou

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

		public void Inserir(ArvoreDeComando comando)
		{
			m_listaComandos.Inserir(comando);			
		}//Inserir

		public override void GerarComando(GeradorCodigo geradorCod)
		{								
			bool bIsPRG = 
				m_simPou.EhPrograma ? m_simPou.Programa.EhModuloFuncao : false;

			// Registers this block as the RETURN target for the body, keeping the previous target
			// to restore once the body is emitted.
			m_blocoReturn = ComandoRETURN.ComutarBloco(this);
			
			if(m_simPou.EhPrograma)
				GerenciadorSimbolos.SetEscopo("PROGRAM");			
			else
				GerenciadorSimbolos .SetEscopo(m_simPou.Nome);
									
			// Temporaries start empty for each POU body, after its scope is selected.
			GerenciadorSimbolos.DescartarTodasVarTemp();

			if(TemLabelInicio)
				geradorCod.GerarLabel(LabelInicio);

			if(bIsPRG){
				// With 2 inputs and 1 in-out parameter this passes 3 and the inputs, then 2 and
				// the in-out parameters, then the outputs to check.
				geradorCod.Codigo.GravarLoadParamIn(
					m_simPou.Programa.ParametrosEntrada.Quantidade + 
					m_simPou.Programa.ParametrosEntradaSaída.Quantidade,
				    m_simPou.Programa.ParametrosEntrada.ToArray());
				geradorCod.Codigo.GravarLoadParamInOut(
					m_simPou.Programa.ParametrosEntrada.Quantidade,
					m_simPou.Programa.ParametrosEntradaSaída.ToArray());
				geradorCod.Codigo.GravarCheckParamOut(
					m_simPou.Programa.ParametrosSaída.ToArray());
			}//if

			m_listaComandos.GerarComando(geradorCod);
		
			// Undoes the setup in reverse: RETURN target first, then the global scope.
			ComandoRETURN.ComutarBloco(m_blocoReturn);
			m_blocoReturn = null;

			GerenciadorSimbolos.SetEscopoGlobal();			
		
			if(TemLabelFim)
				geradorCod.GerarLabel(LabelFim);
			
			if(bIsPRG){
				geradorCod.Codigo.GravarUnloadParamInOut(
					m_simPou.Programa.ParametrosEntrada.Quantidade,
					m_simPou.Programa.ParametrosEntradaSaída.ToArray());
				geradorCod.Codigo.GravarUnloadParamOut(
					m_simPou.Programa.ParametrosSaída.ToArray());
			}

			if(m_simPou.EhFuncao)
				geradorCod.GerarReturn(m_simPou);		
			else if(m_simPou.EhPrograma)
				geradorCod.GerarEndProgram();

			// Runs after all code is emitted; a function whose body has no statement writing its
			// return variable gets an error at its declaration.
			if(m_simPou.EhFuncao && !VerificarEscritaEm(m_simPou.Funcao.VarRetorno))
				ListaDeErros.Instancia.Inserir(Erro.CriarFuncaoNaoRetornaValor(
					                               m_simPou.CoordDeclaracao, m_simPou.Nome));
		}//GerarComando		

		public override bool VerificarEscritaEm(Simbolo variavel)
		{
			return m_listaComandos.VerificarEscritaEm(variavel);
		}//VerificarEscritaEm

	}//BlocoDePrograma

	
}//LinguagemST.AnaliseSemantica.Comandos
