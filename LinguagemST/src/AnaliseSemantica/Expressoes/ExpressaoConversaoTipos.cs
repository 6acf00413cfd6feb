/*
 * Explicit type conversion node, plus static helpers that run an implicit conversion on a given
 * intermediate code buffer through a fresh generator. The source expression is evaluated first.
 * Its value is then cast to the target base type and, when needed, implicitly on into the
 * destination chosen by the parent.
 */
using System;
using LinguagemST.Simbolos;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Util;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	/// <summary>
	/// Summary description for ExpressaoConversaoTipos.
	/// </summary>
	internal class ExpressaoConversaoTipos : ArvoreDeExpressao
	{
		readonly BaseDataType m_baseTypeOrigem;
		readonly BaseDataType m_baseTypeDestino;
		readonly ArvoreDeExpressao m_expOrigem;

		public ExpressaoConversaoTipos(ArvoreDeExpressao expOrigem, BaseDataType baseTypeOrigem, BaseDataType baseTypeDestino, Coordenada referencia)
			: base(referencia)
		{			
			// Both types must be valid and the target must be a concrete type, not a generic one;
			// otherwise construction throws ArgumentException.
			if(! baseTypeOrigem.EhValido)
				throw new ArgumentException();
			if(! baseTypeDestino.EhValido)
				throw new ArgumentException();
			if(baseTypeDestino.EhTipoGenerico())
				throw new ArgumentException();

			this.m_baseTypeOrigem = baseTypeOrigem;
			this.m_baseTypeDestino = baseTypeDestino;
			this.m_expOrigem = expOrigem;
		}

		public override Simbolo GerarResultado(GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = Coordenada;

			Simbolo oper = m_expOrigem.GerarResultado(geradorCod);
			
			DataType origem = m_baseTypeOrigem;
			if(origem.BaseType.EhANY)
				origem = oper.DataType;
			
			// If Result already has the target type, one explicit cast writes into it. Otherwise
			// the value is first cast explicitly to the target type and then implicitly into
			// Result; for example, a cast to INT assigned to a DINT variable takes both steps.
			if(TemResultDefinida)			
				return Result.DataType.Equals(m_baseTypeDestino) ? 
						geradorCod.GerarTypeCastExplicito(Result,oper) : 						
						geradorCod.GerarTypeCastImplicito(Result,
								geradorCod.GerarTypeCastExplicito(m_baseTypeDestino, oper));
			else
				return geradorCod.GerarTypeCastExplicito(m_baseTypeDestino, oper);			
		}

		public static Simbolo ConverterImplicitamente(Simbolo operOrigem, 
			BaseDataType tipoDestino, 
			CodigoIntermediario codigo,  
			Coordenada refOper)
		{
			// A new generator over the given code buffer lets callers outside a tree emit a
			// conversion; refOper is set as its coordinate before the cast.
			GeradorCodigo g = new GeradorCodigo(codigo);
			g.Coordenada = refOper;
			return g.GerarTypeCastImplicito(tipoDestino,operOrigem);
		}

		public static Simbolo ConverterImplicitamente(Simbolo operDestino, 
			Simbolo operOrigem, CodigoIntermediario codigo, 
			Coordenada coordenada)
		{
			// Same as the overload above, but the destination is an existing symbol instead of a
			// base type.
			GeradorCodigo g = new GeradorCodigo(codigo);
			g.Coordenada = coordenada;
			return g.GerarTypeCastImplicito(operDestino,operOrigem);
		}		

		private static Simbolo gerarConversaoTipo(Simbolo operDestino, Simbolo operOrigem, 
			CodigoIntermediario codigo,
			Coordenada coordenada)
		{
			DataType destinoDT = operDestino.DataType,
				origemDT = operOrigem.DataType;

			if(!origemDT.EhValido || ! destinoDT.EhValido)
				return Simbolo.SimboloIndefinido;

			if(origemDT.Equals(destinoDT))
			{	
				if(! operDestino.Equals(operOrigem))
				{					
					GerenciadorSimbolos.LiberarVariavelTemporaria(operOrigem);
					codigo.GravarMov(operDestino, operOrigem);
				}
			}
			else
			{	
				GerenciadorSimbolos.LiberarVariavelTemporaria(operOrigem);
				codigo.GravarTypeCast(operDestino, operOrigem);
			}

			return operDestino;
		}
	}
}
