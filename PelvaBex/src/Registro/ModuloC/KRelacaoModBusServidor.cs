/*
 * Holds one entry of the Modbus server relation list. Each entry has a Modbus function, a starting
 * Modbus address, the controller operand range mapped to those addresses, an IP filter and mask,
 * and a byte-swap flag. Montar packs the entry into a fixed 22-byte block at a given position and
 * returns the position after it. Desmontar reads the same block back in the same order, so the two
 * methods and NUMERO_BYTES_POR_RELACAO must change together. The current function decides which
 * operands SetDrabevexInicial accepts and which mode SetFuncao gives the range, so set the
 * function before the operand.
 */
using System;
using Drabevex;
using PelvaBex;
using PelvaBex.Registro.ModuloC;

namespace PelvaBex.Registro.ModuloC
{
    /*
    //      TABELA DE CAMPOS approxima 22 bytes
    //  
    //      |-------------------------------|
    //      |         UShort(WORD)          |
    //      |-------------------------------|
    //      |         UShort(WORD)          |
    //      |-------------------------------|
    //      |         UShort(WORD)          |
    //      |-------------------------------|
    //      |         UShort(WORD)          |
    //      |-------------------------------|
    //      |           UShort(WORD)        |
    //      |-------------------------------|
    //      |           Byte(1)'    |       |
    //      |-------------------------------|
    //      |           UShort(WORD)        |
    //      |-------------------------------|
    //      |           UShort(WORD)        |
    //      |-------------------------------|
    */

    /// <summary>
    /// registro de relacao de modbus do cliente modC
    /// </summary>
    public class KRelacaoModBusServidor
    {
        //--------------CAMPOS DO KRELACAOMODBUSSERVIDOR-----------------
        //faixa de drabevexs  associados
        KFaixaDrabevexWordBit m_fopOper;

        //sequencia do registro
        byte m_byNumero;

        //funcao da mensagem
        KRelacaoModBusEscravo.TipoFuncaoModBusSlave m_tipoFuncao;

        //endereco inicial
        ushort m_wEnderecoModBus;

        //filtro de ip
        byte[] m_byAFiltroIP;

        //mascara de ip
        byte[] m_byAMascaraIP;

        //inverter bytes
        bool m_isSwap;

        //numero de bytes adicionais utilizados
        static readonly byte NUM_BYTES_RESERVADOS = 3;

        //numero de campos de cada ip
        static readonly byte NUM_CAMPOS_IP = 4;

        //numero de bytes necessarios para montar um registro na lista binaria!!
        public static readonly int NUMERO_BYTES_POR_RELACAO =
													1 + //numero
													1 + //funcao da mensagem
													2 + //endereco inicial modbus
													2 + //tamanho da faixa
													3 + //drabevex inicial
													1 + //posicao de tabela ou subdivisao
                                                    (NUM_CAMPOS_IP * 2) + //filtro ip e mascara ip
													1 + //swap
                                                    NUM_BYTES_RESERVADOS //bytes reservados
                                                   ;
        /// <summary>
        /// Equals the largest ushort value, the top of the 16-bit range that m_wEnderecoModBus can
        /// hold.
        /// </summary>
        public static readonly int NUMERO_MAXIMO_OPER_MODBUS = 65535;

        //-----------------------------
        //construtor


        public KRelacaoModBusServidor()
        {
            // Desmontar fills these arrays and this range in place, so all three must exist before
            // any block is read.
            m_fopOper = new KFaixaDrabevexWordBit();
            // Both IP arrays are exactly NUM_CAMPOS_IP (4) bytes long, one byte per dotted field,
            // and Montar and Desmontar copy exactly that many bytes each way.
            m_byAFiltroIP = new byte[NUM_CAMPOS_IP];
            m_byAMascaraIP = new byte[NUM_CAMPOS_IP];
            // ip, mascara, e porta zerados
            for (int i = 0; i < NUM_CAMPOS_IP; i++)
            {
                m_byAFiltroIP[i] = 0;
                m_byAMascaraIP[i] = 0;
            }
            SetFiltroIP("0.0.0.0");
            SetMascaraIP("0.0.0.0");
            //por enquanto n podemos confiar no construtor default do cast
            //valor inicial da faixa associada de drabevexs
            m_byNumero = 0;
            // The default function is Input Register (tfmbWordEntrada) with Modbus start address
            // 1; the field is assigned directly rather than through SetFuncao.
            m_tipoFuncao = KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada;
            m_wEnderecoModBus = 1;
            //valor inicial da faixa associada de drabevexs
            m_fopOper.SetDrabevexInicial("%M0");
            // The default range is one operand starting at %M0, set on the range object directly,
            // so the function-based check in SetDrabevexInicial does not run here.
            m_fopOper.SetTamanho(1);

            m_isSwap = false;
        }//fim de contrutor

