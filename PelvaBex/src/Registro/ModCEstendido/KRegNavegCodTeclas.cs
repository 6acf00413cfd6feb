/*
 * Keeps the navigation keys and codes of each display screen and converts them to and from a
 * binary register. The screens are KRegTelasIxmeria.CTelaIxmeria objects: SetTelas or
 * ImportarArquivo copies them in from a KRegTelasIxmeria, and GetTelas writes the keys and codes
 * back into a KRegTelasIxmeria with the same number of screens. Each screen takes ten bytes in the
 * register, after a reserved block and a two-byte count.
 */
using System;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;
using PelvaBex.Registro.ModuloC;
using System.Collections;


namespace PelvaBex.Registro.ModCEstendido
{
    /// <summary>
    /// KRegNavegCodTeclas
    /// </summary>
    public class KRegNavegCodTeclas : KRegistro
    {
        /// <summary>
        /// Zero bytes at the start of the register, before the screen count.
        /// </summary>
        static private readonly byte RESERVA_REG_TELAS_ST = 58;

        public KRegNavegCodTeclas()
        {
        }

        //
        // Métodos a serem sobre-escritos pelas classes filhas
        //

        /// <summary>
        /// Efetua a análise dos parâmetros contidos no registro
        /// </summary>
        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
        }

        /// <summary>
        /// Calcula a referência cruzada para a classe/drabevex específico
        /// </summary>
        public override void ReferenciaCruzada(KXRefLista xrefLista)
        {
        }

