/*
 * Keeps the project's operand tags in the inherited list m_lstListaTags; each tag binds an operand
 * to a name, a description and optional wire info. Tags come in from a delimited text file through
 * ImportarExcel or from the project's XML file through Ler. They go out through ExportarExcel or
 * Salvar. Ler and Salvar share the XML element and attribute names below, so a change on one side
 * must be matched on the other. A list read from a read-only file is flagged and later refuses
 * Salvar.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Xml;
using Drabevex;

namespace PelvaBex.Tags
{
	/// <summary>
	/// Classe criada para controlar as tags dos Drabevexs
	/// </summary>
	public class KListaTags: CListaTags
	{
		/// <summary>
		/// Chooses how imported tags meet the current list: clear it first, replace tags already
		/// present, or only add new ones.
		/// </summary>
		public enum OpcoesImportacao
		{
			ApagaTudo				= 0,
			SubstituiExistentes		= 1,
			NaoSubstituiExistentes	= 2,
		}

		#region Constantes de Arquivo
		private static readonly string ELEMENTO_INFORMACOES			= "Informacoes";
		private static readonly string ATRIB_VERSAO					= "Versao";
		private static readonly string ATRIB_BETA					= "Beta";
		private static readonly string ARQUIVO_TAGS					= "Lista_Tags_Projeto";
		private static readonly string ELEMENTO_LINHA_TAG			= "Line";
		private static readonly string ATRIB_DRABEVEX				= "Oper";
		private static readonly string ATRIB_TAG					= "Tag";
		private static readonly string ATRIB_DESCRICAO				= "Desc";
		private static readonly string ATRIB_WIRE_INFO				= "Wire";
		
		#endregion

		#region Membros
		private bool		m_isReadOnly	= false;
		#endregion
		#region Construtores e Destrutores

		public KListaTags()
		{
		}

		#endregion
		#region Metodos
		public bool  ImportarExcel	(   string                          strPath, 
			KListaTags.OpcoesImportacao opcoes, 
			out string                  strErro, 
			out int                     iNumTagsImportados )
		{
			strErro = string.Empty;
			iNumTagsImportados = 0;

			// The list is cleared before the file is checked, so ApagaTudo empties it even when
			// the path does not exist.
			if(opcoes == OpcoesImportacao.ApagaTudo)
			{
				m_lstListaTags.Clear();
			}

			if(!File.Exists(strPath))
			{
				strErro = KStringTable.GetInstance().GetString("IDS_ARQ_N_EXISTENTE");
				return false;
			}

			// Each line must hold an operand, a tag and a description, split by the separator
			// found for that line. The first line that fails any step ends the import with false
			// and leaves the tags already added in place.
			using(StreamReader reader = new StreamReader(strPath))
			{
			while(reader.Peek() > -1)
			{
				string      strLinha;
				string      strSeparador;
				KTag        tag         = new KTag();
				KDrabevex   drabevex    = new KDrabevex();

				strLinha      = reader.ReadLine();
			   // Worked example: "R10;Valve;Open, closed" has its first comma after its first
			   // semicolon, so ";" is used, giving operand "%R10", tag "Valve" and description
			   // "Open, closed".
			   strSeparador  = this.GetSeparador(strLinha); 
				// An empty line, or one with fewer than two separators, has no tag to read.
				if(strLinha.Split(strSeparador[0]).Length < 3)
				{
					return false;
				}

				if(!drabevex.SetDrabevex(this.filtrarOper(strLinha, strSeparador)))
				{
					return false;
				}

				if(!tag.SetDrabevex(drabevex))
				{
					return false;
				}

				if(!tag.SetTag(this.filtrarTag(strLinha, strSeparador), out strErro))
				{
					return false;
				}

				if(!tag.SetDescricao(this.filtrarDescricao(strLinha, strSeparador), out strErro))
				{
					return false;
				}



				// iNumTagsImportados counts only tags that Adicionar or SetTag accepted; a
				// rejected tag does not stop the import.
				switch(opcoes)
				{
					case OpcoesImportacao.ApagaTudo:
					case OpcoesImportacao.NaoSubstituiExistentes:
					if(base.Adicionar(tag, out strErro))
					{
						++iNumTagsImportados;
					}
					break;

					// SetTag is tried first to replace an existing tag; when it fails, Adicionar
					// is tried, and its message overwrites strErro.
					case OpcoesImportacao.SubstituiExistentes:
					if(!base.SetTag(tag, out strErro))
					{
						if(base.Adicionar(tag, out strErro))
						{
							++iNumTagsImportados;
						}
					}
					else
					{
						++iNumTagsImportados;
					}
					break;
				}
			}
			}
			return true;
		}
   
    //-------------------------------------------------------------------
    private string GetSeparador(string strLinha)
    {
      // Picks whichever of ',' and ';' appears first; a line with only one of them uses that one,
      // and a line with neither gets ";".
      int iIndChar = strLinha.IndexOf(",");
			int iIndCom  = strLinha.IndexOf(";");

      if(iIndChar == -1)
        return ";";
      else if(iIndCom == -1)
        return ",";

      if(iIndChar < iIndCom)
        return ",";
      
      return ";";
    }

		//-------------------------------------------------------------------
		//-------------------------------------------------------------------

		public bool	ImportarExcel(    string         strPath, 
                                      KListaTags.OpcoesImportacao opcoes)
		{
			string  strErro;
			int     iNumTagsImpostados;
			return this.ImportarExcel(strPath, opcoes, out strErro, out iNumTagsImpostados);
		}

		//-------------------------------------------------------------------
		//-------------------------------------------------------------------

		public bool ExportarExcel(string strPath)
		{
			StreamWriter sw    = new StreamWriter(strPath);
			string       strDado;
			foreach(KTag tag in m_lstListaTags)
			{
				// Always writes commas; a description that contains commas reads back whole,
				// because filtrarDescricao keeps everything after the second separator.
				strDado = tag.GetDrabevex().ToString() + "," + tag.GetTag() + "," + tag.GetDescricao();
				sw.WriteLine(strDado);
			}
			sw.Close();
			return true;
		}
	
		//-------------------------------------------------------------------
		//-------------------------------------------------------------------

		private string filtrarOper(string str, string strSeparador)
		{
			// Takes the text before the first separator and prefixes "%" when the text has none;
			// the separator must be present or Substring throws.
			str = str.Substring(0, str.IndexOf(strSeparador));
			if(str.IndexOf("%") == -1)
				str = "%" + str;

			return str;
		}

		//-------------------------------------------------------------------

		private string filtrarTag(string str, string strSeparador)
		{
			// The tag is the text between the first and second separators, so the line needs at
			// least two of them.
			string strTemp = str.Substring(str.IndexOf(strSeparador) + 1);
			str = strTemp.Substring(0, strTemp.IndexOf(strSeparador));
			return str;
		}

		//-------------------------------------------------------------------

		private string filtrarDescricao(string str, string strSeparador)
		{
			// Unlike the tag, the description runs to the end of the line and may itself contain
			// separators.
			string  strTemp = str.Substring(str.IndexOf(strSeparador) + 1);
			str = strTemp.Substring(strTemp.IndexOf(strSeparador) + 1);
			return str;
		}

		#endregion

		#region IListaProjeto

    //-------------------------------------------------------------------

    public bool Ler(string strPath, out string strErro)
    {
      strErro   = string.Empty;
      string strVersao = string.Empty;
      bool isVersaoIncompativel = false;

      if(!File.Exists(strPath))
      {
        strErro = KStringTable.GetInstance().GetString("IDS_ARQ_N_EXISTENTE");
        return false;
      }

      FileAttributes fa = File.GetAttributes(strPath);

      // The read-only flag is only ever set, so once a read-only file is loaded, Salvar is refused
      // for the life of this object.
      if(((int)fa & (int)FileAttributes.ReadOnly) != 0)
      {
        this.setReadOnly();
      }

      FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read); 
      if(!fs.CanRead)
      {
        fs.Close();
        strErro = KStringTable.GetInstance().GetString("IDS_ARQ_N_ABERTO");
        return false;
      }
      XmlDocument doc = new XmlDocument();
      // With no resolver, loading does not fetch external DTDs or entities that the file
      // references.
      doc.XmlResolver = null;
      try
      {
        doc.Load(fs);
      }
      finally
      {
        fs.Close();
      }

      // The current tags are dropped only after the document has parsed, so a load that throws
      // before this point keeps them.
      base.ApagarTodaLista();

      #region VERIFICA VERSÃO
      // When there are several Informacoes elements, the last one's Versao wins.
      XmlNodeList listaInfo = doc.GetElementsByTagName(ELEMENTO_INFORMACOES);
      foreach(XmlNode info in listaInfo)
      {
        strVersao = info.Attributes[ATRIB_VERSAO].InnerText;
      }

      // A file written by a newer version does not stop the read; it only adds a version message
      // when reading the tags fails.
      if(Convert.ToSingle(strVersao) > Convert.ToSingle(KLicencaSoftware.GetVersaoMToolXE()))
        isVersaoIncompativel = true;
      #endregion
      XmlNodeList nodeList = doc.GetElementsByTagName(ELEMENTO_LINHA_TAG);

      if(this.lerTags(nodeList, out strErro))
        return true;
      else
      {
        if(isVersaoIncompativel)
          strErro += KStringTable.GetInstance().GetString("IDS_INCOMPATIBILIDADE_VERSOES");
        return false;
      }
    }

    //-------------------------------------------------------------------

    private bool lerTags(XmlNodeList nodeList, out string strErro)
    {
      // Every Line element needs Oper, Tag and Desc attributes; Wire is read only when TemWireInfo
      // reports true for the tag built from them. The first failing line returns false, with the
      // earlier tags already in the list.
      strErro = string.Empty;
      foreach(XmlNode node in nodeList)
      {
        KTag tag = new KTag();
        if(!tag.SetDrabevex(node.Attributes[ATRIB_DRABEVEX].InnerText))
          return false;

        if(!tag.SetTag(node.Attributes[ATRIB_TAG].InnerText, out strErro))
          return false;

        if(!tag.SetDescricao(node.Attributes[ATRIB_DESCRICAO].InnerText, out strErro))
          return false;

        if(tag.TemWireInfo())
          if(!tag.SetWireInfo(node.Attributes[ATRIB_WIRE_INFO].InnerText, out strErro))
            return false;

        m_lstListaTags.Add((KTag)tag.Clone());
      }
     
      return true;
    }

    //-------------------------------------------------------------------

    public bool Ler(string strPath)
    {
      string strErro;
      return this.Ler(strPath, out strErro);
    }

    //-------------------------------------------------------------------

    public bool Salvar(string strPath, out string strErro)
    {
      strErro = string.Empty;

      if (this.IsSomenteLeitura())
      {
        strErro = KStringTable.GetInstance().GetString("IDS_SOMENTE_LEITURA");
        return false;
      }

      
      // Writes a standalone UTF-8 document: a Lista_Tags_Projeto root holding one Informacoes
      // element with version and beta, then one Line element per tag in list order.
      XmlTextWriter nodo =  new XmlTextWriter(strPath, System.Text.Encoding.UTF8);

      nodo.WriteStartDocument(true);
      nodo.WriteStartElement(ARQUIVO_TAGS);
      nodo.WriteStartElement(ELEMENTO_INFORMACOES);
      nodo.WriteAttributeString(ATRIB_VERSAO, KLicencaSoftware.GetVersaoMToolXE());
      nodo.WriteAttributeString(ATRIB_BETA, KLicencaSoftware.GetBetaMToolXE().ToString());
      nodo.WriteEndElement();
     
      foreach(KTag tag in m_lstListaTags)
      {
        nodo.WriteStartElement(ELEMENTO_LINHA_TAG);
        nodo.WriteAttributeString(ATRIB_DRABEVEX  , tag.GetDrabevex().ToString()  );
        nodo.WriteAttributeString(ATRIB_TAG       , tag.GetTag()                  );
        nodo.WriteAttributeString(ATRIB_DESCRICAO , tag.GetDescricao()            );
        if(tag.TemWireInfo())
          nodo.WriteAttributeString(ATRIB_WIRE_INFO , tag.GetWireInfo()            );
        nodo.WriteEndElement();
      }
      nodo.WriteEndElement();
      nodo.WriteEndDocument();
      nodo.Close();

      return true;
    }

    //-------------------------------------------------------------------

    public bool Salvar(string strPath)
    {
      string strErro;
      return this.Salvar(strPath, out strErro);
    }

    //-------------------------------------------------------------------

    public bool IsSomenteLeitura()
    {
      return m_isReadOnly;
    }

    //-------------------------------------------------------------------

    private void setReadOnly()
    {
      m_isReadOnly = true;
    }

    //-------------------------------------------------------------------

		#endregion


	}
}
