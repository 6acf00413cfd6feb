/*
 * Holds the settings of a serial channel that runs as bus master and checks them for conflicts,
 * builds cross-reference entries from them, swaps operands in them and serializes them. Relations
 * live in m_ALista and are copied in and out through GetRelacao, SetRelacao, InserirRelacao and
 * AdicionarRelacao, so a caller changes a relation by fetching it, changing the copy and storing
 * it back. The disable-relations range is resized whenever the relation count changes, so its size
 * always equals the number of relations. Desmontar and Montar read and write the same byte layout
 * and must be kept in step.
 */
using System;
using System.Collections;
using Drabevex;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;
using PelvaBex;

namespace PelvaBex.Registro.ModuloC
{
    /// <summary>
    /// Relations held in m_ALista are KRelacaoModBusMestre objects; the count is capped at
    /// NUM_MAX_RELACOES by InserirRelacao and AdicionarRelacao.
    /// </summary>
    public class KCanalModbusMestre : KConfigSerial
    {

        //Máximo de Relações
        private static readonly byte NUM_MAX_RELACOES = 63;
        /// <summary>
        /// SetTimeOutSlave accepts only values from NUM_MIN_TIMEOUT to NUM_MAX_TIMEOUT inclusive.
        /// </summary>
        private static readonly byte NUM_MIN_TIMEOUT = 1;
        private static readonly byte NUM_MAX_TIMEOUT = 100;
        /// <summary>
        /// SetNumeroRetentativas rejects anything above this; zero retries is allowed.
        /// </summary>
        private static readonly byte NUM_MAX_RETENTATIVAS = 20;
        /// <summary>
        /// Size given to the diagnostic status range in the constructor.
        /// </summary>
        private static readonly byte QTD_OPER_MEMEORIA_DIAGNOSTICO = 2;
        /// <summary>
        /// Number of zero bytes written after the flags byte by Montar and skipped by Desmontar.
        /// </summary>
        private static readonly byte QTD_BYTES_RESERVA = 6;

        /// <summary>
        /// Zero-based channel number; every message and cross-reference shows it plus one, so
        /// channel 0 appears as 1.
        /// </summary>
        private byte m_byCanalSerial;
        private byte m_byTimeOutSlave;
        private byte m_byNumRetentativas;
        private bool m_isRelacaoPrioritaria;
        private bool m_is2StopBits;
        /// <summary>
        /// Stored in the serialized flags byte as a three-bit field starting at bit 3.
        /// </summary>
        private KCanalModbusEscravo.Paridade m_paridade;

        public override KConfigSerial Clone()
        {
            // MemberwiseClone copies the fields, then baud rate and modem type are set again
            // through the base class setters so the copy carries the same values.
            KCanalModbusMestre pModbus = (KCanalModbusMestre)MemberwiseClone();
            pModbus.m_fopOperSatusDiag = m_fopOperSatusDiag.Clone();
            pModbus.m_fopOperDesabilitaRelacoes = m_fopOperDesabilitaRelacoes.Clone();
            pModbus.m_ALista = new ArrayList();
            foreach (KRelacaoModBusMestre rel in m_ALista) pModbus.m_ALista.Add(rel.Clone());
            pModbus.SetBaudRate(GetBaudRate());
            pModbus.SetTipoModem(GetTipoModem());
            return pModbus;
        }

        public override PelvaBex.Registro.ModuloC.KRegistroComunicacao.ProtocoloSerial GetTipoSerial()
        {
            return PelvaBex.Registro.ModuloC.KRegistroComunicacao.ProtocoloSerial.psModBusMestre;
        }

