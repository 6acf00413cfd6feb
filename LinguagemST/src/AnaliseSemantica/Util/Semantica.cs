/*
 * Checks whether a symbol may be read or written at a given source position. When the access is
 * allowed, it marks that access on the symbol. Otherwise it records an error and returns
 * Simbolo.SimboloIndefinido in place of the symbol.
 */
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.AnaliseSemantica;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Util;

namespace LinguagemST.AnaliseSemantica.Util
{
   public class Semantica
   {
      /// <summary>
      /// Private constructor: the class is used only through its static methods.
      /// </summary>
      private Semantica ()
      {
      }

      public static Simbolo VerificarAcessoParaLeitura (Simbolo simbolo, Coordenada refSimbolo)
      {
         // A symbol with an invalid data type yields SimboloIndefinido without recording any error
         // here.
         if (!simbolo.DataType.EhValido)
            return Simbolo.SimboloIndefinido;
         else if (simbolo.PermiteLeitura)
         {
            simbolo.SetLeituraRealizada();
            return simbolo;
         }
         else
         {
            ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoPermiteLeitura(refSimbolo, simbolo.Nome));
            return Simbolo.SimboloIndefinido;
         }
      }

      public static Simbolo VerificarAcessoParaEscrita (Simbolo simbolo, Coordenada refSimbolo)
      {
         if (!simbolo.DataType.EhValido)
            return Simbolo.SimboloIndefinido;
         else if (simbolo.PermiteEscrita)
         {
            simbolo.SetEscritaRealizada();
            return simbolo;
         }
         else
         {
            ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoPermiteEscrita(refSimbolo, simbolo.Nome));
            return Simbolo.SimboloIndefinido;
         }
      }
   }
}
