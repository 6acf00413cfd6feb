/*
 * Holds the redundancy settings of an Ethernet interface record and converts them to and from a
 * fixed 13-byte block inside a larger byte buffer. desmontarEspecializado and montarEspecializado
 * walk the same layout in the same order: a flags byte, the test period, the test retries, a
 * two-byte switchover time and eight reserved bytes. A field added to one of them must therefore
 * be added to the other at the same offset. The setters keep the numeric fields inside the
 * declared limits, but unpacking stores whatever bytes it reads.
 */
using System;

namespace PelvaBex.Registro.ModuloC
{
	public class KSubRegRedundancia : KSubRegistroInterfaceEthernet
	{
		#region CONSTANTES DE CONFIGURAÇÃO

			/// <summary>
			/// Inclusive limits, enforced only by the Set methods; unpacked values are not checked
			/// against them.
			/// </summary>
			public static readonly int PERIODO_TST_MAX  = 99;
			public static readonly int PERIODO_TST_MIN  = 1;

			public static readonly int RETENTATIVAS_TST_MAX  = 100;
			public static readonly int RETENTATIVAS_TST_MIN  = 1;

			public static readonly int	CHAVEAMENTOMIN_MAX = 250;
			public static readonly int	CHAVEAMENTOMIN_MIN = 10;

			/// <summary>
			/// These bytes are written as zero after the switchover time and skipped on read; they
			/// count toward the fixed block length of 13.
			/// </summary>
			public static readonly int NUMERO_BYTES_RESERVADO = 8;

		#endregion

		#region MEMBROS

		private bool   m_isNICTeamingHabilitado;
		private bool   m_isTrocaDinamicaHabilitado;
		private byte   m_byPeriodoTstRedundancia;
		private byte   m_byRetentativasTstRedundancia; 
		private ushort m_wTempoMinimoChaveamento;

		#endregion

		#region CONSTRUTORES E DESTRTUTORES

		/// <summary>
		/// The defaults of 5, 4 and 10 lie inside the ranges the setters accept, and both options
		/// start off.
		/// </summary>
		public KSubRegRedundancia()
		{
			m_isNICTeamingHabilitado = false;
			m_isTrocaDinamicaHabilitado = false;
			m_byPeriodoTstRedundancia = 5;
			m_byRetentativasTstRedundancia = 4;
			m_wTempoMinimoChaveamento		 = 10;
		}

		#endregion

		#region METODOS PUBLICOS

		/// <summary>
		///  Função que retorna o ID do sub-registro
		/// </summary>
		public override SubRegistroEthernet GetIDSubRegistro()
		{
			return SubRegistroEthernet.sreRedundancia;
		}

		//--------------------------------------------------------------

		public override void VerificarRegistro(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista)
		{
			// This sub-record adds nothing to verification, cross reference or operand
			// substitution, so these overrides return at once.
			return;
		}

		//--------------------------------------------------------------
		
		public override void ReferenciaCruzada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
		{
			return;
		}

		//--------------------------------------------------------------

		public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
		{
			return;
		}

		//--------------------------------------------------------------

		#endregion METODOS PUBLICOS

		#region METODO PRIVADOS
		/// <summary>
		/// função para desmontar o registro específico
		/// </summary>
		/// <param name="pby">vetor de onde será extraído os dados</param>
		/// <param name="iPos">posição no vetor de onde iniciará a extração</param>
		/// <returns>A última posição do desmonte</returns>
		protected override  int  desmontarEspecializado(ref byte[] pby, int iPos)
		{

		#region | PROGRAMA     |

		// Bit 0 of the flags byte is NIC teaming and bit 1 is dynamic swap; for example 0x02 gives
		// 0x02 & 1 = 0 (false) and 0x02 & 2 = 2, which Convert.ToBoolean turns into true.
		m_isNICTeamingHabilitado        = Convert.ToBoolean(pby[iPos] & 1);
		m_isTrocaDinamicaHabilitado     = Convert.ToBoolean(pby[iPos] & 2);
		iPos++;

		m_byPeriodoTstRedundancia     = pby[iPos++];
		m_byRetentativasTstRedundancia= pby[iPos++];
		// The value is big-endian, high byte first, so the bytes 0x00, 0xFA give 250.
		m_wTempoMinimoChaveamento = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
		iPos += 2;

		// Returns the position just past the block, iPos + 13, so the caller can go on with the
		// next sub-record.
		iPos += NUMERO_BYTES_RESERVADO;

		return iPos;
		#endregion //fim do programa

		}

