/*
 * Models one slave relation: a one-based Modbus start address, a function that says whether bits
 * or 16-bit registers are exchanged and in which direction, and a CPU operand range. The function
 * decides which operands are accepted and whether the range is kept in bit or word form.
 * KFaixaDrabevexWordBit turns the Modbus quantity into a count of operands. Desmonta and Monta
 * read and write one relation record in the binary configuration, turning the zero-based stored
 * address into a one-based one and back.
 */
using System;
using Drabevex;
using MTUtil;
using PelvaBex.Registro.ModuloC;
using PelvaBex;

namespace PelvaBex.Registro.ModuloC
{
	/// <summary>
	/// Esta classe implementa os lados escravos das rels ModBus.
    /// Esse Lado não deve ser confundido com o cliente, ficando da seguinte
    /// forma: Cliente Mestre Host e cliente Escravo CPU Slave
	/// </summary>
	public class KRelacaoModBusEscravo
    {
        //declaração da Constante NUM_BYTES_RESERVADOS
        private static readonly byte NUM_BYTES_RESERVADOS = 2;
        /// <summary>
        /// Construtor
        /// </summary>
        public KRelacaoModBusEscravo()
        {
            m_wEnderecoModBus = 0;
            // The enum has no member with value 0, so the function is set explicitly to mark the
            // relation as empty.
            m_tfmbsFuncaoRelacao = TipoFuncaoModBusSlave.tfmbDesconhecida;
        }

        /// <summary>
        /// Retorna a variável m_wEnderecoModBus
        /// </summary>
        public ushort GetEnderecoModBus() 
        {
            return m_wEnderecoModBus; 
        }
        /// <summary>
        /// Seta o conteúdo da variável m_wEnderecoModBus
        /// </summary>
        public void SetEnderecoModBus(ushort wEndereco)
        {
            m_wEnderecoModBus = wEndereco;
        }

        /// <summary>
        /// Retorna os endereços da faixa em String
        /// </summary>
        public string GetFaixaEnderecoModBus()
        {
            // The format comes from the string table. The end address is the start plus the size
            // minus one.
            string strFaixa =String.Format(KStringTable.GetInstance().
                GetString("IDS_FAIXA_DRABEVEX"),m_wEnderecoModBus, 
                GetEnderecoFinalModbus());
            return (strFaixa);
        }

        /// <summary>
        /// Verifica se a nossa faixa do Modbus escravo contém a do slave que esta sendo 
        /// passado no parâmetro
        /// </summary>
        public bool ContemOperModbus(KRelacaoModBusEscravo relacao)
        {
            // True when the other relation's first or last address lies inside this range, with
            // both ends included. If this range is 10 to 17, another range of 15 to 20 matches
            // because 15 is inside, while 18 to 25 does not match.
            if (intervalo(
                    m_wEnderecoModBus,
                    relacao.GetEnderecoModBus(),
                    GetEnderecoFinalModbus())
                )
                return true;
            if (intervalo(
					m_wEnderecoModBus,
					relacao.GetEnderecoFinalModbus(),
                    GetEnderecoFinalModbus())
                )
                return true;
				
            return false;
        }

        /// <summary>
        /// Retorna o último endereço da faixa
        /// </summary>
        private ushort GetEnderecoFinalModbus()
        {
            // For example, start 10 with size 8 gives 17. The sum is cast to ushort, so it wraps
            // past 65535.
            return (ushort)(m_wEnderecoModBus + m_fopwbRelacao.GetTamanho() - 1);
        }

