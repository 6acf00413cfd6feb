/*
 * Register of the display screens of an Ixmeria CPU (0x6003): for each screen, the keys that lead
 * up, down, to select and to escape from it and its five codes. The register body is a two-byte
 * screen count, high byte first, then per screen the four keys as two bytes each, high byte first,
 * and the five code bytes. ImportarArquivo reads the screens from a tab-separated text file with a
 * heading line, one screen per line: up, down, select and escape keys, then codes 1 to 5.
 * KRegNavegCodTeclas copies the keys and codes from and back into this register.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;
using PelvaBex.Registro.ModuloC;

namespace PelvaBex.Registro.ModCEstendido
{
    /// <summary>
    /// KRegTelasIxmeria
    /// </summary>
    public class KRegTelasIxmeria : KRegistro
    {
        /// <summary>
        /// Uma tela: teclas de navegacao e codigos associados.
        /// </summary>
        public class CTelaIxmeria
        {
            /// <summary>
            /// The four keys are 16-bit values; DesmontaRegistro and MontaRegistro carry each one
            /// as two bytes, high byte first.
            /// </summary>
            private ushort m_wTeclaUp;
            private ushort m_wTeclaDown;
            private ushort m_wTeclaSel;
            private ushort m_wTeclaEsc;
            private byte m_byCod1;
            private byte m_byCod2;
            private byte m_byCod3;
            private byte m_byCod4;
            private byte m_byCod5;

            public CTelaIxmeria()
            {
            }

            public ushort GetTeclaUp() { return m_wTeclaUp; }
            public void SetTeclaUp(ushort wTecla) { m_wTeclaUp = wTecla; }
            public ushort GetTeclaDown() { return m_wTeclaDown; }
            public void SetTeclaDown(ushort wTecla) { m_wTeclaDown = wTecla; }
            public ushort GetTeclaSel() { return m_wTeclaSel; }
            public void SetTeclaSel(ushort wTecla) { m_wTeclaSel = wTecla; }
            public ushort GetTeclaEsc() { return m_wTeclaEsc; }
            public void SetTeclaEsc(ushort wTecla) { m_wTeclaEsc = wTecla; }

            public byte GetCod1() { return m_byCod1; }
            public void SetCod1(byte byCod) { m_byCod1 = byCod; }
            public byte GetCod2() { return m_byCod2; }
            public void SetCod2(byte byCod) { m_byCod2 = byCod; }
            public byte GetCod3() { return m_byCod3; }
            public void SetCod3(byte byCod) { m_byCod3 = byCod; }
            public byte GetCod4() { return m_byCod4; }
            public void SetCod4(byte byCod) { m_byCod4 = byCod; }
            public byte GetCod5() { return m_byCod5; }
            public void SetCod5(byte byCod) { m_byCod5 = byCod; }

            /// <summary>
            /// Every field is a value type, so MemberwiseClone gives a fully independent copy, and
            /// changing the copy leaves the original screen as it was.
            /// </summary>
            public CTelaIxmeria Clone()
            {
                return (CTelaIxmeria)this.MemberwiseClone();
            }
        }

        public KRegTelasIxmeria()
        {
        }

        public int GetQtdTotalTelas()
        {
            // The count comes from m_lstTelas; valid indexes for GetTela and SetTela run from 0 to
            // this value minus one.
            return m_lstTelas.Count;
        }

        /// <summary>
        /// Entrega uma copia da tela; false para um indice fora da lista.
        /// </summary>
        public bool GetTela(int iTela, out CTelaIxmeria tela)
        {
            // The out parameter is set to null first, so it is assigned on the out-of-range path
            // that returns false.
            tela = null;
            if (iTela < 0 || iTela >= m_lstTelas.Count)
            {
                return false;
            }
            // A clone is handed out, so the caller's edits do not reach the register until they
            // are passed back through SetTela.
            tela = ((CTelaIxmeria)m_lstTelas[iTela]).Clone();
            return true;
        }

        public bool SetTela(int iTela, CTelaIxmeria tela)
        {
            if (iTela < 0 || iTela >= m_lstTelas.Count)
            {
                return false;
            }
            // The register keeps its own clone, so the caller's object can still change without
            // affecting the stored screen; a null tela throws NullReferenceException at Clone.
            m_lstTelas[iTela] = tela.Clone();
            return true;
        }

        //
        // Métodos a serem sobre-escritos pelas classes filhas
        //

        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
        }

        public override void ReferenciaCruzada(KXRefLista xrefLista)
        {
        }

        public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
        }

        public override IDRegistrosModC GetIDRegistro()
        {
            return IDRegistrosModC.idRegC2TelasIxmeria;
        }

        //
        // Métodos para transferência de dados do Modulo C
        //

        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {
            // The list is cleared first, so reading a body replaces the screens rather than adding
            // to them.
            m_lstTelas.Clear();
            // Two bytes, high byte first, give the screen count: 0x00 0x03 gives 3. Each screen
            // then takes 13 bytes, so the body is 2 + 13 × count bytes. If the array is shorter,
            // an index past its end throws IndexOutOfRangeException, and the list keeps the
            // screens read before that point.
            int iQtdTelas = (pby[iPos] << 8) + pby[iPos + 1];
            iPos += 2;
            for (int x = 0; x < iQtdTelas; x++)
            {
                CTelaIxmeria tela = new CTelaIxmeria();
                // High byte shifted left 8 plus low byte: 0x01 0x2C gives 256 + 44 = 300.
                tela.SetTeclaUp((ushort)((pby[iPos] << 8) + pby[iPos + 1]));
                iPos += 2;
                tela.SetTeclaDown((ushort)((pby[iPos] << 8) + pby[iPos + 1]));
                iPos += 2;
                tela.SetTeclaSel((ushort)((pby[iPos] << 8) + pby[iPos + 1]));
                iPos += 2;
                tela.SetTeclaEsc((ushort)((pby[iPos] << 8) + pby[iPos + 1]));
                iPos += 2;
                tela.SetCod1(pby[iPos++]);
                tela.SetCod2(pby[iPos++]);
                tela.SetCod3(pby[iPos++]);
                tela.SetCod4(pby[iPos++]);
                tela.SetCod5(pby[iPos++]);
                m_lstTelas.Add(tela);
            }
            // The returned position is the first byte after this register's body.
            return iPos;
        }

        /// <summary>
        /// From iPos the array must have room for 2 + 13 × screen-count bytes. The bytes are
        /// written in exactly the order DesmontaRegistro reads them.
        /// </summary>
        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            // Only the low 16 bits of the count are written, so a list of 65536 screens would be
            // stored with a count of 0.
            pby[iPos++] = (byte)(m_lstTelas.Count >> 8);
            pby[iPos++] = (byte)(m_lstTelas.Count);
            foreach (CTelaIxmeria tela in m_lstTelas)
            {
                // Each key is split high byte then low byte: 300 is written as 0x01 then 0x2C.
                pby[iPos++] = (byte)(tela.GetTeclaUp() >> 8);
                pby[iPos++] = (byte)(tela.GetTeclaUp());
                pby[iPos++] = (byte)(tela.GetTeclaDown() >> 8);
                pby[iPos++] = (byte)(tela.GetTeclaDown());
                pby[iPos++] = (byte)(tela.GetTeclaSel() >> 8);
                pby[iPos++] = (byte)(tela.GetTeclaSel());
                pby[iPos++] = (byte)(tela.GetTeclaEsc() >> 8);
                pby[iPos++] = (byte)(tela.GetTeclaEsc());
                pby[iPos++] = tela.GetCod1();
                pby[iPos++] = tela.GetCod2();
                pby[iPos++] = tela.GetCod3();
                pby[iPos++] = tela.GetCod4();
                pby[iPos++] = tela.GetCod5();
            }
            return iPos;
        }

        public override KRegistro Clone()
        {
            // MemberwiseClone on its own would leave both registers sharing one ArrayList. A new
            // list of cloned screens is built so the two stay independent.
            KRegTelasIxmeria clone = (KRegTelasIxmeria)this.MemberwiseClone();
            clone.m_lstTelas = new ArrayList();
            foreach (CTelaIxmeria tela in m_lstTelas)
            {
                clone.m_lstTelas.Add(tela.Clone());
            }
            return (KRegistro)(clone);
        }

        //
        // Métodos para carregar telas a partir dos arquivos
        //
        public bool ImportarArquivo(string strArq)
        {
            // A missing file returns false and leaves the current screens untouched.
            if (!File.Exists(strArq))
            {
                return (false);
            }
            string[] linhas = File.ReadAllLines(strArq, Encoding.Default);
            // Screens are collected in a local list that is only assigned at the end. A line that
            // fails makes the method return false with the register unchanged.
            ArrayList lstTelas = new ArrayList();
            // A primeira linha eh o cabecalho das colunas
            for (int iLinha = 1; iLinha < linhas.Length; iLinha++)
            {
                // Blank and whitespace-only lines are skipped, wherever they appear after the
                // heading.
                if (linhas[iLinha].Trim().Length == 0)
                {
                    continue;
                }
                string[] campos = linhas[iLinha].Split('\t');
                ushort[] wTeclas = new ushort[QTD_TECLAS];
                byte[] byCodigos = new byte[QTD_CODIGOS];
                // A line with fewer than nine tab-separated fields fails the whole import. Columns
                // after the ninth are ignored.
                if (campos.Length < QTD_TECLAS + QTD_CODIGOS)
                {
                    return (false);
                }
                for (int i = 0; i < QTD_TECLAS; i++)
                {
                    // Each key must parse as an unsigned 16-bit number after trimming: "300" is
                    // accepted, while "70000", "-1" and "" fail.
                    if (!UInt16.TryParse(campos[i].Trim(), out wTeclas[i]))
                    {
                        return (false);
                    }
                }
                for (int i = 0; i < QTD_CODIGOS; i++)
                {
                    // The codes start after the four key columns and must each lie in 0 to 255.
                    if (!Byte.TryParse(campos[QTD_TECLAS + i].Trim(), out byCodigos[i]))
                    {
                        return (false);
                    }
                }
                CTelaIxmeria tela = new CTelaIxmeria();
                tela.SetTeclaUp(wTeclas[0]);
                tela.SetTeclaDown(wTeclas[1]);
                tela.SetTeclaSel(wTeclas[2]);
                tela.SetTeclaEsc(wTeclas[3]);
                tela.SetCod1(byCodigos[0]);
                tela.SetCod2(byCodigos[1]);
                tela.SetCod3(byCodigos[2]);
                tela.SetCod4(byCodigos[3]);
                tela.SetCod5(byCodigos[4]);
                lstTelas.Add(tela);
            }
            // A file holding only the heading line leaves the register with no screens and still
            // returns true.
            m_lstTelas = lstTelas;
            return (true);
        }

        /// <summary>
        /// The key count and code count give the 4 × 2 + 5 = 13 bytes per screen that the binary
        /// routines read and write.
        /// </summary>
        static private readonly int QTD_TECLAS = 4;
        static private readonly int QTD_CODIGOS = 5;
        /// <summary>
        /// The list holds CTelaIxmeria objects owned by the register. Callers only see copies of
        /// these, through GetTela.
        /// </summary>
        private ArrayList m_lstTelas = new ArrayList();
    }
}
