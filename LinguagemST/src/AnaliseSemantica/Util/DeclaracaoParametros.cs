/*
 * Registers each identifier of a parameter declaration as a symbol of the declared type. The
 * access comes from the subclass, and each symbol is added to the parameter list of the POU that
 * the subclass passes in.
 */
using System.Collections;
using LinguagemST.AnaliseSemantica.Comandos;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;
using Drabevex;

namespace LinguagemST.AnaliseSemantica.Util
{
	internal abstract class DeclaracaoParametros : DeclaracaoDados
	{		
		#region Construtor
		public DeclaracaoParametros(
            ArrayList lstIdentificadores,
            DataType dataType,
            ProgramOrganizationUnit pou)
            : base(lstIdentificadores, dataType, pou)
		{

		}
		#endregion

		#region Métodos

        protected void declararParametros(Acesso acesso, Parametros parametros)
        {
            // Without a type or a POU, nothing is declared.
            if (DataType == null || POU == null)
                return;
            Simbolo simbolo;

            foreach (Token tk in GetListaIdentificadores())
            {
                simbolo = DataType.Instanciar(tk.Texto, NomeEscopo, null, acesso, tk.Coordenada);
                // When insertion yields null, the identifier is skipped and not added to the
                // parameter list.
                simbolo = GerenciadorSimbolos.InserirSimbolo(simbolo, tk.Coordenada);
                if (simbolo == null)
                    continue;
                Erro erro;
                // A rejected parameter reports the error returned by the list, moved to this
                // identifier's position.
                if (!parametros.Inserir(simbolo, out erro)) 
                    ListaDeErros.Instancia.Inserir(erro.CriarComNovaCoordenada(tk.Coordenada));
            }
        }
        #endregion
	}
}
