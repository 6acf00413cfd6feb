/*
 * Represents a span of source text as a pair of points, each holding a line, a column and a
 * character offset. Spans are immutable: every field is readonly, and JuntarCom builds a new span
 * instead of changing one. Equality on both the span and its points compares values, so two
 * separately built spans over the same text compare equal. Nula yields a fresh all-zero span on
 * every call.
 */
using System;

namespace LinguagemST.Util
{
    /// <summary>
    /// A classe coordenada representa uma coordenada no texto fonte
    /// </summary>
    public class Coordenada
    {
        private readonly Ponto m_pontoInicio;
        private readonly Ponto m_pontoFim;

        /// <summary>
        /// The two points are stored as given; nothing checks that the end lies after the start.
        /// </summary>
        public Coordenada (Ponto pontoInicio, Ponto pontoFim)
        {
            m_pontoInicio = pontoInicio;
            m_pontoFim = pontoFim;
        }

        /// <summary>
        /// A single point yields a zero-width span whose start and end are the same value, so
        /// LinhaInicio equals LinhaFim and ColunaInicio equals ColunaFim.
        /// </summary>
        public Coordenada (Ponto pontoInicio)
        {
            m_pontoInicio = pontoInicio;
            m_pontoFim = pontoInicio;
        }

        /// <summary>
        /// new Ponto() zero-fills the struct, so this span has line, column and position all 0 and
        /// compares equal to Nula.
        /// </summary>
        public Coordenada ()
        {
            m_pontoInicio = new Ponto ();
            m_pontoFim = new Ponto ();
        }

        /// <summary>
        /// Retorna a linha que inicia a coordenada
        /// </summary>
        public int LinhaInicio { get { return m_pontoInicio.Linha; } }

        /// <summary>
        /// Retorna a coluna onde inicia a coordenada
        /// </summary>
        public int ColunaInicio { get { return m_pontoInicio.Coluna; } }

        /// <summary>
        /// Retorna a linha que finaliza a coordenada
        /// </summary>
        public int LinhaFim { get { return m_pontoFim.Linha; } }

        /// <summary>
        /// Retorna a coluna que finaliza a coordenada
        /// </summary>
        public int ColunaFim { get { return m_pontoFim.Coluna; } }

        /// <summary>
        /// Retorna um ponto que inicia a coordenada
        /// </summary>
        public Ponto PontoInicio { get { return m_pontoInicio; } }

        /// <summary>
        /// Retorna um ponto que finaliza a coordenada
        /// </summary>
        public Ponto PontoFim { get { return m_pontoFim; } }

        /// <summary>
        /// Constroi uma nova coordenada utilizando <see cref="m_pontoInicio"/> desta
        /// e <see cref="proximaCoordenada"/>.m_pontoFim.
        /// </summary>
        /// <param name="proximaCoordenada">Proxima coordenada</param>
        /// <returns>Nova coordenada</returns>
        public Coordenada JuntarCom (Coordenada proximaCoordenada)
        {
            // Only the start of this span and the end of the argument are used, so joining
            // (2,5)-(2,8) with (2,10)-(3,1) gives (2,5)-(3,1); a null argument throws
            // NullReferenceException.
            return new Coordenada (m_pontoInicio, proximaCoordenada.m_pontoFim);
        }

        public override bool Equals (object o)
        {
            if (o == null)
                return false;

            if (ReferenceEquals (this, o))
                return true;

            // An exact type match is required, so an instance of a derived class never equals a
            // base instance even when the points are the same.
            if (o.GetType () != GetType ())
                return false;

            Coordenada coord = (Coordenada) o;

            return m_pontoInicio.Equals (coord.m_pontoInicio) && m_pontoFim.Equals (coord.m_pontoFim);
        }

        /// <summary>
        /// Coordenada que indica que um erro, que nao é do codigo, ocorreu
        /// </summary>
        public static Coordenada Nula
        {
            get
            {
                return new Coordenada (new Ponto (0, 0, 0), new Ponto (0, 0, 0));
            }
        }

        public struct Ponto
        {
            /// <summary>
            /// Linha do ponto
            /// </summary>
            private readonly int m_iLinha;

            /// <summary>
            /// Coluna do ponto
            /// </summary>
            private readonly int m_iColuna;

            /// <summary>
            /// Posicao do ponto
            /// </summary>
            private readonly long m_lPosicao;

            /// <summary>
            /// Constroi um novo ponto
            /// </summary>
            /// <param name="iLinha">Linha do ponto</param>
            /// <param name="iColuna">Coluna do ponto</param>
            /// <param name="lPosicao">Posicao do ponto</param>
            public Ponto (int iLinha, int iColuna, long lPosicao)
            {
                m_iLinha = iLinha;
                m_iColuna = iColuna;
                m_lPosicao = lPosicao;
            }

            /// <summary>
            /// Obtém a linha deste ponto
            /// </summary>
            public int Linha { get { return m_iLinha; } }

            /// <summary>
            /// Obtém a coluna deste ponto
            /// </summary>
            public int Coluna { get { return m_iColuna; } }

            /// <summary>
            /// Obtém a posição do ponto na estrutura de dados que armazena o texto fonte. Medida no tamanho char
            /// </summary>
            public long Posicao { get { return m_lPosicao; } }

            /// <summary>
            /// Determina o número de posições entre um outro ponto e o ponto atual
            /// </summary>
            /// <param name="ponto">Ponto que serve de base para o cálculo</param>
            /// <returns>Número de posições</returns>
            public long GetDistancia (Ponto ponto)
            {
                // The count includes both ends: from position 10 to a point at 14 gives 14 - 10 +
                // 1 = 5. If the argument lies before this point, the result is zero or negative.
                return ponto.m_lPosicao - m_lPosicao + 1;
            }

            public override bool Equals (object o)
            {
                if (o == null)
                    return false;
                if (ReferenceEquals (this, o))
                    return true;
                if (o.GetType () != GetType ())
                    return false;
                Ponto ponto = (Ponto) o;

                // All three values must match, so two points on the same line and column but at
                // different offsets are not equal.
                return m_iLinha == ponto.m_iLinha && m_iColuna == ponto.m_iColuna && m_lPosicao == ponto.m_lPosicao;
            }

            public override string ToString ()
            {
                return String.Format ("({0},{1})", Linha, Coluna);
            }
        }
    }
}
