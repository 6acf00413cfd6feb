/*
 * Builds range checks for the memory operands a program uses. Each operand symbol is routed, by
 * whether it is a table and by its operand type, to a collector. A simple collector keeps the
 * highest address seen, and a table collector keeps the highest index per table number.
 * GerarConsistencia then emits one check per collector that saw anything, plus a closing marker
 * when at least one check was emitted. GerarConsistenciaDosDrabevexs runs the whole pass over a
 * symbol array.
 */
using System;
using System.Collections;
using LinguagemST.Simbolos;
using LinguagemST.Util;
using Drabevex;
using TipoDrabevex = Drabevex.KDrabevex.TipoDrabevex;

namespace LinguagemST.AnaliseSemantica.Util
{
    internal class ConsisteDrabevex
    {
        /// <summary>
        /// Size of the per-type table arrays, so table numbers must lie between 0 and 254.
        /// </summary>
        private static readonly int QuantidadeMaximaTabelas = 255;
        /// <summary>
        /// Keyed by operand type. Tables are collected only for BOOL, DINT and UDINT, while simple
        /// operands also cover USINT and BYTE.
        /// </summary>
        private readonly Hashtable m_tabelas;
        private readonly Hashtable m_simples;

        public ConsisteDrabevex()
        {
            m_tabelas = new Hashtable();
            m_tabelas.Add(TipoDrabevex.AL_MEM, new DrabevexTabela(TipoDrabevex.AL_MEM));
            m_tabelas.Add(TipoDrabevex.AL_INT, new DrabevexTabela(TipoDrabevex.AL_INT));
            m_tabelas.Add(TipoDrabevex.AL_REAL, new DrabevexTabela(TipoDrabevex.AL_REAL));

            m_simples = new Hashtable();
            m_simples.Add(TipoDrabevex.AL_MEM, new DrabevexSimples(TipoDrabevex.AL_MEM));
            m_simples.Add(TipoDrabevex.AL_INT, new DrabevexSimples(TipoDrabevex.AL_INT));
            m_simples.Add(TipoDrabevex.AL_REAL, new DrabevexSimples(TipoDrabevex.AL_REAL));
            m_simples.Add(TipoDrabevex.AL_AUX, new DrabevexSimples(TipoDrabevex.AL_AUX));
            m_simples.Add(TipoDrabevex.AL_OCT, new DrabevexSimples(TipoDrabevex.AL_OCT));
        }

        private DrabevexSimples getOperSimples(TipoDrabevex tipoDrabevex)
        {
            return (DrabevexSimples) m_simples[tipoDrabevex];
        }

        private DrabevexTabela getOperTabela(TipoDrabevex tipoDrabevex)
        {
            return (DrabevexTabela) m_tabelas[tipoDrabevex];
        }

        /// <summary>
        /// iQtdBytes is the symbol's full size, so one symbol can span several consecutive
        /// operands.
        /// </summary>
        public void Adicinar(KDrabevex drabevex, int iQtdBytes)
        {
            if (drabevex.IsTabela())
                getOperTabela(drabevex.GetTipo()).Adicionar(drabevex, iQtdBytes);
            else
                getOperSimples(drabevex.GetTipo()).Adicionar(drabevex, iQtdBytes);
        }

        /// <summary>
        /// Hashtable enumeration order is not defined, so the order of the emitted checks across
        /// types is not fixed.
        /// </summary>
        public void GerarConsistencia(GeradorCodigo geradorCod)
        {
            bool hanSimpleChecks = false;
            foreach (DrabevexSimples opSimp in m_simples.Values)
            {
                hanSimpleChecks |= opSimp.GerarConsistencia(geradorCod);
            }
            foreach (DrabevexTabela opTab in m_tabelas.Values)
            {
                hanSimpleChecks |= opTab.GerarConsistencia(geradorCod);
            }

            // The end marker follows only when at least one check was emitted.
            if (hanSimpleChecks)
                geradorCod.GerarEndCheckOper();
        }

        public static void GerarConsistenciaDosDrabevexs(Simbolo[] simbolos, GeradorCodigo geradorCod)
        {
            ConsisteDrabevex co = new ConsisteDrabevex();
            foreach (Simbolo s in simbolos)
                if (s.EhDrabevex)
                    co.Adicinar(s.Drabevex, s.DataType.TamanhoEmBytes);
            co.GerarConsistencia(geradorCod);
        }

        #region Classes internas
        /// <summary>
        /// Tracks the highest address used for one simple operand type; -1 means no operand has
        /// been seen.
        /// </summary>
        private class DrabevexSimples
        {
            private int m_iUltimoEndereco;
            private TipoDrabevex m_tipoOpernado;

            public DrabevexSimples(TipoDrabevex tipoOpernado)
            {
                m_iUltimoEndereco = -1;
                m_tipoOpernado = tipoOpernado;
            }

