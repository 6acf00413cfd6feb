/*
 * Keeps a list of tags, each pairing a name with an operand, and finds them by operand or by name
 * ignoring case. Entries are stored and returned as clones. Adicionar and SetTag keep names and
 * operands unique, and when they refuse a request they return an error text from KStringTable.
 */
using System;
using System.Collections;

namespace Drabevex
{	
	[Serializable]
	public class CListaTags
	{
		#region Construtores

		public CListaTags()
		{
		}
		#endregion

		#region métodos para serialização

		/// <summary>
		/// Refuses a tag whose non-empty name exactly matches an existing name, or whose operand
		/// equals an existing operand; empty names may repeat. Stores a clone of the tag.
		/// </summary>
		public bool Adicionar( KTag tag, out string strErro )
		{
			strErro = string.Empty;
			foreach( KTag item in m_lstListaTags )
			{
				if (	tag.GetTag() != "" && 
						tag.GetTag() == item.GetTag())
				{
					strErro = KStringTable.GetInstance().GetString("IDS_TAG_EXISTENTE");
					strErro += " " + tag.GetDrabevex().ToString() + " " +tag.GetTag();
					return false;
				}
				if (tag.GetDrabevex().Equals( item.GetDrabevex() ))
				{
					strErro = KStringTable.GetInstance().GetString("IDS_OPER_EXISTENTE");
					return false;
				}
			}
			m_lstListaTags.Add( tag.Clone() ); 
			return true;
		}
		
		public bool Adicionar( KTag tag )
		{
			string result;
			return Adicionar(tag, out result);
		}

		/// <summary>
		/// With isConsiste false, the tag is added without any duplicate check.
		/// </summary>
		public bool Adicionar( KTag tag, bool isConsiste )
		{
			if (isConsiste)
				return Adicionar(tag.Clone());
			else
			{
				m_lstListaTags.Add(tag.Clone());
				return true;
			}
		}

		/// <summary>
		/// First looks for the same name. If the operand also matches, the entry is replaced; if
		/// the operand differs, a non-empty name is refused and an empty name falls through. Next,
		/// any entry with an equal operand is replaced, which renames it: {"A", op} updated with
		/// {"B", op} becomes {"B", op}. If neither pass finds a match, an error is returned.
		/// </summary>
		public bool SetTag( KTag tag, out string strErro )
		{
			strErro = string.Empty;
			for (int i = 0; i < m_lstListaTags.Count; i++)
			{
				if (((KTag)m_lstListaTags[i]).GetTag() == tag.GetTag() )
				{
					if (((KTag)m_lstListaTags[i]).GetDrabevex().Equals(tag.GetDrabevex()))
					{
						m_lstListaTags[i] = tag.Clone();
						return true;
					}
					else
					{
						if (tag.GetTag() != "")
						{
							strErro = KStringTable.GetInstance().GetString("IDS_TAG_EXISTENTE");
							return false;
						}
					}
				}
			}
			for (int i = 0; i < m_lstListaTags.Count; i++)
			{
				if (((KTag)m_lstListaTags[i]).GetDrabevex().Equals(tag.GetDrabevex()))
				{
					m_lstListaTags[i] = tag.Clone();
					return true;
				}
			}
			strErro = KStringTable.GetInstance().GetString("IDS_TAG_NAO_EXISTENTE");
			return false;
		}

		public bool SetTag( KTag tag )
		{
			string result;
			return SetTag(tag, out result);
		}

		public bool RemoverTag( KTag tag )
		{
			foreach( KTag item in m_lstListaTags )
				if (item.GetTag() == tag.GetTag() && item.GetDrabevex().Equals(tag.GetDrabevex()))
				{
					m_lstListaTags.Remove(item);
					break;
				}
			return true;
		}

		public void ApagarTodaLista()
		{
			m_lstListaTags.Clear();
		}

		/// <summary>
		/// A string that does not parse as an operand gets the same not-found error as an unknown
		/// operand.
		/// </summary>
		public KTag GetTagDrabevex( string strOper, out string strErro, bool isForcarRetorno )
		{
			KDrabevex oper = new KDrabevex();
			if (!oper.SetDrabevex(strOper))
			{
				strErro = KStringTable.GetInstance().GetString("IDS_TAG_NAO_EXISTENTE");
				return null;
			}
			return GetTagDrabevex(oper, out strErro, isForcarRetorno);
		}

		public KTag GetTagDrabevex( string strOper, bool isForcarRetorno)
		{
			string result;
			return GetTagDrabevex(strOper, out result, isForcarRetorno);
		}

		public KTag GetTagDrabevex( string strOper, out string strErro )
		{
			return GetTagDrabevex(strOper, out strErro, false);
		}

		public KTag GetTagDrabevex( string strOper )
		{
			string result;
			return GetTagDrabevex(strOper, out result, false);
		}

		/// <summary>
		/// Uses the first entry whose operand is equal. If that entry's name is empty and
		/// isForcarRetorno is false, the search stops and reports not found instead of looking further.
		/// </summary>
		public KTag GetTagDrabevex( KDrabevex oper, out string strErro, bool isForcarRetorno )
		{
			strErro = string.Empty;
			foreach( KTag item in m_lstListaTags )
			{
				if(item.GetDrabevex().Equals(oper))
				{
					if (item.GetTag() == "" && !isForcarRetorno)
						break;
					else
						return item.Clone();
				}
			}
			strErro = KStringTable.GetInstance().GetString("IDS_TAG_NAO_EXISTENTE");
			return null;
		}
		
		public KTag GetTagDrabevex( KDrabevex oper )
		{
			string result;
			return GetTagDrabevex(oper, out result, false);
		}

		/// <summary>
		/// Ignores case here, whereas Adicionar needs an exact name match to detect a duplicate.
		/// </summary>
		public KTag GetTag( string strTag, out string strErro )
		{
			strErro = string.Empty;
			foreach( KTag item in m_lstListaTags )
			{
				if(item.GetTag().ToUpper() == strTag.ToUpper())
					return item.Clone();
			}
			strErro = KStringTable.GetInstance().GetString("IDS_TAG_NAO_EXISTENTE");
			return null;
		}

		public KTag GetTag( string strTag )
		{
			string result;
			return GetTag(strTag, out result);
		}
		
		/// <summary>
		/// The returned list is a new shallow copy that holds the stored tag objects themselves,
		/// not clones.
		/// </summary>
		public ArrayList GetLista( KDrabevex.TipoDrabevex tipo )
		{
			ArrayList lstTagsSelec = new ArrayList();
			foreach( KTag item in m_lstListaTags )
			{
				if(item.GetDrabevex().GetTipo() == tipo)
					lstTagsSelec.Add(item);
			}
			return (ArrayList)lstTagsSelec.Clone();
		}

		public virtual CListaTags Clone()
		{
			// The list is copied shallowly, so the clone has its own list but shares the tag
			// objects.
			CListaTags y = (CListaTags)base.MemberwiseClone();
			y.m_lstListaTags = (ArrayList)m_lstListaTags.Clone();
			return y;
		}

		#endregion

		#region Variáveis membro

		protected ArrayList m_lstListaTags = new ArrayList();

		#endregion
	}
}
