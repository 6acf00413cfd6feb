/*
 * Keeps a monitoring list of individually chosen operands, each stored as a unit holding a line
 * number, a display base and an operand value. Lines are identified by their stored number, not by
 * their position in the list, so every lookup walks m_linhas linearly and gaps between line
 * numbers are allowed. Abrir clears the list and rebuilds it by calling IncluiMonitoracao once per
 * line element, and Salvar writes the units back in list order. IncluiMonitoracao updates a unit
 * that already has the given line number instead of adding a duplicate, and changes to operands or
 * bases mark the list modified.
 */
using System;
using System.Xml;
using System.Collections;
using Drabevex;

namespace PelvaBex
{
	public class KJanelaMonitDrabevex : KListaMonitoracao
	{
		class KUnidadeMonitoracao
		{
			private	int m_iLinha;
			private KValorDrabevex.BaseNumerica m_Base;
			private KValorDrabevex m_valorDrabevex;

			public KUnidadeMonitoracao()
			{
				m_iLinha	=	0;
				m_Base		=	KValorDrabevex.BaseNumerica.Hexadecimal;
				m_valorDrabevex	=	new KValorDrabevex(new KDrabevex("%M0"));
			}

			public KUnidadeMonitoracao Clone()
			{
				// Memberwise copy plus a cloned value, so the copy and the original do not share
				// the operand value object.
				KUnidadeMonitoracao obj		=	(KUnidadeMonitoracao) this.MemberwiseClone();
				obj.m_valorDrabevex			=	this.m_valorDrabevex.Clone();
				return obj;
			}

			public int GetLinha()
			{
				return m_iLinha;
			}

			public void SetLinha(int iLinha)
			{
				m_iLinha = iLinha;
			}

			public KValorDrabevex.BaseNumerica GetBaseNumerica()
			{
				return m_Base;
			}

			public void SetBaseNumerica(KValorDrabevex.BaseNumerica Base)
			{
				m_Base = Base;
			}

			/// <summary>
			/// The text is parsed first; on a parse failure false is returned and the unit keeps
			/// its previous operand.
			/// </summary>
			public bool SetDrabevex(string strOper)
			{
				KDrabevex oper = new KDrabevex();
				if(!oper.SetDrabevex(strOper)){
					return false;
				}
				return SetDrabevex(oper);
			}

			public bool SetDrabevex(KDrabevex oper)
			{
				m_valorDrabevex.SetDrabevex(oper);
				return true;
			}

			public KDrabevex GetDrabevex()
			{
				return m_valorDrabevex.GetDrabevex();
			}

			/// <summary>
			/// Stores a clone, so later changes to the caller's object do not reach this unit;
			/// GetValor likewise hands out a clone.
			/// </summary>
			public void SetValor(KValorDrabevex valor)
			{
				m_valorDrabevex	=	valor.Clone();
			}

			public KValorDrabevex GetValor()
			{
				return m_valorDrabevex.Clone();
			}

		}

		/// <summary>
		/// Units in insertion order; IncluiMonitoracao keeps their line numbers unique.
		/// </summary>
		private ArrayList m_linhas = new ArrayList();

		public KJanelaMonitDrabevex()
		{}

		public override bool Abrir(XmlDocument document)
		{
			// Clearing first makes a load replace the current lines rather than merge with them.
			m_linhas.Clear();
			
			XmlNodeList nosLinhaValor = document.GetElementsByTagName(ELEMENTO_LINHA_MONITOR);
			foreach(XmlNode noAtual in nosLinhaValor){
				KDrabevex oper = new KDrabevex();
				KValorDrabevex.BaseNumerica Base = KValorDrabevex.BaseNumerica.Hexadecimal;

				int iNoAtual = System.Convert.ToInt16(((XmlNode)noAtual.Attributes[ATRIB_INDICE_LINHA]).InnerText);
				// An operand that fails to parse aborts the load with false, and the lines read
				// before it stay in the list.
				if(!oper.SetDrabevex(((XmlNode)noAtual.Attributes[ATRIB_DRABEVEX]).InnerText, true)){
					return false;
				}
				Base = (KValorDrabevex.BaseNumerica)Enum.Parse(typeof(KValorDrabevex.BaseNumerica), ((XmlNode)noAtual.Attributes[ATRIB_BASE_NUMERICA]).InnerText);

				// Duplicate indices in the file collapse into one unit holding the last operand
				// and base read.
				IncluiMonitoracao(iNoAtual, oper, Base);
			}
			return true;
		}

		public override bool Salvar(XmlTextWriter xwriter)
		{
			// Units are written in insertion order, not sorted by line; Abrir keys them by index,
			// so the order does not matter on reload.
			foreach(KUnidadeMonitoracao val in m_linhas){
				xwriter.WriteStartElement(ELEMENTO_LINHA_MONITOR);
				xwriter.WriteAttributeString(ATRIB_INDICE_LINHA, val.GetLinha().ToString());
				xwriter.WriteAttributeString(ATRIB_DRABEVEX, val.GetDrabevex().ToString());
				xwriter.WriteAttributeString(ATRIB_BASE_NUMERICA, val.GetBaseNumerica().ToString());
				xwriter.WriteEndElement();
			}
			return true;
		}

