/*
 * Generates the variable sections of a unit in a fixed order and zero-fills the memory taken by
 * output and local variables with one memset. It then emits the initial values of the local
 * declarations.
 */
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Simbolos;

namespace LinguagemST.AnaliseSemantica.Comandos
{
	/// <summary>
	/// Summary description for DeclaracoesVariaveis.
	/// </summary>
	internal class DeclaracoesVariaveis : ArvoreDeComando
	{
		private readonly ListaDeComandos m_decVars;
		private readonly ListaDeComandos m_decVarsInput;
		private readonly ListaDeComandos m_decVarsInOut;
		private readonly ListaDeComandos m_decVarsOutput;

		public DeclaracoesVariaveis(ListaDeComandos decVars, ListaDeComandos decVarsInput, ListaDeComandos decVarsInOut, ListaDeComandos decVarsOutput)
		{			
			this.m_decVars = decVars;
			this.m_decVarsInput = decVarsInput;
			this.m_decVarsOutput = decVarsOutput;
			this.m_decVarsInOut = decVarsInOut;
		}

		public override void GerarComando(GeradorCodigo geradorCod)
		{
			if(m_decVarsInput != null)
				m_decVarsInput.GerarComando(geradorCod);

			if(m_decVarsInOut != null)
				m_decVarsInOut.GerarComando(geradorCod);

			// Inputs and in-outs are generated before this mark, so only output and local symbols
			// fall inside the zero-filled span. For example, a mark of 100 and a final address of
			// 116 clear 16 units starting at 100.
			int proximoEndereco = Simbolo.ProximoEndereco;
			
			if(m_decVarsOutput != null)
				m_decVarsOutput.GerarComando(geradorCod);

			if(m_decVars != null)
				m_decVars.GerarComando(geradorCod);

			int finalEndereco = Simbolo.ProximoEndereco;

			int size = finalEndereco - proximoEndereco;

			if(size > 0)
				geradorCod.Codigo.GravarMemSet(proximoEndereco, size, 0x0);

			// This runs after the memset, so explicit initial values overwrite the zeros; only the
			// local list is initialised.
			if(m_decVars != null)
				foreach(ListaDeComandos listaDC in m_decVars)
					foreach(DeclaracaoVariaveis decVariaveis in listaDC)
						decVariaveis.InicializarVariaveis(geradorCod);
		}
	}
}
