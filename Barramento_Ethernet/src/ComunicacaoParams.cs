/*
 * Moves the IP address, subnet mask and default gateway between a three-line text file and a
 * KSubRegEthernetBasico sub-record. LerArquivoComunicacao fills the held sub-record from the file.
 * SubRegEthernetBasico hands that sub-record out so it can be attached to an interface.
 * SalvarArquivoComunicacao writes it back in the same line order.
 */
using System.Windows.Forms;
using PelvaBex.Registro.ModuloC;

namespace Barramento_Ethernet
{
    public class ComunicacaoParams
    {
        private KSubRegEthernetBasico m_subRegEthernetBasico = new KSubRegEthernetBasico();

        public KSubRegEthernetBasico SubRegEthernetBasico
        {
            set { m_subRegEthernetBasico = value; }
            get { return m_subRegEthernetBasico; }
        }

        public ComunicacaoParams()
        {
        }

        /// <summary>
        /// Writes IP, mask and gateway one per line, the order LerArquivoComunicacao expects; an
        /// existing file is overwritten.
        /// </summary>
        public bool SalvarArquivoComunicacao(string strPathFileComunic)
        {
            string[] stringArray = new string[3];
            stringArray[0] = this.m_subRegEthernetBasico.GetEnderecoIP();
            stringArray[1] = this.m_subRegEthernetBasico.GetMascaraSubRede();
            stringArray[2] = this.m_subRegEthernetBasico.GetGatewayDefault();

            System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(strPathFileComunic);

            streamWriter.WriteLine(stringArray[0]);
            streamWriter.WriteLine(stringArray[1]);
            streamWriter.WriteLine(stringArray[2]);

            streamWriter.Close();

            return true;
        }

        /// <summary>
        /// Returns false after a message box only when the file is missing; otherwise always true.
        /// </summary>
        public bool LerArquivoComunicacao(string strPathFileComunic)
        {
            if (!System.IO.File.Exists(strPathFileComunic))
            {
                MessageBox.Show("Arquivo de Comunicacao não encontrado.");
                return false;
            }

            System.IO.StreamReader streamReader = new System.IO.StreamReader(strPathFileComunic);

            // Line order is fixed: first line IP, second mask, third gateway.
            this.m_subRegEthernetBasico.SetEnderecoIP(streamReader.ReadLine());
            this.m_subRegEthernetBasico.SetMascaraSubRede(streamReader.ReadLine());
            this.m_subRegEthernetBasico.SetGatewayDefault(streamReader.ReadLine());

            streamReader.Close();

            return true;
        }
    }
}