		//-------------------------------------------------------------------

		protected override int montarEspecializado(ref byte[] pby, int iPos)
		{
		#region | PROGRAMA     |
			// Rebuilds the flags byte with the same bit positions that desmontarEspecializado
			// reads.
			byte byMascara = 0;
			if(m_isNICTeamingHabilitado)
				byMascara |= 0x01;

			if(m_isTrocaDinamicaHabilitado)
				byMascara |= 0x02;

			pby[iPos++] = byMascara;

			pby[iPos++] = m_byPeriodoTstRedundancia;

			pby[iPos++] = m_byRetentativasTstRedundancia;

			// Writes the high byte first to match the unpacking order, so 250 becomes 0x00 then
			// 0xFA.
			pby[iPos++] = (byte)(m_wTempoMinimoChaveamento>>8);
			pby[iPos++] = (byte)(m_wTempoMinimoChaveamento);

			// reservado
			for(int i = 0; i < NUMERO_BYTES_RESERVADO; i++)
				pby[iPos++] = 0;

			return iPos;

		#endregion //fim do programa

		}
	
		#endregion //fim dos metodos privados

		public override KSubRegistroInterfaceEthernet Clone()
		{
			// Every field declared here is a bool, byte or ushort, so the shallow copy shares none
			// of them with the original.
			KSubRegRedundancia o = (KSubRegRedundancia)this.MemberwiseClone();
			return o;
		}

		#region ACESSORS

		//----------------------------------------------------------------
		//----------------------------------------------------------------

		public bool IsNICTeamingHabilitado()
		{
			return m_isNICTeamingHabilitado;
		}
		
		public void SetNICTeamingHabilitado(bool isHabilitado)
		{
			m_isNICTeamingHabilitado = isHabilitado;
		}

		//----------------------------------------------------------------
		//----------------------------------------------------------------

		public bool IsTrocaDinamicaHabilitado()
		{
			return m_isTrocaDinamicaHabilitado;
		}
		
		public void SeTrocaDinamicaHabilitado(bool isHabilitado)
		{
			m_isTrocaDinamicaHabilitado = isHabilitado;
		}

		//----------------------------------------------------------------
		//----------------------------------------------------------------

		public byte GetPeriodoTstRedundancia()
		{
			return m_byPeriodoTstRedundancia;
		}

		/// <summary>
		/// Returns false and keeps the old value when byValor lies outside 1..99; for example 0 and
		/// 100 are both rejected.
		/// </summary>
		public bool SetPeriodoTstRedundancia(byte byValor)
		{
			if(byValor > PERIODO_TST_MAX)
				return false;
			
			if(byValor < PERIODO_TST_MIN)
				return false;

			m_byPeriodoTstRedundancia = byValor;
			return true;
		}

		//----------------------------------------------------------------
		//----------------------------------------------------------------

		public byte GetRetentativasTstRedundancia()
		{
			return m_byRetentativasTstRedundancia;
		}

		public bool SetRetentativasTstRedundancia(byte byValor)
		{
			if(byValor > RETENTATIVAS_TST_MAX)
				return false;
			
			if(byValor < RETENTATIVAS_TST_MIN)
				return false;
			
			m_byRetentativasTstRedundancia = byValor;
			return true;
		}

		//----------------------------------------------------------------
		//----------------------------------------------------------------

		public ushort GetTempoMinimoChaveamento()
		{
			return m_wTempoMinimoChaveamento;
		}

		/// <summary>
		/// Sets only the minimum switchover time, within 10..250; a value outside that range leaves
		/// the field unchanged and returns false.
		/// </summary>
		public bool SetTemposChaveamento(ushort wValorMinimo)
		{
			if(wValorMinimo > CHAVEAMENTOMIN_MAX)
				return false;
			
			if(wValorMinimo < CHAVEAMENTOMIN_MIN)
				return false;

			m_wTempoMinimoChaveamento = wValorMinimo;
			return true;
		}
		#endregion

	}
}
