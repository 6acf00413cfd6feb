/*
 * Holds the settings of one Modbus master exchange and turns them into a fixed byte record and
 * back. SetFuncaoModBus derives two fields from the chosen function: the operand kind (coil or
 * register) and the function class. SetQuantidade, the operand setters and the validity checks all
 * switch on that function, so the function must be set first. SetQuantidade keeps the source and
 * destination ranges the same size. Montar and Desmontar read and write the fields in one fixed
 * order, and Desmontar restores the function before it calls SetQuantidade.
 */
using System;
using System.Text;
using Skin;
using MTUtil;

namespace PelvaBex.Registro.ModuloC
{
    public class KRelacaoModBusMestre
    {
        // FuncaoModBus -> TipoFuncaoModBusMestre -> TipoOperModBusMestre
        public enum FuncaoModBus
        {
            fmbFuncaoDesconhecida = 0,
            fmbLeNBitsSaida = 1,
            /// <summary>
            /// Values 1 to 6, 15, 16 and 23 are the standard Modbus function codes. Montar stores
            /// each value as one byte, so every value must stay below 256.
            /// </summary>
            fmbLeNBitsEntrada = 2,
            fmbLeNWordSaida = 3,
            fmbLeNWordEntrada = 4,
            fmbEscreve1BitSaida = 5,
            fmbEscreve1WordSaida = 6,
            fmbEscreveNBitsSaida = 15,
            fmbEscreveNWordSaida = 16,
            fmbEscreveLeNWordSaida = 23,
            /// <summary>
            /// fmbGenerico, fmbFuncaoDesconhecida and any unlisted value reach the default
            /// branches. For these, SetQuantidade accepts 0 to 252 items.
            /// </summary>
            fmbGenerico = 99
        };
        /// <summary>
        /// Set only by SetFuncaoModBus or by Desmontar, and written as the first byte of the
        /// record. Reordering the members changes the stored values.
        /// </summary>
        public enum TipoFuncaoModBusMestre
        {
            tfmbmLeitura,
            tfmbmEscrita,
            tfmbmEscritaN,
            tfmbmGenerico
        };
        /// <summary>
        /// Stored as one byte, so register is 0 and coil is 1.
        /// </summary>
        public enum TipoOperModBusMestre
        {
            tombmRegister,
            tombmCoil
        };

        /// <summary>
        /// This many zero bytes follow the pooling byte in Montar, and Desmontar skips the same
        /// count. Changing it changes the record size and the offset of every relation that
        /// follows.
        /// </summary>
        private static readonly Byte QTD_BYTES_RESERVA = 5;
        /// <summary>
        /// SetPooling rejects larger values.
        /// </summary>
        private static readonly Byte TEMPO_MAX_POOLING = 200;

        private TipoFuncaoModBusMestre m_tfmbmTipoFuncao;
        private Byte m_byEnderecoSlaveModBus;
        private FuncaoModBus m_fmbFuncaoModBus;
        /// <summary>
        /// Kept one higher than the stored value: Montar writes it minus 1 and Desmontar adds 1
        /// back. Example: 40 is stored as 0x00 0x27. A value of 0 is stored as 0xFF 0xFF; when read
        /// back, 65535 + 1 is truncated to 0.
        /// </summary>
        private UInt16 m_wEnderecoOperModBus;
        private TipoOperModBusMestre m_tombmTipoOper;
        /// <summary>
        /// The size of this range is the item count that GetQuantidade reports.
        /// </summary>
        private KFaixaDrabevexWordBit m_fopwbOrigem = new KFaixaDrabevexWordBit();
        private KFaixaDrabevexWordBit m_fopwbDestino = new KFaixaDrabevexWordBit();
        /// <summary>
        /// Its size is set to 2 here, and SetQuantidade never changes it.
        /// </summary>
        private Drabevex.KFaixaDrabevex m_fopStatus = new Drabevex.KFaixaDrabevex();
        private Byte m_byPooling;

