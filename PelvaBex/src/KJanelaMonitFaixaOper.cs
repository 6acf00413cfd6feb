/*
 * Keeps a monitoring list that covers one contiguous range of operands, where each line index is
 * an offset from the range's first operand and has its own numeric display base. Abrir reads the
 * range element and rebuilds the range through IncluiMonitoracao with every line set to
 * hexadecimal, then applies the per-line bases from the line elements. Salvar writes the range
 * element followed by one line element per index. The range and the base list always have the same
 * length, so IncluiMonitoracao must run before the per-line setters, which reject any index at or
 * past the list count.
 */
using System;
using System.Collections;
using System.Xml;
using Drabevex;

namespace PelvaBex
{
	public class KJanelaMonitFaixaOper : KListaMonitoracao
	{
		/// <summary>
		/// Element and attribute names used in the saved XML for the range; Salvar writes the start
		/// operand under "Drabevex" and the length under "Tamanho".
		/// </summary>
		private static readonly string ELEMENTO_FAIXA_DRABEVEX	= "FaixaOper";
		private static readonly string ATRIB_OPER_INICIAL		= "Drabevex";
		private static readonly string ATRIB_TAMANHO			= "Tamanho";


		/// <summary>
		/// Holds the range and its current values; IncluiMonitoracao replaces it as a whole.
		/// </summary>
		KFaixaValoresDrabevex m_faixaValores;
		/// <summary>
		/// One boxed base per line, indexed by line number; after IncluiMonitoracao its count
		/// equals the range length.
		/// </summary>
		ArrayList m_ListaBasesNumericas = new ArrayList();

		public KJanelaMonitFaixaOper()
		{}

		public override bool Abrir(XmlDocument document)
		{
			KFaixaDrabevex fop = new KFaixaDrabevex();
			XmlNodeList nosFaixaOper = document.GetElementsByTagName(ELEMENTO_FAIXA_DRABEVEX);
			foreach(XmlNode node in nosFaixaOper){
				// The length is set before the start operand, and a failure from either rejects
				// the whole file; fop is reused, so if several range elements appear the last one
				// read wins.
				if(!fop.SetTamanho(System.Convert.ToInt16(((XmlNode)node.Attributes[ATRIB_TAMANHO]).InnerText))){
					return false;
				}
				if(!fop.SetDrabevexInicial(((XmlNode)node.Attributes[ATRIB_DRABEVEX]).InnerText, true)){
					return false;
				}

			}

			// cria com a base hexadecimal
			IncluiMonitoracao(fop, KValorDrabevex.BaseNumerica.Hexadecimal);

			// abriu com sucesso se chegar aqui.
			XmlNodeList nosLinhaMonitoracao = document.GetElementsByTagName(ELEMENTO_LINHA_MONITOR);
			// Each line element gives a line index and a base, and an index past the range length
			// makes SetBaseNumerica fail and aborts the load; for example, a range of 4 with a
			// line at index 4 returns false.
			foreach(XmlNode noAtual in nosLinhaMonitoracao){
				int iNoAtual = System.Convert.ToInt16(((XmlNode)noAtual.Attributes[ATRIB_INDICE_LINHA]).InnerText);
				KValorDrabevex.BaseNumerica Base = (KValorDrabevex.BaseNumerica)Enum.Parse(typeof(KValorDrabevex.BaseNumerica), ((XmlNode)noAtual.Attributes[ATRIB_BASE_NUMERICA]).InnerText);
				if(!SetBaseNumerica(Base, iNoAtual)){
					return false;
				}
			}
			return true;
		}

