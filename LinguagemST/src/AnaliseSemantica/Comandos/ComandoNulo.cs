/*
 * Represents an empty statement; generating it emits no code at all.
 */
using LinguagemST.AnaliseSemantica.Util;


namespace LinguagemST.AnaliseSemantica.Comandos
{
    internal class ComandoNulo : ArvoreDeComando
    {
        public ComandoNulo()
        {

        }
        public override void GerarComando(GeradorCodigo geradorCod)
        { }
    }
}
