/*
 * Builds a tree of ladder modules by following the function calls (CHF) and program calls (CHP) in
 * each module, with one node per called module. GetHierarquiaModulo starts at the root module.
 * Each node opens its module file, gathers instruction occurrences with BuscaInstrucao, filters
 * them by instruction id and recurses into a new child node whose m_parent points back to it.
 * Circular calls are stopped by walking the parent chain. ToString renders the finished tree as
 * indented text, marking circular and missing modules.
 */
using System.Collections;
using System.IO;

using PelvaBex.ModuloSW;

namespace PelvaBex.Servicos
{
  public class KHierarquiaModulos
  {
    #region | MEMBROS |
    
    private Compilador_Ladder.KInstrucao m_Instrucao; 
    /// <summary>
    /// Holds the child nodes as clones; each clone still points to this node as its parent.
    /// </summary>
    private ArrayList m_ListaChildsHierarquiaModulos;    
    private ReferenciaCruzada.KXrefUnitLadder m_unitLadder;
    private string m_strModulo;
    private string m_strParentModulo;
    /// <summary>
    /// The parent node, null only at the root; verificaRefCircular and GetNomedoPai read the
    /// ancestors' m_strModulo through it.
    /// </summary>
    private KHierarquiaModulos m_parent;
    /// <summary>
    /// Set on a node that calls a module already among its ancestors; that call is not
    /// expanded.
    /// </summary>
    private bool m_isCircular;
    private KInfoModulo m_InfoModulo;
    /// <summary>
    /// Starts true and turns false only when opening the module fails with a FileNotFoundException
    /// inside an MToolException.
    /// </summary>
    private bool m_isEncontrado;

    #endregion


    #region  | CONSTRUTORES             |

    public KHierarquiaModulos(KHierarquiaModulos parent)
    {
      m_Instrucao               = new Compilador_Ladder.KInstrucao(Compilador_Ladder.KInstrucao.IdInstrucao.LTH);
      m_ListaChildsHierarquiaModulos = new ArrayList();
      m_unitLadder             = new ReferenciaCruzada.KXrefUnitLadder();

      m_strModulo         = "";  
      m_parent            = parent;
      m_isCircular        = false;
      m_InfoModulo        = null;
      m_unitLadder        = new ReferenciaCruzada.KXrefUnitLadder();
      m_isEncontrado      = true;
    }

 
    #endregion

    #region  | METODOS PUBLICOS         |
    public void GetHierarquiaModulo(KModuloLadder modulo)
    {
      getModulosChield(modulo.GetNome(), modulo, new ReferenciaCruzada.KXrefUnitLadder());
    }

    public bool isEncontrado
    {
      get{return m_isEncontrado;}
    }
    #endregion

    #region  | METODOS PRIVADOS         |

    private void getModulosChield(string parent, KModuloLadder modulo, ReferenciaCruzada.KXrefUnitLadder xRefUnit)
    {
      getModulosChield(parent, modulo.GetPathFull(), xRefUnit);
    }

    private void getModulosChield(string parent, string strModulo, ReferenciaCruzada.KXrefUnitLadder xRefUnit)
    {
      KModuloLadder modulo = new KModuloLadder();
      m_strModulo = strModulo;

      try
      {
        // Any other MToolException is rethrown; a missing file only clears m_isEncontrado, and the
        // scan continues.
        modulo.Abrir(strModulo); 
        m_InfoModulo = new KInfoModulo();
        m_InfoModulo.Desmontar(strModulo);
      }
      catch(MToolException ex)
      {
        if(ex.InnerException is FileNotFoundException)
        {
          m_isEncontrado = false;
        }
        else
          throw ex;
      }
      m_strParentModulo = parent;
      m_unitLadder = xRefUnit;

      ReferenciaCruzada.KXRefLista xRefListTotal = new ReferenciaCruzada.KXRefLista();
      ReferenciaCruzada.KXRefLista xRefListCHF  = new ReferenciaCruzada.KXRefLista();
      ReferenciaCruzada.KXRefLista xRefListCHP  = new ReferenciaCruzada.KXRefLista();
      modulo.BuscaInstrucao(xRefListTotal);
      // The full instruction list is read once and then split into the CHF and CHP occurrences.
      xRefListCHF = xRefListTotal.GetListaFiltrada(Compilador_Ladder.KInstrucao.IdInstrucao.CHF);
      xRefListCHP = xRefListTotal.GetListaFiltrada(Compilador_Ladder.KInstrucao.IdInstrucao.CHP);
      
      // Verifica refência a chamada de função
      for(int i = 0; i < xRefListCHF.GetQtdOcorrencias(); i++)
      {
        ReferenciaCruzada.KXrefUnitLadder xrefUnit = xRefListCHF.GetOcorrencia(i) as ReferenciaCruzada.KXrefUnitLadder;
        m_unitLadder = xrefUnit;

        Compilador_Ladder.KLogica logica = modulo.GetLogica(xrefUnit.GetLogica());
        Compilador_Ladder.KInstrucaoCHF chf = logica.GetInstrucao(xrefUnit.GetLinha(), xrefUnit.GetColuna())as Compilador_Ladder.KInstrucaoCHF;

        KHierarquiaModulos tipChld       = new KHierarquiaModulos(this);
        // The child path is this module's directory plus a prefix, the name and a three-digit
        // number; for example name ABC with number 7 gives path + "F-ABC.007".
        string             strModulo_CHF   = modulo.GetPath()+"F-"+chf.GetChfName()+"."+(chf.GetChfNumero()).ToString("000");
        // The callee is tested against the ancestors. Tracing A calls B calls A: the B node's call
        // back to A fails because the root is A, so B is marked circular and that call gets a node
        // that is never expanded.
        if(verificaRefCircular(strModulo_CHF))
          tipChld.getModulosChield(m_strModulo, strModulo_CHF, xrefUnit);
        else
          m_isCircular = true;
        // The instruction is attached after the recursion, so the child node carries the call that
        // created it.
        tipChld.m_Instrucao = chf;
        
        // A node left unexpanded keeps an empty m_strModulo, so ToString prints nothing for it.
        m_ListaChildsHierarquiaModulos.Add(tipChld.Clone());
      }

      // Verifica refência a chamada de programa
      for(int i = 0; i < xRefListCHP.GetQtdOcorrencias(); i++)
      {
        ReferenciaCruzada.KXrefUnitLadder xrefUnit = xRefListCHP.GetOcorrencia(i) as ReferenciaCruzada.KXrefUnitLadder;
        m_unitLadder = xrefUnit;

        Compilador_Ladder.KLogica logica = modulo.GetLogica(xrefUnit.GetLogica());
        Compilador_Ladder.KInstrucaoCHP chp = logica.GetInstrucao(xrefUnit.GetLinha(), xrefUnit.GetColuna())as Compilador_Ladder.KInstrucaoCHP;

        KHierarquiaModulos tipChld       = new KHierarquiaModulos(this);
        string             strModulo_CHP   = modulo.GetPath()+"P-"+chp.GetCHPName()+"."+(chp.GetCHPNumero()).ToString("000");
        if(verificaRefCircular(strModulo_CHP))        
          tipChld.getModulosChield(m_strModulo, strModulo_CHP, xrefUnit);        
        else
          m_isCircular = true;
        tipChld.m_Instrucao = chp;

        m_ListaChildsHierarquiaModulos.Add(tipChld.Clone());
      }
    }

