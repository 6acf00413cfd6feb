/*
 * Models the LTR instruction as an object holding one parameter block. KLogica.GetInstrucao reads
 * that block from the cell one row down and one column right of the origin, and
 * KLogica.SetInstrucao writes it back to that cell. Cross-references and operand replacement are
 * handed to the block alone. Text export yields an empty string.
 */
namespace PelvaBex.Compilador_Ladder
{
    using System;
    using System.Collections;

    /// <summary>
    /// instrução LTR
    /// </summary>
    [Serializable]
    public class KInstrucaoLTR : KInstrucao
    {
        /// <summary>parâmetros em ponto flutuante</summary>
        private KRungDataParamEcr m_RungDataParamEcr = new KRungDataParamEcr();

        /// <summary>
        /// KLogica switches on this identifier to attach the parameter block when converting
        /// between grid cells and the object.
        /// </summary>
        public KInstrucaoLTR() : base(IdInstrucao.LTR) {}

        /* (non-Javadoc)
         * @see PelvaBex.Compilador_Ladder.KInstrucao#XRefFull(PelvaBex.ReferenciaCruzada.KXRefLista)
         */
        public override void XRefFull(PelvaBex.ReferenciaCruzada.KXRefLista kXRefLista) { m_RungDataParamEcr.XRefFull(kXRefLista, GetIdInst()); }

        /* (non-Javadoc)
         * @see PelvaBex.Compilador_Ladder.KInstrucao#SubstituirDrabevex(Drabevex.KOpcoesSubstituicao)
         */
        public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            // The base implementation is not called, so only the parameter block takes part in
            // replacement.
            m_RungDataParamEcr.SubstituirDrabevex(opcoes);
        }


        /* (non-Javadoc)
         * @see PelvaBex.Compilador_Ladder.KInstrucao#ToASCII()
         */
        public override string ToASCII() { return ""; }

        /// <summary>
        /// Define o parâmetro comum da instrução LTR
        /// </summary>
        /// <param name="rungDataParamEcr">parametro</param>
        public void SetRungDataParamEcr(KRungDataParamEcr rungDataParamEcr) { m_RungDataParamEcr = rungDataParamEcr; }

        /// <summary>
        /// Retorna o parametro comum
        /// </summary>
        /// <returns>parametro</returns>
        public KRungDataParamEcr GetRungDataParamEcr() { return m_RungDataParamEcr; }

        protected override bool consistirParametros(ArrayList listaListaConsitencias, ArrayList listaParametros)
        {
            // Adds no checks: the result equals the base class check.
            bool isOK = base.consistirParametros(listaListaConsitencias, listaParametros);

            return isOK;
        }

    }
}
