/*
 * Evaluates an expression with a single operator over two arguments. Each argument is either a
 * decimal number or "Linha" followed by a two-digit line number, whose configured value is read
 * from the bound screen. LeLinha parses the text once into an operation and its arguments.
 * ExecutaLinha computes the result on each call, so referenced lines are read at that moment.
 * SetTela must be called when the screen changes, because each argument holds its own screen
 * reference.
 */
using System;
using Skin.Formas;

namespace Skin
{
  /// <summary>
  /// Summary description for Interpretador.
  /// </summary>
  public class CInterpretador
  {
    /// <summary>
    /// A prefix that marks an argument as a reference to a line of the screen rather than a literal
    /// number.
    /// </summary>
    private static readonly string IDS_DRABEVEX_LINHA="Linha";

    private enum Operacoes
    {
      oIndefinida,
      oIgual,
      oDiferente,
      oMenor,
      oMaior,
      oSoma,
      oSubtracao,
      oMultiplicacao,
      oDivisao,
      oAtribuicao
    }

    private CSkinTela m_pTela;
    private Operacoes m_oOperacao;    
    private CArgumento m_aParametro1;    
    private CArgumento m_aParametro2;    

    private class CArgumento
    {
      public enum TipoArgumento
      {
        Indefinido,
        Controle,
        Numero
      }

      public TipoArgumento m_taTipo;
      public long m_lArgumento;
      private CSkinTela m_pTela;

      public CArgumento(CSkinTela pTela)
      {
        m_pTela=pTela;

        m_lArgumento=0;
        m_taTipo=TipoArgumento.Indefinido;
      }

      /// <summary>
      /// A Controle argument reads the referenced line's configured value using the screen's
      /// configuration bytes. A missing screen or an Indefinido argument yields 0.
      /// </summary>
      public long GetValor()
      {
        switch(m_taTipo)
        {
          case TipoArgumento.Controle :
            if(m_pTela==null)
              return 0;

            return (long)m_pTela.GetLinha((int)m_lArgumento).getValorConfigurado(m_pTela.GetBytesConfiguracao());

          case TipoArgumento.Numero :
            return m_lArgumento;
        }

        return 0;
      }

      /// <summary>
      /// A null screen is ignored and the previous binding is kept.
      /// </summary>
      public bool SetTela(CSkinTela pTela)
      {
        if(pTela==null)
          return false;

        m_pTela=pTela;

        return true;
      }

      public CArgumento Clone()
      {
        CArgumento result=(CArgumento)base.MemberwiseClone();
        result.m_pTela=m_pTela;
        return result;
      }
    }
  
    /// <summary>
    /// Both arguments start as Indefinido, which evaluates to 0 until LeLinha fills them.
    /// </summary>
    public CInterpretador(CSkinTela pTela)
    {
      m_oOperacao=Operacoes.oIndefinida;

      m_pTela=pTela;
      m_aParametro1=new CArgumento(pTela);
      m_aParametro2=new CArgumento(pTela);
    }

    
    public bool LeLinha(string strLinha)
    {
      string strBusca="<>=+-/*";
      char[] achBusca=new char[strBusca.Length];
      for (int i=0; i<achBusca.Length; ++i)
          achBusca[i]=strBusca[i];

      // Only the first operator character found is used. The text before it becomes the left
      // argument and the text after it the right one.
      int wIndice=strLinha.IndexOfAny(achBusca);
      if(wIndice==-1)
      {
        // With no operator, the whole text must parse as one argument and becomes an assignment;
        // otherwise LeLinha returns false and the operation stays as it was.
        if(interpretaArgumento(strLinha,out m_aParametro1))
        {
          m_oOperacao=Operacoes.oAtribuicao;
          return true;
        }

        return false;
      }

      string strParametro;
      switch(strLinha[wIndice])
      {
        case '<' :
          // "<>" is read as not-equal; a '<' followed by anything else is less-than.
          if(strLinha[wIndice+1]=='>')
          {
            m_oOperacao=Operacoes.oDiferente;
          } else {
            m_oOperacao=Operacoes.oMenor;
          }
          break;

        case '>' :
          m_oOperacao=Operacoes.oMaior;
          break;
        
        case '=' :
          m_oOperacao=Operacoes.oIgual;
          break;
        
        case '+' :
          m_oOperacao=Operacoes.oSoma;
          break;
        
        case '-' :
          m_oOperacao=Operacoes.oSubtracao;
          break;
        
        case '/' :
          m_oOperacao=Operacoes.oDivisao;
          break;
        
        case '*' :
          m_oOperacao=Operacoes.oMultiplicacao;
          break;

        default :
          m_oOperacao=Operacoes.oIndefinida;
          break;
      }

      switch(m_oOperacao)
      {
        case Operacoes.oIgual :
        case Operacoes.oDiferente :
        case Operacoes.oMenor :
        case Operacoes.oMaior :
        case Operacoes.oSoma :
        case Operacoes.oSubtracao :
        case Operacoes.oMultiplicacao :
        case Operacoes.oDivisao :
          strParametro=strLinha.Substring(0,wIndice);

          interpretaArgumento(strParametro,out m_aParametro1);
          
          // The argument parse results are not checked. A failed parse leaves a fresh Indefinido
          // argument that evaluates to 0, and LeLinha still returns true.
          strParametro=strLinha.Substring(wIndice+(m_oOperacao==Operacoes.oDiferente ? 2 : 1));
          
          interpretaArgumento(strParametro,out m_aParametro2);
          break;

        case Operacoes.oIndefinida :
          break;

        case Operacoes.oAtribuicao :
          break;
      }

      return true;
    }