        /// <summary>
        /// Substitui o drabevex.
        /// </summary>
        public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
        }

        public override IDRegistrosModC GetIDRegistro()
        {
            return IDRegistrosModC.idRegC2NavegacaoTeclas;
        }

        //
        // Métodos para transferência de dados do Modulo C
        //

        /// <summary>
        /// Desmonta o registro a partir das informações em formato ST
        /// </summary>
        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {
            // Unlike KRegCamposSt, the reserved block comes first and the count after it, high
            // byte first.
            m_lstTelas.Clear();
            iPos += RESERVA_REG_TELAS_ST;
            int iQtdArqAdicionais = (pby[iPos] << 8) + pby[iPos + 1];
            iPos += 2;

            KRegTelasIxmeria.CTelaIxmeria telaIxmeria = null;

            // The buffer must hold ten bytes per screen after the count; otherwise the indexing
            // throws IndexOutOfRangeException.
            for (int x = 0; x < iQtdArqAdicionais; x++)
            {
                telaIxmeria = new KRegTelasIxmeria.CTelaIxmeria();
                // Byte 0 holds a nibble for the up key and one for the down key; bytes 1 and 2 are
                // the up and down key bytes.
                byte auxUp00 = (byte)((pby[iPos] >> 4) & 0x0F);
                byte auxUp01 = (byte)(pby[iPos] & 0x0F);
                iPos++;
                telaIxmeria.SetTeclaUp((ushort)((auxUp00) << 8 | (pby[iPos])));
                iPos++;
                telaIxmeria.SetTeclaDown((ushort)((auxUp01) << 8 | (pby[iPos])));
                iPos++;
                // Bytes 3 to 5 repeat that layout for the select and escape keys.
                byte auxUp10 = (byte)((pby[iPos] >> 4) & 0x0F);
                byte auxUp11 = (byte)(pby[iPos] & 0x0F);
                iPos++;
                telaIxmeria.SetTeclaSel((ushort)((auxUp10) << 8 | (pby[iPos])));
                iPos++;
                telaIxmeria.SetTeclaEsc((ushort)((auxUp11) << 8 | (pby[iPos])));
                iPos++;

                // Byte 6 splits into cod1 in the high nibble and cod2 in the low one; bytes 7 to 9
                // are cod3 to cod5.
                telaIxmeria.SetCod1((byte)((pby[iPos] >> 4) & 0x0F));
                telaIxmeria.SetCod2((byte)(pby[iPos] & 0x0F));
                iPos++;
                telaIxmeria.SetCod3((pby[iPos]));
                iPos++;
                telaIxmeria.SetCod4((pby[iPos]));
                iPos++;
                telaIxmeria.SetCod5((pby[iPos]));
                iPos++;
                m_lstTelas.Add(telaIxmeria.Clone());
            }
            return iPos;
        }

        /// <summary>
        /// Monta o registro contendo as informações e guarda estas na forma que é lida pelo ST
        /// </summary>
        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            // Reserva de 58 bytes que não sei para que servem
            for (int x = 0; x < RESERVA_REG_TELAS_ST; x++)
            {
                pby[iPos++] = 0;
            }

            // Grava o número de arquivos contidos neste registro
            pby[iPos++] = (byte)(m_lstTelas.Count >> 8);
            // The low byte of the count follows the high byte: 300 screens give 0x01 then 0x2C.
            pby[iPos++] = (byte)(m_lstTelas.Count);

            for (int x = 0; x < m_lstTelas.Count; x++)
            {
                // Nesta posição esta contida a chave de navegação para cima e baixo
                KRegTelasIxmeria.CTelaIxmeria tela = (m_lstTelas[x]) as KRegTelasIxmeria.CTelaIxmeria;

                ushort teclaUp = tela.GetTeclaUp();
                ushort teclaDown = tela.GetTeclaDown();
                ushort teclaSel = tela.GetTeclaSel();
                ushort teclaEsc = tela.GetTeclaEsc();
                // The high byte of each key goes into one nibble of a shared byte: up 0x123 and
                // down 0x045 give 0x10, followed by 0x23 and 0x45; a high byte of 16 or more
                // doesn't fit its nibble.
                byte auxUp00 = (byte)((((byte)(teclaUp >> 8)) & 0xFF) << 4 | ((byte)(teclaDown >> 8) & 0xFF));
                // Same packing for the select and escape keys.
                byte auxUp01 = (byte)((((byte)(teclaSel >> 8)) & 0xFF) << 4 | ((byte)(teclaEsc >> 8) & 0xFF));

                pby[iPos++] = (byte)(auxUp00);
                pby[iPos++] = (byte)(teclaUp);
                pby[iPos++] = (byte)(teclaDown);

                pby[iPos++] = (byte)(auxUp01);
                pby[iPos++] = (byte)(teclaSel);
                pby[iPos++] = (byte)(teclaEsc);

                // Códigos associados à tela
                byte cod1 = tela.GetCod1();
                byte cod2 = tela.GetCod2();
                byte cod3 = tela.GetCod3();
                byte cod4 = tela.GetCod4();
                byte cod5 = tela.GetCod5();
                // cod1 and cod2 share one byte with cod1 in the high nibble: 3 and 5 give 0x35,
                // which DesmontaRegistro splits back the same way.
                byte auxAch01 = (byte)(cod1 << 4 | cod2);
                pby[iPos++] = (byte)(auxAch01);
                pby[iPos++] = (byte)(cod3);
                pby[iPos++] = (byte)(cod4);
                pby[iPos++] = (byte)(cod5);
            }
            return iPos;
        }

        public override KRegistro Clone()
        {
            KRegNavegCodTeclas clone = (KRegNavegCodTeclas)this.MemberwiseClone();
            // The clone gets its own list, but the screen objects in it are shared with the copied
            // register.
            clone.m_lstTelas = (ArrayList)m_lstTelas.Clone();
            return (KRegistro)(clone);
        }

        //
        // Métodos de acesso
        //

        public bool SetTelas(KRegTelasIxmeria regTelas)
        {
            // The old list is cleared first, so a GetTela failure part way returns false with only
            // the screens before it copied.
            m_lstTelas.Clear();
            KRegTelasIxmeria.CTelaIxmeria tela = null;
            for (int x = 0; x < regTelas.GetQtdTotalTelas(); x++)
            {
                // Resgatar a tela contida no Registro de Telas
                if (regTelas.GetTela(x, out tela))
                {
                    m_lstTelas.Add(tela.Clone());        
                }
                else
                {
                    return (false);
                }
            }
            return (true);
        }

        public bool GetTelas(KRegTelasIxmeria regTelas)
        {
            KRegTelasIxmeria.CTelaIxmeria tela01;
            KRegTelasIxmeria.CTelaIxmeria auxiliar;
            // A count mismatch returns false before any screen is touched.
            if (m_lstTelas.Count != regTelas.GetQtdTotalTelas())
            {
                // Erro sério, no programa, ou deveria atualizar Registro de telas ST PAI, ou refazer a lista atualizada!
                return (false);
            }
            for (int x = 0; x < regTelas.GetQtdTotalTelas(); x++)
            {
                // Resgatar a tela contida no Registro de Telas
                if (regTelas.GetTela(x, out tela01))
                {
                    // Screens are paired by index, so this list must follow the order of regTelas.
                    auxiliar = m_lstTelas[x] as KRegTelasIxmeria.CTelaIxmeria;
                    tela01.SetTeclaDown(auxiliar.GetTeclaDown());
                    tela01.SetTeclaUp(auxiliar.GetTeclaUp());
                    tela01.SetTeclaEsc(auxiliar.GetTeclaEsc());
                    tela01.SetTeclaSel(auxiliar.GetTeclaSel());
                    tela01.SetCod1(auxiliar.GetCod1());
                    tela01.SetCod2(auxiliar.GetCod2());
                    tela01.SetCod3(auxiliar.GetCod3());
                    tela01.SetCod4(auxiliar.GetCod4());
                    tela01.SetCod5(auxiliar.GetCod5());
                    // Only keys and codes change on the screen taken from regTelas before it is
                    // stored back; a later GetTela failure returns false with the earlier screens
                    // already updated.
                    regTelas.SetTela(x, tela01);
                }
                else
                {
                    return (false);
                }
            }
            return (true);
        }

        //
        // Métodos para carregar telas a partir dos arquivos
        //
        public bool ImportarArquivo(string strArq)
        {
            KRegTelasIxmeria telasIxmeria = new KRegTelasIxmeria();

            // Conver o arquivo primeiramente para o formato ST
            if (!telasIxmeria.ImportarArquivo(strArq))
            {
                return (false);
            }

            // Conver o arquivo do formto ST para o formato deste objeto
            return (SetTelas(telasIxmeria));
        }

        private ArrayList m_lstTelas = new ArrayList();
    }
}
