/*
 * Holds the settings of one serial channel on which the CPU answers as a Modbus slave, plus a
 * fixed table of twenty slave relations. Each relation ties a Modbus address range to a CPU
 * operand range. Desmontar reads the channel from the CPU's binary configuration and Montar writes
 * it back. The function of each relation is not stored per relation but worked out from four
 * per-function counts, so Montar depends on the table being grouped by function, which
 * ReordenarRelacoes produces. Empty slots carry the unknown function and are skipped by counting,
 * checking and cross reference.
 */
using System;
using System.IO;
using MTUtil;
using PelvaBex.Registro;
using PelvaBex.Verificador;
using PelvaBex.ReferenciaCruzada;
using KStringTable = PelvaBex.KStringTable;

namespace PelvaBex.Registro.ModuloC
{
    /// <summary>
    /// Summary description for KCanalModbusEscravo.
    /// </summary>
    public class KCanalModbusEscravo:KConfigSerial
    {
        /// <summary>
        /// Zero-based channel number. Messages and cross references show it plus one, so channel 0
        /// appears as COM 1.
        /// </summary>
        private byte m_byCanalSerial; //Número do canal que será utilizado na CPU .
        private bool m_is2StopBits; //Indica se terá dois stopbits
        private Paridade m_parParidade; //Tipo de paridade
        /// <summary>
        /// Defaults to 1. SetEndereco keeps it within 1 to 247, while Desmontar takes the stored
        /// byte as it is.
        /// </summary>
        private byte m_byEndereco;   //Endereço da CPU na linha MODBUS

        public override KConfigSerial Clone()
        {
            // MemberwiseClone copies the channel settings. The relations array is then cloned, so
            // the copy has its own table and replacing a slot in one leaves the other's slots in
            // place.
            KCanalModbusEscravo rmesCopia =(KCanalModbusEscravo)this.MemberwiseClone();
            //clona as relações do escravo
            rmesCopia.m_rmeARelacoes = (KRelacaoModBusEscravo[])this.m_rmeARelacoes.Clone();
            for (int i = 0; i < rmesCopia.m_rmeARelacoes.Length; i++)
            {
                rmesCopia.m_rmeARelacoes[i] = this.m_rmeARelacoes[i].Clone();
            }
            return (rmesCopia);
        }

        //declaração da constante NUM_MAX_RELACOES_ESCRAVO_CPU
        private static readonly byte NUM_MAX_RELACOES_BIT_INPUT = 5; 
        private static readonly byte NUM_MAX_RELACOES_BIT_OUTPUT = 5;
        private static readonly byte NUM_MAX_RELACOES_REG_INPUT = 5;
        private static readonly byte NUM_MAX_RELACOES_REG_OUTPUT = 5;
        private static readonly byte NUM_MAX_RELACOES_ESCRAVO_CPU = 20;

        //define o tipo Modbusrelacao
        private KRelacaoModBusEscravo[] m_rmeARelacoes = new KRelacaoModBusEscravo[NUM_MAX_RELACOES_ESCRAVO_CPU];
        //define o tipo canalserialmodbus  como serial
        public override KRegistroComunicacao.ProtocoloSerial GetTipoSerial(){return(KRegistroComunicacao.ProtocoloSerial.psModbusSlave);}
        //define o enum Paridade
        public enum Paridade{SemParidade=0,Impar=1,Par=3,SempreUm=5,SempreZero=7};

        /// <summary>
        /// Inicializa os atributos selecionando valores padronizados no programacpu
        /// </summary>
        public KCanalModbusEscravo() :
            base()
        {
            m_byCanalSerial = 0;
            m_is2StopBits = false;
            m_parParidade = Paridade.SemParidade;
            m_byEndereco = 1;
            //inicializa todas as relações
            for (int i = 0; i < NUM_MAX_RELACOES_ESCRAVO_CPU; i++)
            {
                m_rmeARelacoes[i] = new KRelacaoModBusEscravo();
            }
        }

        /// <summary>
        /// Realiza a consistência do tabelas de comunicação
        /// </summary>
        public void VerificarCanal(KListaDeOcorrVerificacao ocorrLista)
        {
            //verifica o número máximo de comandos permitidos
            if (!verificarNumeroFuncoes())
            {
                KOcorrVerificacaoUnitModC ocorrMaximo = new KOcorrVerificacaoUnitModC();
                ocorrMaximo.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                ocorrMaximo.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusEscravo);
                ocorrMaximo.SetDescricao(KStringTable.GetInstance().GetString("IDS_ERRO_MAX_RELACOES_MODBUS_ESCRAVO"));
                ocorrLista.Add(ocorrMaximo);
                return;
            }