    /// <summary>
    /// Comparisons return 1 or 0. Arithmetic is done in long and cast to ulong, so 3-5 returns
    /// 18446744073709551614.
    /// </summary>
    public ulong ExecutaLinha()
    {
      switch(m_oOperacao)
      {
        case Operacoes.oIgual :
          if(funcaoIgual())
            return 1;

          return 0;

        case Operacoes.oDiferente : 
          if(funcaoDiferente())
            return 1;

          return 0;
        
        case Operacoes.oMenor :
          if(funcaoMenor())
            return 1;

          return 0;
        
        case Operacoes.oMaior :
          if(funcaoMaior())
            return 1;

          return 0;
        
        case Operacoes.oSoma :
          return (ulong)funcaoSoma();
        
        case Operacoes.oSubtracao :
          return (ulong)funcaoSubtracao();
        
        case Operacoes.oMultiplicacao :
          return (ulong)funcaoMultiplicacao();
        
        case Operacoes.oDivisao :
          return (ulong)funcaoDivisao();

        case Operacoes.oAtribuicao :
          return (ulong)funcaoAtribuicao();

        case Operacoes.oIndefinida :
        default :
          return 0;
      }
    }

    /// <summary>
    /// The arguments are copied so that SetTela on the clone rebinds only the clone's arguments.
    /// </summary>
    public CInterpretador Clone()
    {
      CInterpretador result=(CInterpretador)base.MemberwiseClone();
      result.m_aParametro1=m_aParametro1.Clone();
      result.m_aParametro2=m_aParametro2.Clone();
      result.m_pTela=m_pTela;
      
      return result;
    }

    #region funcões
    
    private bool funcaoIgual()
    {
      return m_aParametro1.GetValor()==m_aParametro2.GetValor();
    }
    
    private bool funcaoMenor()
    {
      return m_aParametro1.GetValor()<m_aParametro2.GetValor();
    }
    
    private bool funcaoMaior()
    {
      return m_aParametro1.GetValor()>m_aParametro2.GetValor();
    }
    
    private bool funcaoDiferente()
    {
      return m_aParametro1.GetValor()!=m_aParametro2.GetValor();
    }

    private long funcaoSoma()
    {
      return m_aParametro1.GetValor()+m_aParametro2.GetValor();
    }

    private long funcaoSubtracao()
    {
      return m_aParametro1.GetValor()-m_aParametro2.GetValor();
    }

    private long funcaoMultiplicacao()
    {
      return m_aParametro1.GetValor()*m_aParametro2.GetValor();
    }

    /// <summary>
    /// This is integer division, truncating toward zero, so 7/2 gives 3 and -7/2 gives -3. A zero
    /// divisor gives 0, as an undefined operation does.
    /// </summary>
    private long funcaoDivisao()
    {
      return m_aParametro2.GetValor()==0 ? 0 : m_aParametro1.GetValor()/m_aParametro2.GetValor();
    }

    private long funcaoAtribuicao()
    {
      return m_aParametro1.GetValor();
    }

    #endregion funcões

    /// <summary>
    /// A null screen returns false and leaves the interpreter and both arguments unchanged.
    /// </summary>
    public bool SetTela(CSkinTela pTela)
    {
      if(pTela==null)
        return false;
        
      m_pTela=pTela;

      m_aParametro1.SetTela(m_pTela);
      m_aParametro2.SetTela(m_pTela);

      return true;
    }

    /// <summary>
    /// Without "Linha", leading spaces are trimmed and every remaining character must be a digit,
    /// so " 12" gives the number 12. An empty or all-space text passes the digit check and then
    /// makes Convert.ToUInt32 throw.
    /// </summary>
    private bool interpretaArgumento(string str, out CArgumento pArgumento)
    {
      pArgumento=new CArgumento(m_pTela);

      int wIndice=str.IndexOf(IDS_DRABEVEX_LINHA);
      string strTexto=str;

      if(wIndice==-1)
      {
        strTexto=strTexto.TrimStart(' ');

        for(int i=0;i<strTexto.Length;i++)
        {
          if(!Char.IsDigit(strTexto[i]))
            return false;
        }

        pArgumento.m_taTipo=CArgumento.TipoArgumento.Numero;
        pArgumento.m_lArgumento=Convert.ToUInt32(strTexto);
      } else {
        pArgumento.m_taTipo=CArgumento.TipoArgumento.Controle;
        pArgumento.m_lArgumento=Convert.ToUInt32(str.Substring(wIndice+IDS_DRABEVEX_LINHA.Length,2));
      }

      return true;
    }
    
  }
}
