/*
 * Models the CAB instruction, which loads a block of constant values into consecutive operands
 * starting at an initial operand. It keeps three operand slots: the initial operand, the value
 * count as a %KM constant, and a byte count derived from the count. A KRungDataParamCab holds the
 * same initial operand and count, plus the values. Every setter goes through SetOperInst, which
 * keeps the slots and the rung data in step.
 */
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Compilador_Ladder
{
    [System.Serializable]
    public class KInstrucaoCAB : KInstrucao
    {
        const int IDX_DRABEVEX = 0;
        const int IDX_QDT_VALORES = 1;
        const int IDX_QDT_BYTES = 2;

        private KRungDataParamCab m_rungDataCAB;

        public KInstrucaoCAB()
            : base ( KInstrucao.IdInstrucao.CAB)
        {
            // Default slots are initial operand %M0000, count %KM0001, and a byte count decoded by
            // Desmonta3b from the three bytes below.
            Drabevex.KDrabevex drabevexInicial = new Drabevex.KDrabevex("%M0000");
            Drabevex.KDrabevex qtdValores = new Drabevex.KDrabevex("%KM0001");
            Drabevex.KDrabevex qtdBytes = new Drabevex.KDrabevex();
            byte[] data02 = { 0x30, 0x00, 0x04 };
            qtdBytes.Desmonta3b(ref data02, 0);
            // base.SetOperInst is called directly here because the override dereferences
            // m_rungDataCAB, which stays null until the last statement of this constructor.
            base.SetOperInst(0, drabevexInicial);
            base.SetOperInst(1, qtdValores);
            base.SetOperInst(2, qtdBytes);
            // The rung data's value buffer is sized from the byte-count operand's address.
            m_rungDataCAB = new KRungDataParamCab(drabevexInicial, (int)qtdValores.GetEndereco(), new byte[qtdBytes.GetEndereco()]);
        }

        public KInstrucaoCAB(Drabevex.KFaixaValoresDrabevex faixaValores)
            :this()
        {
            // The range replaces the default rung data, and its initial operand and count are
            // pushed into slots 0 and 1; SetQtdValores writes the range's byte count into slot 2.
            SetRungDataParamCab ( new KRungDataParamCab(faixaValores) );
        }


        /// <summary>
        /// A single write-access entry covers the whole operand range that the values fill.
        /// </summary>
        public  override void XRefFull(KXRefLista xrefLista)
        {
            KXrefUnitLadder xrefUnit = new KXrefUnitLadder();
            xrefUnit.SetFaixaDrabevex(m_rungDataCAB.GetFaixaValores().GetFaixaDrabevexs());
            xrefUnit.SetInstrucao(GetIdInst());
            xrefUnit.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
            xrefLista.Add(xrefUnit);
        }

        public override bool SetOperInst(int iNumParam, Drabevex.KDrabevex op)
        {
            if (iNumParam == IDX_DRABEVEX) 
            {
                // For a table operand with a position, everything from the first '[' is cut off,
                // so only the table name is stored.
                if (op.IsTabela()  && op.IsPosicaoTabela())
                {
                    string strOp = op.ToString();
                    op.SetDrabevex(strOp.Substring(0, strOp.IndexOf("[")));
                }
                m_rungDataCAB.SetDrabevexInicial(op);
                return base.SetOperInst(IDX_DRABEVEX, op);
            }
            else if (iNumParam == IDX_QDT_VALORES )
            {
                // Any count that is not a constant of type toM throws ArgumentException.
                if (op.GetTipo() != Drabevex.KDrabevex.TipoDrabevex.AL_MEM || !op.IsConstante())
                {
                    throw new System.ArgumentException("Quantidade de parâmetros da CAB deve ser %KM");
                }
                m_rungDataCAB.SetQtdValores((int)op.GetEndereco());
                Drabevex.KDrabevex operQtdBytes = GetOperInst(IDX_QDT_BYTES);
                // The byte count is recomputed from the range the new count spans, and then both
                // slots are written. The result is true only if both writes succeed.
                operQtdBytes.SetEndereco(m_rungDataCAB.GetFaixaValores().GetFaixaDrabevexs().GetQtdBytes());
                bool bOk = true;
                bOk &= base.SetOperInst(IDX_QDT_VALORES, op);
                bOk &= base.SetOperInst(IDX_QDT_BYTES, operQtdBytes);
                return bOk;
            }
            else if (iNumParam == IDX_QDT_BYTES)
            {
                 // Direct writes to the byte-count slot are ignored but reported as success; that
                 // slot changes only when the count is set.
                 return true;
            }
            return base.SetOperInst(iNumParam, op);
        }

        public  override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            // Clones leave the stored operands untouched. A table operand is moved to position 0
            // so the range starts at the table's first element.
            Drabevex.KDrabevex operInicial =  m_opAParam[IDX_DRABEVEX].Clone();
            if (operInicial.IsTabela())
            {
                operInicial.SetPosicaoTabela(0);
            }

            Drabevex.KDrabevex operQtValores = m_opAParam[IDX_QDT_VALORES].Clone();

            // Substitution happens only for a constant count. The substituted initial operand goes
            // back through SetOperInst, so slot 0 and the rung data both change.
            if (operQtValores.IsConstante())
            {
                Drabevex.KFaixaDrabevex faixa = new Drabevex.KFaixaDrabevex( operInicial, (byte)operQtValores.GetEndereco() );
                faixa.Substituir(opcoes);
                SetDrabevexInicial(faixa.GetDrabevexInicial());
            }
        }

        public override string ToASCII()
        {
            string strASCII = "";
            return strASCII;
        }
        public KRungDataParamCab GetRungDataParamCab()
        {
            return (KRungDataParamCab)m_rungDataCAB.Clone();
        }

        public void SetRungDataParamCab( KRungDataParamCab rungData )
        {
            // The stored copy's initial operand and count are fed through the setters, so slots 0
            // and 1 and the byte count match it.
            m_rungDataCAB = (KRungDataParamCab) rungData.Clone();
            SetDrabevexInicial(m_rungDataCAB.GetDrabevexInicial());
            SetQtdValores( m_rungDataCAB.GetQtdValores() );
            m_rungDataCAB.SetFaixaValores( m_rungDataCAB.GetFaixaValores() );
        }

        public int GetQtdValores()
        {
            return m_rungDataCAB.GetQtdValores();
        }

        public void SetDrabevexInicial(Drabevex.KDrabevex operIni)
        {
            SetOperInst(IDX_DRABEVEX, operIni);
        }

        public Drabevex.KDrabevex GetDrabevexInicial()
        {
            return GetOperInst(IDX_DRABEVEX);           
        }

        public void SetQtdValores(int iQtValores)
        {
            // For example, 5 becomes "%KM5", which passes the %KM check in SetOperInst.
            SetOperInst(IDX_QDT_VALORES, new Drabevex.KDrabevex( "%KM" + iQtValores));
        }

        public Drabevex.KValorDrabevex GetValor(int iNumValor)
        {
            return m_rungDataCAB.GetValor(iNumValor);
        }

        public void SetValor(int iNumValor, Drabevex.KValorDrabevex valorDrabevex)
        {
            m_rungDataCAB.SetValor(valorDrabevex, iNumValor);
        }

        protected override bool consistirParametros(System.Collections.ArrayList listaListaConsitencias, System.Collections.ArrayList listaParametros)
        {
            bool bOk = base.consistirParametros(listaListaConsitencias, listaParametros);

            return bOk;
        }

        public override KInstrucao Clone()
        {
            KInstrucaoCAB instrClone = (KInstrucaoCAB)base.Clone();
            // The rung data is cloned separately so the copy does not share it with this
            // instruction.
            instrClone.m_rungDataCAB = (KRungDataParamCab)m_rungDataCAB.Clone();
            return instrClone;
        }
    }
}
