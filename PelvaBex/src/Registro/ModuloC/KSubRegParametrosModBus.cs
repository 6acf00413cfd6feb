/*
 * Holds the Modbus protocol parameters of the Ethernet module: an enable flag, an RTU flag, a
 * communications count, and the start of a fixed 14-byte operand range for disabling relations.
 * The record plugs into KSubRegistroInterfaceEthernet through overrides. montarEspecializado
 * writes a 13-byte block, and desmontarEspecializado reads it back in the same order; each returns
 * the next position. Only the range's starting operand is stored, and its size is always restored
 * as 14. The range is cross-referenced only while the protocol is enabled, but operand replacement
 * applies to it in every case.
 */
using System;
using Drabevex;
using PelvaBex;
using PelvaBex.Registro.ModuloC;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.Registro.ModuloC
{
    /// <summary>
    /// Esta classe representa o sub-registro de parametros ModBus.
    /// </summary>
    /*  Tabela de parametros ModBus ( 14 bytes + 2 bytes Reservado = 16 bytes)*         
    *      |---------------------------------------|
    *      | Byte 1 - 1 Byte 2 - 2                 |    
    *      |---------------------------------------|
    *      |         Byte/Num.Comunicacao   3      |
    *      |---------------------------------------|  
    *      | Byte/Habilita|     OP_3B     | OP_3B      |  
    *      |---------------------------------------|
    *      | Byte/TamaFaixa L | Byte/TamaFaixa H   |
    *      |---------------------------------------|   *      
    *      |     Byte/ - Reservado                 |   
    *      |---------------------------------------|
    *      |     Byte - Reservado                  |
    *      |---------------------------------------|
    *      |     2Bytes - Reservados               |
    *      |---------------------------------------|
    *      |     2Bytes - Reservados               |
    *      |---------------------------------------|
    *      
    * Significado dos Campos do registro.     
    * ---------------------------------------
    * | [1] bit/Alnet II: 
    * |   - isProtocolomodBus Habilitado 
    *    0 : Desabilita Protocolo modBus 
    *    1 : Habilita Protocolo modBus    
    * | -------------------------------------
    * | [1] bit/RTU: 
    * |   - isProtocoloRTU
    *    0 : Desabilita Protocolo RTU.
    *    1 : Habilita Protocolo RTU
    *     ...........................       
    * | Byte/Numero de Comunicacoes: 
    * |   - byNumeroComunicacoes 
    *     Campo que indica o numero de mensagens que
    *     o processador kernel envia a cada x milisegundos,
    *     onde x esta contido entre os valores 1 até 99     
    *     valores default = 8 
    * | -------------------------------------
    * | Byte/Habilita Desabilita Relações:
    * |   - isDiagnosticoHabilitado
    *    0 : Desabilita Desabilita Relações.
    *    1 : Habilita Desabilita Relações 
    * | -------------------------------------
    * | Byte/Posicao Drabevex 3Bytes:
    * |   - fopDesabilitaRelacoes
    *       Campo que indica o Drabevex Indexador de Inicio  
    *       onde a faixa de drabevexs de diagnostico sera guardada.
    * | -------------------------------------
    * | Byte/Tamanho da Faixa :2 Bytes
    * |   - fopDesabilitaRelacoes
    *      A faixa vale 14
    * | -------------------------------------
    * | Byte/Reservado :
    * |   Campo reservado para futuro uso.
    *       
   */

    /// <summary>
    /// Descrição do sub-registro em classe OO
    /// </summary>
    public class KSubRegParametrosModBus: KSubRegistroInterfaceEthernet
    {
        /// <summary>
        /// Quantidade de Bytes da faixa de Drabevexs do Desabilitar Relacoes.
        /// </summary>
        public static readonly int QTD_BYTES_FAIXA_DESABILITA_RELACOES = 14;


        /// <summary>
        /// Maximo valor permitido para o campo numero de comunicacoes.
        /// </summary>
        public static readonly int NUMERO_COMUNIC_MAX = 99;

        /// <summary>
        /// Minimo valor permitido para o campo numero de comunicacoes.
        /// </summary>
        public static readonly int NUMERO_COMUNIC_MIN = 1;

        /// <summary>
        /// Porta ModBus Inválida Configurada.
        /// </summary>
        public static readonly int PORTA_PADRAO_MODBUS_INVALIDA = 405;

        /// <summary>
        /// Numero de bytes reservados a futuros campos.
        /// </summary>
        public static readonly int NUMERO_BYTES_RESERVADO = 8;
        
        #region #Internal Fields#

        /// <summary>
        /// Both flags share the first block byte: bit 0 is protocol enabled, bit 1 is RTU.
        /// </summary>
        bool m_isProtocoloModBusHabilitado;
        bool m_isProtocoloRTU;
        /// <summary>
        /// Communications count, accepted as 1..99 by its setter; the default is 8.
        /// </summary>
        byte m_byNumeroComunicacoes;
        //faixa de drabevexs de habilitcao de rels/arq  associados
        Drabevex.KFaixaDrabevexPorByte m_fopbDesabilitaRelacoes;

        #endregion #Internal Fields#

        /// <summary>
        /// Construtor default
        /// A faixa de diaganostico inclui a drabevex %M0:14.
        /// </summary>
        public KSubRegParametrosModBus()
        {
            //colocar valores default
            //inicializar sub-registro
            m_isProtocoloModBusHabilitado = true;
            // Defaults are protocol enabled, RTU off and 8 communications, all inside the ranges
            // the setters enforce.
            m_isProtocoloRTU = false;
            m_byNumeroComunicacoes = 8;
            // The default range starts at %M0 and is 14 bytes long. It is set directly, not
            // through SetDrabevexInicialDesabilitaRelacoes.
            m_fopbDesabilitaRelacoes = new Drabevex.KFaixaDrabevexPorByte();
            m_fopbDesabilitaRelacoes.SetDrabevexInicial("%M0");
            m_fopbDesabilitaRelacoes.SetTamanho(QTD_BYTES_FAIXA_DESABILITA_RELACOES);
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.GetIDSubRegistro()"/>
        public override KSubRegistroInterfaceEthernet.SubRegistroEthernet GetIDSubRegistro()
        {
            return KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreProtocoloModBus;
        }


        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.VerificarRegistro(KListaDeOcorrVerificacao)"/>
        public override void VerificarRegistro(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista)
        {
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.ReferenciaCruzada(KXRefLista)"/>
        public override void ReferenciaCruzada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
        {
            // Reported only while the protocol is enabled, as a write-access entry for the
            // parameters screen with the error occurrence type.
            if (m_isProtocoloModBusHabilitado)
            {
                KXRefUnitModC xrefUnitM = new KXRefUnitModC();
                xrefUnitM.TipoOcorrencia = KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
                xrefUnitM.SetTela(KTelasModCMToolXE.TelasModuloC.tmcParametros);
                xrefUnitM.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                xrefUnitM.SetObservacao("Faixa de drabevexs de desabilitação de relações ModBus");
                // The entry receives the whole 14-byte range, both start operand and size.
                xrefUnitM.SetFaixaDrabevex(m_fopbDesabilitaRelacoes);
                // Adicionando na lista
                xrefLista.Add(xrefUnitM);
            }
        }


        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.SubstituirDrabevex(KOpcoesSubstituicao)"/>
        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            // Unlike the cross-reference, replacement runs whether or not the protocol is enabled.
            m_fopbDesabilitaRelacoes.Substituir(opcoes);
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.desmontarEspecializado(Byte[]&, int)"/>
        protected override int desmontarEspecializado(ref byte[] pby, int iPos)
        {
            // First byte: bit 0 is enable and bit 1 is RTU; bits 2 to 7 are ignored on reading.
            m_isProtocoloModBusHabilitado = Convert.ToBoolean(pby[iPos] & 0x1);
            m_isProtocoloRTU = Convert.ToBoolean(pby[iPos] & 0x2);
            iPos++;

            // The count is taken as stored, without the 1..99 check that SetNumeroComunicacoes
            // applies.
            m_byNumeroComunicacoes = pby[iPos++];
            //faixa desabilitar Relacoes
            //copiar os 3 primeiros bytes pegando os quatro bits mais significativos
            KDrabevex oper = new KDrabevex();
            // Desmonta3b decodes the start operand and returns the position just after its bytes.
            iPos = oper.Desmonta3b(ref pby, iPos);
            // The operand is applied without the %M consistency check.
            m_fopbDesabilitaRelacoes.SetDrabevexInicial(oper);
            // The block has no size field, so the size is always reset to 14 here, whatever the
            // range held before.
            m_fopbDesabilitaRelacoes.SetTamanho(QTD_BYTES_FAIXA_DESABILITA_RELACOES);
            //agora bytes reservados
            iPos += NUMERO_BYTES_RESERVADO;
            //return proximo
            return iPos;            
        }

        /// <inheritdoc cref="KSubRegistroInterfaceEthernet.montarEspecializado(Byte[]&, int)"/>
        protected override int montarEspecializado(ref byte[] pby, int iPos)
        {
            // The flags byte is built bit by bit; for example, enabled with RTU gives 0x1 | 0x2 =
            // 0x03, and enabled alone gives 0x01.
            byte byCampo = 0;
            if (m_isProtocoloModBusHabilitado)
            {
                byCampo |= 0x1;
            }
            if (m_isProtocoloRTU)
            {
                byCampo |= 0x2;
            }
            pby[iPos++] = byCampo ;
            // The count follows the flags directly. Then come the start operand and
            // NUMERO_BYTES_RESERVADO (8) zero bytes, with no size field: 1+1+3+8 = 13 bytes.
            pby[iPos++] = m_byNumeroComunicacoes;
            //faixa Desabilitar Relacoes
            iPos = m_fopbDesabilitaRelacoes.GetDrabevexInicial().Monta3b(ref pby, iPos);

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
            KSubRegParametrosModBus clone;
            // MemberwiseClone copies the flags and the count; the range is then replaced by its
            // own clone, so the copy does not share it.
            clone = (KSubRegParametrosModBus) base.MemberwiseClone();
            // ok, pegar todos os campos copiar realmente os que falta aqui
            clone.m_fopbDesabilitaRelacoes = (Drabevex.KFaixaDrabevexPorByte)m_fopbDesabilitaRelacoes.Clone();
            return clone;
        }

        /// <summary>
        /// Retorna se o ProtocoloModBus esta Habilitado ou nao.
        /// </summary>
        /// <returns>true: Se o Campo estiver habilitado, false se nao.</returns>
        public bool IsProtocoloModBusHabilitado()
        {
            return m_isProtocoloModBusHabilitado;
        }

        /// <summary>
        /// Habilita o Protocolo modBus.
        /// </summary>
        /// <param name="isHabilitado">
        /// True: se desejar habilitar 
        /// False : se desejar desabilitar.
        /// </param>
        public void SetProtocoloModBusHabilitado(bool isHabilitado)
        {
            // This flag also decides whether ReferenciaCruzada reports the relation-disabling
            // range.
            m_isProtocoloModBusHabilitado = isHabilitado;
        }


        /// <summary>
        /// Retorna se esta habilitado Protocolo RTU.
        /// </summary>
        /// <returns>
        /// True: se estiver habilitado, false se Protocolo estiver Padrao.
        /// </returns>
        public bool IsProtocoloRTU()
        {
            return m_isProtocoloRTU;
        }

        /// <summary>
        /// Habilita Protocolo RTU
        /// </summary>
        /// <param name="isHabilitado">
        /// True: se desejar habilitar 
        /// False : se desejar desabilitar.
        /// </param>
        public void SetProtocoloRTU(bool isHabilitado)
        {
            // Stored only in this field; it reaches the block as bit 1 of the first byte.
            m_isProtocoloRTU = isHabilitado;
        }

        /// <summary>
        /// Retorna a faixa de drabevexs de Desabilitar Relacoes.
        /// Esta faixa eh composta de bits que diz se a conexao
        /// com o respectivo endereço esta ok ou nao
        /// sendo do endereco x do primeiro byte ate o endereco x+13.
        /// A descricao dos bits e a seguinte.
        /// Bit igual "1" = todas as conexões OK
        /// Bit igual "0" = Algumas (ou todas) as conexões com problemas
        /// Bit 7 = Rel  PLC 8
        /// Bit 6 = Rel  PLC 7
        /// Bit 5 = Rel  PLC 6
        /// Bit 4 = Rel  PLC 5
        /// Bit 3 = Rel  PLC 4
        /// Bit 2 = Rel  PLC 3
        /// Bit 1 = Rel  PLC 2
        /// Bit 0 = Rel  PLC 1
        /// 2a. byte :
        ///  Bit 7 = Arquivo  PLC 8
        ///  Bit 6 = Arquivo  PLC 7
        ///  Bit 5 = Arquivo  PLC 6
        ///  Bit 4 = Arquivo  PLC 5
        ///  Bit 3 = Arquivo  PLC 4
        ///  Bit 2 = Arquivo  PLC 3
        ///  Bit 1 = Arquivo  PLC 2
        ///  Bit 0 = Arquivo  PLC 1
        /// 3a. byte :
        ///  Bit 7 = Rel Server
        /// </summary>
        /// <returns>Retorna a faixa de drabevexs Desabilita Relacoes.</returns>
        public Drabevex.KFaixaDrabevexPorByte GetFaixaDesabilitaRelacoes()
        {
            // Returns a copy, so changes made to it never reach this record.
            return (KFaixaDrabevexPorByte)m_fopbDesabilitaRelacoes.Clone();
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
        public bool SetDrabevexInicialDesabilitaRelacoes(Drabevex.KDrabevex oper)
        {
            //ver se o metodo checarrepresentacao nao para  cliente
            if (!GetConsistenciaOperInicialDesabilitaRelacoes().ConsisteDrabevex(oper))
            {
                // Only operands matching the plain %M pattern pass; any other operand returns
                // false and leaves the range unchanged.
                return false;
            }

            // The range makes the final decision, and its size stays at whatever it already holds.
            if (!m_fopbDesabilitaRelacoes.SetDrabevexInicial(oper))
                return false;

            return true;
        }

        /// <summary>
        /// Retorna as consistencia inicial do drabevex Desabilitar Relacoes.
        /// </summary>
        /// <returns>
        /// Drabevex %M para inicio da faixa de desabilitar relacoes.
        /// </returns>
        public Drabevex.KConsisteDrabevex GetConsistenciaOperInicialDesabilitaRelacoes()
        {
            // Builds a new one-pattern list on every call; only plain %M words are allowed.
            Drabevex.KConsisteDrabevex pCons = new Drabevex.KConsisteDrabevex();
            //so pode ser usado em memória normal.....
            pCons.AddstrDrabevex("%M0");
            return pCons;
        }

        /// <summary>
        /// Seta o parametro inicial do drabevex Desabilitar Relacoes.
        /// </summary>
        /// <param name="stroper">
        /// Drabevex a ser colocado.
        /// </param>
        /// <returns>true se sucesso</returns>
        /// <returns>false se o drabevex eh inválido.</returns> 
        public bool SetDrabevexInicialDesabilitaRelacoes(String stroper)
        {
            // The KDrabevex constructor turns the text into an operand, which then passes through
            // the same %M check.
            return SetDrabevexInicialDesabilitaRelacoes(new Drabevex.KDrabevex(stroper));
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
            // Accepts 1..99 inclusive; for example, 0 or 100 return false and keep the previous
            // count.
            if (byValor > NUMERO_COMUNIC_MAX ||
                byValor < NUMERO_COMUNIC_MIN)
                return false;
            m_byNumeroComunicacoes = byValor;
            return true;
        }

    }//fim da classe KSubRegParametrosModBus

}//namespace PelvaBex.Registro.ModuloC
