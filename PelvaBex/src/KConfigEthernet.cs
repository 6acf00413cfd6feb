/*
 * Holds a controller's Ethernet settings: IP address, subnet mask and default gateway as text,
 * plus a timeout. Each address setter first has KRegistroComunicacao.StringToIp parse the string
 * into a 4-byte buffer. It stores the original string only if that call succeeds, and on failure
 * it returns false and keeps the previous value. Until set, the address getters return null and
 * the timeout is 0.
 */
using System;

namespace PelvaBex
{
    public class KConfigEthernet
    {
        private string m_strIP;
        private string m_strMascara;
        private string m_strGateway;
        private UInt16 m_wTimeOutEthernet;

        public KConfigEthernet()
        {
        }

        public string GetEnderecoIP()
        {
            return m_strIP;
        }
        public string GetMascaraSubRede()
        {
            return m_strMascara;
        }
        public string GetGatewayDefault()
        {
            return m_strGateway;
        }

        public bool SetEnderecoIP(string strIp)
        {
            // The parsed bytes are thrown away; StringToIp serves only as the check that the
            // string is accepted.
            byte[] Ip = new byte[4];

            if (!PelvaBex.Registro.ModuloC.KRegistroComunicacao.StringToIp(strIp, ref Ip))
                return false;

            m_strIP = strIp;
            return true;
        }


        public bool SetMascaraSubRede(string strIp)
        {
            byte[] Ip = new byte[4];

            if (!PelvaBex.Registro.ModuloC.KRegistroComunicacao.StringToIp(strIp, ref Ip))
                return false;

            m_strMascara = strIp;
            return true;
        }

        public bool SetGatewayDefault(string strIp)
        {
            byte[] Ip = new byte[4];

            if (!PelvaBex.Registro.ModuloC.KRegistroComunicacao.StringToIp(strIp, ref Ip))
                return false;

            m_strGateway = strIp;
            return true;
 
        }

        public UInt16 GetTimeOutEthernet()
        {
            return m_wTimeOutEthernet;
        }
        public void SetTimeOutEthernet(UInt16 wTimeOutEthernet)
        {
            m_wTimeOutEthernet = wTimeOutEthernet;
        }
    }
}
