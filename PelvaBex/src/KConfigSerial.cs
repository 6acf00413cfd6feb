/*
 * Holds communication settings for a controller. An abstract serial base keeps the baud rate and
 * the modem-signal mode. A serial variant adds a one-byte address and names its protocol, and a
 * separate class holds the AlnetII fieldbus node settings. The objects are plain containers:
 * setters store any value unchecked, and the bool-returning ones always return true. Clone relies
 * on MemberwiseClone, which is enough because every field is a value type or a string.
 */
using System;

namespace PelvaBex
{
	public abstract class KConfigSerial
	{
		/// <summary>
		/// br9600bps (value 0) and br9600bps_ (value 6) both name 9600 bps. The constructor picks
		/// the first, and code that compares against one member will not match the other.
		/// </summary>
		public enum BaudRate
		{
			br9600bps,
			br300bps,
			br600bps,
			br1200bps,
			br2400bps,
			br4800bps,
			br9600bps_,
			br19200bps,
			br38400bps
		};

		private BaudRate m_brBaudRate;

		public enum TipoModem
		{
			tmSemSinais,
			tmHalfDuplex,
			tmComRtsSemCts,
			tmRtsLigado
		}

		private TipoModem m_tmTipoModem;

		/// <summary>
		/// Each subclass must return a copy of its own type that carries the base settings too.
		/// </summary>
		public abstract KConfigSerial Clone();

        /// <summary>
        /// Each subclass reports which ProtocoloSerial its settings apply to.
        /// </summary>
        public abstract PelvaBex.Registro.ModuloC.KRegistroComunicacao.ProtocoloSerial	GetTipoSerial();
        
		public KConfigSerial()
		{
			m_brBaudRate = BaudRate.br9600bps;
			m_tmTipoModem = TipoModem.tmSemSinais;
		}

        public BaudRate GetBaudRate() { return m_brBaudRate; }
        /// <summary>
        /// Any BaudRate value is stored, including an integer cast to the enum outside its members,
        /// and the result is always true.
        /// </summary>
        public bool SetBaudRate(BaudRate baud)
        {
            m_brBaudRate = baud;
            return true;
        }

        public TipoModem GetTipoModem() { return m_tmTipoModem; }
        public bool SetTipoModem(TipoModem modem)
        {
            m_tmTipoModem = modem;
            return true;
        }
	}


    public class KConfigAlnetI : KConfigSerial
    {
        private byte m_byEndereco;

        public KConfigAlnetI()
        {
            m_byEndereco = 0;
        }

        /// <summary>
        /// This class always reports the AlnetI slave protocol, whatever its address or baud
        /// settings.
        /// </summary>
        public override PelvaBex.Registro.ModuloC.KRegistroComunicacao.ProtocoloSerial GetTipoSerial()
        {
            return PelvaBex.Registro.ModuloC.KRegistroComunicacao.ProtocoloSerial.psAlnetISlave;
        }

        public byte GetEndereco()
        {
            return m_byEndereco;
        }

        public void SetEndereco(byte byEndereco)
        {
            m_byEndereco = byEndereco;
        }

        public override KConfigSerial Clone()
        {
            // MemberwiseClone already copies the private base fields, so the two setter calls
            // rewrite the same values and the copy is identical either way.
            KConfigAlnetI retConfig = (KConfigAlnetI)MemberwiseClone();
            retConfig.SetBaudRate(this.GetBaudRate());
            retConfig.SetTipoModem(this.GetTipoModem());
            return retConfig;
        }
    }

    /// <summary>
    /// Does not derive from KConfigSerial, so it cannot be passed where a serial configuration is
    /// expected, and its Clone is not an override.
    /// </summary>
    public class KConfigAlnetII
    {

        /// <summary>
        /// Speeds run from fastest to slowest, and the default br1000kbps is value 0.
        /// </summary>
        public enum BaudRateAlnetII
        {
            br1000kbps,
            br500kbps,
            br250kbps,
            br125kbps,
            br64kbps,
            br25kbps
        };

        public enum TipoConexao
        {
            tcEletrica,
            tcOtica
        }

        private byte m_byNoAlnetII;
        private byte m_bySubRedeAlnetII;
        private UInt16 m_wMascaraMulticast;
        private string m_strNomeEstacao;
        private byte m_byEnderecoGatewayI;
        private byte m_byEnderecoGatewayII;
        private BaudRateAlnetII m_brVelocidadeAlnetII;
        private byte m_byNumRetransmissoes;
        private UInt16 m_wTimeOutIntrabarramento;
        private UInt16 m_wTimeOutInterbarramento;
        private TipoConexao m_tcTipoConexaoFisica;
        private bool m_isRedundanciaConexaoFisica;
        private byte m_byTempoTesteRedundancia;
        private byte m_byTempoComutacao;


