/*
 * Holds an ordered sequence of command trees, with optional start and end jump labels, and emits
 * them through a GeradorCodigo. Commands are appended with Inserir and later generated in
 * insertion order by GerarComando. The label helpers let a caller emit a label, or a jump to it,
 * around that body. Both labels are created lazily on first read, so a label and any jump to it
 * share one symbol whatever order the calls come in. The nested enumerator walks the same backing
 * list by index.
 */
namespace LinguagemST.AnaliseSemantica.Comandos
{
   using System;
   using System.Collections;
   using LinguagemST.AnaliseSemantica.Util;
   using LinguagemST.Simbolos;

   internal class ListaDeComandos : ArvoreDeComando, IEnumerable
   {
      /// <summary>
      /// Backing list of ArvoreDeComando items. Only Inserir adds to it, and it rejects null, so
      /// GerarComando and VerificarEscritaEm can call each element directly.
      /// </summary>
      private ArrayList m_listaComandos;

      /// <summary>
      /// Null until assigned or first read through LabelInicio; TemLabelInicio tests this field
      /// without creating a label.
      /// </summary>
      private Simbolo m_labelInicio;
      private Simbolo m_labelFim;
		
      public ListaDeComandos()
      {
         m_listaComandos = new System.Collections.ArrayList();
      }

      public bool TemLabelFim 
      {
         get 
         {
            return m_labelFim!=null;
         }
      }

      public bool TemLabelInicio 
      {
         get 
         {
            return m_labelInicio!=null;
         }
      }

      /// <summary>
      /// Reading creates and caches a new label if none exists. Assigning is allowed once and only
      /// before any read, because a read also fills the field and a later set then throws
      /// ArgumentException.
      /// </summary>
      public Simbolo LabelInicio
      {
         get 
         {
            if (m_labelInicio==null)
               m_labelInicio = GerenciadorSimbolos.CriarProximaLabel();
            return m_labelInicio;
         }
         set 
         {
            if (m_labelInicio!=null)
               throw new ArgumentException();
            m_labelInicio = value;
         }
      }

      /// <summary>
      /// Same lazy-create and set-once rule as LabelInicio, applied to the end label.
      /// </summary>
      public Simbolo LabelFim
      {
         get 
         {
            if (m_labelFim==null)
               m_labelFim = GerenciadorSimbolos.CriarProximaLabel();
            return m_labelFim;
         }
         set 
         {
            if (m_labelFim!=null)
               throw new ArgumentException();
            m_labelFim = value;
         }
      }

      #region IEnumerable Members

      public IEnumerator GetEnumerator()
      {
         return new ListaDeComandosEnumerator(this);
      }

      #endregion

      public class ListaDeComandosEnumerator : IEnumerator
      {
         private readonly ListaDeComandos m_listaComandos;
         /// <summary>
         /// Starts at -1, so the first MoveNext moves to element 0; Current throws until then.
         /// </summary>
         private int m_iIndex;

         public ListaDeComandosEnumerator(ListaDeComandos lista)
         {
            m_listaComandos = lista;
            Reset();
         }

         #region IEnumerator Members

         public object Current
         {
            get 
            {
               if (m_iIndex==-1)
                  throw new InvalidCastException();
               return this.m_listaComandos.m_listaComandos[m_iIndex];
            }
         }

         public bool MoveNext()
         {
            // Increments before comparing: with three commands it returns true for indices 0, 1
            // and 2, and false once the index reaches 3.
            return (++m_iIndex < this.m_listaComandos.m_listaComandos.Count);
         }

         public void Reset()
         {
            m_iIndex = -1;
         }

         #endregion

      }

      public override void GerarComando(GeradorCodigo geradorCod)
      {
         foreach (ArvoreDeComando acmd in this.m_listaComandos) 
         {
            acmd.GerarComando (geradorCod);
         }
                  
      }
      
      public void Inserir(ArvoreDeComando cmd)
      {
         // Validacao de parametros
         if (cmd==null)
            throw new ArgumentNullException();
         // Inserir elemento na lista
         m_listaComandos.Add(cmd);
      }

      /// <summary>
      /// Returns true as soon as any contained command reports a write to variavel; an empty list
      /// returns false.
      /// </summary>
      public override bool VerificarEscritaEm(Simbolo variavel)
      {
         // Executar esse metodo na lista de comandos
         foreach (ArvoreDeComando cmd in this.m_listaComandos)
            if (cmd.VerificarEscritaEm(variavel))
               return true;
         return false;
      }

      /// <summary>
      /// Goes through the property rather than the field, so emitting the label creates it if no
      /// earlier jump has done so.
      /// </summary>
      public void GerarLabelInicio(GeradorCodigo geradorCod)
      {
         geradorCod.GerarLabel(LabelInicio);
      }
		
      public void GerarLabelFim(GeradorCodigo geradorCod)
      {
         geradorCod.GerarLabel(LabelFim);
      }
		
      public void GerarSaltoParaInicio(GeradorCodigo geradorCod)
      {
         geradorCod.GerarSalto(LabelInicio);
      }
		
      public void GerarSaltoParaFim(GeradorCodigo geradorCod)
      {
         geradorCod.GerarSalto(LabelFim);
      }
   }
}
