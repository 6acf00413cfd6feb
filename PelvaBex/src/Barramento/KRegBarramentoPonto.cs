/*
 * Keeps the settings of a point-style remote I/O bus: five 16-bit starting operand numbers, a CPU
 * diagnostic byte range and the list of slave modules, each built from bus relations.
 * MontaRegistro and DesmontaRegistro write and read one fixed byte layout. That layout is a range
 * size byte, a 3-byte operand, five big-endian words, nine reserved zero bytes, a relation count
 * and then the relations. AlocarDrabevexs hands consecutive operands to every relation, starting
 * from the stored starting numbers. LerArquivoGbl replaces the module list with modules read
 * through the shared KGerenteGBL instance and then reallocates. EscreveArquivoGbl sends the
 * current modules out through that same instance.
 */
using System;
using System.Collections;
using Drabevex;
using MTUtil;
using Skin;
using System.IO;
using PelvaBex.Verificador;
using PelvaBex.Registro;
using PelvaBex.Registro.ModuloC;
using CommonST;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Barramento
{
    /// <summary>
    /// Bus register whose stored bytes always come from MontaRegistro and DesmontaRegistro, so both
    /// must keep the same field order.
    /// </summary>
    public class KRegBarramentoPonto : KRegistroBarramento
    {
        static readonly private byte NUM_BYTES_RESERVA = 9;  // bytes que não são usados atualmente e estão reservados para futuro.
        /// <summary>
        /// Caps the slot loops in AlocarDrabevexs and LerArquivoGbl, and is the value
        /// GetQtdMaximaModulos reports.
        /// </summary>
        static readonly private byte NUM_MAXIMO_MODULOS_ESCRAVOS = 40; 
        /// <summary>
        /// Starting operand numbers for each kind of range; AlocarDrabevexs turns them into %E, %S
        /// and %M operands.
        /// </summary>
        private UInt16 m_wOperSaiDigIni;
        private UInt16 m_wOperEntDigIni;
        private UInt16 m_wOperEntAnaIni;
        private UInt16 m_wOperSaiAnaIni;
        private UInt16 m_wOperDiagIni;
        
        /// <summary>
        /// CPU diagnostic range; its size always follows the CPU type and is never set directly
        /// here.
        /// </summary>
        private KFaixaDrabevexPorByte m_fopbOperDiagCpu = new KFaixaDrabevexPorByte();

        public KRegBarramentoPonto():base()
        {
            // Defaults give each range its own block: inputs from 0, outputs from 50, analog from
            // 200 and 500, and diagnostics from 800.
            m_wOperEntDigIni = 0;
            m_wOperSaiDigIni = 50;
            m_wOperEntAnaIni = 200;
            m_wOperSaiAnaIni = 500;
            m_wOperDiagIni   = 800;

            // Matches m_wOperDiagIni so the range and the stored word agree before any allocation
            // runs.
            m_fopbOperDiagCpu.SetDrabevexInicial("%M800");
        }
        //***************************************************************************************
        public override bool PodeBarramentoVazio()
        {
            // An empty module list is accepted for this bus.
            return true ;
        }

        //***************************************************************************************
        public override int  GetQtdMaximaModulos()
        {
            return NUM_MAXIMO_MODULOS_ESCRAVOS ;
        }

        //***************************************************************************************
        public override KRegistro.IDRegistrosModC GetIDRegistro()
        {
            return KRegistro.IDRegistrosModC.idRegBarramentoPonto;
        }

        //***************************************************************************************
        public override bool AutoDeclaracao(KTipoCpu.CpuId IdCpu)
        {
            // Returns false for every CPU type.
            return false;
        }

        //***************************************************************************************
        protected override void ReferenciaCruzadaEspecializada(KXRefLista xrefLista)
        {
            // Registers the CPU diagnostic range as a write access, flagged as an error
            // occurrence, under the bus screen.
            KXRefUnitModC xref = new KXRefUnitModC();

            xref.SetTela(KTelasModCMToolXE.TelasModuloC.tmcBarramento);
            xref.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
            xref.SetObservacao("Diagnóstico da CPU");
            xref.SetFaixaDrabevex(m_fopbOperDiagCpu);
            xref.TipoOcorrencia = KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
            xrefLista.Add(xref);
        }

        //***************************************************************************************
        protected override void setTipoCpuEspecializado(KTipoCpu.CpuId ciIdCpu)
        {
            // Resizes the diagnostic range whenever the CPU type changes, because the byte count
            // depends on the CPU.
            m_fopbOperDiagCpu.SetTamanho(KTipoCpu.GetQtdBytesDiagCpu(ciIdCpu));
        }

        //***************************************************************************************
        protected override void SubstituirDrabevexEspecializado(KOpcoesSubstituicao opcoes)
        {
            // Only the CPU diagnostic range takes part in operand replacement here; the starting
            // words are left unchanged.
            m_fopbOperDiagCpu.Substituir(opcoes);
        }

        //***************************************************************************************
        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
        }

        //***************************************************************************************

        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {           
            // Skips the size byte that MontaRegistro writes; the size is recomputed from the CPU
            // type a few lines below.
            iPos++;
            KDrabevex oper3b = new KDrabevex();
            iPos = oper3b.Desmonta3b(ref pby, iPos);
            m_fopbOperDiagCpu.SetDrabevexInicial(oper3b);
            m_fopbOperDiagCpu.SetTamanho(KTipoCpu.GetQtdBytesDiagCpu(GetTipoCpu()));
            // Each starting word is read high byte first, so the bytes 0x03 0x20 give 800.
            m_wOperEntDigIni = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
            iPos += 2;           
            m_wOperSaiDigIni = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
            iPos += 2;
            m_wOperEntAnaIni = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
            iPos += 2;
            m_wOperSaiAnaIni = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
            iPos += 2;
            m_wOperDiagIni = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
            iPos += 2;

            // The reserved bytes are skipped without being read.
            iPos += NUM_BYTES_RESERVA;

            // The count is the number of relations, not modules; with zero the list ends up empty.
            int iQtd = pby[iPos++];
            m_lstModulosHw.Clear();
            KRelacaoBarrPonto relacao = null;
            // Relations are grouped into modules by bus position: a new module starts whenever the
            // position differs from the module being filled. Positions 1, 1, 2 give two modules,
            // the first holding two relations.
            KModuloHWPonto modulo = new KModuloHWPonto();
            for (int iConta = 0; iConta < iQtd; iConta++)
            {
                // desmonta relacoes
                relacao = new KRelacaoBarrPonto();
                iPos = relacao.Desmontar(ref pby, iPos);

                // On the first relation, modulo is still empty, so the comparison is skipped
                // rather than closing an empty module.
                if (iConta != 0 && relacao.GetPosicaoBarramento() != modulo.GetPosicaoBarramento())
                {
                    m_lstModulosHw.Add(modulo.Clone());
                    modulo = new KModuloHWPonto();               
                }
                modulo.adicionaRelacao(relacao);

                // The last module has no later position change to close it, so it is added here
                // after its final relation.
                if (iConta + 1 >= iQtd)
                {
                    m_lstModulosHw.Add(modulo.Clone());
                }
            }

            return iPos;
        }


        //***************************************************************************************
        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            // Refreshes the size before writing so the stored size byte always matches the current
            // CPU type.
            m_fopbOperDiagCpu.SetTamanho(KTipoCpu.GetQtdBytesDiagCpu(GetTipoCpu()));

            pby[iPos++] = (byte)m_fopbOperDiagCpu.GetTamanho();
            iPos = m_fopbOperDiagCpu.GetDrabevexInicial().Monta3b(ref pby, iPos);
            
            // Words are written high byte first, the same order DesmontaRegistro reads them back
            // in.
            pby[iPos++] = (byte)(m_wOperEntDigIni >> 8);
            pby[iPos++] = (byte)(m_wOperEntDigIni);
            pby[iPos++] = (byte)(m_wOperSaiDigIni >> 8);
            pby[iPos++] = (byte)(m_wOperSaiDigIni);            
            pby[iPos++] = (byte)(m_wOperEntAnaIni>>8);
            pby[iPos++] = (byte)(m_wOperEntAnaIni);
            pby[iPos++] = (byte)(m_wOperSaiAnaIni>>8);
            pby[iPos++] = (byte)(m_wOperSaiAnaIni);
            pby[iPos++] = (byte)(m_wOperDiagIni >> 8);
            pby[iPos++] = (byte)(m_wOperDiagIni);

            int iConta;
            for(iConta=0;iConta<NUM_BYTES_RESERVA;iConta++)
                pby[iPos++]=0;

            // Sums relations across all modules because DesmontaRegistro reads this byte as a
            // relation count. The cast keeps only the low eight bits.
            int iQuantidade = 0;
            foreach (KModuloHW modulo in m_lstModulosHw)
            {
                iQuantidade +=  modulo.GetQtdRelacoes();
            }
            pby[iPos++] = (byte)iQuantidade;
            foreach (KModuloHW modulo in m_lstModulosHw)
            {
                // Each module writes its own relations in list order, which keeps relations with
                // the same position next to each other for regrouping on read.
                iPos = modulo.Montar(ref pby, iPos);
            }

            return iPos;
        }

        public override KRegistro Clone()
        {
            // MemberwiseClone copies the value-type fields. ArrayList.Clone is a shallow copy, so
            // the new list still points at the same module objects.
            KRegBarramentoPonto copiaRegistro = (KRegBarramentoPonto)this.MemberwiseClone();
            copiaRegistro.m_lstModulosHw = (ArrayList)this.m_lstModulosHw.Clone();
            // The diagnostic range is cloned separately so later changes to it on the copy do not
            // reach this register.
            copiaRegistro.m_fopbOperDiagCpu = (KFaixaDrabevexPorByte)this.m_fopbOperDiagCpu.Clone();
            return copiaRegistro;
        }

       

        //***************************************************************************************
        public UInt16 GetPrimeiroOperEntradaDigital()
        {
            return m_wOperEntDigIni;
        }

        //***************************************************************************************
        public UInt16 GetPrimeiroOperEntradaAnalogico()
        {
            return m_wOperEntAnaIni;
        }

        //***************************************************************************************
        public UInt16 GetPrimeiroOperSaidaAnalogico()
        {
            return m_wOperSaiAnaIni;
        }

        //***************************************************************************************
        public UInt16 GetPrimeiroOperDiagnostico()
        {
            return m_wOperDiagIni;
        }

        //***************************************************************************************
        public bool SetPrimeiroOperEntradaDigital(UInt16 valor)
        {
            // The setters store any value and always return true. Nothing moves until
            // AlocarDrabevexs runs again.
            m_wOperEntDigIni = valor;
            return true;
        }

        //***************************************************************************************
        public bool SetPrimeiroOperEntradaAnalogico(UInt16 valor)
        {
            m_wOperEntAnaIni = valor;
            return true;
        }

        //***************************************************************************************
        public bool SetPrimeiroOperSaidaAnalogico(UInt16 valor)
        {
            m_wOperSaiAnaIni = valor;
            return true;
        }

        //***************************************************************************************
        public bool SetPrimeiroOperDiagnostico(UInt16 valor)
        {
            m_wOperDiagIni = valor;
            return true;
        }

        //***************************************************************************************
        public override bool AlocarDrabevexs(bool isSomenteOcteto)
        {
            //Aloca primeiro os drabevexs de cpu e do barramento
            string strOper;
            
            // Digital ranges use %E and %S operands; analog and diagnostic ranges all use %M
            // operands numbered from their own starting word.
            strOper = String.Format("%E{0}", m_wOperEntDigIni);
            KDrabevex operIniEntDig = new KDrabevex();
            operIniEntDig.SetDrabevex(strOper);

            strOper = String.Format("%S{0}", m_wOperSaiDigIni);
            KDrabevex operIniSaiDig = new KDrabevex();
            operIniSaiDig.SetDrabevex(strOper);

            strOper = String.Format("%M{0}", m_wOperEntAnaIni);
            KDrabevex operIniEntAna = new KDrabevex();
            operIniEntAna.SetDrabevex(strOper);

            strOper = String.Format("%M{0}", m_wOperSaiAnaIni);
            KDrabevex operIniSaiAna = new KDrabevex();
            operIniSaiAna.SetDrabevex(strOper);

            strOper = String.Format("%M{0}", m_wOperDiagIni);
            KDrabevex operIniDiagCPU = new KDrabevex();
            operIniDiagCPU.SetDrabevex(strOper);

            //Define o inicio da faixa de diagnóstico
            SetOperInicialFaixaDiagCPU(operIniDiagCPU);

            //Define inicio da faixa de diagnóstico dos módulos
            KDrabevex operIniDiag = m_fopbOperDiagCpu.GetDrabevexFinal() + 1;

            //Iniciar alocação dos módulos escravos
            for (int iConta = 0; iConta < GetQtdMaximaModulos(); iConta++)
            {
                // Empty slots give null and are skipped, so positions in the list matter but gaps
                // are allowed.
                KModuloHWPonto modulo = GetModulo(iConta) as KModuloHWPonto;
                if (modulo != null)
                {
                    KRelacaoBarrPonto relacao = null;
                    for(int iqtdRel = 0; iqtdRel < modulo.GetQtdRelacoes(); iqtdRel++)
                    {
                        relacao = modulo.GetRelacaoBarramento(iqtdRel) as KRelacaoBarrPonto;
                        // The method stops at the first relation of another type. Modules handled
                        // before it keep their new operands and the method returns false.
                        if (relacao == null)
                            return false;

                        // Each counter moves past the end of the range it just assigned. If a
                        // range ends at operand 7, the next one of that kind starts at 8.
                        if (relacao.IsDrabevexEntrada() && relacao.GetFaixaOperEntrada().GetTamanho() > 0)
                        {
                            KDrabevex.TipoDrabevex tipo = relacao.GetFaixaOperEntrada().GetDrabevexInicial().GetTipo();
                            if (tipo == KDrabevex.TipoDrabevex.AL_OCT)
                            {
                                relacao.SetOperInicialEntrada(operIniEntDig);
                                operIniEntDig = relacao.GetFaixaOperEntrada().GetDrabevexFinal() + 1;
                            }
                            else if (!isSomenteOcteto)
                            {
                                relacao.SetOperInicialEntrada(operIniEntAna);
                                operIniEntAna = relacao.GetFaixaOperEntrada().GetDrabevexFinal() + 1;
                            }
                                
                        }

                        if (relacao.IsDrabevexSaida() && relacao.GetFaixaOperSaida().GetTamanho() > 0)
                        {
                            KDrabevex.TipoDrabevex tipo = relacao.GetFaixaOperSaida().GetDrabevexInicial().GetTipo();
                            if (tipo == KDrabevex.TipoDrabevex.AL_OCT)
                            {
                                relacao.SetOperInicialSaida(operIniSaiDig);
                                operIniSaiDig = relacao.GetFaixaOperSaida().GetDrabevexFinal() + 1;
                            }
                            else if (!isSomenteOcteto)
                            {
                                relacao.SetOperInicialSaida(operIniSaiAna);
                                operIniSaiAna = relacao.GetFaixaOperSaida().GetDrabevexFinal() + 1;
                            }
                        }

                        // Diagnostic ranges are only assigned when allocation is not limited to
                        // octets.
                        if (relacao.GetFaixaOperDiagnostico().GetTamanho() > 0 && !isSomenteOcteto)
                        {
                            relacao.SetOperInicialDiagnostico(operIniDiag);
                            operIniDiag = relacao.GetFaixaOperDiagnostico().GetDrabevexFinal() + 1;
                        }
                        // The updated relation is written back into its slot, and the module is
                        // then handed back to the base register.
                        modulo.SetRelacaoBarramento(relacao, iqtdRel);
                    }

                    this.setarModuloSemAlocar(modulo);
                }
            }
            return true;
        }

        /// <summary>
        /// Limpa a lista de módulos existente e importa os novos módulos filhos do arquivo GBL
        /// </summary>
        public bool LerArquivoGbl(string strArq, out string strErro)
        {
            // A missing file fails before the shared GBL manager is touched.
            if (!File.Exists(strArq))
            {
                strErro = "Arquivo Não encontrado";
                return false;
            }
            // The manager is a shared singleton. It is pointed at this file first, so the error
            // count and module reads below refer to it.
            KGerenteGBL.GetInstance().SetArquivoGBL(strArq);
            strErro = string.Empty;
            int iNumErros = KGerenteGBL.GetInstance().GetQtdErrosArquivoGBL();
            if (iNumErros > 0)
            {
                strErro = String.Format("Existe {0} erro(s) no barramento.\n", iNumErros);
                strErro += "Corrija os erros no ProPonto (botão verificar barramento), salve e execute esta opção novamente.";
                return false;
            }

            //Confirmar se a cpu escolhida no projeto atual é igual a do arquivo sendo importado
            string strNomeCpu = KTipoCpu.GetNomeCpu(GetTipoCpu());
            bool bCpuIgual = true;
            string strCpu;
            // Checks the first four non-slave module names in the file. The import goes ahead only
            // if one of them equals the project CPU name; otherwise it fails and the current
            // modules are kept.
            for(int iConta=0;iConta<4;iConta++)
            {
                strCpu = KGerenteGBL.GetInstance().GetNomeModuloNaoEscravo(iConta);
                if (strCpu == strNomeCpu)
                {
                    bCpuIgual = false;
                    break;
                }
            }
            if (bCpuIgual)
            {
                strErro = "A CPU utilizada ProPonto é diferente do projeto atual. Reconfigurar no ProPonto a CPU utilizada.";
                return false;
            }

            // The old modules are discarded only after all checks pass.
            m_lstModulosHw.Clear();
            KModuloHWPonto modulo = null;
            for (int iConta = 0; iConta < NUM_MAXIMO_MODULOS_ESCRAVOS; iConta++)
            {
                // Every slot up to the maximum is tried, and only slots that import successfully
                // are added, in slot order.
                if (KGerenteGBL.GetInstance().ImportarModulo(out modulo, iConta))
                {
                    m_lstModulosHw.Add(modulo.Clone());
                }
            }

            //Atualizar drabevexs do módulo que chegaram
            AlocarDrabevexs(false);
            return true;
        }

        //***************************************************************************************
        public bool EscreveArquivoGbl(string strArq, out string strErro)
        {
            // Always returns true with an empty error string. Each module in the list must be a
            // KModuloHWPonto for the foreach cast to succeed.
            strErro = string.Empty;
            KGerenteGBL.GetInstance().SetArquivoGBL(strArq);
            foreach (KModuloHWPonto modulo in m_lstModulosHw)
            {
                KGerenteGBL.GetInstance().ExportarModulo(modulo);
            }

            return true;
        }

        //***************************************************************************************
        public KFaixaDrabevexPorByte GetFaixaDrabevexDiagCPU()
        {
            // Returns a copy, so callers can read the range but cannot change the register through
            // it.
            return (KFaixaDrabevexPorByte)m_fopbOperDiagCpu.Clone();
        }

        public KConsisteDrabevex GetConsistenciaFaixaDiagCPU()
        {
            // A new checker seeded with %M0 is built on each call. SetOperInicialFaixaDiagCPU uses
            // it to decide whether a start operand is accepted.
            KConsisteDrabevex consiste = new KConsisteDrabevex();
            consiste.AddstrDrabevex("%M0");
            return consiste;
        }

        public bool SetOperInicialFaixaDiagCPU(KDrabevex oper)
        {
            if (!(this.GetConsistenciaFaixaDiagCPU().ConsisteDrabevex(oper)))
                return false;
            m_fopbOperDiagCpu.SetDrabevexInicial(oper);
            return true;
        }

        public bool SetOperInicialFaixaDiagCPU(string strOper)
        {
            KDrabevex oper = new KDrabevex();
            // Text that does not parse as an operand returns false and leaves the range untouched.
            if (!oper.SetDrabevex(strOper))
                return false;
            else
                return this.SetOperInicialFaixaDiagCPU(oper);
        }

        public override UInt16 GetPrimeiroDrabevexSaidaDigital()
        {
            return m_wOperSaiDigIni;
        }

        protected override bool setPrimeiroDrabevexSaidaDigital(UInt16 wPrimeiro)
        {
            // Stores the value with no range check and returns true.
            m_wOperSaiDigIni = wPrimeiro;
            return true;
        }
    }
}
