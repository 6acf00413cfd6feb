/*
 * Translates configured numeric codes into display texts for a list-type form, and back.
 * setFormaEspecializado fills two parallel collections from numbered XML attributes, so position i
 * in the value array and position i in the text collection describe the same entry. The lookup
 * methods then move between code, index and text over those two collections. Setup from XML must
 * run before any lookup, because the value array is only allocated there.
 */
using System;
using System.Collections.Specialized;
using Drabevex;
using System.Xml;

namespace Skin.Formas
{
  /// <summary>
  /// Classe que representa a forma lista
  /// <itemizedlist>
  /// <item>short SkiSetTela(void* pTelaConfig);</item>
  /// <item>short SkiSetConfigLinha(unsigned char byLinha, unsigned long dwValor);</item>
  /// <item>short SkiGetValorConfigurado(unsigned long dwConfig, void* pCarater, unsigned short *pwTamanho);</item>
  /// <item>short SkiGetTipo(void);</item>
  /// <item>short SkiSetValoresLista(unsigned short* awValores, int dwNumValores)</item>
  /// <item>short SkiLineConfigurada(unsigned char byLinha, unsigned char* pbyConfigurada);</item>
  /// <item>short SkiAtivacaoCondicional(boolean bCondicao);</item>
  /// <item>short SkiGetTela(tagTelaConfig* pTela);</item>
  /// <item>Uso no ctrlLinha</item>
  /// </itemizedlist>
  /// </summary>
  public class CSkinLista : CSkinForma
	{
		public static readonly string	IDS_ATRIB_QTDVALORES	="QtdValores";
		/// <summary>
		/// The format pads the index to two digits, so index 3 reads the attribute "Texto03" and
		/// index 12 reads "Texto12"; Valor{0:00} works the same way.
		/// </summary>
		public static readonly string	IDS_ATRIB_TEXTO_XX		="Texto{0:00}";
		public static readonly string	IDS_ATRIB_VALOR_XX		="Valor{0:00}";

    ushort[] m_wAValor;
    StringCollection m_strATexto=new StringCollection();

    public CSkinLista()
    {}

    /// <summary>
    /// short SkiGetValorConfigurado(unsigned long dwConfig, void* pCarater, unsigned short *pwTamanho);
    /// </summary>
    public override bool GetValorConfigurado(ulong dwConfig, out string strValor)
    {
      // The invalid-value text is set first, so callers still get a readable message when the
      // method returns false.
      strValor=CStringTable.GetInstance().GetString("IDS_VALOR_INVALIDO");

      byte a;

      // Linear search over the values; if two entries share a code, the first one wins.
      for(a=0;a<m_wAValor.Length;a++)
      {
        if(m_wAValor[a]==dwConfig)
          break;
      }

      if(a>=m_wAValor.Length)
        return false;

      // The matching position is reused on the text collection, which relies on both being filled
      // in the same order by setFormaEspecializado.
      strValor=(string)m_strATexto[a];

      return true;
    }

    protected override void setTelaEspecializado(CSkinTela pTela)
    {}

    /// <summary>
    /// short SkiSetStruct(void *pStruct);
    /// <para/>Uso no ctrlLinha 
    /// </summary>
    protected override bool setFormaEspecializado(XmlNode node)
    {
      //limpa os textos
      m_strATexto.Clear();
      
      //n° de valores 
      int wQtdValores=Convert.ToUInt16(node.Attributes[IDS_ATRIB_QTDVALORES].InnerText);

      //aloca os valores 
      m_wAValor=new ushort[wQtdValores];

      string strNomeAtribTexto;
      string strNomeAtribValor;

      // With QtdValores=2 this reads Valor00/Texto00 and then Valor01/Texto01. If an attribute is
      // absent, the indexer returns null and the InnerText access throws. A value outside the
      // ushort range makes Convert.ToUInt16 throw.
      for(int wIndice=0;wIndice<wQtdValores;wIndice++)
      {
        strNomeAtribTexto=string.Format(IDS_ATRIB_TEXTO_XX, wIndice);
        strNomeAtribValor=string.Format(IDS_ATRIB_VALOR_XX, wIndice);


        m_wAValor[wIndice]=(ushort)Convert.ToUInt16(node.Attributes[strNomeAtribValor].InnerText);
        m_strATexto.Add(node.Attributes[strNomeAtribTexto].InnerText);
      }

      return true;
    }
    
    /// <summary>
    /// short SkiGetTipo(void);
    /// </summary>
    public override TipoForma GetTipo()
    {
      return TipoForma.Lista;
    }

    /// <summary>
    /// Faz uma cópia diferente 
    /// </summary>
    public override CSkinForma Clone()
    {
      // MemberwiseClone is shallow, so the clone shares the same value array and text collection
      // with the original.
      CSkinLista result=(CSkinLista)base.MemberwiseClone();
      result.m_pTela=m_pTela;
      return result;
    }

    /// <summary>
    /// verifica se o indice ta certo
    /// </summary>
    public ushort GetValordoIndice(byte byIndice)
    {
      // An out-of-range index returns 0, which looks the same as an entry whose configured value
      // is 0.
      if(byIndice>=m_wAValor.Length)
        return 0;

      return m_wAValor[byIndice];
    }
    
    /// <summary>
    /// Descobre o índice do valor
    /// </summary>
    public int GetIndiceValor(ushort wValor)
    {
    
      byte byIndice;

      for(byIndice=0;byIndice<m_wAValor.Length;byIndice++)
      {
        if(m_wAValor[byIndice]==wValor)
          break;
      }
      
      // -1 means no entry carries this value; otherwise the position of the first match is
      // returned.
      if(byIndice>=m_wAValor.Length)
        return -1;

      return byIndice;
    }

    /// <summary>
    /// Devolve o valor de um Lista (específico desta classe) 
    /// </summary>
    public bool GetValor(byte bylinha, out ushort wValor)
    {
      wValor=0;

      if(bylinha>=m_wAValor.Length)
        return false;

      wValor=m_wAValor[bylinha];

      return true;
    }

    /// <summary>
    /// Devolve o valor de um Lista (específico desta classe) 
    /// </summary>
    public bool GetTexto(byte bylinha, out string strTexto)
    {
      strTexto=string.Empty;

      // The bound comes from the text collection, which always has the same count as the value
      // array after setup.
      if(bylinha>=m_strATexto.Count)
        return false;

      strTexto=(string)m_strATexto[bylinha];

      return true;
    }


    
    /// <summary>
    /// Qtds Valores
    /// </summary>
    public byte GetQuantidadeValores()
    {
      // The count is cast to byte, so the result is only exact for lists of up to 255 entries.
      return (byte)m_strATexto.Count;
    }
	}
}
