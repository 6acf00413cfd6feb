/*
 * Turns a configured raw value into the text of an operand range. Setup from XML picks the range
 * kind from the orientation, splits the Sintaxe attribute into accepted operand patterns, and
 * either fixes the range size or keeps an interpreter that computes it from other lines of the
 * screen. On each GetValorConfigurado call the size is recomputed when an interpreter exists. The
 * raw value is then unpacked into an operand from 8 or 3 bytes, depending on bit width, set as the
 * range start, checked against the syntax and rendered as text.
 */
using System;
using Drabevex;
using System.Xml;

namespace Skin.Formas
{
  /// <summary>
  /// Classe que representa a forma Drabevex
  /// </summary>
	public class CSkinDrabevex : CSkinForma
	{
    internal static readonly string IDS_ATRIB_TAM_FAIXA	= "TamanhoFaixa";
    internal static readonly string IDS_ATRIB_ORIENTACAO= "Orientacao";
    internal static readonly string IDS_ATRIB_SINTAXE		= "Sintaxe";

    private static readonly string IDS_TIPO_ORIENTACAO_BYTE= "Byte";
    private static readonly string IDS_TIPO_ORIENTACAO_OPER= "Drabevex";

    /// <summary>
    /// A form whose bit width equals 64 is unpacked from eight bytes; every other width uses the
    /// three-byte path.
    /// </summary>
    internal static readonly byte QTD_BITS_OPER_8BYTES = 64;
    internal static readonly byte QTD_BITS_OPER_3BYTES = 24;

    public enum Orientacao
    {
      orIndefinida = 0,
      orByte = 2,
      orOper = 3
    };

    private Orientacao m_orOrientacao;
    private KConsisteDrabevex m_Sintaxe;
    private KFaixaDrabevex m_pfopOper;
    private CInterpretador m_pInterpTamanhoFaixa;

