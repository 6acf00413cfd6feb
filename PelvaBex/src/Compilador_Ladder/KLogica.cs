/*
 * Holds one ladder logic as a fixed 4-by-8 grid of rung cells in m_rungLogica[row, column], plus a
 * tag, description and notes with length limits. An instruction occupies a rectangle of cells
 * whose top-left cell is its origin. Each cell stores the instruction id, an operand, a vertical
 * link and its position relative to that origin, and a few cells also carry extra data blocks.
 * SetInstrucao spreads an instruction object over its cells and GetInstrucao builds a new object
 * back from them; removal, limits, cross-reference, replacement and verification all go through
 * these two. Cells are walked column by column, top to bottom, and that order fixes which cell
 * holds which parameter.
 */
namespace PelvaBex.Compilador_Ladder
{
    using System;
    using System.Collections;
    using PelvaBex.ReferenciaCruzada;
    using PelvaBex.Verificador;
    using IdInstrucao = PelvaBex.Compilador_Ladder.KInstrucao.IdInstrucao;

    /// <summary>
    /// Reprenta os dados de uma lógica
    /// </summary>
    [Serializable]
    public class KLogica
    {
        /// <summary>
        /// Grid size: the fit checks, getRung, setRung and every scan are bounded by these two
        /// values.
        /// </summary>
        public const int MAX_LIN = 4;
        public const int MAX_COL = 8;

        /// <summary>
        /// Grid cells indexed [row, column]; the constructor and every removal store a new KRung,
        /// so a cleared cell is an empty rung rather than null.
        /// </summary>
        private KRung[,] m_rungLogica;
        private string m_strTagLogica;
        private string m_strDescricaoLogica;
        private string m_strObservacao;

        /// <summary>
        /// Starts with empty texts and a fully populated grid, so cell reads never meet a null
        /// cell.
        /// </summary>
        public KLogica()
        {
            m_strTagLogica = String.Empty;
            m_strDescricaoLogica = String.Empty;
            m_strObservacao = String.Empty;

            //alocando uma matrix de 4x8
            m_rungLogica = new KRung[MAX_LIN, MAX_COL];

            // Visits all 32 cells once: row is i % 4 and column is i / 4, so i = 5 lands on row 1,
            // column 1.
            for (int i = 0; i < m_rungLogica.Length; i++)
            {
                int iLinha = i % MAX_LIN;
                int iColuna = i / MAX_LIN;
                m_rungLogica[iLinha, iColuna] = new KRung();
            }
        }

        public global::Compilador_Ladder.CWrapperLogica WrapperGetLogica()
        {
            global::Compilador_Ladder.CWrapperLogica cWrapperLogica = new global::Compilador_Ladder.CWrapperLogica();
            // Copies each cell's wrapper form into the native logic at the same row and column;
            // the freshly built CWrapperRung is replaced by the one the cell returns.
            for (int i = 0; i < MAX_COL; ++i)
            {
                for (int j = 0; j < MAX_LIN; ++j)
                {
                    global::Compilador_Ladder.CWrapperRung cWrapperRung = new global::Compilador_Ladder.CWrapperRung();
                    cWrapperRung = getRung(j, i).WrapperGetRung();
                    cWrapperLogica.SetRung(j, i, cWrapperRung);
                }
            }
            return cWrapperLogica;
        }

        public void WrapperSetLogica(global::Compilador_Ladder.CWrapperLogica cWrapperLogica)
        {
            // Rebuilds every cell from the wrapper, columns left to right and rows top to bottom.
            // The order matters: cells read back through getRung below (rows above in the same
            // column, or the column to the left) already hold data rebuilt in this same call.
            for (int i = 0; i < MAX_COL; ++i)
            {
                for (int j = 0; j < MAX_LIN; ++j)
                {
                    // The wrapper first sets the id and the relative position, and those two then
                    // decide which data block type the cell's raw data is parsed into.
                    KRung rung = new KRung();
                    global::Compilador_Ladder.CWrapperRung cWrapperRung = cWrapperLogica.GetRung(j, i);
                    rung.WrapperSetRung(cWrapperRung);

                    KRungData rungData;
                    // Origin cell: CHP and CHF keep a text block, ECH and LTH keep an IP address
                    // block, and every other instruction gets a plain KRungData.
                    if (rung.PosicaoRelativa.Linha == 0 && rung.PosicaoRelativa.Coluna == 0)
                    {
                        switch (rung.GetInstId())
                        {
                        case IdInstrucao.CHP:
                        case IdInstrucao.CHF:
                            rungData = new KRungDatastring();
                            ((KRungDatastring) rungData).SetData(cWrapperRung.GetDadoPtr());
                            break;
                        case IdInstrucao.ECH:
                        case IdInstrucao.LTH:
                            rungData = new KRungDataEnderecoIP();
                            ((KRungDataEnderecoIP)rungData).SetData(cWrapperRung.GetDadoPtr());
                            break;
                        default:
                            rungData = new KRungData();
                            break;
                        }
                    }
                    else if (rung.PosicaoRelativa.Linha == 2 && rung.PosicaoRelativa.Coluna == 0 && rung.GetInstId() == IdInstrucao.CAB)
                    {
                        // CAB keeps its block in the third row of its first column. The block is
                        // built from the origin's operand and from a digit count, which is the
                        // address of the operand one row up.
                        KRung rungDoDrabevex = getRung(j - 2, i);
                        Drabevex.KDrabevex drabevex = rungDoDrabevex.GetOperand();
                        rungDoDrabevex = getRung(j - 1, i);
                        int iNroDigitosTexto = (int) rungDoDrabevex.GetOperand().GetEndereco();
                        rungData = new KRungDataParamCab(drabevex, iNroDigitosTexto, cWrapperRung.GetDadoPtr());
                    }
                    else if (rung.PosicaoRelativa.Linha == 1 && rung.PosicaoRelativa.Coluna == 1)
                    {
                        // Cell one row down and one column right: this is CHF's input block, or
                        // the parameter block shared by ECR, LTR, ECH and LTH.
                        switch(rung.GetInstId())
                        {
                        case IdInstrucao.CHF:
                            KRungDataParamChf rungDataParamChf;
                            rungDataParamChf = new KRungDataParamChf();
                            // The CHF block's parameter count is the address of the operand in the
                            // same row one column left, a cell already rebuilt earlier in this
                            // pass.
                            KRung rungDoDrabevex = getRung(j, i - 1);
                            int iNroDigitosTexto = (int) rungDoDrabevex.GetOperand().GetEndereco();
                            rungDataParamChf.SetQtdParam(iNroDigitosTexto);
                            rungDataParamChf.SetData(cWrapperRung.GetDadoPtr());
                            rungData = rungDataParamChf;
                            break;
                        case IdInstrucao.ECR:
                        case IdInstrucao.LTR:
                        case IdInstrucao.ECH:
                        case IdInstrucao.LTH:
                            rungData = new KRungDataParamEcr();
                            ((KRungDataParamEcr) rungData).SetData(cWrapperRung.GetDadoPtr());
                            break;
                        default:
                            rungData = new KRungData();
                            break;
                        }
                    }
                    else if (rung.PosicaoRelativa.Linha == 2 && rung.PosicaoRelativa.Coluna == 1 && rung.GetInstId() == IdInstrucao.CHF)
                    {
                        // CHF's output block sits two rows down in the second column; its count
                        // comes from the operand to its left, as for the input block.
                        KRungDataParamChf rungDataParamChf;
                        rungDataParamChf = new KRungDataParamChf();
                        KRung rungDoDrabevex2 = getRung(j, i - 1);
                        int iNroDigitosTexto = (int) rungDoDrabevex2.GetOperand().GetEndereco();
                        rungDataParamChf.SetQtdParam(iNroDigitosTexto);
                        rungDataParamChf.SetData(cWrapperRung.GetDadoPtr());
                        rungData = rungDataParamChf;

                    }
                    else
                    {
                        // Cells with no extra data still get a plain KRungData, so every rebuilt
                        // cell carries a data object.
                        rungData = new KRungData();
                    }
                    // The old cell is replaced only after its data block is chosen, so earlier
                    // reads in this pass still see consistent cells.
                    rung.SetRungData(rungData);
                    setRung(j, i, rung);
                }
            }
        }

