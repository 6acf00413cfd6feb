/*
 * Base of statement nodes: each emits its own code and, by default, reports writing to no
 * variable.
 */
using LinguagemST.Simbolos;

using LinguagemST.AnaliseSemantica.Util;

namespace LinguagemST.AnaliseSemantica.Comandos
{
	internal abstract class ArvoreDeComando
	{
		public abstract void GerarComando(GeradorCodigo geradorCod);		
		public virtual bool VerificarEscritaEm(Simbolo variavel)
		{
			return false;
		}
	}//ArvoreDeComando
}