        //-------------------------------
        //---FUNCOES DE IO E TOKEN-------

        //os metodos para persistencia abaixo,
        //depois de montar, retornam a posicao 
        //seguinte ao ultimo byte montado
        public int Montar(ref byte[] pby, int iPos)
        {
            //numero da relacao na lista e byte de funcao modbus
            pby[iPos] = m_byNumero; iPos++;
            // The enum value is stored as a single byte, and Desmontar casts that byte straight
            // back, so stored blocks depend on the enum keeping its numeric values.
            pby[iPos] = (byte)m_tipoFuncao; iPos++;
            //endereco inicial e faixa de drabevexs
            pby[iPos] = (byte)(m_wEnderecoModBus >> 8); iPos++;
            // The start address and the range size are both written high byte first; for example,
            // address 300 (0x012C) becomes the bytes 0x01 then 0x2C.
            pby[iPos] = (byte)m_wEnderecoModBus; iPos++;
            // Only the low 16 bits of the range size fit in these two bytes, so Desmontar can
            // restore sizes only up to 65535.
            pby[iPos] = (byte)(m_fopOper.GetTamanho() >> 8); iPos++;
            pby[iPos] = (byte)m_fopOper.GetTamanho(); iPos++;
            // Monta3b writes the starting operand and returns the next free position;
            // NUMERO_BYTES_POR_RELACAO counts three bytes for it.
            iPos = m_fopOper.GetDrabevexInicial().Monta3b(ref pby, iPos);
            // One extra byte follows the operand, and the function decides what it holds;
            // Desmontar later interprets it by the decoded operand's own kind.
            switch (m_tipoFuncao)
            {
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada:
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida:
                    //nao precisa de posicao de tabela mas sim de endereco de subdivisao
                    pby[iPos] = m_fopOper.GetDrabevexInicial().GetEnderecoSubdivisao(); iPos++;
                    break;
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada:
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida:
                default:
                    // Word functions, and any function value not listed above, store the operand's
                    // table position.
                    pby[iPos] = m_fopOper.GetDrabevexInicial().GetPosicaoTabela(); iPos++;
                    break;
            }

            //filtro ip
            for (int i = 0; i < NUM_CAMPOS_IP; i++)
            {
                // The filter comes first, then the mask, each as four bytes in array order, which
                // is the order Desmontar refills them.
                pby[iPos] = m_byAFiltroIP[i]; iPos++;
            }
            //mascara ip
            for (int i = 0; i < NUM_CAMPOS_IP; i++)
            {
                pby[iPos] = m_byAMascaraIP[i]; iPos++;
            }

            // In this flags byte only bit 1 (value 2) carries the swap setting; all other bits are
            // written as zero.
            byte byValor = 0;

            if (m_isSwap)
                byValor |= 2;

            pby[iPos++] = byValor;

            //por enquanto vou guardar espacos em branco para possiveis campos futuros
            for (int i = 0; i < NUM_BYTES_RESERVADOS; i++)
            {
                // Three zero bytes pad the block to 1+1+2+2+3+1+4+4+1+3 = 22 bytes, matching
                // NUMERO_BYTES_POR_RELACAO; Desmontar skips the same three.
                pby[iPos++] = 0;
            }

            //quando terminar montagem apontar para proximo
            return iPos;
        }
        //
        public int Desmontar(ref byte[] pby, int iPos)
        {
            // Reads exactly in Montar's order. pby must hold 22 bytes from iPos, or the indexing
            // throws IndexOutOfRangeException part way through, leaving earlier fields already
            // overwritten.
            m_byNumero = (byte)pby[iPos++];
            m_tipoFuncao = (KRelacaoModBusEscravo.TipoFuncaoModBusSlave)pby[iPos++];
            // Each big-endian pair is rebuilt as high * 256 + low; for example, bytes 0x01 and
            // 0x2C give 300.
            m_wEnderecoModBus = (ushort)(((int)pby[iPos] << 8) + (int)pby[iPos + 1]); iPos += 2;
            int sizeFaixaModBus = ((int)pby[iPos] << 8) + (int)pby[iPos + 1]; iPos += 2;
            // A fresh operand is decoded from its bytes and then completed from the following
            // position byte before it replaces the range's starting operand.
            Drabevex.KDrabevex oper = new Drabevex.KDrabevex();
            iPos = oper.Desmonta3b(ref pby, iPos);
            // For a table operand, the position byte is appended in decimal inside brackets; for
            // example, a byte of 5 adds "[5]" to the operand text.
            if (oper.IsTabela())
            {
                string strOper = string.Format("[{0}]", pby[iPos]);
                oper.SetDrabevex(oper.ToString() + strOper, true);
            }
            // For a subdivision operand, the last character of the text is replaced by the byte
            // written in hexadecimal, so 10 gives "a" and 16 gives "10".
            if (oper.IsSubdivisao())
            {
                string str = oper.ToString();
                str = str.Substring(0, str.Length - 1);
                str += Convert.ToString(pby[iPos], 16);
                oper.SetDrabevex(str, true);
            }
            // The position byte is consumed whether or not the operand used it, which keeps the IP
            // fields that follow aligned.
            iPos++;
            m_fopOper.SetDrabevexInicial(oper);
            // The size is applied after the operand, taken straight from the stored 16-bit value
            // with no check against the function.
            m_fopOper.SetTamanho(sizeFaixaModBus);

            //filtro ip
            for (int i = 0; i < NUM_CAMPOS_IP; i++)
            {
                m_byAFiltroIP[i] = (byte)pby[iPos++];
            }
            //mascara ip
            for (int i = 0; i < NUM_CAMPOS_IP; i++)
            {
                m_byAMascaraIP[i] = (byte)pby[iPos++];
            }

            //testando bit 1 do campo atribuindo valor a flag
            m_isSwap = Convert.ToBoolean(pby[iPos] & 2);

            iPos++;

            // The reserved bytes are skipped without being read, so their content never affects
            // the relation.
            iPos += NUM_BYTES_RESERVADOS;

            //quando terminar posicionar no proximo
            return iPos;
        }//desmontar(..)

