/*
 * Models a controller's local bus for one CPU family: it declares the CPU as the first module,
 * hands out input, output and bit addresses to each module relation, and holds the
 * system-diagnostic, clock and master-exchange operand ranges. AutoDeclaracao (also reached
 * through setTipoCpuEspecializado) clears the module list, adds the CPU, applies a default
 * HardFlex and then calls AlocarDrabevexs. DesmontaRegistro rebuilds the same state from a byte
 * buffer: a fixed header of ranges and flags, then relation records that say which modules to
 * create. The slave flag and the clock flag are shared state. They decide how many modules are
 * allowed, which ranges appear in cross-references and which ranges take part in operand
 * substitution. Verification walks every module relation and reports screen parameters whose
 * configured bytes do not produce a value.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using PelvaBex.Verificador;
using PelvaBex.Registro.ModuloC;
using PelvaBex.ReferenciaCruzada;

using Skin;
using Drabevex;


namespace PelvaBex.Barramento
{
    public class KRegBarramentoGrano : KRegistroBarramento
    {

        #region Constantes
        /// <summary>
        /// Size options for the master read and write exchange ranges; the constructor uses only
        /// the 16 variants, and other sizes can be set later through
        /// SetTamanhoFaixasLeituraEscritaMestre or from stored data.
        /// </summary>
        private const byte TAM_FAIXA_OPER_LEITURA_AREA_TROCA_16 = 16;
        private const byte TAM_FAIXA_OPER_LEITURA_AREA_TROCA_32 = 32;
        private const byte TAM_FAIXA_OPER_LEITURA_AREA_TROCA_64 = 64;
        private const byte TAM_FAIXA_OPER_LEITURA_AREA_TROCA_128 = 128;
        private const byte TAM_FAIXA_OPER_ESCRITA_AREA_TROCA_16 = 16;
        private const byte TAM_FAIXA_OPER_ESCRITA_AREA_TROCA_32 = 32;
        private const byte TAM_FAIXA_OPER_ESCRITA_AREA_TROCA_64 = 64;
        private const byte TAM_FAIXA_OPER_ESCRITA_AREA_TROCA_128 = 128;

        /// <summary>
        /// HardFlex id that AutoDeclaracao applies to a newly declared CPU whose module reports a
        /// HardFlex; if that switch fails, the whole declaration returns false.
        /// </summary>
        private static readonly byte ID_HARDFLEX_PADRAO_GR900 = 1;
        /// <summary>
        /// Number of reserved header bytes that DesmontaRegistro skips one by one before the
        /// relation records begin.
        /// </summary>
        private static readonly byte NUM_BYTES_RESERVA = 7;
        /// <summary>
        /// Sizes of the clock read, adjust and control ranges; only the starting operand of these
        /// ranges is loaded from stored data, so these sizes set in the constructor stay in force.
        /// </summary>
        private static readonly byte TAM_FAIXA_OPER_AJUSTE_RELOGIO = 7;
        private static readonly byte TAM_FAIXA_OPER_LEITURA_RELOGIO = 7;
        private static readonly byte TAM_FAIXA_OPER_CONTROLE_RELOGIO = 1;
        /// <summary>
        /// Size of the system-diagnostic range set in the constructor; DesmontaRegistro replaces it
        /// with the size byte that opens the stored header.
        /// </summary>
        private static readonly byte TAM_FAIXA_OPER_DIAG_SISTEMA = 38;
        #endregion

        #region Atributos
        /// <summary>
        /// When true, GetQtdMaximaModulos allows one module, and the two exchange ranges are added
        /// to cross-references and included in operand substitution.
        /// </summary>
        private bool m_isEscravoBarramento;
        private bool m_isRelogioHabilitado;
        /// <summary>
        /// Loaded from bit 0 of the stored flags byte and forced to true on load when the CPU is
        /// KTipoCpu.CpuId.GR330; elsewhere in this class it is only stored and returned.
        /// </summary>
        private bool m_isModBusSlaveHabilitado;
        /// <summary>
        /// Number of the first output octet; AlocarDrabevexs formats it as "%S{n}" to start
        /// numbering output octets, so the default of 2 gives "%S2".
        /// </summary>
        private ushort m_wPrimeiroOctetoSaida;
        /// <summary>
        /// The diagnostic and exchange ranges are the KFaixaDrabevexPorByte kind, and their sizes
        /// are loaded per byte in DesmontaRegistro; the clock ranges are plain KFaixaDrabevex.
        /// </summary>
        private KFaixaDrabevexPorByte m_fopbOperDiagCpu = new KFaixaDrabevexPorByte();
        private KFaixaDrabevex m_fopLeituraRelog = new KFaixaDrabevex();
        private KFaixaDrabevex m_fopAjusteRelog = new KFaixaDrabevex();
        private KFaixaDrabevex m_fopControleRelog = new KFaixaDrabevex();
        private KFaixaDrabevexPorByte m_fopbLeituraAreaTroca = new KFaixaDrabevexPorByte();
        private KFaixaDrabevexPorByte m_fopbEscritaAreaTroca = new KFaixaDrabevexPorByte();
        #endregion

        #region Construtor
        //////////////////////////////////////////////////////////////////////////
        // Construtor da classe
        //////////////////////////////////////////////////////////////////////////
        public KRegBarramentoGrano()
        {
            // Default starting operands and sizes; DesmontaRegistro overwrites every starting
            // operand here, but only the diagnostic and exchange sizes.
            m_fopLeituraRelog.SetDrabevexInicial("%m0");
            m_fopLeituraRelog.SetTamanho(TAM_FAIXA_OPER_LEITURA_RELOGIO);

            m_fopAjusteRelog.SetDrabevexInicial("%m7");
            m_fopAjusteRelog.SetTamanho(TAM_FAIXA_OPER_AJUSTE_RELOGIO);

            m_fopControleRelog.SetDrabevexInicial("%A0");
            m_fopControleRelog.SetTamanho(TAM_FAIXA_OPER_CONTROLE_RELOGIO);

            m_fopbOperDiagCpu.SetDrabevexInicial("%m14");
            m_fopbOperDiagCpu.SetTamanho(TAM_FAIXA_OPER_DIAG_SISTEMA);

            // The exchange ranges get defaults even though they only matter when the bus is a
            // slave, so they already hold valid values if the slave flag is switched on later.
            m_fopbLeituraAreaTroca.SetDrabevexInicial("%M120");
            m_fopbLeituraAreaTroca.SetTamanho(TAM_FAIXA_OPER_LEITURA_AREA_TROCA_16);

            m_fopbEscritaAreaTroca.SetDrabevexInicial("%M130");
            m_fopbEscritaAreaTroca.SetTamanho(TAM_FAIXA_OPER_ESCRITA_AREA_TROCA_16);

            // Default sempre e Barramento Mestre, no caso de Escravo o usuario altera isto
            m_isEscravoBarramento = false;
            // The clock is enabled by default, so its three ranges appear in cross-references and
            // substitution until SetRelogioHabilitado(false) or loaded flags turn them off.
            m_isRelogioHabilitado = true;

            // Somente habilitado no GR330 e mostrado apenas em escravo de barramento
            m_isModBusSlaveHabilitado = false;

            // O Barramento GR900 nao armazena o inicio do PrimeiroOctetoSaida
            // em seu cadastro com outros nomes, mas este é o primeiro octeto
            // logo aps o Grupo Fixo
            m_wPrimeiroOctetoSaida = 2;
        }
        #endregion

        #region Implementacao de metodos virtuais
        //////////////////////////////////////////////////////////////////////////
        // Implementa Metodo que indica se barramento vazio e' valido
        //////////////////////////////////////////////////////////////////////////
        public override bool PodeBarramentoVazio()
        {
            // A bus here always needs at least the CPU module, which AutoDeclaracao and
            // DesmontaRegistro put in the list.
            return false;
        }

        //////////////////////////////////////////////////////////////////////////
        // Implementa Metodo que informa maximo de modulos
        //////////////////////////////////////////////////////////////////////////
        public override int GetQtdMaximaModulos()
        {
            // A slave bus is limited to one module whatever the CPU; this check comes before the
            // CPU test, so a GR351 slave still gets 1.
            if (m_isEscravoBarramento)
            {
                return 1;
            }
            KTipoCpu.CpuId iCpu = GetTipoCpu();
            // Only these two CPU ids allow a second module; every other master bus allows just the
            // CPU. AlocarDrabevexs uses this count as its loop bound, so modules past it are not
            // given addresses.
            if ((iCpu == KTipoCpu.CpuId.GR351) ||
                (iCpu == KTipoCpu.CpuId.GR371))
            {
                return 2;
            }
            return 1;
        }

        //////////////////////////////////////////////////////////////////////////
        // Implementa Metodo que informa o ID deste registro
        //////////////////////////////////////////////////////////////////////////
        public override KRegistro.IDRegistrosModC GetIDRegistro()
        {
            return KRegistro.IDRegistrosModC.idRegBarramentoGrano;
        }
        #endregion

        #region Declaracao
        //////////////////////////////////////////////////////////////////////////
        // Metodo auxiliar na funcao de AutoDeclaracao.
        // Verifica qual CPU foi escolhida e preenche os modulos do barramento
        // de acordo com as opcoes default da CPU.
        // Retorna false se a CPU em questao nao possui classe de barramento GRANO
        //////////////////////////////////////////////////////////////////////////
        public override bool AutoDeclaracao(KTipoCpu.CpuId IdCpu)
        {
            // The CPU id is narrowed to a byte before it is widened to ushort, so only its low 8
            // bits reach the KModuloHWGrano constructor.
            ushort wIdCPU = (byte) IdCpu;

            // Declara CPU adicionando ao registro de barramento
            // como primeiro modulo
            KModuloHWGrano modCpu = new KModuloHWGrano(wIdCPU);

            // Ajustando o Hardflex da CPU, caso ela possua
            if (modCpu.PossuiHardFlex())
            {
                // The HardFlex is switched before the module is added, so the relations that
                // AlocarDrabevexs numbers already reflect the default HardFlex.
                if (!modCpu.TrocarHardFlex(ID_HARDFLEX_PADRAO_GR900))
                    return false;
            }

            // Adiciona CPU ao barramento Grano
            m_lstModulosHw.Clear();
            // Because the list was cleared just before, the CPU becomes the only and first module;
            // the method then returns the result of AlocarDrabevexs(false), so both bit and octet
            // relations get addresses.
            if (!AdicionaModulo(modCpu))
            {
                return false;
            }

            // Aloca drabevex nas relacoes presentes no registro barramento
            // Fara alocacao em areas de Bit e Word, pois ainda nao sabemos
            // se ele esta no mestre (Vetorado) ou Escravo GR120 (Areas de Troca)
            return AlocarDrabevexs(false);
        }
        #endregion

        #region Referencia Cruzada
        //////////////////////////////////////////////////////////////////////
        // Metodos virtuais da classe base
        //////////////////////////////////////////////////////////////////////
        protected override void ReferenciaCruzadaEspecializada(KXRefLista xrefLista)
        {
            // A single KXRefUnitModC is built here, marked as an error occurrence with write
            // access, and added once for the diagnostic range before the optional clock and
            // exchange entries.
            KXRefUnitModC xrefUnit = new KXRefUnitModC();
            xrefUnit.TipoOcorrencia = KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
            xrefUnit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcParametros);
            xrefUnit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
            xrefUnit.SetObservacao(KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_SISTEMA"));
            xrefUnit.SetFaixaDrabevex(m_fopbOperDiagCpu);
            xrefLista.Add(xrefUnit);

            // The clock ranges are listed under the parameters screen only while the clock is
            // enabled, matching what SubstituirDrabevexEspecializado rewrites.
            if (m_isRelogioHabilitado)
            {
                xrefUnit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcParametros);
                xrefUnit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                xrefUnit.SetObservacao(KStringTable.GetInstance().GetString("IDS_FAIXA_LEITURA_RELOGIO"));
                xrefUnit.SetFaixaDrabevex(m_fopLeituraRelog);
                xrefLista.Add(xrefUnit);

                xrefUnit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcParametros);
                xrefUnit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                xrefUnit.SetObservacao(KStringTable.GetInstance().GetString("IDS_FAIXA_AJUSTE_RELOGIO"));
                xrefUnit.SetFaixaDrabevex(m_fopAjusteRelog);
                xrefLista.Add(xrefUnit);

                xrefUnit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcParametros);
                xrefUnit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                xrefUnit.SetObservacao(KStringTable.GetInstance().GetString("IDS_FAIXA_CONTROLE_RELOGIO"));
                xrefUnit.SetFaixaDrabevex(m_fopControleRelog);
                xrefLista.Add(xrefUnit);
            }

            // The exchange ranges are listed, under the bus screen rather than the parameters
            // screen, only when this bus is a slave.
            if (m_isEscravoBarramento)
            {
                xrefUnit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcBarramento);
                xrefUnit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                xrefUnit.SetObservacao(KStringTable.GetInstance().GetString("IDS_LEITURA_TROCA_MESTRE"));
                xrefUnit.SetFaixaDrabevex(m_fopbLeituraAreaTroca);
                xrefLista.Add(xrefUnit);

                xrefUnit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcBarramento);
                xrefUnit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                xrefUnit.SetObservacao(KStringTable.GetInstance().GetString("IDS_ESCRITA_TROCA_MESTRE"));
                xrefUnit.SetFaixaDrabevex(m_fopbEscritaAreaTroca);
                xrefLista.Add(xrefUnit);
            }
        }

        protected override void setTipoCpuEspecializado(KTipoCpu.CpuId ciIdCpu)
        {
            // Changing the CPU type redeclares the bus from scratch: existing modules are dropped
            // and addresses are reallocated; the boolean result of AutoDeclaracao is not passed
            // on.
            AutoDeclaracao(ciIdCpu);
        }

        protected override void SubstituirDrabevexEspecializado(KOpcoesSubstituicao opcoes)
        {
            // The diagnostic range is always substituted, while the clock and exchange ranges
            // follow the same enable rules as the cross-reference list, so disabled ranges keep
            // their operands.
            m_fopbOperDiagCpu.Substituir(opcoes);
            if (m_isRelogioHabilitado)
            {
                m_fopLeituraRelog.Substituir(opcoes);
                m_fopAjusteRelog.Substituir(opcoes);
                m_fopControleRelog.Substituir(opcoes);
            }
            if (m_isEscravoBarramento)
            {
                m_fopbLeituraAreaTroca.Substituir(opcoes);
                m_fopbEscritaAreaTroca.Substituir(opcoes);
            }
        }
        #endregion

        #region Verificacao
        //////////////////////////////////////////////////////////////////////
        // Verificar Registro
        // Primeiro Elemento da lista sera sempre a CPU no barramento Grano
        //////////////////////////////////////////////////////////////////////
        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
            // Checks every relation of every module in list order; the first element of the list
            // is expected to be the CPU.
            for (int iPos = 0; iPos < m_lstModulosHw.Count; iPos++)
            {
                KModuloHWGrano mod = m_lstModulosHw[iPos] as KModuloHWGrano;
                // An element that is not a KModuloHWGrano ends the whole check, so modules after
                // it are not verified.
                if (mod == null)
                {
                    return;
                }

                for (int i = 0; i < mod.GetQtdRelacoes(); i++)
                {
                    // Each relation is cast directly to KRelacaoBarrGrano and verified against its
                    // own screen definition.
                    verificarRelacao(ocorrLista, (KRelacaoBarrGrano)mod.GetRelacaoBarramento(i));
                }
            }
        }
        #endregion

        #region Auxiliares da verificacao
        //////////////////////////////////////////////////////////////////////
        // Executa consistencia da Tela e Parametros da Relacao
        //////////////////////////////////////////////////////////////////////
        private void verificarRelacao(KListaDeOcorrVerificacao ocorrLista, KRelacaoBarrGrano relacao)
        {
            // Relations without a screen have no parameters to check and add nothing to the list.
            CSkinTela tela = relacao.GetTela();
            if (tela == null)
            {
                return;
            }

            KOcorrVerificacaoUnitModC ocorrUnit = new KOcorrVerificacaoUnitModC();
            ocorrUnit.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            ocorrUnit.SetTela(KTelasModCMToolXE.TelasModuloC.tmcBarramento);

            string strValor = "";

            // Each screen line tries to turn the relation's configuration bytes into a text value;
            // a line that cannot do so is reported as one error.
            for (int iLinha = 0; iLinha < tela.GetQtdLinhas(); iLinha++)
            {
                if (!tela.GetLinha(iLinha).GetStringValorConfigurado(relacao.GetBytesConfiguracao(), 
                    out strValor))
                {
                    string strMsg = KStringTable.GetInstance().GetString(
                        "IDS_ERRO_PARAMETRO_BARRAMENTO_RELACAO_MODULO");
                    // The message template receives, in order, the module name, its bus position,
                    // the relation number and the failing line's caption as arguments 0 to 3.
                    strMsg = string.Format(strMsg, relacao.GetNomeModulo(), 
                        relacao.GetPosicaoBarramento(), relacao.GetNumeroRelacao(),
                        tela.GetLinha(iLinha).GetCaption());
                    ocorrUnit.SetDescricao(strMsg);
                    ocorrLista.Add(ocorrUnit);
                }
            }
        }
        #endregion

        #region Montagem
        //////////////////////////////////////////////////////////////////////
        // Desmonta o Barramento Grano
        //////////////////////////////////////////////////////////////////////
        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {
            // Esta acao excluira todas entradas da lista e deve ser realizada antes de tudo
            m_lstModulosHw.Clear();

            // The list was cleared first because the relation loop below appends modules with
            // AdicionaModulo. The header is read in this order: diagnostic size byte, 3-byte
            // diagnostic start operand, 2-byte first output octet, three 3-byte clock operands,
            // relation count, slave flag, read exchange size and 3-byte start, write exchange size
            // and 3-byte start, then flag and reserved bytes.
            KDrabevex oper = new KDrabevex();

            // Ler faixa de drabevex deste barramento
            if (!m_fopbOperDiagCpu.SetTamanho(pby[iPos++]))
            {
                return RESULT_DESM_ERRO;
            }

            // Desmonta3b decodes a 3-byte operand into oper and returns the position after it, or
            // RESULT_DESM_ERRO; each check here stops loading at the first bad field.
            iPos = oper.Desmonta3b(ref pby, iPos);
            if (iPos == RESULT_DESM_ERRO)
            {
                return RESULT_DESM_ERRO;
            }
            if (!m_fopbOperDiagCpu.SetDrabevexInicial(oper))
            {
                return RESULT_DESM_ERRO;
            }

            // Inicial de Octetos de Saida
            SetPrimeiroDrabevexSaidaDigital((ushort)((pby[iPos] << 8) + pby[iPos + 1]));
            // The call above read the first output octet as two bytes, high byte first: the bytes
            // 0x00 0x02 give 2, the constructor's default. This step moves past those two bytes.
            iPos = iPos + 2;

            // The next three operands are, in this fixed order, the starts of the clock read,
            // clock adjust and clock control ranges; their sizes keep the constructor values.
            iPos = oper.Desmonta3b(ref pby, iPos);
            if (iPos == RESULT_DESM_ERRO)
            {
                return RESULT_DESM_ERRO;
            }
            // Faixa Leitura Relogio
            if (!m_fopLeituraRelog.SetDrabevexInicial(oper))
            {
                return RESULT_DESM_ERRO;
            }

            iPos = oper.Desmonta3b(ref pby, iPos);
            if (iPos == RESULT_DESM_ERRO)
            {
                return RESULT_DESM_ERRO;
            }
            // Faixa Ajuste Relogio
            if (!m_fopAjusteRelog.SetDrabevexInicial(oper))
            {
                return RESULT_DESM_ERRO;
            }

            iPos = oper.Desmonta3b(ref pby, iPos);
            if (iPos == RESULT_DESM_ERRO)
            {
                return RESULT_DESM_ERRO;
            }
            // Faixa Controle Relogio
            if (!m_fopControleRelog.SetDrabevexInicial(oper))
            {
                return RESULT_DESM_ERRO;
            }

            // Quantidade de modulos que estao no registro de barramento
            int iTmp = (int)pby[iPos++];

            // Escravo Barramento?
            m_isEscravoBarramento = Convert.ToBoolean(pby[iPos++] & 0x01);

            // Numero de Bytes de Configuracao
            m_fopbLeituraAreaTroca.SetTamanho((int)pby[iPos++]);

            // Faixa Leitura Area Troca
            iPos = oper.Desmonta3b(ref pby, iPos);
            // Before this operand, three single bytes were consumed: the number of relation
            // records (iTmp), the slave flag taken from bit 0, and the read-exchange size; the
            // SetTamanho results for the exchange ranges are not checked.
            if (iPos == RESULT_DESM_ERRO)
            {
                return RESULT_DESM_ERRO;
            }
            if (!m_fopbLeituraAreaTroca.SetDrabevexInicial(oper))
            {
                return RESULT_DESM_ERRO;
            }

            // Numero de Bytes de Configuracao
            m_fopbEscritaAreaTroca.SetTamanho((int)pby[iPos++]);

            // Faixa Escrita Area Troca
            iPos = oper.Desmonta3b(ref pby, iPos);
            // The write-exchange range follows the same pattern: one size byte, then its 3-byte
            // starting operand.
            if (iPos == RESULT_DESM_ERRO)
            {
                return RESULT_DESM_ERRO;
            }
            if (!m_fopbEscritaAreaTroca.SetDrabevexInicial(oper))
            {
                return RESULT_DESM_ERRO;
            }

            // Skips one byte between the write-exchange operand and the flags byte.
            iPos++;

            // ModBus Slave Habilitado
            m_isModBusSlaveHabilitado = Convert.ToBoolean(pby[iPos] & 0x01);
            // Relogio Habilitado
            m_isRelogioHabilitado = Convert.ToBoolean(pby[iPos] & 0x02);

            // Bit 0 of the flags byte is the ModBus slave flag and bit 1 is the clock flag; for
            // example 0x03 enables both. The increment of 2 moves past the flags byte and the byte
            // after it.
            iPos+=2;

            // Somente habilitado no GR330 e mostrado sempre verdadeiro
            if(KTipoCpu.CpuId.GR330==GetTipoCpu())
            {
                // For a GR330 CPU the stored ModBus bit is overridden, so the flag always loads as
                // true.
                m_isModBusSlaveHabilitado = true;
            }

            // One more byte is skipped here, then the loop below skips the NUM_BYTES_RESERVA
            // reserved bytes; after the flags byte, 9 bytes in all are passed over before the
            // first relation record.
            iPos++;
            
            // Pular elementos de reserva
            int iBytesReserva;
            for (iBytesReserva = 0; iBytesReserva < NUM_BYTES_RESERVA; iBytesReserva++)
            {
                iPos++;
            }

            // This instance is replaced by each module's own relation inside the loop.
            KRelacaoBarrGrano relacao = new KRelacaoBarrGrano();

            // Desmontar todos modulos presentes
            KModuloHWGrano modulo;
            // iTravaLoop counts modules read; it stops a loop that is making no progress, such as
            // a module that reports zero relations and so never advances posRel.
            int iTravaLoop = 0;
            int posRel = 0;
            // posRel counts relation records, not modules, so the loop ends once iTmp records have
            // been consumed; a module with several relations uses several records.
            while (posRel < iTmp)
            {
                // The module type is taken by peeking at the module-id field inside the next
                // relation record, without moving iPos, so the record is still read in full by
                // Desmontar below.
                modulo = new KModuloHWGrano(pby[iPos + KRelacaoBarrGrano.POSICAO_ID_MODULO]);

                // First the relations that the module has before any HardFlex change are read,
                // each overwriting the relation at the same index with the stored one.
                int qtdRelacFab = modulo.GetQtdRelacoes();                // quantidade de relacoes conforme cadastrada no modulo
                for (int i = 0; i < qtdRelacFab; i++)
                {
                    relacao = (KRelacaoBarrGrano)modulo.GetRelacaoBarramento(i);
                    iPos = relacao.Desmontar(ref pby, iPos);
                    modulo.SetRelacaoBarramento(relacao, i);              //seta a relacao carregada do arquivo
                    posRel++;
                }

                // Permitindo a montagem de modulos que possuem HardFlex
                if (modulo.PossuiHardFlex())
                {
                    // A HardFlex module takes its HardFlex id from the same id field of the record
                    // that follows its factory relations; switching it can add relations, and a
                    // failed switch aborts the load.
                    if (!modulo.TrocarHardFlex(pby[iPos + KRelacaoBarrGrano.POSICAO_ID_MODULO]))
                    {
                        return RESULT_DESM_ERRO;
                    }

                    // Reads only the relations the HardFlex switch added, from qtdRelacFab up to
                    // the new count, and counts them toward posRel as well.
                    for (int i = qtdRelacFab; i < modulo.GetQtdRelacoes(); i++)
                    {
                        relacao = (KRelacaoBarrGrano)modulo.GetRelacaoBarramento(i);
                        iPos = relacao.Desmontar(ref pby, iPos);
                        modulo.SetRelacaoBarramento(relacao, i);              //seta a relacao carregada do arquivo
                        posRel++;
                    }
                }

                // The module is added after all its relations are loaded; the result of
                // AdicionaModulo is not checked here.
                AdicionaModulo(modulo);

                // The check comes before the increment, so the load fails on the 102nd module
                // read.
                if (iTravaLoop > 100)
                {
                    // Mensagem Erro
                    return RESULT_DESM_ERRO;
                }
                iTravaLoop++;
            }
            // On success the caller gets the position just past the last relation record, where
            // the next stored block starts.
            return iPos;
        }

        //////////////////////////////////////////////////////////////////////
        // Monta o Barramento Grano
        //////////////////////////////////////////////////////////////////////
        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            // Espelho de DesmontaRegistro: mesmo cabecalho, na mesma ordem, e depois as
            // relacoes de todos os modulos, cada modulo com as suas em ordem de lista.
            pby[iPos++] = (byte)m_fopbOperDiagCpu.GetTamanho();
            iPos = m_fopbOperDiagCpu.GetDrabevexInicial().Monta3b(ref pby, iPos);

            // Inicial de Octetos de Saida
            pby[iPos++] = (byte)(m_wPrimeiroOctetoSaida >> 8);
            pby[iPos++] = (byte)(m_wPrimeiroOctetoSaida & 0xFF);

            // Faixas Leitura, Ajuste e Controle Relogio
            iPos = m_fopLeituraRelog.GetDrabevexInicial().Monta3b(ref pby, iPos);
            iPos = m_fopAjusteRelog.GetDrabevexInicial().Monta3b(ref pby, iPos);
            iPos = m_fopControleRelog.GetDrabevexInicial().Monta3b(ref pby, iPos);

            // Quantidade de relacoes que estao no registro de barramento
            pby[iPos++] = (byte)GetQtdRelacoes();

            // Escravo Barramento?
            pby[iPos++] = (byte)(m_isEscravoBarramento ? 0x01 : 0x00);

            // Faixa Leitura Area Troca
            pby[iPos++] = (byte)m_fopbLeituraAreaTroca.GetTamanho();
            iPos = m_fopbLeituraAreaTroca.GetDrabevexInicial().Monta3b(ref pby, iPos);

            // Faixa Escrita Area Troca
            pby[iPos++] = (byte)m_fopbEscritaAreaTroca.GetTamanho();
            iPos = m_fopbEscritaAreaTroca.GetDrabevexInicial().Monta3b(ref pby, iPos);

            pby[iPos++] = 0;

            // ModBus Slave Habilitado (bit 0) e Relogio Habilitado (bit 1)
            pby[iPos++] = (byte)((m_isModBusSlaveHabilitado ? 0x01 : 0x00) | (m_isRelogioHabilitado ? 0x02 : 0x00));
            pby[iPos++] = 0;
            pby[iPos++] = 0;

            // Elementos de reserva
            for (int iBytesReserva = 0; iBytesReserva < NUM_BYTES_RESERVA; iBytesReserva++)
            {
                pby[iPos++] = 0;
            }

            // Montar todos modulos presentes
            foreach (KModuloHWGrano modulo in m_lstModulosHw)
            {
                iPos = modulo.Montar(ref pby, iPos);
            }
            return iPos;
        }
        #endregion

        #region Metodos da Classe Clonavel
        //////////////////////////////////////////////////////////////////////////
        // Metodo que retorna o clone deste registro
        //////////////////////////////////////////////////////////////////////////
        public override KRegistro Clone()
        {
            // MemberwiseClone copies the flags and first output octet. ArrayList.Clone is shallow,
            // so the clone gets its own list that holds the same module objects as the original,
            // while each operand range is replaced by the result of its own Clone.
            KRegBarramentoGrano reg = (KRegBarramentoGrano)MemberwiseClone();
            reg.m_lstModulosHw = (ArrayList)m_lstModulosHw.Clone();
            reg.m_fopbOperDiagCpu = (KFaixaDrabevexPorByte)m_fopbOperDiagCpu.Clone();
            reg.m_fopbEscritaAreaTroca = (KFaixaDrabevexPorByte)m_fopbEscritaAreaTroca.Clone();
            reg.m_fopbLeituraAreaTroca = (KFaixaDrabevexPorByte)m_fopbLeituraAreaTroca.Clone();
            reg.m_fopAjusteRelog = m_fopAjusteRelog.Clone();
            reg.m_fopControleRelog = m_fopControleRelog.Clone();
            reg.m_fopLeituraRelog = m_fopLeituraRelog.Clone();
            return reg;
        }
        #endregion

        #region Metodos para trabalhar com Drabevexs
        //////////////////////////////////////////////////////////////////////////
        // Metodo que aloca drabevexs para o Barramento Grano
        //////////////////////////////////////////////////////////////////////////
        public override bool AlocarDrabevexs(bool isSomenteOcteto)
        {
            string strTemp;
            // Three independent counters hand out addresses in module and relation order: input
            // octets from "%E0", output octets from "%S" plus m_wPrimeiroOctetoSaida, and bits
            // from "%M100".
            KDrabevex operOctetoEntrada = new KDrabevex("%E0");
            strTemp = string.Format("%S{0}", m_wPrimeiroOctetoSaida);
            KDrabevex operOctetoSaida = new KDrabevex();
            operOctetoSaida.SetDrabevex(strTemp);
            // All bit-type ranges, whether input, output or diagnostic, share this single counter,
            // so they are packed one after another in the order they are visited.
            KDrabevex operBitTrabalho = new KDrabevex("%M100");

            // Only indexes below GetQtdMaximaModulos are visited, so on a slave bus or a
            // one-module CPU only the first module is given addresses.
            for (int iModAtual = 0; iModAtual < GetQtdMaximaModulos(); iModAtual++)
            {
                KModuloHWGrano mod = GetModulo(iModAtual) as KModuloHWGrano;
                if (mod != null)
                {
                    KRelacaoBarrGrano relGrano = null;
                    for (int iRelacAtual = 0; iRelacAtual < mod.GetQtdRelacoes(); iRelacAtual++)
                    {
                        relGrano = mod.GetRelacaoBarramento(iRelacAtual) as KRelacaoBarrGrano;
                        if (relGrano == null)
                        {
                            // A relation of another type aborts with false, but modules and
                            // relations already handled keep their new addresses.
                            return false;
                        }

                        // Entrada do GR900
                        if (relGrano.GetFaixaOperEntrada().GetTamanho() > 0)
                        {
                            // The type of the range's current starting operand decides which
                            // counter it draws from, so a range keeps its kind and only its
                            // position changes.
                            KDrabevex.TipoDrabevex tipo = relGrano.GetFaixaOperEntrada().GetDrabevexInicial().GetTipo();
                            // With isSomenteOcteto true, bit ranges keep their current start and
                            // the bit counter does not move; only octet ranges are renumbered.
                            if (tipo == KDrabevex.TipoDrabevex.AL_MEM && !isSomenteOcteto)
                            {
                                relGrano.SetOperInicialEntrada(operBitTrabalho);
                                // The counter moves one past the range's last operand; for
                                // example, a bit range placed at %M100 that ends at %M107 leaves
                                // the next bit range starting at %M108.
                                operBitTrabalho = relGrano.GetFaixaOperEntrada().GetDrabevexFinal() + 1;
                            }
                            else if (tipo == KDrabevex.TipoDrabevex.AL_OCT)
                            {
                                // Input ranges of octet type draw from the input-octet counter, so
                                // for example a range of two octets takes %E0 and %E1 and the next
                                // starts at %E2.
                                relGrano.SetOperInicialEntrada(operOctetoEntrada);
                                operOctetoEntrada = relGrano.GetFaixaOperEntrada().GetDrabevexFinal() + 1;
                            }
                        }

                        // Saida do GR900
                        if (relGrano.GetFaixaOperSaida().GetTamanho() > 0)
                        {
                            KDrabevex.TipoDrabevex tipo = relGrano.GetFaixaOperSaida().GetDrabevexInicial().GetTipo();
                            if (tipo == KDrabevex.TipoDrabevex.AL_MEM && !isSomenteOcteto)
                            {
                                relGrano.SetOperInicialSaida(operBitTrabalho);
                                operBitTrabalho = relGrano.GetFaixaOperSaida().GetDrabevexFinal() + 1;
                            }
                            else if (tipo == KDrabevex.TipoDrabevex.AL_OCT)
                            {
                                // Output octet ranges start at the first output octet, "%S2" by
                                // default, and advance the same way.
                                relGrano.SetOperInicialSaida(operOctetoSaida);
                                operOctetoSaida = relGrano.GetFaixaOperSaida().GetDrabevexFinal() + 1;
                            }
                        }
                        
                        // Diagnostico do GR900
                        if (relGrano.GetFaixaOperDiagnostico().GetTamanho() > 0)
                        {
                            // Diagnostic ranges are renumbered only when they are bit type; other
                            // diagnostic types keep their start.
                            KDrabevex.TipoDrabevex tipo = relGrano.GetFaixaOperDiagnostico().GetDrabevexInicial().GetTipo();
                            if (tipo == KDrabevex.TipoDrabevex.AL_MEM && !isSomenteOcteto)
                            {
                                relGrano.SetOperInicialDiagnostico(operBitTrabalho);
                                operBitTrabalho = relGrano.GetFaixaOperDiagnostico().GetDrabevexFinal() + 1;
                            }
                        }
                        // The updated relation is written back at its index, and the module is
                        // then handed to setarModuloSemAlocar.
                        mod.SetRelacaoBarramento(relGrano, iRelacAtual);
                    }

                    setarModuloSemAlocar(mod);
                }
            }

            // True only when every visited relation was a KRelacaoBarrGrano.
            return true;
        }
        #endregion

        #region Metodos especificos do Barramento GRANO
        //////////////////////////////////////////////////////////////////////////
        // Metodo que informa o primeiro drabevex de saida digital do
        // barramento Grano, somente utilizado por barramento Grano
        //////////////////////////////////////////////////////////////////////////
        public override ushort GetPrimeiroDrabevexSaidaDigital()
        {
            // Returns the value that AlocarDrabevexs uses to form the first "%S" output operand.
            return m_wPrimeiroOctetoSaida;
        }
        protected override bool setPrimeiroDrabevexSaidaDigital(ushort wPrimeiro)
        {
            // Any value is accepted and true is always returned; addresses are not recalculated
            // until AlocarDrabevexs runs again.
            m_wPrimeiroOctetoSaida = wPrimeiro;
            return true;
        }

        //////////////////////////////////////////////////////////////////////////
        // Metodos que trata a faixa de leitura do relogio
        //////////////////////////////////////////////////////////////////////////
        public KFaixaDrabevex GetFaixaLeituraRelogio()
        {
            // Each range getter returns the result of Clone() rather than the field itself.
            return m_fopLeituraRelog.Clone();
        }

        //////////////////////////////////////////////////////////////////////////
        // Metodos que trata a faixa de ajuste do relogio
        //////////////////////////////////////////////////////////////////////////
        public KFaixaDrabevex GetFaixaAjusteRelogio()
        {
            return m_fopAjusteRelog.Clone();
        }

        //////////////////////////////////////////////////////////////////////////
        // Metodos que trata a faixa de controle do relogio
        //////////////////////////////////////////////////////////////////////////
        public KFaixaDrabevex GetFaixaControleRelogio()
        {
            return m_fopControleRelog.Clone();
        }

        //////////////////////////////////////
        // Seta informacoes de Configuracao //
        //////////////////////////////////////
        public bool SetOperInicialLeituraRelogio(KDrabevex oper)
        {
            // The operand is first checked against the syntax returned for this range; if it
            // fails, false is returned and the range is left unchanged, otherwise the range's own
            // SetDrabevexInicial decides the result.
            if (!GetSintaxeFaixaLeituraRelogio().ConsisteDrabevex(oper))
            {
                return false;
            }
            return m_fopLeituraRelog.SetDrabevexInicial (oper);
        }

        public bool SetOperInicialAjusteRelogio(KDrabevex oper)
        {
            if (!GetSintaxeFaixaAjusteRelogio().ConsisteDrabevex(oper))
            {
                return false;
            }
            return m_fopAjusteRelog.SetDrabevexInicial (oper);
        }

        public bool SetOperInicialControleRelogio(KDrabevex oper)
        {
            if (!GetSintaxeFaixaControleRelogio().ConsisteDrabevex(oper))
            {
                return false;
            }
            return m_fopControleRelog.SetDrabevexInicial (oper);
        }

        //////////////////////////////////////////////
        // Retornar sintaxe para a faixa de drabevex//
        //////////////////////////////////////////////
        public KConsisteDrabevex GetSintaxeFaixaLeituraRelogio()
        {
            // Clock read and adjust ranges accept operands of the two forms given by "%M0" and
            // "%TM0"; a new KConsisteDrabevex is built on each call.
            KConsisteDrabevex consiste = new KConsisteDrabevex();
            consiste.AddstrDrabevex("%M0");
            consiste.AddstrDrabevex("%TM0");
            return consiste;
        }

        public KConsisteDrabevex GetSintaxeFaixaAjusteRelogio()
        {
            KConsisteDrabevex consiste = new KConsisteDrabevex();
            consiste.AddstrDrabevex("%M0");
            consiste.AddstrDrabevex("%TM0");
            return consiste;
        }

        public KConsisteDrabevex GetSintaxeFaixaControleRelogio()
        {
            KConsisteDrabevex consiste = new KConsisteDrabevex();
            // The clock control range accepts only the form given by "%A0", matching its default
            // "%A0".
            consiste.AddstrDrabevex("%A0");
            return consiste;
        }

        //////////////////////////////////////////////////////////////////////////
        // Metodos que trata a faixa de diagnostico do sistema
        //////////////////////////////////////////////////////////////////////////
        public KFaixaDrabevex GetFaixaDiagnosticoSistema ()
        {
            return m_fopbOperDiagCpu.Clone();
        }

        //////////////////////
        // Set informacoes //
        //////////////////////
        public bool SetOperInicialDiagnosticoSistema (KDrabevex oper)
        {
            if (!GetSintaxeFaixaDiagnosticoSistema().ConsisteDrabevex(oper))
            {
                return false;
            }
            return m_fopbOperDiagCpu.SetDrabevexInicial (oper);
        }

        /////////////////////////////////////////////
        // Retorna sintaxe para a faixa de drabevex//
        /////////////////////////////////////////////
        public KConsisteDrabevex GetSintaxeFaixaDiagnosticoSistema()
        {
            KConsisteDrabevex consiste = new KConsisteDrabevex();
            // Diagnostic and both exchange ranges accept only the "%M0" form, matching their
            // "%m14", "%M120" and "%M130" defaults.
            consiste.AddstrDrabevex("%M0");
            return consiste;
        }

        //////////////////////////////////////////////////////////////////////////
        // Metodos que trata a faixa de leitura/escrita troca
        //////////////////////////////////////////////////////////////////////////

        //////////////////////
        // Set informacoes //
        //////////////////////
        public void SetTamanhoFaixasLeituraEscritaMestre(int iTamanho)
        {
            // Read and write exchange ranges are always given the same size; the SetTamanho
            // results are discarded, so a rejected size leaves the old size with no signal to the
            // caller.
            m_fopbLeituraAreaTroca.SetTamanho(iTamanho);
            m_fopbEscritaAreaTroca.SetTamanho(iTamanho);
        }

        public KFaixaDrabevex GetFaixaLeituraAreaTroca()
        {
            // The exchange setters below follow the same check-then-set pattern as the clock and
            // diagnostic setters.
            return m_fopbLeituraAreaTroca.Clone();
        }

        public bool SetOperInicialLeituraAreaTroca(KDrabevex oper)
        {
            if (!GetSintaxeFaixaLeituraAreaTroca().ConsisteDrabevex(oper))
            {
                return false;
            }
            return m_fopbLeituraAreaTroca.SetDrabevexInicial (oper);
        }

        /////////////////////////////////////////////
        // Retorna sintaxe para a faixa de drabevex//
        /////////////////////////////////////////////
        public KConsisteDrabevex GetSintaxeFaixaLeituraAreaTroca()
        {
            KConsisteDrabevex consiste = new KConsisteDrabevex();
            consiste.AddstrDrabevex("%M0");
            return consiste;
        }

        public KFaixaDrabevex GetFaixaEscritaAreaTroca()
        {
            return m_fopbEscritaAreaTroca.Clone();
        }

        public bool SetOperInicialEscritaAreaTroca(KDrabevex oper)
        {
            if (!GetSintaxeFaixaEscritaAreaTroca().ConsisteDrabevex(oper))
            {
                return false;
            }
            return m_fopbEscritaAreaTroca.SetDrabevexInicial (oper);
        }

        /////////////////////////////////////////////
        // Retorna sintaxe para a faixa de drabevex//
        /////////////////////////////////////////////
        public KConsisteDrabevex GetSintaxeFaixaEscritaAreaTroca()
        {
            KConsisteDrabevex consiste = new KConsisteDrabevex();
            consiste.AddstrDrabevex("%M0");
            return consiste;
        }

        ///////////////////////////////////////////////////////////////////////
        // Metodos que Tratam o Hardflex do GR900
        ///////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Metodo que ajusta o hardflex do GR900
        /// </summary>
        /// <param name="strNome">
        /// Nome do HardFlex desejado
        /// </param>
        /// <returns>
        /// Verdadeiro caso consiga setar com sucesso o hardflex, false caso contrario
        /// </returns>
        public bool SetHardFlex(string strNome)
        {
            // The HardFlex belongs to the module at bus position 0; the search returns false early
            // if an element before it is not a KModuloHWGrano.
            for (int iPos = 0; iPos < m_lstModulosHw.Count; iPos++)
            {
                KModuloHWGrano mod = m_lstModulosHw[iPos] as KModuloHWGrano;
                if (mod == null)
                {
                    return false;
                }

                // Only the first module found at position 0 is considered; other modules are never
                // changed.
                if (mod.GetPosicaoBarramento() == 0)
                {
                    if (mod.PossuiHardFlex())
                    {
                        // The names are compared in upper case, so "abc" and "ABC" count as
                        // already set and true is returned without calling TrocarHardFlex.
                        if (mod.GetStringHardFlex().ToUpper() == strNome.ToUpper())
                        {
                            return true;
                        }
                        // A different name is passed to TrocarHardFlex, whose result is returned;
                        // AlocarDrabevexs is not called here, so any new relations keep the
                        // addresses they already had.
                        return mod.TrocarHardFlex(strNome);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // False when the list has no module at position 0.
            return false;
        }

        /// <summary>
        /// Metodo que retorna o ID do hardflex do GR900
        /// </summary>
        /// <returns>
        /// Id do hardflex
        /// </returns>
        public byte GetIDHardFlex()
        {
            // Reads the HardFlex id of the module at bus position 0; it returns 0 both when that
            // module has no HardFlex and when no such module exists.
            foreach (KModuloHWGrano mod in m_lstModulosHw)
            {
                if (mod.GetPosicaoBarramento() == 0)
                {
                    if (mod.PossuiHardFlex())
                    {
                        // The module's id is narrowed to byte for the return value.
                        return (byte)mod.GetIDHardFlex();
                    }
                    else
                    {
                        return 0;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Metodo que ajusta o hardflex do GR900
        /// </summary>
        /// <param name="byIDHardFlex">
        /// ID do HardFlex desejado
        /// </param>
        /// <returns>
        /// Verdadeiro caso consiga setar com sucesso o hardflex, false caso contrario
        /// </returns>
        public bool SetIDHardFlex(byte byIDHardFlex)
        {
            // Same search as SetHardFlex but by id: the module at position 0 must have a HardFlex,
            // a matching id returns true without a change, and a different id goes to
            // TrocarHardFlex.
            for (int iPos = 0; iPos < m_lstModulosHw.Count; iPos++)
            {
                KModuloHWGrano mod = m_lstModulosHw[iPos] as KModuloHWGrano;
                if (mod == null)
                {
                    return false;
                }

                if (mod.GetPosicaoBarramento() == 0)
                {
                    if (mod.PossuiHardFlex())
                    {
                        if (mod.GetIDHardFlex() == byIDHardFlex)
                        {
                            return true;
                        }
                        return mod.TrocarHardFlex(byIDHardFlex);
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return false;
        }
        #endregion

        #region Metodos especiais para barramento no GR330 e/ou GR120
        //////////////////////////////////////////////////////////////////////
        // Metodos Tratam se o Registro Barramento e escravo e pode habilitar
        // a faixa de leitura e escrita troca (Somente GR120)
        //////////////////////////////////////////////////////////////////////
        public bool IsEscravoBarramento()
        {
            // Read by GetQtdMaximaModulos, ReferenciaCruzadaEspecializada and
            // SubstituirDrabevexEspecializado.
            return m_isEscravoBarramento;
        }

        public void SetEscravoBarramento(bool isEscravoBarramento)
        {
            // Only stores the flag: modules already beyond the new maximum are not removed and
            // addresses are not reallocated here.
            m_isEscravoBarramento = isEscravoBarramento;
        }

        //////////////////////////////////////////////////////////////////////
        // Metodos Tratam se o Registro Barramento pode habilitar a Porta ModBus
        // Independente de habilitar a troca ou nao (Somente GR330)
        //////////////////////////////////////////////////////////////////////
        public bool IsModBusSlaveHabilitado()
        {
            return m_isModBusSlaveHabilitado;
        }

        public void SetModBusSlaveHabilitado(bool isModBusSlaveHabilitado)
        {
            // A GR330 CPU gets this flag forced back to true the next time the bus is loaded with
            // DesmontaRegistro.
            m_isModBusSlaveHabilitado = isModBusSlaveHabilitado;
        }

        //////////////////////////////////////////////////////////////////////
        // Metodos Tratam se o Registro Barramento pode habilitar o Relogio,
        // Deve nao aparecer nas telas somente para o GR351 e GR371 
        //////////////////////////////////////////////////////////////////////
        public bool IsRelogioHabilitado()
        {
            return m_isRelogioHabilitado;
        }

        public void SetRelogioHabilitado(bool isRelogioHabilitado)
        {
            // Within this class the clock flag only gates the clock ranges in cross-references and
            // operand substitution; the ranges keep their operands while disabled.
            m_isRelogioHabilitado = isRelogioHabilitado;
        }
        #endregion
    }
}
