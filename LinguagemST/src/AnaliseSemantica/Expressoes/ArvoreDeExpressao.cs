/*
 * Base of expression nodes: keeps the source coordinate used for errors and an optional result
 * symbol, emits code that yields a result symbol, and builds conditional jumps on that result.
 */
using LinguagemST.Util;
using LinguagemST.Simbolos;

using LinguagemST.CodigoIntermediarios;

using LinguagemST.AnaliseSemantica.Util;

namespace LinguagemST.AnaliseSemantica.Expressoes
{
	internal abstract class ArvoreDeExpressao
	{
		//ATRIBUTO////////////////////
		private readonly Coordenada m_referencia;
		/// <summary>
		/// Null until assigned through Result; TemResultDefinida tests exactly this.
		/// </summary>
		private Simbolo m_result;

		public ArvoreDeExpressao(Coordenada referencia)
		{
			m_referencia = referencia;
		}
		/////////////////////////////
		public Coordenada Coordenada{
			get
			{ 
				return m_referencia;
			}//get
		}//Coordenada

		public Simbolo Result{
			get
			{
				return m_result;
			}//get
			set
			{
				m_result = value;
			}//set
		}//Result

		public bool TemResultDefinida{
			get
			{

				return m_result != null;
			}//get
		}//TemResultDefinida

		public abstract Simbolo GerarResultado(GeradorCodigo geradorCod);
		
		/// <summary>
		/// Default jump: evaluates the whole expression, then jumps to label when the result is
		/// true; subclasses may override this.
		/// </summary>
		public virtual void GerarSaltoCondicional(Simbolo label, GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = Coordenada;
			geradorCod.GerarSaltoSeVerdadeiro(
				this.GerarResultado(geradorCod), label);
		}//GerarSaltoCondicional


		/// <summary>
		/// Mirror of GerarSaltoCondicional that jumps when the result is false.
		/// </summary>
		public virtual void GerarSaltoCondicionalNegado(Simbolo label, GeradorCodigo geradorCod)
		{
			geradorCod.Coordenada = Coordenada;
			geradorCod.GerarSaltoSeFalso(
				this.GerarResultado(geradorCod), label);
		}//GerarSaltoCondicionalNegado
	}//ArvoreDeExpressao
}//LinguagemST.AnaliseSemantica.Expressoes