        /// <summary>
        /// Field initializers for the two operand ranges and the list run before this body, which
        /// is why they can be used here.
        /// </summary>
        public KCanalModbusMestre()
        {

            m_byCanalSerial = 0;

            m_byTimeOutSlave = 0;
            m_byNumRetentativas = 0;
            m_isRelacaoPrioritaria = false;
            m_paridade = KCanalModbusEscravo.Paridade.SemParidade;
            m_is2StopBits = false;

            //inicializa os drabevexs de status de desgn diagnóstico
            
            KDrabevex pOper = new KDrabevex();
            pOper.SetDrabevex("%M0000");
            // The diagnostic status range starts at %M0000 and spans QTD_OPER_MEMEORIA_DIAGNOSTICO
            // operands.
            m_fopOperSatusDiag.SetDrabevexInicial(pOper);
            m_fopOperSatusDiag.SetTamanho(QTD_OPER_MEMEORIA_DIAGNOSTICO);

            //inicializa valor padrão de desabilita relações
            pOper.SetDrabevex("%A0000.0");
            m_fopOperDesabilitaRelacoes.SetDrabevexInicial(pOper);

            // A new channel starts with no relations; the disable range keeps the size it already
            // had, because AdicionarRelacao is what resizes it.
            m_ALista.Clear();
        }

        //método VerificarCanal do canal mestre
        public void  VerificarCanal( KListaDeOcorrVerificacao ocorrLista)
        {
            //ocorrência
            KOcorrVerificacaoUnitModC pOcorrModBus = new KOcorrVerificacaoUnitModC();
            pOcorrModBus.SetTipo((KOcorrVerificacaoUnit.TipoOcorrVerific) KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            pOcorrModBus.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusMestre);

            KRelacaoModBusMestre pRel;
            KRelacaoModBusMestre pRelProx;

            //inicio do for de relações
            pRel = null;
            pRelProx = null;

            String strDstDesenv;
            strDstDesenv = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_DESTINO");
            
            String strStsDesenv;
            strStsDesenv  = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_ORIGEM");
            
            // Each relation is first checked against itself by verificarRelacao, then against
            // every later relation.
            for (int i=0; i<GetQtdRelacoes(); i++)
            {
                GetRelacao ((byte)i,ref pRel);

                //Verifica consistência das faixas de drabevexs de cada relação
                verificarRelacao( ocorrLista, i );

                // Starting at i and skipping r == i compares each pair only once; with three
                // relations the pairs are (0,1), (0,2) and (1,2). The message arguments are the
                // one-based channel, the index i, two range labels and the index r.
                for (int r=i; r<GetQtdRelacoes(); r++)
                {
                    if (r!=i)
                    {
                        string strMsg;
                    
                        GetRelacao((byte)r,ref pRelProx);

                        // The destination comparisons are made only when this relation's
                        // destination is valid.
                        if (pRel.IsFaixaDestinoValida())
                        {
                            if( pRelProx.IsFaixaDestinoValida() && pRel.GetFaixaDestino().IsFaixaSobrePoe( pRelProx.GetFaixaDestino()))
                            {
                                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_OUTRA_RELACAO");
                                strMsg = string.Format(strMsg, m_byCanalSerial+1, i, strDstDesenv, strDstDesenv, r);

                                pOcorrModBus.SetDescricao(strMsg);
                                ocorrLista.Add(pOcorrModBus);
                            }
                                        
                            // This test does not require a valid destination or a valid status
                            // range on the other relation, unlike the destination-to-destination
                            // test.
                            if (pRel.GetFaixaDestino().IsFaixaSobrePoe (pRelProx.GetFaixaOperStatus()))
                            {
                                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_OUTRA_RELACAO");
                                strMsg = string.Format(strMsg, m_byCanalSerial+1, i, strDstDesenv, "Status", r);
                                            
                                pOcorrModBus.SetDescricao(strMsg);
                                ocorrLista.Add(pOcorrModBus);
                            }
                        }

                        // Origins are compared only when both relations have a valid origin range.
                        if (pRel.IsFaixaOrigemValida() && pRelProx.IsFaixaOrigemValida())
                        {
                            if ( pRel.GetFaixaOrigem().IsFaixaSobrePoe(pRelProx.GetFaixaOrigem()))
                            {
                                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_OUTRA_RELACAO");
                                strMsg = String.Format(strMsg, m_byCanalSerial+1, i, strStsDesenv, strStsDesenv, r);
                                                                
                                pOcorrModBus.SetDescricao(strMsg);
                                ocorrLista.Add(pOcorrModBus);
                            }
                        }

                        // Status ranges are always compared, with no validity check, because every
                        // relation has one.
                        if(pRel.GetFaixaOperStatus().IsFaixaSobrePoe(pRelProx.GetFaixaOperStatus()))
                        {
                            strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_OUTRA_RELACAO");
                            strMsg = String.Format(strMsg, m_byCanalSerial+1, i, "Status", "Status", r);

                            pOcorrModBus.SetDescricao(strMsg);
                            ocorrLista.Add(pOcorrModBus);
                        }

                    }//fim do if

                }//fim for de relações

            }//fim do for de relações
        }

