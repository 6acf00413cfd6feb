/*
 * Opens a skin XML file and extracts device data from it, through one shared instance. A device
 * lookup first resolves a name from the IDDispositivo index elements, matching by name or by
 * numeric ID. It then finds the Dispositivo element with that Nome and hands it to
 * CSkinDispositivo to build the screens. The list methods only read Nome or ID attributes from the
 * index elements. Each call opens the file read-only, loads it with external resolution disabled
 * and closes it.
 */
using System;
using System.IO;
using System.Xml;

namespace Skin
{
  /// <summary>
  /// Classe que representa o arquivo.xml e que opera sobre ele
  /// </summary>
  public class CSkinArquivo
  {
    private static readonly string IDS_ELEMENTO_DISPOSITIVO="Arquivo";
    private static readonly string IDS_ELEMENTO_ID_DISPOSITIVO="IDDispositivo";

    private static readonly string IDS_ATRIB_NOME="Nome";
    private static readonly string IDS_ATRIB_ID="ID";
    
    /// <summary>
    /// Constructor privado pois aqui tem que ter singleton
    /// </summary>
    private CSkinArquivo()
    {}
    
    private static CSkinArquivo intance=null;
    
    /// <summary>
    /// Pega a instância do tipo skin arquivo
    /// </summary>
    public static CSkinArquivo GetInstance()
    {
      // The instance is created on the first call and reused afterwards.
      if(intance==null)
        intance=new CSkinArquivo();

      return intance;
    }

    /// <summary>
    /// Carrega a configuração desejada com a forma com todos os atributos de uma variável do tipo Skin.
    /// </summary>
    public bool GetDispositivo(string strNomeArqSkin, string strDispositivo, out CSkinDispositivo dispositivo)
    {
      // For a lookup by name, the ID is fixed at 0xFFFF; temDispositivo accepts an index entry
      // that matches either the name or that ID.
      return getDispositivo(strNomeArqSkin,strDispositivo,0xFFFF, out dispositivo);
    }
    
    /// <summary>
    /// Carrega a configuração desejada com a forma com todos os atributos de uma variável do tipo Skin.
    /// </summary>
    public bool GetDispositivo(string strNomeArqSkin, ushort wIDDispositivo, out CSkinDispositivo dispositivo)
    {
      // For a lookup by ID, the name is empty, so a match depends on the ID or on an entry whose
      // Nome is empty.
      return getDispositivo(strNomeArqSkin,"",wIDDispositivo, out dispositivo);
    }

    /// <summary>
    /// Carrega a configuração desejada com a forma com todos os atributos de uma variável do tipo Skin.
    /// </summary>
    private bool getDispositivo(string strNomeArqSkin, string strDispositivo, ushort wIDDispositivo, out CSkinDispositivo dispositivo)
    {
      //verifica se o arquivo existe
      dispositivo=null;
      
      // A missing file returns false without throwing, while an unparsable file throws below.
      if(!File.Exists(strNomeArqSkin))
        return false;
      
      FileStream oStream=new FileStream(strNomeArqSkin,FileMode.Open,FileAccess.Read);
      
      //seta esta string para ser a informação do documento
      if(!oStream.CanRead)
      {
        oStream.Close();
        return false;
      }

      //cria o doc para ser carregado
	    XmlDocument document=new XmlDocument();
      // With a null resolver, Load does not fetch external DTDs or entities referenced by the
      // file.
      document.XmlResolver=null;
      try
      {
        document.Load(oStream);
      } catch(Exception ex)
      {
        oStream.Close();
        // The load error is rethrown with the file name in the message and the original exception
        // kept as the inner exception.
        throw new Exception(string.Format("Arquivo Skin {0} com erro.",strNomeArqSkin),ex);
      }

      oStream.Close();

      //verifica se o dispositivo existe no arquivo 
      string strDispositivoProcurado=temDispositivo(strDispositivo, wIDDispositivo, document);

      // If no index entry matches, the method returns false and dispositivo stays null.
      if(strDispositivoProcurado=="")
      {
        return false;
      }
        
      //pega a lista de dispositivos
      XmlNodeList nodeList=document.GetElementsByTagName(CSkinDispositivo.IDS_ELEMENTO_DISPOSITIVO);
      XmlNode dispositivoNode=null;

      // The first Dispositivo element whose Nome equals the resolved name is taken. If none
      // matches, null reaches SetDispositivo, and the exception it throws is wrapped below.
      foreach(XmlNode aux in nodeList)
      {
        if(strDispositivoProcurado==aux.Attributes[IDS_ATRIB_NOME].InnerText)
        {
          dispositivoNode=aux;
          break;
        }
      }

      //carrega o dispositivo
      dispositivo=new CSkinDispositivo();

      try
      {
        return dispositivo.SetDispositivo(dispositivoNode);
      } catch(Exception ex)
      {
        throw new Exception(string.Format("Arquivo Skin {0} com erro.",strNomeArqSkin),ex);
      }
    }

