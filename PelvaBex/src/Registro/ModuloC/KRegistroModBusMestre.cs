/*
 * Holds the CPU's Modbus master channels in a list keyed by serial channel number and forwards
 * checking, cross reference and operand substitution to each channel in list order. The binary
 * record is a channel count byte and three reserved zero bytes, followed by each channel as
 * KCanalModbusMestre reads and writes it. Channels are added with CriaCanal, read and replaced as
 * copies with GetCanal and SetCanal, and removed with DeletaCanal.
 */
using System;
using System.Collections;
using Drabevex;
using MTUtil;
using PelvaBex.Verificador;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Registro.ModuloC;
using PelvaBex;

namespace PelvaBex.Registro.ModuloC
{
    /// <summary>
    /// Summary description for KRegistroModBusMestre.
    /// </summary>
    public class KRegistroModBusMestre : KRegistro
    {
        /// <summary>
        /// Reserved bytes after the channel count. They are skipped on read and written as zero.
        /// </summary>
        private static readonly byte RESERVA_REG_MODBUS = 3;
        
        private ArrayList m_Canais = new ArrayList();

        public KRegistroModBusMestre()
            : base()
        {
        }

        /// <digest>
        /// Verifica os relacionamentos ModBus como mas de cada canal modbus
        /// não deve existir sobreposições para isso deve-se verificar as faixas
        /// com a entrada e saída bit a bit e depois das entradas e saída word a word
        /// de uma determinada relação
        /// </digest>
        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
            for (int i = 0; i < m_Canais.Count; i++)
            {
                ((KCanalModbusMestre)m_Canais[i]).VerificarCanal(ocorrLista);
            }
            return;
        }

        /// <summary>
        /// Efetua a Consistencia das tabelas e gera a lista de Ocorrencias da Referência
        /// Cruzada
        /// </summary>
        public override void ReferenciaCruzada(KXRefLista xrefLista)
        {
            for (int i = 0; i < m_Canais.Count; i++)
            {
                ((KCanalModbusMestre)m_Canais[i]).ReferenciaCruzada(xrefLista);
            }
        }

        /// <summary>
        /// Efetua a substituição dos drabevexs das tabelas de Modbus
        /// </summary>
        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            for (int i = 0; i < m_Canais.Count; i++)
            {
                ((KCanalModbusMestre)m_Canais[i]).SubstituirDrabevex(opcoes);
            }
        }

        /// <summary>
        /// Esse método tem como objetivo retornar um identificador para
        /// que o registro seja identificado na hora de salvar o arquivo da CPU
        /// </summary>
        public override IDRegistrosModC GetIDRegistro()
        {
            return KRegistro.IDRegistrosModC.idRegRegModBusMestre;
        }

        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {
            byte byNumCanais = pby[iPos++];

            for (int i = 0; i < RESERVA_REG_MODBUS; i++)
            {
                iPos++; //0
            }

            // The list is cleared only after the header is read, then rebuilt in stored order.
            // Channel numbers found in the data are not checked for duplicates.
            m_Canais.Clear();
            
            //Número de Canais
            for (int i = 0; i < byNumCanais; i++)
            {
                KCanalModbusMestre cModBus = new KCanalModbusMestre();
                iPos = cModBus.Desmontar(ref pby, iPos);
                m_Canais.Add(cModBus);
            }
            return (iPos);
        }


        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            // The count is stored in a single byte, so the list must stay within 255 channels to
            // be read back in full.
            pby[iPos++] = (byte)(m_Canais.Count);
            for (int i = 0; i < RESERVA_REG_MODBUS; i++)
            {
                pby[iPos++] = 0; //0
            }
            for (int i = 0; i < m_Canais.Count; i++)
            {
                iPos = ((KCanalModbusMestre)m_Canais[i]).Montar(ref pby, iPos);
            }
            return (iPos);
        }

        public override KRegistro Clone()
        {
            KRegistroModBusMestre rmmCopia = (KRegistroModBusMestre)this.MemberwiseClone();
            // The copy gets its own list, so adding or removing channels in one leaves the other's
            // list as it is.
            rmmCopia.m_Canais = (ArrayList )this.m_Canais.Clone();
            for (int i = 0; i < m_Canais.Count; i++)
            {
                rmmCopia.m_Canais[i] = ((KCanalModbusMestre)m_Canais[i]).Clone();
            }
            return (rmmCopia);
        }

        /// <summary>
        /// Retorna o canal através do parâmetro (byNumCanal)
        /// </summary>
        public bool GetCanal(byte byNumCanal, ref KCanalModbusMestre canal)
        {
            // Returns a copy of the first channel with that number. When no channel matches, false
            // is returned and canal is left as it was.
            for (int i = 0; i < m_Canais.Count; i++)
            {
                if (byNumCanal ==
                    ((KCanalModbusMestre)m_Canais[i]).GetNumeroCanalSerial())
                {
                    canal = (KCanalModbusMestre)(((KCanalModbusMestre)m_Canais[i]).Clone());
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Seta um determinado canal através do parâmetro byNumCanal
        /// </summary>
        public bool SetCanal(byte byNumCanal, KCanalModbusMestre canal)
        {
            // Replaces only an existing channel, with a copy of the given one. A new number must
            // first be added with CriaCanal.
            for (int i = 0; i < m_Canais.Count; i++)
            {
                if (byNumCanal ==
                    ((KCanalModbusMestre)m_Canais[i]).GetNumeroCanalSerial())
                {
                    m_Canais[i] = (KCanalModbusMestre )canal.Clone();
                    return true;
                }
            }
            return false;
        }

        public bool CriaCanal(byte byNumCanal)
        {
            // Rejects a number that is already in the list, so channels created here keep unique
            // numbers.
            for (int i = 0; i < m_Canais.Count; i++)
            {
                if (byNumCanal ==
                    ((KCanalModbusMestre)m_Canais[i]).GetNumeroCanalSerial())
                {
                    return false;
                }
            }

            KCanalModbusMestre cModbusNew = new KCanalModbusMestre();
            cModbusNew.SetNumeroCanalSerial(byNumCanal);

            m_Canais.Add(cModbusNew);
            return true;
        }

        /// <summary>
        /// Método que permite remover um canal
        /// </summary>
        public bool DeletaCanal(byte byNumCanal)
        {
            // Builds a new list without any channel of that number. It returns true even when no
            // channel matched.
            ArrayList temp = new ArrayList();
            for (int i = 0; i < m_Canais.Count; i++)
            {
                if (byNumCanal !=
                    ((KCanalModbusMestre)m_Canais[i]).GetNumeroCanalSerial())
                {
                    temp.Add((KCanalModbusMestre)m_Canais[i]);
                }
            }
            m_Canais = temp;  
            return true;
        }

    }
}