        /// <summary>
        /// Every value starts at zero, except for 3 retransmissions, the fastest speed, an
        /// electrical link and an empty station name instead of null.
        /// </summary>
        public KConfigAlnetII()
        {
            m_byNoAlnetII = 0;
            m_bySubRedeAlnetII = 0;
            m_wMascaraMulticast = 0;
            m_strNomeEstacao = "";
            m_byEnderecoGatewayI = 0;
            m_byEnderecoGatewayII = 0;
            m_brVelocidadeAlnetII = BaudRateAlnetII.br1000kbps;
            m_byNumRetransmissoes = 3;
            m_wTimeOutIntrabarramento = 0;
            m_wTimeOutInterbarramento = 0;
            m_tcTipoConexaoFisica = TipoConexao.tcEletrica;
            m_isRedundanciaConexaoFisica = false;
            m_byTempoTesteRedundancia = 0;
            m_byTempoComutacao = 0;
        }

        public byte GetAlnet2No()
        {
            return m_byNoAlnetII;
        }

        /// <summary>
        /// Returns true every time, while the setters further down return nothing.
        /// </summary>
        public bool SetAlnet2No(byte byNoAlnetII)
        {
            m_byNoAlnetII = byNoAlnetII;
            return true;
        }

        public byte GetAlnet2SubRede()
        {
            return m_bySubRedeAlnetII;
        }

        public bool SetAlnet2SubRede(byte bySubRedeAlnetII)
        {
            m_bySubRedeAlnetII = bySubRedeAlnetII;
            return true;
        }

        public UInt16 GetMascaraMulticast()
        {
            return m_wMascaraMulticast;
        }

        public string GetNomeEstacao()
        {
            return m_strNomeEstacao;
        }

        public byte GetEnderecoGatewayI()
        {
            return m_byEnderecoGatewayI;
        }

        public byte GetEnderecoGatewayII()
        {
            return m_byEnderecoGatewayII;
        }

        public BaudRateAlnetII GetVelocidadeAlnetII()
        {
            return m_brVelocidadeAlnetII;
        }

        public byte GetNumeroRetransmissoes()
        {
            return m_byNumRetransmissoes;
        }

        public UInt16 GetTimeOutIntrabarramento()
        {
            return m_wTimeOutIntrabarramento;
        }

        public UInt16 GetTimeOutInterbarramento()
        {
            return m_wTimeOutInterbarramento;
        }

        public TipoConexao GetTipoConexaoFisica()
        {
            return m_tcTipoConexaoFisica;
        }

        public bool GetRedundanciaConexaoFisica()
        {
            return m_isRedundanciaConexaoFisica;
        }

        public byte GetTempoTesteRedundancia()
        {
            return m_byTempoTesteRedundancia;
        }

        public byte GetTempoComutacao()
        {
            return m_byTempoComutacao;
        }

        public void SetMascaraMulticast(UInt16 wMascaraMulticast)
        {
            m_wMascaraMulticast = wMascaraMulticast;
        }

        /// <summary>
        /// null is stored as given, and GetNomeEstacao then returns null instead of the empty
        /// string from the constructor.
        /// </summary>
        public void SetNomeEstacao(string strNome)
        {
            m_strNomeEstacao = strNome;
        }

        public void SetEnderecoGatewayI(byte byEnderecoGatewayI)
        {
            m_byEnderecoGatewayI = byEnderecoGatewayI;
        }

        public void SetEnderecoGatewayII(byte byEnderecoGatewayII)
        {
            m_byEnderecoGatewayII = byEnderecoGatewayII;
        }

        public void SetVelocidadeAlnetII(BaudRateAlnetII brVelocidadeAlnetII)
        {
            m_brVelocidadeAlnetII = brVelocidadeAlnetII;
        }

        public void SetNumeroRetransmissoes(byte byNumRetransmissoes)
        {
            m_byNumRetransmissoes = byNumRetransmissoes;
        }

        public void SetTimeOutIntrabarramento(UInt16 wTimeOutIntrabarramento)
        {
            m_wTimeOutIntrabarramento = wTimeOutIntrabarramento;
        }

        public void SetTimeOutInterbarramento(UInt16 wTimeOutInterbarramento)
        {
            m_wTimeOutInterbarramento = wTimeOutInterbarramento;
        }

        public void SetTipoConexaoFisica(TipoConexao tcTipoConexaoFisica)
        {
            m_tcTipoConexaoFisica = tcTipoConexaoFisica;
        }

        /// <summary>
        /// The redundancy flag is stored apart from the test and switch times; nothing here checks
        /// that those times are set when it is true.
        /// </summary>
        public void SetRedundanciaConexaoFisica(bool isRedundanciaConexaoFisica)
        {
            m_isRedundanciaConexaoFisica = isRedundanciaConexaoFisica;
        }

        public void SetTempoTesteRedundancia(byte byTempoTesteRedundancia)
        {
            m_byTempoTesteRedundancia = byTempoTesteRedundancia;
        }

        public void SetTempoComutacao(byte byTempoComutacao)
        {
            m_byTempoComutacao = byTempoComutacao;
        }

        /// <summary>
        /// A shallow copy gives an independent object, since every field is a value type or an
        /// immutable string.
        /// </summary>
        public KConfigAlnetII Clone()
        {
            KConfigAlnetII retConfigAlnetII = (KConfigAlnetII)MemberwiseClone();
            return retConfigAlnetII;
        }

    }
}
