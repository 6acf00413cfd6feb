/*
 * Holds a ladder program module as an ordered list of logic networks and moves it between that
 * list and the native ladder compiler. Assembling copies every logic into a native wrapper, has it
 * write a temporary file, and keeps only the bytes after the header and parameter block.
 * Disassembling reads the module file through the same wrapper and rebuilds the list.
 * Verification, cross-reference and instruction search run logic by logic and tag each result with
 * its logic index. XML documentation pairs one Desc_Log element with each logic by position, and
 * the nested parameter class encodes the function operands kept in the header.
 */
using Compilador_Ladder;
using PelvaBex.Compilador_Ladder;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;
using Drabevex;
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
namespace PelvaBex.ModuloSW
{
    public class KModuloLadder : KModulo
    {
        private static readonly string ELEMENTO_DESCRICOES_LOGICAS = "Descricoes_Logicas";
        private static readonly string ELEMENTO_DESC_LOG = "Desc_Log";
        private static readonly string ATRIB_DESCRICAO = "Descricao";
        private static readonly string ATRIB_OBSERVACAO = "Observacao";
        private static readonly string ATRIB_TAG = "Tag";

        /// <summary>
        /// Ordered KLogica entries. The index is the logic number used by verification,
        /// cross-reference and documentation, so inserting or removing an entry shifts every later
        /// number.
        /// </summary>
        private ArrayList m_aLogica;

        public KModuloLadder()
        {
            m_aLogica = new ArrayList();
        }

        public int GetQtdLogicas()
        {
            return m_aLogica.Count;
        }

        public KLogica GetLogica(int n)
        {
            return (KLogica)m_aLogica[n];
        }

        /// <summary>
        /// Unlike InsereLogica, this does not mark the module modified, so filling the list while
        /// disassembling leaves the flag as it was. It always returns true.
        /// </summary>
        public bool AddLogica(KLogica logicIn)
        {
            m_aLogica.Add(logicIn);
            return true;
        }

        /// <summary>
        /// Valid positions run from 0 to the current count. Outside that range the ArrayList
        /// exception becomes a string-table message showing the current count; for example,
        /// inserting at 7 with 5 logics reports 5.
        /// </summary>
        public void InsereLogica(int iPosicao, KLogica logicaNova)
        {
            try
            {
                m_aLogica.Insert(iPosicao, logicaNova);
                SetModificado(true);
            }
            catch (ArgumentOutOfRangeException)
            {
                string pstrStrTableId = "IDS_ERRO_NAO_PODE_INSERIR_LOGICA";
                object[] pobjStrParam = new object[1]
                    { m_aLogica.Count.ToString()};
                throw MToolException.CriarStringTableMessageFormatada(
                                      pstrStrTableId, pobjStrParam);
            }
        }

