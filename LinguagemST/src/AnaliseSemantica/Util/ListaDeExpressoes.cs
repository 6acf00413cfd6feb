/*
 * Collects expression trees in insertion order, so callers can count them and generate each one's
 * result by position.
 */
namespace LinguagemST.AnaliseSemantica.Util
{
   using System.Collections;
   using LinguagemST.AnaliseSemantica.Expressoes;
   using LinguagemST.Simbolos;

   internal class ListaDeExpressoes
   {
      private readonly ArrayList m_listaDeExpressoes;

      public ListaDeExpressoes()
      {
         m_listaDeExpressoes = new System.Collections.ArrayList();
      }

      public void Inserir (ArvoreDeExpressao exp)
      {
         m_listaDeExpressoes.Add(exp);
      }

      /// <summary>
      /// Casts the stored item to ArvoreDeExpressao and has it generate code, returning the symbol
      /// that holds its value. The index must be from 0 to Quantidade minus 1.
      /// </summary>
      public Simbolo GetResultado (int index, GeradorCodigo geradorCod)
      {
         return ((ArvoreDeExpressao)m_listaDeExpressoes[index]).GerarResultado (geradorCod);
      }

      public ArrayList Expressoes
      {
         get
         {
            return m_listaDeExpressoes;
         }
      }

      public int Quantidade
      {
         get 
         {
            return m_listaDeExpressoes.Count;
         }
      }
   }
}