        public KRelacaoModBusMestre()
        {
            m_tfmbmTipoFuncao = TipoFuncaoModBusMestre.tfmbmLeitura;
            m_byEnderecoSlaveModBus = 1;
            m_fmbFuncaoModBus = FuncaoModBus.fmbFuncaoDesconhecida;
            m_wEnderecoOperModBus = 0;
            m_tombmTipoOper = TipoOperModBusMestre.tombmRegister;

            m_fopwbOrigem.SetDrabevexInicial("%M0");
            m_fopwbOrigem.SetTamanho(1);

            m_fopwbDestino.SetDrabevexInicial("%M0");
            m_fopwbDestino.SetTamanho(1);

            m_fopStatus.SetDrabevexInicial("%M0");
            m_fopStatus.SetTamanho(2);

            m_byPooling = 0;
        }
        /// <summary>
        /// Maps a function code to its display text. fmbFuncaoDesconhecida and unlisted codes get
        /// "TIPO INDEFINIDO".
        /// </summary>
        public static string GetNomeTipoFuncaoModBusMestre(FuncaoModBus tipo)
        {

            switch (tipo)
            {
                case FuncaoModBus.fmbLeNBitsEntrada:
                    return "Leitura de Input";
                case FuncaoModBus.fmbLeNBitsSaida:
                    return "Leitura de Coil";
                case FuncaoModBus.fmbLeNWordEntrada:
                    return "Leitura de Input Register";
                case FuncaoModBus.fmbLeNWordSaida:
                    return "Leitura de Holding Register";
                case FuncaoModBus.fmbEscreve1BitSaida:
                    return "Escrita de 1 Coil";
                case FuncaoModBus.fmbEscreve1WordSaida:
                    return "Escrita de 1 Holding Register";
                case FuncaoModBus.fmbEscreveNBitsSaida:
                    return "Escrita de N Coil";
                case FuncaoModBus.fmbEscreveNWordSaida:
                    return "Escrita de N Holding Register";
                case FuncaoModBus.fmbEscreveLeNWordSaida:
                    return "Leitura/Escrita de N Holding Register";
                case FuncaoModBus.fmbGenerico:
                    return "Função Genérica";
            }

            return "TIPO INDEFINIDO";
        }

