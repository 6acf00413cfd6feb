/*
 * Holds the descriptive notes of a project document, namely description, revision, company,
 * designer, executive, observations and date, as plain strings with getters and setters. The notes
 * can be written to XML and read back, and Clone copies them. Salvar writes an Arquivo_Notas
 * element wrapping one Notas element whose attributes carry the seven fields. Abrir reads those
 * attributes back from the first Notas element found anywhere in the given document.
 */
using System.Xml;


namespace PelvaBex
{
	/// <summary>
	/// Summary description for KNotaDocumentacao.
	/// </summary>
	public class KNotaDocumentacao
	{
		/// <summary>
		/// Every field starts null and holds whatever text the setters or Abrir store, without
		/// validation.
		/// </summary>
		private string m_strDescricao = null;
		private string m_strRevisao = null;
		private string m_strEmpresa = null;
		private string m_strProjetista = null;
		private string m_strCPExecutivo = null;
		private string m_strObservacoes = null;
		private string m_strData = null;

		/// <summary>
		/// Element and attribute names shared by Salvar and Abrir. Changing one without the other
		/// breaks reading files already saved.
		/// </summary>
		private static readonly string ARQUIVO_NOTAS     = "Arquivo_Notas";
		private static readonly string ELEMENTO_NOTAS    = "Notas";
		private static readonly string ATRIB_DATA        = "Data";
		private static readonly string ATRIB_OBSERVACOES = "Observacoes";
		private static readonly string ATRIB_CP_EXECUTIVO= "Executivo";
		private static readonly string ATRIB_PROJETISTA  = "Projetista";		
		private static readonly string ATRIB_EMPRESA     = "Empresa";
		private static readonly string ATRIB_REVISAO     = "Revisao";	    
		private static readonly string ATRIB_DESCRICAO   = "Descricao";

		public KNotaDocumentacao()
		{			
		}

		public string GetDescricao()
		{
			return m_strDescricao;
		}

		public string GetRevisao()
		{
			return m_strRevisao;
		}

		public string GetEmpresa()
		{
			return m_strEmpresa;
		}

		public string GetProjetista()
		{
			return m_strProjetista;
		}

		public string GetCPExecutivo()
		{
			return m_strCPExecutivo;
		}

		public string GetObservacao()
		{
			return m_strObservacoes;
		}

		public string GetData()
		{
			return m_strData;
		}

		public void SetDescricao(string strDescricao)
		{
			m_strDescricao = strDescricao;
		}

		public void SetRevisao(string strRevisao)
		{
			m_strRevisao = strRevisao;
		}

		public void SetEmpresa(string strEmpresa)
		{
			m_strEmpresa = strEmpresa;
		}

		public void SetProjetista(string strProjetista)
		{
			m_strProjetista = strProjetista;
		}

		public void SetCPExecutivo(string strCPExecutivo)
		{
			m_strCPExecutivo = strCPExecutivo;
		}

		public void SetObservacao(string strObservacoes)
		{
			m_strObservacoes = strObservacoes;
		}

		public void SetData(string strData)
		{
			m_strData = strData;
		}

		/// <summary>
		/// MemberwiseClone copies every field, including the read-only flag. Because strings are
		/// immutable, the copy's notes can change independently of the original.
		/// </summary>
		public KNotaDocumentacao Clone()
		{
			KNotaDocumentacao objDocumentacao = (KNotaDocumentacao)MemberwiseClone();
			return objDocumentacao;
		}

		/// <summary>
		/// The attribute order here does not matter to Abrir, which looks each attribute up by
		/// name. It always returns true.
		/// </summary>
		public bool Salvar(XmlTextWriter xwriter)
		{
			xwriter.WriteStartElement(ARQUIVO_NOTAS);
			xwriter.WriteStartElement(ELEMENTO_NOTAS);
			xwriter.WriteAttributeString(ATRIB_DATA, m_strData);
			xwriter.WriteAttributeString(ATRIB_OBSERVACOES, m_strObservacoes);
			xwriter.WriteAttributeString(ATRIB_CP_EXECUTIVO, m_strCPExecutivo);
			xwriter.WriteAttributeString(ATRIB_PROJETISTA, m_strProjetista);
			xwriter.WriteAttributeString(ATRIB_EMPRESA, m_strEmpresa);
			xwriter.WriteAttributeString(ATRIB_REVISAO, m_strRevisao);
			xwriter.WriteAttributeString(ATRIB_DESCRICAO, m_strDescricao);
			xwriter.WriteEndElement();
			xwriter.WriteEndElement();
			return true;
		}

		public bool Abrir(XmlDocument document)
		{
			// GetElementsByTagName searches the whole document, so the Notas element need not sit
			// directly under the root. Every field is taken from the first match, and a missing
			// element or attribute makes the lookup chain fail instead of leaving the field
			// unchanged.
			XmlNodeList elemList = document.GetElementsByTagName(ELEMENTO_NOTAS);
			m_strData = elemList.Item(0).Attributes[ATRIB_DATA].InnerText;
			m_strObservacoes = elemList.Item(0).Attributes[ATRIB_OBSERVACOES].InnerText;
			m_strCPExecutivo = elemList.Item(0).Attributes[ATRIB_CP_EXECUTIVO].InnerText;
			m_strProjetista = elemList.Item(0).Attributes[ATRIB_PROJETISTA].InnerText;
			m_strEmpresa = elemList.Item(0).Attributes[ATRIB_EMPRESA].InnerText;
			m_strRevisao = elemList.Item(0).Attributes[ATRIB_REVISAO].InnerText;
			m_strDescricao = elemList.Item(0).Attributes[ATRIB_DESCRICAO].InnerText;
			return true;
		}

		/// <summary>
		/// Starts false and is set only by setReadOnly. IsSomenteLeitura reports it, but no shown
		/// method checks it before changing a field.
		/// </summary>
		private bool m_isReadOnly = false;
		public bool IsSomenteLeitura()
		{
			return m_isReadOnly;
		}

		private void setReadOnly()
		{
			m_isReadOnly = true;
		}
	}
}
