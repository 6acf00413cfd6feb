/*
 * Models the CHF instruction, a call to a function module identified by a short name and a number.
 * The name and number form a key such as F-NAME.007, which procurarSkin uses to fetch a device
 * skin. That skin's input and output screens describe each parameter row inside the parameter
 * blocks' configuration bytes. When a skin is found, cross-reference, operand substitution and
 * verification read those bytes row by row through the screens. Without a skin, cross-reference
 * and substitution fall back to the raw parameter lists, and verification reports nothing. Operand
 * slot 3 holds the module number; slots 1, 2, 4 and 5 mirror the input and output parameter
 * counts.
 */
using System;
using Drabevex;
using Skin;
using Skin.Formas;
using PelvaBex.Projeto_Kernel;
using PelvaBex.Verificador;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Compilador_Ladder
{
	[Serializable]
	public class KInstrucaoCHF : KInstrucao
    {
        /// <summary>
        /// These are the limits enforced by SetCHF and setQtdParamIn/Out: name length, highest
        /// module number, and parameters per direction.
        /// </summary>
        public static readonly byte QTD_MAX_CARACTERES_NOME = 6;
        public static readonly  int  NUM_MAX_MODULO_F = 255;
        public static readonly  byte QTD_MAX_PARAMETRO  = 10;


        /// <summary>
        /// Screen indexes within the skin: screen 0 describes the input parameters and screen 1 the
        /// output parameters.
        /// </summary>
        private static readonly byte TELA_PARAM_ENTRADA = 0;
        private static readonly byte TELA_PARAM_SAIDA = 1;

        /// <summary>
        /// Holds the skin found for the current name and number, or null when none matches; every
        /// procurarSkin call replaces it.
        /// </summary>
        private CSkinDispositivo      m_skinModF                    = null;
		private KRungDatastring	m_RungDatastringNome		= new KRungDatastring();
		private KRungDataParamChf	m_RungDataParamChfIn      = new KRungDataParamChf();
		private KRungDataParamChf	m_RungDataParamChfOut      = new KRungDataParamChf();



        public KInstrucaoCHF():base( KInstrucao.IdInstrucao.CHF )
        {
            m_skinModF = null;
        }

        public override void XRefFull(ReferenciaCruzada.KXRefLista kXRefLista)
        {
            // The lookup passes isConsulta as true, so the parameter counts are not resized during
            // cross-reference.
            procurarSkin(true);
            if (m_skinModF == null)
            {
                referenciaCruzadaParametros(kXRefLista);
                return;
            }
            referenciaCruzadaUsandoSkin(kXRefLista);
        }
        private void referenciaCruzadaUsandoSkin(ReferenciaCruzada.KXRefLista kXRefLista)
        {
            if (m_skinModF == null)
            {
                return;
            }
            referenciaCruzadaTelaSkin(kXRefLista, TELA_PARAM_ENTRADA);
            // The output screen is visited only when the skin has more than one screen.
            if (m_skinModF.GetQtdTelas() <= 1)
            {
                return;
            }
            referenciaCruzadaTelaSkin(kXRefLista, TELA_PARAM_SAIDA);
        }

        private void referenciaCruzadaTelaSkin(ReferenciaCruzada.KXRefLista kXRefLista, byte byTela)
        {
            CSkinTela skinTela = m_skinModF.GetTela(byTela);
            if (skinTela == null)
            {
                return;
            }
            KXrefUnitLadder unitXRef = new KXrefUnitLadder();
            // Logic -1 and the instruction id are common to every entry produced from this screen.
            unitXRef.SetLogica(-1);
            unitXRef.SetInstrucao(GetIdInst());

            byte[] aByteConfig = null;
            if (byTela == TELA_PARAM_ENTRADA)
            {
                // Input rows are recorded as reads against the input block's bytes; output rows
                // are recorded as writes against the output block's bytes.
                unitXRef.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
                aByteConfig = m_RungDataParamChfIn.GetData();
            }
            else
            {
                unitXRef.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                aByteConfig = m_RungDataParamChfOut.GetData();
            }
            // The screen must be loaded with the block's bytes before its rows are queried.
            skinTela.SetBytesConfiguracao(aByteConfig);
            CSkinDrabevex skinOper = null;
            string strValor = null;
            for (int iCont = 0; iCont < skinTela.GetQtdLinhas(); iCont++)
            {
                // Only rows whose shape is an operand are listed, and only when
                // GetStringValorConfigurado finds a configured value for them. The row caption
                // becomes the entry's detail text.
                skinOper = skinTela.GetLinha(iCont).GetForma() as CSkinDrabevex;
                if (skinOper != null)
                {
                    unitXRef.SetObsDetalhe(skinTela.GetLinha(iCont).GetCaption());
                    if (skinTela.GetLinha(iCont).GetStringValorConfigurado(aByteConfig, out strValor))
                    {
                        unitXRef.SetFaixaDrabevex(skinOper.GetFaixaDrabevex());
                        kXRefLista.Add(unitXRef);
                    }
                }
            }
        }

        /// <summary>
        /// Without a skin, every non-constant parameter becomes an entry. Inputs are reads labelled
        /// "Parâmetro Entrada n" and outputs are writes labelled "Parâmetro Saída n", where n is
        /// the zero-based index.
        /// </summary>
        private void referenciaCruzadaParametros(ReferenciaCruzada.KXRefLista kXRefLista)
        {
            KXrefUnitLadder unitXRef = new KXrefUnitLadder();
            unitXRef.SetLogica(-1);
            unitXRef.SetInstrucao(GetIdInst());
            unitXRef.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
            string strObs;
            for (int iCont = 0; iCont < m_RungDataParamChfIn.GetQtdParam(); iCont++)
			{
				if (!m_RungDataParamChfIn.GetParam(iCont).IsConstante())
                {
                    strObs = string.Format("Parâmetro Entrada {0}", iCont);
                    unitXRef.SetObsDetalhe(strObs);
                    unitXRef.SetFaixaDrabevex( m_RungDataParamChfIn.GetParam(iCont) );
                    kXRefLista.Add( unitXRef );
                }
			}
            unitXRef.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
            for (int iCont = 0; iCont < m_RungDataParamChfOut.GetQtdParam(); iCont++)
			{
                if (!m_RungDataParamChfOut.GetParam(iCont).IsConstante())
                {
                    strObs = string.Format("Parâmetro Saída {0}", iCont);
                    unitXRef.SetObsDetalhe(strObs);
                    unitXRef.SetFaixaDrabevex(m_RungDataParamChfOut.GetParam(iCont));
                    kXRefLista.Add(unitXRef);
                }
			}
        }

        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            // Without a skin, the non-constant parameters are substituted in place; with a skin,
            // the configured operand rows of each screen are substituted instead.
            procurarSkin(true);
            if (m_skinModF == null)
            {
                substituirOperParametros(opcoes);
                return;
            }
            substituirOperUsandoSkin(opcoes);
        }
        private void substituirOperParametros(KOpcoesSubstituicao opcoes)
        {
            for (int iCont = 0; iCont < m_RungDataParamChfIn.GetQtdParam(); iCont++)
            {
                if (!m_RungDataParamChfIn.GetParam(iCont).IsConstante())
                {
                    m_RungDataParamChfIn.GetParam(iCont).Substituir(opcoes);
                }
            }
            for (int iCont = 0; iCont < m_RungDataParamChfOut.GetQtdParam(); iCont++)
            {
                if (!m_RungDataParamChfOut.GetParam(iCont).IsConstante())
                {
                    m_RungDataParamChfOut.GetParam(iCont).Substituir(opcoes);
                }
            }
        }
        private void substituirOperUsandoSkin(KOpcoesSubstituicao opcoes)
        {
            if (m_skinModF == null)
            {
                return;
            }
            substituirOperTelaSkin(opcoes, TELA_PARAM_ENTRADA);
            if (m_skinModF.GetQtdTelas() <= 1)
            {
                return;
            }
            substituirOperTelaSkin(opcoes, TELA_PARAM_SAIDA);
        }
        private void substituirOperTelaSkin(KOpcoesSubstituicao opcoes, byte byTela)
        {
            CSkinTela skinTela = m_skinModF.GetTela(byTela);
            if (skinTela == null)
            {
                return;
            }
            byte[] aByteConfig = null;
            if (byTela == TELA_PARAM_ENTRADA)
            {
                aByteConfig = m_RungDataParamChfIn.GetData();
            }
            else
            {
                aByteConfig = m_RungDataParamChfOut.GetData();
            }
            CSkinDrabevex skinOper = null;
            KFaixaDrabevex faixa = null;
            skinTela.SetBytesConfiguracao(aByteConfig); 
            string strValor = null;
            for (int iCont = 0; iCont < skinTela.GetQtdLinhas(); iCont++)
            {
                skinOper = skinTela.GetLinha(iCont).GetForma() as CSkinDrabevex;
                if (skinOper != null)
                {
                    // Fixed-order rows start as KFaixaDrabevexPorByte and mixed-order rows as
                    // KFaixaDrabevex. Rows with any other orientation are skipped, because
                    // continue inside the switch applies to the for loop.
                    switch (skinOper.GetOrientacao())
                    {
                        case CSkinDrabevex.Orientacao.orByte:
                            faixa = new KFaixaDrabevexPorByte();
                            break;
                        case CSkinDrabevex.Orientacao.orOper:
                            faixa = new KFaixaDrabevex();
                            break;
                        default:
                            continue;
                    }
                    if (skinTela.GetLinha(iCont).GetStringValorConfigurado(aByteConfig, out strValor))
                    {
                        // The row's range comes from the skin. Only when Substituir returns true
                        // is the new initial operand written back into the row's configuration
                        // bytes.
                        faixa = skinOper.GetFaixaDrabevex();
                        if (faixa.Substituir(opcoes))
                        {
                            byte[] data = new byte[8];
                            ulong ulValor = 0;
                            // Monta8b packs the initial operand into 8 bytes, which are combined
                            // big-endian with data[0] as the top byte. For example,
                            // {0,0,0,0,0,0,1,2} gives 0x0102, which is 258.
                            faixa.GetDrabevexInicial().Monta8b(ref data, 0);
                            ulValor = (ulong)data[0] << (7 * 8);
                            ulValor += (ulong)data[1] << (6 * 8);
                            ulValor += (ulong)data[2] << (5 * 8);
                            ulValor += (ulong)data[3] << (4 * 8);
                            ulValor += (ulong)data[4] << (3 * 8);
                            ulValor += (ulong)data[5] << (2 * 8);
                            ulValor += (ulong)data[6] << (1 * 8);
                            ulValor += (ulong)data[7];
                            skinTela.GetLinha(iCont).SetValorConfigurado(aByteConfig, ulValor);
                        }
                    }
                }
            }
            // The edited bytes are stored back into the parameter block belonging to the screen
            // just processed.
            if (byTela == TELA_PARAM_ENTRADA)
            {
                m_RungDataParamChfIn.SetData(aByteConfig);
            }
            else
            {
                m_RungDataParamChfOut.SetData(aByteConfig);
            }
        }

        public override void Verificar(KListaDeOcorrVerificacao ocorrLista)
        {
            // Verification needs a skin; without one, nothing is added to the list.
            procurarSkin(true);
            if (m_skinModF == null)
            {
                return;
            }
            verificarEntradacomSaida(ocorrLista);
            verificarParametro(ocorrLista, TELA_PARAM_ENTRADA);
            verificarParametro(ocorrLista, TELA_PARAM_SAIDA);
        }

        public void verificarEntradacomSaida(KListaDeOcorrVerificacao ocorrLista)
        {
            // Both screens are required: the method returns when the skin has only one screen or
            // when either screen is null.
            if (m_skinModF.GetQtdTelas() <= 1)
            {
                return;
            }
            CSkinTela skinTelaIn = m_skinModF.GetTela(TELA_PARAM_ENTRADA);
            CSkinTela skinTelaOut = m_skinModF.GetTela(TELA_PARAM_SAIDA);
            if (skinTelaIn == null)
            {
                return;
            }
            if (skinTelaOut == null)
            {
                return;
            }
            KOcorrVerificUnitLadder ocorrUnit = new KOcorrVerificUnitLadder();
            ocorrUnit.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            // Both screens are loaded with their blocks' bytes before any row is compared.
            skinTelaIn.SetBytesConfiguracao(m_RungDataParamChfIn.GetData());
            skinTelaOut.SetBytesConfiguracao(m_RungDataParamChfOut.GetData());
            string strValor = null;
            CSkinDrabevex skinOperIn = null;
            CSkinDrabevex skinOperOut = null;
            // Every configured operand row on the input screen is compared with every configured
            // operand row on the output screen. Each overlapping pair adds an error that names
            // both captions.
            for (int iIdxLinhaIn = 0; iIdxLinhaIn < skinTelaIn.GetQtdLinhas(); iIdxLinhaIn++)
            {
                skinOperIn = skinTelaIn.GetLinha(iIdxLinhaIn).GetForma() as CSkinDrabevex;
                if (skinOperIn != null)
                {
                    for (int iIdxLinhaOut = 0; iIdxLinhaOut < skinTelaOut.GetQtdLinhas(); iIdxLinhaOut++)
                    {
                        skinOperOut = skinTelaOut.GetLinha(iIdxLinhaOut).GetForma() as CSkinDrabevex;
                        if (skinOperOut != null)
                        {
                            if ( skinTelaIn.GetLinha(iIdxLinhaIn).GetStringValorConfigurado(m_RungDataParamChfIn.GetData(), out strValor ) &&
                                 skinTelaOut.GetLinha(iIdxLinhaOut).GetStringValorConfigurado(m_RungDataParamChfOut.GetData(), out strValor ) && 
                                 skinOperIn.GetFaixaDrabevex().IsFaixaSobrePoe(skinOperOut.GetFaixaDrabevex()))
                            {
                                string strOcorr = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXAS_DRABEVEXS_CHF_ENTRADA_X_SAIDA");
                                string strDescricao = string.Format (  strOcorr, skinTelaIn.GetLinha(iIdxLinhaIn).GetCaption(), skinTelaOut.GetLinha(iIdxLinhaOut).GetCaption() );
                                ocorrUnit.SetDescricao(strDescricao);
                                ocorrLista.Add(ocorrUnit);
                            }
                        }
                    }
                }
            }

        }
        public void verificarParametro(KListaDeOcorrVerificacao ocorrLista, byte byTela)
        {
            // A missing screen is skipped, so calling this for the output screen of a
            // single-screen skin reports nothing.
            CSkinTela skinTela = m_skinModF.GetTela(byTela);
            if (skinTela == null)
            {
                return;
            }
            byte[] aByteConfig = null;
            string strTela;
            if (byTela == TELA_PARAM_ENTRADA)
            {
                strTela = KStringTable.GetInstance().GetString("IDS_ENTRADA");
                aByteConfig = m_RungDataParamChfIn.GetData();
            }
            else
            {
                strTela = KStringTable.GetInstance().GetString("IDS_SAIDA");
                aByteConfig = m_RungDataParamChfOut.GetData();
            }
            skinTela.SetBytesConfiguracao(aByteConfig);
            KOcorrVerificUnitLadder ocorrUnit = new KOcorrVerificUnitLadder();
            ocorrUnit.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            string strDescricao = null, strCaption;
            string strOcorr;
            CSkinDrabevex skinOper = null;
            string strValor = null;
            for (int iIdxLinha = 0; iIdxLinha < skinTela.GetQtdLinhas(); iIdxLinha++)
            {
                // Every row, whether an operand or not, must have a configured value. A row
                // without one adds an error naming the screen and the caption, and it is not
                // compared any further.
                if (!skinTela.GetLinha(iIdxLinha).GetStringValorConfigurado(aByteConfig, out strDescricao))
                {
                    strOcorr = KStringTable.GetInstance().GetString("IDS_ERRO_PARAMETRO_CHF");
                    strDescricao = string.Format( strOcorr, strTela, skinTela.GetLinha(iIdxLinha).GetCaption() );
                    ocorrUnit.SetDescricao(strDescricao);
                    ocorrLista.Add(ocorrUnit);
                    continue;
                }
                skinOper = skinTela.GetLinha(iIdxLinha).GetForma() as CSkinDrabevex;
                if (skinOper != null)
                {
                    skinTela.GetLinha(iIdxLinha).GetStringValorConfigurado(aByteConfig, out strValor);
                    strCaption = skinTela.GetLinha(iIdxLinha).GetCaption();
                    // The inner loop starts at the current row and skips it, so each operand row
                    // is compared only with later rows and each pair is checked once. Overlapping
                    // configured ranges add an error naming the screen and both captions.
                    for (int iIdxLinhaComp = iIdxLinha; iIdxLinhaComp < skinTela.GetQtdLinhas(); iIdxLinhaComp++)
                    {
                        if (iIdxLinhaComp != iIdxLinha)
                        {
                            CSkinDrabevex skinOperComp = skinTela.GetLinha(iIdxLinhaComp).GetForma() as CSkinDrabevex;
                            if (skinOperComp != null)
                            {
                                skinTela.GetLinha(iIdxLinhaComp).GetCaption();
                                if ( skinTela.GetLinha(iIdxLinhaComp).GetStringValorConfigurado(aByteConfig, out strValor) &&
                                    skinOper.GetFaixaDrabevex().IsFaixaSobrePoe(skinOperComp.GetFaixaDrabevex()))
                                {
                                    strOcorr = KStringTable.GetInstance().GetString("IDS_ERRO_PARAMETRO_CHF_FAIXA_OPER");
                                    strDescricao = string.Format ( strOcorr, strTela, strCaption, skinTela.GetLinha(iIdxLinhaComp).GetCaption());
                                    ocorrUnit.SetDescricao(strDescricao);
                                    ocorrLista.Add(ocorrUnit);
                                }
                            }
                        }
                    }
                }
            }
        }

        public override string ToASCII()
        {
            string strASCII = "";
            return strASCII;
        }
        public KRungDatastring GetRungDatastringNome()
		{
			return m_RungDatastringNome;
		}

		public KRungDataParamChf GetRungDataParamChfIn()
		{
            return m_RungDataParamChfIn;
		}

        public KRungDataParamChf GetRungDataParamChfOut()
		{
            return m_RungDataParamChfOut;
		}	

		public void SetRungDatastringNome( KRungDatastring rungData )
		{
			m_RungDatastringNome = rungData;
		}

        public void SetRungDataParamChfIn(KRungDataParamChf rungData)
		{
            m_RungDataParamChfIn = rungData;
		}
        public void SetRungDataParamChfOut(KRungDataParamChf rungData)
        {
            m_RungDataParamChfOut = rungData;
        }
        public string GetNomeCHFCompleto()
		{
            // For name "ABC" and number 7 this gives "F-ABC.007"; procurarSkin uses the upper-case
            // form as the skin key.
            string strNome = String.Format("F-{0}.{1:000}", GetChfName(), GetChfNumero());
            return strNome;		 
		}
		
		public string GetChfName()
		{
            return m_RungDatastringNome.GetSting();
		}
        public int GetChfNumero()
        {
            // The module number is kept as the address of operand slot 3.
            return (int)m_opAParam[3].GetEndereco();
        }
        public bool SetCHF(string strNome, int iNumero)
		{
            // A name over 6 characters or a number over 255 returns false and changes nothing. On
            // success, the skin is looked up again with resizing, so the parameter counts follow
            // the new module's skin.
            if (strNome.Length > QTD_MAX_CARACTERES_NOME)
            {
                return false;
            }
            if (iNumero > NUM_MAX_MODULO_F)
            {
                return false;
            }
            m_RungDatastringNome.SetSting(strNome);
            m_opAParam[3].SetEndereco(iNumero);
            procurarSkin(false);
            return true;
		}

        /// <summary>
        /// Looks up the skin by the upper-case full name and returns whether one was found. When
        /// isConsulta is false, it also sets each parameter count from its screen's configuration
        /// size at 8 bytes per parameter; for example, 24 bytes gives 3. A missing screen gives a
        /// count of 0.
        /// </summary>
        private bool procurarSkin(bool isConsulta)
        {
            m_skinModF = KArquivosSkin.GetInstance().GetDispositivo(KArquivosSkin.TipoArq.ModuloF, GetNomeCHFCompleto().ToUpper());
            if (m_skinModF == null)
            {
                return false;
            }
            if (!isConsulta)
            {
                CSkinTela skinTela = m_skinModF.GetTela(TELA_PARAM_ENTRADA);
                if (skinTela != null)
                {
                    setQtdParamIn(skinTela.GetQtdBytesConfiguracao() / 8);
                }
                else
                {
                    setQtdParamIn(0);
                }
                skinTela = m_skinModF.GetTela(TELA_PARAM_SAIDA);
                if (skinTela != null)
                {
                    setQtdParamOut(skinTela.GetQtdBytesConfiguracao() / 8);
                }
                else
                {
                    setQtdParamOut(0);
                }
            }
            return true;
        }
     
        public bool IsPossuiSkin()
        {
            // Besides answering the question, this refreshes m_skinModF.
            return procurarSkin(true);
        }
        public bool GetTelaSkinEntrada(out CSkinTela tela)
        {
            tela = null;
            // The skin is looked up with resizing first, so the input block matches the skin
            // before its bytes are loaded into the screen. A missing screen, or one with no rows,
            // gives false and a null screen; otherwise the result is whatever SetBytesConfiguracao
            // returns.
            procurarSkin(false);
            if (m_skinModF == null)
            {
                return false;
            }
            tela = m_skinModF.GetTela(TELA_PARAM_ENTRADA);
            if (tela == null || tela.GetQtdLinhas() == 0)
            {
                tela = null;
                return false;
            }
            return tela.SetBytesConfiguracao(m_RungDataParamChfIn.GetData());
        }
        public bool GetTelaSkinSaida(out CSkinTela tela)
        {
            tela = null;
            // Works like GetTelaSkinEntrada, but for the output screen and the output block.
            procurarSkin(false);
            if (m_skinModF == null)
            {
                return false;
            }
            tela = m_skinModF.GetTela(TELA_PARAM_SAIDA);
            if (tela == null || tela.GetQtdLinhas() == 0)
            {
                tela = null;
                return false;
            }
            return tela.SetBytesConfiguracao(m_RungDataParamChfOut.GetData());
        }

        public int GetQtdParamIn()
        {
            // The input parameter count is read from the address of operand slot 1.
            return (int)m_opAParam[1].GetEndereco();
        }

        public bool SetQtdParamIn(int iQtdParam)
        {
            // Refused while a skin is loaded, because procurarSkin sets the count from the skin's
            // screen size.
            if (m_skinModF != null)
            {
                return false;
            }
            return setQtdParamIn(iQtdParam);
        }
        private bool setQtdParamIn(int iQtdParam)
        {
            // Counts above 10 are rejected. Otherwise the input block is resized, slot 1 becomes
            // "%KM{n}", and slot 4 gets a new operand with address n; for example, 3 gives "%KM3"
            // and address 3.
            if (iQtdParam > QTD_MAX_PARAMETRO)
            {
                return false;
            }
            KRungDataParamChf rungData = GetRungDataParamChfIn();
            rungData.SetQtdParam(iQtdParam);
            SetRungDataParamChfIn(rungData);
            string strOperQtdeParam = string.Format("%KM{0}", iQtdParam);
            m_opAParam[1].SetDrabevex(strOperQtdeParam);
            KDrabevex operQtdeBytes = new KDrabevex();
            operQtdeBytes.SetEndereco(iQtdParam);
            m_opAParam[4] = operQtdeBytes.Clone();

            return true;
        }

        public int GetQtdParamOut()
        {
            // The output parameter count is read from the address of operand slot 2.
            return (int)m_opAParam[2].GetEndereco();
        }

        public bool SetQtdParamOut(int iQtdParam)
        {
            if (m_skinModF != null)
            {
                return false;
            }
            return setQtdParamOut(iQtdParam);
        }
        private bool setQtdParamOut(int iQtdParam)
        {
            // Works like setQtdParamIn, but for the output block, using slots 2 and 5.
            if (iQtdParam > QTD_MAX_PARAMETRO)
            {
                return false;
            }
            KRungDataParamChf rungData = GetRungDataParamChfOut();
            rungData.SetQtdParam(iQtdParam);
            SetRungDataParamChfOut(rungData);
            string strOperQtdeParam = string.Format("%KM{0}", iQtdParam);
            m_opAParam[2].SetDrabevex(strOperQtdeParam);
            KDrabevex operQtdeBytes = new KDrabevex();
            operQtdeBytes.SetEndereco(iQtdParam);
            m_opAParam[5] = operQtdeBytes.Clone();

            return true;
        }
        public KDrabevex GetParamIn( int iNumParam)
		{
            return m_RungDataParamChfIn.GetParam(iNumParam);
		}
        public void SetParamIn( int iQtdParam, KDrabevex drabevex )
		{
            m_RungDataParamChfIn.SetParam(drabevex, iQtdParam);
		}

        public KDrabevex GetParamOut(int iNumParam)
        {
            return m_RungDataParamChfOut.GetParam(iNumParam);
        }
        public void SetParamOut(int iNumParam, KDrabevex drabevex)
        {
            m_RungDataParamChfOut.SetParam(drabevex, iNumParam);
        }

        public override KInstrucao Clone()
        {
            // MemberwiseClone copies only references, so the two arrays and the three rung data
            // objects are cloned explicitly. The skin reference stays shared, and the next
            // procurarSkin call replaces it.
            KInstrucaoCHF instrClone = (KInstrucaoCHF)this.MemberwiseClone();
            instrClone.m_opAParam = (KDrabevex[])m_opAParam.Clone();
            for (int iIdx = 0; iIdx < m_opAParam.Length; iIdx++)
                if (m_opAParam[iIdx] != null) instrClone.m_opAParam[iIdx] = m_opAParam[iIdx].Clone();
            instrClone.m_ALigVertical = (bool[])m_ALigVertical.Clone();
            instrClone.m_RungDataParamChfIn = (KRungDataParamChf)m_RungDataParamChfIn.Clone();
            instrClone.m_RungDataParamChfOut = (KRungDataParamChf)m_RungDataParamChfOut.Clone();
            instrClone.m_RungDatastringNome = (KRungDatastring)m_RungDatastringNome.Clone();
            return instrClone;
        }
	}
}