        public FuncaoModBus GetFuncaoModBus()
        {
            return this.m_fmbFuncaoModBus;
        }
        /// <summary>
        /// Does not recheck the current quantity or operands against the new function. Callers must
        /// set the function before the quantity and operands, because those setters validate
        /// against it.
        /// </summary>
        public void SetFuncaoModBus(FuncaoModBus funcao)
        {
            m_fmbFuncaoModBus = funcao;

            // The four bit functions (1, 2, 5 and 15) use coils. Every other code, including 23
            // and 99, uses registers.
            switch (m_fmbFuncaoModBus)
            {
                case FuncaoModBus.fmbEscreve1BitSaida:
                case FuncaoModBus.fmbEscreveNBitsSaida:
                case FuncaoModBus.fmbLeNBitsEntrada:
                case FuncaoModBus.fmbLeNBitsSaida:
                    m_tombmTipoOper = TipoOperModBusMestre.tombmCoil;
                    break;
                default:
                    m_tombmTipoOper = TipoOperModBusMestre.tombmRegister;
                    break;
            }

            // Example: 15 gives tfmbmEscritaN. Code 23 is not listed here, so it falls to
            // tfmbmGenerico, and so do 99 and 0.
            switch (m_fmbFuncaoModBus)
            {
                case FuncaoModBus.fmbLeNBitsEntrada:
                case FuncaoModBus.fmbLeNBitsSaida:
                case FuncaoModBus.fmbLeNWordEntrada:
                case FuncaoModBus.fmbLeNWordSaida:
                    m_tfmbmTipoFuncao = TipoFuncaoModBusMestre.tfmbmLeitura;
                    break;
                case FuncaoModBus.fmbEscreve1BitSaida:
                case FuncaoModBus.fmbEscreve1WordSaida:
                    m_tfmbmTipoFuncao = TipoFuncaoModBusMestre.tfmbmEscrita;
                    break;
                case FuncaoModBus.fmbEscreveNBitsSaida:
                case FuncaoModBus.fmbEscreveNWordSaida:
                    m_tfmbmTipoFuncao = TipoFuncaoModBusMestre.tfmbmEscritaN;
                    break;
                default:
                    m_tfmbmTipoFuncao = TipoFuncaoModBusMestre.tfmbmGenerico;
                    break;
            }
        }
        public Byte GetEnderecoModBus()
        {
            return this.m_byEnderecoSlaveModBus;
        }
        public void SetEnderecoModBus(Byte endereco)
        {
            m_byEnderecoSlaveModBus = endereco;
        }
        public void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            m_fopwbOrigem.Substituir(opcoes);
            m_fopwbDestino.Substituir(opcoes);
            m_fopStatus.Substituir(opcoes);
        }
        /// <summary>
        /// Fills the localized format with the first and last address. Example: start 100 with 10
        /// items shows 100 and 109.
        /// </summary>
        public string GetFaixaDrabevexModBus()
        {
            string s = string.Format(
                KStringTable.GetInstance().GetString("IDS_FAIXA_DRABEVEX"), 
                m_wEnderecoOperModBus,
                this.GetDrabevexoFinalModbus()
        );
            return s;
        }
        private UInt16 GetDrabevexoFinalModbus()
        {
            // The sum is cast back to UInt16 and wraps. Start 65535 with 2 items gives 0. Start 0
            // with quantity 0 gives 65535.
            return (UInt16)(m_wEnderecoOperModBus + (UInt16)GetQuantidade() - (UInt16)1);
        }
        public UInt16 GetDrabevexModBus()
        {
            return this.m_wEnderecoOperModBus;
        }
        /// <summary>
        /// Accepts any value and always reports success.
        /// </summary>
        public bool SetDrabevexModBus(UInt16 wEndereco)
        {
            m_wEnderecoOperModBus = wEndereco;

            return true;
        }
        public TipoOperModBusMestre GetTipoOperModbus()
        {
            return this.m_tombmTipoOper;
        }
        public UInt16 GetQuantidade()
        {
            return (UInt16)m_fopwbOrigem.GetTamanho();
        }
        /// <summary>
        /// The allowed counts are 1 to 2000 for bit reads, 1 to 125 for word reads, 1 to 1976 for
        /// bit writes and 1 to 123 for word writes. Single writes need exactly 1. Generic, code 23
        /// and unknown functions accept 0 to 252. If the count is rejected, both ranges keep their
        /// old size.
        /// </summary>
        public bool SetQuantidade(UInt16 wQtd)
        {
            switch (m_fmbFuncaoModBus)
            {
                case FuncaoModBus.fmbLeNBitsEntrada:
                case FuncaoModBus.fmbLeNBitsSaida:
                    if (wQtd > 2000 || wQtd < 1)
                        return false;
                    break;

                case FuncaoModBus.fmbEscreve1BitSaida:
                case FuncaoModBus.fmbEscreve1WordSaida:
                    if (wQtd != 1)
                        return false;
                    break;

                case FuncaoModBus.fmbLeNWordEntrada:
                case FuncaoModBus.fmbLeNWordSaida:
                    if (wQtd > 125 || wQtd < 1)
                        return false;
                    break;

                case FuncaoModBus.fmbEscreveNBitsSaida:
                    if (wQtd > 1976 || wQtd < 1)
                        return false;
                    break;

                case FuncaoModBus.fmbEscreveNWordSaida:
                    if (wQtd > 123 || wQtd < 1)
                        return false;
                    break;

                case FuncaoModBus.fmbGenerico:
                default:

                    if (wQtd > 252)
                        return false;

                    break;
            }

            // Both ranges are resized together, so the destination always holds as many items as
            // the source.
            m_fopwbOrigem.SetTamanho(wQtd);
            m_fopwbDestino.SetTamanho(wQtd);

            return true;
        }

        // Origens
        public bool SetOperInicialOrigem(Drabevex.KDrabevex oper)
        {
            // Read functions take their data from the slave, so they have no local source, and
            // setting one is refused.
            switch (m_fmbFuncaoModBus)
            {
                // Bloqueados
                case FuncaoModBus.fmbLeNBitsEntrada:
                case FuncaoModBus.fmbLeNBitsSaida:
                case FuncaoModBus.fmbLeNWordEntrada:
                case FuncaoModBus.fmbLeNWordSaida:
                    return false;
            }

            // The operand must match one of the templates for the current function before the
            // range start changes.
            if (!GetConsistenciaOperInicialOrigem().ConsisteDrabevex(oper))
                return false;

            return m_fopwbOrigem.SetDrabevexInicial(oper);
        }
        /// <summary>
        /// Bit-write functions accept the bit-addressed templates with a .0 suffix. All other
        /// functions, including generic and unknown ones, accept the four word templates.
        /// </summary>
        public Drabevex.KConsisteDrabevex GetConsistenciaOperInicialOrigem()
        {
            Drabevex.KConsisteDrabevex polConsiste = new Drabevex.KConsisteDrabevex();

            switch (m_fmbFuncaoModBus)
            {
                case FuncaoModBus.fmbEscreve1BitSaida:
                case FuncaoModBus.fmbEscreveNBitsSaida:
                    polConsiste.AddstrDrabevex("%M0.0");
                    polConsiste.AddstrDrabevex("%E0.0");
                    polConsiste.AddstrDrabevex("%A0.0");
                    break;

                case FuncaoModBus.fmbEscreve1WordSaida:
                case FuncaoModBus.fmbEscreveNWordSaida:
                default:
                    polConsiste.AddstrDrabevex("%M0");
                    polConsiste.AddstrDrabevex("%D0");
                    polConsiste.AddstrDrabevex("%TM0");
                    polConsiste.AddstrDrabevex("%TD0");
                    break;
            }

            return polConsiste;
        }


