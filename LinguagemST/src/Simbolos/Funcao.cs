/*
 * Represents a function unit that has a return symbol and accepts only variables as input
 * parameters. It rejects every in-out and output parameter with an error. Equality looks only at
 * the return symbol.
 */
namespace LinguagemST.Simbolos
{
	using LinguagemST.Erros;
	using LinguagemST.Util;

	public class Funcao : ProgramOrganizationUnit
	{
		private readonly Simbolo m_varRetorno;

		public Funcao(string strNomePou, Simbolo varRetorno)
			: base(strNomePou)
		{
			m_varRetorno = varRetorno;
		}

		public Simbolo VarRetorno
		{
			get
			{
				return m_varRetorno;
			}
		}

		public override bool Equals(object funcao)
		{
			if (funcao == null)
				return false;
			else if (ReferenceEquals(this, funcao))
				return true;
			else if (GetType() != funcao.GetType())
				return false;
			else
			{
				Funcao f = (Funcao)funcao;
				// Only the return symbol is compared, so two functions with different names but
				// equal return symbols compare equal.
				return m_varRetorno.Equals(f.m_varRetorno);
			}
		}

		protected override bool validarParametroEntrada(Simbolo parametro, out Erro erro)
		{
			erro = null;

			if (parametro.EhVariavel)
				return true;

			erro = Erro.CriarTipoNaoPermitidoParaParametro(
				Coordenada.Nula, Nome, parametro.Nome);
			return false;
		}

		protected override bool validarParametroEntradaSaida(Simbolo parametro, out Erro erro)
		{
			// This fails for any symbol, so a function never gains in-out or output parameters.
			erro = Erro.CriarFunctionNaoSuportaParametro(new Coordenada());
			return false;
		}

		protected override bool validarParametroSaida(Simbolo parametro, out Erro erro)
		{
			erro = Erro.CriarFunctionNaoSuportaParametro(new Coordenada());
			return false;
		}
	}
}
