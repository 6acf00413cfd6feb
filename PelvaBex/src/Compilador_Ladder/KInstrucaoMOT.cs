/*
 * Records a single table access for the MOT instruction, on top of the references the base class
 * already gives. If the first operand is a table, the access is a read of that table. Otherwise it
 * is a write to the third operand. In both cases the second operand's address becomes the table
 * position.
 */
namespace PelvaBex.Compilador_Ladder
{
    using System;
    using PelvaBex.ReferenciaCruzada;

    /// <summary>Instrução MOT</summary>
    [Serializable]
    public class KInstrucaoMOT : KInstrucao
    {
        public KInstrucaoMOT() : base(IdInstrucao.MOT) {}

        /* (non-Javadoc)
         * @see PelvaBex.Compilador_Ladder.KInstrucao#XRefFull(PelvaBex.ReferenciaCruzada.KXRefLista)
         */
        public override void XRefFull(KXRefLista kXRefLista)
        {
            // Base references go first; the table access built below is appended after them in the
            // same list.
            base.XRefFull(kXRefLista);

            KXRefUnit.TipoAcesso tipoAcesso;
            // The table position below is set on one of these clones rather than on the m_opAParam
            // entries themselves.
            Drabevex.KDrabevex opAParam0 = (Drabevex.KDrabevex) (m_opAParam[0]).Clone();
            Drabevex.KDrabevex opAParam1 = (Drabevex.KDrabevex) (m_opAParam[1]).Clone();
            Drabevex.KDrabevex opAParam2 = (Drabevex.KDrabevex) (m_opAParam[2]).Clone();
            Drabevex.KDrabevex opFinal = new Drabevex.KDrabevex();

            if (opAParam0.IsTabela())
            {
                // A 1ª instrução é tabela, então é uma leitura
                tipoAcesso = KXRefUnit.TipoAcesso.taAcessoLeitura;
                opFinal = opAParam0;
            }
            else
            {
                // Caso contrário é uma escrita (tabela é o 3º parametro)
                tipoAcesso = KXRefUnit.TipoAcesso.taAcessoEscrita;
                opFinal = opAParam2;
            }

            // The address is cast to byte, so values above 255 wrap; for example 260 becomes 4.
            opFinal.SetPosicaoTabela((byte) opAParam1.GetEndereco());

            KXrefUnitLadder KXLad = new KXrefUnitLadder();
            KXLad.SetFaixaDrabevex(opFinal);
            KXLad.SetInstrucao(GetIdInst());
            KXLad.SetTipoAcesso(tipoAcesso);
            kXRefLista.Add(KXLad);
        }

        public override void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            // Operand replacement is left entirely to the base class.
            base.SubstituirDrabevex(opcoes);
        }

    }
}