        public string GetTag()
        {
            return m_strTagLogica;
        }

        public bool SetTag(string strTag)
        {
            // Accepts at most 65 characters and leaves the old tag unchanged when the text is
            // longer; a null argument throws on Length.
            bool bTagCabe = (strTag.Length <= 65);

            if (bTagCabe)
            {
                m_strTagLogica = strTag;
            }

            return bTagCabe;
        }

        public string GetDescricao()
        {
            return m_strDescricaoLogica;
        }

        public bool SetDescricao(string strDescric)
        {
            // Same 65-character limit as the tag; a rejected text leaves the old description in
            // place.
            bool bDescricaoCabe = (strDescric.Length <= 65);

            if (bDescricaoCabe)
            {
                m_strDescricaoLogica = strDescric;
            }

            return bDescricaoCabe;
        }

        public string GetObservacao()
        {
            return m_strObservacao;
        }

        public bool SetObservacao(string strObservacao)
        {
            // Notes may hold up to 216 characters; anything longer is refused and the old notes
            // remain.
            bool bObservacaoCabe = (strObservacao.Length <= 216);

            if (bObservacaoCabe)
            {
                m_strObservacao = strObservacao;
            }

            return bObservacaoCabe;
        }

        /* (non-Javadoc)
         * @see java.lang.Object#toString()
         */
        public override string ToString()
        {
            // Rows are written top to bottom, one text line each, with every cell given by its own
            // ToString and followed by two tabs.
            string strToString = "";
            for (int iLinha = 0; iLinha < MAX_LIN; iLinha++)
            {
                strToString += "  ";
                for (int icoluna = 0; icoluna < MAX_COL; icoluna++)
                {
                    strToString += m_rungLogica[iLinha, icoluna];
                    strToString += "\t\t";
                }

                strToString += "\r\n";
            }

            return strToString;
        }

