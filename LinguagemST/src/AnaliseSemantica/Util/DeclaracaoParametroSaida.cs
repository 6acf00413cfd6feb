/*
 * Declares output parameters. Each identifier becomes a write-only symbol added to the POU's
 * output parameter list, and generation emits no instructions.
 */
using System.Collections;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;
namespace LinguagemST.AnaliseSemantica.Util
{
    internal class DeclaracaoParametroSaida : DeclaracaoParametros
    {
        #region Construtor
        public DeclaracaoParametroSaida(
                ArrayList lstIdentificadores,
                DataType dataType,
                ProgramOrganizationUnit pou)
            : base(lstIdentificadores, dataType, pou)
        {

        }

        #endregion


        #region Métodos

        public override void GerarComando(GeradorCodigo geradorCod)
        {
            this.declararParametros(Acesso.SomenteEscrita, this.POU.ParametrosSaída);
        }
        #endregion
    }
}
