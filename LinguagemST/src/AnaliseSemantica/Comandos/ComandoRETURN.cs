/*
 * Generates a RETURN. After a line marker, a program jumps to its block's end label and a function
 * emits a return for its POU. The enclosing block comes from static state installed by
 * ComutarBloco.
 */
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Util;
using LinguagemST.Simbolos;

namespace LinguagemST.AnaliseSemantica.Comandos
{
    internal class ComandoRETURN : ArvoreDeComando
    {
        private static BlocoDePrograma c_bloco = null;
        private Coordenada m_referencia;

        public ComandoRETURN(Coordenada referencia)
        {
            m_referencia = referencia;
        }

        /// <summary>
        /// Installs the block that RETURN statements refer to and hands back the previous block so
        /// the caller can restore it afterwards. A block must be installed before any GerarComando
        /// here runs.
        /// </summary>
        public static BlocoDePrograma ComutarBloco(BlocoDePrograma blocoReturn)
        {
            BlocoDePrograma temp = ComandoRETURN.c_bloco;
            ComandoRETURN.c_bloco = blocoReturn;
            return temp;
        }

        public override void GerarComando(GeradorCodigo geradorCod)
        {
            geradorCod.Coordenada = m_referencia;
            geradorCod.GerarLine();
            if (c_bloco.Pou.EhPrograma)
                geradorCod.GerarSalto(c_bloco.LabelFim);
            else if (c_bloco.Pou.EhFuncao)
                geradorCod.GerarReturn(c_bloco.Pou);
        }
    }
}