		public override KListaMonitoracao Clone()
		{
			KJanelaMonitDrabevex obj = (KJanelaMonitDrabevex) this.MemberwiseClone();
			obj.m_linhas = new ArrayList();
			foreach(KUnidadeMonitoracao val in m_linhas){
				obj.m_linhas.Add(val.Clone());
			}
			return obj;
		}

		/// <summary>
		/// An undefined line yields a default operand rather than null.
		/// </summary>
		public override KDrabevex GetDrabevex(int iLinha)
		{
			foreach(KUnidadeMonitoracao val in m_linhas){
				if(val.GetLinha() == iLinha){
					return val.GetDrabevex();
				}
			}
			return new KDrabevex();
		}

		public override KValorDrabevex.BaseNumerica GetBaseNumerica(int iLinha)
		{
			foreach(KUnidadeMonitoracao val in m_linhas){
				if(val.GetLinha() == iLinha){
					return val.GetBaseNumerica();
				}
			}
			return KValorDrabevex.BaseNumerica.Hexadecimal;
		}

		public override KValorDrabevex GetValor(int iLinha)
		{
			foreach(KUnidadeMonitoracao val in m_linhas){
				if(val.GetLinha() == iLinha){
					return val.GetValor();
				}
			}
			return new KValorDrabevex(new KDrabevex());
		}

		/// <summary>
		/// Unlike SetBaseNumerica, storing a value does not mark the list modified.
		/// </summary>
		public override bool SetValor(KValorDrabevex valor, int iLinha)
		{
			foreach(KUnidadeMonitoracao val in m_linhas){
				if(val.GetLinha() == iLinha){
					val.SetValor(valor);
					return true;
				}
			}
			return false;
		}

		public override bool SetBaseNumerica(KValorDrabevex.BaseNumerica Base, int iLinha)
		{
			foreach(KUnidadeMonitoracao val in m_linhas){
				if(val.GetLinha() == iLinha){
					val.SetBaseNumerica(Base);
					setModificado(true);
					return true;
				}
			}
			return false;
		}

		public override void SetBaseNumerica(KValorDrabevex.BaseNumerica Base)
		{
			foreach(KUnidadeMonitoracao val in m_linhas){
				val.SetBaseNumerica(Base);
			}
			setModificado(true);
		}

		public override int GetQtdLinhasMonitoracoes()
		{
			return m_linhas.Count;
		}

		public override int GetMaiorLinhaMonitoracao()
		{
			int menorLinha=-1;
			foreach(KUnidadeMonitoracao val in m_linhas){
				if(val.GetLinha() > menorLinha){
					menorLinha = val.GetLinha();
				}
			}
			return menorLinha;
		}

		public bool IsLinhaDefinida(int iLinha)
		{
			foreach(KUnidadeMonitoracao val in m_linhas){
				if(val.GetLinha() == iLinha){
					return true;
				}
			}
			return false;
		}

		public void IncluiMonitoracao(int iLinha, KDrabevex oper, KValorDrabevex.BaseNumerica Base)
		{
			bool bencontrou=false;
			// The loop does not stop at a match, but line numbers stay unique, so at most one unit
			// is updated.
			foreach(KUnidadeMonitoracao val in m_linhas){
				if(val.GetLinha() == iLinha){
					val.SetDrabevex(oper);
					val.SetBaseNumerica(Base);
					bencontrou = true;
				}
			}
			// The list is marked modified on both the update path and the insert path.
			setModificado(true);
			
			// caso tenha encontrado nao precisa
			// inserir na lista.
			if(bencontrou){
				return;
			}

			// se chegou aqui eh por que nao encontrou o drabevex
			// insere um novo
			KUnidadeMonitoracao novo =	new KUnidadeMonitoracao();
			novo.SetLinha(iLinha);
			novo.SetDrabevex(oper);
			novo.SetBaseNumerica(Base);
			this.m_linhas.Add(novo);
		}

		public bool ExcluiMonitoracao(int iLinha)
		{
			// Removes the unit with that line number; the other units keep their numbers, so a gap
			// remains.
			for(int i=0; i<m_linhas.Count; i++){
				KUnidadeMonitoracao fv = (KUnidadeMonitoracao)m_linhas[i];
				if(fv.GetLinha() == iLinha){
					m_linhas.RemoveAt(i);
					setModificado(true);
					return true;
				}
			}
			// se chegar aqui eh por que nao encontrou
			return false;
		}

		public override KListaMonitoracao.TipoListaMonitoracao GetTipoListaMonitoracao()
		{
			return KListaMonitoracao.TipoListaMonitoracao.DrabevexSimples;
		}
	}
}