        //-------------------------------
        //---METODOS publicos-------
        //
        /// <summary>
        /// retorna uma copia deste registro
        /// </summary>
        public KRelacaoModBusServidor Clone()
        {
            // MemberwiseClone copies the value fields: number, function, address and swap. The
            // three reference fields are replaced below, so the copy shares neither the range nor
            // the IP arrays with this record.
            KRelacaoModBusServidor registro = (KRelacaoModBusServidor)base.MemberwiseClone();

            registro.m_fopOper = (KFaixaDrabevexWordBit)m_fopOper.Clone();
            registro.m_byAFiltroIP = (byte[])m_byAFiltroIP.Clone();
            registro.m_byAMascaraIP = (byte[])m_byAMascaraIP.Clone();

            return registro;
        }
        //fim de clone

        /// <summary>
        /// faz a substituicao dos drabevexs passados por parametro
        /// </summary>
        public void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            // Replacement is delegated entirely to the operand range; the function, Modbus address
            // and IP fields are never touched.
            m_fopOper.Substituir(opcoes);
        }

        /// <summary>
        /// retorna o ip do filtro (inicial) da relacao
        /// </summary>
        public string GetFiltroIP()
        {
            // Text conversion in both directions goes through KRegistroComunicacao's static
            // helpers, so formatting and parsing rules live there.
            return KRegistroComunicacao.IpToString(m_byAFiltroIP);
        }

        /// <summary>
        /// seta o ip do filtro da mensagem
        /// </summary>
        public bool SetFiltroIP(string strIp)
        {
            // Returns the helper's success flag; the array is passed by ref, so whatever the
            // helper stores becomes the new filter.
            return KRegistroComunicacao.StringToIp(strIp, ref m_byAFiltroIP);
        }

        /// <summary>
        /// retorna a mascara de ip atraves de string
        /// </summary>
        public string GetMascaraIP()
        {
            return KRegistroComunicacao.IpToString(m_byAMascaraIP);
        }

        /// <summary>
        /// seta um mascara de uma ou mais mensagens
        /// </summary>
        public bool SetMascaraIP(string strIp)
        {
            return KRegistroComunicacao.StringToIp(strIp, ref m_byAMascaraIP);
        }

