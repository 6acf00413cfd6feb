/*
 * Collects the occurrences found while checking modules and counts them by kind. Add stores a
 * clone and GetOcorrencia returns a clone, so callers can reuse or change the objects they pass in
 * and get back without touching the stored entries. SetModuloFaixaOcorrencia is the one path that
 * changes stored entries in place: it stamps a module name on a range of entries added earlier.
 * Ocorrencias hands back a copy of the list that still shares the occurrence objects.
 */
using System;
using System.Collections;

/// <summary>
/// Namespace Verificador.
/// </summary>'
namespace PelvaBex.Verificador
{
	/// <summary>
	/// Classe responsável pela representação de uma listas de ocorrências de verificação de módulos.
	/// Data Estruturada - esta classe guarda a lista de ocorrências por ponteiro.
	/// Data de Criação - 15/09/2005.
	/// Responsabilidade - As ocorrências podem ser de três tipos = erro, warning e critico, ou seja,
	/// as não permitidas(erro), permitidas, mas com aviso(waning) e as perigosas que irao interferir na Next.
	/// </summary>
	public class KListaDeOcorrVerificacao
	{
		//---- Membros ------------------------------------------------
		/// <summary>
		/// Lista de ocorrências encontradas.
		/// </summary>
		private ArrayList m_ALista = new ArrayList();
		//--------------------------------------------------------

		/// <summary>
		/// Construtor.
		/// </summary>
		public KListaDeOcorrVerificacao()
		{
		}
		/// <summary>
		/// Método responsável pela adicição de uma ocorrência a lista.
		/// </summary>
		/// <param name="ocorrencia">Ocorrência a adicionar.</param>
		/// <returns>true, a ocorrência foi adicionada.</returns>
		public bool Add(KOcorrVerificacaoUnit ocorrencia)
		{
			// Because of the clone, a caller can keep one occurrence object, change its
			// description and add it again, and each Add stores a separate snapshot.
			// KVerificadorEnvioModulo relies on this. The method always returns true.
			m_ALista.Add(ocorrencia.Clone());
			return true;
		}
		/// <summary>
		/// Método responsável pelo retorno da quantidade de ocorrências encontradas.
		/// </summary>
		/// <returns>A quantidade de ocorrências.</returns>
		public  int GetQtdOcorrencias()
		{
			return m_ALista.Count;
		}
		/// <summary>
		/// Método responsável por retornar a quantidade de erros encontrados na lista.
		/// </summary>
		/// <returns>Quantidade de erros.</returns>
		public int GetQtdErros()
		{
			int iCont = 0;
			for(int i=0; i<m_ALista.Count; i++)
			{
				// GetOcorrencia clones each entry, so a count makes one throwaway copy per
				// element. Entries of kind tovIndefinido are counted by none of the three
				// counters.
				if(GetOcorrencia(i).GetTipo() == KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro)
				{
					iCont++;
				}
			}
			return iCont;
		}
		/// <summary>
		/// Método responsávelpor retornar a quantidade de warning encontrados na lista.
		/// </summary>
		/// <returns>Quantidade de advertencia.</returns>
		public int GetQtdWarnings()
		{
			int iCont = 0;
			for(int i=0; i<m_ALista.Count; i++)
			{
				// Only tovWarning entries are counted here. tovWarningCritico entries are counted
				// by GetQtdWarningsCriticos, so the two counts never overlap.
				if(GetOcorrencia(i).GetTipo() == KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarning)
				{
					iCont++;
				}
			}
			return iCont;
		}
		/// <summary>
		/// Método responsável por retornar a quantidade de advertencisa crítica encontrados na lista.
		/// </summary>
		/// <returns>Quantidade de advertencia crítica.</returns>
		public int GetQtdWarningsCriticos()
		{
			int iCont = 0;
			for(int i=0; i<m_ALista.Count; i++)
			{
				if(GetOcorrencia(i).GetTipo() == KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarningCritico)
				{
					iCont++;
				}
			}
			return iCont;
		}
		/// <summary>
		/// Método responsável por zerar a lista de ocorrências encontradas.
		/// </summary>
		public void ZerarLista()
		{
			m_ALista.Clear();
		}
		/// <summary>
		/// Método responsável por retornar uma ocorrência da lista.
		/// </summary>
		/// <param name="iOcorrencia">Ocorrência a retornar.</param>
		/// <returns>Uma cópia da ocorrência encontrada.</returns>
		public KOcorrVerificacaoUnit GetOcorrencia(int iOcorrencia)
		{
			// The result is a copy, so setting the type, module or description on it leaves the
			// stored entry unchanged. An index outside the list makes ArrayList throw
			// ArgumentOutOfRangeException.
			return ((KOcorrVerificacaoUnit)(m_ALista[iOcorrencia])).Clone();
		}
		/// <summary>
		/// Método responsável por suar o nome do módulo em uma faixa da lista de ocorrências encontradas.
		/// </summary>
		/// <param name="iPrimeiraOcorrencia">Ocorrência inicial da faixa a ser utilizada.</param>
		/// <param name="iQtdOcorrencia">Quantidade de ocorrência.</param>
		/// <param name="strNomeModulo">Nome do módulo a ser adicionado na faixa.</param>
		/// <returns>true, se a qtde e faixa fornecida é válida, false, faixa não válida.</returns>
		public bool SetModuloFaixaOcorrencia(int iPrimeiraOcorrencia, int iQtdOcorrencia, string strNomeModulo)
		{
			// The range is half-open. A start of 3 with a count of 2 touches indexes 3 and 4, and
			// it returns false if the list has fewer than 5 entries. A count of zero succeeds and
			// changes nothing.
			int iUltimaOcorrencia = iPrimeiraOcorrencia + iQtdOcorrencia;
			if(iUltimaOcorrencia > m_ALista.Count)
			{
				return false;
			}
			// Entries are changed directly in m_ALista, not through GetOcorrencia, because that
			// method would change only a copy.
			for (int i=iPrimeiraOcorrencia; i < iUltimaOcorrencia; i++)
			{
				((KOcorrVerificacaoUnit)(m_ALista[i])).SetModulo(strNomeModulo);
			}
			return true;
		}
		/// <summary>
		/// Método responsável por retornar a lista de ocorrêncas encontradas.
		/// Esta lista é um clone da lista existente, devendo ser tratada pelo atributo.
		/// Lista("Lista do Modulo Programação", (Lista de Verificações)[Ocorrencias(Linha1, Linha2)...] )
		/// </summary>
		public ArrayList Ocorrencias
		{
			get
			{
				// ArrayList.Clone is shallow. Adding to or removing from the returned list leaves
				// this list intact, but changing an element there also changes the stored
				// occurrence.
				return (ArrayList)(m_ALista.Clone());
			}
		}
	}
} // fim do namespace PelvaBex.Verificador.
