/*
 * Holds the open projects in one list shared by the whole program and reached through GetInstance.
 * Projects are keyed by their file name, so two projects with the same name cannot both be held.
 * The list is sorted by that key, so an index means a position in name order, and it shifts as
 * projects are added or removed.
 */
using System;
using System.Collections;

namespace PelvaBex.Projeto_Kernel
{
	/// <summary>
	/// Pattern Init Once. Classe que armazena vários projetos.
	/// </summary>
	public class KSolution
	{
		// Pattern Init Once
		private static KSolution c_solution;

		// Lista de projetos que irá formar o Solution
		private SortedList m_listaPtojetos = new SortedList();

		/// <summary>
		/// Construtor para impedir uma implementação explícita de um construtor default.
		/// Ele é privado pq está aplicando o Pattern Init Once
		/// </summary>
		private KSolution()
		{
		}

		/// <summary>
		/// Retorna a única instância desta classe.
		/// </summary>
		/// <remarks>
		/// Como não instancia-se mais a classe em lugar nenhum, esta função cria a instância da classe caso ela seja <c>null</c>.
		/// Caso ela já tenha sido criada, esta função retorna apenas a instância criada anteriormente.
		/// Ela foi construída desta maneira para não ser possível implementar mais de uma instância desta classe.
		/// </remarks>
		/// <returns>retorna <c>c_solution</c>.</returns>
		public static KSolution GetInstance()
		{
			// The instance is created on the first call and reused afterwards.
			if (c_solution == null)
			{
				c_solution = new KSolution();
			}
			return c_solution;   
		}

		/// <summary>
		/// Adiciona um projeto a lista
		/// </summary>
		/// <returns>Retorna false se o projeto já existir</returns>
		public bool Add(KProjeto projeto)
		{
			// The key is GetNome() at the moment of adding, such as "Linha.mtxe"; renaming the
			// project later does not change its key.
			if (!m_listaPtojetos.Contains(projeto.GetNome()))
			{
				m_listaPtojetos.Add(projeto.GetNome(), projeto);
				return true;
			}
			return false; // o projeto já existe.
		}

		/// <summary>
		/// Remove um projeto da lista de projetos a partir do nome
		/// </summary>
		/// <param name="strNome">Nome do projeto</param>
		/// <returns>Retorna false se o projeto não for localizado</returns>
		public bool Remove(string strNome)
		{
			// Looks the project up by the key it was added under.
			if (m_listaPtojetos.ContainsKey(strNome))
			{
				m_listaPtojetos.Remove(strNome);
				return true;
			}
			return false;  // Projeto não localizado.
		}

		/// <summary>
		/// Remove um projeto da lista de projetos a partir do index
		/// </summary>
		/// <param name="index">Número do projeto na lista de projetos que será removido</param>
		/// <returns>Retorna false se o projeto não for localizado</returns>
		public bool Remove(int index)
		{
			// Indexes count in name order: with "A.mtxe" and "B.mtxe" held, index 1 is "B.mtxe".
			if ( (index >= 0) && (index < m_listaPtojetos.Count) )
			{
				m_listaPtojetos.RemoveAt(index);
				return true;
			}
			return false;  // Projeto não localizado.
		}

		/// <summary>
		/// Retorna o projeto da lista de projetos a partir do index.
		/// </summary>
		/// <param name="index">Número do projeto na lista de projetos.</param>
		/// <returns>Instância do projeto, por default retorna null caso o projeto não seja localizado.</returns>
		public KProjeto Get(int index)
		{
			if ( (index >= 0) && (index < m_listaPtojetos.Count) )
			{
				// GetByIndex returns the project at that sorted position.
				return (KProjeto)m_listaPtojetos.GetByIndex(index);
			}
			return null;  // Projeto não localizado.
		}

		/// <summary>
		/// Salva uma instância do projeto na lista de projetos do Soluutios.
		/// </summary>
		/// <param name="projeto">Instância do projeto a ser salvo</param>
		/// <param name="index">Número do projeto na lista de projetos</param>
		/// <returns>Returna true caso consiga salvar o projeto</returns>
		public bool Set(KProjeto projeto, int index)
		{
			// Replaces the project at that position, while the key stays the name the old project
			// was added under.
			if ( (index >= 0) && (index < m_listaPtojetos.Count) )
			{
				m_listaPtojetos.SetByIndex(index,projeto);
				return true;
			}
			return false;  // Projeto não localizado.
		}
	}
}
