/*
 * Relation record of a generic AL-series module, four bytes long: bus position, module type, one
 * byte packing the digital input and output range sizes, and one reserved byte. Reading the record
 * sets the position, the type and the range sizes. Only %E input starts and %S output starts are
 * accepted, and the relation has no diagnostic range and reports relation number 0.
 */
using Drabevex;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Registro.ModuloC;

namespace PelvaBex.Barramento
{
	/// <summary>
	/// Summary description for KRelacaoBarrAL3000.
	/// </summary>
	public partial class KRelacaoBarrAL3000 : KRelacaoBarramento 
	{
		static private readonly byte NUM_BYTES_RESERVA  = 1;
		static private readonly byte TAMANHO_RELACAO    = 4;
		/// <summary>
		/// This is the highest accepted bus position; SetPosicaoBarramento rejects anything above
		/// 159.
		/// </summary>
		static private readonly byte POSICAO_MAX		= 159;

		// Posicao do barramento
		private byte m_byPosBarramento;

		// Tipo de modulo
		private byte m_byTipoModulo;

		public KRelacaoBarrAL3000()
		{
			m_byPosBarramento = 0;
			m_byTipoModulo	  = 0;
		}

    protected override int desmontarEspecializado( ref byte[] pby, int iPos )
    {
      // Atributos particulares da relacao geneirica 

			// Posicao do barramento 

			m_byPosBarramento				= pby[iPos++];
			
			// Tipo de modulo 

			m_byTipoModulo					= pby[iPos++];
			
			// Entrada e Saida Digital

			this.setTamanhoFaixaOperEntrada( ( pby[iPos] & 0x0F )>> 0); 
			// The low nibble is the input range size and the high nibble the output size: 0x32
			// gives 2 inputs and 3 outputs, and each size ranges from 0 to 15.
			this.setTamanhoFaixaOperSaida  ( ( pby[iPos] & 0xF0 )>> 4 ); 
			iPos ++;
				
			// byte de reserva
			iPos += NUM_BYTES_RESERVA;

			// The position is now four bytes past the start, matching TAMANHO_RELACAO.
			return iPos;
    }

		public override ushort GetIDModulo()
		{
			return m_byTipoModulo;
		}

		public override ushort GetQtdBytesPorRelacao()
		{
			return TAMANHO_RELACAO;
		}

		public override byte GetNumeroRelacao()
		{
			return 0;
		}

		public override void ReferenciaCruzada( KXRefLista xrefLista )
		{
		}

    public override void SubstituirDrabevex( KOpcoesSubstituicao opcoes )
    {
    }

		public override bool SetPosicaoBarramento( int iPosicao )
		{
			if ( iPosicao > POSICAO_MAX )
				return false;

			m_byPosBarramento = (byte) iPosicao;
			return true;
		}

		public override int GetPosicaoBarramento()
		{
			return m_byPosBarramento;
		}

		
		// Metodo que clona a instancia deste Rele

		public override KRelacaoBarramento Clone()
		{
			// The three ranges are copied so that the clone's operands can change independently of
			// this relation.
			KRelacaoBarrAL3000 relacao = (KRelacaoBarrAL3000) this.MemberwiseClone();
			
			relacao.m_fopbDiagnostico	= (KFaixaDrabevexPorByte)	this.m_fopbDiagnostico.Clone();
			relacao.m_fopbEntrada		= (KFaixaDrabevexPorByte)	this.m_fopbEntrada.Clone();
			relacao.m_fopbSaida			= (KFaixaDrabevexPorByte)	this.m_fopbSaida.Clone();

			return (KRelacaoBarramento) relacao;
		}

		#region Implementacao do Tratamento de Drabevexs
		// Metodos para alterar informacao de drabevex inicial

    public override bool SetOperInicialEntrada( KDrabevex oper )
    {
			// An input start is accepted only if it matches the %E0 sample; the output setter
			// below uses %S0 the same way.
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			consisteDrabevex.AddstrDrabevex( "%E0" );

			if ( ! consisteDrabevex.ConsisteDrabevex( oper ) )
				return false;

			return m_fopbEntrada.SetDrabevexInicial( oper );
    }

    public override bool SetOperInicialSaida( KDrabevex oper )
    {
			KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();
			consisteDrabevex.AddstrDrabevex( "%S0" );

			if ( ! consisteDrabevex.ConsisteDrabevex( oper ) )
				return false;

			return m_fopbSaida.SetDrabevexInicial( oper );
    }

    public override bool SetOperInicialDiagnostico( KDrabevex oper )
    {
      // Always returns false, because this relation has no diagnostic range to set.
      return false;
    }
		#endregion

    public override string GetNomeModulo()
    {
      KGerenteDescriMod gerenteDescrMod = 
        KGerenteDescriMod.GetInstance();

      // The name is looked up by module type within the AL CPU family.
      return gerenteDescrMod.GetNomeModulo( m_byTipoModulo, KTipoCpu.FamiliaCpu.serieAL );
    }

    internal void setTipoModulo( byte byTipo ) 
    {
       m_byTipoModulo = byTipo;
    }

	}
}
