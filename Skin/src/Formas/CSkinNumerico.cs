/*
 * Formats a configured raw value as a signed integer, checked against an XML-given minimum and
 * maximum, with an optional unit appended. setFormaEspecializado reads the base, the limits and
 * the unit from the form node. GetValorConfigurado reads the raw value as signed at the bit width
 * given by GetQtdBits, range-checks it and builds the text.
 */
using System;
using System.Xml;

namespace Skin.Formas
{
  /// <summary>
  /// Classes que representam a forma numérica
  /// </summary>
  public class CSkinNumerico : CSkinForma
  {
		public static readonly string IDS_ATRIB_BASE="Base";
		public static readonly string IDS_ATRIB_MAX="Maximo";
		public static readonly string IDS_ATRIB_MIN="Minimo";
		public static readonly string IDS_ATRIB_UNIDADE="Unidade";
    private static readonly string IDS_TIPO_BASE_INTEIRO="Inteiro";

    public enum BaseNumerica
    {
      Indefinida,
      Inteiro
    }

    private long m_dwMaximo;
    private long m_dwMinimo;
    private string m_strUnidade;
    private BaseNumerica m_bnBase;
    
    /// <summary>
    /// Constructor        
    /// </summary>
    public CSkinNumerico()
    {
      m_dwMaximo=0;
      m_dwMinimo=0;
      m_bnBase=BaseNumerica.Indefinida;
      m_strUnidade="";
    }

    /// <summary>
    /// short SkiGetValorConfigurado(unsigned long dwConfig, void* pCarater, unsigned short *pwTamanho);
    /// </summary>
    public override bool GetValorConfigurado(ulong dwConfig, out string strValor)
    {  
      // The low four bytes of the raw value are read as a signed 32-bit number. For a 16-bit form
      // only the low two bytes are used, so dwConfig 0xFFFF gives -1 at 16 bits but 65535 at 32
      // bits.
      byte[] by=BitConverter.GetBytes(dwConfig);      
      long lValor=BitConverter.ToInt32(by,0);

      if(GetQtdBits()==16)
        lValor=BitConverter.ToInt16(by,0);

      if( lValor < m_dwMinimo ||
          lValor > m_dwMaximo )
      {
        // On failure, strValor holds the out-of-range message filled with the limits, not the
        // value itself.
        strValor=string.Format(CStringTable.GetInstance().GetString("IDS_DLGSKN_NUMERICO_VALOR_FORA_FAIXA"),m_dwMinimo,m_dwMaximo);
        return false;
      }

      if(m_strUnidade!="")
      {
        // A value of 25 with unit "V" gives "25 V"; with no unit, only "25".
        strValor=string.Format("{0} {1}",lValor, m_strUnidade);
      } else {
        strValor=string.Format("{0}", lValor);
      }

      return true;
    }

    protected override void setTelaEspecializado(CSkinTela pTela)
    {
    }

    /// <summary>
    /// short SkiSetStruct(void *pStruct);
    /// </summary>
    protected override bool setFormaEspecializado(XmlNode node)
    {
      m_bnBase=qualBase(node.Attributes[IDS_ATRIB_BASE].InnerText);
      m_dwMaximo=Convert.ToInt32(node.Attributes[IDS_ATRIB_MAX].InnerText);
      m_dwMinimo=Convert.ToInt32(node.Attributes[IDS_ATRIB_MIN].InnerText);      

      // Inverted limits reject the form; equal limits are accepted and allow exactly one value.
      if(m_dwMaximo<m_dwMinimo)
        return false;
     
      //procura a unidade (não obrigatório)
      m_strUnidade="";
      // The attributes are scanned by name because the unit is optional. If it is absent, the
      // field stays empty, and GetValorConfigurado then prints the number alone.
      for(int i=0;i<node.Attributes.Count;i++)
      {
        if(node.Attributes[i].LocalName==IDS_ATRIB_UNIDADE)
        {
          m_strUnidade=node.Attributes[i].InnerText;
          break;
        }
      }

      return true;
    }
    
    /// <summary>
    /// short SkiGetTipo(void);
    /// </summary>
    public override TipoForma GetTipo()
    {
      return TipoForma.Numerico;
    }

    /// <summary>
    /// a base numérica é indefinida que Deus me livre
    /// </summary>
    private BaseNumerica qualBase(string strBase)
    {
      // Only an exact, case-sensitive match of "Inteiro" selects Inteiro; any other text gives
      // Indefinida.
      if(IDS_TIPO_BASE_INTEIRO==strBase)
        return BaseNumerica.Inteiro;

      return BaseNumerica.Indefinida;
    }

    /// <summary>
    /// Faz uma cópia do objeto numerico
    /// </summary>
    public override CSkinForma Clone()
    {
      CSkinNumerico result=(CSkinNumerico)base.MemberwiseClone();
      result.m_pTela=m_pTela;
      return result;
    }

    /// <summary>
    /// Pega o maior valor possível.
    /// </summary>
    public long GetValorMaximo()
    {
      return m_dwMaximo;
    }

    /// <summary>
    /// Pega o menor valor possível.
    /// </summary>
    public long GetValorMinimo()
    {
      return m_dwMinimo;
    }
    
    /// <summary>
    /// Pega a unidade do valor.
    /// </summary>
    public string GetUnidade()
    {
      return m_strUnidade;
    }

  }
}