        /// <summary>
        /// Checks one relation's own ranges: destination and origin are checked only when valid,
        /// and the status range is always tested against the master diagnostic range.
        /// </summary>
        private void verificarRelacao(KListaDeOcorrVerificacao ocorrLista, int iRel )
        {
            //ocorrência
            KOcorrVerificacaoUnitModC pOcorrModBus = new KOcorrVerificacaoUnitModC();
            pOcorrModBus.SetTipo((KOcorrVerificacaoUnit.TipoOcorrVerific) KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            pOcorrModBus.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusMestre);

            KRelacaoModBusMestre pRel = null;

            GetRelacao( (byte)iRel, ref pRel );

            if (pRel.IsFaixaDestinoValida())
            {
                VerificarOperDestinoRelacao( ref ocorrLista,  iRel );
            }

            if (pRel.IsFaixaOrigemValida())
            {
                VerificarOperOrigemRelacao(ref ocorrLista, iRel);
            }

            // The status range must not overlap the channel's diagnostic status operands.
            if (pRel.GetFaixaOperStatus().IsFaixaSobrePoe(m_fopOperSatusDiag))
            {
                string strOper;
                strOper = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_STATUS_MESTRE");
                    
                String strMsg;

                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_MESMA_RELACAO");
                strMsg = string.Format(strMsg, m_byCanalSerial+1, iRel, "Status", strOper);

                pOcorrModBus.SetDescricao(strMsg);
                ocorrLista.Add(pOcorrModBus);
            }            
        }

        /// <summary>
        /// Reports each overlap of the relation's destination with its own status, its own origin,
        /// the diagnostic range or the disable-relations range; each overlap adds one error.
        /// </summary>
        private void VerificarOperDestinoRelacao( ref KListaDeOcorrVerificacao ocorrLista, int iRelacao )
        {
            //ocorrência
            KOcorrVerificacaoUnitModC pOcorrModBus = new KOcorrVerificacaoUnitModC();
            pOcorrModBus.SetTipo((KOcorrVerificacaoUnit.TipoOcorrVerific) KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            pOcorrModBus.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusMestre);

            KRelacaoModBusMestre pRel = null;

            GetRelacao( (byte)iRelacao, ref pRel );
            
            string strDst;
            strDst = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_DESTINO");

            String strMsg;

            if (pRel.GetFaixaDestino().IsFaixaSobrePoe(pRel.GetFaixaOperStatus()))
            {
                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_MESMA_RELACAO");
                strMsg = string.Format(strMsg, m_byCanalSerial+1, iRelacao, strDst, "status");

                pOcorrModBus.SetDescricao(strMsg);
                ocorrLista.Add(pOcorrModBus);
            }

            // The origin is not checked for validity here, although the caller checked the
            // destination's.
            if (pRel.GetFaixaDestino().IsFaixaSobrePoe(pRel.GetFaixaOrigem()))
            {
                string strOrigem;
                strOrigem = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_ORIGEM");

                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_MESMA_RELACAO");
                strMsg = string.Format(strMsg, m_byCanalSerial+1, iRelacao, strDst, strOrigem);

                pOcorrModBus.SetDescricao(strMsg);
                ocorrLista.Add(pOcorrModBus);
            }

            // These last two tests compare against ranges owned by the channel, not by the
            // relation.
            if (pRel.GetFaixaDestino().IsFaixaSobrePoe(m_fopOperSatusDiag))
            {
                string strSts;
                strSts = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_STATUS_MESTRE");

                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_MESMA_RELACAO");
                strMsg = string.Format(strMsg, m_byCanalSerial+1, iRelacao, strDst, strSts);
                
                pOcorrModBus.SetDescricao(strMsg);
                ocorrLista.Add(pOcorrModBus);
            }

            if (pRel.GetFaixaDestino().IsFaixaSobrePoe(m_fopOperDesabilitaRelacoes))
            {
                string strDesabRel;
                strDesabRel = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_HABILITA_RELACOES");

                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_MESMA_RELACAO");
                strMsg = string.Format(strMsg, m_byCanalSerial+1, iRelacao, strDst, strDesabRel);
                
                pOcorrModBus.SetDescricao(strMsg);
                ocorrLista.Add(pOcorrModBus);
            }
        }

