/*
 * Models the ECR instruction, whose only data is a KRungDataParamEcr. Cross-reference and operand
 * substitution are handed to that block together with this instruction's id, and parameter checks
 * are those of the base class.
 */
using System.Collections;

using PelvaBex.ReferenciaCruzada;


namespace PelvaBex.Compilador_Ladder
{
    [System.Serializable]
    public class KInstrucaoECR : KInstrucao
    {
        private KRungDataParamEcr m_RungDataParamEcr = new KRungDataParamEcr();
        public KInstrucaoECR()
            : base(KInstrucao.IdInstrucao.ECR)
        {
        }

        public override void XRefFull(KXRefLista kXRefLista)
        {
            m_RungDataParamEcr.XRefFull(kXRefLista, GetIdInst());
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

        public void SetRungDataParamEcr(KRungDataParamEcr rungDataParamEcr)
        {
            // Stores the passed block itself, so later changes by the caller reach this
            // instruction.
            m_RungDataParamEcr = rungDataParamEcr;
        }

        public KRungDataParamEcr GetRungDataParamEcr()
        {
            return m_RungDataParamEcr;
        }

        protected override bool consistirParametros(ArrayList listaListaConsitencias, ArrayList listaParametros)
        {
            bool bOk = base.consistirParametros(listaListaConsitencias, listaParametros);


            return bOk;
        }
    }
}
