/*
 * Models the ECH instruction, a network instruction that carries an IP address block alongside the
 * same KRungDataParamEcr parameter block that ECR uses. Cross-reference and operand substitution
 * are handled entirely by the parameter block. The address is only stored and returned.
 */
using PelvaBex.ReferenciaCruzada;
using System.Collections;


namespace PelvaBex.Compilador_Ladder
{
    [System.Serializable]
    public class KInstrucaoECH : KInstrucao
    {
        private KRungDataEnderecoIP m_RungDataEnderecoIP = new KRungDataEnderecoIP();
        private KRungDataParamEcr m_RungDataParamEcr = new KRungDataParamEcr();

        public KInstrucaoECH()
            : base(KInstrucao.IdInstrucao.ECH)
        {
        }

        public override void XRefFull(KXRefLista kXRefLista)
        {
            // The instruction id is passed so that entries produced by the shared parameter block
            // are attributed to ECH.
            m_RungDataParamEcr.XRefFull(kXRefLista , GetIdInst() );
        }

        public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            m_RungDataParamEcr.SubstituirDrabevex(opcoes);
        }

        public override string ToASCII()
        {
            string strASCII = "";

            return strASCII;
        }

        public void SetRungDataEnderecoIP(KRungDataEnderecoIP rungDataEnderecoIP)
        {
            // These setters keep the passed object itself, so later changes by the caller reach
            // this instruction.
            m_RungDataEnderecoIP = rungDataEnderecoIP;
        }

        public KRungDataEnderecoIP GetRungDataEnderecoIP()
        {
            return m_RungDataEnderecoIP;
        }

        public void SetEnderecoIP(string strIP)
        {
            m_RungDataEnderecoIP.SetEndereco(strIP);
        }

        public string GetEnderecoIP()
        {
            return m_RungDataEnderecoIP.GetEndereco();
        }

        public void SetRungDataParamEcr(KRungDataParamEcr rungDataParamEcr)
        {
            m_RungDataParamEcr = rungDataParamEcr;
        }

        public KRungDataParamEcr GetRungDataParamEcr()
        {
            return m_RungDataParamEcr;
        }

        protected override bool consistirParametros(ArrayList listaListaConsitencias, ArrayList listaParametros)
        {
            // No checks are added beyond those of the base class.
            bool bOk = base.consistirParametros(listaListaConsitencias, listaParametros);

            return bOk;
        }

    }


}