            public void Adicionar(KDrabevex drabevex, int iQtdBytes)
            {

                // A subdivision operand counts as exactly one operand of its type, whatever the
                // symbol's size.
                if (drabevex.IsSubdivisao())
                {
                    iQtdBytes = Util.GetBytes(drabevex.GetTipo());
                }

                // The size must be a positive whole number of operands; a remainder or a size of
                // zero raises ArgumentException.
                if (iQtdBytes % Util.GetBytes(drabevex.GetTipo()) > 0 || iQtdBytes == 0)
                    throw new ArgumentException();

                int iEndereco = (int) drabevex.GetEndereco();
                // Example: a DINT symbol of 12 bytes at address 10 covers 3 operands, so its last
                // address is 12.
                int iQtdDrabevex = iQtdBytes/Util.GetBytes(drabevex.GetTipo());
                int iUltimoEndereco = iEndereco + iQtdDrabevex - 1;

                // Only the maximum is kept, so a single check covers all lower addresses of the
                // type.
                if (m_iUltimoEndereco < iUltimoEndereco)
                    m_iUltimoEndereco = iUltimoEndereco;
            }

            public bool GerarConsistencia(GeradorCodigo geradorCod)
            {
                bool hasSimpleCheck = false;
                if (m_iUltimoEndereco >= 0)
                {
                    hasSimpleCheck = true;
                    // The check operand is written as a percent sign, then the type letter, then
                    // the highest address.
                    geradorCod.GerarCheckOper(new KDrabevex("%" + KDrabevex.GetLetraTipoDrabevex(m_tipoOpernado) + m_iUltimoEndereco));
                }
                return hasSimpleCheck;
            }
        }

    	/// <summary>
    	/// Tracks, for each table number of one type, the highest index used and the operand that
    	/// set it; -1 marks an unused table.
    	/// </summary>
    	private class DrabevexTabela
        {
            private int[] m_AIndices;
            private TipoDrabevex m_tipoOpernado;
            private KDrabevex[] m_ADrabevex;

            public DrabevexTabela(TipoDrabevex tipoOpernado)
            {
                 m_AIndices = new int[ConsisteDrabevex.QuantidadeMaximaTabelas];
                 m_ADrabevex = new KDrabevex[ConsisteDrabevex.QuantidadeMaximaTabelas];
                 m_tipoOpernado = tipoOpernado;
                 for (int i = 0; i < m_AIndices.Length; i++)
                    m_AIndices[i] = -1;
            }

            public void Adicionar(KDrabevex drabevex, int iQtdBytes)
            {
                if (iQtdBytes % Util.GetBytes(drabevex.GetTipo()) > 0 || iQtdBytes == 0)
                    throw new ArgumentException();

                int iEndereco = (int) drabevex.GetEndereco();
                // Operands without a table position count from index 0.
                int iIndice = drabevex.IsPosicaoTabela() ? drabevex.GetPosicaoTabela() : 0;
                int iQtdDrabevex = iQtdBytes/Util.GetBytes(drabevex.GetTipo());
                // Example: a DINT symbol of 8 bytes at position 5 of table 3 covers indices 5 and
                // 6, so entry 3 becomes 6 if it was lower.
                int iUltimoIndice = iIndice + iQtdDrabevex - 1;

                if (m_AIndices[iEndereco] < iUltimoIndice)
                {
                    m_AIndices[iEndereco] = iUltimoIndice;
                    m_ADrabevex[iEndereco] = drabevex;
                }
            }

            public bool GerarConsistencia(GeradorCodigo geradorCod)
            {
                bool hasTableChecks = false;
                for (int i = 0; i < m_AIndices.Length; i++)
                {
                    int iQtdOp = m_AIndices[i];

                    if (iQtdOp >= 0)
                    {
                        hasTableChecks = true;
                        // One check per used table, written as %T, the type letter, the table
                        // number and the highest index in brackets; for table 3 up to index 6 the
                        // text ends in 3[6].
                        geradorCod.GerarCheckOper(new KDrabevex(
                            "%T" + KDrabevex.GetLetraTipoDrabevex(m_tipoOpernado) + i + "[" + iQtdOp + "]"));
                    }
                }
                return hasTableChecks;
            }
        }
    	#endregion

        private class Util
        {
            /// <summary>
            /// Bytes per operand of each type; any other type raises ArgumentException.
            /// </summary>
            public static int GetBytes(TipoDrabevex tipoDrabevex)
            {
                switch (tipoDrabevex)
                {
                    case TipoDrabevex.AL_OCT:
                    case TipoDrabevex.AL_AUX:
                        return 1;
                    case TipoDrabevex.AL_MEM:
                        return 2;
                    case TipoDrabevex.AL_INT:
                    case TipoDrabevex.AL_REAL:
                        return 4;
                    default:
                        throw new ArgumentException();
                }
            }
        }
    }
}
