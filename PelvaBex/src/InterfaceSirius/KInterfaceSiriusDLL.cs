/*
 * Wraps the native sirius.dll entry points behind one shared object that turns a KEnderecoCP into
 * a connection handle, subnet and CP number before every call. Each operation first resolves the
 * handle through retornarHOrion. That returns either the single serial connection or a cached
 * Ethernet connection keyed by IP, created on first use. A timer started with the object sweeps
 * the Ethernet cache every minute and terminates connections that report themselves idle. Results
 * come back as ErrCom codes, raw byte buffers filled by the DLL are passed to the target object's
 * Desmontar, and TraduzErro turns any code into display text.
 */
using System;
using System.Collections;
using System.Text;
using System.Runtime.InteropServices;
using System.Diagnostics;
using PelvaBex.ModuloSW;
using PelvaBex.Comunicacao;
using Drabevex;
using System.Timers;


namespace PelvaBex.InterfaceSirius
{
    /// <summary>
    /// The only instance comes from GetInstance, because the constructor is private, so the timer,
    /// the serial connection and the Ethernet cache are shared by every caller in the process.
    /// </summary>
    public class KInterfaceSiriusDLL
    {
        /// <summary>
        /// Most imports take the connection handle first, then the subnet and CP number taken from
        /// KEnderecoCP. Output byte arrays are allocated on the managed side, so each must be at
        /// least as large as what the native side writes into it.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusTxModulo")]
        private unsafe static extern ErrCom SiriusTxModulo(int hOrion, uint uSubRede, uint uNumCp, uint uTipoMod, uint uNumMod, uint uTamMod, byte[] pvValores);
        /// <summary>
        /// puTamMod is a one-element array so the native side can hand the module size back through
        /// it.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusRxModulo")]
        private unsafe static extern ErrCom SiriusRxModulo(int hOrion, uint uSubRede, uint uNumCp, uint uTipoMod, uint uNumMod, uint[] puTamMod, byte[] pvValores);
        [DllImport("sirius.dll", EntryPoint = "SiriusMonEstadoBar")]
        private unsafe static extern ErrCom SiriusMonEstadoBar(int hOrion, uint uSubRede, uint uNumCp, uint uNumBar, byte[] pvValores);

        /// <summary>
        /// The four table-monitor imports share one signature and differ only in entry point; the
        /// MonitorarTab methods pick one by the operand type of the first operand in the range.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusMonTab")]
        private unsafe static extern ErrCom SiriusMonTab(int hOrion, uint uSubRede, uint uNumCp, uint uNumTab, uint uPosIni, uint uQtdPos, byte[] pvValores, Boolean bAltaPrioridade);
        [DllImport("sirius.dll", EntryPoint = "SiriusMonTabDec")]
        private unsafe static extern ErrCom SiriusMonTabDec(int hOrion, uint uSubRede, uint uNumCp, uint uNumTab, uint uPosIni, uint uQtdPos, byte[] pvValores, Boolean bAltaPrioridade);
        [DllImport("sirius.dll", EntryPoint = "SiriusMonTabInt")]
        private unsafe static extern ErrCom SiriusMonTabInt(int hOrion, uint uSubRede, uint uNumCp, uint uNumTab, uint uPosIni, uint uQtdPos, byte[] pvValores, Boolean bAltaPrioridade);
        [DllImport("sirius.dll", EntryPoint = "SiriusMonTabReal")]
        private unsafe static extern ErrCom SiriusMonTabReal(int hOrion, uint uSubRede, uint uNumCp, uint uNumTab, uint uPosIni, uint uQtdPos, byte[] pvValores, Boolean bAltaPrioridade);

        [DllImport("sirius.dll", EntryPoint = "SiriusGerenciaModulo")]
        private unsafe static extern ErrCom SiriusGerenciaModulo(int hOrion, uint uSubRede, uint uNumCp, uint uCmd, uint uTipoMod, uint uNumMod);
        [DllImport("sirius.dll", EntryPoint = "SiriusDirModulo")]
        private unsafe static extern ErrCom SiriusDirModulo(int hOrion, uint uSubRede, uint uNumCp, uint uTipoMod, byte[] pvValores);
        [DllImport("sirius.dll", EntryPoint = "SiriusMonEstadoModulo")]
        private unsafe static extern ErrCom SiriusMonEstadoModulo(int hOrion, uint uSubRede, uint uNumCp, uint uTipoMod, uint uNumMod, byte[] pvValores);

        /// <summary>
        /// Force counterparts of the table monitors, with the same table, start position and count
        /// arguments but no priority flag.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusForTabInt")]
        private unsafe static extern ErrCom SiriusForTabInt(int hOrion, uint uSubRede, uint uNumCp, uint uNumTab, uint uPosIni, uint uQtdPos, byte[] pvValores);
        [DllImport("sirius.dll", EntryPoint = "SiriusForTabReal")]
        private unsafe static extern ErrCom SiriusForTabReal(int hOrion, uint uSubRede, uint uNumCp, uint uNumTab, uint uPosIni, uint uQtdPos, byte[] pvValores);
        [DllImport("sirius.dll", EntryPoint = "SiriusForTabDec")]
        private unsafe static extern ErrCom SiriusForTabDec(int hOrion, uint uSubRede, uint uNumCp, uint uNumTab, uint uPosIni, uint uQtdPos, byte[] pvValores);
        [DllImport("sirius.dll", EntryPoint = "SiriusForTab")]
        private unsafe static extern ErrCom SiriusForTab(int hOrion, uint uSubRede, uint uNumCp, uint uNumTab, uint uPosIni, uint uQtdPos, byte[] pvValores); 

        [DllImport("sirius.dll", EntryPoint = "ZerarEstatisticasAlnetII")]
        private unsafe static extern ErrCom ZerarEstatisticasAlnetII(int hOrion, uint uSubRede, uint uNumCP);

        [DllImport("sirius.dll", EntryPoint = "SiriusMonEstadoComunic")]
        private unsafe static extern ErrCom SiriusMonEstadoComunic(int hOrion, uint uSubRede, uint uNumCP, byte[] pvValores);

        /// <summary>
        /// Password arguments are char arrays built by formatarSenha as eight-slot buffers padded
        /// with zero characters.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusTrNivel")]
        private unsafe static extern ErrCom SiriusTrNivel(int hOrion, uint uSubRede, uint uNumCp, uint uNivel, char[] pchSenha);
        [DllImport("sirius.dll", EntryPoint = "SiriusTrSenha")]
        private unsafe static extern ErrCom SiriusTrSenha(int hOrion, uint uSubRede, uint uNumCp, char[] pchSenhaAntiga, char[] pchSenhaNova);

        /// <summary>
        /// Single entry point for the numbered general commands; the CP-mode, output, cycle,
        /// force-release, RAM-compaction and flash-erase methods differ only in the uCmd they pass.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusEnviaCmdGeral")]
        private unsafe static extern ErrCom SiriusEnviaCmdGeral(int hOrion, uint uSubRede, uint uNumCp, uint uCmd);

        /// <summary>
        /// uTipoSubdiv is signed so that -1 can be passed when the operand has no subdivision, as
        /// LiberarDrabevexsOct does.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusLibOp")]
        private unsafe static extern ErrCom SiriusLibOp(int hOrion, uint uSubRede, uint uNumCp, uint uTipoOp, uint uEndOp, uint uQtdOp, int uTipoSubdiv, uint uEndSubdiv);

        [DllImport("sirius.dll", EntryPoint = "SiriusMonEstadoFor")]
        private unsafe static extern ErrCom SiriusMonEstadoFor(int hOrion, uint uSubRede, uint uNumCp, byte[] pvValores);

        /// <summary>
        /// Channel setup is addressed by handle and channel number only, with no subnet or CP; the
        /// wrappers below always use the serial handle and channel 1.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusChangeSetupCanal")]
        private unsafe static extern ErrCom SiriusChangeSetupCanal(int hOrion, uint uNumCanal, String pszConfig);
        [DllImport("sirius.dll", EntryPoint = "SiriusGetSetupCanal")]
        private unsafe static extern ErrCom SiriusGetSetupCanal(int hOrion, uint uNumCanal, byte[] pszConfig);

        /// <summary>
        /// Returns a plain int handle rather than an ErrCom; InicializarConexao passes it straight
        /// back to its caller.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusIniciaOrionEx")]
        private unsafe static extern int SiriusIniciaOrionEx(String Server, int iCanal, String pszIp);
        [DllImport("sirius.dll", EntryPoint = "SiriusTerminaOrion")]
        private unsafe static extern void SiriusTerminaOrion(int hOrion);

        /// <summary>
        /// These two return int instead of ErrCom, so the wrappers MonitorarDrabevex and
        /// ForcarDrabevex cast the result.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusMonOp")]
        private unsafe static extern int SiriusMonOp(int hOrion, uint uSubRede, uint uNumCp, uint uTipoOp, uint uEndOp, uint uQtdOp, byte[] pvValores, Boolean bAltaPrioridade);
        [DllImport("sirius.dll", EntryPoint = "SiriusForOp")]
        private unsafe static extern int SiriusForOp(int hOrion, uint uSubRede, uint uNumCp, uint uTipoOp, uint uEndOp, uint uQtdOp, byte[] pvValores, int uTipoSubdiv, uint uEndSubdiv);

