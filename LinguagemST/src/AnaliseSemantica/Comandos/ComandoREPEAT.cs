/*
 * Generates a REPEAT loop: the start label, then the body, then a jump back to the start when the
 * test expression is false, and finally the end label. The body therefore always runs at least
 * once before the test is evaluated.
 */
using LinguagemST.AnaliseSemantica.Expressoes;
using LinguagemST.AnaliseSemantica.Util;

namespace LinguagemST.AnaliseSemantica.Comandos
{
    internal class ComandoREPEAT : ComandoIteracao
    {
        public ComandoREPEAT(ArvoreDeExpressao exp, ListaDeComandos listaComandos)
            : base(exp, listaComandos)
        { }

        public override void GerarComando(GeradorCodigo geradorCod)
        {
            geradorCod.Coordenada = ExpressaoTeste.Coordenada;   

            MarcarInicio();
            
            geradorCod.GerarLine();
            
            ListaComandos.GerarLabelInicio(geradorCod);
            ListaComandos.GerarComando(geradorCod);

			ExpressaoTeste.GerarSaltoCondicionalNegado(ListaComandos.LabelInicio, geradorCod);

			ListaComandos.GerarLabelFim(geradorCod);
            
            MarcarFim();
        }
    }
}