        // Destino
        public bool SetOperInicialDestino(Drabevex.KDrabevex oper)
        {
            // Write functions send local data to the slave, so they have no local destination, and
            // setting one is refused.
            switch (m_fmbFuncaoModBus)
            {
                // Bloqueados
                case FuncaoModBus.fmbEscreve1BitSaida:
                case FuncaoModBus.fmbEscreve1WordSaida:
                case FuncaoModBus.fmbEscreveNBitsSaida:
                case FuncaoModBus.fmbEscreveNWordSaida:
                    return false;
            }

            if (!GetConsistenciaOperInicialDestino().ConsisteDrabevex(oper))
                return false;

            return m_fopwbDestino.SetDrabevexInicial(oper);
        }
        /// <summary>
        /// The word case allows only the %M and %D templates, which is narrower than the source
        /// check.
        /// </summary>
        public Drabevex.KConsisteDrabevex GetConsistenciaOperInicialDestino()
        {
            Drabevex.KConsisteDrabevex polConsiste = new Drabevex.KConsisteDrabevex();

            switch (m_fmbFuncaoModBus)
            {
                case FuncaoModBus.fmbLeNBitsEntrada:
                case FuncaoModBus.fmbLeNBitsSaida:
                    polConsiste.AddstrDrabevex("%M0.0");
                    polConsiste.AddstrDrabevex("%E0.0");
                    polConsiste.AddstrDrabevex("%A0.0");
                    break;
                case FuncaoModBus.fmbLeNWordEntrada:
                case FuncaoModBus.fmbLeNWordSaida:
                default:
                    polConsiste.AddstrDrabevex("%M0");
                    polConsiste.AddstrDrabevex("%D0");
                    break;
            }

            return polConsiste;
        }

        public KFaixaDrabevexWordBit GetFaixaOrigem()
        {
            // Returns a result of Clone instead of the field itself.
            return (KFaixaDrabevexWordBit)m_fopwbOrigem.Clone();
        }
        public KFaixaDrabevexWordBit GetFaixaDestino()
        {
            return (KFaixaDrabevexWordBit)m_fopwbDestino.Clone();
        }
        /// <summary>
        /// The status operand is not checked against the function or any template.
        /// </summary>
        public bool SetOperInicialStatus(Drabevex.KDrabevex oper)
        {
            return m_fopStatus.SetDrabevexInicial(oper);
        }
        public Drabevex.KFaixaDrabevex GetFaixaOperStatus()
        {
            return this.m_fopStatus.Clone();
        }

        // Pooling
        public Byte GetPooling()
        {
            return this.m_byPooling;
        }
        /// <summary>
        /// A rejected value leaves the previous one in place.
        /// </summary>
        public bool SetPooling(Byte byPooling)
        {
            if (byPooling > TEMPO_MAX_POOLING)
                return false;

            m_byPooling = byPooling;

            return true;
        }

