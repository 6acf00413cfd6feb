/*
 * Keeps the list of Modbus server relations for the Ethernet module, at most 20, each keyed by its
 * number. VerificarRegistro reports relations whose Modbus range runs past the maximum address,
 * and pairs with the same function whose ranges overlap. ReferenciaCruzada adds each relation's
 * operand range to the cross-reference list. montarEspecializado and desmontarEspecializado write
 * and read a header with the count and record size, followed by the records. Insert, set and
 * get-by-number pass clones, so those callers hold no reference to stored relations.
 */
using System;
using System.Text;

using PelvaBex.Registro.ModuloC;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

using Drabevex;

namespace PelvaBex.Registro.ModuloC
{
    public class KSubRegModBusServidor : KSubRegistroInterfaceEthernet
    {
        /// <summary>
        /// Cap checked by InserirRelacao; it also keeps the count within the single byte that
        /// montarEspecializado writes.
        /// </summary>
        public static readonly int NUMERO_MAXIMO_RELACAO = 20;
        /// <summary>
        /// Holds KRelacaoModBusServidor objects; InserirRelacao keeps their numbers unique.
        /// </summary>
        private System.Collections.ArrayList m_lstRelacoes = new System.Collections.ArrayList();

        public KSubRegModBusServidor()
        {
        }
        public override KSubRegistroInterfaceEthernet.SubRegistroEthernet GetIDSubRegistro()
        {
            return KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreModBusServidor;
        }
        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
            KOcorrVerificacaoUnitModC ocorr = new KOcorrVerificacaoUnitModC();
            ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            ocorr.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusServidor);
            // Every problem found is added with the error type and server screen set above. The
            // end-address sum below is computed in int and does not wrap: start 65530 with size 10
            // gives 65539.
            for (int i = 0; i < this.m_lstRelacoes.Count; i++)
            {
                KRelacaoModBusServidor relaIndice = (KRelacaoModBusServidor)m_lstRelacoes[i];
                // verifica se endereço modbus mais tamanho é maior que máximo em 3414 para o modbus escravo  página 42 e 43
                if ((relaIndice.GetEnderecoModBus() + relaIndice.GetFaixaOper().GetTamanho() - 1) > KRelacaoModBusServidor.NUMERO_MAXIMO_OPER_MODBUS)
                {
                    String strDescricao = " ";
                    strDescricao = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_OPER_MODBUS_MAIOR_65535"), relaIndice.GetNumero().ToString(), KRelacaoModBusServidor.NUMERO_MAXIMO_OPER_MODBUS);
                    ocorr.SetDescricao(strDescricao);
                    ocorrLista.Add(ocorr);
                }
                // verifica se os drabevexs modbus, na hora da resposta, estão fora da faixa pré estabelecida.
                for (int j = i + 1; j < this.m_lstRelacoes.Count; j++)
                {
                    KRelacaoModBusServidor relaProx = (KRelacaoModBusServidor)m_lstRelacoes[j];
                    if (relaIndice.GetFuncao() == relaProx.GetFuncao())
                    {
                        if (relaIndice.ContemOperModbus(relaProx))
                        {
                            String strDescricao = " ";
                            strDescricao = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_3414_OPER_MODBUS"), relaIndice.GetNumero().ToString(), relaProx.GetNumero().ToString());
                            ocorr.SetDescricao(strDescricao);
                            ocorrLista.Add(ocorr);
                        }

                    }
                }
            }
        }
        public override void ReferenciaCruzada(KXRefLista xrefLista)
        {
            foreach (KRelacaoModBusServidor rel in m_lstRelacoes)
            {
                KXRefUnitModC xref = new KXRefUnitModC();
                xref.TipoOcorrencia = KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
                xref.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusServidor);
                // Output functions are recorded as read access; bit inputs and any other function
                // are recorded as write access.
                KRelacaoModBusEscravo.TipoFuncaoModBusSlave funcao = rel.GetFuncao();
                switch(funcao)
                {
                    case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsSaida:
                    case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbWordSaida:
                        xref.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
                        break;
                    case KRelacaoModBusEscravo.TipoFuncaoModBusSlave.tfmbBitsEntrada:
                    default:
                        xref.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                        break;
                }
                KFaixaDrabevexWordBit fop = rel.GetFaixaOper();
                xref.SetFaixaDrabevex(fop);
                String strDescricao;
                strDescricao = String.Format("Faixa de drabevex da relação {0}", rel.GetNumero());
                xref.SetObservacao(strDescricao);
                xrefLista.Add(xref);
            }
        }

        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            foreach (KRelacaoModBusServidor rel in m_lstRelacoes)
            {
                rel.SubstituirDrabevex(opcoes);
            }
        }

        protected override int desmontarEspecializado(ref byte[] pby, int iPos)
        {
            // Clears the list first, so the result holds only what the bytes contain.
            m_lstRelacoes.Clear();

            int iQtdeRelacoes = pby[iPos++];
            // The record size comes from the header rather than from Desmontar's return, so each
            // step advances by the size stored in the bytes.
            int iTamanhoRelacoes = (int)((pby[iPos] << 8) + pby[iPos + 1]);
            iPos += 2;
            // One object is decoded into repeatedly, and a clone of it is added each time, so each
            // list entry is a separate object.
            KRelacaoModBusServidor modBusServidor = new KRelacaoModBusServidor();

            for (int i = 0; i < iQtdeRelacoes; i++)
            {
                modBusServidor.Desmontar(ref pby, iPos);
                m_lstRelacoes.Add(modBusServidor.Clone());
                iPos += iTamanhoRelacoes;
            }

            return iPos;
        }

        protected override int montarEspecializado(ref byte[] pby, int iPos)
        {
            // Header is one count byte, then the record size high byte first; after it each
            // relation follows in list order, with Montar's return advancing iPos.
            pby[iPos++] = (byte)m_lstRelacoes.Count;
            pby[iPos++] = (byte)(KRelacaoModBusServidor.NUMERO_BYTES_POR_RELACAO >> 8);
            pby[iPos++] = (byte)KRelacaoModBusServidor.NUMERO_BYTES_POR_RELACAO;

            foreach (KRelacaoModBusServidor rel in m_lstRelacoes)
            {
                iPos = rel.Montar(ref pby, iPos);
            }

            return iPos;
        }

        public override KSubRegistroInterfaceEthernet Clone()
        {
            KSubRegModBusServidor newObj = (KSubRegModBusServidor)this.MemberwiseClone();
            // ArrayList.Clone copies only the list, so each relation is then cloned as well.
            newObj.m_lstRelacoes = (System.Collections.ArrayList)this.m_lstRelacoes.Clone();
            for (int i = 0; i < m_lstRelacoes.Count; i++)
            {
                newObj.m_lstRelacoes[i] = ((KRelacaoModBusServidor)m_lstRelacoes[i]).Clone();
            }
            return newObj;
        }

        //--------------------------Métodos de acesso--------------------------

        public int GetQtdRelacoes()
        {
            return m_lstRelacoes.Count;
        }

        public System.Collections.ArrayList GetListaRelacoes()
        {
            // Copy of the list; the relations in it are the stored objects themselves.
            return (System.Collections.ArrayList)m_lstRelacoes.Clone();
        }

        /// <summary>
        /// Returns a clone of the first relation with that number, or null when none matches.
        /// </summary>
        public KRelacaoModBusServidor GetRelacao(int iNumero)
        {
            foreach (KRelacaoModBusServidor rel in m_lstRelacoes)
            {
                if (rel.GetNumero() == iNumero)
                    return (KRelacaoModBusServidor)rel.Clone();
            }
            return null;
        }

        /// <summary>
        /// Matches by number only; the argument's other fields are ignored.
        /// </summary>
        public bool RemoverRelacao(KRelacaoModBusServidor relacaoNova)
        {
            for (int i = 0; i < m_lstRelacoes.Count; i++)
            {
                if (((KRelacaoModBusServidor)m_lstRelacoes[i]).GetNumero() == relacaoNova.GetNumero())
                {
                    m_lstRelacoes.RemoveAt(i);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the entry with the same number by a clone of the argument. Returns false and
        /// adds nothing when the number is absent.
        /// </summary>
        public bool SetRelacao(KRelacaoModBusServidor relacaoNova)
        {
            for (int i = 0; i < m_lstRelacoes.Count; i++)
            {
                if (((KRelacaoModBusServidor)m_lstRelacoes[i]).GetNumero() == relacaoNova.GetNumero())
                {
                    m_lstRelacoes[i] = relacaoNova.Clone();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rejects a 21st relation or a duplicate number; otherwise appends a clone of the
        /// argument.
        /// </summary>
        public bool InserirRelacao(KRelacaoModBusServidor relacaoNova)
        {
            // verifica se a lista de relação ficará com mais que o permitido
            if ((this.m_lstRelacoes.Count + 1) > NUMERO_MAXIMO_RELACAO)
                return false;

            // verifica se a  relação em questão já existe no banco
            for (int i = 0; i < m_lstRelacoes.Count; i++)
            {
                if (((KRelacaoModBusServidor)m_lstRelacoes[i]).GetNumero() == relacaoNova.GetNumero())
                {
                    return false;
                }
            }

            m_lstRelacoes.Add(relacaoNova.Clone());

            return true;
        }
    }
}
