/*
 * Holds the generic Ethernet parameters. These are three protocol flags, a communications count,
 * the initial TCP timeout and retry count, an inactivity time, an ACK delay, and an optional
 * diagnostic operand range. The record plugs into KSubRegistroInterfaceEthernet through overrides.
 * montarEspecializado packs the fields into a fixed block, and desmontarEspecializado reads it
 * back in the same order; each returns the position just after the block. The setters enforce
 * value ranges, but reading a block takes the stored bytes as they are. The diagnostic range is
 * cross-referenced and has its operands replaced only while diagnostics are enabled.
 */
using System;
using Drabevex;
using PelvaBex;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Verificador;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Registro.ModuloC
{
    /// <summary>
    /// Esta classe representa o sub-registro de parametros genericos.
    /// </summary>
    /* Tabela de parametros Genericos *         
    *      |---------------------------------------|
    *      |          BYTE/ATRIBUTO                |    
    *      |---------------------------------------|
    *      | [1] bit/Alnet II __ Mensagem Tam. Real|
    *      |---------------------------------------|
    *         | [1] bit/Mult. pacotes ( _ _ _ _ _ _)
    *      |---------------------------------------|
    *      |         Byte/Numero Comunicação       |
    *      |---------------------------------------|  
    *      | Byte/ TimeOutTCP|Byte/NumRetent.|Byte/Tempo Inatividade|  
    *      |---------------------------------------|
    *      | Byte/Habilita| Byte/OP_3B| OP_3B      |
    *      |---------------------------------------|
    *      | Byte/TamaFaixa L | Byte/TamaFaixa H   |
    *      |---------------------------------------|   *      
    *      |           Byte/ ATRASO ACK            |   
    *      |---------------------------------------|
    *      |           Byte - Reservado            |
    *      |---------------------------------------|
    *      |     3 Bytes - Reservados              |
    *      |---------------------------------------|
    *      |     3 Bytes - Reservados              |
    *      |---------------------------------------| //180
    *      |     180 Bytes - SE REDUNDANCIA        |
    *      |        OU   sem uso                   |
    *      |     360 Bytes - COM REDUNDANCIA       |
    *      |---------------------------------------|
    *      
    * Significado dos Campos do registro.     
    * ---------------------------------------
    * | [1] bit/Alnet II: 
    * |   - isProtocoloAlnetIIHabilitado
    *    0 : Desabilita Protocolo Alnet II
    *    1 : Habilita Protocolo Alnet II 
    * | -------------------------------------
    * | [1] bit/Mensagem Tamanho Real: 
    * |   - isMensagemTamanhoReal
    *    0 : Desabilita mensagem tamanho real
    *    1 : Habilita Mensagem tamanho real
    *     ...........................       
    * | -------------------------------------
    * | [1] bit/Multiplos Pacotes: 
    * |   - isMultiploPacote
    *    0 : Desabilita Multiplos Pacotes 
    *    1 : Habilita Multiplos Pacotes   
    * | -------------------------------------
    * | Byte/Numero de Comunicacoes: 
    * |   - byNumeroComunicacoes 
    *     Campo que indica o numero de mensagens que
    *     o processador kernel envia a cada x milisegundos,
    *     onde x esta contido entre os valores 1 até 99     
    *     valores default = 8 
    * | -------------------------------------
    * | Byte/Timeout Inicial TCP: 
    * |   - byTimeOutInicialTCP 
    *     Campo que indica o Timeout de Conexão com o servidor,
    *     onde x esta contido entre os valores 1 até 9
    *     valores default = 2 
    * | -------------------------------------
    * | Byte/Numero de Retentativas:
    * |   - byNumeroRetentativasTCP
    *     Campo que indica o numero de retentativas de conexão,
    *     onde x esta contido entre os valores 1 até 9
    *     valores default = 3 
    * | -------------------------------------
    * | Byte/Tempo de Inatividade:
    * |   - byTempoInatividade
    *     Campo que indica o tempo de inatividade,
    *     onde x esta contido entre os valores 1 até 255
    *     valores default = 20 
    * | -------------------------------------
    * | Byte/Habilita Diagnostico:
    * |   - isDiagnosticoHabilitado
    *    0 : Desabilita Diagnostico Port Status
    *    1 : Habilita Diagnostico Port Status 
    * | -------------------------------------
    * | Byte/Posicao Drabevex 3Bytes:
    * |   - fopDiagnostico
    *       Campo que indica o Drabevex Indexador de Inicio  
    *       onde a faixa de drabevexs de diagnostico sera guardada.
    * | -------------------------------------
    * | Byte/Tamanho da Faixa :2 Bytes
    * |   - fopDiagnostico
    *       Campo que indica o tamanho da faixa de drabevexs
    *       de diagnostico.
    * | -------------------------------------
    * | Byte/Atraso ACK:
    * |   - byTempoAtrasoACK 
    *      Campo que indica o tempo de atraso de ack,
    *      onde x esta contido entre os valores 0 ate 100
    *      valores defaul = 10. 
    * | -------------------------------------
    * | Byte/Reservado :
    * |   Campo reservado para futuro uso.
    *       
   */

    /// <summary>
    /// Descrição do sub-registro em classe OO
    /// </summary>
    public class KSubRegParametrosGenericos : KSubRegistroInterfaceEthernet
    {
        /// <summary>
        /// Quantidade de Bytes da faixa de Drabevexs do Diagnostico Sem Redundancia.
        /// </summary>
        public static readonly int QTD_BYTES_DIAGNOSTICO_SEM_REDUNDANCIA = 180;


        /// <summary>
        /// Quantidade de Bytes da faixa de Drabevexs do Diagnostico Com Redundancia.
        /// Dobro referente ao sem redundancia
        /// </summary>
        public static readonly int QTD_BYTES_DIAGNOSTICO_COM_REDUNDANCIA
									= QTD_BYTES_DIAGNOSTICO_SEM_REDUNDANCIA*2;


        /// <summary>
        /// Maximo valor permitido para o campo numero de comunicacoes.
        /// </summary>
        public static readonly int NUMERO_COMUNIC_MAX = 99;

        /// <summary>
        /// Minimo valor permitido para o campo numero de comunicacoes.
        /// </summary>
        public static readonly int NUMERO_COMUNIC_MIN = 1;

        /// <summary>
        /// Máximo valor permitido para o campo TimeOutInicialTCP.
        /// </summary>
        public static readonly int TIME_OUT_TCP_MAX = 9;

        /// <summary>
        /// Minímo valor permitido para o campo TimeOutInicialTCP.
        /// </summary>
        public static readonly int TIME_OUT_TCP_MIN = 1;

        /// <summary>
        ///Máximo valor permitido para o campo NumeroRetentativas.
        /// </summary>
        public static readonly int NUMERO_RETENTATIVAS_TCP_MAX = 9;

        /// <summary>
        ///Minímo valor permitido para o campo NumeroRetentativas.
        /// </summary>
        public static readonly int NUMERO_RETENTATIVAS_TCP_MIN = 1;

        /// <summary>
        /// Máximo valor para o campo Atraso_Ack.
        /// </summary>
        public static readonly int TIME_ATRASO_ACK_MAX = 100;

        /// <summary>
        /// Numero de bytes reservados a futuros campos.
        /// </summary>
        public static readonly int NUMERO_BYTES_RESERVADO = 9;

        /// <summary>
        /// Minimo valor permitido para o campo TempoInatividade.
        /// </summary>
        public static readonly int TIME_INATIVIDADE_MIN = 1;

        #region #Internal Fields#

        /// <summary>
        /// The three flags share the first block byte: bit 0 is Alnet II, bit 1 is real-size
        /// message, bit 2 is multiple packets.
        /// </summary>
        bool m_isProtocoloAlnetII;
        bool m_isMensagemTamanhoReal;
        bool m_isMultiploPacote;
        /// <summary>
        /// Communications count, accepted as 1..99 by its setter; the default is 8.
        /// </summary>
        byte m_byNumeroComunicacoes;
        /// <summary>
        /// Initial TCP timeout and retry count, each accepted as 1..9 by their setters; the
        /// defaults are 2 and 3.
        /// </summary>
        byte m_byTimeOutInicialTCP;
        byte m_byNumeroRetentativasTCP;
        /// <summary>
        /// The setter accepts any value from 1 up to the byte limit of 255; the default is 20.
        /// </summary>
        byte m_byTempoInatividade; //tempo de timeout para o programa
        /// <summary>
        /// The setter accepts 0..100; the default is 10.
        /// </summary>
        byte m_byTempoAtrasoACK; //numero de comunicacoes de atraso do ack tcp
        /// <summary>
        /// Written as a whole byte of 1 or 0, but only bit 0 is read back.
        /// </summary>
        bool m_isDiagnosticoHabilitado;
        //faixa de drabevexs de diagnostico  associados
        Drabevex.KFaixaDrabevexPorByte m_fopbDiagnostico;

        #endregion #Internal Fields#

        /// <summary>
        /// Construtor default.
        /// A faixa de diaganostico inclui a drabevex %M10:180.
        /// </summary>
        public KSubRegParametrosGenericos()
        {
            //colocar valores default
            //inicializar sub-registro
            m_isProtocoloAlnetII = false;
            m_isMensagemTamanhoReal = false;
            m_isMultiploPacote = false;
            // Every default lies inside its setter's range: 8 in 1..99, 2 and 3 in 1..9, 20 at or
            // above 1, and 10 in 0..100.
            m_byNumeroComunicacoes = 8;
            m_byTimeOutInicialTCP = 2;
            m_byNumeroRetentativasTCP = 3; //de 1 a 9
            m_byTempoInatividade = 20;
            m_byTempoAtrasoACK = 10;
            // Diagnostics start disabled, so the default range is neither cross-referenced nor
            // substituted until SetDiagnosticoHabilitado(true) is called.
            m_isDiagnosticoHabilitado = false;
            // The default diagnostic range starts at %M10 and is 180 bytes long, the non-redundant
            // size. It is set directly, bypassing the %M/%TM check in
            // SetDrabevexInicialDiagnostico.
            m_fopbDiagnostico = new KFaixaDrabevexPorByte();
            m_fopbDiagnostico.SetDrabevexInicial("%M10");
            m_fopbDiagnostico.SetTamanho(QTD_BYTES_DIAGNOSTICO_SEM_REDUNDANCIA);
        }
        
        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.GetIDSubRegistro()"/>
        public override KSubRegistroInterfaceEthernet.SubRegistroEthernet GetIDSubRegistro()
        {
            return KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico;            
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.VerificarRegistro(KListaDeOcorrVerificacao)"/>
        public override void VerificarRegistro(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista)
        {
        }
        
        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.ReferenciaCruzada(KXRefLista)"/>
        public override void ReferenciaCruzada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
        {
            // A disabled diagnostic range is not reported, so its operands do not show up in the
            // cross-reference at all.
            if (m_isDiagnosticoHabilitado)
            {
                KXRefUnitModC xrefUnitM = new KXRefUnitModC();
                // The entry is marked as a write access on the parameters screen and uses the
                // error occurrence type.
                xrefUnitM.TipoOcorrencia = KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
                xrefUnitM.SetTela(KTelasModCMToolXE.TelasModuloC.tmcParametros);
                xrefUnitM.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                xrefUnitM.SetObservacao("Faixa de drabevexs de Diagnóstico da comunicação Ethernet");
                // The entry receives the whole diagnostic range, both the start operand and the
                // size, so every byte of it is covered.
                xrefUnitM.SetFaixaDrabevex(m_fopbDiagnostico);
                // Adicionando na lista
                xrefLista.Add(xrefUnitM);
            }
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.SubstituirDrabevex(KOpcoesSubstituicao)"/>
        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            // Replacement is skipped while diagnostics are disabled, so a disabled range keeps its
            // operand even when a replacement would match it.
            if (m_isDiagnosticoHabilitado)
            {
                m_fopbDiagnostico.Substituir(opcoes);
            }
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.desmontarEspecializado(Byte[]&, int)"/>
        protected override int desmontarEspecializado(ref byte[] pby, int iPos)
        {
            //byte 1
            m_isProtocoloAlnetII = Convert.ToBoolean(pby[iPos] & 0x1);
            // Byte 1 holds the three flags in bits 0, 1 and 2; bits 3 to 7 are ignored on reading.
            m_isMensagemTamanhoReal = Convert.ToBoolean(pby[iPos] & 0x2);
            m_isMultiploPacote = Convert.ToBoolean(pby[iPos] & 0x4);

            // The next four bytes are copied into count, timeout, retries and inactivity with no
            // range check, so a block can restore values that the setters would reject.
            iPos++; //byte 2
            m_byNumeroComunicacoes = pby[iPos++];
            m_byTimeOutInicialTCP = pby[iPos++];
            m_byNumeroRetentativasTCP = pby[iPos++];
            m_byTempoInatividade = pby[iPos++];

            //habilitar diagnostico
            m_isDiagnosticoHabilitado = Convert.ToBoolean(pby[iPos++] & 0x01);
            //faixa Diagnostico
            //copiar os 3 primeiros bytes pegando os quatro bits mais significativos
            KDrabevex oper = new KDrabevex();
            // Desmonta3b decodes the diagnostic start operand and returns the position just after
            // its bytes.
            iPos = oper.Desmonta3b(ref pby, iPos);
            // A table operand stored without a position is completed with "[0]", the same form
            // SetDrabevexInicialDiagnostico produces.
            if (oper.IsTabela() && !oper.IsPosicaoTabela())
            {
                //nao tem problema.  concatenar uma posicao 0
                //nao faz sentido nao ter tabela ou usar algo
                //diferente de  0 pois so tem uma posicao na tabela
                oper.SetDrabevex(oper.ToString() + "[0]", true);
            }

            // The decoded operand becomes the range start without the %M/%TM consistency check.
            m_fopbDiagnostico.SetDrabevexInicial(oper);
            //tamanho da faixa
            m_fopbDiagnostico.SetTamanho(((int)pby[iPos] << 8) + (int)pby[iPos + 1]);
            // The size was read high byte first and is applied as stored, not forced to 180 or
            // 360. For example, 0x00 then 0xB4 gives 180, and 0x01 then 0x68 gives 360.
            iPos += 2;
            //atraso de ack
            m_byTempoAtrasoACK = pby[iPos++];
            //agora bytes reservados
            iPos += NUMERO_BYTES_RESERVADO;

            //return proximo
            return iPos;
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.montarEspecializado(Byte[]&, int)"/>
        protected override int montarEspecializado(ref byte[] pby, int iPos)
        {
            // The flags byte is built bit by bit; for example, Alnet II and multiple packets both
            // on give 0x1 | 0x4 = 0x05.
            byte byCampo = 0;
            if (m_isProtocoloAlnetII)
            {
                byCampo |= 0x1;
            }
            if (m_isMensagemTamanhoReal)
            {
                byCampo |= 0x2;
            }
            if (m_isMultiploPacote)
            {
                byCampo |= 0x4;
            }

            pby[iPos++] = byCampo;

            //acabou a primeira palavra, comeca a segunda palavra
            pby[iPos++] = m_byNumeroComunicacoes;
            // Count, timeout, retries and inactivity follow as one byte each, in the order
            // desmontarEspecializado reads them.
            pby[iPos++] = m_byTimeOutInicialTCP;
            pby[iPos++] = m_byNumeroRetentativasTCP;
            pby[iPos++] = m_byTempoInatividade;
            //habilitar diagnostico
            if (m_isDiagnosticoHabilitado)
            {
                // The enable flag takes a full byte of 1 or 0 so that the reader can test bit 0
                // alone.
                pby[iPos++] = 0x1;
            }
            else
            {
                pby[iPos++] = 0x0;
            }
            //faixa Diagnostico
            iPos = m_fopbDiagnostico.GetDrabevexInicial().Monta3b(ref pby, iPos);
            // The diagnostic range size is written high byte first, and only its low 16 bits are
            // kept.
            pby[iPos++] = (byte)(m_fopbDiagnostico.GetTamanho() >> 8); 
            pby[iPos++] = (byte)(m_fopbDiagnostico.GetTamanho()); 

            // The ACK delay is followed by NUMERO_BYTES_RESERVADO (9) zero bytes. With the three
            // operand bytes, the block totals 1+4+1+3+2+1+9 = 21 bytes.
            pby[iPos++] = m_byTempoAtrasoACK;
            //espaco para futuros campos
            for (int i = 0; i < NUMERO_BYTES_RESERVADO; i++)
            {
                //dar valores iguais a zero ok
                pby[iPos] = 0;
                iPos++;
            }

            //return posicao seguinte a montagem
            return iPos;
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.Clone()"/>
        public override KSubRegistroInterfaceEthernet Clone()
        {
            KSubRegParametrosGenericos clone;
            // MemberwiseClone copies every flag and byte field. The diagnostic range is the only
            // reference, so it is replaced by its own clone and the two records do not share it.
            clone = (KSubRegParametrosGenericos)base.MemberwiseClone();
            // ok, pegar todos os campos copiar realmente os que falta aqui
            clone.m_fopbDiagnostico = (Drabevex.KFaixaDrabevexPorByte)m_fopbDiagnostico.Clone();
            return clone;
        }

        /// <summary>
        /// Retorna se o ProtocoloAlnetII esta Habilitado ou nao.
        /// Se Sim o Processador Kernel ira enviar mensagens para outro elemento
        /// que esteja ouvindo na mesma porta, caso a porta seja diferente de 502 ou 801,
        /// Se Nao o Processador Kernel ira rodar como um servidor .
        /// </summary>
        /// <returns>true: Se o Campo estiver habilitado, false se nao.</returns>
        public bool IsProtocoloAlnetIIHabilitado()
        {
            return m_isProtocoloAlnetII;
        }

        /// <summary>
        /// Habilita o Protocolo Alnet II.
        /// Se Sim o Processador Kernel ira enviar mensagens para outro elemento
        /// que esteja ouvindo na mesma porta, caso a porta seja diferente de 502 ou 801,
        /// Se Nao o Processador Kernel ira rodar como um servidor .
        /// </summary>
        /// <param name="isHabilitado">
        /// True: se desejar habilitar 
        /// False : se desejar desabilitar.
        /// </param>
        public void SetProtocoloAlnetIIHabilitado(bool isHabilitado)
        {
            // Stored only in this field; it reaches the block as bit 0 of the first byte.
            m_isProtocoloAlnetII = isHabilitado;
        }

        /// <summary>
        /// Retorna se o Processador Kernel esta rodando 
        /// Mensagem de tamanho real ou nao.
        /// </summary>
        /// <remarks>
        /// Mensagem de tamanho real: A última word da mensagem possui o número exato de bits provenientes
        /// de expressões. Quando Falso, a ultima word da mensagem possui o número de bytes contidos em
        /// expressões, desprezando um dos bytes caso estejam todos os bytes sendo usados pela mesma.
        /// </remarks>
        /// <returns>True: Se o Processador estiver rodando com 
        /// Mensagem de tamanho real</returns>
        public bool IsMensagemTamanhoReal()
        {
            return m_isMensagemTamanhoReal;
        }

        /// <summary>
        /// Habilitar Mensagem de tamanho real:
        /// A última word da mensagem possui o número exato de bits provenientes
        /// de expressões. Quando Falso, a ultima word da mensagem possui o número de bytes contidos em
        /// expressões, desprezando um dos bytes caso estejam todos os bytes sendo usados pela mesma.
        /// </summary>
        /// <param name="isHabilitado">
        /// True: para habilitar mensagem de tamanho real 
        /// False : para desabilitar mensagem de tamanho real.
        /// </param>
        public void SetMensagemTamanhoReal(bool isHabilitado)
        {
            // Stored only in this field; it reaches the block as bit 1 of the first byte.
            m_isMensagemTamanhoReal = isHabilitado;
        }

        /// <summary>
        /// Retorna se o Processador Kernel esta rodando
        /// com Multiplos pacotes ou nao.
        /// </summary>
        /// <returns> True : se o Processador Kernel esta  rodando com multiplos
        /// pacotes, False se nao.
        /// </returns>
        public bool IsMultiploPacote()
        {
            return m_isMultiploPacote;
        }

        /// <summary>
        /// Habilita ou não Multiplos pacotes.
        /// </summary>
        /// <param name="isHabilitado">
        /// True: se desejar habilitar 
        /// False : se desejar desabilitar.
        /// </param>
        public void SetMultiploPacote(bool isHabilitado)
        {
            // Stored only in this field; it reaches the block as bit 2 of the first byte.
            m_isMultiploPacote = isHabilitado;
        }
        
        /// <summary>
        /// Retorna se o Diagnostico esta Habilitado ou nao.
        /// </summary>
        /// <returns>True: se estiver habilitado, false: caso contrario.</returns>
        public bool IsDiagnosticoHabilitado()
        {
            return m_isDiagnosticoHabilitado;
        }

        /// <summary>
        /// Habilita o Diagnostico.
        /// </summary>
        /// <param name="isHabilitado">
        /// True: se desejar habilitar 
        /// False : se desejar desabilitar.
        /// </param>
        public void SetDiagnosticoHabilitado(bool isHabilitado)
        {
            // This flag also decides whether ReferenciaCruzada reports the diagnostic range and
            // whether SubstituirDrabevex changes it.
            m_isDiagnosticoHabilitado = isHabilitado;
        }

        /// <summary>
        /// Retorna a faixa de drabevexs de diagnostico.
        /// Esta faixa eh composta de bits que diz se a conexao
        /// com o respectivo endereço esta ok ou nao
        /// sendo do endereco x do primeiro byte ate o endereco x+179.
        /// A descricao dos bits e a seguinte.
        /// Bit igual "1" = todas as conexões OK
        /// Bit igual "0" = Algumas (ou todas) as conexões com problemas
        /// Bit 7 = Ponto 1
        /// Bit 6 = Ponto 2
	    /// Bit 5 = Ponto 3
	    /// Bit 4 = Ponto 4
	    /// Bit 3 = Ponto 5
	    /// Bit 2 = Ponto 6
	    /// Bit 1 = Ponto 7
	    /// Bit 0 = Ponto 8
        /// 2a. byte :
	    //  Bit 7 = Ponto 9
	    //  Bit 6 = Ponto 10
	    //  Bit 5 = Ponto 11
	    //  Bit 4 = Ponto 12
	    //  Bit 3 = Ponto 13
	    //  Bit 2 = Ponto 14
	    //  Bit 1 = Ponto 15
	    //  Bit 0 = Ponto 16
	    //  este sistema se repete indefinidamente a cada grupo de oito pontos
        /// </summary>
        /// <returns>Retorna a faixa de drabevexs de diagnostico.</returns>
        public Drabevex.KFaixaDrabevexPorByte GetFaixaDiagnostico()
        {
            // Returns a copy, so editing it never changes this record; use
            // SetDrabevexInicialDiagnostico or setTamanhoFaixaComRedundancia instead.
            return (KFaixaDrabevexPorByte)m_fopbDiagnostico.Clone();
        }

        /// <summary>
        /// Seta o drabevex Inicial
        /// </summary>
        /// <param name="oper">
        /// Drabevex desejado pelo usuario
        /// </param>
        /// <returns>
        /// True: se conseguir adiciona drabevex
        /// False: o contrario.
        /// </returns>
        public bool SetDrabevexInicialDiagnostico(Drabevex.KDrabevex oper)
        {
            //ver se o metodo checarrepresentacao nao para  cliente
            if (!GetConsistenciaOperInicialDiag().ConsisteDrabevex(oper))
            {
                // Only operands matching plain %M words or %TM table entries pass; anything else
                // returns false and leaves the range unchanged.
                return false;
            }

            //setar posicao de tabela caso drabevex seja tabela
            if (oper.IsPosicaoTabela())
            {
                // A table operand whose position is not 0 is moved to position 0, so position 7
                // becomes 0. This changes the caller's operand object.
                if (oper.GetPosicaoTabela() != 0)
                {
                    // If the operand refuses position 0, the call fails before the range is
                    // touched.
                    if (!oper.SetPosicaoTabela(0))
                        return false;
                }
            }

            //se o drabevex indexador n estiver associado a um indexado 
            if (oper.IsTabela() && !oper.IsPosicaoTabela())
            {
                //nao tem problema.  concatenar uma posicao 0 e ver se eh valido
                string strOper = oper.ToString();
                // A table operand with no position at all gets "[0]" appended and is reparsed; a
                // failed parse rejects it.
                strOper += "[0]";
                if (!oper.SetDrabevex(strOper, true))
                    return false;
            }

            // The range makes the final decision; the size is not changed by this call.
            if (!m_fopbDiagnostico.SetDrabevexInicial(oper))
                return false;

            return true;
        }

        //DECIDIU-SE QUE O TAMANHO DEVE SEMPRE SER ESTATICO....
        /// <summary>
        /// Seta o tamanho de acordo com a redundancia.
        /// </summary>
        /// <remarks>
        /// Seta o tamanho conforme a redundancia: se redundante, seta o dobro de bytes
        /// se nao redundante seta para metade.
        /// </remarks>
        /// <param name="isRedundante">
        /// True se redundante.
        /// False se nao redundante.
        /// </param>
        internal void setTamanhoFaixaComRedundancia(bool isRedundante)
        {
            // Redundant setups get 360 bytes, twice 180, and others get 180; the starting operand
            // is kept as it is.
            if (isRedundante)
            {
                //garantir que tamanho seja sempre o mesmo !!!
                m_fopbDiagnostico.SetTamanho((KSubRegParametrosGenericos.QTD_BYTES_DIAGNOSTICO_COM_REDUNDANCIA));
            }
            else
            {
                //garantir que tamanho seja sempre o mesmo !!!
                m_fopbDiagnostico.SetTamanho((KSubRegParametrosGenericos.QTD_BYTES_DIAGNOSTICO_SEM_REDUNDANCIA));
            }
        }

        /// <summary>
        ///Retorna as consistencia inicial do drabevex de diagnostico.
        /// </summary>
        /// <returns>
        /// Drabevexs %M e %TM para inicio do drabevex de diagnostico.
        /// </returns>
        public Drabevex.KConsisteDrabevex GetConsistenciaOperInicialDiag()
        {
            // Builds a new two-pattern list on every call: plain %M words and %TM table entries.
            Drabevex.KConsisteDrabevex pCons = new Drabevex.KConsisteDrabevex();
            pCons.AddstrDrabevex("%M0");
            pCons.AddstrDrabevex("%TM0[0]");
            return pCons;
        }

        /// <summary>
        /// Seta o parametro inicial do drabevex de diagnostico.
        /// </summary>
        /// <param name="stroper">
        /// Drabevex a ser colocado.
        /// </param>
        /// <returns>true se sucesso</returns>
        /// <returns>false se o drabevex eh inválido.</returns> 
        public bool SetDrabevexInicialDiagnostico(String stroper)
        {
            // The KDrabevex constructor turns the text into an operand, which then goes through
            // the same checks as the operand overload.
            return SetDrabevexInicialDiagnostico(new Drabevex.KDrabevex(stroper));
        }

        /// <summary>
        /// Retorna o numero de comunicacoes entre as mensagens.
        /// </summary>
        /// <returns>
        /// Retorna o numero de comunicacoes entre as mensagens.
        /// </returns>
        public byte GetNumeroComunicacoes()
        {
            return m_byNumeroComunicacoes;
        }

        /// <summary>
        /// Seta o numero de comunicacoes entre as mensagens.
        /// </summary>
        /// <param name="byValor">
        /// Numero de comunicacoes entre as mensagens a serem seta
        /// no campo
        /// </param>
        /// <returns>true se conseguir setar, false se o valor passado eh invalido</returns>
        public bool SetNumeroComunicacoes(byte byValor)
        {
            // Accepts 1..99 inclusive; for example, 0 and 100 return false and keep the previous
            // value.
            if (byValor > NUMERO_COMUNIC_MAX || byValor < NUMERO_COMUNIC_MIN)
                return false;
            m_byNumeroComunicacoes = byValor;
            return true;
        }

        /// <summary>
        /// Retorna o time out ao iniciar a conexão TCP.
        /// </summary>
        /// <returns>Retorna o time out ao iniciar a conexão TCP.</returns>
        public byte GetTimeOutTCP()
        {
            return m_byTimeOutInicialTCP;
        }

        /// <summary>
        /// Seta o time out ao iniciar a conexão TCP.
        /// </summary>
        /// <param name="byValor">
        /// Time out ao iniciar a conexão TCP.
        /// </param>
        /// <returns>
        /// true se conseguir setar, false se o valor passado eh inválido.
        /// </returns>
        public bool SetTimeOutTCP(byte byValor)
        {
            // Accepts 1..9 inclusive; 0 or 10 return false and leave the timeout unchanged.
            if (byValor > TIME_OUT_TCP_MAX || byValor < TIME_OUT_TCP_MIN)
                return false;
            m_byTimeOutInicialTCP = byValor;
            return true;
        }

        /// <summary>
        /// Retorna quantas vezes deve tentar efetuar a conexão.
        /// </summary>
        /// <returns>
        /// Quantas vezes deve tentar efetuar a conexão.
        /// </returns>
        public byte GetNumeroRetentativasTCP()
        {
            return m_byNumeroRetentativasTCP;
        }

        /// <summary>
        /// Seta o numero de retentativas da conexao TCP.
        /// </summary>
        /// <param name="byValor">
        /// Numero de Retentativas da conexao TCP a ser configurado pelo usuario
        /// </param>
        /// <returns>
        /// true se conseguir setar, false se o valor passado eh invalido.
        /// </returns>
        public bool SetNumeroRetentativasTCP(byte byValor)
        {
            // Accepts 1..9 retries; any value outside returns false and keeps the current count.
            if (byValor > NUMERO_RETENTATIVAS_TCP_MAX || byValor < NUMERO_RETENTATIVAS_TCP_MIN)
                return false;
            m_byNumeroRetentativasTCP = byValor;
            return true;
        }

        /// <summary>
        /// Retorna o valor de Timeout
        /// </summary>
        /// <returns>
        /// Tem quantos Minutos o programa espera para finalizar a conexão
        /// </returns>
        public byte GetTempoInatividade()
        {
            return m_byTempoInatividade;
        }

        /// <summary>
        /// Seta valor de Timeout.
        /// </summary>
        /// <param name="byValor">
        /// Tempo em Minutos que o programa deve esperar para finalizar a conexão.
        /// </param>
        /// <returns>
        /// true se conseguir setar, false se o valor passado eh invalido.
        /// </returns>
        public bool SetTempoInatividade(byte byValor)
        {
            // Only the lower bound of 1 is checked, and the byte type caps the value at 255, so 0
            // is the only rejected input.
            if (byValor < TIME_INATIVIDADE_MIN)
                return false;
            m_byTempoInatividade = byValor;
            return true;
        }

        /// <summary>
        /// Retorna o tempo de atraso do ACK em 100 ms.
        /// </summary>
        /// <returns>
        /// Tempo de atraso do ACK em 100 ms.
        /// </returns>
        public byte GetTempoAtrasoACK()
        {
            return m_byTempoAtrasoACK;
        }

        /// <summary>
        /// Seta o Tempo de atraso do ACK em 100ms.
        /// </summary>
        /// <param name="byTempoAtrasoACK">
        /// Tempo de atraso do ACK em 100ms.
        /// </param>
        /// <returns>
        /// true se conseguir setar, false se o valor passado eh invalido.
        /// </returns>
        public bool SetTempoAtrasoACK(byte byTempoAtrasoACK)
        {
            // Only the upper bound of 100 is checked, and a byte cannot be negative, so 0..100 is
            // accepted and 101..255 is rejected.
            if (byTempoAtrasoACK > TIME_ATRASO_ACK_MAX)
                return false;

            m_byTempoAtrasoACK = byTempoAtrasoACK;
            return true;
        }
        
    }//fim da classe KSubRegParametrosGenericos

}//namespace PelvaBex.Registro.ModuloC
