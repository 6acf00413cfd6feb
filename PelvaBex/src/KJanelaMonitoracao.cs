/*
 * Wraps one monitoring window: its file name and folder, the controller address, the read-only and
 * modified flags, and the monitoring list that handles the per-line work. setTipoJanela creates
 * the list subclass that matches the window type, and both Abrir and Salvar hand the line data to
 * that list after handling the root element. Abrir reads the channel, address and type from the
 * root attributes, builds a fresh list of that type, then lets the list parse its own elements.
 * Salvar writes the root attributes, an information element and then the list's elements. The
 * window counts as modified if either its own flag or the list's flag is set.
 */
using System;
using System.IO;
using System.Xml;

namespace PelvaBex
{
	public class KJanelaMonitoracao
	{
		// constrante de salvamento em disco
		protected static readonly	string ELEMENTO_PRINCIPAL	="JanelaMonitoracao";
		/// <summary>
		/// Root attribute names in the saved XML; Salvar writes the channel, node, subnet and IP
		/// attributes using the same literal strings.
		/// </summary>
		protected static readonly	string ATRIB_QTD_LINHAS		="QtdLinhas";
		protected static readonly	string ATRIB_CANAL_COMUN	="Canal";
		protected static readonly	string ATRIB_IP				="IP";
		protected static readonly	string ATRIB_NO				="No";
		protected static readonly	string ATRIB_SUBREDE		="Subrede";

		/// <summary>
		/// Information element written on save with version and beta data; Abrir does not read it
		/// back.
		/// </summary>
		private static readonly	string ELEMENTO_INFORMACOES	="Informacoes";
		private static readonly	string ATRIB_VERSAO			="Versao";
		private static readonly	string ATRIB_BETA			="Beta";
		private	static readonly	string ATRIB_TIPO			="Tipo";

		// para o salvamento.
		private	KListaMonitoracao m_listaMonitoracao;
		private	string m_strPath;
		private	string m_strNome;
		/// <summary>
		/// Starts true, so a new window counts as unsaved until Abrir or Salvar clears it.
		/// </summary>
		private	bool m_isModificado;
		private	bool m_isReadOnly;
		private	KEnderecoCP	m_endereco	=	new KEnderecoCP();

		public KJanelaMonitoracao()
		{
			m_strNome		= "";
			m_strPath		= "";
			m_isModificado	= true;
			m_isReadOnly	= false;
			setTipoJanela(KListaMonitoracao.TipoListaMonitoracao.Indefinido);
		}

		public KJanelaMonitoracao(KListaMonitoracao.TipoListaMonitoracao tipo)
			: this()
		{
			setTipoJanela(tipo);
		}

		public bool Abrir(string strNomeArq)
		{
			if(!File.Exists(strNomeArq)){
				return false;
			}

			// A file with the read-only attribute still opens, but the flag makes Salvar refuse to
			// write, and nothing here clears it once set.
			if(((int)File.GetAttributes(strNomeArq) & (int)FileAttributes.ReadOnly) > 0){
				setReadOnly();
			}

			using (StreamReader stream = new StreamReader(strNomeArq, System.Text.Encoding.UTF8))
			{
				XmlDocument document	= new XmlDocument();
				// With no resolver, external resources the file refers to are not fetched during
				// Load.
				document.XmlResolver	= null;
				document.Load(stream);

				// Endereco do CP onde esta instalado o LPT
				KEnderecoCP	enderecoCP	=	new KEnderecoCP();
				// The channel decides which address attributes are read: the IP for Ethernet, the
				// node and subnet bytes for serial; any other channel keeps only the type.
				enderecoCP.SetTipoCanal((KEnderecoCP.CanalComunicacao)Enum.Parse(typeof(KEnderecoCP.CanalComunicacao), document.DocumentElement.GetAttribute(ATRIB_CANAL_COMUN)));
				if(enderecoCP.GetTipoCanal() == KEnderecoCP.CanalComunicacao.canalEthernet){
					enderecoCP.SetIp(document.DocumentElement.GetAttribute(ATRIB_IP));
				}
				else if(enderecoCP.GetTipoCanal() == KEnderecoCP.CanalComunicacao.canalSerial){
					enderecoCP.SetNo(System.Convert.ToByte(document.DocumentElement.GetAttribute(ATRIB_NO)));
					enderecoCP.SetSubrede(System.Convert.ToByte(document.DocumentElement.GetAttribute(ATRIB_SUBREDE)));
				}
				// SetEndereco marks the window modified, and setModificado(false) clears that at
				// the end of a successful load.
				SetEndereco(enderecoCP);


				// setTipoJanela replaces the list with a new empty one of the stored type; a type
				// other than DrabevexSimples or FaixaDrabevex makes the load return false.
				KListaMonitoracao.TipoListaMonitoracao tipoMonitoracao = (KListaMonitoracao.TipoListaMonitoracao) Enum.Parse(typeof(KListaMonitoracao.TipoListaMonitoracao), document.DocumentElement.GetAttribute(ATRIB_TIPO));
				if(!setTipoJanela(tipoMonitoracao)){
					return false;
				}

				int qtdLinha = System.Convert.ToInt16(document.DocumentElement.GetAttribute(ATRIB_QTD_LINHAS));

				// verifica se abriu a faixa de drabevexs
				if(!m_listaMonitoracao.Abrir(document)){
					return false;
				}

				SetNome(KProjeto.ExtraiNomeArquivo(strNomeArq));
				m_strPath = KProjeto.ExtraiPath(strNomeArq);
				setModificado(false);
			}
			return true;
		}