        /// <summary>
        /// Returns false and leaves the list unchanged when the slot holds null. An index outside
        /// the list throws from the ArrayList.
        /// </summary>
        public bool SetLogica(int n, KLogica logicIn)
        {
            if (m_aLogica[n] != null)
            {
                m_aLogica[n] = logicIn;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ladder modules need no CPU-specific step here, so the call is always accepted.
        /// </summary>
        protected override bool SetTipoCpuEspecializado(KTipoCpu.CpuId IdCpu)
        {
            return true;
        }

        /// <summary>
        /// Only the header's CPU type changes; the logics are kept as they are. The module is
        /// flagged modified only when the CPU really differs, and the result is always true.
        /// </summary>
        public override bool ConverteTipoCpu(KTipoCpu.CpuId IdCpu)
        {
            if (GetTipoCpu() == IdCpu)
            {
                return true;
            }
            else
            {
                m_cabecalho.SetTipoCpu(IdCpu);
                SetModificado(true);

                return true;
            }


        }

 
        /// <summary>
        /// Returns the new write position in pby. It returns 0 when the native assembly fails or
        /// the temporary file cannot be fully read, so callers must treat 0 as failure.
        /// </summary>
        protected override int MontarEspecializado(ref byte[] pby, int iPos)
        {
            // The temporary file goes in the directory of the running assembly, so that directory
            // must be writable.
            Module executingModule =
                  Assembly.GetExecutingAssembly().GetModules()[0]; 
            string strCaminhoChamador = executingModule.FullyQualifiedName;
		    strCaminhoChamador = Path.GetDirectoryName(strCaminhoChamador);
            string sDiretorioTemporario = strCaminhoChamador + "\\";

            string strPathTemporario = sDiretorioTemporario + "\\" + "P-TEMP.000";

            CWrapperModuloLadder wrapperModuloLadderOut = new CWrapperModuloLadder();

            wrapperModuloLadderOut.SetTipoCpu((byte) GetTipoCpu());

            int iQtdLogicas = GetQtdLogicas();
            // Logics are handed to the wrapper in list order, which keeps their numbering in the
            // assembled module.
            for (int i = 0; i < iQtdLogicas; i++)
            {
                KLogica klogicaNova = GetLogica(i);

                CWrapperLogica wrapperLogicaNova = new CWrapperLogica();
                wrapperLogicaNova = klogicaNova.WrapperGetLogica();

                wrapperModuloLadderOut.AddLogica(wrapperLogicaNova);

            }

            string strErro = "";
            // The native compiler writes a whole module to the temporary file, with the header and
            // parameter block included.
            bool bStatus = wrapperModuloLadderOut.MontarModulo(strPathTemporario, strErro);

            if (!bStatus)
            {
                return Convert.ToInt32(bStatus);
            }

            FileStream fsTemporario = new FileStream(strPathTemporario, FileMode.Open, FileAccess.Read);

            if (!fsTemporario.CanRead)
            {
                fsTemporario.Close();
                return Convert.ToInt32(false);
            }

            // The whole file is read in one call. A short read counts as failure and is not
            // retried.
            int iBytesLidos = (int) fsTemporario.Length;

            byte[] pdgTemp = new byte[iBytesLidos];

            if (iBytesLidos != fsTemporario.Read(pdgTemp, 0, iBytesLidos))
            {
                fsTemporario.Close();
                return 0;
            }

            fsTemporario.Close();

            KCabecalhoModulo cabecalho = new KCabecalhoModulo();
            // The temporary file's header is parsed only to learn how many parameter bytes follow
            // it.
            cabecalho.Desmontar(ref pdgTemp, false);

            // For example, with a 12-byte parameter block the body starts at TAMANHO_CABECALHO +
            // 12. Only the bytes from there to the end of the file are copied, so the temporary
            // header and parameters never reach pby.
            int iPosInicio = KCabecalhoModulo.TAMANHO_CABECALHO + cabecalho.GetQtdBytesParametro();

            // pby must have room for the body from iPos onward, or Array.Copy throws.
            Array.Copy(pdgTemp, iPosInicio, pby, iPos, iBytesLidos - iPosInicio);
            iPos = iPos + iBytesLidos - iPosInicio;

            return iPos;
        }

        /// <summary>
        /// pby and iPos are not used. The logics are read by the native wrapper straight from the
        /// file at GetPathFull, so the module must already be on disk. Returns 1 on success and 0
        /// on failure, and the logics the wrapper reports are added in either case.
        /// </summary>
        protected override int DesmontarEspecializado(ref byte[] pby, int iPos)
        {
            // Clearing first keeps a repeated read from appending logics after the old ones.
            m_aLogica.Clear();

            CWrapperModuloLadder wrapperModuloLadder =
                                                new CWrapperModuloLadder();

            string strErro = "";
            bool bRet;

            bRet = wrapperModuloLadder.DesmontarModulo(GetPathFull(), strErro);

            int nLogicas = wrapperModuloLadder.GetQtdLogicas();

            for (int i = 0; i < nLogicas; i++)
            {
                KLogica Logica = new KLogica();

                CWrapperLogica wrapperLogica = wrapperModuloLadder.GetLogica(i);

                Logica.WrapperSetLogica(wrapperLogica);

                AddLogica(Logica);
            }

            return Convert.ToInt32(bRet);
        }

        /// <summary>
        /// Every logic gets the same options, and the module is then marked modified.
        /// </summary>
        public override void  SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            // substitui em todas as lógicas
            int n = GetQtdLogicas();
            for (int i = 0; i < n ; i++)
            {
 	             this[i].SubstituirDrabevex(opcoes);

            }
            SetModificado(true);

	        return;
        }

        /// <summary>
        /// Each logic is checked into its own list, so its occurrences can be stamped with the
        /// logic index before they are merged into the module-wide list in their original order.
        /// </summary>
        protected override void VerificarModuloEspecializado(KListaDeOcorrVerificacao ocorrLista)
        {
            KListaDeOcorrVerificacao pummLista = null;
            ArrayList pListaOcorren;

            for (int i = 0; i < m_aLogica.Count; i++)
            {
	            pummLista = new KListaDeOcorrVerificacao();
	            KLogica pLogica = m_aLogica[i] as KLogica;

	            pLogica.Verificar( pummLista );
	            pListaOcorren = pummLista.Ocorrencias;

	            // The foreach casts every reported occurrence to KOcorrVerificUnitLadder.
	            foreach (KOcorrVerificUnitLadder pOcorren in pListaOcorren)
                {
		            pOcorren.SetLogica(i);
		            ocorrLista.Add( pOcorren );
	            }
            }
        }

        /// <summary>
        /// Adds one ladder cross-reference list per logic, tagged with its index, to the caller's
        /// list. An empty module adds nothing.
        /// </summary>
        protected override void ReferenciaCruzadaEspecializada(KXRefLista xrefLista)
        {
            {
                KXRefListaLadder xrefLadder;
                for (int i = 0; i < this.GetQtdLogicas(); ++i)
                {
                    xrefLadder = new KXRefListaLadder();
                    this[i].XRefFull(xrefLadder);
                    xrefLadder.SetLogica(i);
                    xrefLista.AddLista(xrefLadder);
                }
            }
        }

        /// <summary>
        /// Searches every logic and records in xrefLista which slice of occurrences belongs to this
        /// module. For example, with 5 occurrences already present and 3 found here,
        /// SetModuloFaixaOcorrencia gets start 5, count 3 and the module name.
        /// </summary>
        public void BuscaInstrucao(KXRefLista xrefLista)
        {
            int iOcorrInicial = xrefLista.GetQtdOcorrencias();
            KXRefListaLadder xrefLadder;
            // busca em todas as lógicas
            for (int i = 0; i < this.GetQtdLogicas(); ++i)
            {
                xrefLadder = new KXRefListaLadder();
                this[i].BuscaInstrucao(xrefLadder);
                xrefLadder.SetLogica(i);
                xrefLista.AddLista(xrefLadder);
            }

            int iOcorrFinal = xrefLista.GetQtdOcorrencias();
            xrefLista.SetModuloFaixaOcorrencia( iOcorrInicial,
                                      iOcorrFinal - iOcorrInicial, GetNome());
        }



        //
        // Método utilizado internamente
        //
        private KLogica this[int iLogica]
        {
            // An index at or past the count gives null instead of an exception. A negative index
            // still throws from the ArrayList.
            get 
            {
                // retorna nulo caso não exista uma lógica no índice
                if (iLogica < m_aLogica.Count)
                    return (KLogica)(m_aLogica[iLogica]);
                else
                    return null;
            }
            // There is no bounds check, so the index must already exist in the list.
            set
            {
                m_aLogica[iLogica] = value;
            }
        }



        //
        // Método para documentação
        //

        protected override bool abrirDocumentacaoEspecializado(XmlDocument document)
        {

            // Desc_Log elements are matched to logics in document order. The list must already
            // hold at least as many logics as there are elements, and each element needs the Tag,
            // Descricao and Observacao attributes.
            XmlNodeList pStringList =
                           document.GetElementsByTagName(ELEMENTO_DESC_LOG);
            
            int iLogica = 0;
            foreach (XmlNode pNo in pStringList)
            {
                XmlNode pNoAtrib;

                pNoAtrib = pNo.Attributes[ATRIB_TAG];
                ((KLogica) m_aLogica[iLogica]).SetTag(pNoAtrib.InnerText);

                pNoAtrib = pNo.Attributes[ATRIB_DESCRICAO];
                ((KLogica)m_aLogica[iLogica]).SetDescricao(pNoAtrib.InnerText);

                pNoAtrib = pNo.Attributes[ATRIB_OBSERVACAO];
                ((KLogica)m_aLogica[iLogica]).SetObservacao(pNoAtrib.InnerText);

                iLogica++;
            }


            // The base class then reads the documentation common to all modules.
            return base.abrirDocumentacaoEspecializado(document);
        }

        /// <summary>
        /// Writes one Desc_Log per logic, in list order, inside a Descricoes_Logicas group.
        /// abrirDocumentacaoEspecializado relies on this order when reading the document back.
        /// </summary>
        protected override bool salvarDocumentacaoEspecializado(XmlTextWriter xwriter)
        {
            //
            // Escreve o elemento do grupo das descrições das lógicas
            //

            xwriter.WriteStartElement(ELEMENTO_DESCRICOES_LOGICAS, null);

            foreach (KLogica klog in m_aLogica)
            {
                //
                // Escreve o grupo individual das descrições das lógicas
                //
    
                xwriter.WriteStartElement(ELEMENTO_DESC_LOG);
                
                xwriter.WriteAttributeString(ATRIB_TAG, klog.GetTag());
                xwriter.WriteAttributeString(ATRIB_DESCRICAO, klog.GetDescricao());
                xwriter.WriteAttributeString(ATRIB_OBSERVACAO, klog.GetObservacao());
                
                xwriter.WriteEndElement();
            }
            
            //
            // Fecha o grupo
            //

            xwriter.WriteEndElement();

            // The base class then appends the documentation common to all modules.
            return base.salvarDocumentacaoEspecializado(xwriter);
        }
        /// <summary>
        /// A module always keeps at least one logic, so deleting the last one is refused with a
        /// string-table message. An out-of-range index throws from RemoveAt.
        /// </summary>
        public void ExcluirLogica(int iNumero)
        {
            // manter a logica principal
            if (m_aLogica.Count==1)
            {
                throw MToolException.CriarStringTableMessage(
                                              "IDS_NAO_EXCLUI_ULTIMA_LOGICA");
            }

            m_aLogica.RemoveAt(iNumero);
            SetModificado(true);

        }

        /// <summary>
        /// Builds a new object from the header's parameter bytes on every call. Edits to that
        /// object are kept only after it is passed to SetParametrosFuncao.
        /// </summary>
        public KParametrosLadderFuncao GetParametrosFuncao()
        {
            KParametrosLadderFuncao kParamLadder =
                                        new KParametrosLadderFuncao();
            kParamLadder.setBytesParametros(m_cabecalho.GetBytesParametros());
            
            return kParamLadder;
        }

        public void SetParametrosFuncao(KParametrosLadderFuncao parametros)
        {
            m_cabecalho.SetBytesParametros(parametros.getBytesParametros());
        }
        /// <summary>
        /// Holds a ladder function's input and output operand lists, each limited to
        /// QTD_MAX_PARAMETRO entries, with the byte layout shared by setBytesParametros and
        /// getBytesParametros.
        /// </summary>
        public class KParametrosLadderFuncao
        {
            private static readonly byte QTD_MAX_PARAMETRO = 10;
            private System.Collections.ArrayList m_lstOperEntrada =
                                    new System.Collections.ArrayList();
            private System.Collections.ArrayList m_lstOperSaida =
                                    new System.Collections.ArrayList();
            public KParametrosLadderFuncao()
            {
            }
            /// <summary>
            /// Reads this layout: byte 0 is the input section size, byte 1 the input count, then
            /// each input operand. Next comes a byte for the output section size, which is skipped,
            /// then the output count and the 3-byte outputs. An empty array means no parameters.
            /// </summary>
            internal void setBytesParametros(byte[] pby)
            {
                if (pby.Length == 0)
                {
                    this.SetQtdDrabevexsEntrada(0);
                    this.SetQtdDrabevexsSaida(0);
                    return;
                }


                int i = POSICAO_QTD_PARAMETRO_ENTRADA;
                int iQtdParamEntrada = pby[i++];
                this.SetQtdDrabevexsEntrada(iQtdParamEntrada);
                KDrabevex oper = new KDrabevex();
                for (int n = 0; n < iQtdParamEntrada; n++)
                {
                    // This first call only decodes the operand so its kind can be tested. It does
                    // not move i, so the same bytes are decoded again in the form that kind uses.
                    oper.Desmonta3b(ref pby, i);
                    // Plain operands take 3 bytes, subdivided ones take 4, and integer constants
                    // take 3.
                    if (!oper.IsSubdivisao() && !oper.IsConstante())
                    {
                        i = oper.Desmonta3b(ref pby, i);
                    }
                    if (oper.IsSubdivisao())
                    {
                        i = oper.Desmonta4b(ref pby, i);
                    }
                    if (oper.IsConstante())
                    {
                        if (oper.GetTipo() == KDrabevex.TipoDrabevex.AL_INT)
                        {
                            i = oper.Desmonta3b(ref pby, i);
                        }
                        else
                        {
                            // Non-integer constants are stored in 5 bytes: byte 0 and bytes 4 to 7
                            // of the 8-byte form. Bytes 1 to 3 are rebuilt as zero before
                            // decoding.
                            byte[] pby2 = new byte[8];

                            pby2[0] = pby[i++];
                            pby2[1] = 0x0000;
                            pby2[2] = 0x0000;
                            pby2[3] = 0x0000;
                            pby2[4] = pby[i++];
                            pby2[5] = pby[i++];
                            pby2[6] = pby[i++];
                            pby2[7] = pby[i++];

                            oper.Desmonta8b(ref pby2, 0);
                        }
                    }
                    // oper is reused on every pass, so SetDrabevexEntrada stores a clone. An
                    // operand rejected by the input syntax leaves the default %M0 in its slot.
                    this.SetDrabevexEntrada(oper,n);
                }

                // Skips the output section size byte, which getBytesParametros writes but this
                // reader does not need.
                i++;
                int iQtdParamSaida = pby[i++];
                this.SetQtdDrabevexsSaida(iQtdParamSaida);

                for (int n = 0; n < iQtdParamSaida; n++)
                {
                    // Output operands are always read in the 3-byte form.
                    i = oper.Desmonta3b(ref pby, i);
                    this.SetDrabevexSaida(oper,n);
                }
            }
            internal byte[] getBytesParametros()
            {
                // A 255-byte scratch buffer, since every size and offset in the layout is stored
                // in one byte. The result is trimmed to the length actually used.
                byte[] pby = new byte[255];

                int i = POSICAO_QTD_PARAMETRO_ENTRADA;
                pby[i++] = (byte) m_lstOperEntrada.Count;
                foreach (KDrabevex oper in m_lstOperEntrada)
                {
                    if (!oper.IsSubdivisao() && !oper.IsConstante())
                    {
                        i = oper.Monta3b(ref pby, i);
                    }
                    if (oper.IsSubdivisao())
                    {
                        i = oper.Monta4b(ref pby, i);
                    }
                    if (oper.IsConstante())
                    {
                        if (oper.GetTipo() == KDrabevex.TipoDrabevex.AL_INT)
                        {
                            i = oper.Monta3b(ref pby, i);
                        }
                        else
                        {
                            byte[] pby2 = new byte[8];
                            oper.Monta8b(ref pby2, 0);

                            pby[i++] = pby2[0];
                            pby[i++] = pby2[4];
                            pby[i++] = pby2[5];
                            pby[i++] = pby2[6];
                            pby[i++] = pby2[7];
                        }
                    }
                }

                // Byte 0 gets the input section size, counted from the start of the array. For
                // example, one plain input gives 1 + 1 + 3 = 5.
                pby[0] = (byte)i;

                // Reserves the output section size byte, which is filled in once the outputs are
                // written.
                int iReferenciaQtdBytesParametro = i++;
                pby[i++] = (byte) m_lstOperSaida.Count;
                foreach (KDrabevex oper in m_lstOperSaida)
                {
                    i = oper.Monta3b(ref pby, i);
                }

                // The size counts its own byte, the count byte and the outputs. No outputs give 2,
                // and one output gives 2 + 3 = 5.
                pby[iReferenciaQtdBytesParametro] = (byte)
                                         (i - iReferenciaQtdBytesParametro);

                byte[] pbyRetorno = new byte[i];

                for (int n = 0; n < pbyRetorno.Length; n++)
                {
                    pbyRetorno[n] = pby[n];
                }

                return pbyRetorno;
             }

            /// <summary>
            /// Returns false and changes nothing when the slot does not exist yet or the operand
            /// fails the input syntax, so SetQtdDrabevexsEntrada must be called first. Otherwise a
            /// clone is stored, so the caller's object can be reused.
            /// </summary>
            public bool SetDrabevexEntrada( KDrabevex oper
                                          , int    iNumero )
            {
                if (iNumero >= m_lstOperEntrada.Count)
                {
                    return false;
                }

                if (!GetSintaxeEntrada().ConsisteDrabevex(oper))
                {
                    return false;
                }

                m_lstOperEntrada[iNumero] = oper.Clone();
                return true;
            }

            /// <summary>
            /// Same rules as SetDrabevexEntrada, but checked against the narrower output syntax.
            /// </summary>
            public bool SetDrabevexSaida( KDrabevex oper
                                        , int    iNumero)
            {
                if (iNumero >= m_lstOperSaida.Count)
                {
                    return false;
                }

                if (!GetSintaxeSaida().ConsisteDrabevex(oper))
                {
                    return false;
                }

                m_lstOperSaida[iNumero] = oper.Clone();
                return true;
            }
                
            /// <summary>
            /// Above QTD_MAX_PARAMETRO nothing changes and false is returned. Shrinking keeps the
            /// first iQtd operands, and growing appends new %M0 operands.
            /// </summary>
            public bool SetQtdDrabevexsSaida(int iQtd)
            {
                if (iQtd > QTD_MAX_PARAMETRO)
                {
                    return false;
                }
                if (iQtd < m_lstOperSaida.Count)
                {
                    // The --i, ++i step leaves i unchanged, so index iQtd is removed again and
                    // again until the count equals iQtd. For example, 4 operands with iQtd 2
                    // removes index 2 twice.
                    for (int i = iQtd ; 
                             i < m_lstOperSaida.Count ; 
                             --i, ++i)
                    {
                        m_lstOperSaida.RemoveAt(i);
	                }
                }
                if (iQtd > m_lstOperSaida.Count)
                {
                    for (int i = m_lstOperSaida.Count; i < iQtd; ++i)
                    {
                        m_lstOperSaida.Add( new KDrabevex("%M0"));
                    }
                }

                return true;
            }
            /// <summary>
            /// Same resizing as SetQtdDrabevexsSaida, applied to the input list.
            /// </summary>
            public bool SetQtdDrabevexsEntrada(int iQtd)
            {
                if (iQtd > QTD_MAX_PARAMETRO)
                {
                    return false;
                }
                if (iQtd < m_lstOperEntrada.Count)
                {
                    for (int i = iQtd; i < m_lstOperEntrada.Count; --i, ++i)
                    {
                        m_lstOperEntrada.RemoveAt(i);
                    }
                }
                if (iQtd > m_lstOperEntrada.Count)
                {
                    for (int i = m_lstOperEntrada.Count; i < iQtd; ++i)
                    {
                        m_lstOperEntrada.Add(new KDrabevex("%M0"));
                    }
                }

                return true;
            }

            /// <summary>
            /// Inputs accept the %KM and %KD forms as well as %M, %D, %S and %A. A new checker is
            /// built on every call.
            /// </summary>
            public KConsisteDrabevex GetSintaxeEntrada()
            {
                KConsisteDrabevex consiste = new KConsisteDrabevex();
                consiste.AddstrDrabevex ("%KM0");
                consiste.AddstrDrabevex ("%KD0");
                consiste.AddstrDrabevex ("%M0");
                consiste.AddstrDrabevex ("%D0");
                consiste.AddstrDrabevex ("%S0");
                consiste.AddstrDrabevex ("%A0");

                return consiste;
            }

            /// <summary>
            /// Outputs accept only %M, %D, %S and %A, so the %K forms are refused.
            /// </summary>
            public KConsisteDrabevex GetSintaxeSaida()
            {
                KConsisteDrabevex consiste = new KConsisteDrabevex();
                consiste.AddstrDrabevex ("%M0");
                consiste.AddstrDrabevex ("%D0");
                consiste.AddstrDrabevex ("%S0");
                consiste.AddstrDrabevex ("%A0");
                return consiste;
            }

            /// <summary>
            /// Returns a shallow copy. Changing the returned list does not resize the parameters,
            /// but the KDrabevex objects inside are shared.
            /// </summary>
            public System.Collections.ArrayList GetListaDrabevexsEntrada()
            {
                return (System.Collections.ArrayList)
                                               m_lstOperEntrada.Clone();
            }


            public System.Collections.ArrayList GetListaDrabevexsSaida()
            {
                return (System.Collections.ArrayList)m_lstOperSaida.Clone();
            }

            /// <summary>
            /// The input count sits at byte 1 because byte 0 holds the input section size.
            /// </summary>
            private static readonly byte POSICAO_QTD_PARAMETRO_ENTRADA = 1;
        }
    }
}
