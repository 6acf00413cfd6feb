/*
 * Generates a WHILE loop: the start label, then a jump to the end label when the test is false,
 * then the body, an unconditional jump back to the start, and the end label. The test runs before
 * every pass, so the body may run zero times.
 */
using System;
using LinguagemST.AnaliseSemantica.Expressoes;
using LinguagemST.AnaliseSemantica.Util;

namespace LinguagemST.AnaliseSemantica.Comandos
{
    internal class ComandoWHILE : ComandoIteracao
    {
        public ComandoWHILE(ArvoreDeExpressao exp, ListaDeComandos listaComandos) : base(exp, listaComandos)
        {
            if(exp == null)
                throw new ArgumentNullException();
        }

        public override void GerarComando(GeradorCodigo geradorCod)
        {
            geradorCod.Coordenada = ExpressaoTeste.Coordenada;

            MarcarInicio();

            geradorCod.GerarLine();

            ListaComandos.GerarLabelInicio(geradorCod);
            ExpressaoTeste.GerarSaltoCondicionalNegado(ListaComandos.LabelFim, geradorCod);
            ListaComandos.GerarComando(geradorCod);
            ListaComandos.GerarSaltoParaInicio(geradorCod);
            ListaComandos.GerarLabelFim(geradorCod);

            MarcarFim();
        }
    }
}
