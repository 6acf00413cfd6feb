/*
 * Checks the parameters of a program unit against a flag set at construction and against per-list
 * limits. Inputs and in-out parameters share one limit of 10, and outputs have their own limit of
 * 10. Every accepted parameter must be non-BOOL and belong to a unit built as a function module.
 */
namespace LinguagemST.Simbolos
{
	using LinguagemST.Erros;
	using LinguagemST.Util;

	public class Programa : ProgramOrganizationUnit
	{
		private static readonly int c_LimiteParametros = 10;
		private readonly bool m_ehModuloFuncao;

		public Programa(string strNomePou, bool ehModuloFuncao)
			: base(strNomePou)
		{
			m_ehModuloFuncao = ehModuloFuncao;
		}

		public bool EhModuloFuncao
		{
			get
			{
				return m_ehModuloFuncao;
			}
		}

		private bool validarComum(Simbolo parametro, out Erro erro)
		{
			// A unit built without the function-module flag rejects every parameter, whatever its
			// type.
			if (!m_ehModuloFuncao)
			{
				erro = Erro.CriarProcedimentoNaoPermiteParametro(Coordenada.Nula);
				return false;
			}
			else if (parametro.DataType.BaseType.EhBOOL)
			{
				erro = Erro.CriarTipoNaoPermitidoParaParametro(
					Coordenada.Nula, Nome, parametro.Nome);
				return false;
			}

			erro = null;
			return true;
		}

		protected override bool validarParametroEntrada(Simbolo parametro, out Erro erro)
		{
			// With 6 inputs and 4 in-out parameters the sum is 10, so an 11th of either kind is
			// rejected before the type checks run.
			if ((ParametrosEntrada.Quantidade + ParametrosEntradaSaída.Quantidade) >= c_LimiteParametros)
			{
				erro = Erro.CriarNumeroParametrosEntradaSaidaInvalido(Coordenada.Nula);
				return false;
			}
			else
				return validarComum(parametro, out erro);
		}

		protected override bool validarParametroEntradaSaida(Simbolo parametro, out Erro erro)
		{
			// In-out parameters go through the input check, so they count toward the same shared
			// limit of 10.
			return validarParametroEntrada(parametro, out erro);
		}

		protected override bool validarParametroSaida(Simbolo parametro, out Erro erro)
		{
			if (ParametrosSaída.Quantidade >= c_LimiteParametros)
			{
				erro = Erro.CriarNumeroParametrosSaidaInvalido(Coordenada.Nula);
				return false;
			}
			else
				return validarComum(parametro, out erro);
		}
	}
}