        /// <summary>
        /// retorna a sequencia da mensagem na lista de ModBus
        /// </summary>
        public byte GetNumero()
        {
            return m_byNumero;
        }

        /// <summary>
        /// seta a sequencia da mensagem na lista
        /// </summary>
        public void SetNumero(byte byValor)
        {
            m_byNumero = byValor;
        }

        /// <summary>
        /// retorna a funcao da mensagem
        /// </summary>
        public KRelacaoModBusEscravo.TipoFuncaoModBusSlave GetFuncao()
        {
            return m_tipoFuncao;
        }

        /// <summary>
        /// retorna o identificador de uma string definindo o codigo da funcao Modbus
        /// </summary>
        /// <param name="tipo">Tipo da funcao</param>
        /// <returns>String identificando o tipo da funcao ModBus Slave </returns>
        public static string GetNomeTipoFuncaoModBusSlave(KRelacaoModBusEscravo.TipoFuncaoModBusSlave tipo)
        {
            // Maps each function to the standard Modbus data table name; any other value yields
            // the fallback text instead of throwing.
            switch (tipo)
            {
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida:
                    return "Coil";
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida:
                    return "Holding Register";
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada:
                    return "Input Register";
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada:
                    return "Input Status";
                default:
                    return "TIPO INDEFINIDO";
            }
        }

        /// <summary>
        /// seta a funcao da mensagem modbus e o modo da faixa de drabevexs associada.
        /// </summary>
        public void SetFuncao(KRelacaoModBusEscravo.TipoFuncaoModBusSlave funcao)
        {
            m_tipoFuncao = funcao;

            // Word functions set the range mode to true and bit functions to false; any other
            // value leaves the mode as it was.
            switch (m_tipoFuncao)
            {
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada:
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida:
                    m_fopOper.SetModoFaixa(false);
                    break;
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada:
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida:
                    m_fopOper.SetModoFaixa(true);
                    break;
            }
        }//fim de SetFuncao(..)

        /// <summary>
        /// setar o endereco inicial modbus desta relacao modbus
        /// </summary>
        public void SetEnderecoModBus(ushort wEndereco)
        {
            m_wEnderecoModBus = wEndereco;
        }

        /// <summary>
        /// retorna o endereco inicial desta relacao modbus
        /// </summary>
        public ushort GetEnderecoModBus()
        {
            return m_wEnderecoModBus;
        }

        /// <summary>
        /// retorna a faixa de enderecos modbus desta relacao modbus
        /// </summary>
        public string GetFaixaEnderecoModBus()
        {
            // An empty string signals that the computed end lies below the start. Start 65535 with
            // size 2 wraps the end to 0, and start 1 with size 0 also gives end 0.
            if (GetEnderecoFinalModbus() < GetEnderecoModBus())
            {
                return "";
            }

            // The localized format text receives the start address as argument 0 and the end
            // address as argument 1.
            string str = string.Format(KStringTable.GetInstance().GetString("IDS_FAIXA_DRABEVEX"),
            m_wEnderecoModBus,
            GetEnderecoFinalModbus());

            return str;
        }

        /// <summary>
        /// Retorna sim se existir pelo menos um drabevex coincidente entre este registro e o recebido por parametro.
        /// Retorna nao caso contrario.
        /// </summary>
        public bool ContemOperModbus(KRelacaoModBusServidor relacao)
        {
            //se inicio de super contido no intervalo de recebe
            if (intervalo(m_wEnderecoModBus, relacao.GetEnderecoModBus(), GetEnderecoFinalModbus()))
            {
                // This branch fires when the other relation's start lies inside this relation's
                // inclusive range; for example, this 10..19 against other 15..30.
                return true;
            }

            //sei final de super contido no intervalo
            if (intervalo(m_wEnderecoModBus, relacao.GetEnderecoFinalModbus(), GetEnderecoFinalModbus()))
            {
                // This branch fires when the other relation's end lies inside this range; for
                // example, other 5..12 against this 10..19.
                return true;
            }

            //se este intervalo inteiro contido no recebido
            if (intervalo(relacao.GetEnderecoModBus(), m_wEnderecoModBus, relacao.GetEnderecoFinalModbus()))
            {
                // This range lies inside the other one; for example, this 10..12 against other
                // 5..20.
                return true;
            }

            // Reached when the two ranges share no address; for example, other 20..25 against
            // this 10..19.
            return false;
        }

