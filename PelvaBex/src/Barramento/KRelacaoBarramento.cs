/*
 * Base for one relation of a module on the bus. It owns the input, output and diagnostic operand
 * ranges of that relation, plus a raw configuration buffer whose length is the relation record
 * size. Montar and Desmontar copy that buffer to and from the register bytes. Subclasses decode
 * their own fields from the same bytes and set the range sizes through the internal setters.
 */
using Drabevex;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Registro.ModuloC;

namespace PelvaBex.Barramento
{
	/// <summary>
	/// Summary description for KRelacaoBarramento.
	/// </summary>
	public abstract class KRelacaoBarramento
	{
		// FAIXA_DRABEVEX_ENTRADA 
		protected	KFaixaDrabevexPorByte	m_fopbEntrada			=	new KFaixaDrabevexPorByte(); 

		// FAIXA_DRABEVEX_SAIDA 
		protected KFaixaDrabevexPorByte		m_fopbSaida				=	new KFaixaDrabevexPorByte(); 

		// FAIXA_DRABEVEX_DIAGNOSTICO 
		protected KFaixaDrabevexPorByte		m_fopbDiagnostico		=	new KFaixaDrabevexPorByte(); 

    // armazena a configuracao
    protected byte[]                    m_pbyConfiguracoes      = new byte[0];

    protected abstract int desmontarEspecializado( ref byte[] pby, int iPos );
		public abstract ushort GetIDModulo();
		public abstract ushort GetQtdBytesPorRelacao();
		public abstract void ReferenciaCruzada( KXRefLista xrefLista );
    public abstract void SubstituirDrabevex( KOpcoesSubstituicao opcoes );

    public abstract bool SetPosicaoBarramento( int iPosicao );
    public abstract int GetPosicaoBarramento();
    public abstract byte GetNumeroRelacao();
    public abstract string GetNomeModulo();

    protected abstract void atualizaVetorConfiguracao(); 

		public abstract KRelacaoBarramento Clone();

    public abstract bool SetOperInicialEntrada( KDrabevex oper );
    public abstract bool SetOperInicialSaida( KDrabevex oper );
    public abstract bool SetOperInicialDiagnostico( KDrabevex oper ); 
		
		// Construtor default por tipo
		public KRelacaoBarramento()
		{
      // GetQtdBytesPorRelacao is called from the base constructor, before any subclass constructor
      // body runs, so it must not depend on state set there. KRelacaoBarrAL3000 returns a static
      // constant, which gives a 4-byte buffer.
      m_pbyConfiguracoes = new byte[GetQtdBytesPorRelacao()];

			m_fopbDiagnostico.SetDrabevexInicial( "%M0" );
			
			m_fopbEntrada.SetDrabevexInicial( "%E0" );
			m_fopbSaida.SetDrabevexInicial( "%E0" );
		}

		/// <summary>
		/// atualizaVetorConfiguracao refreshes the buffer from the relation's fields first. Then
		/// exactly the buffer length is copied, and the position after it is returned.
		/// </summary>
		public virtual int Montar( ref byte[] pby, int iPos )
    {
			// Adiciona o byte comum a todos modulos

      atualizaVetorConfiguracao();

      for( int cont = 0; cont < m_pbyConfiguracoes.Length; cont++ )
        pby[iPos++] = m_pbyConfiguracoes[cont];

			return iPos;
		}

    /// <summary>
    /// The raw bytes are copied without moving iPos, so desmontarEspecializado parses the same
    /// bytes from the same start, and its result becomes the returned position.
    /// </summary>
    public int Desmontar( ref byte[] pby, int iPos )
    {
      for( int cont = 0; cont < m_pbyConfiguracoes.Length; cont++ )
        m_pbyConfiguracoes[cont] = pby[iPos + cont];

      iPos = desmontarEspecializado( ref pby, iPos );
      
      return iPos;
    }
    
    /// <summary>
    /// These getters return copies; a range start must be changed through the SetOperInicial
    /// methods.
    /// </summary>
    public KFaixaDrabevexPorByte GetFaixaOperEntrada()
		{
			return (KFaixaDrabevexPorByte) m_fopbEntrada.Clone();
		}
		
		public KFaixaDrabevexPorByte GetFaixaOperSaida()
		{
			return (KFaixaDrabevexPorByte) m_fopbSaida.Clone();
		}
		
		public KFaixaDrabevexPorByte GetFaixaOperDiagnostico()
		{
			return (KFaixaDrabevexPorByte) m_fopbDiagnostico.Clone();
		}

    /// <summary>
    /// The text is parsed first, giving false if it is not a valid operand, and then the subclass
    /// check on the parsed operand decides.
    /// </summary>
    public bool SetOperInicialEntrada( string strOper )
    {
      KDrabevex oper = new KDrabevex();
      if( !oper.SetDrabevex( strOper ) )
        return false;

      return SetOperInicialEntrada( oper );
    }

    public bool SetOperInicialSaida( string strOper )
    {
      KDrabevex oper = new KDrabevex();
      if( !oper.SetDrabevex( strOper ) )
        return false;

      return SetOperInicialSaida( oper );
    }

    public bool SetOperInicialDiagnostico( string strOper )
    {
      KDrabevex oper = new KDrabevex();
      if( !oper.SetDrabevex( strOper ) )
        return false;

      return SetOperInicialDiagnostico( oper );
    }

		
		// Funcoes para configurar o tamanho das faixas de drabevex deste rele ( valido somente para relacoes genericas ).

		internal bool setTamanhoFaixaOperEntrada( int iTamanho )
		{
			return m_fopbEntrada.SetTamanho( iTamanho );
		}

		internal bool setTamanhoFaixaOperSaida( int iTamanho )
		{
			return m_fopbSaida.SetTamanho( iTamanho );
		}

		internal bool setTamanhoFaixaOperDiagnostico( int iTamanho )
		{
			return m_fopbDiagnostico.SetTamanho( iTamanho );
		}

    public byte[] GetBytesConfiguracao()
    {
      // Returns the buffer itself, so writes by the caller change this relation's stored
      // configuration.
      return m_pbyConfiguracoes;
    }

    public bool SetBytesConfiguracao( byte[] pby )
    {
      // Arrays shorter than the record size are rejected. Longer ones are read from offset 0 only
      // up to the record size.
      if( pby.Length < GetQtdBytesPorRelacao() )
        return false;

      Desmontar( ref pby, 0 );
      return true;
    }
  }
}
