/*
 * Holds the settings for replacing one operand range with another. Four flags choose which of bit,
 * nibble, byte and word are included, and all are on by default. The origin and destination ranges
 * are accepted only as a matching pair. Both are stored and returned as clones, so callers can
 * never change them in place.
 */
using System;

namespace Drabevex {
    [Serializable()]
    public class KOpcoesSubstituicao {
        private bool m_isSubstituiBit;
        private bool m_isSubstituiNible;
        private bool m_isSubstituiByte;
        private bool m_isSubstituiWord;
        private KFaixaDrabevex m_fopOrigem = new KFaixaDrabevex();
        private KFaixaDrabevex m_fopDestino = new KFaixaDrabevex();
        //--------------------------------------------------------------------------
        public KOpcoesSubstituicao() {
            m_isSubstituiBit = true;
            m_isSubstituiNible = true;
            m_isSubstituiByte = true;
            m_isSubstituiWord = true;
        }
        //--------------------------------------------------------------------------
        public bool SetFaixaSubstituicao(KFaixaDrabevex fopOrigem, KFaixaDrabevex fopDestino) {
            // The pair is accepted only if the initial operands are equivalent according to
            // KDrabevex.IsEquivalente and both ranges have the same size. On any failure the
            // method returns false and keeps the previously stored ranges.
            if (fopOrigem.GetDrabevexInicial().IsEquivalente(fopDestino.GetDrabevexInicial()) == false) {
                return false;
            }
            if (fopOrigem.GetTamanho() != fopDestino.GetTamanho()) {
                return false;
            }
            // Copies are stored so that later changes to the caller's ranges do not affect these
            // settings.
            m_fopOrigem = fopOrigem.Clone();
            m_fopDestino = fopDestino.Clone();
            return true;

        }
        //--------------------------------------------------------------------------
        public KFaixaDrabevex GetFaixaOperOrigem() {
            return m_fopOrigem.Clone();
        }
        //--------------------------------------------------------------------------
        public KFaixaDrabevex GetFaixaOperDestino() {
            return m_fopDestino.Clone();
        }
        //--------------------------------------------------------------------------
        public bool IsSubstituiBit {
            get { return m_isSubstituiBit; }
            set { m_isSubstituiBit = value; }
        }
        //--------------------------------------------------------------------------
        public bool IsSubstituiNible {
            get { return m_isSubstituiNible; }
            set { m_isSubstituiNible = value; }
        }
        //--------------------------------------------------------------------------
        public bool IsSubstituiByte {
            get { return m_isSubstituiByte; }
            set { m_isSubstituiByte = value; }
        }
        //--------------------------------------------------------------------------
        public bool IsSubstituiWord {
            get { return m_isSubstituiWord; }
            set { m_isSubstituiWord = value; }
        }
        //--------------------------------------------------------------------------
    }
}
