/*
 * Base of the line lists a monitoring window holds (KJanelaMonitDrabevex for single operands,
 * KJanelaMonitFaixaOper for one operand range). It names the XML elements and attributes both
 * lists share, declares what each list does per line, and keeps the list's modified flag, which
 * KJanelaMonitoracao reads and clears through Atualizado.
 */
using System;
using System.Xml;
using Drabevex;

namespace PelvaBex
{
	public abstract class KListaMonitoracao
	{
		public enum TipoListaMonitoracao
		{
			Indefinido,
			DrabevexSimples,
			FaixaDrabevex
		};

		// constantes de salvamento em disco, comuns as listas
		protected static readonly string ELEMENTO_LINHA_MONITOR	= "LinhaMonitoracao";
		protected static readonly string ATRIB_INDICE_LINHA		= "Linha";
		protected static readonly string ATRIB_DRABEVEX			= "Drabevex";
		protected static readonly string ATRIB_BASE_NUMERICA	= "BaseNumerica";

		private bool m_isModificado = false;

		public abstract bool Abrir(XmlDocument document);
		public abstract bool Salvar(XmlTextWriter xwriter);
		public abstract KListaMonitoracao Clone();

		public abstract KDrabevex GetDrabevex(int iLinha);
		public abstract KValorDrabevex.BaseNumerica GetBaseNumerica(int iLinha);
		public abstract KValorDrabevex GetValor(int iLinha);
		public abstract bool SetValor(KValorDrabevex valor, int iLinha);
		public abstract bool SetBaseNumerica(KValorDrabevex.BaseNumerica Base, int iLinha);
		public abstract void SetBaseNumerica(KValorDrabevex.BaseNumerica Base);
		public abstract int GetQtdLinhasMonitoracoes();
		public abstract int GetMaiorLinhaMonitoracao();
		public abstract TipoListaMonitoracao GetTipoListaMonitoracao();

		protected void setModificado(bool isModificado)
		{
			m_isModificado = isModificado;
		}

		public bool IsModificado()
		{
			return m_isModificado;
		}

		/// <summary>
		/// Chamado pela janela quando ela foi salva ou aberta: a lista deixa de estar modificada.
		/// </summary>
		public void Atualizado()
		{
			m_isModificado = false;
		}
	}
}
