/*
 * Holds controller connection details as public fields that callers fill in and read directly:
 * version and revision bytes for the library and the controller, a communication error count,
 * channel and mode flags, and timestamp strings.
 */
namespace PelvaBex.InterfaceSirius
{
	public class KOrionInfo
	{              
		public byte byUnitecal=0;                     
		public byte by16Bits=0;                      
		public byte byDllVersion=0;
		public byte byDllRevision=0;		
		public long lErrCom=0;
		public byte byOrionVersion=0;			
		public byte byOrionRevision=0;			
		public byte byCanalPadrao=0;                 // novo campo existente a partir de versao 1.6 da biblioteca de dll
        public byte bySerial=0;		              //canal de comunicacao existente a partir de versao 1.6 da dll
        public byte byAL2420=0;						//AL-2420 = 1 / Comando em modo X / Modo numérico =0;
        public byte byEthernet=0;					//usado para controle da janela "Posicionar Unitecal" ; quando no modo ethernet, assume '1', senão '0'
        public byte byBetaSirius=0;		
		public byte[] byAReserva;					//reservado para uso futuro no caso de módulos de carga
        public string strDllTimestamp;
        public string strOrionTimestamp;

        public KOrionInfo()
        {
            // The reserve block starts as 17 zero bytes, so it is not null right after
            // construction.
            byAReserva = new byte[17];
        }
    }
}