        /// <summary>
        /// Same as VerificarOperDestinoRelacao but for the origin range; origin against destination
        /// is not tested here because the destination method already covers that pair.
        /// </summary>
        private void VerificarOperOrigemRelacao( ref KListaDeOcorrVerificacao ocorrLista, int iRelacao )
        {
            //ocorrência
            KOcorrVerificacaoUnitModC pOcorrModBus = new KOcorrVerificacaoUnitModC();
            pOcorrModBus.SetTipo((KOcorrVerificacaoUnit.TipoOcorrVerific) KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            pOcorrModBus.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusMestre);

            KRelacaoModBusMestre pRel = null;

            GetRelacao( (byte)iRelacao, ref pRel );
            
            string strOrigem;
            strOrigem = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_ORIGEM");

            String strMsg;

            if (pRel.GetFaixaOrigem().IsFaixaSobrePoe(pRel.GetFaixaOperStatus()))
            {
                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_MESMA_RELACAO");
                strMsg = string.Format(strMsg, m_byCanalSerial+1, iRelacao, strOrigem, "status");

                pOcorrModBus.SetDescricao(strMsg);
                ocorrLista.Add(pOcorrModBus);
            }

            if (pRel.GetFaixaOrigem().IsFaixaSobrePoe(m_fopOperSatusDiag))
            {
                string strSts;
                strSts = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_STATUS_MESTRE");

                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_MESMA_RELACAO");
                strMsg = string.Format(strMsg, m_byCanalSerial+1, iRelacao, strOrigem, strSts);

                pOcorrModBus.SetDescricao(strMsg);
                ocorrLista.Add(pOcorrModBus);
            }
            
            if (pRel.GetFaixaOrigem().IsFaixaSobrePoe(m_fopOperDesabilitaRelacoes))
            {
                string strDesabRel;
                strDesabRel = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_HABILITA_RELACOES");

                strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_MODBUS_MESTRE_RELACAO_OPER_MESMA_RELACAO");
                strMsg = string.Format(strMsg, m_byCanalSerial+1, iRelacao, strOrigem, strDesabRel);
                
                pOcorrModBus.SetDescricao(strMsg);
                ocorrLista.Add(pOcorrModBus);
            }
        }