    /// <summary>
    /// Pega a lista de strings dos dispositivos
    /// </summary>
    public System.Collections.Specialized.StringCollection GetListaDispositivo(string strNomeArqSkin)
    {
      System.Collections.Specialized.StringCollection ss=new System.Collections.Specialized.StringCollection();

      if(!File.Exists(strNomeArqSkin))
        return ss;
      
      FileStream oStream=new FileStream(strNomeArqSkin,FileMode.Open,FileAccess.Read);
      
      //seta esta string para ser a informação do documento
      if(!oStream.CanRead)
      {
        oStream.Close();
        return ss;
      }

      //cria o doc para ser carregado
	    XmlDocument document=new XmlDocument();
      document.XmlResolver=null;
      // Unlike getDispositivo, parse errors here propagate as Load throws them, without the
      // file-name wrapper.
      try
      {
        document.Load(oStream);
      }
      finally
      {
        oStream.Close();
      }

      //concatena a lista de dispositivos
      XmlNodeList lstNode=document.GetElementsByTagName(IDS_ELEMENTO_ID_DISPOSITIVO);
      
      foreach(XmlNode aux in lstNode)
      {
        // One Nome is added per index element, in document order, and duplicates are kept.
        ss.Add(aux.Attributes[IDS_ATRIB_NOME].InnerText);
      }

      return ss;
    }
    
    /// <summary>
    /// Retorna a lista de ids dos dispositivos
    /// </summary>
    public System.Collections.ArrayList GetListaIDDispositivos(string strNomeArqSkin)
    {
      System.Collections.ArrayList aw=new System.Collections.ArrayList();

      if(!File.Exists(strNomeArqSkin))
        return aw;
      
      FileStream oStream=new FileStream(strNomeArqSkin,FileMode.Open,FileAccess.Read);
      
      //seta esta string para ser a informação do documento
      if(!oStream.CanRead)
      {
        oStream.Close();
        return aw;
      }

      //cria o doc para ser carregado
	    XmlDocument document=new XmlDocument();
      document.XmlResolver=null;
      try
      {
        document.Load(oStream);
      }
      finally
      {
        oStream.Close();
      }

      //concatena a lista de dispositivos
      XmlNodeList lstNode=document.GetElementsByTagName(IDS_ELEMENTO_ID_DISPOSITIVO);
      
      foreach(XmlNode aux in lstNode)
      {
        // IDs are stored boxed as ushort; a non-numeric or out-of-range ID attribute throws.
        aw.Add(Convert.ToUInt16(aux.Attributes[IDS_ATRIB_ID].InnerText));
      }

      return aw;

    }

    /// <summary>
    /// verifica se tem o dispositivo na lista ou não
    /// </summary>
    private string temDispositivo(string strDispositivo, ushort wIDDispositivo, XmlDocument document)
    {
      // Index entries are checked in document order, and the first one matching either the name or
      // the ID wins; its Nome is returned. No match yields "", which getDispositivo treats as not
      // found.
      XmlNodeList nodeList=document.GetElementsByTagName(IDS_ELEMENTO_ID_DISPOSITIVO);

      foreach(XmlNode aux in nodeList)
      {
        //verifica na lista se tem algum dispositivo 
        if(strDispositivo==aux.Attributes[IDS_ATRIB_NOME].InnerText)
          return aux.Attributes[IDS_ATRIB_NOME].InnerText;

        // The name is tested before the ID on each entry, so a non-numeric ID throws as soon as
        // such an entry is reached before a name match.
        if(wIDDispositivo==Convert.ToUInt16(aux.Attributes[IDS_ATRIB_ID].InnerText))
          return aux.Attributes[IDS_ATRIB_NOME].InnerText;

      }

      return "";
    }

  }
}
