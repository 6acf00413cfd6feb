/*
 * Other half of KRelacaoBarrAL3000: refreshes the four-byte relation record from the relation's
 * fields before Montar copies it out, in the layout desmontarEspecializado reads (position,
 * module type, input size in the low nibble and output size in the high nibble, reserved byte).
 */
namespace PelvaBex.Barramento
{
	public partial class KRelacaoBarrAL3000
	{
		protected override void atualizaVetorConfiguracao()
		{
			int iPos = 0;

			// Posicao do barramento
			m_pbyConfiguracoes[iPos++] = m_byPosBarramento;

			// Tipo de modulo
			m_pbyConfiguracoes[iPos++] = m_byTipoModulo;

			// Entrada e Saida Digital
			m_pbyConfiguracoes[iPos++] = (byte)( ( m_fopbEntrada.GetTamanho() & 0x0F ) | ( ( m_fopbSaida.GetTamanho() & 0x0F ) << 4 ) );

			// byte de reserva
			for( int i = 0; i < NUM_BYTES_RESERVA; i++ )
				m_pbyConfiguracoes[iPos++] = 0;
		}
	}
}
