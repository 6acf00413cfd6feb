/*
 * Collects compile errors in a shared list that is created on first use. Limpar swaps in a fresh
 * list, so a reference taken before Limpar keeps the old errors. Inserir skips an error when the
 * last inserted one reports it as a duplicate.
 */
namespace LinguagemST.Erros
{
	using System;
	using System.Collections;

	public class ListaDeErros
	{
		private static ListaDeErros m_instancia;
		private int m_iQuantidaDeErros;
		private ArrayList m_listaDeErros;
		private Erro m_ultimoErro;
		private bool m_temErrosLexicos;
		private bool m_temErrosSintaticos;
		private bool m_temErrosSemanticos;

		public ListaDeErros()
		{
			m_listaDeErros = new ArrayList();
		}

		public static ListaDeErros Instancia
		{
			get
			{
				if (m_instancia == null)
					m_instancia = new ListaDeErros();

				return m_instancia;
			}
		}

		public int QuantidadeDeOcorrencias
		{
			get
			{
				return m_iQuantidaDeErros;
			}
		}

		public int QuantidadeDeErros
		{
			get
			{
				return m_iQuantidaDeErros;
			}
		}

		public int QuantidadeDeWarnings
		{
			get
			{
				return 0;
			}
		}

		public static bool TemErros
		{
			get
			{
				// Reads only the shared instance, so errors added to a separately constructed list
				// are not seen here.
				return (Instancia.m_iQuantidaDeErros > 0);
			}
		}

		public Erro[] GetErros()
		{
			Erro[] err = new Erro[m_listaDeErros.Count];
			m_listaDeErros.CopyTo(err);

			return err;
		}

		public static void Limpar()
		{
			m_instancia = new ListaDeErros();
		}

		public void Inserir(Erro erro)
		{
			// Only the most recent error is checked, so a duplicate of an earlier, non-adjacent
			// error is still added and counted.
			if ((m_ultimoErro == null) || (!m_ultimoErro.EhErroDuplicado(erro)))
			{
				m_listaDeErros.Add(erro);
				m_iQuantidaDeErros++;
				m_ultimoErro = erro;
			}
		}
	}
}