        //método XRef do canal mestre
        public void  ReferenciaCruzada(KXRefLista xrefLista)
        {
            //Declara o elemento da xref
            KXRefUnitModC pXRefModBusMestre = new KXRefUnitModC();

            //Atributos iniciais do xrefModBusMestre
            pXRefModBusMestre.SetTela(KTelasModCMToolXE.TelasModuloC.tmcModBusMestre);
            // The entry starts with an undefined occurrence type; access type, range and note are
            // set before each Add.
            pXRefModBusMestre.TipoOcorrencia = KOcorrVerificacaoUnit.TipoOcorrVerific.tovIndefinido;
            
            //declarar isso para inicializar!!
            KRelacaoModBusMestre pRel = null;

            String strDestino = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_DESTINO");

            String strOrigem = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_ORIGEM");

            String strXRefRelModBus = KStringTable.GetInstance().GetString("IDS_XREF_RELACAO_MODBUS_MESTRE");

            int i;

            // For each relation the destination is listed as a write, the origin as a read, and
            // the status range always as a write; the note gets the one-based channel, the
            // relation index and a label.
            for (i = 0; i < GetQtdRelacoes(); ++i)
            {
                GetRelacao((byte)i, ref pRel );
                if (pRel.IsFaixaDestinoValida())
                {
                    pXRefModBusMestre.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                    pXRefModBusMestre.SetFaixaDrabevex(pRel.GetFaixaDestino());
                    pXRefModBusMestre.SetObservacao(String.Format(strXRefRelModBus, m_byCanalSerial+1, i, strDestino));
                    xrefLista.Add(pXRefModBusMestre);
                }

                if (pRel.IsFaixaOrigemValida())
                {
                    pXRefModBusMestre.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
                    pXRefModBusMestre.SetFaixaDrabevex(pRel.GetFaixaOrigem());
                    pXRefModBusMestre.SetObservacao(String.Format(strXRefRelModBus, m_byCanalSerial+1, i, strOrigem));
                    xrefLista.Add(pXRefModBusMestre);
                }

                pXRefModBusMestre.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
                pXRefModBusMestre.SetFaixaDrabevex(pRel.GetFaixaOperStatus());
                pXRefModBusMestre.SetObservacao(String.Format(strXRefRelModBus, m_byCanalSerial+1, i, "status"));
                xrefLista.Add(pXRefModBusMestre);
            }

            //pegando os dois outros xrefs
            strXRefRelModBus = KStringTable.GetInstance().GetString("IDS_XREF_MODBUS_MESTRE");
            
            // After the loop the channel-level ranges are listed as reads, using a format string
            // that takes only the channel and a label.
            String strStatus = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_STATUS_MESTRE");
            pXRefModBusMestre.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
            pXRefModBusMestre.SetFaixaDrabevex(m_fopOperSatusDiag);
            pXRefModBusMestre.SetObservacao(String.Format(strXRefRelModBus, m_byCanalSerial+1, strStatus));
            xrefLista.Add(pXRefModBusMestre);

            
            String strHabilitaRelacoes = KStringTable.GetInstance().GetString("IDS_MODBUS_MESTRE_HABILITA_RELACOES");
            pXRefModBusMestre.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoLeitura);
            pXRefModBusMestre.SetFaixaDrabevex(m_fopOperDesabilitaRelacoes);
            pXRefModBusMestre.SetObservacao(String.Format(strXRefRelModBus, m_byCanalSerial+1, strHabilitaRelacoes));
            xrefLista.Add(pXRefModBusMestre);
        }

        /// <summary>
        /// Swaps operands in every relation and in both channel-level ranges using the same
        /// options.
        /// </summary>
        public void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            KRelacaoModBusMestre pRelacao = null;

            for (int i = 0; i < GetQtdRelacoes(); ++i)
            {
                // GetRelacao hands back a copy, so the changed relation has to be written back
                // with SetRelacao or the change is lost.
                GetRelacao((byte)i, ref pRelacao);
                pRelacao.SubstituirDrabevex(opcoes);
                
                SetRelacao((byte)i, pRelacao);
            }
            