        /// <summary>
        /// Returns nothing, so GetOrionInfo has no error code to report and always fills its target
        /// from whatever the buffer holds.
        /// </summary>
        [DllImport("sirius.dll", EntryPoint = "SiriusGetOrionInfo")]
        private unsafe static extern void SiriusGetOrionInfo(int hOrion, byte[] pOrionInfo);
        [DllImport("sirius.dll", EntryPoint = "SiriusMonInfoEqpto")]
        private unsafe static extern int SiriusMonInfoEqpto(int hOrion, uint uSubRede, uint uNumCp, byte[] pInfoEqpto);
    
        private const  byte N_BYTES_STATUS_CURTO    = 64;   //!< Tamanho da estrutura (em Bytes) do estado curto do CP.
	    private const  byte N_BYTES_STATUS_LONGO    = 80;   //!< Tamanho da estrutura (em bytes) do estado longo do CP
	    private const  byte NUM_BYTES_ESTADO_ALNETII	= 102;  //!< # de Bytes do estado do módulo de comunicação ALNET II.
	    private const  byte NUM_BYTES_INFO_MODULO		= 40;   //!< Tamanho do parâmetro do camando MonEstadoModulo
        /// <summary>
        /// ORed into the module type on the first LerInformacoesModulo request and cleared again
        /// for the retry that follows ERR_NACK.
        /// </summary>
        private const  byte FLAG_COMANDO_COM_CRC = 0x40;
        
        /// <summary>
        /// Lazily created singleton; null until the first GetInstance call.
        /// </summary>
        private static KInterfaceSiriusDLL interfaceSiriusDLL;
        /// <summary>
        /// Set only by DispararExecucaoOrionExe and read by EncerrarExecucaoOrionExe.
        /// </summary>
        private System.Diagnostics.Process m_orionProcess;
        /// <summary>
        /// Drives timerConexaoEthernet; it is configured and started in the constructor.
        /// </summary>
        private System.Timers.Timer m_tmrLeitura = new System.Timers.Timer();
        /// <summary>
        /// Created with the object and shared by every serial address. ChangeSetupCanal,
        /// GetSetupCanal and GetOrionInfo also use its handle no matter which CP is meant.
        /// </summary>
        private KConexaoSerial m_hOrionCanalSerial = new KConexaoSerial();
        /// <summary>
        /// Holds KConexaoEthernet entries, at most one per IP when only manipularListaEthernet adds
        /// them. Entries are appended on first use and removed by the idle sweep.
        /// </summary>
        private ArrayList m_listaDeHOrionCanalEthernet = new ArrayList();

        /// <summary>
        /// Starting the timer here means the idle sweep begins as soon as the singleton is first
        /// requested and keeps running for the life of the process.
        /// </summary>
        private KInterfaceSiriusDLL()
        {
            this.m_tmrLeitura.Elapsed += new ElapsedEventHandler(m_tmrLeitura_Elapsed);
            // 60000 ms gives one sweep per minute. System.Timers.Timer repeats by default, so the
            // handler keeps firing after the first call.
            this.m_tmrLeitura.Interval = 60000;
            this.m_tmrLeitura.Start();
        }
        
        /// <summary>
        /// With no SynchronizingObject set, System.Timers raises Elapsed on a thread-pool thread,
        /// so this runs concurrently with calls made from the caller's thread.
        /// </summary>
        private void m_tmrLeitura_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.timerConexaoEthernet();
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same object afterwards.
        /// </summary>
        public static KInterfaceSiriusDLL GetInstance()
        {
            if (interfaceSiriusDLL == null)
                interfaceSiriusDLL = new KInterfaceSiriusDLL();

            return interfaceSiriusDLL;
        }

        /// <summary>
        /// Reads the state of bus uNumBar into a raw buffer and decodes it into estadoBarramento
        /// only when the DLL reports success.
        /// </summary>
        internal ErrCom MonitorarEstadoBarramento(KEnderecoCP enderecoCP, uint uNumBar, KEstadoBarramento estadoBarramento)
        {
            ErrCom enErro = ErrCom.COM_OK;

            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            // The DLL fills at most 50 bytes here. Because Desmontar runs only on COM_OK, a failed
            // read leaves estadoBarramento unchanged.
            byte[] pbMontado = new byte[50];
            enErro = SiriusMonEstadoBar( hOrion, uSubrede, uCP, uNumBar, pbMontado);
            if (enErro == ErrCom.COM_OK)
                estadoBarramento.Desmontar(pbMontado);

            return enErro;
        }

        /// <summary>
        /// Writes pvValores into a real-valued table. The table number comes from the first
        /// operand's GetEndereco, the start from GetPosicaoTabela and the count from the range
        /// size. Unlike MonitorarTabReal, the operand type is not checked before the call.
        /// </summary>
        internal ErrCom ForcarTabReal(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] pvValores)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            // Despite its name, uTipoOp carries the table number: it is passed into the uNumTab
            // parameter of the native call.
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uEndOp = fop.GetDrabevexInicial().GetPosicaoTabela();
            uint uQtdOp = (uint)fop.GetTamanho();