        public void BuscaInstrucao(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
        {
            PelvaBex.ReferenciaCruzada.KXRefListaLadder resultLista;
            // Adds exactly one list per cell, 32 in all, row by row. Cells that are not an
            // instruction origin give an empty list, so the result mirrors the grid cell for cell.
            for (int iLinha = 0; iLinha < MAX_LIN; iLinha++)
            {
                for (int iColuna = 0; iColuna < MAX_COL; iColuna++)
                {
                    // A new list per cell, so each carries only its own row and column.
                    resultLista = new PelvaBex.ReferenciaCruzada.KXRefListaLadder();
                    KInstrucao kInstrucao = GetInstrucao(iLinha, iColuna);
                    if (kInstrucao != null)
                    {
                        PelvaBex.ReferenciaCruzada.KXrefUnitLadder result = new PelvaBex.ReferenciaCruzada.KXrefUnitLadder();
                        // KLogica holds no index of its own, so the entry is marked -1.
                        result.SetLogica( -1);
                        result.SetInstrucao(kInstrucao.GetIdInst());
                        // CHF and CHP also carry their full name as detail; other instructions get
                        // no detail.
                        switch (kInstrucao.GetIdInst())
                        {
                        case IdInstrucao.CHF:
                            result.SetObsDetalhe(((KInstrucaoCHF)kInstrucao).GetNomeCHFCompleto());
                            break;
                        case IdInstrucao.CHP:
                            result.SetObsDetalhe(((KInstrucaoCHP)kInstrucao).GetNomeCHPCompleto());
                            break;
                        }
                        resultLista.Add(result);
                    }

                    resultLista.SetLinhaColuna(iLinha, iColuna);
                    xrefLista.AddLista(resultLista);
                }
            }
        }

        public void XRefFull(PelvaBex.ReferenciaCruzada.KXRefListaLadder resultLista)
        {
            PelvaBex.ReferenciaCruzada.KXRefListaLadder listaInst;
            // Same cell-by-cell shape as BuscaInstrucao. Each origin adds the references its own
            // XRefFull finds, and every cell adds a list stamped with its row and column, empty or
            // not.
            for (int iLinha = 0; iLinha < MAX_LIN; iLinha++)
            {
                for (int iColuna = 0; iColuna < MAX_COL; iColuna++)
                {
                    listaInst = new PelvaBex.ReferenciaCruzada.KXRefListaLadder();
                    KInstrucao kInstrucao = GetInstrucao(iLinha, iColuna);
                    if (kInstrucao != null)
                    {
                        kInstrucao.XRefFull(listaInst);
                    }

                    listaInst.SetLinhaColuna(iLinha, iColuna);
                    resultLista.AddLista(listaInst);
                }
            }
        }

        public void SubstituirDrabevex(Drabevex.KOpcoesSubstituicao opcoes)
        {
            for (int iLinha = 0; iLinha < MAX_LIN; iLinha++)
            {
                for (int iColuna = 0; iColuna < MAX_COL; iColuna++)
                {
                    KInstrucao pInst = GetInstrucao(iLinha, iColuna);
                    if (pInst != null)
                    {
                        // GetInstrucao hands back a new object built from the cells, so the
                        // replaced operands live only in that object until SetInstrucao rewrites
                        // the footprint from it; without that call the grid would keep the old
                        // operands.
                        pInst.SubstituirDrabevex(opcoes);
                        SetInstrucao(iLinha, iColuna, pInst);
                    }
                }
            }
        }

        /// <summary>
        /// Retorna a instrucao da linha/coluna já tratada, de acordo com a posição relativa
        /// </summary>
        /// <param name="posicaoInstrucao">posição</param>
        public KInstrucao GetInstrucao(KPosicao posicaoInstrucao) { return GetInstrucao(posicaoInstrucao.Linha, posicaoInstrucao.Coluna); }

        /// <summary>
        /// Retorna a instrucao da linha/coluna já tratada, de acordo com a posição relativa
        /// </summary>
        /// <param name="l">linha</param>
        /// <param name="c">coluna</param>
        public KInstrucao GetInstrucao(int l, int c)
        {
            KRung rung = getRung(l, c);
            var rungIdInstrucao = rung.GetInstId();

            // Only the origin cell, at relative (0, 0), yields an instruction. Every other cell
            // returns null, including inner cells of a larger instruction, so callers that scan
            // the grid meet each instruction once.
            if ((rung.PosicaoRelativa.Linha > 0) || (rung.PosicaoRelativa.Coluna > 0))
            {
                // não é a primeira das linhas e/ou colunas da instrução
                return null;
            }

            KInstrucao kInstrucao = null;
            // Instructions with data blocks collect them from fixed cells: text or IP address at
            // the origin, CAB parameters two rows down, and CHF input and output plus the
            // ECR-family parameters in the second column. The as casts yield null when a cell
            // holds another block type.
            switch (rungIdInstrucao)
            {
            case IdInstrucao.CHF:
                KInstrucaoCHF instCHF;
                instCHF = new KInstrucaoCHF();
                instCHF.SetRungDatastringNome(getRung(l, c).GetRungData() as KRungDatastring);
                instCHF.SetRungDataParamChfIn(getRung(l + 1, c + 1).GetRungData() as KRungDataParamChf);
                instCHF.SetRungDataParamChfOut(getRung(l + 2, c + 1).GetRungData() as KRungDataParamChf);
                kInstrucao = instCHF;
                break;
            case IdInstrucao.CHP:
                KInstrucaoCHP instCHP;
                instCHP = new KInstrucaoCHP();
                instCHP.SetRungDatastringNome(getRung(l, c).GetRungData() as KRungDatastring);
                kInstrucao = instCHP;
                break;
            case IdInstrucao.CAB:
                KInstrucaoCAB instCAB;
                instCAB = new KInstrucaoCAB();
                instCAB.SetRungDataParamCab(getRung(l + 2, c).GetRungData() as KRungDataParamCab);
                kInstrucao = instCAB;
                break;
            case IdInstrucao.ECR:
                KInstrucaoECR instECR;
                instECR = new KInstrucaoECR();
                instECR.SetRungDataParamEcr(getRung(l + 1, c + 1).GetRungData() as KRungDataParamEcr);
                kInstrucao = instECR;
                break;
            case IdInstrucao.LTR:
                KInstrucaoLTR instLTR;
                instLTR = new KInstrucaoLTR();
                instLTR.SetRungDataParamEcr(getRung(l + 1, c + 1).GetRungData() as KRungDataParamEcr);
                kInstrucao = instLTR;
                break;
            case IdInstrucao.ECH:
                KInstrucaoECH instECH;
                instECH = new KInstrucaoECH();
                instECH.SetRungDataEnderecoIP(getRung(l, c).GetRungData() as KRungDataEnderecoIP);
                instECH.SetRungDataParamEcr(getRung(l + 1, c + 1).GetRungData() as KRungDataParamEcr);
                kInstrucao = instECH;
                break;
            case IdInstrucao.LTH:
                KInstrucaoLTH instLTH;
                instLTH = new KInstrucaoLTH();
                instLTH.SetRungDataEnderecoIP(getRung(l, c).GetRungData() as KRungDataEnderecoIP);
                instLTH.SetRungDataParamEcr(getRung(l + 1, c + 1).GetRungData() as KRungDataParamEcr);
                kInstrucao = instLTH;
                break;
            case IdInstrucao.MOT:
                kInstrucao = new KInstrucao(IdInstrucao.MOT);
                break;
            default:
                kInstrucao = new KInstrucao(rungIdInstrucao);
                break;
            }
            // QtdLin and QtdCol count rows and columns beyond the origin. The footprint spans rows
            // l..l+QtdLin and columns c..c+QtdCol inclusive, so QtdLin 1 means two rows.
            int iQtdLin = kInstrucao.GetQtdLin();
            int iQtdCol = kInstrucao.GetQtdCol();
            int ilin = l + iQtdLin;
            int icol = c + iQtdCol;
            int iCountParam = 0;

            // Detalle importante:
            // o loop vai sempre para direita e para baixo.
            for (int icolAux = c; icolAux <= icol; icolAux++)
            {
                for (int ilinAux = l; ilinAux <= ilin; ilinAux++)
                {
                    // Parameters are numbered column by column, top to bottom. For a two-row,
                    // two-column footprint at (l, c), parameter 0 is (l, c), 1 is (l+1, c), 2 is
                    // (l, c+1) and 3 is (l+1, c+1).
                    kInstrucao.SetLigVerticalInst(iCountParam, System.Convert.ToBoolean(getRung(ilinAux, icolAux).GetLigVer()));
                    // Once every parameter is read, the rest of this column is skipped, and later
                    // columns stop after their first cell because the count no longer grows.
                    if (iCountParam >= kInstrucao.GetQtdParametros())
                        break;
                    Drabevex.KDrabevex KOperandInst;
                    KOperandInst = getRung(ilinAux, icolAux).GetOperand();
                    kInstrucao.SetOperInst(iCountParam, KOperandInst);
                    iCountParam++;
                }
            }

            return kInstrucao;
        }

        /// <summary>
        /// Verificar se é possível inserir uma instrução
        /// </summary>
        /// <param name="posicao">posicao espacial na lógica</param>
        /// <param name="idInstrucao">identificador da instrução</param>
        /// <returns>true se a instrução cabe na posição desejada</returns>
        public bool IsPodeInserirInstrucao(KPosicao posicao, IdInstrucao idInstrucao) { return IsPodeInserirInstrucao(posicao, KInstrucaoFactory.CriarCInstrucao(idInstrucao)); }

        /// <summary>
        /// Verificar se é possível inserir uma instrução
        /// </summary>
        /// <param name="posicao">posicao espacial na lógica</param>
        /// <param name="instrucao">instrução</param>
        /// <returns>true se a instrução cabe na posição desejada</returns>
        public bool IsPodeInserirInstrucao(KPosicao posicao, KInstrucao instrucao)
        {
            // All three checks always run, since &= does not short-circuit, and any one that fails
            // rejects the insert.
            bool cabe = true;

            cabe &= IsInstrucaoCabeNaPosicao(posicao, instrucao);
            cabe &= !IsInstrucaoSobrescreveOutraInstrucao(posicao, instrucao);
            cabe &= IsPodeInstrucaoColuna(posicao.Coluna, instrucao);

            return cabe;
        }

        private bool IsInstrucaoCabeNaPosicao(KPosicao posicao, KInstrucao instrucao)
        {
            bool cabe;

            if (instrucao.GetIdInst() != IdInstrucao.LGV)
            {
                int linhaOrigem = posicao.Linha;
                int colunaOrigem = posicao.Coluna;
                int qtdLinhasNecessarias = instrucao.GetQtdLin() + 1;
                int qtdColunasNecessarias = instrucao.GetQtdCol() + 1;

                // Example: with QtdLin 1 at row 3, two rows are needed and the final row is 2 + 3
                // - 1 = 4, past the last row 3, so the instruction does not fit.
                int linhaFinal = qtdLinhasNecessarias + linhaOrigem - 1;
                int colunaFinal = qtdColunasNecessarias + colunaOrigem - 1;
                cabe = (colunaFinal <= (MAX_COL - 1)) && (linhaFinal <= (MAX_LIN - 1));
            }
            else
            {
                // Exceção de comportamento LGV: não pode estar na última coluna nem na última linha
                cabe = posicao.Coluna < (MAX_COL - 1) && posicao.Linha < (MAX_LIN - 1);
            }

            return cabe;
        }

        private bool IsInstrucaoSobrescreveOutraInstrucao(KPosicao posicao, KInstrucao instrucao)
        {
            int linhaOrigem = posicao.Linha;
            int colunaOrigem = posicao.Coluna;
            bool sobreescreve;

            if (instrucao.GetIdInst() != IdInstrucao.LGV)
            {
                int qtdLinhasNecessarias = instrucao.GetQtdLin() + 1;
                int qtdColunasNecessarias = instrucao.GetQtdCol() + 1;

                // Clamped to the grid so the scan stays in bounds even when the footprint sticks
                // out; whether it fits is judged separately by IsInstrucaoCabeNaPosicao.
                int linhaFinal = Math.Min(qtdLinhasNecessarias + linhaOrigem - 1, (MAX_LIN - 1));
                int colunaFinal = Math.Min(qtdColunasNecessarias + colunaOrigem - 1, (MAX_COL - 1));

                //nessas condições um rung é "sobrescrevido" quando contém uma instrução fora dele   
                for (int linha = linhaOrigem; linha <= linhaFinal; linha++)
                {
                    for (int coluna = colunaOrigem; coluna <= colunaFinal; coluna++)
                    {
                        // Any cell in the target rectangle whose id counts as a ladder instruction
                        // blocks the insert, whether it is that instruction's origin or an inner
                        // cell.
                        if (KInstrucao.IsInstrucaoLadder(m_rungLogica[linha, coluna].GetInstId()))
                        {
                            // achou uma, basta isso
                            return true;
                        }
                    }
                }

                sobreescreve = false;
            }
            else
            {
                // para LGV, sobrescreve quando a instrução existente na posição termina em coluna posterior

                KPosicao posicaoInicio;
                KPosicao posicaoFim;

                // For LGV the limits are those of whatever occupies the target cell, and LGV
                // overwrites only when that occupant reaches a later column. Example: a target at
                // column 2 inside an instruction that ends at column 3 gives 2 < 3, so it
                // overwrites.
                GetLimitesInstrucao(posicao, out posicaoInicio, out posicaoFim);
                sobreescreve = colunaOrigem < posicaoFim.Coluna;
            }

            return sobreescreve;
        }

        private bool IsPodeInstrucaoColuna(int iColuna, KInstrucao instrucao)
        {
            // The last column (index 7) and all other columns are governed by two separate
            // permissions on the instruction.
            if (iColuna == (MAX_COL - 1))
            {
                return instrucao.IsPodeInserirUltimaColuna();
            }
                return instrucao.IsPodeInserirAtePenultimaColuna();
        }

        /// <summary>
        /// Inserir uma instrução na lógica
        /// </summary>
        /// <param name="posicao">posicao espacial na logica</param>
        /// <param name="instrucao">instrução</param>
        public void InserirInstrucao(KPosicao posicao, KInstrucao instrucao)
        {
            if (IsPodeInserirInstrucao(posicao, instrucao))
            {
                SetInstrucao(posicao, instrucao);
            }
            else
            {
                // A rejected insert leaves the grid untouched and throws an MToolException built
                // from this string-table key, formatted with the instruction's description.
                string mensagem = "IDS_ERRO_NAO_PODE_INSERIR_INSTRUCAO";
                var instDescription = KInstrucao.ToString((instrucao.GetIdInst()));
                throw MToolException.CriarStringTableMessageFormatada(mensagem, instDescription);
            }
        }

        /// <summary>
        /// Remover instruções desde a posição de inicio até a posição final (inclusive)
        /// </summary>
        /// <param name="posicaoInicio">posicao inicial</param>
        /// <param name="posicaoFim">posicao final</param>
        public void RetirarInstrucoes(KPosicao posicaoInicio, KPosicao posicaoFim)
        {
            RetirarInstrucoes(posicaoInicio.Linha, posicaoInicio.Coluna, posicaoFim.Linha, posicaoFim.Coluna);
        }

        /// <summary>
        /// Remover instruções desde a posição de inicio até a posição final (inclusive)
        /// </summary>
        /// <param name="iLinhaIni">posição inicial em linha</param>
        /// <param name="iColunaIni">posição inicial em coluna</param>
        /// <param name="iLinhaFim">posição final em linha</param>
        /// <param name="iColunaFim">posição final em coluna</param>
        public void RetirarInstrucoes(int iLinhaIni, int iColunaIni, int iLinhaFim, int iColunaFim)
        {
            //a retirada é calculada pelos rungs que compoe a instrução

            //LGV é a única instrução que possui tamanho variável, o que só pode ser determinado depois
            //que ela é inserida na lógica, por isso foram necessarios dois loops para sua retirada:
            //o primeiro que calcula os limites do LGV através do método GetLimitesInstrucao(),
            //e o Segundo que retira os limites da instrução, seja ela o LGV ou não. 
            for (int iLinha = iLinhaIni; iLinha <= iLinhaFim; iLinha++)
            {
                // Each cell clears the whole instruction that covers it, so the cleared area can
                // reach beyond the given rectangle when an instruction straddles its edge.
                for (int iColuna = iColunaIni; iColuna <= iColunaFim; iColuna++)
                {
                    // Nota: como a posição passada é a dos limites, qualquer coordenada passada contidada na instrução fará a mesma ser apagada
                    RetirarInstrucao(new KPosicao(iLinha, iColuna));
                }
            }
        }

        /// <summary>
        /// Remover a instrução que ocupa uma posição
        /// </summary>
        /// <param name="posicao">posição onde será retirada a instrução</param>
        public void RetirarInstrucao(KPosicao posicao)
        {
            int iLinhaIni;
            int iColunaIni;
            int iLinhaFim;
            int iColunaFim;

            // Example: a cell at (2,3) with relative position (1,1) belongs to an instruction
            // starting at (1,2); with QtdLin 1 and QtdCol 1, cells (1,2) through (2,3) are
            // cleared.
            GetLimitesInstrucao(posicao, out iLinhaIni, out iColunaIni, out iLinhaFim, out iColunaFim);

            for (int linha = iLinhaIni; linha <= iLinhaFim; linha++)
            {
                for (int coluna = iColunaIni; coluna <= iColunaFim; coluna++)
                {
                    // Nota: criar um novo Rung é a forma de limpar a posição
                    m_rungLogica[linha, coluna] = new KRung();
                }
            }
        }

        /// <summary>
        /// Metodo responsável por adicionar, na lógica, uma instrução
        /// </summary>
        /// <param name="posicao">posição inicial onde será alocada a instrução</param>
        /// <param name="pInst">instrução a ser adicionada na lógica</param>
        public void SetInstrucao(KPosicao posicao, KInstrucao pInst) { SetInstrucao(posicao.Linha, posicao.Coluna, pInst); }

        /// <summary>
        /// Metodo responsável por adicionar, na lógica, uma instrução
        /// </summary>
        /// <param name="l">linha da posição inicial onde será alocada a instrução</param>
        /// <param name="c">coluna da posição inicial onde será alocada a instrução</param>
        /// <param name="pInst">instrução a ser adicionada na lógica</param>
        public void SetInstrucao(int l, int c, KInstrucao pInst)
        {
            IdInstrucao idInst = pInst.GetIdInst();
            // The footprint is cleared first, together with any instruction overlapping it, so new
            // cells never mix with leftovers of an older instruction.
            RetirarInstrucoes(l, c, (l + pInst.GetQtdLin()), (c + pInst.GetQtdCol()));
            // One cell object per parameter slot, six in all. Slot k becomes the k-th cell in
            // column-major order, so data blocks are placed by slot index.
            KRung[] auxarray = new KRung[6];
            int iCount;
            for (iCount = 0; iCount < 6; iCount++)
            {
                auxarray[iCount] = new KRung();
            }

            //ATENÇÃO: se o objeto nao for do tipo especificado o resultado do casting é nulo. Logo 
            //         um problema pode aparecer em uma futura chamada deste objeto (NullReferenceException)
            switch (idInst)
            {
            // The slots match the cells GetInstrucao reads back. Slot 0 is the origin. Slot 2 is
            // (l+2, c) when the first column has three rows. Slot 3 is (l+1, c+1) in a two-row
            // footprint. Slots 4 and 5 are (l+1, c+1) and (l+2, c+1) in a three-row one.
            case IdInstrucao.CHF:
                KInstrucaoCHF instCHF;
                instCHF = pInst as KInstrucaoCHF;

                auxarray[0].SetRungData(instCHF.GetRungDatastringNome());
                auxarray[4].SetRungData(instCHF.GetRungDataParamChfIn());
                auxarray[5].SetRungData(instCHF.GetRungDataParamChfOut());
                break;
            case IdInstrucao.CHP:
                KInstrucaoCHP instCHP;
                instCHP = pInst as KInstrucaoCHP;

                auxarray[0].SetRungData(instCHP.GetRungDatastringNome());
                break;
            case IdInstrucao.CAB:
                KInstrucaoCAB instCAB;
                instCAB = pInst as KInstrucaoCAB;
                auxarray[2].SetRungData(instCAB.GetRungDataParamCab());
                break;
            case IdInstrucao.ECR:
                KInstrucaoECR instECR;
                instECR = pInst as KInstrucaoECR;
                auxarray[3].SetRungData(instECR.GetRungDataParamEcr());
                break;
            case IdInstrucao.LTR:
                KInstrucaoLTR instLTR;
                instLTR = pInst as KInstrucaoLTR;
                auxarray[3].SetRungData(instLTR.GetRungDataParamEcr());
                break;
            case IdInstrucao.ECH:
                KInstrucaoECH instECH;
                instECH = pInst as KInstrucaoECH;
                auxarray[0].SetRungData(instECH.GetRungDataEnderecoIP());
                auxarray[3].SetRungData(instECH.GetRungDataParamEcr());
                break;
            case IdInstrucao.LTH:
                KInstrucaoLTH instLTH;
                instLTH = pInst as KInstrucaoLTH;
                auxarray[0].SetRungData(instLTH.GetRungDataEnderecoIP());
                auxarray[3].SetRungData(instLTH.GetRungDataParamEcr());
                break;
            // LAI, like any id not listed, adds no data block; its cells get only the id, link,
            // relative position and operand.
            case IdInstrucao.LAI:
                break;
            }

            // Detalle importante:
            // o loop vai sempre para direita e para baixo.
            int qtdLin = pInst.GetQtdLin();
            int qtdCol = pInst.GetQtdCol();
            int ilin = l + qtdLin;
            int icol = c + qtdCol;
            int iCountParam = 0;
            // icolrung and ilinrung count from the origin and give each cell its relative
            // position; for example, the cell at (l+1, c+1) gets (1, 1).
            int icolrung = 0;

            for (int icolAux = c; icolAux <= icol; icolAux++)
            {
                int ilinrung = 0;
                for (int ilinAux = l; ilinAux <= ilin; ilinAux++)
                {
                    // Cells past the last parameter are not written and stay the empty rungs left
                    // by the removal above.
                    if (iCountParam >= pInst.GetQtdParametros())
                        break;
                    Drabevex.KDrabevex KOperandInst;
                    KOperandInst = pInst.GetOperInst(iCountParam);
                    auxarray[iCountParam].SetInstId(pInst.GetIdInst());
                    auxarray[iCountParam].SetLigVer(System.Convert.ToUInt16(pInst.GetLigVerticalInst(iCountParam)));
                    auxarray[iCountParam].PosicaoRelativa = new KPosicao(ilinrung, icolrung);
                    auxarray[iCountParam].SetOperand(KOperandInst);
                    // The slot object itself is placed in the grid, so any data block set on it
                    // above ends up on this cell.
                    setRung(ilinAux, icolAux, auxarray[iCountParam]);
                    iCountParam++;
                    ilinrung++;
                }
                icolrung++;
            }
        }

        /// <summary>
        /// Método que retorna um rung passando a sua posição espacial na lógica
        /// </summary>
        /// <param name="posicaoRung">posição espacial do Rung</param>
        public KRung getRung(KPosicao posicaoRung) { return getRung(posicaoRung.Linha, posicaoRung.Coluna); }

        /// <summary>
        /// Método que retorna um rung passando a qual linha e coluna, respectivamente, determinam a posição espacial do Rung
        /// </summary>
        /// <param name="l">linha da posição espacial do Rung</param>
        /// <param name="c">coluna da posição espacial do Rung</param>
        public KRung getRung(int l, int c)
        {
            // A row or column past the grid gives null instead of throwing.
            if (l >= MAX_LIN || c >= MAX_COL)
                return null;
            return m_rungLogica[l, c];
        }

        /// <summary>
        /// Método que determina o rung passado na posição espacial correspondente a ele.
        /// </summary>
        /// <param name="posicaoRung">posição espacial do Rung</param>
        /// <param name="rung">rung de "saída"</param>
        public bool setRung(KPosicao posicaoRung, KRung rung) { return setRung(posicaoRung.Linha, posicaoRung.Coluna, rung); }

        /// <summary>
        /// Método que determina o rung passado na posição espacial correspondente a ele.
        /// </summary>
        /// <param name="l">linha da posição espacial</param>
        /// <param name="c">coluna da posição espacial</param>
        /// <param name="r">rung de "saída"</param>
        public bool setRung(int l, int c, KRung r)
        {
            // A position past the grid is refused with false, and nothing is stored.
            if (l >= MAX_LIN || c >= MAX_COL)
                return false;

            m_rungLogica[l, c] = r;
            return true;
        }

        /// <summary>
        /// Verifica se as duas posições passadas por Linha/Coluna pertencem à mesma instrução
        /// </summary>
        /// <param name="l1">1ª linha</param>
        /// <param name="c1">1ª coluna</param>
        /// <param name="l2">2ª linha</param>
        /// <param name="c2">2ª coluna</param>
        /// <returns>TRUE se as duas posições localizam-se na mesma instrução</returns>
        private bool ehMesmaInstrucao(int l1, int c1, int l2, int c2)
        {
            // Subtracting each cell's relative position from its coordinates gives the
            // instruction's origin, and equal origins mean the same instruction. Example: (2,3)
            // with relative (1,1) and (1,2) with relative (0,0) both give origin (1,2).
            KRung rungIni1 = getRung(l1, c1);
            KRung rungIni2 = getRung(l2, c2);

            // subtrai uma posição da outra, usando o valor da posição relativa
            // da instrução. Se o resultado das subtrações for o mesmo as duas
            // posições estão na mesma instrução.

            int li1 = l1 - rungIni1.PosicaoRelativa.Linha;
            int ci1 = c1 - rungIni1.PosicaoRelativa.Coluna;

            int li2 = l2 - rungIni2.PosicaoRelativa.Linha;
            int ci2 = c2 - rungIni2.PosicaoRelativa.Coluna;

            bool sao1Instrucao = (li1 == li2) && (ci1 == ci2);

            return (sao1Instrucao);
        }
        
        public void XRefBobSource(Drabevex.KDrabevex opFind, PelvaBex.ReferenciaCruzada.KXrefUnitLadder resultLista) {}
        
        /// <summary>
        /// verificar as instruções desta lógica
        /// </summary>
        /// <param name="ocorrLista"></param>
        public void Verificar(KListaDeOcorrVerificacao ocorrLista) { verificarInstrucoes(ocorrLista); }

        /// <summary>
        /// Verificar erros semânticos nas instruções da lógica
        /// </summary>
        /// <param name="ocorrLista">lista de erros</param>
        private void verificarInstrucoes(KListaDeOcorrVerificacao ocorrLista)
        {
            KListaDeOcorrVerificacao ocorrListaInst = null;
            ArrayList lista = null;

            //passando por todos os rungs da logica
            for (int i = 0; i < MAX_COL; i++)
            {
                for (int j = 0; j < MAX_LIN; j++)
                {
                    // Only origin cells yield an instruction, so each instruction is checked once,
                    // in column-by-column order.
                    KInstrucao instrucao = GetInstrucao(j, i);

                    //se existe uma instrucao nesse rung ...
                    if (instrucao != null)
                    {
                        //asume que é a primeira vez nesse rung ...
                        ocorrListaInst = new KListaDeOcorrVerificacao();

                        //verificando se a instrução é válida para a CPU
                        this.verificarInstrucoesValidasCPU(j, i, instrucao, ocorrListaInst);

                        instrucao.Verificar(ocorrListaInst);
                        lista = ocorrListaInst.Ocorrencias;
                        // Occurrences are gathered into a list of their own first, so each can be
                        // stamped with this instruction's row and column before it joins the
                        // shared list. The foreach cast throws InvalidCastException if an
                        // occurrence is not a KOcorrVerificUnitLadder.
                        foreach (KOcorrVerificUnitLadder ocorrencia in lista)
                        {
                            ocorrencia.SetLinha(j);
                            ocorrencia.SetColuna(i);
                            ocorrLista.Add(ocorrencia);
                        }
                    }
                }
            }
        }

        private void verificarInstrucoesValidasCPU(int iLinha, int iColuna, KInstrucao instrucao, Verificador.KListaDeOcorrVerificacao ocorrLista)
        {
            // The allowed set comes from the CPU type of the solution's first project (index 0),
            // which is read again for the message below.
            if(!KTipoCpu.IsInstrucaoPermitida(PelvaBex.Projeto_Kernel.KSolution.GetInstance().Get(0).GetTipoCpu(), instrucao.GetIdInst()))
            {
                Verificador.KOcorrVerificUnitLadder ocorr = new Verificador.KOcorrVerificUnitLadder();
                ocorr.SetLinha(iLinha);
                ocorr.SetColuna(iColuna);
                ocorr.SetTipo(Verificador.KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);

                string descricao = KStringTable.GetInstance().GetString("IDS_ERRO_INTRUCAO_INVALIDA");

                // The string-table text is used as a format string: argument 0 is the
                // instruction's text and argument 1 the CPU name.
                string descricaoTemp = String.Format(
                                                     descricao,
                                                     instrucao.ToString(),
                                                     KTipoCpu.GetNomeCpu(PelvaBex.Projeto_Kernel.KSolution.GetInstance().Get(0).GetTipoCpu()));
                ocorr.SetDescricao(descricaoTemp);

                ocorrLista.Add(ocorr);
            }
        }
    
        public bool GetLigacaoVertical( KPosicao posicaoRung) { return GetLigacaoVertical(posicaoRung.Linha, posicaoRung.Coluna); }

        /// <summary>
        /// Any non-zero link value reads as true; a position past the grid makes getRung return
        /// null, and the call then throws a NullReferenceException.
        /// </summary>
        public bool GetLigacaoVertical(int iLinha, int iColuna) { return System.Convert.ToBoolean(getRung(iLinha, iColuna).GetLigVer()); }

        public void GetLimitesInstrucao(KPosicao posicaoLogica, out KPosicao posicaoInicio, out KPosicao posicaoFim)
        {
            // o início da instrução é a posição retornada menos a posicaoRelativa. Para a posição final (limite), basta somar as quantidades de colunas a partir da coluna base e a de linhas a partir da linha base
            posicaoInicio = posicaoLogica - getRung(posicaoLogica).PosicaoRelativa;
            KInstrucao instrucao = GetInstrucao(posicaoInicio); // a instrução retornada é a criada no início da instrução
            // Example: position (3,5) with relative (1,2) starts at (2,3), and an instruction with
            // QtdLin 1 and QtdCol 2 then ends at (3,5). The subtraction above builds a KPosicao,
            // which throws if a relative component is larger than the position's.
            posicaoFim = new KPosicao(posicaoInicio.Linha+instrucao.GetQtdLin(), posicaoInicio.Coluna+instrucao.GetQtdCol());
        }

        public void GetLimitesInstrucao(KPosicao posicaoLogica, out int iLinhaInicio, out int iColunaInicio, out int iLinhaFim, out int iColunaFim)
        {
            // Same limits as the KPosicao overload, split into four integers for use as loop
            // bounds, as in RetirarInstrucao.
            KPosicao posicaoInicio;
            KPosicao posicaoFim;
            GetLimitesInstrucao(posicaoLogica, out posicaoInicio, out posicaoFim);
            iLinhaInicio = posicaoInicio.Linha;
            iColunaInicio = posicaoInicio.Coluna;
            iLinhaFim = posicaoFim.Linha;
            iColunaFim = posicaoFim.Coluna;
        }

    }

