/*
 * The other half of LeitorArquivo: it fills the buffer from the source text and moves a point over
 * one character. A line feed starts the next line at the first column, a tab moves to the next
 * tab stop, and any other character moves one column.
 */
using System;
using LinguagemST.Util;

namespace LinguagemST.AnaliseLexica
{
    internal partial class LeitorArquivo
    {
        public LeitorArquivo(string strNomeModulo, string strFonte, int iTamanhoTab)
        {
            m_strNomeModulo = strNomeModulo;
            m_chABuffer = strFonte.ToCharArray();
            m_iTamanhoTab = iTamanhoTab;

            m_pontoAtual = new Coordenada.Ponto(PRIMEIRA_LINHA, PRIMEIRA_COLUNA, 0);
            IniciarNovaLeitura();
            m_ehFimDeArquivo = (m_chABuffer.Length == 0);
        }

        /// <summary>
        /// With a tab width of 4, a tab read at column 2 moves to column 5.
        /// </summary>
        private static void avancarCaracter(char chCaracter, ref Coordenada.Ponto ponto, int iTab)
        {
            int iLinha = ponto.Linha;
            int iColuna = ponto.Coluna + 1;

            if (chCaracter == (char)Ascii.LineFeed)
            {
                iLinha++;
                iColuna = PRIMEIRA_COLUNA;
            }
            else if (chCaracter == (char)Ascii.HorizontalTab && iTab > 0)
                iColuna = ((ponto.Coluna - PRIMEIRA_COLUNA) / iTab + 1) * iTab + PRIMEIRA_COLUNA;

            ponto = new Coordenada.Ponto(iLinha, iColuna, ponto.Posicao + 1);
        }
    }
}
