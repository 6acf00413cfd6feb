/*
 * Generates an IF/ELSIF/ELSE chain. The parser feeds test expressions and command lists
 * alternately, and each pair becomes one BlocoCondicionalComandos, while the optional ELSE list
 * comes from the base class. Code generation chains the blocks through labels: a failed test falls
 * through to the next block, and every branch taken jumps to the shared end label.
 */
using LinguagemST.AnaliseSemantica.Expressoes;
using LinguagemST.AnaliseSemantica.Util;
using System.Collections;

namespace LinguagemST.AnaliseSemantica.Comandos
{
    internal class ComandoIF : ComandoSelecao
    {
        private readonly ArrayList m_listaBlocosCondicionais;
        /// <summary>
        /// True when the next test expression must open a new block; inserting a command list
        /// closes the current block by setting it to true again.
        /// </summary>
        private bool m_bCriaNovoBloco;


        public ComandoIF()
        {
            m_listaBlocosCondicionais = new ArrayList();
            m_bCriaNovoBloco = true;
        }

        protected ArrayList ListaBlocosCondicionais
        {
            get
            {
                return m_listaBlocosCondicionais;
            }
        }
        /// <summary>
        /// Requires at least one block, so a test expression must be inserted before the first
        /// command list.
        /// </summary>
        protected BlocoCondicionalComandos UltimoBloco
        {
            get
            {
                return (BlocoCondicionalComandos)
                    m_listaBlocosCondicionais[m_listaBlocosCondicionais.Count - 1];
            }
        }

        public void InserirListaComando(ListaDeComandos listaComandos)
        {
            UltimoBloco.InserirComando(listaComandos);
            m_bCriaNovoBloco = true;
        }

        public void InserirExpressãoTeste(ArvoreDeExpressao expTeste)
        {
            if (m_bCriaNovoBloco)
            {
                m_listaBlocosCondicionais.Add(new BlocoCondicionalComandos());
                m_bCriaNovoBloco = false;
            }
            UltimoBloco.InserirExpressao(expTeste);
        }

        public override void GerarComando(GeradorCodigo geradorCod)
        {
            // The ELSE counts as a block so that only the very last branch skips the jump to the
            // end. Example: IF/ELSIF/ELSE gives 3 blocks and ultimo = 2, so both conditional
            // blocks get fresh labels and both end with a jump to LabelFim.
            int nroBlocos = ListaBlocosCondicionais.Count + (ListaComandosElse == null ? 0 : 1);
            int ultimo = nroBlocos - 1;

            int i = 0;
            foreach (BlocoCondicionalComandos bloco in ListaBlocosCondicionais)
            {
                 // Without an ELSE, the false exit of the last conditional block is the IF's own
                 // end label, so that label is placed inside this loop rather than after the ELSE.
                 if (i < ultimo)
                     bloco.LabelFim = GerenciadorSimbolos.CriarProximaLabel();
                 else
                     bloco.LabelFim = LabelFim;

                bloco.GerarSaltoCondicional(geradorCod);
                bloco.GerarComandos(geradorCod);
                if (i < ultimo || ListaComandosElse != null)
                    geradorCod.GerarSalto(LabelFim);
                geradorCod.GerarLabel(bloco.LabelFim);

                i++;
            }

            if (ListaComandosElse != null)
            {
                ListaComandosElse.GerarComando(geradorCod);
                geradorCod.GerarLabel(LabelFim);
            }
        }

        /// <summary>
        /// Reports a write only if every branch writes the variable. Without an ELSE some path
        /// writes nothing, so the answer is false.
        /// </summary>
        public override bool VerificarEscritaEm(Simbolos.Simbolo variavel)
        {
            if (ListaComandosElse == null)
                return false;
            foreach(BlocoCondicionalComandos bloco in m_listaBlocosCondicionais)
                if(!bloco.ListaDeComandos. VerificarEscritaEm(variavel))
                    return false;
            return ListaComandosElse.VerificarEscritaEm(variavel);
        }
    }
}
