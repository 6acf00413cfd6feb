/*
 * Declares in-out parameters. Each identifier becomes a read-write symbol added to the POU's
 * in-out parameter list, and no code is emitted.
 */
using System.Collections;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;

namespace LinguagemST.AnaliseSemantica.Util
{
	internal class DeclaracaoParametroEntSai : DeclaracaoParametros
	{
    	#region Construtor
		public DeclaracaoParametroEntSai(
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
            this.declararParametros(Acesso.LeituraEscrita, this.POU.ParametrosEntradaSaída);
		}
		#endregion
	}
}