    /// <summary>
    /// Representa uma posição em Linha/Coluna na matriz de rungs.
    /// </summary>
    /// <remarks>
    /// Classe criada para substituir a indicação da posição de rungs por dois inteiros (linha e coluna) que eram passados como parâmetro nos métodos da classe KLogica.
    /// </remarks>
    [Serializable]
    public class KPosicao
    {
        /// <summary>
        /// Número da linha da posição na lógica.
        /// </summary>
        private readonly int m_iLinha;

        /// <summary>
        /// Número da coluna da posição na lógica.
        /// </summary>
        private int m_iColuna;

        /// <summary>
        /// Retorna o número da linha da posição na lógica.
        /// </summary>
        public int Linha { get { return m_iLinha; } }

        /// <summary>
        /// Retorna o número da coluna da posição na lógica.
        /// </summary>
        public int Coluna { get { return m_iColuna; } }

        /// <summary>
        /// Construtor da posição
        /// </summary>
        /// <param name="iLinha">número da linha da posição na lógica</param>
        /// <param name="iColuna">número da coluna da posição na lógica</param>
        public KPosicao(int iLinha, int iColuna)
        {
            // Negative rows or columns throw an ArgumentException, which also makes the operators
            // fail whenever a result would be negative; values past the grid are accepted.
            if (iLinha < 0)
                throw new System.ArgumentException("Linha inválida para KPosicao");

            if (iColuna < 0)
                throw new System.ArgumentException("Coluna inválida para KPosicao");
            
            // Importante: o controle de limite de colunas é responsabilidade do usuário da classe
            
            m_iLinha = iLinha;
            m_iColuna = iColuna;
        }