        /// <summary>
        /// Uses the same blocked list as SetOperInicialDestino, so the two must change together.
        /// </summary>
        public bool IsFaixaDestinoValida()
        {
            switch (m_fmbFuncaoModBus)
            {
                // Bloqueados
                case FuncaoModBus.fmbEscreve1BitSaida:
                case FuncaoModBus.fmbEscreve1WordSaida:
                case FuncaoModBus.fmbEscreveNBitsSaida:
                case FuncaoModBus.fmbEscreveNWordSaida:
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Uses the same blocked list as SetOperInicialOrigem.
        /// </summary>
        public bool IsFaixaOrigemValida()
        {
            switch (m_fmbFuncaoModBus)
            {
                // Bloqueados
                case FuncaoModBus.fmbLeNBitsEntrada:
                case FuncaoModBus.fmbLeNBitsSaida:
                case FuncaoModBus.fmbLeNWordEntrada:
                case FuncaoModBus.fmbLeNWordSaida:
                    return false;
            }

            return true;
        }


        // @salvar
        internal int Montar(ref Byte[] pby, int iPos)
        {
            pby[iPos++] = ((Byte)m_tfmbmTipoFuncao);
            pby[iPos++] = (Byte)this.m_byEnderecoSlaveModBus;

            pby[iPos++] = (Byte)m_fmbFuncaoModBus;
            // The high byte comes before the low byte, and the address is stored one lower than
            // held.
            pby[iPos++] = (Byte)((((m_wEnderecoOperModBus - 1) & 0xFF00) >> 8));
            pby[iPos++] = (Byte)((m_wEnderecoOperModBus - 1) & 0x00FF);
            pby[iPos++] = (Byte)m_tombmTipoOper;
            // The item count is the source size, stored high byte first.
            pby[iPos++] = (Byte)(((m_fopwbOrigem.GetTamanho()) & 0xFF00) >> 8);
            pby[iPos++] = (Byte)(m_fopwbOrigem.GetTamanho() & 0x00FF);

            // Source, destination and status operands are written in this order, and Desmontar
            // reads them back in the same order.
            iPos = m_fopwbOrigem.GetDrabevexInicial().Monta4b(ref pby, iPos);
            iPos = m_fopwbDestino.GetDrabevexInicial().Monta4b(ref pby, iPos);
            iPos = m_fopStatus.GetDrabevexInicial().Monta2b(ref pby, iPos);

            pby[iPos++] = (Byte)m_byPooling;

            // The padding bytes are always zero.
            for (int i = 0; i < QTD_BYTES_RESERVA; i++)
                pby[iPos++] = 0;

            return iPos;
        }
        // @salvar
        internal int Desmontar(ref Byte[] pby, int iPos)
        {
            m_tfmbmTipoFuncao = (TipoFuncaoModBusMestre)pby[iPos++];
            m_byEnderecoSlaveModBus = (Byte)pby[iPos++];

            m_fmbFuncaoModBus = (FuncaoModBus)(pby[iPos++]);
            m_wEnderecoOperModBus = (UInt16)((pby[iPos] << 8) + pby[iPos + 1] + 1);
            iPos += 2;

            m_tombmTipoOper = (TipoOperModBusMestre)(pby[iPos++]);
            // SetQuantidade runs after the function byte is read, so it applies that function's
            // limits. If the stored count is out of range, it returns false, which is ignored
            // here, and the ranges keep their earlier size.
            SetQuantidade((UInt16)((pby[iPos] << 8) + pby[iPos + 1]));
            iPos += 2;

            // The same KDrabevex object is filled for the source and then again for the
            // destination.
            Drabevex.KDrabevex oper = new Drabevex.KDrabevex();
            iPos = oper.Desmonta4b(ref pby, iPos);
            m_fopwbOrigem.SetDrabevexInicial(oper);

            iPos = oper.Desmonta4b(ref pby, iPos);
            m_fopwbDestino.SetDrabevexInicial(oper);

            // The status operand is decoded into the range's current start operand and then set
            // back.
            oper = m_fopStatus.GetDrabevexInicial();
            iPos = oper.Desmonta2b(ref pby, iPos);
            m_fopStatus.SetDrabevexInicial(oper);
            
            m_byPooling = (Byte)(pby[iPos++]);

            // The reserve bytes are skipped without being read.
            for (int i = 0; i < QTD_BYTES_RESERVA; i++)
                iPos++;

            return iPos;
        }

        // @clonar
        public KRelacaoModBusMestre Clone()
        {
            // MemberwiseClone copies references to the three ranges, so each is replaced with the
            // result of its own Clone.
            KRelacaoModBusMestre bRet = (KRelacaoModBusMestre)MemberwiseClone();
            bRet.m_fopStatus = m_fopStatus.Clone();
            bRet.m_fopwbDestino = (KFaixaDrabevexWordBit)m_fopwbDestino.Clone();
            bRet.m_fopwbOrigem = (KFaixaDrabevexWordBit)m_fopwbOrigem.Clone();
            return bRet;
        }

    }
}