    //-------------------------------------------------------------------

    private bool verificaRefCircular(string strNomeModulo)
    {
      // Returns false as soon as any ancestor has the same module path, and true once the root is
      // passed with no match.
      if(m_parent != null)
      {
        if(m_parent.m_strModulo == strNomeModulo)
          return false;
        else
          return m_parent.verificaRefCircular(strNomeModulo);
      }
      else
        return true;
    }

    public string GetNomedoPai()
    {
      if(m_parent != null)
        return m_parent.m_strModulo;
      else
        return "";
    }

    #endregion

    #region   |      STRING    |

    /// <summary>
    /// Each node that has a module adds a new line indented by iNivel tabs, for example
    /// "\n\t\tNAME" at level 2; its children follow at iNivel + 1.
    /// </summary>
    public string ToString(int iNivel, bool isExibirLocalizacao)
    {
      string strHierquia = "";
      if(m_strModulo != "")
      {
        strHierquia += '\n';
        for(int i = 0; i < iNivel; i++)
          strHierquia += '\t';

        strHierquia += Text;

        if(InfoModulo != null)
        {
          // The location is added only when requested and when the module is not of execution type
          // or was not found.
          if(isExibirLocalizacao)
            if(InfoModulo.TipoModulo != KModulo.TipoModulo.Execucao || !isEncontrado)
              strHierquia += " ("+this.XrefUnitLadder.GetLocalizacao()+")";
        }

        if(isCircular)
          strHierquia += "*";

        if(!isEncontrado || InfoModulo == null)
          strHierquia += " (Módulo não encontrado)";

        foreach(KHierarquiaModulos hModulo in m_ListaChildsHierarquiaModulos)
          strHierquia += hModulo.ToString(iNivel+1, isExibirLocalizacao);
      }

      return strHierquia;
    }
 

    //-------------------------------------------------------------------

    #endregion

    #region   |      CLONE    |

    public KHierarquiaModulos Clone()
		{
			KHierarquiaModulos modulo = (KHierarquiaModulos)this.MemberwiseClone();
			
      // The child list is copied shallowly: the copy gets its own list but shares the child nodes.
      modulo.m_ListaChildsHierarquiaModulos = (ArrayList)m_ListaChildsHierarquiaModulos.Clone();
			modulo.m_strParentModulo        = m_strParentModulo;
      modulo.m_unitLadder            = (ReferenciaCruzada.KXrefUnitLadder)m_unitLadder.Clone();      
      modulo.m_unitLadder  = (ReferenciaCruzada.KXrefUnitLadder)m_unitLadder.Clone(); 
			
			return modulo;
		}
    //-------------------------------------------------------------------

    #endregion

    #region  | ACESSORS                 |    

    public string Text
    {
      get{return KProjeto.ExtraiNomeArquivo(m_strModulo);}
    }

    public bool isCircular
    {
      get { return m_isCircular;}
    }

    public ArrayList GetListaChields()
    {
      return m_ListaChildsHierarquiaModulos;
    }

    public KInfoModulo InfoModulo
    {
      get{return m_InfoModulo;}
    }

    public ReferenciaCruzada.KXrefUnitLadder XrefUnitLadder
    {
      get {return m_unitLadder;}
    }
    #endregion
  }
}
