/*
 * Base for program units. It holds a required name and three parameter lists, each wired to its
 * own overridable validation method. A list calls that method on every insert, so a subclass sets
 * the rules by overriding it. The base versions throw NotSupportedException, so inserting into a
 * plain unit fails.
 */
namespace LinguagemST.Simbolos
{
	using LinguagemST.Erros;
	using System;

	public class ProgramOrganizationUnit
	{
		private readonly Parametros m_parametrosEntrada;
		private readonly Parametros m_parametrosEntradaSaida;
		private readonly Parametros m_parametrosSaida;
		private readonly string m_strNomePou;

		public ProgramOrganizationUnit(string strNomePou)
		{
			if (strNomePou == null)
				throw new ArgumentNullException();

			m_strNomePou = strNomePou;
			// The delegates bind to this object's overriding methods. Those methods run only
			// later, on insertion, after the derived constructor has set its own fields.
			m_parametrosEntrada = new Parametros(
				new Parametros.ValidarParametro(validarParametroEntrada));
			m_parametrosEntradaSaida = new Parametros(
				new Parametros.ValidarParametro(validarParametroEntradaSaida));
			m_parametrosSaida = new Parametros(
				new Parametros.ValidarParametro(validarParametroSaida));
		}

		public string Nome
		{
			get
			{
				return m_strNomePou;
			}
		}

		protected virtual bool validarParametroEntrada(Simbolo parametro, out Erro erro)
		{
			throw new NotSupportedException();
		}

		protected virtual bool validarParametroEntradaSaida(Simbolo parametro, out Erro erro)
		{
			throw new NotSupportedException();
		}

		protected virtual bool validarParametroSaida(Simbolo parametro, out Erro erro)
		{
			throw new NotSupportedException();
		}

		public Parametros ParametrosEntrada
		{
			get
			{
				return m_parametrosEntrada;
			}
		}

		public Parametros ParametrosEntradaSaída
		{
			get
			{
				return m_parametrosEntradaSaida;
			}
		}

		public Parametros ParametrosSaída
		{
			get
			{
				return m_parametrosSaida;
			}
		}
	}
}