		public override bool Salvar(XmlTextWriter xwriter)
		{
			int qtd = m_faixaValores.GetFaixaDrabevexs().GetTamanho();

			// salva a faixa
			xwriter.WriteStartElement(ELEMENTO_FAIXA_DRABEVEX);
			xwriter.WriteAttributeString(ATRIB_OPER_INICIAL, m_faixaValores.GetFaixaDrabevexs().GetDrabevexInicial().ToString());
			xwriter.WriteAttributeString(ATRIB_TAMANHO, qtd.ToString());
			xwriter.WriteEndElement();

			for(int i=0; i<qtd; i++){
				xwriter.WriteStartElement(ELEMENTO_LINHA_MONITOR);
				xwriter.WriteAttributeString(ATRIB_INDICE_LINHA, i.ToString());
				xwriter.WriteAttributeString(ATRIB_BASE_NUMERICA, ((KValorDrabevex.BaseNumerica)(m_ListaBasesNumericas[i])).ToString());
				xwriter.WriteEndElement();
			}
			return true;
		}

		public override KListaMonitoracao Clone()
		{
			// The memberwise copy shares references, so the range values and the base list are
			// cloned to keep the copy's lines independent of this window.
			KJanelaMonitFaixaOper obj = (KJanelaMonitFaixaOper) this.MemberwiseClone();
			obj.m_faixaValores			= this.m_faixaValores.Clone();
			obj.m_ListaBasesNumericas	= (ArrayList)this.m_ListaBasesNumericas.Clone();
			return obj;
		}

		public override KDrabevex GetDrabevex(int iLinha)
		{
			// Line n is computed by adding n to the start operand, so no operand is stored per
			// line.
			return m_faixaValores.GetFaixaDrabevexs().GetDrabevexInicial() + iLinha;
		}

		public override KValorDrabevex.BaseNumerica GetBaseNumerica(int iLinha)
		{
			// A line outside the base list falls back to hexadecimal instead of throwing.
			if(iLinha >= m_ListaBasesNumericas.Count){
				return KValorDrabevex.BaseNumerica.Hexadecimal;
			}
			return (KValorDrabevex.BaseNumerica)m_ListaBasesNumericas[iLinha];
		}

		public override KValorDrabevex GetValor(int iLinha)
		{
			return m_faixaValores.GetValor(iLinha);
		}

		public override bool SetValor(KValorDrabevex valor, int iLinha)
		{
			// The bound is checked against the base list, which has the same length as the range.
			if(iLinha >= m_ListaBasesNumericas.Count){
				return false;
			}
			return m_faixaValores.SetValor(valor, iLinha);
		}

		public override bool SetBaseNumerica(KValorDrabevex.BaseNumerica Base, int iLinha)
		{
			if(iLinha >= m_ListaBasesNumericas.Count){
				return false;
			}
			m_ListaBasesNumericas[iLinha] = Base;
			setModificado(true);
			return true;
		}

		public override void SetBaseNumerica(KValorDrabevex.BaseNumerica Base)
		{
			// Every line gets the same base, and the list is marked modified even when it is
			// empty.
			for(int i=0; i<m_ListaBasesNumericas.Count; i++){
				m_ListaBasesNumericas[i] = Base;
			}
			setModificado(true);
		}

		public override int GetQtdLinhasMonitoracoes()
		{
			return m_faixaValores.GetFaixaDrabevexs().GetTamanho();
		}

		public override int GetMaiorLinhaMonitoracao()
		{
			// For a range of length n the highest line is n - 1; an empty range gives -1.
			return m_faixaValores.GetFaixaDrabevexs().GetTamanho() - 1;
		}

		public void IncluiMonitoracao(KFaixaDrabevex fop, KValorDrabevex.BaseNumerica Base)
		{
			// Replaces any previous range, then clears the base list and refills it with one entry
			// per operand so the indices stay aligned.
			m_faixaValores = new KFaixaValoresDrabevex(fop);
			// inicializa o vetor de base numerica
			m_ListaBasesNumericas.Clear();
			for(int i=0; i< m_faixaValores.GetFaixaDrabevexs().GetTamanho(); i++){
				m_ListaBasesNumericas.Add(Base);
			}
			setModificado(true);
		}

		public override KListaMonitoracao.TipoListaMonitoracao GetTipoListaMonitoracao()
		{
			return KListaMonitoracao.TipoListaMonitoracao.FaixaDrabevex;
		}


		public KFaixaDrabevex GetFaixaDrabevex()
		{
			return m_faixaValores.GetFaixaDrabevexs();
		}
	}
}