		public bool Salvar(string strNomeArq)
		{
			// In demo mode saving throws instead of returning false, so callers must handle the
			// exception.
			if(KLicencaSoftware.IsModoDemo()){
				throw new MToolException(KStringTable.GetInstance().GetString("IDS_MODO_DEMO_NAO_SALVA"));
			}

			// A read-only window returns false before the file is opened, leaving the existing
			// file untouched.
			if(IsSomenteLeitura()){
				return false;
			}

			// Passing false overwrites any existing file instead of appending to it.
			using (StreamWriter stream = new StreamWriter(strNomeArq, false, System.Text.Encoding.UTF8))
			{
				XmlTextWriter xwriter = new XmlTextWriter(stream);
				xwriter.WriteStartDocument(true);
				xwriter.WriteStartElement(ELEMENTO_PRINCIPAL);
				xwriter.WriteAttributeString(ATRIB_TIPO, m_listaMonitoracao.GetTipoListaMonitoracao().ToString());
				xwriter.WriteAttributeString(ATRIB_QTD_LINHAS, m_listaMonitoracao.GetQtdLinhasMonitoracoes().ToString());
				xwriter.WriteAttributeString("Canal", m_endereco.GetTipoCanal().ToString());
				if(m_endereco.GetTipoCanal() == KEnderecoCP.CanalComunicacao.canalSerial){
					xwriter.WriteAttributeString("No", m_endereco.GetNo().ToString());
					xwriter.WriteAttributeString("Subrede", m_endereco.GetSubrede().ToString());
				}
				else if(m_endereco.GetTipoCanal() == KEnderecoCP.CanalComunicacao.canalEthernet){
					xwriter.WriteAttributeString("IP", m_endereco.GetIp());
				}

				xwriter.WriteStartElement(ELEMENTO_INFORMACOES);
				xwriter.WriteAttributeString(ATRIB_VERSAO, KLicencaSoftware.GetVersaoMToolXE());
				xwriter.WriteAttributeString(ATRIB_BETA, KLicencaSoftware.GetBetaMToolXE().ToString());
				xwriter.WriteEndElement();

				if(!m_listaMonitoracao.Salvar(xwriter)){
					return false;
				}
				xwriter.WriteEndElement();
				xwriter.WriteEndDocument();
			}

			// The name and path follow the file just written, so saving under a new name moves the
			// window to that file.
			SetNome(KProjeto.ExtraiNomeArquivo(strNomeArq));
			m_strPath = KProjeto.ExtraiPath(strNomeArq);

			setModificado(false);
			return true;
		}

		public bool SetNome(string strNome)
		{
			m_strNome = strNome;
			return true;
		}

		public string GetNome()
		{
			return m_strNome;
		}

		public string GetPath()
		{
			return m_strPath;
		}

		public KEnderecoCP GetEndereco()
		{
			// Returns a clone, so callers can change the stored address only through SetEndereco.
			return m_endereco.Clone();
		}

		public void SetEndereco(KEnderecoCP endereco)
		{
			m_endereco = endereco;
			setModificado(true);
		}

		public KJanelaMonitoracao Clone()
		{
			// The memberwise copy keeps the name, path, flags and address reference, and the list
			// is cloned so that line edits on the copy leave the original alone.
			KJanelaMonitoracao obj = (KJanelaMonitoracao) this.MemberwiseClone();
			obj.m_listaMonitoracao = this.m_listaMonitoracao.Clone();
			return obj;
		}

		public bool IsModificado()
		{
			// por algum motivo minha janela nao esta modificada
			// entretanto a Lista de Monitoracao esta.
			return (this.m_isModificado || ListaMonitoracao.IsModificado());
		}

		/// <summary>
		/// Clearing the flag also calls Atualizado on the list, so IsModificado reports false only
		/// once both are reset; setting the flag to true leaves the list alone.
		/// </summary>
		protected void setModificado(bool isModificado)
		{
			m_isModificado = isModificado;
			if(!isModificado){
				ListaMonitoracao.Atualizado();
			}
		}

		public bool IsSomenteLeitura()
		{
			return m_isReadOnly;
		}

		private void setReadOnly()
		{
			m_isReadOnly = true;
		}

		/// <summary>
		/// Indefinido or any other value returns false and leaves the current list as it is, so a
		/// window built with the default constructor has no list until a valid type is set.
		/// </summary>
		private bool setTipoJanela(KListaMonitoracao.TipoListaMonitoracao tipo)
		{
			switch(tipo){
				case KListaMonitoracao.TipoListaMonitoracao.DrabevexSimples:
					m_listaMonitoracao = new KJanelaMonitDrabevex();
					break;
				case KListaMonitoracao.TipoListaMonitoracao.FaixaDrabevex:
					m_listaMonitoracao = new KJanelaMonitFaixaOper();
					break;
				default:
					return false;
			}
			return true;
		}

		public string GetTituloJanela()
		{
			string titulo;

			// With an empty name the title is just the address text.
			if(GetNome().Length != 0){
				titulo = GetNome() + " " +m_endereco.ToString();
			}
			else{
				titulo = m_endereco.ToString();
			}

			return titulo;
		}

		public KListaMonitoracao.TipoListaMonitoracao GetTipoMonitoracao()
		{
			return this.m_listaMonitoracao.GetTipoListaMonitoracao();
		}

		public KListaMonitoracao ListaMonitoracao
		{
			get
			{
				return m_listaMonitoracao;
			}
		}
	}
}
