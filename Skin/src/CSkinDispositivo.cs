/*
 * Holds one device read from a Dispositivo element: its name, its description and an ordered list
 * of screens built from the element's children. SetDispositivo must run before the getters return
 * anything useful. It rebuilds the screen list on every call and stops at the first child that
 * fails to load.
 */
using System;
using System.Collections;
using System.Xml;

namespace Skin
{
	/// <summary>
  /// A classe dispositivo que mantém todas as informações de um dispositivo no arquivo.xml
	/// </summary>
	public class CSkinDispositivo
	{
    public static readonly string IDS_ELEMENTO_DISPOSITIVO="Dispositivo";
    public static readonly string IDS_ATRIB_NOME="Nome";
    public static readonly string IDS_ATRIB_DESCRICAO="Descricao";
    
    public CSkinDispositivo()
    {}

    public bool SetDispositivo(XmlNode node)
    {
      // An element with another name is rejected; a null node throws here instead.
      if(node.LocalName!=IDS_ELEMENTO_DISPOSITIVO)
        return false;

      m_strNomeDispositivo=node.Attributes[IDS_ATRIB_NOME].InnerText;
      m_strDescricao=node.Attributes[IDS_ATRIB_DESCRICAO].InnerText;
      
      XmlNodeList nodeList=node.ChildNodes;
      
      //limpa a lista de configurações
      CSkinTela pSkinTela=null;

      // The list is cleared before loading, so a failure partway leaves only the screens loaded
      // before it.
      m_lstSkinTelas.Clear();

      // Every child node is passed to SetTela, not only elements, and any one that returns false
      // aborts the whole load.
      foreach(XmlNode aux in nodeList)
      {
        pSkinTela=new CSkinTela();

        if(!pSkinTela.SetTela(aux))
          return false;

        // A clone of each loaded screen is stored, not the instance that was just filled.
        m_lstSkinTelas.Add(pSkinTela.Clone());
			} 
      return true;
    }

		/// <summary>
		/// Nome do dispositivo
		/// </summary>
		private string m_strNomeDispositivo;

		/// <summary>
		/// Descrição do dispositivo 
		/// </summary>
    private string m_strDescricao;

    /// <summary>
    /// Pega o nome do dispositivo.
    /// </summary>
    public string GetNome()
    {
      return m_strNomeDispositivo;
    }

    /// <summary>
    /// Pega a descrição.
    /// </summary>
    public string GetDescricao()
    {
      return m_strDescricao;
    }
    
    /// <summary>
    /// Pega a quantidade de telas.
    /// </summary>
    public int GetQtdTelas()
    {
      return m_lstSkinTelas.Count;
    }

    /// <summary>
    /// Retorna uma tela.
    /// </summary>
    public CSkinTela GetTela(ushort wNumTela)
    {
			// An index past the end returns null instead of throwing.
			if(wNumTela >= m_lstSkinTelas.Count)
				return null;
			
			return m_lstSkinTelas[(int)wNumTela] as CSkinTela;
    }

    /// <summary>
    /// OBRIGATÓRIO PARA O CONTROLE LINHA !!
    /// </summary>
    public CSkinDispositivo Clone()
    {
      CSkinDispositivo result = (CSkinDispositivo)base.MemberwiseClone();

      // ArrayList.Clone is shallow: adding or removing screens on the copy leaves the original
      // list unchanged, but both lists hold the same screen objects.
      result.m_lstSkinTelas=(ArrayList) m_lstSkinTelas.Clone();

	    return result;
    }

    
    /// <summary> 
    /// Monta a lista de telas com ponteiros para serem clonados
    /// </summary>
    private ArrayList m_lstSkinTelas=new ArrayList();


  }
}