        /// <summary>
        /// endereco final da relacao modbus
        /// </summary>
        private ushort GetEnderecoFinalModbus()
        {
            // The inclusive last address is start + size - 1, truncated to 16 bits. Start 10 with
            // size 10 gives 19, while start 65535 with size 2 wraps to 0.
            return (ushort)(m_wEnderecoModBus + m_fopOper.GetTamanho() - 1);
        }

        /// <summary>
        /// devolve se x esta contido no intervalo (x1, x2), ou seja, x1 <= x <= x2
        /// </summary>
        private bool intervalo(int x1, int x, int x2)
        {
            // Both bounds are inclusive, so an x equal to x1 or to x2 counts as inside.
            if (x > x2)
                return false;
            if (x1 > x)
                return false;
            return true;
        }

        /// <summary>
        /// se a palavra dever ser invertida
        /// </summary>
        public bool GetSwap()
        {
            return m_isSwap;
        }

        /// <summary>
        /// seta o swap (inverter palavras)
        /// </summary>
        public void SetSwap(bool isHabilitado)
        {
            m_isSwap = isHabilitado;
        }

        public KFaixaDrabevexWordBit GetFaixaOper()
        {
            // Returns a copy, so changes made to it never reach this relation; use SetTamanhoFaixa
            // or SetDrabevexInicial to change the range.
            return (KFaixaDrabevexWordBit)m_fopOper.Clone();
        }

        /// <summary>
        /// seta somente o tamanho da faixa de drabevexs associada a esta relacao
        /// </summary>
        public void SetTamanhoFaixa(ushort wTamanho)
        {
            // Only the size changes; the starting operand and the Modbus address stay as they are.
            m_fopOper.SetTamanho(wTamanho);
        }

        /// <summary>
        /// seta a drabevex inicial
        /// </summary>
        public bool SetDrabevexInicial(Drabevex.KDrabevex oper)
        {
            //ver se o metodo checarrepresentacao nao para  cliente
            if (!GetConsistenciaOperIncial().ConsisteDrabevex(oper))
            {
                //se o drabevex indexador n estiver associado a um indexado 
                if (oper.IsTabela() && !oper.IsPosicaoTabela())
                {
                    //nao tem problema.  concatenar uma posicao 0 e ver se eh valido
                    oper.SetDrabevex(oper.ToString() + "[0]");
                    // A rejected table operand without a position gets "[0]" appended and is
                    // checked again. This changes the caller's operand object even when the second
                    // check also fails.
                    if (!GetConsistenciaOperIncial().ConsisteDrabevex(oper))
                        return false;
                }
                else
                {//senao avortar
                    // Any other rejected operand returns false and leaves the current range
                    // untouched.
                    return false;
                }
            }

            // After the function-based check, the range itself makes the final decision, and its
            // result is returned unchanged.
            return m_fopOper.SetDrabevexInicial(oper);
        }//setDrabevexInicial

        /// <summary>
        /// setar a drabevex inicial
        /// </summary>
        public bool SetDrabevexInicial(string strOper)
        {
            Drabevex.KDrabevex oper = new Drabevex.KDrabevex();
            // Text that cannot be parsed as an operand is refused before the function-based check
            // runs.
            if (!oper.SetDrabevex(strOper, true))
            {
                return false;
            }

            return (SetDrabevexInicial(oper));
        }
        public Drabevex.KConsisteDrabevex GetConsistenciaOperIncial()
        {
            Drabevex.KConsisteDrabevex consOper = new Drabevex.KConsisteDrabevex();
            switch (GetFuncao())
            {
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada:
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida:
                    consOper.AddstrDrabevex("%M0.0");
                    consOper.AddstrDrabevex("%E0.0");
                    consOper.AddstrDrabevex("%A0.0");
                    break;
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordEntrada:
                case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida:
                    consOper.AddstrDrabevex("%M0");
                    consOper.AddstrDrabevex("%F0");
                    consOper.AddstrDrabevex("%I0");
                    consOper.AddstrDrabevex("%TM0[0]");
                    consOper.AddstrDrabevex("%TI0[0]");
                    consOper.AddstrDrabevex("%TF0[0]");
                    break;
            }
            return consOper;
        }
        
    }//class KRelacaoModBusServidor
}//namespace PelvaBex.Registro.ModuloC