    public CSkinDrabevex()
    {
      m_orOrientacao=Orientacao.orIndefinida;
      m_Sintaxe=null; 
      m_pfopOper=null;
      m_pInterpTamanhoFaixa=null;
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the stored range. If setup never ran, the field is
    /// null and the call throws.
    /// </summary>
    public KFaixaDrabevex GetFaixaDrabevex()
    {
      return m_pfopOper.Clone();
    }

    /// <summary>
    /// short SkiGetValorConfigurado(unsigned long dwConfig, void* pCarater, unsigned short *pwTamanho);
    /// </summary>
    public override bool GetValorConfigurado(ulong dwConfig, out string strValor)
    {
      strValor=CStringTable.GetInstance().GetString("IDS_VALOR_INVALIDO");

      // The size is evaluated against the screen's current configuration before every conversion.
      // The result is truncated to ushort before use, so 70000 becomes 4464.
      if(m_pInterpTamanhoFaixa!=null)
        if(!m_pfopOper.SetTamanho((int)((ushort)m_pInterpTamanhoFaixa.ExecutaLinha())))
          return false;

      //converte o inteiro em formato de Drabevex
      KDrabevex oper=new KDrabevex();
      
      switch(m_orOrientacao)
      {
        case Orientacao.orOper :
        case Orientacao.orByte :
          byte[] aby=null;

          if(GetQtdBits()==QTD_BITS_OPER_8BYTES)
          {
            aby=new byte[8];
            // The bytes are laid out most significant first, so 0x0102030405060708 gives the
            // sequence 01 02 03 04 05 06 07 08.
            aby[0]=(byte)(dwConfig>>56);
            aby[1]=(byte)(dwConfig>>48);
            aby[2]=(byte)(dwConfig>>40);
            aby[3]=(byte)(dwConfig>>32);
            aby[4]=(byte)(dwConfig>>24);
            aby[5]=(byte)(dwConfig>>16);
            aby[6]=(byte)(dwConfig>>8);
            aby[7]=(byte)(dwConfig&0xFF);
            
            // A zero return from the unpack call counts as failure and leaves the invalid-value
            // text in strValor.
            if(oper.Desmonta8b(ref aby,0)==0)
              return false;
          
          } else {
            // Only the low 24 bits are kept, most significant first, followed by a zero byte;
            // 0x123456 gives 12 34 56 00.
            aby=new byte[4];
            aby[3]=0;
            aby[2]=(byte)(dwConfig&0xFF);
            aby[1]=(byte)(dwConfig>>8);
            aby[0]=(byte)(dwConfig>>16);
            
            if(oper.Desmonta3b(ref aby,0)==0)
              return false;
          }


          if(!m_pfopOper.SetDrabevexInicial(oper))
            return false;

          // GetConsistencia hands back a fresh clone on every call, so the check never touches the
          // stored syntax.
          if(!GetConsistencia().ConsisteDrabevex(oper))
           return false;

          strValor=m_pfopOper.ToString();
          
          break;
        default :

          // A successful setup never reaches this branch, because criaFaixaDrabevex rejects every
          // other orientation.
          strValor="Não implementado";

          return false;
      } // case    
      
      return true;
    }

    protected override void setTelaEspecializado(CSkinTela pTela)
    {
      // Rebinding the interpreter makes its Linha references read from the new screen.
      if(m_pInterpTamanhoFaixa!=null)
        m_pInterpTamanhoFaixa.SetTela(pTela);
    }

    /// <summary>
    /// short SkiSetStruct(void *pStruct);
    /// </summary>
    protected override bool setFormaEspecializado(XmlNode node)
    {
      // The order matters: the range object must exist before the size fallback below calls
      // SetTamanho on it.
      if(!criaFaixaDrabevex(node.Attributes[IDS_ATRIB_ORIENTACAO].InnerText))
        return false;
      
      if(!criaConsistencia(node.Attributes[IDS_ATRIB_SINTAXE].InnerText))
        return false;
      
      //interpretador
      m_pInterpTamanhoFaixa=new CInterpretador(m_pTela);

      // LeLinha also accepts a plain number (as an assignment) and any text containing an
      // operator. So the fixed-size branch only runs for text with no operator that is neither
      // digits nor a Linha reference, such as "8 " with a trailing space. In that branch the
      // interpreter is dropped, so the size is never recomputed.
      if(!m_pInterpTamanhoFaixa.LeLinha(node.Attributes[IDS_ATRIB_TAM_FAIXA].InnerText))
      {
        m_pfopOper.SetTamanho(Convert.ToInt32(node.Attributes[IDS_ATRIB_TAM_FAIXA].InnerText));
        m_pInterpTamanhoFaixa=null;
      }

      return true;
    }

    private bool criaFaixaDrabevex(string strOrientacao)
    {
      m_orOrientacao=Orientacao.orIndefinida;

      //orientação de Drabevexs
      if(IDS_TIPO_ORIENTACAO_OPER==strOrientacao)
        m_orOrientacao=Orientacao.orOper;

      if(IDS_TIPO_ORIENTACAO_BYTE==strOrientacao)
        m_orOrientacao=Orientacao.orByte;

      switch(m_orOrientacao)
      {
        case Orientacao.orOper :
          m_pfopOper=new KFaixaDrabevex();
          break;

        case Orientacao.orByte :
          m_pfopOper=new KFaixaDrabevexPorByte();
          break;

        default :
          return false;
      }

      return true;
    }

    private bool criaConsistencia(string strSintaxe)
    {
      m_Sintaxe=new KConsisteDrabevex();

      int wIndiceInicio=0;
      int wIndiceJanela;

      // Each ';' ends one pattern, and empty pieces are added as well. "A;B" adds "A" and then
      // "B", while text without ';' adds the whole string as a single pattern.
      for(wIndiceJanela=strSintaxe.IndexOf(";");wIndiceJanela!=-1;wIndiceJanela=strSintaxe.IndexOf(";",wIndiceJanela+1))
      {
        m_Sintaxe.AddstrDrabevex(strSintaxe.Substring(wIndiceInicio,wIndiceJanela-wIndiceInicio));

        wIndiceInicio=wIndiceJanela+1;
      }

      m_Sintaxe.AddstrDrabevex(strSintaxe.Substring(wIndiceInicio,strSintaxe.Length-wIndiceInicio));

      return true;
    }

    /// <summary>
    /// short SkiGetTipo(void);
    /// </summary>
    public override TipoForma GetTipo()
    {
      return TipoForma.Drabevex;
    }

    /// <summary>
    /// Faz uma cópia diferente de Drabevex
    /// </summary>
    public override CSkinForma Clone()
    {
      // Syntax, range and interpreter are deep-copied because SetTamanho and SetDrabevexInicial
      // change the range on every conversion; the clone still shares the screen.
      CSkinDrabevex result=(CSkinDrabevex) base.MemberwiseClone();

      if(m_Sintaxe!=null)
        result.m_Sintaxe=m_Sintaxe.Clone();

      if(m_pfopOper!=null)
        result.m_pfopOper=m_pfopOper.Clone();

      if(m_pInterpTamanhoFaixa!=null)
        result.m_pInterpTamanhoFaixa=m_pInterpTamanhoFaixa.Clone();

      result.m_pTela=m_pTela;
      
      return result;
    }

    /// <summary>
    /// Pega a consistência.
    /// </summary>
    public KConsisteDrabevex GetConsistencia()
    {
      return m_Sintaxe.Clone();
    }

   
    /// <summary>
    /// Pega a orientação.
    /// </summary>
    public Orientacao GetOrientacao()
    {
      return m_orOrientacao;
    }

    
  }
}
