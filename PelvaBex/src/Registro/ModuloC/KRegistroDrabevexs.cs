/*
 * Stores a project's operand declarations and checks and serializes them. There are six declared
 * ranges (memory, integer, decimal, real, octet, auxiliary), six retentive ranges, and four arrays
 * of table sizes for memory, integer, decimal and real. The setters for declared and retentive
 * counts round each count up to a block size, then place the retentive range so it ends on the
 * last operand of its declared range and is never larger than it. IsDrabevexDeclarado tests an
 * operand or range against these declarations and against what the CPU supports, and
 * VerificarRegistro reports integer or real use the CPU lacks and too many tables.
 * DesmontaRegistro and MontaRegistro read and write one shared byte layout, so a change to one
 * must be mirrored in the other.
 */
using System;
using System.Linq;
using Drabevex;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.Registro.ModuloC
{
    /// <summary>
    /// Classe que encapsula toda referência aos Drabevexs num KProjeto. 
    /// </summary>
    public class KRegistroDrabevexs : KRegistro
    {
        // Possui as seguintes informações:
        // Quantidades:     
        //          - Quantidade de Memoria do projeto
        //          - Quantidade de Memoria Retentiva do projeto
        //          - Quantidade de Inteiro do projeto
        //          - Quantidade de Inteiro Retentivo do projeto
        //          - Quantidade de Decimal do projeto
        //          - Quantidade de Decimal Retentivo do projeto
        //          - Quantidade de Real do projeto
        //          - Quantidade de Real Retentivo do projeto
        //          - Quantidade de Octeto Retentivo do projeto
        //          - Quantidade de Auxiliar Retentivo do projeto
        //
        // Quantidade de Tabelas:
        //          - Quantidade de Tabelas de Memoria do projeto
        //          - Quantidade de Tabelas de Inteiro do projeto
        //          - Quantidade de Tabelas de Decimal do projeto
        //          - Quantidade de Tabelas de Real do projeto

        // Constantes 
        static private readonly byte QTD_MAXIMA_TABELAS = 255; // 255 porque 0 é uma tabela válida
        /// <summary>
        /// Block size for memory operands. Declared and retentive memory counts are rounded up to
        /// multiples of 128 and stored in the record as a block count, so 512 memory operands are
        /// written as 4. On CPUs outside the Grano series it is also the retentive step for memory.
        /// </summary>
        public static readonly byte DIVISOR_MEMORIA = 128;
        /// <summary>
        /// Block size for integer, decimal and real operands, used the same way as DIVISOR_MEMORIA.
        /// For example, a request for 100 integers becomes 128, which is written to the record as
        /// 2.
        /// </summary>
        public static readonly byte DIVISOR_BCD_INT_REAL = 64;

        #region + Variaveis

        // Informação acerca das faixas de drabevexs declarados
        KFaixaDrabevex m_fopMemoria = new KFaixaDrabevex();
        /// <summary>
        /// Declared ranges start at address 0 of their kind, as set in the constructor, and nothing
        /// in this class moves their start afterwards. Only their size changes, and that size is
        /// the operand count used for byte totals and block counts.
        /// </summary>
        KFaixaDrabevex m_fopInteiro = new KFaixaDrabevex();
        KFaixaDrabevex m_fopDecimal = new KFaixaDrabevex();
        KFaixaDrabevex m_fopReal = new KFaixaDrabevex();
        KFaixaDrabevex m_fopOcteto = new KFaixaDrabevex();
        KFaixaDrabevex m_fopAuxiliar = new KFaixaDrabevex();
        /// <summary>
        /// Retentive ranges of the same six kinds. Whenever recalcularOperRetentivo runs, the range
        /// is resized and its start is moved so it covers the last operands of the matching
        /// declared range.
        /// </summary>
        KFaixaDrabevex m_fopRetentivoMemoria = new KFaixaDrabevex();
        KFaixaDrabevex m_fopRetentivoInteiro = new KFaixaDrabevex();
        KFaixaDrabevex m_fopRetentivoDecimal = new KFaixaDrabevex();
        KFaixaDrabevex m_fopRetentivoReal = new KFaixaDrabevex();
        KFaixaDrabevex m_fopRetentivoOcteto = new KFaixaDrabevex();
        KFaixaDrabevex m_fopRetentivoAuxiliar = new KFaixaDrabevex();

        // Número de tabelas declaradas eo numero máximo de posições nestas tabelas.
        //      0 - Memória
        //      1 - Inteiro
        //      2 - Decimal
        //      3 - Não mais aceito (Numero de tabelas em ponto flutuante MTW)
        //      4 - Real
        //      5,6 - Não mais aceito(Relaicionado com Numero de tabelas em ponto flutuante MTW)
        byte[] m_byATamanhoTabelasMemoria = new byte[0];
        /// <summary>
        /// Each array has one entry per declared table of that kind, holding that table's number of
        /// positions. The array length is the table count, and the table number (the operand
        /// address) is the index. Because the values are bytes, a table has at most 255 positions
        /// and the record stores at most 255 tables per kind.
        /// </summary>
        byte[] m_byATamanhoTabelasInteiro = new byte[0];
        byte[] m_byATamanhoTabelasDecimal = new byte[0];
        byte[] m_byATamanhoTabelasReal = new byte[0];

        #endregion Variaveis

        #region + construtor

        /// <summary>
        /// Defaults are 512 memory and 512 auxiliary operands, no integer, decimal, real or octet
        /// operands, nothing retentive, and empty table arrays.
        /// </summary>
        public KRegistroDrabevexs()
        {
            m_fopMemoria.SetDrabevexInicial("%M0");
            // 512 is four blocks of DIVISOR_MEMORIA, so this default is written by MontaRegistro
            // as 4 and read back exactly.
            m_fopMemoria.SetTamanho(512);

            m_fopInteiro.SetDrabevexInicial("%I0");
            m_fopInteiro.SetTamanho(0);

            m_fopDecimal.SetDrabevexInicial("%D0");
            m_fopDecimal.SetTamanho(0);

            m_fopReal.SetDrabevexInicial("%F0");
            m_fopReal.SetTamanho(0);

            m_fopOcteto.SetDrabevexInicial("%E0");
            m_fopOcteto.SetTamanho(0);

            m_fopAuxiliar.SetDrabevexInicial("%A0");
            // Auxiliary counts use a step of 1, so any auxiliary count is kept exact rather than
            // rounded to a block.
            m_fopAuxiliar.SetTamanho(512);


            // Retentive ranges start empty. Their start operands are replaced whenever their size
            // is recalculated.
            m_fopRetentivoMemoria.SetDrabevexInicial("%M0");
            m_fopRetentivoMemoria.SetTamanho(0);

            m_fopRetentivoInteiro.SetDrabevexInicial("%I0");
            m_fopRetentivoInteiro.SetTamanho(0);

            m_fopRetentivoDecimal.SetDrabevexInicial("%D0");
            m_fopRetentivoDecimal.SetTamanho(0);

            m_fopRetentivoReal.SetDrabevexInicial("%F0");
            m_fopRetentivoReal.SetTamanho(0);

            m_fopRetentivoOcteto.SetDrabevexInicial("%S0");
            m_fopRetentivoOcteto.SetTamanho(0);

            m_fopRetentivoAuxiliar.SetDrabevexInicial("%A0");
            m_fopRetentivoAuxiliar.SetTamanho(0);
        }

        #endregion construtor

        #region + Quantidades

        /// <summary>
        /// Retorna a quantidade de bytes alocados pelos Drabevexs e Tabelas.
        /// </summary>
        /// <returns></returns>
        public long GetQtdBytesAlocadosDrabevexs()
        {
            // Sums count × bytes per operand for the memory, integer, decimal and real ranges,
            // then adds each table's positions × the byte size of its kind. Octet and auxiliary
            // ranges are not part of this total. Example: two integer tables of 10 and 5 positions
            // add 15 × KDrabevex.GetQtdBytesOper(topOperInteiro).
            long lTotal = 0;
            lTotal += m_fopMemoria.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopMemoria.GetDrabevexInicial().GetTipo());
            lTotal += m_fopInteiro.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopInteiro.GetDrabevexInicial().GetTipo());
            lTotal += m_fopDecimal.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopDecimal.GetDrabevexInicial().GetTipo());
            lTotal += m_fopReal.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopReal.GetDrabevexInicial().GetTipo());

            // Each array entry is one table's position count, so a table declared with 0 positions
            // adds nothing.
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasMemoria.Length; iLeitura++)
            {
                lTotal += m_byATamanhoTabelasMemoria[iLeitura] * KDrabevex.GetQtdBytesOper(KDrabevex.TipoDrabevex.AL_MEM);
            }
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasInteiro.Length; iLeitura++)
            {
                lTotal += m_byATamanhoTabelasInteiro[iLeitura] * KDrabevex.GetQtdBytesOper(KDrabevex.TipoDrabevex.AL_INT);
            }
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasDecimal.Length; iLeitura++)
            {
                lTotal += m_byATamanhoTabelasDecimal[iLeitura] * KDrabevex.GetQtdBytesOper(KDrabevex.TipoDrabevex.AL_BCD);
            }
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasReal.Length; iLeitura++)
            {
                lTotal += m_byATamanhoTabelasReal[iLeitura] * KDrabevex.GetQtdBytesOper(KDrabevex.TipoDrabevex.AL_REAL);
            }

            return lTotal;
        }

        /// <summary>
        /// Retorna a quantidade de bytes alocados pelos Drabevexs retentivos.
        /// </summary>
        /// <returns></returns>
        public long GetQtdBytesAlocadosOperRetentivos()
        {
            // Unlike the declared total, this one includes all six retentive ranges, octet and
            // auxiliary among them.
            long lTotal = 0;
            lTotal += m_fopRetentivoMemoria.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopRetentivoMemoria.GetDrabevexInicial().GetTipo());
            lTotal += m_fopRetentivoInteiro.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopRetentivoInteiro.GetDrabevexInicial().GetTipo());
            lTotal += m_fopRetentivoDecimal.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopRetentivoDecimal.GetDrabevexInicial().GetTipo());
            lTotal += m_fopRetentivoReal.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopRetentivoReal.GetDrabevexInicial().GetTipo());
            lTotal += m_fopRetentivoOcteto.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopRetentivoOcteto.GetDrabevexInicial().GetTipo());
            lTotal += m_fopRetentivoAuxiliar.GetTamanho() * KDrabevex.GetQtdBytesOper(m_fopRetentivoAuxiliar.GetDrabevexInicial().GetTipo());

            return lTotal;
        }

        #endregion + Quantidades

        #region + Quantidade de Tabelas

        /// <summary>
        /// Retorna a quantidade de tabelas declaradas no para o tipo passado
        /// </summary>
        /// <param name="tipo">Tipo de Drabevex a definir a quantidade de tabelas</param>
        /// <returns>Quantidade de tabelas para o tipo de drabevex</returns>
        public byte GetQuantidadeTabelas(KDrabevex.TipoDrabevex tipo)
        {
            // The table count is the array length. Octet, auxiliary and any other kind have no
            // table arrays and report 0.
            switch (tipo)
            {
                case KDrabevex.TipoDrabevex.AL_MEM: return (byte)m_byATamanhoTabelasMemoria.Length;
                case KDrabevex.TipoDrabevex.AL_INT: return (byte)m_byATamanhoTabelasInteiro.Length;
                case KDrabevex.TipoDrabevex.AL_BCD: return (byte)m_byATamanhoTabelasDecimal.Length;
                case KDrabevex.TipoDrabevex.AL_REAL: return (byte)m_byATamanhoTabelasReal.Length;

                default: return 0;
            }
        }

        /// <summary>
        /// Define a quantidade de tabelas de um drabevex.
        /// </summary>
        /// <param name="tipo">Tipo de drabevex a ser setado as tabelas</param>
        /// <param name="byQtdTabela">Quantidade de tabelas.</param>
        /// <returns>TRUE se geração de tabelas foi completada com sucesso.</returns>
        public bool SetQuantidadeTabelas(KDrabevex.TipoDrabevex tipo, byte byQtdTabela)
        {
           // The current array length is passed as the previous count, so setQtdTabelas keeps the
           // sizes of tables that remain. The four table kinds always get true here, and every
           // other kind gets false without any change.
           switch (tipo)
            {
                case KDrabevex.TipoDrabevex.AL_MEM:
                    if (!setQtdTabelas(byQtdTabela, ref m_byATamanhoTabelasMemoria, (byte)m_byATamanhoTabelasMemoria.Length))
                        return false;
                    return true;

                case KDrabevex.TipoDrabevex.AL_INT:
                    if (!setQtdTabelas(byQtdTabela, ref m_byATamanhoTabelasInteiro, (byte)m_byATamanhoTabelasInteiro.Length))
                        return false;
                    return true;

                case KDrabevex.TipoDrabevex.AL_BCD:
                    if (!setQtdTabelas(byQtdTabela, ref m_byATamanhoTabelasDecimal, (byte)m_byATamanhoTabelasDecimal.Length))
                        return false;
                    return true;

                case KDrabevex.TipoDrabevex.AL_REAL:
                    if (!setQtdTabelas(byQtdTabela, ref m_byATamanhoTabelasReal, (byte)m_byATamanhoTabelasReal.Length))
                        return false;
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Faz a definição do numero de tabelas para um drabevex
        /// </summary>
        /// <param name="byQtdTabela">quantidade de tabelas desejada</param>
        /// <param name="pbyTabelas">Vetor de Posicoes</param>
        /// <param name="byQtdTabelaOficial">Quantidade de Tabelas anterior contida no vetor pbyTabelas</param>
        /// <returns>TRUE caso redefinição do campo seja válida</returns>
        private bool setQtdTabelas(byte byQtdTabela, ref byte[] pbyTabelas, byte byQtdTabelaOficial)
        {
            // Builds a new array of the requested length and copies the sizes of tables whose
            // index is below both the old and new counts. Growing from 2 to 4 keeps tables 0 and 1
            // and gives tables 2 and 3 zero positions. Shrinking from 4 to 1 keeps only table 0. A
            // request of 0 leaves an empty array.
            byte[] filtro = new byte[byQtdTabela];

            // Copia as tabelas atuais validas para o novo filtro.
            for (int iLeitura = 0; iLeitura < byQtdTabelaOficial && iLeitura < byQtdTabela; iLeitura++)
            {
                filtro[iLeitura] = pbyTabelas[iLeitura];
            }
            // Caso tenha adicionado tabelas, entao insere 0 na quantidade de posicoes dessas novas tabelas
            if (byQtdTabela > byQtdTabelaOficial)
            {
                for (int iLeitura = byQtdTabelaOficial; iLeitura < byQtdTabela; iLeitura++)
                {
                    filtro[iLeitura] = 0;
                }
            } 

            // Assigning through ref replaces the caller's field. Sizes of dropped tables are gone,
            // so shrinking and then growing again brings the re-added tables back with 0
            // positions.
            pbyTabelas = filtro;

            return true;
        }

        #endregion + Quantidade de Tabelas

        #region + Quantidade de Posições

        /// <summary>
        /// Retorna a quantidade de posições da tabela recebida.
        /// </summary>
        /// <param name="operTabela">Tabela da qual se quer saber a quantidade de posições</param>
        /// <returns>Quantidade de posições</returns>
        public byte GetQuantidadePosicoes(KDrabevex operTabela)
        {
            // Non-table operands give 0. The declaration check below also stops the array indexing
            // from running with a table number at or past the table count.
            if (!operTabela.IsTabela()) return 0;

            if (!IsDrabevexDeclarado(operTabela))
                return 0;

            switch (operTabela.GetTipo())
            {
                case KDrabevex.TipoDrabevex.AL_MEM: return m_byATamanhoTabelasMemoria[operTabela.GetEndereco()];
                case KDrabevex.TipoDrabevex.AL_INT: return m_byATamanhoTabelasInteiro[operTabela.GetEndereco()];
                case KDrabevex.TipoDrabevex.AL_BCD: return m_byATamanhoTabelasDecimal[operTabela.GetEndereco()];
                case KDrabevex.TipoDrabevex.AL_REAL: return m_byATamanhoTabelasReal[operTabela.GetEndereco()];

                default: return 0;
            }
        }

        /// <summary>
        /// Define a quantidade de posições da tabela de um determinado tipo de drabevex.
        /// </summary>
        /// <param name="operTabela">Tabela a ter a quantidade de posições redefinida.</param>
        /// <param name="byNumPosicoes">Quantidade de posições que tem a tabela.</param>
        /// <returns>TRUE se define a quantidade posições de uma tabela</returns>
        public bool SetQuantidadePosicoes(KDrabevex operTabela, byte byNumPosicoes)
        {
            // Only tables that pass IsDrabevexDeclarado reach the indexing, so the address is
            // always inside the array. The new size replaces the old one with no check against
            // existing uses of its positions.
            if (!operTabela.IsTabela()) return false;

            if (!IsDrabevexDeclarado(operTabela))
                return false;

            switch (operTabela.GetTipo())
            {
                case KDrabevex.TipoDrabevex.AL_MEM:
                    m_byATamanhoTabelasMemoria[operTabela.GetEndereco()] = byNumPosicoes;
                    return true;

                case KDrabevex.TipoDrabevex.AL_INT:
                    m_byATamanhoTabelasInteiro[operTabela.GetEndereco()] = byNumPosicoes;
                    return true;

                case KDrabevex.TipoDrabevex.AL_BCD:
                    m_byATamanhoTabelasDecimal[operTabela.GetEndereco()] = byNumPosicoes;
                    return true;

                case KDrabevex.TipoDrabevex.AL_REAL:
                    m_byATamanhoTabelasReal[operTabela.GetEndereco()] = byNumPosicoes;
                    return true;

                default:
                    return false;
            }

        }

        #endregion + Quantidade de Posições

        #region + Faixas de Drabevexs

        /// <summary>
        /// Retorna o step de divisão retentiva de uma determinada faixa retentiva de drabevex.
        /// </summary>
        /// <param name="tipo"></param>
        /// <returns>Divisor</returns>
        public int GetStepRetentivo(KDrabevex.TipoDrabevex tipo)
        {
            // Grano-series CPUs use a step of 1, so their retentive counts are kept exact. Other
            // CPUs step in 128-operand blocks for memory and 64-operand blocks for integer,
            // decimal and real. Octet, auxiliary and other kinds always use 1, and the result is
            // never 0, so it is safe as a divisor.
            if (KTipoCpu.IsSerieGrano(GetTipoCpu()))
                return 1;

            switch (tipo)
            {
                case KDrabevex.TipoDrabevex.AL_MEM: return DIVISOR_MEMORIA;
                case KDrabevex.TipoDrabevex.AL_INT:
                case KDrabevex.TipoDrabevex.AL_BCD:
                case KDrabevex.TipoDrabevex.AL_REAL: return DIVISOR_BCD_INT_REAL;

                default: return 1;
            }
        }

        /// <summary>
        /// Faz o get do drabevex retentivo baseado no tipo
        /// </summary>
        /// <param name="tipo">Um determinado tipo de drabevex</param>
        /// <returns>Faixa do drabevex desejado</returns>
        public bool GetFaixaDrabevexsRetentivos(KDrabevex.TipoDrabevex tipo, ref KFaixaDrabevex fop)
        {
            // The caller receives the result of Clone, not the field itself. For kinds with no
            // retentive range, fop is left unchanged and false is returned.
            switch (tipo)
            {
                case KDrabevex.TipoDrabevex.AL_MEM: fop = m_fopRetentivoMemoria.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_INT: fop = m_fopRetentivoInteiro.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_BCD: fop = m_fopRetentivoDecimal.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_REAL: fop = m_fopRetentivoReal.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_OCT: fop = m_fopRetentivoOcteto.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_AUX: fop = m_fopRetentivoAuxiliar.Clone(); return true;

                default: return false;
            }
        }

        /// <summary>
        /// Faz o set da quantidade de drabevexs relativos à qualquer drabevex retentivo
        /// </summary>
        /// <param name="tipo">Um determinado tipo de drabevex</param>
        /// <param name="iQtdDrabevex">Quantidade de drabevexs a ser definida</param>
        /// <returns>Se foi possível setar a faixa</returns>
        public bool SetQuantidadeDrabevexsRetentivos(KDrabevex.TipoDrabevex tipo, int iQtdDrabevex)
        {
            // Each case pairs a retentive range with its declared range, and uses the
            // CPU-dependent step from GetStepRetentivo.
            switch (tipo)
            {
                case KDrabevex.TipoDrabevex.AL_MEM: return recalcularOperRetentivo(ref m_fopRetentivoMemoria, m_fopMemoria, GetStepRetentivo(tipo), iQtdDrabevex);
                case KDrabevex.TipoDrabevex.AL_INT: return recalcularOperRetentivo(ref m_fopRetentivoInteiro, m_fopInteiro, GetStepRetentivo(tipo), iQtdDrabevex);
                case KDrabevex.TipoDrabevex.AL_BCD: return recalcularOperRetentivo(ref m_fopRetentivoDecimal, m_fopDecimal, GetStepRetentivo(tipo), iQtdDrabevex);
                case KDrabevex.TipoDrabevex.AL_REAL: return recalcularOperRetentivo(ref m_fopRetentivoReal, m_fopReal, GetStepRetentivo(tipo), iQtdDrabevex);
                case KDrabevex.TipoDrabevex.AL_OCT: return recalcularOperRetentivo(ref m_fopRetentivoOcteto, m_fopOcteto, GetStepRetentivo(tipo), iQtdDrabevex);
                case KDrabevex.TipoDrabevex.AL_AUX: return recalcularOperRetentivo(ref m_fopRetentivoAuxiliar, m_fopAuxiliar, GetStepRetentivo(tipo), iQtdDrabevex);

                default: return false;
            }
        }

        /// <summary>
        /// Recalcula os valores dos drabevexs considerando o divisor pela quantidade recebida positivo 
        /// </summary>
        /// <param name="pfopRetentivo">Intervalo de Drabevexs retentivos</param>
        /// <param name="pfop">Intervalo de Drabevexs</param>
        /// <param name="iDivisor">Divisão de faixas de drabevexs</param>
        /// <param name="iQtdDrabevex">Quantidade de drabevexs desejados</param>
        /// <returns></returns>
        private bool recalcularOperRetentivo(ref KFaixaDrabevex pfopRetentivo, KFaixaDrabevex pfop, int iDivisor, int iQtdDrabevex)
        {
            // Rounds up to whole steps, caps the size at the declared size, then places the range
            // at the end of the declared range. Example with memory, step 128, declared %M0..%M511
            // and a request of 200: 200/128 = 1 with remainder 72, so 2 blocks or 256 operands;
            // 512 ≥ 256 keeps the size at 256, and the start becomes %M511 − 255 = %M256. A
            // request of 600 rounds to 640, which exceeds 512, so the size becomes 512 and the
            // start becomes %M0.
            int iQtdOper = iQtdDrabevex / iDivisor;
            if (Convert.ToBoolean(iQtdDrabevex % iDivisor))// Caso Dê Resto, arred surdo para cima
                iQtdOper++;

            // The cap applies when the rounded count overshoots the declared size, for example
            // when the declared size is not a multiple of this step.
            if (pfop.GetTamanho() < iQtdOper * iDivisor)
                pfopRetentivo.SetTamanho(pfop.GetTamanho());
            else
                pfopRetentivo.SetTamanho((iQtdOper * iDivisor));

            KDrabevex oper = null;
            // Starts from the declared range's final operand and steps back by size − 1, so the
            // retentive operands are the last ones of the declared range.
            oper = pfop.GetDrabevexFinal();
            oper -= (pfopRetentivo.GetTamanho() - 1);

            // The size has already been changed at this point. If SetDrabevexInicial reports
            // false, the new size remains with the previous start operand.
            return pfopRetentivo.SetDrabevexInicial(oper);
        }

        /// <summary>
        /// Faz o get do drabevex declarado baseado no tipo
        /// </summary>
        /// <param name="tipo">Um determinado tipo de drabevex</param>
        /// <returns>Faixa do drabevex desejado</returns>
        public bool GetFaixaDrabevexsDeclarados(KDrabevex.TipoDrabevex tipo, ref KFaixaDrabevex fop)
        {
            // As with the retentive getter, a clone is returned, and unknown kinds get false with
            // fop unchanged.
            switch (tipo)
            {
                case KDrabevex.TipoDrabevex.AL_MEM: fop = m_fopMemoria.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_INT: fop = m_fopInteiro.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_BCD: fop = m_fopDecimal.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_REAL: fop = m_fopReal.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_OCT: fop = m_fopOcteto.Clone(); return true;
                case KDrabevex.TipoDrabevex.AL_AUX: fop = m_fopAuxiliar.Clone(); return true;

                default: return false;
            }
        }

        /// <summary>
        /// Faz o set da quantidade de drabevexs declarados de um tipo de drabevex
        /// </summary>
        /// <param name="tipo">Um determinado tipo de drabevex</param>
        /// <param name="iQtdDrabevex">Quantidade de drabevexs a ser definida</param>
        /// <returns>se foi possível setar a faixa</returns>
        public bool SetQuantidadeDrabevexsDeclarados(KDrabevex.TipoDrabevex tipo, int iQtdDrabevex)
        {
            // Declared counts always use the fixed block sizes (128 for memory, 64 for integer,
            // decimal and real, 1 for octet and auxiliary), whatever the CPU. This differs from
            // retentive counts, whose step depends on the CPU.
            switch (tipo)
            {
                case KDrabevex.TipoDrabevex.AL_MEM:
                    return recalcularDrabevexsDeclarados(ref m_fopMemoria, ref m_fopRetentivoMemoria, DIVISOR_MEMORIA, iQtdDrabevex);

                case KDrabevex.TipoDrabevex.AL_INT:
                    return recalcularDrabevexsDeclarados(ref m_fopInteiro, ref m_fopRetentivoInteiro, DIVISOR_BCD_INT_REAL, iQtdDrabevex);

                case KDrabevex.TipoDrabevex.AL_BCD:
                    return recalcularDrabevexsDeclarados(ref m_fopDecimal, ref m_fopRetentivoDecimal, DIVISOR_BCD_INT_REAL, iQtdDrabevex);

                case KDrabevex.TipoDrabevex.AL_REAL:
                    return recalcularDrabevexsDeclarados(ref m_fopReal, ref m_fopRetentivoReal, DIVISOR_BCD_INT_REAL, iQtdDrabevex);

                case KDrabevex.TipoDrabevex.AL_OCT:
                    return recalcularDrabevexsDeclarados(ref m_fopOcteto, ref m_fopRetentivoOcteto, 1, iQtdDrabevex);

                case KDrabevex.TipoDrabevex.AL_AUX:
                    return recalcularDrabevexsDeclarados(ref m_fopAuxiliar, ref m_fopRetentivoAuxiliar, 1, iQtdDrabevex);

                default: return false;
            }
        }

        /// <summary>
        /// Recalcula os drabevexs de acordo com a outra faixa de drabevex divisivel por um divisor
        /// </summary>
        /// <param name="pfopDrabevex"></param>
        /// <param name="pfopRetentivo"></param>
        /// <param name="iDivisor"></param>
        /// <param name="iQtdDrabevex"></param>
        /// <returns></returns>
        private bool recalcularDrabevexsDeclarados(ref KFaixaDrabevex pfopDrabevex, ref KFaixaDrabevex pfopRetentivo, int iDivisor, int iQtdDrabevex)
        {
            // Example with integers: a request of 100 gives 100/64 = 1 with remainder 36, so 2
            // blocks or 128 operands. That size is then handed to the declared range.
            int iQtdOper = iQtdDrabevex / iDivisor;
            if (Convert.ToBoolean(iQtdDrabevex % iDivisor))// Caso Dê Resto, arred surdo para cima
                iQtdOper++;

            // If the declared range rejects the size, false is returned before the retentive range
            // is touched.
            if (!pfopDrabevex.SetTamanho(iQtdOper * iDivisor))
                return false;

            // Re-fits the retentive range using its own current size as the request, so the
            // retentive count is kept when it still fits. Example: memory declared 512 with 256
            // retentive (%M256..%M511). Declaring 1024 moves the retentive range to %M768..%M1023.
            // Declaring 128 instead caps it to 128 starting at %M0.
            return recalcularOperRetentivo(ref pfopRetentivo, pfopDrabevex, GetStepRetentivo(pfopDrabevex.GetDrabevexInicial().GetTipo()), pfopRetentivo.GetTamanho());
        }

        /// <summary>
        /// Verifica se o drabevex faz parte de algum dos drabevex declarados
        /// </summary>
        /// <param name="oper"></param>
        /// <returns>True se o drabevex foi declarado e vailido, false do contrário</returns>
        public bool IsDrabevexDeclarado(KDrabevex oper)
        {
            // Constants are judged only by what the CPU supports, and tables only by the table
            // arrays. All other operands must fall inside one of the declared ranges.
            if (oper.IsConstante())
                return isDrabevexConstanteDeclarado(oper);

            if (oper.IsTabela())
                return isDrabevexTabelaDeclarado(oper);

            // Only the six declared ranges are searched; the retentive ranges are not consulted.
            if (m_fopMemoria.Contem(oper))
                return true;

            if (m_fopInteiro.Contem(oper))
                return true;

            if (m_fopDecimal.Contem(oper))
                return true;

            if (m_fopReal.Contem(oper))
                return true;

            if (m_fopOcteto.Contem(oper))
                return true;

            if (m_fopAuxiliar.Contem(oper))
                return true;

            return false;
        }

        /// <summary>
        /// An integer constant needs an integer-capable CPU, and a real constant needs a
        /// floating-point CPU. Constants of any other kind are accepted. Because the outer test
        /// wraps everything, a non-constant operand also gets true, so only constants should be
        /// routed here.
        /// </summary>
        private bool isDrabevexConstanteDeclarado(KDrabevex oper)
        {
            //Verifica Drabevexs Constantes
            if (oper.IsConstante())
            {
                switch (oper.GetTipo())
                {
                    case KDrabevex.TipoDrabevex.AL_INT:
                        if (!KTipoCpu.IsInteiro(GetTipoCpu()))
                            return false;
                        break;
                    case KDrabevex.TipoDrabevex.AL_REAL:
                        if (!KTipoCpu.IsPontoFlutuante(GetTipoCpu()))
                            return false;
                        break;
                }
            }
            return true;
        }

        private bool isDrabevexTabelaDeclarado(KDrabevex oper)
        {
            // The operand address is the table number. The table exists if that number is below
            // the table count for its kind. If the operand also names a position, the position
            // must be below that table's size. Example: integer table 2 with 10 positions accepts
            // position 9 but not position 10. A reference to the table itself is accepted even
            // when its size is 0.
            int iNumTabela = (int)oper.GetEndereco();

            switch (oper.GetTipo())
            {
                case KDrabevex.TipoDrabevex.AL_MEM:
                    if (iNumTabela < m_byATamanhoTabelasMemoria.Length)
                    {
                        if (oper.IsPosicaoTabela() && oper.GetPosicaoTabela() >= m_byATamanhoTabelasMemoria[iNumTabela])
                            return false;
                        return true;
                    }
                    break;
                case KDrabevex.TipoDrabevex.AL_INT:
                    if (iNumTabela < m_byATamanhoTabelasInteiro.Length)
                    {
                        if (oper.IsPosicaoTabela() && oper.GetPosicaoTabela() >= m_byATamanhoTabelasInteiro[iNumTabela])
                            return false;
                        return true;
                    }
                    break;
                case KDrabevex.TipoDrabevex.AL_BCD:
                    if (iNumTabela < m_byATamanhoTabelasDecimal.Length)
                    {
                        if (oper.IsPosicaoTabela() && oper.GetPosicaoTabela() >= m_byATamanhoTabelasDecimal[iNumTabela])
                            return false;
                        return true;
                    }
                    break;
                case KDrabevex.TipoDrabevex.AL_REAL:
                    if (iNumTabela < m_byATamanhoTabelasReal.Length)
                    {
                        if (oper.IsPosicaoTabela() && oper.GetPosicaoTabela() >= m_byATamanhoTabelasReal[iNumTabela])
                            return false;
                        return true;
                    }
                    break;
            }
            // Reached for table numbers at or past the count, and for kinds that have no table
            // arrays.
            return false;
        }

        /// <summary>
        /// A non-table range is declared if one of the six declared ranges' Contem accepts the
        /// whole range. For a table range, only its final operand is checked against the table
        /// arrays. A range starting with a constant is judged by the CPU check alone.
        /// </summary>
        public bool IsDrabevexDeclarado(KFaixaDrabevex fop)
        {
            KDrabevex opInicial = fop.GetDrabevexInicial();

            if (opInicial.IsConstante())
                return isDrabevexConstanteDeclarado(opInicial);

            if (!opInicial.IsTabela())
            {
                if (m_fopMemoria.Contem(fop))
                    return true;

                if (m_fopInteiro.Contem(fop))
                    return true;

                if (m_fopDecimal.Contem(fop))
                    return true;

                if (m_fopReal.Contem(fop))
                    return true;

                if (m_fopOcteto.Contem(fop))
                    return true;

                if (m_fopAuxiliar.Contem(fop))
                    return true;
            }
            else // opInicial é tabela
            {
                KDrabevex opFinal = fop.GetDrabevexFinal();
                return isDrabevexTabelaDeclarado(opFinal);
            }

            return false;
        }

        #endregion + Faixas de Drabevexs

        #region + Verificador / Referencia Cruzada

        /// <summary>
        /// Runs three independent checks, so a single call can add up to three error occurrences,
        /// each pointing to the operand declaration screen.
        /// </summary>
        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
            // Verifica se usa Inteiros e a CPU é BCD
            if (!KTipoCpu.IsInteiro(GetTipoCpu()))
            {
                // Any integer table counts here, even one declared with zero positions.
                if (m_fopInteiro.GetTamanho() > 0 || m_byATamanhoTabelasInteiro.Length > 0)
                {
                    KOcorrVerificacaoUnitModC ocorr = new KOcorrVerificacaoUnitModC();
                    ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                    ocorr.SetTela(KTelasModCMToolXE.TelasModuloC.tmcDeclaracaoDrabevexs);
                    
                    // MSG = Drabevex {0} invalido para CPU {1}.
                    string strMensagem = KStringTable.GetInstance().GetString("IDS_ERRO_DRABEVEX_INVALIDO_PARA_CPU");
                    // The localized message is filled with the operand kind's name and the CPU's
                    // name.
                    string nomeDesc = String.Format(strMensagem, KDrabevex.GetNomeDrabevex(KDrabevex.TipoDrabevex.AL_INT), KTipoCpu.GetNomeCpu(GetTipoCpu()));
                    ocorr.SetDescricao(nomeDesc);
                    ocorrLista.Add(ocorr);
                }
            }

            // Verifica se usa Reais e a CPU é nBCD
            if (!KTipoCpu.IsPontoFlutuante(GetTipoCpu()))
            {
                if (m_fopReal.GetTamanho() > 0 || m_byATamanhoTabelasReal.Length > 0)
                {
                    KOcorrVerificacaoUnitModC ocorr = new KOcorrVerificacaoUnitModC();
                    ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                    ocorr.SetTela(KTelasModCMToolXE.TelasModuloC.tmcDeclaracaoDrabevexs);

                    // MSG = Drabevex {0} invalido para CPU {1}.
                    string strMensagem = KStringTable.GetInstance().GetString("IDS_ERRO_DRABEVEX_INVALIDO_PARA_CPU");
                    string nomeDesc = String.Format(strMensagem, KDrabevex.GetNomeDrabevex(KDrabevex.TipoDrabevex.AL_REAL), KTipoCpu.GetNomeCpu(GetTipoCpu()));
                    ocorr.SetDescricao(nomeDesc);
                    ocorrLista.Add(ocorr);
                }
            }

            // Verifica a se extrapolou quantidade máxima de Tabelas
            if ((m_byATamanhoTabelasMemoria.Length + m_byATamanhoTabelasInteiro.Length + m_byATamanhoTabelasDecimal.Length + m_byATamanhoTabelasReal.Length) > QTD_MAXIMA_TABELAS)
            {
                // Each array can hold at most 255 tables by itself, so only the sum of the four
                // kinds can exceed the limit. Example: 100 memory, 100 integer and 60 decimal
                // tables total 260, which raises this error.
                KOcorrVerificacaoUnitModC ocorr = new KOcorrVerificacaoUnitModC();
                ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                ocorr.SetTela(KTelasModCMToolXE.TelasModuloC.tmcDeclaracaoDrabevexs);

                // MSG = Quantidade máxima de tabelas é de {0}.
                string strMensagem = KStringTable.GetInstance().GetString("IDS_ERRO_QTD_TABELAS_DECLARADAS");
                String nomeDesc = String.Format(strMensagem, KRegistroDrabevexs.QTD_MAXIMA_TABELAS);
                ocorr.SetDescricao(nomeDesc);
                ocorrLista.Add(ocorr);
            }
        }

        /// <summary>
        /// Faz Referência cruzada do Registro Drabevex
        /// </summary>
        /// <param name="xrefLista"></param>
        public override void ReferenciaCruzada(KXRefLista xrefLista)
        {

        }

        #endregion Verificador

        /// <summary>
        /// Obtém o códifgo identificador do registro.
        /// </summary>
        /// <returns> Retorna o códigodo registro</returns>
        public override KRegistro.IDRegistrosModC GetIDRegistro()
        {
            // The same fixed identifier is returned for every instance.
            return KRegistro.IDRegistrosModC.idRegDrabevexs;
        }

        #region + Parsers

        /// <summary>
        /// Reads from pby starting at iPos and returns the index just past the last byte consumed.
        /// Layout: 8 bytes of declared block counts (three skipped), then five table groups each
        /// written as a count followed by that many size bytes, then 5 retentive block bytes (one
        /// skipped), then two 16-bit counts. The fixed part is 22 bytes, plus one byte per table.
        /// Declared octet and auxiliary sizes are not in the record and keep their current values.
        /// The retentive memory, integer, decimal and real ranges are placed again at the end of
        /// their declared ranges; the retentive octet and auxiliary ranges only get their sizes.
        /// </summary>
        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {
            // Variavel de Drabevexs Declarados

            m_fopMemoria.SetTamanho(pby[iPos++] * KRegistroDrabevexs.DIVISOR_MEMORIA);// DivisaoMem, 128               Bytes
            // Block count times block size, so a byte of 2 gives 128 integers.
            m_fopInteiro.SetTamanho(pby[iPos++] * KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);   // DivisaoInteiro, 64          Bytes
            m_fopDecimal.SetTamanho(pby[iPos++] * KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);   // DivisaoDeci,    64          Bytes
            iPos++; // m_byDivisaoSist1        (Pontos Flutuantes -- Extinto)
            m_fopReal.SetTamanho(pby[iPos++] * KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);      // DivisaoReal,    64          Bytes
            iPos++; // m_byDivisaoSist4        (Pontos Flutuantes -- Extinto)
            iPos++; // m_byDivisaoSist5        (Pontos Flutuantes -- Extinto)
            iPos++; // m_byDivisaoSist6        (Pontos Flutuantes -- Extinto)

            // Resizes the array to the stored count before the loop, so the loop reads exactly
            // that many size bytes.
            SetQuantidadeTabelas(KDrabevex.TipoDrabevex.AL_MEM, pby[iPos++]);
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasMemoria.Length; iLeitura++)
            {
                // Every entry is overwritten from the record, so sizes kept from before the load
                // do not survive.
                m_byATamanhoTabelasMemoria[iLeitura] = pby[iPos++];
            }
            SetQuantidadeTabelas(KDrabevex.TipoDrabevex.AL_INT, pby[iPos++]);
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasInteiro.Length; iLeitura++)
            {
                m_byATamanhoTabelasInteiro[iLeitura] = pby[iPos++];
            }
            SetQuantidadeTabelas(KDrabevex.TipoDrabevex.AL_BCD, pby[iPos++]);
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasDecimal.Length; iLeitura++)
            {
                m_byATamanhoTabelasDecimal[iLeitura] = pby[iPos++];
            }
            // The obsolete table group is still present in the record. Its count is read and its
            // size bytes are skipped so the real tables and retentive fields that follow stay
            // aligned.
            byte byQtdTabela = pby[iPos++];     // Tabelas de Ponto Flutuantes (Serie Extinta)
            for (int iLeitura = 0; iLeitura < byQtdTabela; iLeitura++)
            {
                iPos++;
            }

            SetQuantidadeTabelas(KDrabevex.TipoDrabevex.AL_REAL, pby[iPos++]);
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasReal.Length; iLeitura++)
            {
                m_byATamanhoTabelasReal[iLeitura] = pby[iPos++];
            }

            // Retentivo
            recalcularOperRetentivo(ref m_fopRetentivoMemoria, m_fopMemoria, 1, pby[iPos++] * KRegistroDrabevexs.DIVISOR_MEMORIA);// Divisões de Memoria
            // Retentive integer, decimal and real counts are stored in 64-operand blocks, and
            // retentive memory in 128-operand blocks.
            recalcularOperRetentivo(ref m_fopRetentivoInteiro, m_fopInteiro, 1, pby[iPos++] * KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);   // Divisões de Inteiro
            recalcularOperRetentivo(ref m_fopRetentivoDecimal, m_fopDecimal, 1, pby[iPos++] * KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);   // Divisões de Decimal
            iPos++;  // Divisões Ponto Flutuantes Tipo 1 (Extinto)
            recalcularOperRetentivo(ref m_fopRetentivoReal, m_fopReal, 1, pby[iPos++] * KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);      // Divisões de Real
            // A big-endian 16-bit count, high byte first. For example, bytes 1 and 44 give 1 × 256
            // + 44 = 300 retentive octets.
            m_fopRetentivoOcteto.SetTamanho((pby[iPos] << 8) + pby[iPos+1]); iPos += 2;                    // RetentivoOctetos, Inteiro 
            m_fopRetentivoAuxiliar.SetTamanho((pby[iPos] << 8) + pby[iPos+1]); iPos += 2;                  // RetentivoAuxiliar, Inteiro 

            // iPos now sits just past the retentive auxiliary count.
            return iPos;
        }

        /// <summary>
        /// Writes the same layout that DesmontaRegistro reads, into the caller's buffer starting at
        /// iPos. The buffer is never resized here, so it must already have room for 22 bytes plus
        /// one byte per table of each kind.
        /// </summary>
        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            // Division by the block size gives the stored block count, so 512 memory operands give
            // 4. The (byte) cast keeps only the low 8 bits, so a count above 255 blocks (more than
            // 32640 memory operands) does not survive the write.
            pby[iPos++] = (byte)(m_fopMemoria.GetTamanho() / KRegistroDrabevexs.DIVISOR_MEMORIA);        // DivisaoMem, 128          Bytes
            pby[iPos++] = (byte)(m_fopInteiro.GetTamanho() / KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);  // DivisaoInteiro, 64       Bytes
            pby[iPos++] = (byte)(m_fopDecimal.GetTamanho() / KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);  // DivisaoDeci,    64       Bytes
            // Zero placeholders keep the obsolete slots in place for the reader, which skips them.
            pby[iPos++] = 0; // Divisao Sist1 -- Extinto
            pby[iPos++] = (byte)(m_fopReal.GetTamanho() / KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);     // DivisaoReal,    64       Bytes
            pby[iPos++] = 0; // Divisao Sist4 -- Extinto
            pby[iPos++] = 0; // Divisao Sist5 -- Extinto
            pby[iPos++] = 0; // Divisao Sist6 -- Extinto

            // Tabelas de Memoria
            pby[iPos++] = (byte)m_byATamanhoTabelasMemoria.Length;
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasMemoria.Length; iLeitura++)
            {
                pby[iPos++] = m_byATamanhoTabelasMemoria[iLeitura];
            }
            // Tabelas de Inteiro
            pby[iPos++] = (byte)m_byATamanhoTabelasInteiro.Length;
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasInteiro.Length; iLeitura++)
            {
                pby[iPos++] = m_byATamanhoTabelasInteiro[iLeitura];
            }
            // Tabelas de Decimal
            pby[iPos++] = (byte)m_byATamanhoTabelasDecimal.Length;
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasDecimal.Length; iLeitura++)
            {
                pby[iPos++] = m_byATamanhoTabelasDecimal[iLeitura];
            }
            // Tabelas de Sistema
            pby[iPos++] = 0;
            // Tabelas de Real
            pby[iPos++] = (byte)m_byATamanhoTabelasReal.Length;
            // The zero written just before the real count is the obsolete table count.
            // DesmontaRegistro reads that zero and then skips no size bytes, so the real tables
            // stay aligned.
            for (int iLeitura = 0; iLeitura < m_byATamanhoTabelasReal.Length; iLeitura++)
            {
                pby[iPos++] = m_byATamanhoTabelasReal[iLeitura];
            }

            // Retentivo
            pby[iPos++] = (byte)(m_fopRetentivoMemoria.GetTamanho() / KRegistroDrabevexs.DIVISOR_MEMORIA);        // Divisões de Memoria
            pby[iPos++] = (byte)(m_fopRetentivoInteiro.GetTamanho() / KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);  // Divisões de Inteiro
            pby[iPos++] = (byte)(m_fopRetentivoDecimal.GetTamanho() / KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);  // Divisões de Decimal
            pby[iPos++] = 0; // Divisões tipo 1 (Extinto)
            pby[iPos++] = (byte)(m_fopRetentivoReal.GetTamanho() / KRegistroDrabevexs.DIVISOR_BCD_INT_REAL);     // Divisões de Real
            // High byte then low byte, matching the (hi << 8) + lo read in DesmontaRegistro.
            // Counts above 65535 lose their upper bits.
            pby[iPos++] = (byte)(m_fopRetentivoOcteto.GetTamanho() >> 8);
            pby[iPos++] = (byte)(m_fopRetentivoOcteto.GetTamanho());                 // RetentivoOctetos, Inteiro 
            pby[iPos++] = (byte)(m_fopRetentivoAuxiliar.GetTamanho() >> 8);
            pby[iPos++] = (byte)(m_fopRetentivoAuxiliar.GetTamanho());               // RetentivoAuxiliar, Inteiro 

            return iPos;
        }        

        #region + ICloneable

        /// <summary>
        /// MemberwiseClone copies only references, so each range field is replaced with its own
        /// Clone() and each table array with a copy. Resizing or editing the clone's tables then
        /// leaves the original's arrays untouched.
        /// </summary>
        public override KRegistro Clone()
        {
            KRegistroDrabevexs n = (KRegistroDrabevexs)MemberwiseClone();
            n.m_fopMemoria =                m_fopMemoria.Clone();
            n.m_fopMemoria =                m_fopMemoria.Clone();
            n.m_fopInteiro =                m_fopInteiro.Clone();
            n.m_fopDecimal =                m_fopDecimal.Clone();
            n.m_fopReal =                   m_fopReal.Clone();
            n.m_fopOcteto =                 m_fopOcteto.Clone();
            n.m_fopAuxiliar =               m_fopAuxiliar.Clone();
            n.m_fopRetentivoMemoria =       m_fopRetentivoMemoria.Clone();
            n.m_fopRetentivoInteiro =       m_fopRetentivoInteiro.Clone();
            n.m_fopRetentivoDecimal =       m_fopRetentivoDecimal.Clone();
            n.m_fopRetentivoReal =          m_fopRetentivoReal.Clone();
            n.m_fopRetentivoOcteto =        m_fopRetentivoOcteto.Clone();
            n.m_fopRetentivoAuxiliar =      m_fopRetentivoAuxiliar.Clone();
            n.m_byATamanhoTabelasMemoria =  (byte[])m_byATamanhoTabelasMemoria.Clone();
            n.m_byATamanhoTabelasInteiro =  (byte[])m_byATamanhoTabelasInteiro.Clone();
            n.m_byATamanhoTabelasDecimal =  (byte[])m_byATamanhoTabelasDecimal.Clone();
            n.m_byATamanhoTabelasReal =     (byte[])m_byATamanhoTabelasReal.Clone();
            
            return n;
        }

        /// <summary>
        /// Value equality: all twelve ranges must be equal and all four table arrays must match
        /// element by element. The GetType comparison makes an instance of another type unequal
        /// even if it derives from this class.
        /// </summary>
        public override bool Equals(Object obj)
        {

            // If parameter is null return false.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            KRegistroDrabevexs pR = (KRegistroDrabevexs)obj;

            return (m_fopMemoria.Equals(pR.m_fopMemoria)                            &&
                    m_fopInteiro.Equals(pR.m_fopInteiro)                            &&
                    m_fopDecimal.Equals(pR.m_fopDecimal)                            &&
                    m_fopReal.Equals(pR.m_fopReal)                                  &&
                    m_fopOcteto.Equals(pR.m_fopOcteto)                              &&
                    m_fopAuxiliar.Equals(pR.m_fopAuxiliar)                          &&
                    m_fopRetentivoMemoria.Equals(pR.m_fopRetentivoMemoria)          &&
                    m_fopRetentivoInteiro.Equals(pR.m_fopRetentivoInteiro)          &&
                    m_fopRetentivoDecimal.Equals(pR.m_fopRetentivoDecimal)          &&
                    m_fopRetentivoReal.Equals(pR.m_fopRetentivoReal)                &&
                    m_fopRetentivoOcteto.Equals(pR.m_fopRetentivoOcteto)            &&
                    m_fopRetentivoAuxiliar.Equals(pR.m_fopRetentivoAuxiliar)        &&
                    m_byATamanhoTabelasMemoria.SequenceEqual(pR.m_byATamanhoTabelasMemoria) &&
                    m_byATamanhoTabelasInteiro.SequenceEqual(pR.m_byATamanhoTabelasInteiro) &&
                    m_byATamanhoTabelasDecimal.SequenceEqual(pR.m_byATamanhoTabelasDecimal) &&
                    m_byATamanhoTabelasReal.SequenceEqual(pR.m_byATamanhoTabelasReal));
        }

        /// <summary>
        /// XOR of the twelve range hashes and the four array lengths. Table sizes do not feed the
        /// hash, so records that differ only in positions may share a hash while Equals still tells
        /// them apart. Equal records always produce equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return m_fopMemoria.GetHashCode() ^
                    m_fopInteiro.GetHashCode() ^
                    m_fopDecimal.GetHashCode() ^
                    m_fopReal.GetHashCode() ^
                    m_fopOcteto.GetHashCode() ^
                    m_fopAuxiliar.GetHashCode() ^
                    m_fopRetentivoMemoria.GetHashCode() ^
                    m_fopRetentivoInteiro.GetHashCode() ^
                    m_fopRetentivoDecimal.GetHashCode() ^
                    m_fopRetentivoReal.GetHashCode() ^
                    m_fopRetentivoOcteto.GetHashCode() ^
                    m_fopRetentivoAuxiliar.GetHashCode() ^
                    m_byATamanhoTabelasMemoria.Length ^
                    m_byATamanhoTabelasInteiro.Length ^
                    m_byATamanhoTabelasDecimal.Length ^
                    m_byATamanhoTabelasReal.Length;
        }
        #endregion + ICloneable

        #endregion
        
        #region [Substituir drabevex]
        /// <summary>
        /// Substitui o drabevex se ocorrer na faixa de drabevexs.
        /// </summary>
        /// <param name="opcoes"></param>
        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            // Não faz nada
        }
        #endregion
    }
}
