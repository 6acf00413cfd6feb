/*
 * Runs the whole setup without the editing window, all from the constructor. It reads the
 * interface configuration file into a KRegInterfaceEthernet and, unless equalizing, rebuilds its
 * sixteen slots from the bus layout file. It then puts the addresses read by ComunicacaoParams on
 * the first basic interface and turns AlnetII off on every client interface. The result is written
 * back to the same configuration file, and a log records whether every step succeeded. The order
 * matters: setFileNames fills the paths the loaders use, and gerarBarramento needs both the loaded
 * configuration and the bus layout.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Barramento_Ethernet;
using PelvaBex.Registro.ModuloC;

namespace Barramento_Ethernet
{
    /// <summary>
    /// Classe responsavel por implementar a estrategia de gravação quando o programa é execultado com a opção "Back"
    /// </summary>
    public class CBackGroundMode
    {
        string m_strFileRegistro = "";
        string m_strFileBarramento = "";
        string m_strFileComunic = "";

        private const string NOME_FILE_LOG = "Log.log";

        private string[] m_listaParams;
        /// <summary>
        /// True when the arguments hold only the configuration and communication files; the bus
        /// layout is then neither read nor applied.
        /// </summary>
        private bool m_isEqualizar = false;

        /// <summary>
        /// Bus layout indexed by slot number; entries stay null until carregarArquivoBarramento
        /// replaces the array.
        /// </summary>
        private string[] m_strBarramento = new string[32];
        KRegInterfaceEthernet m_interfaceEthernet = null;


        public string PathFileRegistro
        {
            set { m_strFileRegistro = value; }
            get { return m_strFileRegistro; }
        }

        public string PathFileBarramento
        {
            set { m_strFileBarramento = value; }
            get { return m_strFileBarramento; }
        }

        public string PathFileComunic
        {
            set { m_strFileComunic = value; }
            get { return m_strFileComunic; }
        }
        public CBackGroundMode(string[] listaParams, bool isEqualizar)
        {
            m_isEqualizar = isEqualizar;
            m_listaParams = listaParams;

            // Each step's result is ANDed in, so one failed step makes the log record 0 while the
            // later steps still run; the configuration is saved only if it was read.
            bool isResultOk = false;

            setFileNames();

            isResultOk = carregarArquivoRegistro();
            bool isRegistroOk = isResultOk;
            if (!isEqualizar)
            {
                bool isBarramentoOk = carregarArquivoBarramento();
                isResultOk &= isBarramentoOk;
                if (isBarramentoOk)
                {
                    gerarBarramento();
                }
            }

            ComunicacaoParams comunicacaoParams = new ComunicacaoParams();
            isResultOk &= comunicacaoParams.LerArquivoComunicacao(this.PathFileComunic);
            // A negative index means no basic interface exists; then neither the addresses nor the
            // AlnetII change are applied.
            int indexInterface = this.getIndexPrimeiroComunicao();
            if (indexInterface >= 0)
            {
                KConfigInterfaceEthernet Interface;
                Interface = m_interfaceEthernet.GetInterfaceEthernet(indexInterface);
                // Replaces the interface's sub-record with the addresses read from the
                // communication file, then stores the interface back.
                Interface.SetSubRegistro(comunicacaoParams.SubRegEthernetBasico);
                m_interfaceEthernet.SetInterfaceEthernet(Interface);
                // Scans all 16 slots; empty slots return null and are skipped.
                for (int i = 0; i < 16; i++)
                {
                    Interface = m_interfaceEthernet.GetInterfaceEthernet(i);
                    if ((Interface != null) && (Interface.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.iePX3414))
                    {

                        KSubRegParametrosGenericos subRegistro =
                       (KSubRegParametrosGenericos)Interface.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico);
						if(subRegistro != null)
						{
	                        subRegistro.SetProtocoloAlnetIIHabilitado(false);
	                        Interface.SetSubRegistro(subRegistro);
	                        m_interfaceEthernet.SetInterfaceEthernet(Interface);
						}
                    }
                }
            }
            if (isRegistroOk)
            {
                isResultOk &= salvarArquivoRegistro();
            }
            this.WriteLog(isResultOk);
        }



        private bool atualizarBarramento()
        {
            this.gerarBarramento();
            return true;
        }

        /// <summary>
        /// Parses the raw file bytes into a fresh KRegInterfaceEthernet; returns false when the
        /// file cannot be read.
        /// </summary>
        private bool carregarArquivoRegistro()
        {
            byte[] data = lerArquivoRegistro();
            this.m_interfaceEthernet = new KRegInterfaceEthernet();
            if (data == null)
            {
                return false;
            }
            this.m_interfaceEthernet.Desmonta(ref data);
            return true;
        }

        private bool salvarArquivoRegistro()
        {
            // Serializes into a fixed 32000-byte buffer; Monta returns the end position, which
            // becomes the file length. Example: iPos 1000 (0x03E8) puts 0x03 in byte 12 and 0xE8
            // in byte 13, so the length is stored high byte first.
            byte[] data = new byte[32000];
            int iPos = this.m_interfaceEthernet.Monta(ref data, 16);
            byte[] newData = new byte[iPos];
            Array.Copy(data, 0, newData, 0, iPos);
            newData[12] = (byte)(iPos >> 8);
            newData[13] = (byte)(iPos >> 0);

            // FileMode.Create truncates the existing configuration file before the new bytes are
            // written.
            FileStream fs = new FileStream(m_strFileRegistro, FileMode.Create);
            if (!fs.CanWrite)
            {
                fs.Close();
                return false;
            }

            fs.Write(newData, 0, newData.Length);
            fs.Close();

            return true;
        }

        private byte[] lerArquivoRegistro()
        {
            if (!File.Exists(m_strFileRegistro))
            {
                MessageBox.Show("Arquivo de Registro não encontrado.");
                return null;
            }
            FileStream fs = new FileStream(m_strFileRegistro, FileMode.Open, FileAccess.Read);
            if (!fs.CanRead)
            {
                fs.Close();
                return null;
            }

            int tamanhoArquivo = (int)fs.Length;
            byte[] dataFile = new byte[tamanhoArquivo];

            fs.Read(dataFile, 0, tamanhoArquivo);

            fs.Close();
            return dataFile;
        }


        /// <summary>
        /// For each of the 16 slots, an existing interface is kept only when its type matches the
        /// code for that slot's bus name. Otherwise it is removed and a new one is created. Empty
        /// slots are also filled from the bus layout.
        /// </summary>
        private void gerarBarramento()
        {
            KConfigInterfaceEthernet Interface;
            for (int i = 0; i < 16; i++)
            {
                Interface = m_interfaceEthernet.GetInterfaceEthernet(i);
                if (Interface != null)
                {
                    if (Interface.GetIDInterface() != KConfigInterfaceEthernet.GetCodigoInterfaceEthernet(m_strBarramento[i]))
                    {
                        m_interfaceEthernet.RemoverInterface(i);
                        criarcfgInterfaceEthernet(i);
                    }
                }
                else
                {
                    criarcfgInterfaceEthernet(i);
                }
            }
        }

        /// <summary>
        /// Parses lines of the form "slot,name"; for example "3, X" sets entry 3 to "X" (the text
        /// after the first comma, trimmed). Slots not listed stay empty strings. A missing file
        /// returns false and keeps the previous layout.
        /// </summary>
        private bool carregarArquivoBarramento()
        {

            string[] barramento = new string[32];
            for (int i = 0; i < 32; i++)
            {
                barramento[i] = "";
            }

            if (!File.Exists(m_strFileBarramento))
            {
                MessageBox.Show("Arquivo de Barramento não encontrado.");
                return false;
            }
            StreamReader stringReader = new StreamReader(m_strFileBarramento);
            string line;
            while (stringReader.Peek() > -1)
            {
                line = stringReader.ReadLine();
                int nIndex = line.IndexOf(",");
                if (nIndex < 0)
                {
                    continue;
                }
                int nNum = Convert.ToInt16(line.Substring(0, nIndex));
                nIndex = nIndex + 1;
                string barra = line.Substring(nIndex, line.Length - nIndex).Trim();
                barramento[nNum] = barra;
            }
            stringReader.Close();


            m_strBarramento = barramento;

            return true;
        }

        /// <summary>
        /// Adds a new interface of the type named for slot ipos, tagged with that slot number. It
        /// returns null and adds nothing when the name maps to ieIndefinido.
        /// </summary>
        private KConfigInterfaceEthernet criarcfgInterfaceEthernet(int ipos)
        {
            KConfigInterfaceEthernet Interface = null;
            KConfigInterfaceEthernet.InterfaceEthernet infEth = KConfigInterfaceEthernet.GetCodigoInterfaceEthernet(this.m_strBarramento[ipos]);
            if (infEth == KConfigInterfaceEthernet.InterfaceEthernet.ieIndefinido)
            {
                return null;
            }
            Interface = new KConfigInterfaceEthernet(infEth, (byte)ipos);

            m_interfaceEthernet.AdicionaInterfaceEthernet(Interface);
            return Interface;

        }

        /// <summary>
        /// Returns the lowest slot holding an ieAL3405 or iePX3412 interface, or -1 if
        /// there is none.
        /// </summary>
        private int getIndexPrimeiroComunicao()
        {
            KConfigInterfaceEthernet Interface;
            for (int i = 0; i < 16; i++)
            {
                Interface = m_interfaceEthernet.GetInterfaceEthernet(i);
                if (Interface != null)
                {
                    if (Interface.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.ieAL3405)
                    {
                        return i;
                    }
                    if (Interface.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.iePX3412)
                    {
                        return i;
                    }
                }

            }
            return -1;
        }
        /// <summary>
        /// Arguments are positional: configuration file, then the bus layout file unless
        /// equalizing, then the communication file. With isEqualizar the communication file is
        /// argument 1; otherwise it is argument 2.
        /// </summary>
        private void setFileNames()
        {
            int i = 0;
            this.PathFileRegistro = m_listaParams[i++];
            if (!m_isEqualizar)
            {
                this.PathFileBarramento = m_listaParams[i++];
            }
            this.PathFileComunic = m_listaParams[i++];
        }

        /// <summary>
        /// Overwrites Log.log in the executable's folder with one line: 1 for success, 0 for
        /// failure.
        /// </summary>
        public bool WriteLog(bool isResultOk)
        {

            string strPathExe = Application.StartupPath;
            string nomeArqLog = strPathExe + @"\" + NOME_FILE_LOG;

            StreamWriter streamWriter = new StreamWriter(nomeArqLog);

            if (isResultOk)
            {
                streamWriter.WriteLine(("1"));
            }
            else
            {
                streamWriter.WriteLine(("0"));
            }
            streamWriter.Close();

            return true;
        }



    }
}
