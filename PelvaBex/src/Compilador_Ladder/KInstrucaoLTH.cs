/*
 * Models the LTH instruction as an object that carries two data blocks: an IP address block and a
 * parameter block. KLogica.GetInstrucao fills both blocks from the grid. The address comes from
 * the origin cell and the parameters from the cell one row down and one column right.
 * KLogica.SetInstrucao writes them back to those same cells, so these setters and getters are the
 * only link between this object and the grid. Cross-references and operand replacement pass
 * through the parameter block only, never the address block. Text export yields an empty string.
 */
namespace PelvaBex.Compilador_Ladder
{
    using System;
    using System.Collections;

    /// <summary>
    /// instrução LTH
    /// </summary>
    [Serializable]
    public class KInstrucaoLTH : KInstrucao
    {
        /// <summary>endereço ip</summary>
        private KRungDataEnderecoIP m_RungDataEnderecoIP = new KRungDataEnderecoIP();

        /// <summary>parâmetros em ponto flutuante</summary>
        private KRungDataParamEcr m_RungDataParamEcr = new KRungDataParamEcr();

        /// <summary>
        /// KLogica matches this identifier in its switch statements, which is how it knows to read
        /// and write both data blocks for this instruction.
        /// </summary>
        public KInstrucaoLTH() : base(IdInstrucao.LTH) {}

        /* (non-Javadoc)
         * @see PelvaBex.Compilador_Ladder.KInstrucao#XRefFull(PelvaBex.ReferenciaCruzada.KXRefLista)
         */
        public override void XRefFull(PelvaBex.ReferenciaCruzada.KXRefLista kXRefLista) { m_RungDataParamEcr.XRefFull(kXRefLista, GetIdInst()); }

        /* (non-Javadoc)
         * @see PelvaBex.Compilador_Ladder.KInstrucao#SubstituirDrabevex(Drabevex.KOpcoesSubstituicao)
         */
        public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            // The base implementation is not called here, so replacement reaches only the
            // parameter block.
            m_RungDataParamEcr.SubstituirDrabevex(opcoes);
        }


        /* (non-Javadoc)
         * @see PelvaBex.Compilador_Ladder.KInstrucao#ToASCII()
         */
        public override string ToASCII() { return ""; }

        /// <summary>
        /// Define o endereço ip da instrução LTH
        /// </summary>
        /// <param name="rungDataEnderecoIP">endereco IP</param>
        public void SetRungDataEnderecoIP(KRungDataEnderecoIP rungDataEnderecoIP) { m_RungDataEnderecoIP = rungDataEnderecoIP; }

        /// <summary>
        /// Retorna o RungDataEnderecoIP
        /// </summary>
        /// <returns>endereco ip</returns>
        public KRungDataEnderecoIP GetRungDataEnderecoIP() { return m_RungDataEnderecoIP; }

        /// <summary>
        /// Define o endereço IP
        /// </summary>
        /// <param name="strIP">endereco IP em formato texto</param>
        public void SetEnderecoIP(string strIP) { m_RungDataEnderecoIP.SetEndereco(strIP); }

        /// <summary>
        /// Retorna o endereço IP.
        /// </summary>
        /// <returns>endereço IP</returns>
        public string GetEnderecoIP() { return m_RungDataEnderecoIP.GetEndereco(); }

        /// <summary>
        /// Define o parâmetro comum da instrução LTH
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
            // No checks of its own are added: the result is exactly the base class check over the
            // same two lists.
            bool isOK = base.consistirParametros(listaListaConsitencias, listaParametros);

            return isOK;
        }

    }
}