            m_fopOperSatusDiag.Substituir( opcoes);
            m_fopOperDesabilitaRelacoes.Substituir( opcoes);
        }
        
        /// <summary>
        /// Reads the block written by Montar starting at iPos and returns the position just after
        /// it: channel, relation count, timeout, retries, two 2-byte operands, a priority byte, a
        /// flags byte, the reserved bytes, then each relation.
        /// </summary>
        internal int Desmontar(ref byte[] pby, int iPos)
        {

            m_byCanalSerial = pby[iPos++];

            // The count is read before the relations it describes, which come after the fixed
            // header.
            int iQtdRelacoes = pby[iPos++];

            m_byTimeOutSlave = pby[iPos++];
            m_byNumRetentativas = pby[iPos++];

            KDrabevex pOper = new KDrabevex();
            pOper = m_fopOperSatusDiag.GetDrabevexInicial();
            // Desmonta2b returns the advanced position, so the next read starts after the 2-byte
            // operand.
            iPos = pOper.Desmonta2b( ref pby, iPos);
            m_fopOperSatusDiag.SetDrabevexInicial( pOper);

            pOper = m_fopOperDesabilitaRelacoes.GetDrabevexInicial();
            iPos = pOper.Desmonta2b( ref pby, iPos);
            m_fopOperDesabilitaRelacoes.SetDrabevexInicial( pOper);
            // Sets the disable range size from the stored count even before any relation is added.
            m_fopOperDesabilitaRelacoes.SetTamanho( iQtdRelacoes);


            //IsRelacaoPrioritaria
            m_isRelacaoPrioritaria = Convert.ToBoolean(pby[iPos++] & 0x01);

            //Desmonta stop bits
            if (Convert.ToBoolean( pby[ iPos] & 0x04))
            {
                m_is2StopBits = true;
            }
            else
            {
                m_is2StopBits = false;
            }

            //Desmonta Paridade
            m_paridade = (KCanalModbusEscravo.Paridade)((pby[iPos] >> 3) & 0x07);
            // The stop bits and parity share one byte, so the position moves only after both are
            // read.
            ++iPos;

            // The reserved bytes are skipped without being read.
            for (int i = 0; i < QTD_BYTES_RESERVA; ++i )
            {
                ++iPos;
            }

            // One relation object is reused for every entry; AdicionarRelacao stores rel.Clone()
            // rather than rel. Relations are appended to any already in the list, and any past
            // NUM_MAX_RELACOES are not stored, though their bytes are still consumed.
            KRelacaoModBusMestre pRel = new KRelacaoModBusMestre();
            for( int i = 0;i < iQtdRelacoes; ++i)
            {
                // The relation's own Desmontar returns the next position, which keeps the
                // following relation aligned.
                iPos = pRel.Desmontar( ref pby, iPos);
                AdicionarRelacao( pRel);
            }

            return iPos;
        }
        
        /// <summary>
        /// Writes the layout read by Desmontar at iPos and returns the position after it; the
        /// caller must size pby for the header, the reserved bytes and every relation.
        /// </summary>
        internal int Montar(ref byte[] pby, int iPos)
        {

            pby[iPos++] = m_byCanalSerial;
            // The count fits in one byte because the list is capped at NUM_MAX_RELACOES.
            pby[iPos++] = GetQtdRelacoes();

            pby[iPos++] = m_byTimeOutSlave;
            pby[iPos++] = m_byNumRetentativas;
            
            iPos = m_fopOperSatusDiag.GetDrabevexInicial().Monta2b( ref pby, iPos);
            iPos = m_fopOperDesabilitaRelacoes.GetDrabevexInicial().Monta2b( ref pby, iPos);

            //Monta IsRelacaoPrioritaria

            if (m_isRelacaoPrioritaria)
            {
                pby[iPos++] = 1;
            }
            else
            {
                pby[iPos++] = 0;
            }

            //montar o iFlags
            byte byFlags = (0x01 | 0x02);

            //Monta os Stop Bits
            if (m_is2StopBits == true)
            {
                // Bits 0 and 1 are always set, and bit 2 marks two stop bits.
                byFlags |= (1 << 2);
            }
                        
            //Monta Paridade
            byFlags += (byte)(((byte)m_paridade) << 3);
                       
            // Parity is added into bits 3 to 5; for example parity 2 with two stop bits gives 0x03
            // | 0x04 = 0x07, plus 2 << 3 = 0x10, so 0x17, which Desmontar reads back as bit 2 set
            // and (0x17 >> 3) & 0x07 = 2.
            pby[iPos++] = byFlags;

            // Reserved bytes are always written as zero.
            for (int i = 0; i < QTD_BYTES_RESERVA; ++i )
            {
                pby[iPos++] = 0;
            }

            // Relations are written in list order, the same order Desmontar adds them back.
            for (int i = 0; i < GetQtdRelacoes(); ++i)
            {
                iPos = ((KRelacaoModBusMestre) m_ALista[i]).Montar(ref pby, iPos);
            }

            return iPos;
        }

        public byte GetNumeroCanalSerial()
        {
            return m_byCanalSerial;
        }

        public void SetNumeroCanalSerial(byte byNum)
        {
            m_byCanalSerial = byNum;
        }

        /// <summary>
        /// Replaces an existing slot only and never appends; an index equal to or beyond the count
        /// returns false with the list unchanged.
        /// </summary>
        public bool SetRelacao(byte byNumRelacao, KRelacaoModBusMestre rel)
        {
            if (byNumRelacao >= m_ALista.Count)
            {
                return false;
            }

            // A clone is stored so that later changes to the caller's object do not reach the
            // list.
            m_ALista[byNumRelacao] = (KRelacaoModBusMestre) rel.Clone();

            return true;
        }

        public byte GetQtdRelacoes()
        {
            return (byte) m_ALista.Count;
        }

        /// <summary>
        /// After a removal the later relations move down one index, and the disable range shrinks
        /// with the list.
        /// </summary>
        public bool RemoverRelacao(byte byNumRelacao)
        {

            if (byNumRelacao >= m_ALista.Count)
            {
                return false;
            }

            m_ALista.RemoveAt(byNumRelacao);

            m_fopOperDesabilitaRelacoes.SetTamanho( m_ALista.Count);

            return true;
        }

        /// <summary>
        /// On an out-of-range index rel is left as it was and false is returned; callers here index
        /// from 0 to the count minus one, so they always get a copy back.
        /// </summary>
        public bool GetRelacao(byte byNumRelacao, ref KRelacaoModBusMestre rel)
        {

            if (byNumRelacao >= m_ALista.Count)
            {
                return false;
            }

            // Returns a clone, so changing rel does not change the stored relation.
            rel = ((KRelacaoModBusMestre) m_ALista[byNumRelacao]).Clone();

            return true;
        }

        /// <summary>
        /// Fails when the list is already full; an index equal to the count is allowed and appends,
        /// so with 5 relations index 5 works and index 6 returns false.
        /// </summary>
        public bool InserirRelacao(byte byNumRelacao, KRelacaoModBusMestre rel)
        {

            if ( (m_ALista.Count + 1) > NUM_MAX_RELACOES)
            {
                return false;
            }

            if (byNumRelacao > m_ALista.Count)
            {
                return false;
            }

            m_ALista.Insert(byNumRelacao, rel.Clone());

            m_fopOperDesabilitaRelacoes.SetTamanho( m_ALista.Count);

            return true;
        }

        /// <summary>
        /// Appends a clone and grows the disable range to match; returns false once the list holds
        /// NUM_MAX_RELACOES entries.
        /// </summary>
        public bool AdicionarRelacao(KRelacaoModBusMestre rel)
        {

            if ( (m_ALista.Count + 1) > NUM_MAX_RELACOES)
            {
                return false;
            }

            m_ALista.Add(rel.Clone());

            m_fopOperDesabilitaRelacoes.SetTamanho( m_ALista.Count);

            return true;
        }

        public byte GetTimeOutSlave()
        {
            return m_byTimeOutSlave;
        }

        /// <summary>
        /// For example 0 or 101 returns false and the stored timeout stays as it was.
        /// </summary>
        public bool SetTimeOutSlave(byte byTimeOut)
        {
            if (byTimeOut > NUM_MAX_TIMEOUT || byTimeOut < NUM_MIN_TIMEOUT)
            {
                return false;
            }

            m_byTimeOutSlave = byTimeOut;

            return true;
        }

        public  byte GetNumeroRetentativas()
        {
            return m_byNumRetentativas;
        }

        /// <summary>
        /// Values from 0 to NUM_MAX_RETENTATIVAS are accepted; anything larger returns false and
        /// leaves the field unchanged.
        /// </summary>
        public  bool SetNumeroRetentativas(byte byNumeroRetentativas)
        {
            if (byNumeroRetentativas > NUM_MAX_RETENTATIVAS)
            {
                return false;
            }
            m_byNumRetentativas = byNumeroRetentativas;
            return true;
        }

        public  bool GetRelacaoPrioritaria()
        {
            return m_isRelacaoPrioritaria;
        }

        public  bool SetRelacaoPrioritaria(bool isRelacaoPrioritaria)
        {
            m_isRelacaoPrioritaria = isRelacaoPrioritaria;
            return true;
        }


        public bool Is2StopBits()
        {
            return m_is2StopBits;
        }

        public void Set2StopBits(bool is2Stopbits)
        {
            m_is2StopBits = is2Stopbits;
        }

        public KCanalModbusEscravo.Paridade GetParidade()
        {
            return m_paridade;
        }

        public void SetParidade(KCanalModbusEscravo.Paridade paridade)
        {
            m_paridade = paridade;
        }

        public KFaixaDrabevex GetFaixaStatusDiag()
        {
            return m_fopOperSatusDiag.Clone();
        }

        public bool SetFaixaStatusDiag(KFaixaDrabevex fopStatusDiag)
        {

            // Only the initial operand is tested against the rule from
            // GetConsistenciaFaixaStatusDiag; the size of the incoming range is stored without a
            // check.
            if (!GetConsistenciaFaixaStatusDiag().ConsisteDrabevex(fopStatusDiag.GetDrabevexInicial()))
            {
                return false;
            }

            m_fopOperSatusDiag = fopStatusDiag.Clone();

            return true;
        }

        /// <summary>
        /// Builds a new rule object on each call from the single pattern "%M0".
        /// </summary>
        public KConsisteDrabevex GetConsistenciaFaixaStatusDiag()
        {
            KConsisteDrabevex pConsOper = new KConsisteDrabevex();
            pConsOper.AddstrDrabevex("%M0");

            return pConsOper;
        }

        public KFaixaDrabevex GetFaixaDesabilitaRelacoes()
        {
            return m_fopOperDesabilitaRelacoes.Clone();
        }

        /// <summary>
        /// Same as SetFaixaStatusDiag but with the rule from GetConsistenciaDesabilitaRelacoes; the
        /// incoming size replaces the one kept in step with the relation count until the next add,
        /// insert, remove or Desmontar.
        /// </summary>
        public bool SetFaixaDesabilitaRelacoes(KFaixaDrabevex fopDesabRelacoes)
        {
            if (!GetConsistenciaDesabilitaRelacoes().ConsisteDrabevex(fopDesabRelacoes.GetDrabevexInicial()))
            {
                return false;
            }

            m_fopOperDesabilitaRelacoes = (KFaixaDrabevex)fopDesabRelacoes.Clone();

            return true;
        }

        /// <summary>
        /// Builds a new rule object on each call from the single pattern "%A0.0".
        /// </summary>
        public KConsisteDrabevex GetConsistenciaDesabilitaRelacoes()
        {
            KConsisteDrabevex pConsOper = new KConsisteDrabevex();
            pConsOper.AddstrDrabevex("%A0.0");
            return pConsOper;
        }
    
        /// <summary>
        /// Declared at the end but initialized before any constructor body runs; the getters return
        /// clones and the setters store clones, so outside code never holds these objects.
        /// </summary>
        private KFaixaDrabevex m_fopOperSatusDiag = new KFaixaDrabevex();
        private KFaixaDrabevex m_fopOperDesabilitaRelacoes = new KFaixaDrabevex();

        /// <summary>
        /// Shares its index space with the byte indexes used by GetRelacao, SetRelacao,
        /// InserirRelacao and RemoverRelacao.
        /// </summary>
        private ArrayList m_ALista = new ArrayList();//todos os itens estão sendo guardados na lista

    }
}