        /// <summary>
        /// Testa a igualdade de KPosicao
        /// </summary>
        /// <param name="obj">OBJETO A SER COMPARADO</param>
        /// <returns>TRUE se os objetos de schemas de KPosicao forem iguais</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Same reference means equal without comparing fields.
            if (this == obj)
            {
                return true;
            }

            // An exact type match is required, so an instance of a derived class never equals a
            // plain KPosicao.
            if (GetType() != obj.GetType())
            {
                return false;
            }

            KPosicao posicaoEsperada = (KPosicao)obj;

            // Two positions are equal when both row and column match.
            return (m_iLinha == posicaoEsperada.m_iLinha) && (m_iColuna == posicaoEsperada.m_iColuna);
        }

        /// <summary>
        /// Retorna TRUE se as posições forem iguais aos valores passados
        /// </summary>
        /// <param name="iLinha">número da linha</param>
        /// <param name="iColuna">número da coluna</param>
        public bool Equals(int iLinha, int iColuna)
        {
            return (m_iLinha == iLinha) && (m_iColuna == iColuna);
        }

        /// <summary>
        /// Retorna um "código" a ser usado como key em tables / sets
        /// </summary>
        /// <returns>código para comparação</returns>
        public override int GetHashCode()
        {
            // Example: (1, 0) gives 32767 and (0, 5) gives 5. Two positions share a code only when
            // their columns differ by 32767 or more, far beyond the grid.
            return m_iLinha * 32767 + m_iColuna;
        }

