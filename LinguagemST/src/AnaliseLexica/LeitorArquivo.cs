/*
 * Scans an in-memory character buffer for the lexer and tracks three positions: the start of the
 * current lexeme, the next character to read and a trailing end point used for coordinates. The
 * Combinar methods test the character at the read position and consume it only on a match, so a
 * scanner can try alternatives in turn. CombinarTexto also undoes a partial match.
 * IniciarNovaLeitura opens a lexeme at the read position, Texto and Coordenada then describe it,
 * and ReiniciarLeitura rewinds to its start.
 */
using System;
using System.Text;
using LinguagemST.Util;

namespace LinguagemST.AnaliseLexica
{
    internal partial class LeitorArquivo
    {
        #region Atributos

        private static readonly int PRIMEIRA_LINHA = 1;
        private static readonly int PRIMEIRA_COLUNA = 1;

        private readonly string m_strNomeModulo;
        private readonly char[] m_chABuffer;
        private readonly int m_iTamanhoTab;

        /// <summary>
        /// Start of the current lexeme, set by IniciarNovaLeitura.
        /// </summary>
        private Coordenada.Ponto m_pontoInicio;
        /// <summary>
        /// End point reported by Coordenada; AvancarCaracter moves it behind m_pontoAtual.
        /// </summary>
        private Coordenada.Ponto m_pontoFim;
        /// <summary>
        /// Buffer position of the next character to read.
        /// </summary>
        private Coordenada.Ponto m_pontoAtual;
        private char m_chUltimoCaracter;
        /// <summary>
        /// Set once m_pontoAtual reaches the buffer length; every reading method checks it first.
        /// </summary>
        private bool m_ehFimDeArquivo;

        #endregion

        #region Propriedades e Indexadores

        public Coordenada Coordenada
        {
            get { return new Coordenada(m_pontoInicio, m_pontoFim); }
        }

        public int TamanhoTab
        {
            get { return m_iTamanhoTab; }
        }

        public string Texto
        {
            get
            {
                String strTemp = "";
                // Takes the characters from the lexeme start up to, but not including, the read
                // position, so it is empty right after IniciarNovaLeitura.
                for (long iPos = m_pontoInicio.Posicao; iPos < m_pontoAtual.Posicao; iPos++)
                    strTemp += m_chABuffer[iPos];
                return strTemp;
            }
        }

        public bool EhFimDeArquivo
        {
            get { return m_ehFimDeArquivo; }
        }

        public char CaracterAtual
        {
            // Indexes the buffer directly, so it must not be read once EhFimDeArquivo is true.
            get { return m_chABuffer[m_pontoAtual.Posicao]; }
        }

        #endregion

        #region Reading Methods

        public enum Ascii:int {Nul = 0,HorizontalTab = 9,LineFeed = 10,CarrierReturn = 13,Space = 32};

        public void AvancarCaracter()
        {
            if (this.m_ehFimDeArquivo)
                return;
            long iPos = m_pontoAtual.Posicao;
            char chProximo = m_chABuffer[iPos++];

            // The end point moves only once GetDistancia from the lexeme start exceeds 1, and then
            // over the previously read character, so it trails the read position.
            if (m_pontoInicio.GetDistancia(m_pontoAtual) > 1) avancarCaracter(m_chUltimoCaracter,ref m_pontoFim, m_iTamanhoTab);

            // The helper gets the character and the tab width so it can update the line and column
            // of the read position.
            avancarCaracter(chProximo,ref m_pontoAtual, m_iTamanhoTab);

            m_chUltimoCaracter = chProximo;
            // Example: with a 3-character buffer, the third advance moves the position to 3 and
            // sets the end flag.
            if (m_chABuffer.Length <= m_pontoAtual.Posicao)
                m_ehFimDeArquivo = true;
        }

        //------------------------

        public bool CombinarCaracter(char chCaracter)
        {
            if (m_ehFimDeArquivo)
                return false;
            if (CaracterAtual == ((byte)chCaracter))
            {
                AvancarCaracter();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool CombinarCaracter(Ascii ascii)
        {
            return CombinarCaracter((char)ascii);
        }

        //------------------------

        public bool CombinarCaracteres(char chCaracterInicio, char chCaracterFim)
        {
            if (m_ehFimDeArquivo)
                return false;
            // The range is inclusive, so ('0','9') accepts both '0' and '9'.
            if ((CaracterAtual >= chCaracterInicio) && (CaracterAtual <= chCaracterFim))
            {
                AvancarCaracter();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool CombinarCaracteres(char[] chACaracteres)
        {
            if (m_ehFimDeArquivo)
                return false;
            // Alternatives are tried in array order, and the first match consumes one character.
            foreach (char chCaracter in chACaracteres)
            {
                if (CombinarCaracter(chCaracter))
                {
                    return true;
                }
            }
            return false;
        }

        //------------------------

        public bool CombinarTexto(string strTextoCombinar)
        {
            if (m_ehFimDeArquivo)
                return false;
            // Example: matching "END" against "ENX" consumes E and N and fails on X. Both saved
            // points are then restored, so nothing stays consumed.
            Coordenada.Ponto pontoInicialAux = m_pontoAtual;
            Coordenada.Ponto pontoFinalAux = m_pontoFim;
            bool ehEsperado = true;
            char[] chACaracteres = strTextoCombinar.ToCharArray();

            foreach (char chCaracter in chACaracteres)
            {
                if (!CombinarCaracter(chCaracter))
                {
                    ehEsperado = false;
                    break;
                }
            }

            if (ehEsperado)
                return true;

            m_pontoAtual = pontoInicialAux;
            m_pontoFim = pontoFinalAux;
            m_ehFimDeArquivo = false;
            return false;
        }

        //------------------------

        public void IniciarNovaLeitura()
        {
            // Collapses the lexeme to the read position, so Texto becomes empty.
            m_pontoInicio = m_pontoAtual;
            m_pontoFim = m_pontoAtual;
        }

        public void ReiniciarLeitura()
        {
            // Rewinds to the lexeme start so the same text can be scanned again another way.
            m_pontoAtual = m_pontoInicio;
            m_pontoFim = m_pontoInicio;
            m_ehFimDeArquivo = m_chABuffer.Length <= m_pontoAtual.Posicao;
        }

        #endregion
    }
}
