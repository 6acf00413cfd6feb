/*
 * Application exception type with the three usual constructors. Two static factories take the
 * message from the KStringTable instance by string ID, and the second also fills in format
 * arguments. The factories only build and return the exception, so the caller still has to throw
 * it.
 */
using System;

namespace PelvaBex
{
    /// <summary>
    /// Classe que define excessões ocorridas no MTool.
    /// </summary>
    public class MToolException : ApplicationException
    {
        #region Constructors
        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="strMensagem">Mensagem.</param>
        /// <param name="innerException">Exceção interna.</param>
        public MToolException(string strMensagem, Exception innerException)
            : base(strMensagem, innerException)
        {
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="strMensagem">Mensagem.</param>
        public MToolException(string strMensagem)
            : base (strMensagem)
        {
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        public MToolException()
            : base ()
        {
        }
        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Método que cria uma MToolExcepiton com mensagem tirada da StringTable.
        /// </summary>
        /// <param name="strIDS">String ID da mensagem.</param>
        /// <returns>MToolException criada.</returns>
        public static MToolException CriarStringTableMessage(string strIDS)
        {
            // The message text comes entirely from the table entry for strIDS, and no inner
            // exception is attached.
            return new MToolException(KStringTable.GetInstance().GetString(strIDS));
        }

        /// <summary>
        /// Método que cria uma MToolExcepiton com mensagem tirada da StringTable, dando formatação de strings.
        /// </summary>
        /// <param name="strIDS">String ID da mensagem.</param>
        /// <param name="AobjComplementos">Strings de complemento.</param>
        /// <returns>MToolException criada.</returns>
        public static MToolException CriarStringTableMessageFormatada(string strIDS, params object[] AobjComplementos)
        {
            // The params array is passed as is to GetStringFormatada, which combines it with the
            // entry for strIDS. As with the plain factory, no inner exception is attached.
            return new MToolException(KStringTable.GetInstance().GetStringFormatada(strIDS, AobjComplementos));
        }

        #endregion Public methods
    }
}
