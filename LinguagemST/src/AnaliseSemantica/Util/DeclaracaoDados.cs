/*
 * Base for declaration statements. It keeps the declared identifier tokens, their data type and
 * the owning POU. From these it derives the position used for messages and the scope name under
 * which symbols are created. Subclasses decide what GerarComando does with them.
 */
using System;
using System.Collections;
using LinguagemST.AnaliseSemantica.Comandos;
using LinguagemST.CodigoIntermediarios;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;
using LinguagemST.Util;
using Drabevex;

namespace LinguagemST.AnaliseSemantica.Util
{
    internal abstract class DeclaracaoDados : ArvoreDeComando
    {
        #region Atributos

        /// <summary>
        /// The index limits span the signed 16-bit range, and the largest array size equals the
        /// largest index.
        /// </summary>
        private const int MENOR_INDICE_ARRAY = -32768;
        private const int MAIOR_INDICE_ARRAY = 32767;
        private const int MAIOR_TAMANHO_ARRAY = MAIOR_INDICE_ARRAY;

        private readonly ProgramOrganizationUnit m_pou;
        private readonly ArrayList m_listaIdentificadores;
        private readonly DataType m_dataType;
        private readonly Coordenada m_coordenada;
        #endregion


        #region Construtor
        /// <summary>
        /// Only the identifier list is required; the type and POU may be null, and an empty list
        /// leaves the coordinate unset.
        /// </summary>
        public DeclaracaoDados(ArrayList listaIdentificadores, DataType dataType, ProgramOrganizationUnit pou)
        {
            if (listaIdentificadores == null)
                throw new ArgumentNullException();
            m_listaIdentificadores = listaIdentificadores;
            m_dataType = dataType;
            m_pou = pou;
            if (m_listaIdentificadores.Count > 0)
                m_coordenada = ((Token)m_listaIdentificadores[0]).Coordenada;
        }


        #endregion


        #region Propriedades

        public Coordenada Coordenada
        {
            get
            {
                return m_coordenada;
            }
        }

        public DataType DataType
        {
            get
            {
                return m_dataType;
            }
        }

        public ProgramOrganizationUnit POU
        {
            get
            {
                return m_pou;
            }
        }

        public string NomeEscopo
        {
            get
            {
                // Symbols of a Programa are scoped under the fixed name PROGRAM and those of other
                // POUs under the POU's own name; without a POU the name is empty.
                return m_pou != null ? (m_pou is Programa ? "PROGRAM" : m_pou.Nome) : string.Empty;
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Returns a new array, so callers cannot alter the stored list; every element of the list
        /// must be a Token.
        /// </summary>
        public Token[] GetListaIdentificadores()
        {
            Token[] tokens = new Token[m_listaIdentificadores.Count];
            m_listaIdentificadores.CopyTo(tokens, 0);
            return tokens;
        }

        #endregion
    }
}
