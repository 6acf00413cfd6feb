/*
 * Declares input parameters. Generation only registers each identifier as a read-only symbol in
 * the POU's input parameter list.
 */
using System.Collections;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;

namespace LinguagemST.AnaliseSemantica.Util
{
    internal class DeclaracaoParametroEntrada : DeclaracaoParametros
    {
        #region Construtor
        public DeclaracaoParametroEntrada(
            ArrayList lstIdentificadores,
            DataType dataType,
            ProgramOrganizationUnit pou)
            : base(lstIdentificadores, dataType, pou)
        {

        }

        #endregion


        #region Métodos

        /// <summary>
        /// The generator is not used, because declarations produce symbols, not instructions.
        /// </summary>
        public override void GerarComando(GeradorCodigo geradorCod)
        {
            this.declararParametros(Acesso.SomenteLeitura, this.POU.ParametrosEntrada);
        }
        #endregion
    }
}
