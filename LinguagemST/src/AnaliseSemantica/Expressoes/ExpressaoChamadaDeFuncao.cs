/*
 * Function call node that emits the call and hands back the symbol holding its return value.
 */
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Simbolos;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	/// <summary>
	/// Summary description for ExpressaoChamadaDeFuncao.
	/// </summary>
	internal class ExpressaoChamadaDeFuncao : ArvoreDeExpressao
	{
		ChamadaDeFuncao m_chamadaFuncao;
		
		public ExpressaoChamadaDeFuncao(ChamadaDeFuncao chamadaFuncao)
			: base(chamadaFuncao.Coordenada)			
		{
			if(chamadaFuncao == null)
				throw new System.ArgumentNullException();

			this.m_chamadaFuncao = chamadaFuncao;
		}

		public override Simbolo GerarResultado(GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = Coordenada;
			Simbolo op;
			// With no preset destination, a temporary of the function's return base type is
			// allocated; otherwise the call writes straight into Result.
			if(Result == null)
				op = GerenciadorSimbolos.AlocarVariavelTemporaria(m_chamadaFuncao.SimboloFuncao.Funcao.VarRetorno.DataType.BaseType);
			else
				op = Result;

			m_chamadaFuncao.GerarCodigo(geradorCod, op);
			return op;
		}
	}
}
