/*
 * Stores tokens in insertion order with a cursor that the parser moves forward by matching token
 * types. Atual, Ultimo and Penultimo read at the cursor and one and two places behind it, and
 * throw when that position lies outside the list. TestarProximo peeks one token ahead without
 * moving.
 */
namespace LinguagemST.Tokens
{
	using System;
	using System.Collections;

	public class ListaDeTokens
	{
		private int m_iIndiceTokenAtual = 0;
		private ArrayList m_listaDeTokens = new ArrayList();

		public ListaDeTokens()
		{
		}

		private Token getToken(int iIndice)
		{
			return (Token)m_listaDeTokens[iIndice];
		}

		public int Quantidade
		{
			get
			{
				return m_listaDeTokens.Count;
			}
		}

		public bool TemUltimo
		{
			get
			{
				return (m_iIndiceTokenAtual > 0);
			}
		}

		public Token Atual
		{
			get
			{
				return getToken(m_iIndiceTokenAtual);
			}
		}

		public Token Ultimo
		{
			get
			{
				return getToken(m_iIndiceTokenAtual - 1);
			}
		}

		public Token Penultimo
		{
			get
			{
				return getToken(m_iIndiceTokenAtual - 2);
			}
		}

		public Token[] GetTokens()
		{
			Token[] tokens = new Token[m_listaDeTokens.Count];
			m_listaDeTokens.CopyTo(tokens);

			return tokens;
		}

		public void Inserir(Token token)
		{
			if (token == null)
				throw new ArgumentNullException();

			m_listaDeTokens.Add(token);
		}

		public bool TestarProximo(TipoDeToken tipo)
		{
			if ((m_iIndiceTokenAtual + 1) < m_listaDeTokens.Count)
			{
				if (tipo == getToken(m_iIndiceTokenAtual + 1).Tipo)
					return true;

				return false;
			}

			return false;
		}

		/// <summary>
		/// Reading Atual after the cursor has passed the last token throws, so matching must stop
		/// at the end of the list.
		/// </summary>
		public bool Combinar(TipoDeToken tipo)
		{
			if (tipo == Atual.Tipo)
			{
				m_iIndiceTokenAtual++;
				return true;
			}

			return false;
		}

		public bool Combinar(TipoDeToken tipo1, TipoDeToken tipo2)
		{
			if (Combinar(tipo1))
			{
				if (Combinar(tipo2))
					return true;

				// Undoes the first match, so a half-matched pair leaves the cursor where it
				// started.
				m_iIndiceTokenAtual--;
			}

			return false;
		}
	}
}