        /// <summary>
        /// Verifica se teve sobreposição de faixadeendereços
        /// </summary>
        private bool intervalo(int x1, int x, int x2)
        {
            if ((x >= x1) && (x <= x2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Efetua a substituição dos drabevexs da relação de acordo
        /// com os parâmetros passados
        /// </summary>
        public void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            m_fopwbRelacao.Substituir(opcoes);
        }

        /// <summary>
        /// Retorna a faixa de Drabevex da Relação
        /// </summary>
        public KFaixaDrabevexWordBit GetFaixaOper()
        {
            // Returns a copy, so changes to it do not reach the relation. The size is changed
            // through SetTamanhoFaixa instead.
            return (KFaixaDrabevexWordBit)m_fopwbRelacao.Clone();
        }

        /// <summary>
        /// Seta o tamanho da faixa de drabevex da Relação
        /// </summary>
        public void SetTamanhoFaixa(ushort wTamanho)
        {
            m_fopwbRelacao.SetTamanho(wTamanho);
        }

        public bool SetDrabevexInicial(string strOper)
        {
            KDrabevex operInicial = new KDrabevex();
            // The text must parse, match one of the patterns allowed for the current function and,
            // for bit functions, have a subdivision address of zero. Any failure returns false
            // before the range is changed.
            if (!operInicial.SetDrabevex(strOper))
            {
                return false;
            }

            KConsisteDrabevex coInicial = GetConsistenciaOperInicial();

            if (!coInicial.ConsisteDrabevex(operInicial))
            {
                return false;
            }

            switch (GetFuncao())
            {
                case TipoFuncaoModBusSlave.tfmbBitsEntrada:
                case TipoFuncaoModBusSlave.tfmbBitsSaida:
                    {
                        if (operInicial.GetEnderecoSubdivisao() != 0)
                        {
                            return false;
                        }
                        break;
                    }
            }

            return m_fopwbRelacao.SetDrabevexInicial(operInicial);
        }

        public KConsisteDrabevex GetConsistenciaOperInicial()
        {
            KConsisteDrabevex consisteOper = new KConsisteDrabevex();

            // Bit functions accept only the bit-addressed patterns, and word functions only the
            // word patterns. For the unknown function no pattern is added.
            switch (GetFuncao())
            {

                case TipoFuncaoModBusSlave.tfmbBitsEntrada:
                case TipoFuncaoModBusSlave.tfmbBitsSaida:
                    {
                        consisteOper.AddstrDrabevex("%M0.0");
                        consisteOper.AddstrDrabevex("%E0.0");
                        consisteOper.AddstrDrabevex("%A0.0");

                        
                        break;
                    }
                case TipoFuncaoModBusSlave.tfmbWordEntrada:
                case TipoFuncaoModBusSlave.tfmbWordSaida:
                    {
                        consisteOper.AddstrDrabevex("%M0");
                        consisteOper.AddstrDrabevex("%D0");
                        consisteOper.AddstrDrabevex("%TM0");
                        consisteOper.AddstrDrabevex("%TD0");
                        

                        break;
                    }
            }
            return consisteOper;
        }

        /// <summary>
        /// Metodo que retorna o atributo m_tfmbsFuncaoRelacao
        /// </summary>
        public TipoFuncaoModBusSlave GetFuncao()
        {
            return m_tfmbsFuncaoRelacao;
        }
        /// <summary>
        /// Método que seta o atributo m_tfmbsFuncaoRelacao
        /// </summary>
        public void SetFuncao(TipoFuncaoModBusSlave funcao)
        {
            m_tfmbsFuncaoRelacao = funcao;
            // Switching to a bit function rewrites the initial operand in bit form, and switching
            // to a word function rewrites it in word form, through SetModoFaixa. The unknown
            // function leaves the operand as it is.
            switch (m_tfmbsFuncaoRelacao)
            {
                default:
                    break;
                case TipoFuncaoModBusSlave.tfmbBitsEntrada:
                case TipoFuncaoModBusSlave.tfmbBitsSaida:
                    m_fopwbRelacao.SetModoFaixa(false);
                    break;
                case TipoFuncaoModBusSlave.tfmbWordEntrada:
                case TipoFuncaoModBusSlave.tfmbWordSaida:
                    m_fopwbRelacao.SetModoFaixa(true);
                    break;
            }
        }

        /// <summary>
        /// Método que retorna o nome da função em String para ser exibido
        /// no ListView das relações
        /// </summary>
        public static string GetNomeTipoFuncaoModBusSlave(TipoFuncaoModBusSlave tipo)
        {
            // Any value outside the enum gets the fixed text TIPO INDEFINIDO.
            switch (tipo)
            {
                case TipoFuncaoModBusSlave.tfmbBitsEntrada:
                    return "Input";
                case TipoFuncaoModBusSlave.tfmbBitsSaida:
                    return "Coil";
                case TipoFuncaoModBusSlave.tfmbDesconhecida:
                    return "Desconhecido";
                case TipoFuncaoModBusSlave.tfmbWordEntrada:
                    return "Input Register";
                case TipoFuncaoModBusSlave.tfmbWordSaida:
                    return "Holding Register";
                default:
                    return "TIPO INDEFINIDO";
            }
        }

        /// <summary>
        /// Método responsável por copiar os dados de um buffer para o objeto
        /// em questão.
        /// </summary>
        /// <param name="pby">Array de Bytes</param>
        /// <param name="iPos">indice para o array de Bytes</param>
        /// <returns>
        /// retorna a posição  no qual parou de copiar para o 
        /// array de bytes, representado na variável IPos
        /// </returns>
        public int Desmonta(ref byte[] pby, int iPos)
        {
            // The stored address is zero-based, high byte first, so bytes 0x00 0x09 give address
            // 10. The size follows in two more bytes, also high byte first.
            m_wEnderecoModBus = (ushort)((((int)pby[iPos]) << 8) +
                (int)(pby[iPos + 1]) + 1);
            iPos += 2;
            int wTamanhoFaixa = (((int)pby[iPos]) << 8) + (int)(pby[iPos + 1]);
            iPos += 2;
            KDrabevex operInicial = new KDrabevex();
            operInicial = m_fopwbRelacao.GetDrabevexInicial();
            iPos = operInicial.Desmonta3b(ref pby, iPos);
            // The operand is set before the size so that SetTamanho converts the new size using
            // the new operand's type. In the other order, SetDrabevexInicial would recompute the
            // base size from the old size.
            m_fopwbRelacao.SetDrabevexInicial(operInicial);

            m_fopwbRelacao.SetTamanho(wTamanhoFaixa);
            for (int i = 0; i < NUM_BYTES_RESERVADOS; i++)
			{
                iPos++;//0
			}
            return (iPos);
        }
        public int Monta(ref byte[] pby, int iPos)
        {
            // Writes the address minus one, high byte first, so address 10 becomes 0x00 0x09. The
            // size is GetTamanho, which is the Modbus quantity, not the operand count.
            pby[iPos++] = (byte)((m_wEnderecoModBus-1) >> 8);
            pby[iPos++] = (byte)(m_wEnderecoModBus-1);
            pby[iPos++] = (byte)(m_fopwbRelacao.GetTamanho() >> 8);
            pby[iPos++] = (byte)(m_fopwbRelacao.GetTamanho());

            iPos = m_fopwbRelacao.GetDrabevexInicial().Monta3b(ref pby, iPos);
            for (int i = 0; i < NUM_BYTES_RESERVADOS; i++)
            {
                pby[iPos++] = 0;
            }
            return (iPos);
        }

        /// <summary>
        /// Enumerador com os tipos de Funções ModBus Implementados
        /// </summary>
        public enum TipoFuncaoModBusSlave
        {
            /// <summary>
            /// Numbering starts at 1, and tfmbDesconhecida marks an unused slot in the channel's
            /// table.
            /// </summary>
            tfmbBitsEntrada = 1,
            tfmbBitsSaida = 2,
            tfmbWordEntrada = 3,
            tfmbWordSaida = 4,
            tfmbDesconhecida = 5
        }
        public KRelacaoModBusEscravo Clone()
        {
            KRelacaoModBusEscravo rmesCopia = (KRelacaoModBusEscravo)this.MemberwiseClone();
            // The range is cloned, so the copy has its own range object.
            rmesCopia.m_fopwbRelacao =(KFaixaDrabevexWordBit)this.m_fopwbRelacao.Clone();
            return (rmesCopia);
        }
        private ushort m_wEnderecoModBus;
        private TipoFuncaoModBusSlave m_tfmbsFuncaoRelacao;
        private KFaixaDrabevexWordBit m_fopwbRelacao = new KFaixaDrabevexWordBit();
    }

    /// <summary>
    /// Keeps the range size in Modbus units, bits or registers, and passes the base class a size
    /// counted in operands.
    /// </summary>
    public class KFaixaDrabevexWordBit : KFaixaDrabevex
    {
        public KFaixaDrabevexWordBit()
            : base()
        {
            m_iTamanhoFaixaWordBit = 1;
        }

        public override int GetTamanho()
        {
            return m_iTamanhoFaixaWordBit;
        }

        public override bool SetTamanho(int iTam)
        {
            m_iTamanhoFaixaWordBit = iTam;

            // For operands that are not subdivided and not of type toT, the operand's byte size is
            // rounded up to whole 16-bit words, and the Modbus size is divided by that and rounded
            // up. For example, a 4-byte operand takes 2 words, so 5 registers need 3 operands. In
            // every other case the base size equals the Modbus size.
            if ((GetDrabevexInicial().GetTipo() != KDrabevex.TipoDrabevex.AL_NOP)
                && (!GetDrabevexInicial().IsSubdivisao()))
            {
                int iQtdBytesWord = KDrabevex.GetQtdBytesOper(
                    GetDrabevexInicial().GetTipo()) / 2;
                
                if (Convert.ToBoolean(KDrabevex.GetQtdBytesOper(
                    GetDrabevexInicial().GetTipo()) % 2))
                    iQtdBytesWord++;

                int iTamanho = m_iTamanhoFaixaWordBit / iQtdBytesWord;
                if (Convert.ToBoolean(m_iTamanhoFaixaWordBit % iQtdBytesWord))
                    iTamanho++;
                base.SetTamanho(iTamanho);
            }
            else
            {
                base.SetTamanho(m_iTamanhoFaixaWordBit);
            }
                
            return true;
        }

        public override bool SetDrabevexInicial(KDrabevex opOperInicial)
        {
            base.SetDrabevexInicial(opOperInicial);
            // Recomputes the base size from the stored Modbus size for the new operand's type.
            return SetTamanho(GetTamanho());
        }
        //Método que realiza a comparação de um objeto de uma classe com objeto passado
        //por parâmetro
        public override bool Equals(object obj)
        {
            // Equality and the hash code look only at the Modbus size, so two ranges of equal size
            // but different operands compare equal. Because both use the same field, they stay
            // consistent for hashing.
            if (obj == null || GetType() != obj.GetType()) 
                return false; 
            KFaixaDrabevexWordBit fopw = (KFaixaDrabevexWordBit )obj;
            return (this.m_iTamanhoFaixaWordBit == fopw.m_iTamanhoFaixaWordBit);
        }
        //Retorna um int que representa o HashCode deste Objeto
        public override int GetHashCode()
        {
            return (this.m_iTamanhoFaixaWordBit);
        }

        /// <summary>
        /// Método que realiza o clone desse objeto
        /// </summary>
        public override KFaixaDrabevex Clone()
        {
            KFaixaDrabevexWordBit fopwdCopia = (KFaixaDrabevexWordBit)this.MemberwiseClone(); ;
            return (fopwdCopia);
        }

        public void SetModoFaixa(bool isWord)
        {
            KDrabevex operInicial = new KDrabevex();
            operInicial = GetDrabevexInicial().Clone();

            string strNewDrabevex = operInicial.ToString();
            // An operand with no text is left unchanged.
            if (strNewDrabevex == "")
                return;

            // Word form drops the last two characters of a subdivided operand, so %M0.0 becomes
            // %M0. Bit form appends .0 to a whole operand, so %M0 becomes %M0.0. An operand
            // already in the requested form is only parsed and set again.
            if (isWord)
            {
                if(operInicial.IsSubdivisao())
                    strNewDrabevex = strNewDrabevex.Remove(strNewDrabevex.Length - 2, 2);
            }
            else
            {
                if (!operInicial.IsSubdivisao())
                {
                    strNewDrabevex += ".0";
                }
                
            }
            operInicial.SetDrabevex(strNewDrabevex, true);
            // Going through SetDrabevexInicial recomputes the base size for the changed operand.
            SetDrabevexInicial(operInicial);

        }

        private int m_iTamanhoFaixaWordBit;
    }
}
