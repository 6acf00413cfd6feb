/*
 * Tracks temporary variables for code generation in two structures: a table from each temporary's
 * full name to a freed flag, and one queue of freed temporaries per data type. Liberar moves a
 * known temporary into its type's queue and flags it free, while getVarTempLivre takes one back
 * out and flags it used. A temporary therefore sits in a queue exactly when its flag is true.
 * DescartarTodasVarTemp first checks that every temporary was released and then empties the
 * queues.
 */
namespace LinguagemST.AnaliseSemantica.Util 
{
   using System;
   using System.Collections;
   using LinguagemST.AnaliseSemantica;
   using LinguagemST.Erros;
   using LinguagemST.Simbolos;

   /// <summary>
   /// Esta lista serve para armazenar as variaveis temporarias que serão
   /// utilizadas na geração de código objeto. A lista apenas contém o estado
   /// da variavel temporaria (usada/nao usada), e para cada tipo (DataType) de
   /// variavel temporaria existe uma fila de varaiveis nao usadas.
   /// </summary>
   internal class ListaVarTemp 
   {
      /// <summary>
      /// Number of IecDataType values that get a queue; the constructor creates queues for the enum
      /// values 0 to 13.
      /// </summary>
      private static readonly int QTD_IEC_DATATYPE = 14;

      private Hashtable m_listaVarTempCriadas;
      private Hashtable m_filasVarLiberadas;
      private int[] m_iAContadoresVarCriadas;

      public ListaVarTemp() 
      {
         m_listaVarTempCriadas = new System.Collections.Hashtable ();
         m_filasVarLiberadas = new System.Collections.Hashtable ();
         for (int i = 0; i < QTD_IEC_DATATYPE; ++i)
            m_filasVarLiberadas.Add ((IecDataType)i, new Queue());
         m_iAContadoresVarCriadas = new int[QTD_IEC_DATATYPE];
      }
		
      /// <summary>
      /// Verifica na Lista se existe uma varivel temporaria do tipo fornecido como
      /// parametro. Caso nao exista nenhuma variavel o metodo retorna null. 
      /// </summary>
      /// <param name="iecDataType"></param>
      private Simbolo getVarTempLivre(IecDataType iecDataType) 
      {
         Queue filaVarLiberadas = (Queue)m_filasVarLiberadas[iecDataType];
         // Freed temporaries are reused first in, first out. A null result means there is none of
         // this type to reuse.
         if (filaVarLiberadas.Count > 0)
         {
            Simbolo varTemp = (Simbolo) filaVarLiberadas.Dequeue();
            marcarComoUsada (varTemp);

            return varTemp;
         }
         else 
            return null;
      }

      // Libera a variavel temporaria, caso ainda nao esteja liberada
      private void setVarTempLivre (Simbolo varTemp) 
      {
         // The freed flag stops a double release from putting the same symbol in the queue twice
         // and later handing it out to two users.
         if (!estaLiberada(varTemp))
         {
            // Queues are keyed by the base type's IecDataType, so temporaries whose types share a
            // base type share a queue.
            IecDataType baseDataType = varTemp.DataType.BaseType.Tipo;
            Queue filaVarLiberadas = (Queue)m_filasVarLiberadas [baseDataType];
            filaVarLiberadas.Enqueue (varTemp);
            marcarComoLiberada (varTemp);
         }
      }	  

      /// <summary>
      /// Adiciona uma nova variavel temporaria na lista de variaveis criadas,
      /// marcada como usada.
      /// </summary>
      private void inserirVarTemp (Simbolo varTemp)
      {
         // Add throws if a temporary with the same full name is already recorded; false marks the
         // new entry as in use.
         m_listaVarTempCriadas.Add (varTemp.NomeCompleto, false);
      }
	  
      // Marca uma variavel temporaria como usada
      private void marcarComoUsada (Simbolo varTemp)
      {
         m_listaVarTempCriadas [varTemp.NomeCompleto] = false;
      }
	  
      // Marca uma variavel temporaria como desocupada
      private void marcarComoLiberada (Simbolo varTemp)
      {
         m_listaVarTempCriadas [varTemp.NomeCompleto] = true;
      }
	  
      // Indica se uma variavel temporaria esta liberada
      private bool estaLiberada (Simbolo varTemp)
      {
         return (bool) m_listaVarTempCriadas [varTemp.NomeCompleto];
      }
	  
      /// <summary>
      /// Entrega uma variavel temporaria livre do tipo fornecido; se nao houver,
      /// cria uma nova (__TEMP_tipo_n, no escopo atual) e a registra como usada.
      /// </summary>
      public Simbolo Alocar (BaseDataType baseType)
      {
         Simbolo varTemp = getVarTempLivre (baseType.Tipo);
         if (null != varTemp)
            return varTemp;

         int iNumero = m_iAContadoresVarCriadas [(int)baseType.Tipo]++;
         varTemp = Simbolo.CriarVariavel (string.Format ("__TEMP_{0}_{1}", baseType.Tipo, iNumero), GerenciadorSimbolos.Escopo, baseType, null, Acesso.LeituraEscrita, null);
         inserirVarTemp (varTemp);
         return varTemp;
      }

      /// <summary>
      /// Faz a liberacao de uma variavel temporaria para que possa ser utilizada
      /// futuramente. Se a variavel nao existir na lista nenhuma operacao sera
      /// executada.
      /// </summary>
      public void Liberar (Simbolo varTemp)
      {
         if (null == varTemp) 
            return;
			
         // Hashtable returns null for a missing key, so symbols never recorded as temporaries are
         // ignored here.
         if (m_listaVarTempCriadas [varTemp.NomeCompleto] != null)
            setVarTempLivre (varTemp);
      }

      public void DescartarTodasVarTemp ()
      {
         VerificarVarTempNaoLiberadas ();
         // Only the queues are cleared; the name table keeps its entries and their flags.
         foreach (Queue queue in m_filasVarLiberadas.Values)
            queue.Clear ();
      }
	
      /// <summary>
      /// Verifica se todas as variaveis temporarias criadas foram liberadas,
      /// caso nao tenham sido, uma Excessao do tipo Exception e gerada, indicando
      /// o nome da variavel temporaria nao liberada.
      /// </summary>
      public void VerificarVarTempNaoLiberadas ()
      {
         // When ListaDeErros already reports errors, no check is made.
         if (ListaDeErros.TemErros)
            return;
	      
	      foreach (string varTempKey in m_listaVarTempCriadas.Keys)
		      if (!(bool) m_listaVarTempCriadas [varTempKey])
			      throw new Exception (varTempKey);
      }
   }
}