            //verifica se existem sobreposições de endereços ModBus
            KOcorrVerificacaoUnitModC ocorrMCescravo = new KOcorrVerificacaoUnitModC();
            ocorrMCescravo.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            ocorrMCescravo.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusEscravo);
            
            // Each unordered pair is compared once, because j starts after i, and only when both
            // slots have the same function. The message gets the one-based channel number and both
            // slot indices: an overlap of slots 2 and 5 on channel 0 is reported with 1, 2 and 5.
            for (int i = 0; i < NUM_MAX_RELACOES_ESCRAVO_CPU; i++)
            {
                if (m_rmeARelacoes[i].GetFuncao()
                    != KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbDesconhecida)
                {
                    //verifica se no intervalo de 20 relações não tem comandos iguais
                    for (int j = i + 1; j < NUM_MAX_RELACOES_ESCRAVO_CPU; j++)
                    {
                        if (m_rmeARelacoes[j].GetFuncao()
                            != KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbDesconhecida)
                        {
                            if ((m_rmeARelacoes[j].GetFuncao() == m_rmeARelacoes[i].GetFuncao())
                                && (m_rmeARelacoes[i].ContemOperModbus(m_rmeARelacoes[j])))
                            {
                                //Confrontação de intervalo de Drabevexs deprotocolos
                                string strErro = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_FAIXAS_DRABEVEXS_MODBUS"),
                                    m_byCanalSerial + 1, i, j);
                                ocorrMCescravo.SetDescricao(strErro);
                                ocorrLista.Add(ocorrMCescravo);
                            }
                        }
                    }
                }
            }
            return;
        }

        public void ReferenciaCruzada(KXRefLista xrefLista)
        {
            #region referencia cruzada

            KXRefUnitModC xrefMCModBusEscravo = new KXRefUnitModC();
            xrefMCModBusEscravo.TipoOcorrencia = 
                KOcorrVerificacaoUnitModC.TipoOcorrVerific.tovErro;

            for (int i = 0; i < NUM_MAX_RELACOES_ESCRAVO_CPU ; i++)
            {
                // Skips empty slots and relations whose Modbus size is zero, so only ranges that
                // actually reach operands appear in the cross reference.
                if ((m_rmeARelacoes[i].GetFuncao()
                    != KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbDesconhecida)
                    && (m_rmeARelacoes[i].GetFaixaOper().GetTamanho() != 0))
                {
                    //seta a faixa de drabevex da relacao escravo para o rerencia
                    //cruzada
                    xrefMCModBusEscravo.SetFaixaDrabevex(
                        m_rmeARelacoes[i].GetFaixaOper());

                    //seta o tipo de acesso conforme a função ModBus
                    switch (m_rmeARelacoes[i].GetFuncao())
                    {
                        // Both input functions become write access and both output functions read
                        // access. The unknown function cannot reach this switch because of the
                        // check above, so no default case is needed.
                        case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada:
                        case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada:
                            {
                                //o escravo escreve na CPU
                                xrefMCModBusEscravo.SetTipoAcesso(KXRefUnit.
                                    TipoAcesso.taAcessoEscrita);
                                break;
                            }
                        case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida:
                        case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida:
                            {
                                //o escravo lê da CPU
                                xrefMCModBusEscravo.
                                    SetTipoAcesso(KXRefUnit.
                                    TipoAcesso.taAcessoLeitura);
                                break;
                            }
                    }
                    
                    //seta a tela ici
                    xrefMCModBusEscravo.SetTela(KTelasModCMToolXE.
                        TelasModuloC.tmcModBusEscravo);
                    
                    //seta a observação "COM1 -Relação 0"
                    string strObservacao="";
                    // For slot 3 on channel 0 this gives "COM 1 - " followed by the string-table
                    // relation label and 3.
                    strObservacao = String.Format("COM {0} - {1} {2}",
                        this.GetNumeroCanalSerial()+1, 
                        KStringTable.GetInstance().GetString("IDS_RELACAO"),
                        i);

                    xrefMCModBusEscravo.SetObservacao(strObservacao);

                    xrefLista.Add(xrefMCModBusEscravo);
                }
            }
            #endregion
        }

        public void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            // The substitution is applied to all twenty slots, empty ones included.
            for (int i = 0; i < NUM_MAX_RELACOES_ESCRAVO_CPU; i++)
            {
                m_rmeARelacoes[i].SubstituirDrabevex(opcoes);
            }
        }

        /// <summary>
        /// Reads the channel from iPos onward and returns the position just after it. The layout
        /// is: channel byte, control byte, four per-function counts, slave address, baud rate,
        /// modem type, and then the relations one after another.
        /// </summary>
        internal int Desmontar(ref byte[] pby, int iPos)
        {
            //Recupera o byte (byte do canal serial)
            m_byCanalSerial = pby[iPos++];

            //Recupera o byte (bd)
            m_is2StopBits = (Convert.ToBoolean(pby[iPos] & 0x04)) ? (true) : (false);

            //recupera a paridade e salta para o próximo byte (byte protocolo, maqest, maqbit)
            m_parParidade = (Paridade)((pby[iPos] >> 3) & 0x07);
            iPos++;

            //Recupera o numero de Bytes das relações
            byte byNumBitIn = pby[iPos++];
            byte byNumBitOut = pby[iPos++];
            byte byNumWordIn = pby[iPos++];
            byte byNumWordOut = pby[iPos++];
            //calcula o numero de relações
            int byNumRelacoes = byNumBitIn + byNumBitOut + byNumWordIn + byNumWordOut;
            // A total above twenty is rejected before any relation is read, because the table has
            // only twenty slots. The channel number, stop bits and parity have already been
            // overwritten by the time the exception is thrown.
            if (byNumRelacoes > NUM_MAX_RELACOES_ESCRAVO_CPU)
            {
                throw new InvalidDataException(String.Format(
                    "Número de relações Modbus escravo ({0}) excede o máximo ({1}).",
                    byNumRelacoes, NUM_MAX_RELACOES_ESCRAVO_CPU));
            }

            //Recupera o Endereço(Byte TSockB)
            m_byEndereco = pby[iPos++];

            SetBaudRate((BaudRate)pby[iPos++]);

            SetTipoModem((TipoModem)pby[iPos++]);
            //Desmontar cada um dos relacionamentos para os seus respectivos atributos
            for (int i = 0; i < byNumRelacoes; i++)
            {
                // Slots are filled in order and take their function from the counts. With counts
                // 2, 1, 0 and 3, slots 0 and 1 become bit input, slot 2 bit output and slots 3 to
                // 5 word output. Setting the function after Desmonta also turns the read operand
                // into bit or word form through SetModoFaixa. Slots past the total are not
                // touched.
                iPos = m_rmeARelacoes[i].Desmonta(ref pby, iPos);
                //Verifica que tipo de drabevex acessar
                if (i < byNumBitIn)
                {
                    m_rmeARelacoes[i].SetFuncao(
                        KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada);
                }
                else if (i < (byNumBitIn + byNumBitOut))
                {
                    m_rmeARelacoes[i].SetFuncao(
                        KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida);
                }
                else if (i < (byNumBitIn + byNumBitOut + byNumWordIn))
                {   
                    m_rmeARelacoes[i].SetFuncao(
                        KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada);
                }
                else
                {
                    m_rmeARelacoes[i].SetFuncao(
                        KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida);
                }
            }
            return (iPos);
        }

        /// <summary>
        /// Writes the same layout that Desmontar reads and returns the position after it. Counts
        /// are taken over the whole table, but relations are written from slot 0 up to their total.
        /// The table must therefore be grouped by function and compact, as ReordenarRelacoes leaves
        /// it, for Desmontar to give each relation back its own function.
        /// </summary>
        internal int Montar(ref byte[] pby, int iPos)
        {
            //Monta o byte (byte do canal serial )
            pby[iPos++] = m_byCanalSerial;

            //Monta o byte control
            byte byControl = 3;
            if (m_is2StopBits)
                byControl = (byte)(byControl | 0x04);
            //soma ao byte de controle o tipo de paridade
            byControl = (byte)(byControl + ((int)m_parParidade << 3));
            pby[iPos++] = byControl;

            //grava o numero de relações de cada tipo
            pby[iPos++] = getNumeroRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada);
            pby[iPos++] = getNumeroRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida);
            pby[iPos++] = getNumeroRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada);
            pby[iPos++] = getNumeroRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida);

            //Montar o byte (byte Endereco )
            pby[iPos++] = m_byEndereco;
            pby[iPos++] = (byte)GetBaudRate();
            pby[iPos++] = (byte)GetTipoModem();

            //Monta cada um dos relacionamentos com base no número de relações
            byte byNumRelacoes = GetNumeroRelacoes();
            for (int i = 0; i < byNumRelacoes; i++)
            {
                iPos = m_rmeARelacoes[i].Monta(ref pby, iPos);
            }
            return (iPos);
        }
        //método que retorna o atributo m_byCanalSerial 
        public byte GetNumeroCanalSerial(){ return (m_byCanalSerial);}
        //método que seta o atributo m_byCanalSerial.
        public void SetNumeroCanalSerial(byte byNum){m_byCanalSerial = byNum;}

        //método que retorna o atributo m_is2StopBits
        public bool Is2StopBits(){ return (m_is2StopBits);}
        //método que seta o atributo m_is2StopBits
        public void Set2StopBits(bool is2Stopbits) {m_is2StopBits = is2Stopbits;}

        //método que retorna o atributo m_parParidade.
        public Paridade GetParidade(){return (m_parParidade);}

        //método que seta o atributo m_parParidade.
        public void SetParidade(Paridade paridade) {m_parParidade = paridade;}

        //método que retorna o endereco
        public byte GetEndereco(){ return (m_byEndereco); }

        /// <summary>
        /// Método que seta o atributo m_byEndereco
        /// </summary>
        public bool SetEndereco(byte endereco)
        {
            // 1 to 247 is the Modbus range of individual slave addresses. If the address is
            // rejected, the stored address is kept and false is returned.
            if ((endereco < 1)||(endereco>247))
            {
                return false;
            }
            m_byEndereco = endereco;
            return true;
        }
        #region private

        /// <summary>
        /// Returns false as soon as one function exceeds its limit of five. Relations with the
        /// unknown function are never counted.
        /// </summary>
        private bool verificarNumeroFuncoes()
        {
            //verifica o limite máximo de cada função
            if (getNumeroRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada) 
                > NUM_MAX_RELACOES_BIT_INPUT)
            {
                return false;
            }
            if (getNumeroRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida)
                > NUM_MAX_RELACOES_BIT_OUTPUT)
            {
                return false;
            }
            if (getNumeroRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada)
                > NUM_MAX_RELACOES_REG_INPUT)
            {
                return false;
            }
            if (getNumeroRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida)
                > NUM_MAX_RELACOES_REG_OUTPUT)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hands out a copy, so changes to the returned relation reach the table only through
        /// SetRelacao. An index of twenty or more returns false and leaves relacao as it was.
        /// </summary>
        public bool GetRelacao(byte byNumRelacao, ref KRelacaoModBusEscravo relacao)
        {
            if (byNumRelacao >= NUM_MAX_RELACOES_ESCRAVO_CPU)
                return false;
            relacao = m_rmeARelacoes[byNumRelacao].Clone();
            return true;
        }

        public bool SetRelacao(byte byNumRelacao, KRelacaoModBusEscravo relacao)
        {
            if (byNumRelacao >= NUM_MAX_RELACOES_ESCRAVO_CPU)
                return false;
            // Stores a copy, so the caller may keep changing its own object afterwards.
            // Per-function limits are not checked here.
            m_rmeARelacoes[byNumRelacao] = relacao.Clone();
            return true;
        }

        /// <summary>
        /// Método que permite adicionar uma nova relação a canal.
        /// </summary>
        /// <param name="relacao">Relação que deseja adicionar</param>
        public bool AdicionarRelacao(KRelacaoModBusEscravo relacao)
        {
            // Takes the first empty slot, which may lie between used ones, so ReordenarRelacoes is
            // needed before Montar. Returns false when all twenty slots are used. Per-function
            // limits are checked only later, by VerificarCanal.
            for (int i = 0; i < NUM_MAX_RELACOES_ESCRAVO_CPU; i++)
            {
                if (m_rmeARelacoes[i].GetFuncao() == 
                    KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbDesconhecida)
                {
                    m_rmeARelacoes[i] = relacao.Clone();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Método que permite remover um Relação do Canal
        /// </summary>
        public bool RemoverRelacao(byte byNumRelacao)
        {
            if (byNumRelacao >= NUM_MAX_RELACOES_ESCRAVO_CPU)
                return false;
            // Shifts every later slot down by one and puts an empty relation in the last slot.
            // Removing slot 3 moves 4 to 3 and so on, up to 19 moving to 18. Removing an empty
            // slot still shifts the table.
            for (int i = byNumRelacao; i + 1 < NUM_MAX_RELACOES_ESCRAVO_CPU; i++)
            {
                m_rmeARelacoes[i] = m_rmeARelacoes[i + 1].Clone();
            }
            m_rmeARelacoes[NUM_MAX_RELACOES_ESCRAVO_CPU - 1] = new KRelacaoModBusEscravo();
            return true;
        }


        /// <summary>
        /// Retorna o número de relacoes de um determinado tipo no array
        /// </summary>
        private byte getNumeroRelacoes(KRelacaoModBusEscravo.TipoFuncaoModBusSlave tipo)
        {
            byte byNumRelacoes = 0;
            // Counts matches across all twenty slots, not only a leading run, so empty slots
            // between used ones do not hide relations.
            for (int i = 0; i < NUM_MAX_RELACOES_ESCRAVO_CPU; i++)
            {
                if (m_rmeARelacoes[i].GetFuncao() == tipo)
                    byNumRelacoes++;
            }
            return byNumRelacoes;
        }

        /// <summary>
        /// Retorna o número de relações de todos os tipos existentes no array
        /// </summary>
        public byte GetNumeroRelacoes()
        {
            //Bit Entrada + Bit Saída + Word Entrada + Word Saída
            byte byNumRelacoes = getNumeroRelacoes(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada);
            byNumRelacoes += getNumeroRelacoes(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida);
            byNumRelacoes += getNumeroRelacoes(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada);
            byNumRelacoes += getNumeroRelacoes(KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida);
            return byNumRelacoes;
        }

        /// <summary>
        /// Esse método tem a função de ordenar as relações por ordem
        /// de enum, ex.: todas as relações de bits de entrada no início
        /// depois de bits de saída, etc... Após desse método todas as relações
        /// estão contidas até o tamanho de GetNumeroRelacoes()
        /// </summary>
        public void ReordenarRelacoes()
        {
            // Primeiro copiamos todas as relações na ordem
            // Em um array temporário
            KRelacaoModBusEscravo[] rmeARelacoes = new KRelacaoModBusEscravo[NUM_MAX_RELACOES_ESCRAVO_CPU];
            // The ordering is stable: relations of the same function keep their relative order.
            // For example, [word output A, empty, bit input B, word output C] becomes [B, A, C,
            // empty…]. The same relation objects are moved, not copied, into a new array, which
            // then replaces the old one.
            int iPos = 0;
            iPos = coletaRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada,
                ref rmeARelacoes, iPos);
            iPos = coletaRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida,
                ref rmeARelacoes, iPos);
            iPos = coletaRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada,
                ref rmeARelacoes, iPos);
            iPos = coletaRelacoes(
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida,
                ref rmeARelacoes, iPos);
            // Completa o restante com relações vazias e substitui o array
            for (int i = iPos; i < NUM_MAX_RELACOES_ESCRAVO_CPU; i++)
            {
                rmeARelacoes[i] = new KRelacaoModBusEscravo();
            }
            m_rmeARelacoes = rmeARelacoes;
        }

        /// <summary>
        /// Appends the current table's relations of the given function to the temporary array,
        /// starting at iPos, and returns the next free index. The index never passes twenty,
        /// because each slot has only one function.
        /// </summary>
        private int coletaRelacoes(KRelacaoModBusEscravo.TipoFuncaoModBusSlave tipo,
            ref KRelacaoModBusEscravo[] rmeARelacoes, int iPos)
        {
            for (int i = 0; i < NUM_MAX_RELACOES_ESCRAVO_CPU; i++)
            {
                if (m_rmeARelacoes[i].GetFuncao() == tipo)
                {
                    rmeARelacoes[iPos++] = m_rmeARelacoes[i];
                }
            }
            return iPos;
        }
        #endregion
    }
}
