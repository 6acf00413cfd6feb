/*
 * Statement wrapper for a function call whose value is discarded: sets the call's coordinate,
 * emits a line marker and generates the call without a result symbol.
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

	internal class ComandoChamadaDeFuncao: ArvoreDeComando
	{
		private readonly LinguagemST.AnaliseSemantica.Util.ChamadaDeFuncao m_chamadaFuncao;

		public ComandoChamadaDeFuncao(ChamadaDeFuncao chamadaFuncao)
		{
			if(chamadaFuncao == null)
				throw new ArgumentException();

			m_chamadaFuncao = chamadaFuncao;
		}//ComandoChamadaDeFuncao

		public override void GerarComando(GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = m_chamadaFuncao.Coordenada;
			// The line marker precedes the argument code, so it covers the whole call.
			geradorCod.GerarLine();
			m_chamadaFuncao.GerarCodigo(geradorCod);			
		}//GerarComando
	}//ComandoChamadaDeFuncao
}//LinguagemST.AnaliseSemantica.Comandos
