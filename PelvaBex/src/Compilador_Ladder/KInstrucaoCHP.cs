/*
 * Models the CHP instruction, a call to a procedure module named by up to 6 characters and
 * numbered up to 255. The name is kept in a string block and the number as the address of operand
 * slot 1. The full name has the form P-NAME.NNN; no cross-reference entries are added and no
 * operands are substituted.
 */
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Compilador_Ladder
{
    [System.Serializable]
	public class KInstrucaoCHP : KInstrucao
    {
        public static readonly byte QTD_MAX_CARACTERES_NOME = 6;
        public static readonly int NUM_MAX_MODULO_P = 255;

		private KRungDatastring	m_RungDatastringNome		= new KRungDatastring();
        public KInstrucaoCHP()
            : base(KInstrucao.IdInstrucao.CHP)
        {
        }

        public override void XRefFull(KXRefLista kXRefLista)
        {
        }

        public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
        }

        public override string ToASCII()
        {
            string strASCII = "";
            return strASCII;
        }

        public KRungDatastring GetRungDatastringNome()
        {
            return m_RungDatastringNome;
        }

        public void SetRungDatastringNome(KRungDatastring rungData)
        {
            m_RungDatastringNome = rungData;
        }

        public string GetNomeCHPCompleto()
        {
            // For name "ABC" and number 12 this gives "P-ABC.012".
            string strNome = string.Format("P-{0}.{1:000}", GetCHPName(), GetCHPNumero());
            return strNome;
        }

        public string GetCHPName()
        {
            return m_RungDatastringNome.GetSting();
        }

        public int GetCHPNumero()
        {
            return (int)m_opAParam[1].GetEndereco();
        }

        public bool SetCHP(string strNome, int iNumero)
        {
            // Returns false and changes nothing when the name is longer than 6 characters or the
            // number is above 255.
            if (strNome.Length > QTD_MAX_CARACTERES_NOME)
            {
                return false;
            }
            if (iNumero > NUM_MAX_MODULO_P)
            {
                return false;
            }
            m_RungDatastringNome.SetSting(strNome);
            m_opAParam[1].SetEndereco(iNumero);

            return true;
        }

        public override KInstrucao Clone()
        {
            // The name block is cloned too, so SetCHP on the copy leaves the original's name.
            KInstrucaoCHP instrClone = (KInstrucaoCHP)base.Clone();
            instrClone.m_RungDatastringNome = (KRungDatastring)m_RungDatastringNome.Clone();
            return instrClone;
        }

    }

}
