/************************************************************/
/* Tabela de Simbolos                                       */
/************************************************************/

using System.Collections;


namespace LinguagemST.Simbolos
{
    /// <summary>
    /// Symbols are keyed by NomeCompleto, so the same name in different scopes gives separate
    /// entries.
    /// </summary>
    public class TabelaDeSimbolos
    {
        private readonly Hashtable m_tabelaDeSimbolos;

        public TabelaDeSimbolos()
        {
            m_tabelaDeSimbolos = new Hashtable();
        }


		/// <summary>
		/// The order follows the Hashtable's internal layout and is not meaningful.
		/// </summary>
		public Simbolo[] GetSimbolos()
		{
			Simbolo[] arrSimbolo = new Simbolo[m_tabelaDeSimbolos.Values.Count];
			m_tabelaDeSimbolos.Values.CopyTo(arrSimbolo, 0);
			return arrSimbolo;
		}


        /// <summary>
        /// On a duplicate full name, the first symbol stays and false is returned.
        /// </summary>
        public bool Inserir(Simbolo simbolo)
        {
            if (m_tabelaDeSimbolos[simbolo.NomeCompleto] != null)
				return false;
			
			m_tabelaDeSimbolos.Add(simbolo.NomeCompleto, simbolo);
			return true;
        }

		/// <summary>
		/// The flags must be created before they are read from the InternalFlags properties. Insert
		/// results are ignored, so flags already present are kept.
		/// </summary>
		public void InserirFlagsModuloP()
		{
			InternalFlags.CriarFlagsParaModP();

			Inserir(InternalFlags.Input1);
			Inserir(InternalFlags.Output1);
			Inserir(InternalFlags.InternalOverflow);
		}

		public void InserirFlagsModuloF()
		{
			InternalFlags.CriarFlagsParaModF();

			Inserir(InternalFlags.Input1);
			Inserir(InternalFlags.Input2);
			Inserir(InternalFlags.Input3);
			Inserir(InternalFlags.Output1);
			Inserir(InternalFlags.Output2);
			Inserir(InternalFlags.Output3);
			Inserir(InternalFlags.InternalOverflow);
		}

        /// <summary>
        /// Returns null when the full name is absent.
        /// </summary>
        public Simbolo Procurar(string strNomeCompleto)
        {
            return (Simbolo) m_tabelaDeSimbolos[strNomeCompleto]; 
        }
    }
}