        /// <summary>
        /// Soma duas posições
        /// </summary>
        /// <param name="parcela1">Primeira parcela</param>
        /// <param name="parcela2">Segunda parcela</param>
        public static KPosicao operator + (KPosicao parcela1, KPosicao parcela2)
        {
            // Rows and columns are added separately; for example, (1,2) + (1,1) = (2,3).
            return new KPosicao(parcela1.m_iLinha + parcela2.m_iLinha, parcela1.m_iColuna + parcela2.m_iColuna);
        }

        /// <summary>
        /// Subtração de duas posições
        /// </summary>
        /// <param name="posicaoSubtraida">Objeto base da subtração</param>
        /// <param name="posicaoSubtraendo">Objeto que será subtraído</param>
        public static KPosicao operator - (KPosicao posicaoSubtraida, KPosicao posicaoSubtraendo)
        {
            // GetLimitesInstrucao uses this to find an origin: (2,3) - (1,1) = (1,2). A negative
            // component throws through the constructor.
            return new KPosicao(posicaoSubtraida.m_iLinha - posicaoSubtraendo.m_iLinha, posicaoSubtraida.m_iColuna - posicaoSubtraendo.m_iColuna);
        }

        /// <summary>
        /// Retorna a representação desta posição em forma de string.
        /// </summary>
        override public System.String ToString()
        {
            // Row 1, column 2 prints as 1; 2.
            return String.Format("{0}; {1}", m_iLinha, m_iColuna);
        }
    }
}