            return SiriusForTabReal(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, pvValores);
        }

        /// <summary>
        /// Same argument mapping as ForcarTabReal, sent to the generic table force entry point.
        /// </summary>
        internal ErrCom ForcarTabMem(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] pvValores)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uEndOp = fop.GetDrabevexInicial().GetPosicaoTabela();
            uint uQtdOp = (uint)fop.GetTamanho();

            return SiriusForTab(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, pvValores);
        }

        /// <summary>
        /// Same argument mapping as ForcarTabReal, sent to the integer table force entry point.
        /// </summary>
        internal ErrCom ForcarTabInt(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] pvValores)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uCP = enderecoCP.GetNo();
            uint uSubrede = enderecoCP.GetSubrede();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uEndOp = fop.GetDrabevexInicial().GetPosicaoTabela();
            uint uQtdOp = (uint)fop.GetTamanho();

            return SiriusForTabInt(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, pvValores);
        }

        /// <summary>
        /// Same argument mapping as ForcarTabReal, sent to the decimal table force entry point.
        /// </summary>
        internal ErrCom ForcarTabDec(KEnderecoCP endereceoCP, KFaixaDrabevex fop, byte[] pvValores)
        {
            int hOrion = retornarHOrion(endereceoCP);
            uint uSubrede = endereceoCP.GetSubrede();
            uint uCP = endereceoCP.GetNo();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uEndOp = fop.GetDrabevexInicial().GetPosicaoTabela();
            uint uQtdOp = (uint)fop.GetTamanho();

            return SiriusForTabDec(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, pvValores);
        } 

        /// <summary>
        /// Requests protection level uNivel, authenticated with strSenha after it is upper-cased
        /// and zero-padded to eight characters.
        /// </summary>
        internal ErrCom TrocarNivelProtecao(KEnderecoCP enderecoCP, uint uNivel, String strSenha)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            // Fixed eight-slot buffer; formatarSenha fills it, so its contents are defined before
            // the call.
            char[] szSenha = new char[8];

            formatarSenha(strSenha, szSenha);

            return SiriusTrNivel(hOrion, uSubrede, uCP, uNivel, szSenha);
        }

        /// <summary>
        /// Both old and new passwords go through the same eight-character formatting before the
        /// native call, so their case does not matter.
        /// </summary>
        internal ErrCom TrocarDeSenhaCP(KEnderecoCP enderecoCP, String strSenhaAntiga, String strSenhaNova)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            char[] szSenhaAntiga = new char[8];
            char[] szSenhaNova = new char[8];

            formatarSenha(strSenhaAntiga, szSenhaAntiga);
            formatarSenha(strSenhaNova, szSenhaNova);

            return SiriusTrSenha(hOrion, uSubrede, uCP, szSenhaAntiga, szSenhaNova);
        }

        /// <summary>
        /// Builds the fixed password buffer. For example, "ab1" becomes 'A','B','1' followed by
        /// five zero characters. The caller must pass a non-null string of at most eight
        /// characters, because the copy writes one slot per character into the eight-slot array.
        /// </summary>
        private void formatarSenha(String strSenha, char[] szSenha)
        {
            for (int nIndice = 0; nIndice < 8; nIndice++)
            {
                // The whole buffer is cleared first so that any slots past the password's end are
                // zero characters, whatever the array held before.
                szSenha[nIndice] = Convert.ToChar(0);
            }

            // Upper-casing means passwords typed in any case produce the same buffer.
            strSenha = strSenha.ToUpper();
            for (int nIndice = 0; nIndice < strSenha.Length; nIndice++)
            {
                szSenha[nIndice] = strSenha[nIndice];
            }
        }

        /// <summary>
        /// Sends general command 8. This method and the six after it differ only in the uCmd value,
        /// and each passes the DLL's ErrCom back unchanged.
        /// </summary>
        internal ErrCom ExecutarCiclo(KEnderecoCP enderecoCP)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
	        uint uCmd = 8;

	        return SiriusEnviaCmdGeral(hOrion, uSubrede, uCP, uCmd);
        }

        /// <summary>
        /// Sends general command 11.
        /// </summary>
        internal ErrCom ColocarCPEmExecucao(KEnderecoCP enderecoCP)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
	        uint uCmd = 11;

	        return SiriusEnviaCmdGeral(hOrion, uSubrede, uCP, uCmd);
        }

        /// <summary>
        /// Sends general command 5.
        /// </summary>
        internal ErrCom ColocarCPEmProgramacao(KEnderecoCP enderecoCP)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
	        uint uCmd = 5;

	        return SiriusEnviaCmdGeral(hOrion, uSubrede, uCP, uCmd);
        }

        /// <summary>
        /// Sends general command 7.
        /// </summary>
        internal ErrCom ColocarCPEmCiclado(KEnderecoCP enderecoCP)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
	        uint uCmd = 7;

	        return SiriusEnviaCmdGeral(hOrion, uSubrede, uCP, uCmd );
        }

        /// <summary>
        /// Sends general command 10.
        /// </summary>
        internal ErrCom HabilitarSaidas(KEnderecoCP enderecoCP)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
	        uint uCmd = 10;

	        return SiriusEnviaCmdGeral(hOrion, uSubrede, uCP, uCmd);
        }

        /// <summary>
        /// Sends general command 9.
        /// </summary>
        internal ErrCom DesabilitarSaidas(KEnderecoCP enderecoCP)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
	        uint uCmd = 9;

	        return SiriusEnviaCmdGeral(hOrion, uSubrede, uCP, uCmd);
        }

        internal ErrCom LiberarTodosForcamentos(KEnderecoCP enderecoCP)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
	        uint uCmd = 4;   //! libera todos os forçamentos
	        return SiriusEnviaCmdGeral(hOrion, uSubrede, uCP, uCmd);
        }

        /// <summary>
        /// Releases a single operand: the count is fixed at 1, and the type and address come from
        /// oper.
        /// </summary>
        internal ErrCom LiberarDrabevexsOct(KEnderecoCP enderecoCP, KDrabevex oper)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint tipo = (uint)oper.GetTipo();
            uint endereco = (uint)oper.GetEndereco();
            uint qtd = 0x00000001;
            // -1 is passed when the operand has no subdivision; otherwise it is replaced by the
            // subdivision type.
            int tipoSubdiv = -1;
            if (oper.IsSubdivisao())
            {
                tipoSubdiv =  (int)oper.GetTipoSubdivisao();
            }
            // The subdivision address is passed in every case, even when the type stays -1.
            uint subDiv = oper.GetEnderecoSubdivisao();

            return SiriusLibOp(hOrion, uSubrede, uCP, tipo, endereco, qtd, tipoSubdiv, subDiv);
        }

        /// <summary>
        /// Ignores any CP address and always configures channel 1 of the serial connection's
        /// handle.
        /// </summary>
        internal ErrCom ChangeSetupCanal(String strConfig)
        {
            return SiriusChangeSetupCanal(m_hOrionCanalSerial.GetHOrion(), 1, strConfig);
        }

        /// <summary>
        /// Fills the caller's buffer with the channel-1 setup of the serial handle; the buffer must
        /// be large enough for what the DLL writes.
        /// </summary>
        internal ErrCom GetSetupCanal(byte[] strConfig)
        {
            return SiriusGetSetupCanal(m_hOrionCanalSerial.GetHOrion(), 1, strConfig);
        }

        /// <summary>
        /// Reads the force state of the addressed CP into the caller's buffer without decoding it.
        /// </summary>
        internal ErrCom MonEstadoFor(KEnderecoCP enderecoCP, byte[] pbyValores)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            return SiriusMonEstadoFor(hOrion, uSubrede, uCP, pbyValores);
        }

        /// <summary>
        /// Any channel other than canalSerial is treated as Ethernet. On that path the lookup can
        /// open a new connection, and it refreshes the idle marks of cached ones.
        /// </summary>
        private int retornarHOrion(KEnderecoCP enderecoCP)
        {
            int nHOrion;
            if(enderecoCP.GetTipoCanal() == KEnderecoCP.CanalComunicacao.canalSerial)
            {
                nHOrion = this.getSirius(enderecoCP, KEnderecoCP.CanalComunicacao.canalSerial);
            }
            else
            {
                nHOrion = this.getSirius(enderecoCP, KEnderecoCP.CanalComunicacao.canalEthernet);
            }
            return nHOrion;
        }

        /// <summary>
        /// Unpacks the DLL information block from fixed byte offsets into orionInfo. It always
        /// queries the serial handle.
        /// </summary>
        public void GetOrionInfo(KOrionInfo orionInfo)
        {
            int hOrion = m_hOrionCanalSerial.GetHOrion();
            // 3 * 32 = 96 bytes, the size of the block the DLL fills.
            byte[] orionInfoVetor = new byte[3 * 32];

            SiriusGetOrionInfo(hOrion, orionInfoVetor);

            byte[] strDllTimeStamp = new byte[32];
            // Bytes 4 to 35 hold the DLL timestamp text; bytes 0 to 3 are single-byte fields read
            // further down.
            Array.Copy(orionInfoVetor, 4, strDllTimeStamp, 0, 32);
            byte[] longErroCom = new byte[4];
            // Bytes 36 to 39 hold a 32-bit error value in little-endian order.
            Array.Copy(orionInfoVetor, 36, longErroCom, 0, 4);
            byte[] strOrionTimeStamp = new byte[32];
            Array.Copy(orionInfoVetor, 42, strOrionTimeStamp, 0, 32);

            orionInfo.byUnitecal = orionInfoVetor[0];
            orionInfo.by16Bits = orionInfoVetor[1];

            orionInfo.byDllVersion = orionInfoVetor[2];
            orionInfo.byDllRevision = orionInfoVetor[3];
            // Encoding.Default uses the system ANSI code page. TrimEnd drops the zero padding of
            // the fixed-width field.
            orionInfo.strDllTimestamp = Encoding.Default.GetString(strDllTimeStamp).TrimEnd('\0');

            // Little-endian assembly, lowest byte first. For example, bytes 0x10, 0x27, 0x00, 0x00
            // give 0x10 + (0x27 << 8) = 0x2710 = 10000.
            orionInfo.lErrCom = longErroCom[0] + (longErroCom[1] << 8) + (longErroCom[2] << 16) + (longErroCom[3] << 24);

            // Bytes 40 and 41 hold the version and revision that come right after the error value.
            orionInfo.byOrionVersion = orionInfoVetor[40];
            orionInfo.byOrionRevision = orionInfoVetor[41];
            orionInfo.strOrionTimestamp = Encoding.Default.GetString(strOrionTimeStamp).TrimEnd('\0');

            // Bytes 75 to 79 are read as single-byte fields.
            orionInfo.byCanalPadrao = orionInfoVetor[75];
            orionInfo.bySerial = orionInfoVetor[76];
            orionInfo.byAL2420 = orionInfoVetor[77];
            orionInfo.byEthernet = orionInfoVetor[78];
            orionInfo.byBetaSirius = orionInfoVetor[79];
            Array.Copy(orionInfoVetor, 78, orionInfo.byAReserva, 0, 17);
        }

        /// <summary>
        /// Process.Start with a bare file name resolves it through the usual Windows search,
        /// starting from the current directory. The Process object is kept so it can be stopped
        /// later.
        /// </summary>
        public void DispararExecucaoOrionExe()
        {
            this.m_orionProcess = Process.Start("orion.exe");
        }

        /// <summary>
        /// Must follow DispararExecucaoOrionExe, because m_orionProcess is null until then. The
        /// process is killed only if it is still running.
        /// </summary>
        public void EncerrarExecucaoOrionExe()
        {
            if (!m_orionProcess.HasExited)
            {
                this.m_orionProcess.Kill();
            }
        }

        /// <summary>
        /// Reads one operand: the count is fixed at 1 and the request is sent with low priority.
        /// byAValor must be large enough for one value of the operand's type.
        /// </summary>
        internal ErrCom MonitorarDrabevex(KEnderecoCP enderecoCP, KDrabevex oper, byte[] byAValor)
        {
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uTipoOp = (uint)oper.GetTipo();
            uint uEndOp = (uint)oper.GetEndereco();
            uint uQtdOp = 0x00000001;
            Boolean bAltaPrioridade = false;

            int hOrion = retornarHOrion(enderecoCP);
            // SiriusMonOp returns int, so the result is cast; codes the enum does not name still
            // pass through as numbers.
            return (ErrCom)SiriusMonOp(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, byAValor, bAltaPrioridade);
        }

        /// <summary>
        /// Range overload. The type and address come from the first operand, and the count is the
        /// range size. Unlike the table methods, this passes GetTipo as the type and GetEndereco as
        /// the address.
        /// </summary>
        internal ErrCom MonitorarDrabevex(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] byAValores)
        {
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetTipo();
            uint uEndOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uQtdOp = (uint)fop.GetTamanho();
            Boolean bAltaPrioridade = false;

            int hOrion = retornarHOrion(enderecoCP);
            return (ErrCom)SiriusMonOp(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, byAValores, bAltaPrioridade);
        }

        /// <summary>
        /// Forces a range of operands using the same type, address and count mapping as the range
        /// monitor overload, plus subdivision data from the first operand.
        /// </summary>
        internal ErrCom ForcarDrabevex(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] byAValores)
        {
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetTipo();
            uint uEndOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uQtdOp = (uint)fop.GetTamanho();

            int hOrion = retornarHOrion(enderecoCP);
            // -1 means no subdivision. It is replaced only when the first operand is a
            // subdivision, and the subdivision address is passed either way.
            int uTipoSubdiv = - 1;
            if(fop.GetDrabevexInicial().IsSubdivisao())
            {
                uTipoSubdiv = (int)fop.GetDrabevexInicial().GetTipoSubdivisao();
            }
            uint uEndSubdiv = fop.GetDrabevexInicial().GetEnderecoSubdivisao();

            return (ErrCom)SiriusForOp(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, byAValores, uTipoSubdiv, uEndSubdiv);
        }

        /// <summary>
        /// Runs on each timer tick. The first pass only collects idle connections, so the main list
        /// is not changed while it is being walked by index. The second pass terminates each
        /// collected connection and removes it from the list.
        /// </summary>
        private void timerConexaoEthernet()
        {
            ArrayList listaRemoverConexao = new ArrayList();
            //1 Deve encerrar as conexões que estão ociosas ha mais de 1 minuto.
            for (int i = 0; i < m_listaDeHOrionCanalEthernet.Count; i++)
	        {
                KConexaoEthernet conexaoAtual = (KConexaoEthernet)m_listaDeHOrionCanalEthernet[i];
                if (conexaoAtual.IsConexaoOciosa())
                {
                    listaRemoverConexao.Add(conexaoAtual);
                }
            }

            //3 Removendo as conexões da Lista Principal
            while(listaRemoverConexao.Count != 0)
            {
                // The match is by IP, so each queued connection removes the list entry with its
                // IP.
                String strIPRemover = ((KConexaoEthernet)listaRemoverConexao[0]).GetIP();

                //3.1 Percorre a Lista Principal procurando a conexão a ser encerrada.
                for (int i = 0; i < m_listaDeHOrionCanalEthernet.Count; i++)
                {
                    //3.2 Caso encontre remove da Lista Principal e da Lista Remover.
                    KConexaoEthernet conexaoAtual = (KConexaoEthernet)m_listaDeHOrionCanalEthernet[i];
                    if (conexaoAtual.GetIP() == strIPRemover)
                    {
                        // The native handle is terminated before the entry is dropped; removing it
                        // first would lose the only reference to the handle.
                        this.EncerrarConexao(conexaoAtual.GetOrion());
                        m_listaDeHOrionCanalEthernet.RemoveAt(i);
                        // Stops at the first entry with that IP, so each queued connection removes
                        // exactly one list entry.
                        break;
                    }
                }
                // The head of the queue is removed whether or not a match was found, so the loop
                // always ends.
                listaRemoverConexao.RemoveAt(0);
            }
        }

        /// <summary>
        /// Static helper that opens a native connection. It always passes "9000" as the server
        /// string and the channel enum's numeric value, and returns the raw int handle from the
        /// DLL.
        /// </summary>
        internal static int InicializarConexao(KEnderecoCP.CanalComunicacao canal, String strEnderecoIP)
        {
            String strServ = "9000";
            return KInterfaceSiriusDLL.SiriusIniciaOrionEx( strServ, (int)canal, strEnderecoIP);
        }

        /// <summary>
        /// Releases a handle obtained from InicializarConexao; the idle sweep calls it before
        /// dropping a cached connection.
        /// </summary>
        internal void EncerrarConexao(int hOrion)
        {
            KInterfaceSiriusDLL.SiriusTerminaOrion(hOrion);
        }

        /// <summary>
        /// Maps a channel to a handle: Ethernet goes through the per-IP cache, and everything else
        /// shares the serial connection's handle.
        /// </summary>
        private int getSirius(KEnderecoCP enderecoCP, KEnderecoCP.CanalComunicacao canal)
        {
            switch (canal)
            {
                case KEnderecoCP.CanalComunicacao.canalEthernet:
                    {
                        return this.manipularListaEthernet(enderecoCP);
                    }

                case KEnderecoCP.CanalComunicacao.canalSerial:
                // Any channel value other than Ethernet, including ones added to the enum later,
                // falls back to the serial handle.
                default:
                    {
                        return m_hOrionCanalSerial.GetHOrion();
                    }
            }
        }

        /// <summary>
        /// Returns the cached handle for the address's IP, or adds a new KConexaoEthernet for that
        /// IP and returns its handle. The list only grows here and shrinks in timerConexaoEthernet.
        /// </summary>
        private int manipularListaEthernet(KEnderecoCP enderecoCP)
        {
            if (this.m_listaDeHOrionCanalEthernet != null)
            {
                for (int i = 0; i < this.m_listaDeHOrionCanalEthernet.Count; i++)
                {
                    KConexaoEthernet conexaoAtual = (KConexaoEthernet)(this.m_listaDeHOrionCanalEthernet[i]);
                    // String == compares by value, so two addresses with the same IP text reuse
                    // one connection. Only the matching entry counts as used for the next idle sweep.
                    if (conexaoAtual.GetIP() == enderecoCP.GetIp())
                    {
                        conexaoAtual.MarcarComoNaoOciosa();
                        return conexaoAtual.GetOrion();
                    }
                }
            }

            // Reached when no entry matched, or when the list reference is null. The handle
            // returned is whatever the new connection object reports.
            KConexaoEthernet novaConexao = new KConexaoEthernet(enderecoCP.GetIp());
            this.m_listaDeHOrionCanalEthernet.Add(novaConexao);
            return novaConexao.GetOrion();
        }
        
        /// <summary>
        /// Turns an ErrCom into display text. Most codes map to resource keys in KStringTable, and
        /// the communication-layer codes near the end use fixed Portuguese strings.
        /// </summary>
        internal String TraduzErro(ErrCom errCom)
        {
            KStringTable strTable = KStringTable.GetInstance();

            switch (errCom)
            {
                case ErrCom.COM_OK:
                    return strTable.GetString("IDS_ERR_CP0");
                case ErrCom.ERR_HW_INIT:
                    return strTable.GetString("IDS_ERR_CP1HW");
                case ErrCom.ERR_HW_TXSERIAL:
                    return strTable.GetString("IDS_ERR_CP2HW");
                case ErrCom.ERR_HW_RXSERIAL:
                    return strTable.GetString("IDS_ERR_CP3HW");
                case ErrCom.ERR_OP_INEXISTENTE:
                    return strTable.GetString("IDS_ERR_CP10OP");
                case ErrCom.ERR_OP_RX:
                    return strTable.GetString("IDS_ERR_CP11OP");
                case ErrCom.ERR_OP_TX:
                    return strTable.GetString("IDS_ERR_CP12OP");
                case ErrCom.ERR_OP_NAO_PERMITIDA:
                    return strTable.GetString("IDS_ERR_CP13OP");
                case ErrCom.ERR_OP_INVALIDA:
                    return strTable.GetString("IDS_ERR_CP14OP");
                case ErrCom.ERR_OP_TIPO:
                    return strTable.GetString("IDS_ERR_CP15OP");
                case ErrCom.ERR_OP_PONT_PASTA:
                    return strTable.GetString("IDS_ERR_CP16OP");
                case ErrCom.ERR_OP_MODIF:
                    return strTable.GetString("IDS_ERR_CP17OP");
                case ErrCom.ERR_OP_FAIXA_SUBDIV:
                    return strTable.GetString("IDS_ERR_CP18OP");
                case ErrCom.ERR_OP_BYTE4_SUBDIV:
                    return strTable.GetString("IDS_ERR_CP19OP");
                case ErrCom.ERR_OP_2BIT4_SUBDIV:
                    return strTable.GetString("IDS_ERR_CP20OP");
                case ErrCom.ERR_OP_ASC:
                    return strTable.GetString("IDS_ERR_CP21OP");
                case ErrCom.ERR_OP_BUSY:
                    return strTable.GetString("IDS_ERR_CP22OP");
                case ErrCom.ERR_OP_ECHO:
                    return strTable.GetString("IDS_ERR_CP23OP");
                case ErrCom.ERR_OP_VALORCOIL:
                    return strTable.GetString("IDS_ERR_CP24OP");
                case ErrCom.ERR_OP_MASCARA:
                    return strTable.GetString("IDS_ERR_CP25OP");
                case ErrCom.ERR_OP_FLASH:
                    return strTable.GetString("IDS_ERR_CP26OP");
                case ErrCom.ERR_OP_COIL_INEXIST:
                    return strTable.GetString("IDS_ERR_CP27OP");
                case ErrCom.ERR_OP_INDEFINIDO:
                    return strTable.GetString("IDS_ERR_CP28OP");
                default:
                    // The position of default inside a C# switch does not matter; it still runs
                    // only when no case matches. The code's numeric value fills the format
                    // placeholder, so an unknown code 9999 appears as 9999 in the message.
                    return string.Format(strTable.GetString("IDS_ERR_CPDEFAULT"), (int)errCom);
                case ErrCom.ERR_EX_SEM_PROG:
                    return strTable.GetString("IDS_ERR_CP30EX");
                case ErrCom.ERR_EX_SEM_EXEC:
                    return strTable.GetString("IDS_ERR_CP31EX");
                case ErrCom.ERR_EX_SEM_CICLO:
                    return strTable.GetString("IDS_ERR_CP32EX");
                case ErrCom.ERR_EX_NAO_LIBERA:
                    return strTable.GetString("IDS_ERR_CP33EX");
                case ErrCom.ERR_EX_LOCK:
                    return strTable.GetString("IDS_ERR_CP34EX");
                case ErrCom.ERR_EX_ULTIMO_JA_ARMAZENADO:
                    return strTable.GetString("IDS_ERR_CP35EX");
                case ErrCom.ERR_EX_EVENTO_JA_ARMAZENADO:
                    return strTable.GetString("IDS_ERR_CP36EX");
                case ErrCom.ERR_EX_PROG_E_RAM_INCOMPATIVEIS:
                    return strTable.GetString("IDS_ERR_CP37EX");
                case ErrCom.ERR_EX_EVENTO_CHEIO:
                    return strTable.GetString("IDS_ERR_CP38EX");
                case ErrCom.ERR_EX_LIB_GET_SEM_RESERVA:
                    return strTable.GetString("IDS_ERR_CP39EX");
                case ErrCom.ERR_MOD_INEXISTENTE:
                    return strTable.GetString("IDS_ERR_CP40MOD");
                case ErrCom.ERR_MOD_TABELA_CHEIA:
                    return strTable.GetString("IDS_ERR_CP41MOD");
                case ErrCom.ERR_MOD_RAM_CHEIA:
                    return strTable.GetString("IDS_ERR_CP42MOD");
                case ErrCom.ERR_MOD_CHECKSUM:
                    return strTable.GetString("IDS_ERR_CP43MOD");
                case ErrCom.ERR_MOD_FLASH_CHEIA:
                    return strTable.GetString("IDS_ERR_CP44MOD");
                case ErrCom.ERR_MOD_FLASH_APAGADA:
                    return strTable.GetString("IDS_ERR_CP45MOD");
                case ErrCom.ERR_MOD_NOME_DUPLICADO:
                    return strTable.GetString("IDS_ERR_CP46MOD");
                case ErrCom.ERR_MOD_ID_INVALIDO:
                    return strTable.GetString("IDS_ERR_CP47MOD");
                case ErrCom.ERR_MOD_NOME_INDEF:
                    return strTable.GetString("IDS_ERR_CP48MOD");
                case ErrCom.ERR_MOD_TROCA_NOME:
                    return strTable.GetString("IDS_ERR_CP49MOD");
                case ErrCom.ERR_MOD_TAMANHO:
                    return strTable.GetString("IDS_ERR_CP50MOD");
                case ErrCom.ERR_MOD_OP_INEXIST:
                    return strTable.GetString("IDS_ERR_CP51MOD");
                case ErrCom.ERR_MOD_OP_NAO_VALIDA:
                    return strTable.GetString("IDS_ERR_CP52MOD");
                case ErrCom.ERR_MOD_VERSAO:
                    return strTable.GetString("IDS_ERR_CP53MOD");
                case ErrCom.ERR_MOD_OPCODE:
                    return strTable.GetString("IDS_ERR_CP54MOD");
                case ErrCom.ERR_MOD_INSTRUCAO:
                    return strTable.GetString("IDS_ERR_CP55MOD");
                case ErrCom.ERR_DRABEVEX_TIPO_ILEGAL:
                    return strTable.GetString("IDS_ERR_CP60OPER");
                case ErrCom.ERR_DRABEVEX_NUM_INTEIRO:
                    return strTable.GetString("IDS_ERR_CP61OPER");
                case ErrCom.ERR_DRABEVEX_NUM_REAL:
                    return strTable.GetString("IDS_ERR_CP62OPER");
                case ErrCom.ERR_DRABEVEX_CARACTER:
                    return strTable.GetString("IDS_ERR_CP63OPER");
                case ErrCom.ERR_DRABEVEX_STRING2:
                    return strTable.GetString("IDS_ERR_CP64OPER");
                case ErrCom.ERR_DRABEVEX_ENDERECO:
                    return strTable.GetString("IDS_ERR_CP65OPER");
                case ErrCom.ERR_DRABEVEX_LONG_STRING:
                    return strTable.GetString("IDS_ERR_CP66OPER");
                case ErrCom.ERR_DRABEVEX_SUBDIV:
                    return strTable.GetString("IDS_ERR_CP67OPER");
                case ErrCom.ERR_DRABEVEX_STRING:
                    return strTable.GetString("IDS_ERR_CP68OPER");
                case ErrCom.ERR_MOD_IDX_INSTR:
                    return strTable.GetString("IDS_ERR_CP80INST");
                case ErrCom.ERR_ALNET1_BIT_OP:
                    return strTable.GetString("IDS_ERR_CP100AL1");
                case ErrCom.ERR_ALNET1_OP_NEG:
                    return strTable.GetString("IDS_ERR_CP110AL1");
                case ErrCom.ERR_ALNET1_FIFO_VAZIA:
                    return strTable.GetString("IDS_ERR_CP120AL1");
                case ErrCom.ERR_ALNET1_ENDERECO_INVALIDO:
                    return strTable.GetString("IDS_ERR_CP121AL1");
                case ErrCom.ERR_ALNET1_FUNCAO_INVALIDA:
                    return strTable.GetString("IDS_ERR_CP122AL1");
                case ErrCom.ERR_ALNET1_OPERACAO_INVALIDA:
                    return strTable.GetString("IDS_ERR_CP123AL1");
                case ErrCom.ERR_ALNET1_TIMEOUT:
                    return strTable.GetString("IDS_ERR_CP124AL1");
                case ErrCom.ERR_ALNET1_BYTE_RX_PERDIDO:
                    return strTable.GetString("IDS_ERR_CP125AL1");
                case ErrCom.ERR_ALNET1_HW_FALHA:
                    return strTable.GetString("IDS_ERR_CP126AL1");
                case ErrCom.ERR_ARQ_LIMITE_VAR:
                    return strTable.GetString("IDS_ERR_CP130AL1");
                case ErrCom.ERR_VERSAO_PROTOCOLO:
                    return strTable.GetString("IDS_ERR_CP140AL1");
                case ErrCom.ERR_NACK:
                    return strTable.GetString("IDS_ERR_CP254AL1");
                case ErrCom.ERR_ALNET1_TX_COM_VIOLACAO:
                    return strTable.GetString("IDS_ERR_CP149AL1");
                case ErrCom.ERR_ALNET1_RX_COM_VIOLACAO:
                    return strTable.GetString("IDS_ERR_CP150AL1");
                case ErrCom.ERR_ALNET1_TX_LIMITE_EXCESSO:
                    return strTable.GetString("IDS_ERR_CP151AL1");
                case ErrCom.ERR_ALNET1_RX_LIMITE_EXCESSO:
                    return strTable.GetString("IDS_ERR_CP152AL1");
                case ErrCom.ERR_ALNET1_TX_X_OFF:
                    return strTable.GetString("IDS_ERR_CP153AL1");
                case ErrCom.ERR_ALNET1_RX_X_OFF:
                    return strTable.GetString("IDS_ERR_CP154AL1");
                case ErrCom.ERR_ALNET1_TX_ASC_INVALIDO:
                    return strTable.GetString("IDS_ERR_CP155AL1");
                case ErrCom.ERR_ALNET1_RX_ASC_INVALIDO:
                    return strTable.GetString("IDS_ERR_CP156AL1");
                case ErrCom.ERR_ALNET1_TX_NAK:
                    return strTable.GetString("IDS_ERR_CP157AL1");
                case ErrCom.ERR_ALNET1_RX_NAK:
                    return strTable.GetString("IDS_ERR_CP158AL1");
                case ErrCom.ERR_ALNET1_ACK_X_NAK:
                    return strTable.GetString("IDS_ERR_CP159AL1");
                case ErrCom.ERR_GRAMPIO_FORMATO:
                    return strTable.GetString("IDS_ERRO_CP160GR");
                case ErrCom.ERR_GRAMPIO_CUBI_INEX:
                    return strTable.GetString("IDS_ERRO_CP161GR");
                case ErrCom.ERR_GRAMPIO_TX_LIMITE:
                    return strTable.GetString("IDS_ERRO_CP162GR");
                case ErrCom.ERR_GRAMPIO_RX_LIMITE:
                    return strTable.GetString("IDS_ERRO_CP163GR");
                case ErrCom.ERR_GRAMPIO_TX_OVERFLOW:
                    return strTable.GetString("IDS_ERRO_CP164GR");
                case ErrCom.ERR_GRAMPIO_RX_OVERFLOW:
                    return strTable.GetString("IDS_ERRO_CP165GR");
                case ErrCom.ERR_GRAMPIO_RX_EOB:
                    return strTable.GetString("IDS_ERRO_CP166GR");
                case ErrCom.ERR_GRAMPIO_TX_EOB:
                    return strTable.GetString("IDS_ERRO_CP167GR");
                case ErrCom.ERR_POINT_FORMATO:
                    return strTable.GetString("IDS_ERR_CP180PO");
                case ErrCom.ERR_POINT_ERRO_HW:
                    return strTable.GetString("IDS_ERR_CP181PO");
                case ErrCom.ERR_POINT_CRC:
                    return strTable.GetString("IDS_ERR_CP182PO");
                case ErrCom.ERR_POINTER_OCUPADO:
                    return strTable.GetString("IDS_ERR_CP183PO");
                case ErrCom.ERR_POINTER_LIMITE:
                    return strTable.GetString("IDS_ERR_CP184PO");
                case ErrCom.ERR_ACIONA_TIMEOUT:
                    return strTable.GetString("IDS_ERR_CP185PO");
                case ErrCom.ERR_ACIONA_COLISAO:
                    return strTable.GetString("IDS_ERR_CP186PO");
                case ErrCom.ERR_ACIONA_NACK:
                    return strTable.GetString("IDS_ERR_CP187PO");
                case ErrCom.ERR_POINTER_SEM_ANTENAD:
                    return strTable.GetString("IDS_ERR_CP188PO");
                case ErrCom.ERR_POINTER_BUFFER_CHEIO:
                    return strTable.GetString("IDS_ERR_CP189PO");
                case ErrCom.ERR_PROFIBUS_MSG_OVERFLOW:
                    return strTable.GetString("IDS_ERRO_CP190GR");
                case ErrCom.ERR_PROFIBUS_MSG_UNDERFLOW:
                    return strTable.GetString("IDS_ERRO_CP191GR");
                case ErrCom.ERR_PROFIBUS_SEM_SERVICO_BUSCADA:
                    return strTable.GetString("IDS_ERRO_CP192GR");
                case ErrCom.ERR_PROFIBUS_BUFFER_CHEIO:
                    return strTable.GetString("IDS_ERRO_CP193GR");
                case ErrCom.ERR_ADVEN_JA_ATIVO:
                    return strTable.GetString("IDS_ERR_CP200ADV");
                case ErrCom.ERR_ADVEN_EVENTO_INEXISTENTE:
                    return strTable.GetString("IDS_ERR_CP201ADV");
                case ErrCom.ERR_ADVEN_NUM_MAX_ATINGIDO:
                    return strTable.GetString("IDS_ERR_CP202ADV");
                case ErrCom.ERR_ADVEN_OP_MOD_VERIF:
                    return strTable.GetString("IDS_ERR_CP203ADV");
                case ErrCom.ERR_ADVEN_OP_STATIC_VERIF:
                    return strTable.GetString("IDS_ERR_CP204ADV");
                case ErrCom.ERR_ADVEN_INEXISTENTE:
                    return strTable.GetString("IDS_ERR_CP205ADV");
                case ErrCom.ERR_ADVEN_HABILITADO:
                    return strTable.GetString("IDS_ERR_CP207ADV");
                case ErrCom.ERR_ADVEN_LIVRE:
                    return strTable.GetString("IDS_ERR_CP208ADV");
                case ErrCom.ERR_LISTA_VAZIA:
                    return strTable.GetString("IDS_ERR_CP209ADV");
                case ErrCom.ERR_ADVEN_MODIF_HABIL:
                    return strTable.GetString("IDS_ERR_CP210ADV");
                case ErrCom.ERR_ADVEN_COIL_EXISTENTE:
                    return strTable.GetString("IDS_ERR_CP211ADV");
                case ErrCom.ERR_ADVEN_NUM_COILS_INEX:
                    return strTable.GetString("IDS_ERR_CP212ADV");
                case ErrCom.ERR_ADVEN_BIT_NAO_DEF:
                    return strTable.GetString("IDS_ERR_CP213ADV");
                case ErrCom.ERR_ALNET2_TAM_INVALIDO:
                    return strTable.GetString("IDS_ERR_CP230AL2");
                case ErrCom.ERR_ALNET2_BUFFER_RX_OV:
                    return strTable.GetString("IDS_ERR_CP231AL2");
                case ErrCom.ERR_ALNET2_FRAME_INVALIDO:
                    return strTable.GetString("IDS_ERR_CP232AL2");
                case ErrCom.ERR_ALNET2_REDE_OCUPADA:
                    return strTable.GetString("IDS_ERR_CP233AL2");
                case ErrCom.ERR_ALNET2_TRSP_INTERINA:
                    return strTable.GetString("IDS_ERR_CP234AL2");
                case ErrCom.ERR_ALNET2_WP_SEQ_INVALIDO:
                    return strTable.GetString("IDS_ERR_CP235AL2");
                case ErrCom.ERR_ALNET2_HANDSHAKE_PERDIDO:
                    return strTable.GetString("IDS_ERR_CP236AL2");
                // Each pair of labels here shares one message, so the COM_ and GE_ forms of the
                // same condition read identically.
                case ErrCom.ERR_COM_TIMEOUT:
                case ErrCom.ERR_GE_DESCONHECIDO:
                    return strTable.GetString("IDS_ERR_CP1000GE");
                case ErrCom.ERR_COM_ABORTO_USUARIO:
                case ErrCom.ERR_GE_ABORTO_USUARIO:
                    return strTable.GetString("IDS_ERR_CP1001GE");
                case ErrCom.ERR_COM_NAK_EXC:
                case ErrCom.ERR_GE_NAK_EXCESSIVO:
                    return strTable.GetString("IDS_ERR_CP1002GE");
                case ErrCom.ERR_GE_FORMATO:
                    return strTable.GetString("IDS_ERR_CP1003GE");
                // From here on, the messages are literal strings rather than KStringTable keys, so
                // they are not translated through the resource table.
                case ErrCom.ERR_ERROPROTOCOLO:
                    return "Erro no protocolo";
                case ErrCom.ERR_SEMPIPE:
                    return "Não foi possível abrir PIPE com Orion";
                case ErrCom.ERR_INDETPIPE:
                    return "Erro indeterminado na criação da PIPE";
                case ErrCom.ERR_SOSIMULA:
                    return "Somente simulação";
                case ErrCom.ERR_SEMINST:
                case ErrCom.ERR_INVALHANDLE:
                    return "HANDLE inválido ou conexões com Orion esgotadas";
                case ErrCom.ERR_NOTLOADED:
                    return "Orion não está executando";
                case ErrCom.ERR_BUSY:
                    return "Último comando não foi completado";
                case ErrCom.ERR_BROKEPIPE:
                    return "Orion pediu desconexão";
                case ErrCom.ERR_PIPENOTOPEN:
                    return "Conexão com Orion não foi estabelecida";
                case ErrCom.ERR_CANALNOTOPEN:
                    return "O canal de comunicação com CP não foi aberto";
                case ErrCom.ERR_SEMCANAL:
                    return "Nenhum canal de comunicação com CP foi aberto";
                case ErrCom.ERR_FILACANAL:
                    return "Não conseguiu colocar na fila do canal";
                case ErrCom.ERR_INVSRVNAME:
                    return "Nome de servidor inválido";
                case ErrCom.ERR_CPNOTDEF:
                    return "CP não definido";
                case ErrCom.ERR_CPNOTUSED:
                    return "CP ainda não utilizado";
                case ErrCom.ERR_WAITWRITE:
                    return "Valor de timeout excessivo na configuração";
                case ErrCom.ERR_CTSRTS:
                    return "Serial desconectada ou sem sinais CTS/RTS";
                case ErrCom.ERR_NOTIMPL:
                    return "Comando não implementado";
                case ErrCom.ERR_USERABORT:
                    return "Comando abortado pelo usuário";
                case ErrCom.ERR_REENTRANCIA:
                    return "Reentrância em Sirius.DLL";
                case ErrCom.ERR_ETHERNET:
                    return "Erro na conexão Ethernet";
                case ErrCom.ERR_TRANSACTION:
                    return "Erro de transação no Orion.EXE";
                case ErrCom.ERR_WSASTARTUP:
                    return "Erro na inicialização do serviço TCP/IP";
            }
        }

        /// <summary>
        /// Reads the communication-state block into a 102-byte buffer and decodes it into
        /// statusAlnetII. A transport error is returned as-is; a decode failure becomes
        /// ERR_ERROPROTOCOLO.
        /// </summary>
        internal ErrCom LerStatusAlnetII(KEnderecoCP enderecoCP, KStatusRedeAlnetII statusAlnetII)
        {
            uint uSubrede;
            uint uCP;
            ErrCom enCom;
            byte[] montado;

            uSubrede = enderecoCP.GetSubrede();
            uCP = enderecoCP.GetNo();

            int nHOrion = retornarHOrion(enderecoCP);

            montado = new byte[NUM_BYTES_ESTADO_ALNETII];
            enCom = SiriusMonEstadoComunic(nHOrion, uSubrede, uCP, montado);
            if (enCom != ErrCom.COM_OK)
                return enCom;

            // A successful transfer that fails to decode is still reported as an error, so callers
            // never see COM_OK with a half-filled status object.
            if(statusAlnetII.Desmontar(montado) == false)
                return ErrCom.ERR_ERROPROTOCOLO;

            return enCom;
        }

        /// <summary>
        /// Reads equipment information into a buffer sized for the long status and decodes it into
        /// estado. Transport errors pass through, and decode failures become ERR_ERROPROTOCOLO.
        /// </summary>
        internal ErrCom LerStatusCP(KEnderecoCP enderecoCP, KStatusCP estado)
        {
            uint uSubrede;
            uint uCP;
            ErrCom enCom;
            byte[] montado;

            uSubrede = enderecoCP.GetSubrede();
            uCP = enderecoCP.GetNo();

            int nHOrion = retornarHOrion(enderecoCP);
            // The buffer is allocated at the long status size of 80 bytes; the DLL writes into it
            // as much as it returns.
            montado = new byte[N_BYTES_STATUS_LONGO];
            enCom = (ErrCom)SiriusMonInfoEqpto(nHOrion, uSubrede, uCP, montado);
            if (enCom != ErrCom.COM_OK)
                return enCom;
            if (montado.GetLength(0) != N_BYTES_STATUS_CURTO && montado.GetLength(0) != N_BYTES_STATUS_LONGO)
                return ErrCom.ERR_ERROPROTOCOLO;

            // Desmontar returning false turns an otherwise successful read into a protocol error.
            if (estado.Desmontar(montado) == false)
                return ErrCom.ERR_ERROPROTOCOLO;

            return enCom;
        }

        /// <summary>
        /// Shares its name with the imported function. The three-argument static call below
        /// resolves to the import by its parameter types, not back to this method.
        /// </summary>
        internal ErrCom ZerarEstatisticasAlnetII(KEnderecoCP enderecoCP)
        {
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            return KInterfaceSiriusDLL.ZerarEstatisticasAlnetII(nHOrion, uSubrede, uCP);
        }

        /// <summary>
        /// Parses a module name into type and number, then asks the CP for that module's
        /// information and decodes it into infoModulo. The first request carries the 0x40 flag; if
        /// it is refused with ERR_NACK, the request is repeated without the flag.
        /// </summary>
        internal ErrCom LerInformacoesModulo(KEnderecoCP enderecoCP, String strNomeModulo, KInfoModulo infoModulo)
        {
            int nNumMod = 0;
            KModulo.TipoModulo enTipoMod = KModulo.TipoModulo.Indefinido;
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();

            byte[] vValores;

            vValores = new byte[NUM_BYTES_INFO_MODULO];

            // A name that cannot be parsed is reported as ERR_ERROPROTOCOLO before anything is
            // sent to the CP.
            if (KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(strNomeModulo, ref enTipoMod, ref nNumMod) == false)
                return ErrCom.ERR_ERROPROTOCOLO;

            int nTipoMod = (int)enTipoMod;

            // For example, a module type whose value is 3 is sent as 3 | 0x40 = 0x43 on the first
            // attempt.
            nTipoMod |= FLAG_COMANDO_COM_CRC;

            ErrCom enErro = SiriusMonEstadoModulo(nHOrion, uSubrede, uCP, (uint)nTipoMod, (uint)nNumMod, vValores);

            // Only ERR_NACK triggers the retry; any other failure of the first request falls
            // through to the error check and is returned.
            if ( enErro == ErrCom.ERR_NACK)
            {
                // Clears only the flag bit, restoring the plain type value, for example 0x43 back
                // to 3.
                nTipoMod &= ~FLAG_COMANDO_COM_CRC;
                enErro = SiriusMonEstadoModulo(nHOrion, uSubrede, uCP, (uint)nTipoMod, (uint)nNumMod, vValores);
                // After the retry, bytes 15 to 39, the last 25 of the 40, are cleared so Desmontar
                // sees zeros there. If the retry itself fails, the error is returned before
                // decoding.
                for (int nByte = 15; nByte < vValores.Length; nByte++)
                {
                    vValores[nByte] = 0;
                }
            }

            if (enErro != ErrCom.COM_OK)
                return enErro;

            if (infoModulo.Desmontar(vValores) == false)
                return ErrCom.ERR_ERROPROTOCOLO;

            return enErro;
        }

        /// <summary>
        /// Builds the full module directory by asking the CP for the list of each module type in
        /// turn, then reading each listed module's information. The first hard error aborts the
        /// listing; modules already added stay in diretorio.
        /// </summary>
        internal ErrCom LerDirModulo(KEnderecoCP enderecoCP, KDiretorioModulos diretorio)
        {
            ErrCom errCom = ErrCom.COM_OK;
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            byte[] vValores;

            // Walks every value of the module-type enum, including Indefinido, so each value costs
            // one directory request.
            foreach (KModulo.TipoModulo enTipo in Enum.GetValues(typeof(KModulo.TipoModulo)))
            {
                // A fresh 256-byte buffer per type keeps the previous type's count and numbers
                // from leaking into this one.
                vValores = new byte[256];
                errCom = SiriusDirModulo(nHOrion, uSubrede, uCP, (uint)enTipo, vValores);
                // ERR_MOD_INV and ERR_NACK are tolerated so a type the CP rejects does not end the
                // listing. Any other error aborts at once.
                switch (errCom)
                {
                    case ErrCom.COM_OK: break;
                    case ErrCom.ERR_MOD_INV: break;
                    case ErrCom.ERR_NACK: break;
                    default: return errCom;
                }

                // Byte 0 holds the number of modules. Since the buffer is new and zero-filled, it
                // reads 0 unless the DLL wrote a count.
                byte byNumModulos = vValores[0];
                String strDiretorio= "";
                // Types not listed here keep the empty prefix, giving names such as ".5" that are
                // then passed to LerInformacoesModulo.
                switch (enTipo)
                {
                    case KModulo.TipoModulo.Configuracao: strDiretorio = "C"; break;
                    case KModulo.TipoModulo.ConfigurcaoEstendido: strDiretorio = "C"; break;
                    case KModulo.TipoModulo.Execucao: strDiretorio = "E"; break;
                    case KModulo.TipoModulo.Funcao: strDiretorio = "F"; break;
                    case KModulo.TipoModulo.Procedimento: strDiretorio = "P"; break;
                }

                // Module numbers sit in bytes 1 to count. For example, a buffer starting 2, 3, 7
                // for Execucao yields the names "E.3" and "E.7".
                for (int nNumMod = 1; nNumMod <= byNumModulos; nNumMod++)
                {
                    KInfoModulo infoModulo = new KInfoModulo();
                    String strNomeModulo = strDiretorio + "." + vValores[nNumMod].ToString();
                    // Each listed module costs another round trip to the CP, and any failure ends
                    // the whole directory read.
                    errCom = this.LerInformacoesModulo(enderecoCP, strNomeModulo, infoModulo);
                    if (errCom == ErrCom.COM_OK)
                    {
                        diretorio.AddModuloLista(infoModulo);
                    }
                    else
                    {
                        return errCom;
                    }
                }
                // Reset so that a tolerated code from this type is not left as the method's
                // result.
                errCom = ErrCom.COM_OK;
            }
            return errCom;
        }

        /// <summary>
        /// Parses the module name and sends command 0x2D, which is 45 decimal, for that module type
        /// and number. The parse result is not checked, so an unparsable name is sent as Indefinido
        /// with number 0.
        /// </summary>
        internal ErrCom Ram2Flash(KEnderecoCP enderecoCP, String strNomeModulo)
        {
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint nCmd = 0x2D;    //cmdD
            int nNumMod = 0;
            KModulo.TipoModulo nTipoMod = KModulo.TipoModulo.Indefinido;

            KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(strNomeModulo, ref nTipoMod, ref nNumMod);
            return SiriusGerenciaModulo(nHOrion, uSubrede, uCP, nCmd, (uint)nTipoMod, (uint)nNumMod);
        }

        /// <summary>
        /// Same as Ram2Flash but with command 0x22, which is 34 decimal; an unparsable name
        /// likewise goes out as Indefinido with number 0.
        /// </summary>
        internal ErrCom Flash2Ram(KEnderecoCP enderecoCP, String strNomeModulo)
        {
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint nCmd = 0x22;   //cmd22
            int nNumMod = 0;
            KModulo.TipoModulo nTipoMod = KModulo.TipoModulo.Indefinido;

            KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(strNomeModulo, ref nTipoMod, ref nNumMod);
            return SiriusGerenciaModulo(nHOrion, uSubrede, uCP, nCmd, (uint)nTipoMod, (uint)nNumMod);
        }

        /// <summary>
        /// Sends the same command as Ram2Flash with module type 0xFF and number 0 instead of a
        /// parsed name.
        /// </summary>
        internal ErrCom Ram2FlashTodos(KEnderecoCP enderecoCP)
        {
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint nCmd = 0x2D;    //cmdD
            int nNumMod = 0;
            uint nTipoMod = 0xFF;

            return SiriusGerenciaModulo(nHOrion, uSubrede, uCP, nCmd, nTipoMod, (uint)nNumMod);
        }

        /// <summary>
        /// Sends the same command as Flash2Ram with module type 0xFF and number 0 instead of a
        /// parsed name.
        /// </summary>
        internal ErrCom Flash2RamTodos(KEnderecoCP enderecoCP)
        {
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint nCmd = 0x22;   //cmd22
            int nNumMod = 0;
            uint nTipoMod = 0xFF;

            return SiriusGerenciaModulo(nHOrion, uSubrede, uCP, nCmd, nTipoMod, (uint)nNumMod);
        }

        /// <summary>
        /// Sends general command 36, which is 0x24, with no module arguments.
        /// </summary>
        internal ErrCom CompactarRAM(KEnderecoCP enderecoCP)
        {
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uCmd = 36;	//! Compacta RAM
            return KInterfaceSiriusDLL.SiriusEnviaCmdGeral(nHOrion, uSubrede, uCP, uCmd);
        }

        /// <summary>
        /// Sends general command 46, which is 0x2E, with no module arguments.
        /// </summary>
        internal ErrCom ApagarFlash(KEnderecoCP enderecoCP)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uCmd = 46;	//! cmd 2E = apaga flash
            return SiriusEnviaCmdGeral(hOrion, uSubrede, uCP, uCmd);
        }

        /// <summary>
        /// Parses the module name and sends command 0x21 for that type and number. As in Ram2Flash,
        /// the parse result is not checked before sending.
        /// </summary>
        internal ErrCom ApagarModulo(KEnderecoCP enderecoCP, String strNomeModulo)
        {
            int nHOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uCmd = 0x21;   //cmd21
            int nNumMod = 0;
            KModulo.TipoModulo nTipoMod = KModulo.TipoModulo.Indefinido;

            KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(strNomeModulo, ref nTipoMod, ref nNumMod);
            return SiriusGerenciaModulo(nHOrion, uSubrede, uCP, uCmd, (uint)nTipoMod, (uint)nNumMod);
        }

        /// <summary>
        /// Refuses with ERR_ERROPROTOCOLO when the first operand is not drabevexMemoriaInterna,
        /// before any handle lookup. Otherwise it reads the range with low priority, using
        /// GetEndereco as the table number and GetPosicaoTabela as the start.
        /// </summary>
        internal ErrCom MonitorarTabMemoria(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] pvValores)
        {
            if (fop.GetDrabevexInicial().GetTipo() != KDrabevex.TipoDrabevex.AL_MEM)
                return ErrCom.ERR_ERROPROTOCOLO;

            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uEndOp = fop.GetDrabevexInicial().GetPosicaoTabela();
            uint uQtdOp = (uint)fop.GetTamanho();
            Boolean bAltaPrioridade = false;
            return SiriusMonTab(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, pvValores, bAltaPrioridade);
        }

        /// <summary>
        /// Same as MonitorarTabMemoria but requires drabevexMemoriaDecimal and calls the decimal
        /// table reader.
        /// </summary>
        internal ErrCom MonitorarTabDecimal(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] pvValores)
        {
            if (fop.GetDrabevexInicial().GetTipo() != KDrabevex.TipoDrabevex.AL_BCD)
                return ErrCom.ERR_ERROPROTOCOLO;

            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uEndOp = fop.GetDrabevexInicial().GetPosicaoTabela();
            uint uQtdOp = (uint)fop.GetTamanho();
            Boolean bAltaPrioridade = false;
            return SiriusMonTabDec(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, pvValores, bAltaPrioridade);
        }

        /// <summary>
        /// Same as MonitorarTabMemoria but requires drabevexMemoriaInteira and calls the integer
        /// table reader.
        /// </summary>
        internal ErrCom MonitorarTabInteiro(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] pvValores)
        {
            if (fop.GetDrabevexInicial().GetTipo() != KDrabevex.TipoDrabevex.AL_INT)
                return ErrCom.ERR_ERROPROTOCOLO;

            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uEndOp = fop.GetDrabevexInicial().GetPosicaoTabela();
            uint uQtdOp = (uint)fop.GetTamanho();
            Boolean bAltaPrioridade = false;
            return SiriusMonTabInt(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, pvValores, bAltaPrioridade);
        }

        /// <summary>
        /// Same as MonitorarTabMemoria but requires drabevexMemoriaReal and calls the real table
        /// reader.
        /// </summary>
        internal ErrCom MonitorarTabReal(KEnderecoCP enderecoCP, KFaixaDrabevex fop, byte[] pvValores)
        {
            if (fop.GetDrabevexInicial().GetTipo() != KDrabevex.TipoDrabevex.AL_REAL)
                return ErrCom.ERR_ERROPROTOCOLO;

            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            uint uTipoOp = (uint)fop.GetDrabevexInicial().GetEndereco();
            uint uEndOp = fop.GetDrabevexInicial().GetPosicaoTabela();
            uint uQtdOp = (uint)fop.GetTamanho();
            Boolean bAltaPrioridade = false;
            return SiriusMonTabReal(hOrion, uSubrede, uCP, uTipoOp, uEndOp, uQtdOp, pvValores, bAltaPrioridade);
        }

        /// <summary>
        /// Reads a module's bytes from the CP into pvValores, which must be large enough for the
        /// whole module. The name is parsed without checking the result, so an unparsable name is
        /// requested as Indefinido with number 0.
        /// </summary>
        internal ErrCom LerModuloCP(KEnderecoCP enderecoCP, String strModulo, byte[] pvValores)
        {
            int hOrion = retornarHOrion(enderecoCP);
            uint uSubrede = enderecoCP.GetSubrede();
            uint uCP = enderecoCP.GetNo();
            KModulo.TipoModulo nTipoMod = KModulo.TipoModulo.Indefinido;
            int nNumMod = 0;

            KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(strModulo, ref nTipoMod, ref nNumMod);
            uint uNum = (uint)nNumMod;
            uint uTipoModulo = (uint)nTipoMod;
            // Receives the module size from the DLL; it is not passed back to the caller, who gets
            // only the bytes and the ErrCom.
            uint[] puTamModulo = new uint[1];

            return (ErrCom)SiriusRxModulo(hOrion, uSubrede, uCP, uTipoModulo, uNum, puTamModulo, pvValores);
        }

        /// <summary>
        /// Serializes the module, then sends it under the type and number parsed from its own name.
        /// The size sent is read from the serialized header, not taken from the buffer length.
        /// </summary>
        internal ErrCom EnviaModuloCP(KEnderecoCP enderecoCP, KModulo modulo)
        {
            byte[] modMontado;
            int hOrion;
            uint uSubrede;
            uint uCP;
            KModulo.TipoModulo nTipoMod = KModulo.TipoModulo.Indefinido;
            int nNumMod = 0;
            uint uNum;
            uint uTipoModulo;
            uint uTamModulo;

            // Allocated at the maximum module size. Montar takes the buffer by ref and may replace
            // it, and a false result stops the send with ERR_ERROPROTOCOLO before any handle is
            // resolved.
            modMontado = new byte[KModulo.TAMANHO_MAXIMO];
            if (modulo.Montar(ref modMontado) == false)
                return ErrCom.ERR_ERROPROTOCOLO;

            hOrion = retornarHOrion(enderecoCP);
            uSubrede = enderecoCP.GetSubrede();
            uCP = enderecoCP.GetNo();

            KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(modulo.GetNome(), ref nTipoMod, ref nNumMod);
            uTipoModulo = (uint)nTipoMod;
            uNum = (uint)nNumMod;
            // The size comes from the serialized bytes through GetTamanhoModulo, so only that many
            // bytes of the maximum-size buffer are meant to be transmitted.
            uTamModulo = (uint)KCabecalhoModulo.GetTamanhoModulo(modMontado);

            return (ErrCom)SiriusTxModulo(hOrion, uSubrede, uCP, uTipoModulo, uNum, uTamModulo, modMontado);
        }
    }
}
