/*
 * Keeps one value per operand for a contiguous operand range. The constructor copies the range and
 * fills a list with one value for each operand, in order. After that, list position i always
 * belongs to the range's initial operand advanced i times. Values can be read and written by
 * position or by operand, parsed from or formatted as text in a chosen base, and packed into or
 * unpacked from a flat byte array in which each operand takes a fixed number of bytes. Moving the
 * start of the range discards the stored values. Resizing the range keeps the values that overlap.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Drabevex {
    [Serializable()]
    public class KFaixaValoresDrabevex {
        /// <summary>
        /// Private copy of the range. Every method that returns it hands out a clone, so outside
        /// code can never move or resize it without rebuilding the list.
        /// </summary>
        private KFaixaDrabevex m_fop;
        /// <summary>
        /// Holds KValorDrabevex items in range order. Its count is kept equal to m_fop.GetTamanho()
        /// by preencheListaValorDrabevex.
        /// </summary>
        private ArrayList m_ArrayListValorDrabevex = new ArrayList();
        //--------------------------------------------------------------------------
        public KFaixaValoresDrabevex(KFaixaDrabevex fop) {
            m_fop = fop.Clone();
            preencheListaValorDrabevex();
        }
        //--------------------------------------------------------------------------
        public bool Parse(String strValor, KValorDrabevex.BaseNumerica Base, int iIndice, ref String strMsgErro) {
            // The parsed text is written into the stored value itself, not a copy. An index past
            // the end makes the ArrayList indexer throw rather than return false.
            KValorDrabevex v = (KValorDrabevex)m_ArrayListValorDrabevex[iIndice];
            return v.Parse(strValor, Base, ref strMsgErro);
        }
        //--------------------------------------------------------------------------
        public bool Parse(String strValor, KValorDrabevex.BaseNumerica Base, int iIndice) {
            String str = "";
            return this.Parse(strValor, Base, iIndice, ref str);
        }
        //--------------------------------------------------------------------------
        public KValorDrabevex GetValor(KDrabevex oper) {
            // If the operand lies outside the range, or no stored value has an equal operand, the
            // caller gets this fresh value for the operand. Otherwise the caller gets a clone of
            // the stored one, so edits to the result never reach the list.
            KValorDrabevex valor = new KValorDrabevex(oper);
            if (m_fop.IsFaixaSobrePoe(oper) == false) {
                return valor;
            }
            foreach (KValorDrabevex v in m_ArrayListValorDrabevex) {
                if (v.GetDrabevex().Equals(oper)) {
                    return v.Clone();
                }
            }
            return valor;
        }
        //--------------------------------------------------------------------------
        public KValorDrabevex GetValor(int iIndice) {
            return ((KValorDrabevex)m_ArrayListValorDrabevex[iIndice]).Clone();
        }
        //--------------------------------------------------------------------------
        public bool SetValor(KValorDrabevex valor, int iIndice) {
            if (iIndice >= m_ArrayListValorDrabevex.Count) {
                return false;
            }
            // A value is accepted only into the slot whose operand it carries, which keeps the
            // position-to-operand mapping intact. The clone keeps the caller's object separate
            // from the stored one.
            if (((KValorDrabevex)m_ArrayListValorDrabevex[iIndice]).GetDrabevex().Equals(valor.GetDrabevex()) == false) {
                return false;
            }
            m_ArrayListValorDrabevex[iIndice] = valor.Clone();
            return true;
        }
        //--------------------------------------------------------------------------
        public byte[] GetValores() {
            // All operands share the byte width of the initial operand's type.
            int iQtdBytesOper = KDrabevex.GetQtdBytesOper(m_fop.GetDrabevexInicial().GetTipo());
            // For example, with 2 bytes per operand and a range of 4, the buffer holds 8 bytes,
            // and value 3 is written at offsets 6 and 7.
            byte[] pbyBytes = new byte[iQtdBytesOper * m_fop.GetTamanho()];
            for (int iIdx = 0; iIdx < m_ArrayListValorDrabevex.Count; iIdx++) {
                int i = iIdx * iQtdBytesOper;
                KValorDrabevex valor = (KValorDrabevex)m_ArrayListValorDrabevex[iIdx];
                byte[] byValor = valor.GetValor();
                for (int iVal = 0; iVal < byValor.Length; iVal++) {
                    pbyBytes[i] = byValor[iVal];
                    i++;
                }
            }
            return pbyBytes;
        }
        //--------------------------------------------------------------------------
        public KFaixaDrabevex GetFaixaDrabevexs() {
            return m_fop.Clone();
        }
        //--------------------------------------------------------------------------
        public String ToString(int iIndice, KValorDrabevex.BaseNumerica Base) {
            if (iIndice >= m_ArrayListValorDrabevex.Count) {
                return "";
            }
            KValorDrabevex vo = (KValorDrabevex)m_ArrayListValorDrabevex[iIndice];
            return vo.ToString(Base);
        }
        //--------------------------------------------------------------------------
        public bool SetValores(byte[] byValores) {
            int iQtdBytesOper = KDrabevex.GetQtdBytesOper(m_fop.GetDrabevexInicial().GetTipo());
            // The count of whole operands in the input may not exceed the number of values. Value
            // i then reads the bytes from offset i*iQtdBytesOper up to the next multiple: with 2
            // bytes per operand, value 3 takes bytes 6 and 7.
            if (((byValores.Length / iQtdBytesOper) > m_ArrayListValorDrabevex.Count) || (byValores.Length < (m_ArrayListValorDrabevex.Count * iQtdBytesOper))) {
                return false;
            }
            else {
                for (int i = 0; i < m_ArrayListValorDrabevex.Count; i++) {
                    KValorDrabevex v = (KValorDrabevex)m_ArrayListValorDrabevex[i];
                    byte[] by = new byte[iQtdBytesOper];
                    int iP = 0;
                    for (int b = (i * iQtdBytesOper); b < ((i * iQtdBytesOper) + iQtdBytesOper); b++) {
                        by[iP] = byValores[b];
                        iP++;
                    }
                    // The slice is written into the stored value in place.
                    v.SetValor(by);
                }
                return true;
            }
        }
        //--------------------------------------------------------------------------
        public bool SetEstadoValor(int iIndice, KValorDrabevex.EstadoValor estado) {
            if (iIndice >= m_ArrayListValorDrabevex.Count) {
                return false;
            }
            KValorDrabevex v = (KValorDrabevex)m_ArrayListValorDrabevex[iIndice];
            v.SetEstadoValor(estado);
            return true;
        }
        //--------------------------------------------------------------------------
        public void SetEstadoValor(KValorDrabevex.EstadoValor estado) {
            foreach (KValorDrabevex v in m_ArrayListValorDrabevex) {
                v.SetEstadoValor(estado);
            }
        }
        //--------------------------------------------------------------------------
        private void preencheListaValorDrabevex() {
            // Rebuilds the list from scratch, so any values held before are lost. Callers that
            // need to keep them must copy them first.
            m_ArrayListValorDrabevex.Clear();
            KDrabevex oper = m_fop.GetDrabevexInicial();
            for (int i = 0; i < m_fop.GetTamanho(); i++) {
                KValorDrabevex valor = new KValorDrabevex(oper);
                m_ArrayListValorDrabevex.Add(valor);
                // Advances to the next operand with KDrabevex's + operator, so the list covers the
                // range in order.
                oper = oper + 1;
            }
        }
        //--------------------------------------------------------------------------
        public void SetDrabevexInicial(KDrabevex oper) {
            m_fop.SetDrabevexInicial(oper);
            // Moving the start gives every position a different operand. The old values therefore
            // cannot carry over, and every new value is marked as not yet set.
            preencheListaValorDrabevex();
            foreach (KValorDrabevex v in m_ArrayListValorDrabevex) {
                v.SetEstadoValor(KValorDrabevex.EstadoValor.evNaoInicializado);
            }
        }
        //--------------------------------------------------------------------------
        public int GetQtdValores() {
            return m_fop.GetTamanho();
        }
        //--------------------------------------------------------------------------
        public void SetQtdValores(int iQtdValores) {
            KDrabevex ini = m_fop.GetDrabevexInicial();
            // The clone is taken before m_fop and the list are replaced, because it is the only
            // source of the old values.
            KFaixaValoresDrabevex fvOld = this.Clone();
            m_fop = new KFaixaDrabevex(ini, iQtdValores);
            int ix = fvOld.GetFaixaDrabevexs().GetTamanho();
            int iqtdmax = Math.Max(ix, iQtdValores);
            int iqtdmin = Math.Min(ix, iQtdValores);
            preencheListaValorDrabevex();
            // Example: growing from 3 to 5 copies positions 0 to 2 from the clone and gives
            // positions 3 and 4 a value parsed from "0". Shrinking from 5 to 3 copies positions 0
            // to 2, then stops at i = 3. SetValor accepts these values because the start operand
            // is unchanged, so each position keeps its operand.
            for (int i = 0; i < iqtdmax; i++) {
                if (i < iqtdmin) {
                    this.SetValor(fvOld.GetValor(i), i);
                    continue;
                }
                if (i >= iQtdValores) {
                    break;
                }
                KValorDrabevex valor = new KValorDrabevex(ini + i);
                valor.Parse("0");
                this.SetValor(valor, i);
            }

        }
        //--------------------------------------------------------------------------
        public KFaixaValoresDrabevex Clone() {
            KFaixaValoresDrabevex fvOld = (KFaixaValoresDrabevex)this.MemberwiseClone();
            // ArrayList.Clone copies only the list, so the KValorDrabevex objects are shared with
            // the original. The range, however, gets its own copy.
            fvOld.m_ArrayListValorDrabevex = (ArrayList)m_ArrayListValorDrabevex.Clone();
            fvOld.m_fop = m_fop.Clone();

            return fvOld;
        }
    }
}
