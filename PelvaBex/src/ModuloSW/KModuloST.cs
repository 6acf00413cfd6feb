/*
 * Holds a Structured Text module whose source is kept compressed in a footer register, compiles it
 * for the controller, and turns the compiler output into binary, verification entries and
 * cross-references. Compilar is the only path to the compiler: MontarEspecializado, Verificar and
 * VerificarModuloEspecializado all go through it. Each run refills m_xrefLista, which
 * ReferenciaCruzadaEspecializada later copies out. Source text and the temporary and diagnostic
 * operand settings all live in footer registers, read and written back through the getReg/setReg
 * helpers, which throw when a register is absent. Setters mark the module modified only when the
 * register accepts the value.
 */
using System;
using System.Collections;

using Drabevex;
using Interface;

using LinguagemST;
using LinguagemST.Simbolos;
using LinguagemST.Erros;
using LinguagemST.CommonST;

using PelvaBex.ReferenciaCruzada;
using PelvaBex.Footer;
using PelvaBex.Verificador;

namespace PelvaBex.ModuloSW
{
    public class KModuloST : KModulo
    {
        private bool m_isUtilizarTagsMtool = true;
        private bool m_IsNecessitaSincronizarTags = false;

        private KListaDeOcorrVerificacao m_ocorrLista = new KListaDeOcorrVerificacao();
        /// <summary>
        /// Cross-reference entries from the most recent Compilar; empty until the first compilation
        /// and cleared at the start of each one.
        /// </summary>
        private KXRefLista               m_xrefLista  = new KXRefLista();

        private byte[] m_byACodigoAssembly = new byte[0];

        public KModuloST()
            : base()
        {
            // All three registers must exist before SetCodigoFonteST below, because
            // getRegFtLinguagemST throws when the ST language register is missing.
            m_footer.AlocarRegistro(KRegFooter.IDRegistro.idRegLinguagemST, false);
            m_footer.AlocarRegistro(KRegFooter.IDRegistro.idRegLinguagemSTConfig, false);
            m_footer.AlocarRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais, false);
            // Every new module starts with the string-table template IDS_CODIGO_INICIAL, given
            // XXXXXX as its single format argument; storing it also marks the module modified.
            SetCodigoFonteST(CStringTable.GetInstance().GetStringFormated("IDS_CODIGO_INICIAL",
                new string[] { "XXXXXX" }));
            SetTipoLinguagem(TipoLinguagem.Assembly);

            // The status register is read, changed and written back; getRegFtStatus throws if no
            // status register is allocated, and setRegFtStatus throws if the footer rejects it.
            KRegFtStatus reg;
            reg = getRegFtStatus();
            reg.SetTipoAssembly(KRegFtStatus.TipoAssembly.taST);
            setRegFtStatus(reg);
        }

        #region METODOS - Especialização - Montar/Desmontar

        /// <summary>
        /// Writes the compiled binary into pby from iPos and returns the index just past the last
        /// byte; e.g. iPos 100 with 3 bytes fills 100 to 102 and returns 103. The bytes are written
        /// whatever the compile result. pby must already have room, or the copy throws
        /// IndexOutOfRangeException. Compiling here also refreshes the cross-references and raises
        /// QuandoVerificarModulo.
        /// </summary>
        protected override int MontarEspecializado(ref byte[] pby, int iPos)
        {
            byte[] codAssembly;
            Erro[] erros;
            ListaDeTags listaTagsUsadas = new ListaDeTags();
            ListaDeTags listaVarUsadas = new ListaDeTags();
            Compilar(out codAssembly, out erros, out listaTagsUsadas, out listaVarUsadas);

            for (int k = 0; k < codAssembly.Length; ++k)
            {
                pby[iPos++] = codAssembly[k];
            }

            return iPos;
        }

        /// <summary>
        /// Consumes no bytes, because the ST data lives in the footer, so iPos is returned
        /// unchanged. The cast throws InvalidCastException if the register stored under that id is
        /// of another type.
        /// </summary>
        protected override int DesmontarEspecializado( ref byte[] pby, int iPos)
        {
            KRegFooter reg;
            m_footer.GetRegistro(KRegFooter.IDRegistro.idRegLinguagemST, out reg);
            KRegFtLinguagemST RegST = (KRegFtLinguagemST)reg;
            return iPos;
        }

        /// <summary>
        /// Copies the entries from the last compilation into the caller's list, so the
        /// cross-references are only current after Compilar or Verificar has run.
        /// </summary>
        protected override void ReferenciaCruzadaEspecializada(KXRefLista xrefLista)
        {
            for (int i = 0; i < m_xrefLista.GetQtdOcorrencias(); i++)
                xrefLista.Add(m_xrefLista.GetOcorrencia(i));
        }
        #endregion

        #region METODOS - Tarefas

        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
        }

        /// <summary>
        /// Runs a full compilation and turns each compiler message into a verification entry. Aviso
        /// becomes a warning and every other severity an error, keeping the start and end line and
        /// column.
        /// </summary>
        protected override void VerificarModuloEspecializado(KListaDeOcorrVerificacao ocorrLista)
        {
            Erro[]    erros;
            ListaDeTags listaTagsUsadas;
            ListaDeTags listaVarUsadas;
            Verificar(out erros, out listaTagsUsadas, out listaVarUsadas);
            foreach (Erro err in erros)
            {
                KOcorrVerificacaoUnit.TipoOcorrVerific tipoOcorr = (err.Gravidade == Gravidade.Warning) ? KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarning : KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro;
                ocorrLista.Add(
                    new KOcorrVerificUnitST(err.NomeModulo, tipoOcorr, err.Descricao,
                                                                        err.LinhaInicio, err.ColunaInicio,
                                                                        err.LinhaFim,    err.ColunaFim
                                          ));

            }
        }

        #endregion

        #region METODOS - Acessar Propriedades

        /// <summary>
        /// Returns true for any CPU id, so this module adds no CPU restriction of its own.
        /// </summary>
        protected override bool SetTipoCpuEspecializado(KTipoCpu.CpuId IdCpu)
        {
            return true;
        }

        /// <summary>
        /// Returns true in every case; when the CPU already matches, nothing changes and the module
        /// is not marked modified.
        /// </summary>
        public override bool ConverteTipoCpu(KTipoCpu.CpuId IdCpu)
        {
            if(GetTipoCpu() == IdCpu)
                return true;

            m_cabecalho.SetTipoCpu(IdCpu);
            base.SetModificado(true);

            return true;
        }
        #endregion

        #region MÉTODOS - ZIP/UNZIP

        /// <summary>
        /// Compression and decompression must stay a matching pair, since stored source is read
        /// back only through unzipString.
        /// </summary>
        private void zipString(string strIn, out byte[] byABuffer)
        {
            byABuffer = ZetaCompressionLibrary.CompressionHelper.CompressString(strIn);
        }

        private void unzipString(byte[] byABuffer, out string strOut)
        {
            strOut = ZetaCompressionLibrary.CompressionHelper.DecompressString(byABuffer);
        }
        #endregion

        #region METODOS - Outros

        /// <summary>
        /// Fills in a new module from a file path: the name is upper-cased, the path part is split
        /// off, and the module type and number come from the bare file name. Success needs a Funcao
        /// or Procedimento type and a CPU known to the ST language. Because &amp;= does not
        /// short-circuit, every setter still runs after an earlier check fails. The number is cast
        /// to byte, so values above 255 keep only their low 8 bits.
        /// </summary>
        public bool Criar(string strNomeModuloST, KTipoCpu.CpuId cpuId)
        {
            bool sucesso = true;

            strNomeModuloST = strNomeModuloST.ToUpper();
            int iNumModulo = 0;
            string strNomeSemCaminho = KProjeto.ExtraiNomeArquivo(strNomeModuloST);
            TipoModulo tipo = TipoModulo.Indefinido;
            KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(strNomeSemCaminho, ref tipo, ref iNumModulo);

            sucesso &= (tipo == TipoModulo.Funcao || tipo == TipoModulo.Procedimento);
            sucesso &= IsCpuValida(KTipoCpu.GetNomeCpu(cpuId));

            sucesso &= SetNome(strNomeSemCaminho);
            SetPath(KProjeto.ExtraiPath(strNomeModuloST));
            sucesso &= SetTipoModulo(tipo);
            sucesso &= SetNumeroModulo((byte)iNumModulo);
            sucesso &= SetTipoCpu(cpuId);

            return sucesso;
        }

        /// <summary>
        /// Reports whether all four registers this class relies on are present; each lookup runs
        /// even after one has failed.
        /// </summary>
        protected override bool consistirFooter()
        {
            KRegFooter reg;
            bool sucesso = true;
            sucesso &= m_footer.GetRegistro(KRegFooter.IDRegistro.idRegStatus, out reg);
            sucesso &= m_footer.GetRegistro(KRegFooter.IDRegistro.idRegLinguagemST, out reg);
            sucesso &= m_footer.GetRegistro(KRegFooter.IDRegistro.idRegLinguagemSTConfig, out reg);
            sucesso &= m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais, out reg);
            return sucesso;
        }

        /// <summary>
        /// Validity is looked up by CPU name in the ST language's own CPU table.
        /// </summary>
        public static bool IsCpuValida(string strNomeCpu)
        {
            return LinguagemST.Util.TipoCpu.ExisteCpu(strNomeCpu);
        }

        public bool UtilizarTagsMtool
        {
            get { return m_isUtilizarTagsMtool; }
            set { m_isUtilizarTagsMtool = value; }
        }

        public bool IsNecessitaSincronizarTags
        {
            get { return m_IsNecessitaSincronizarTags; }
            set { m_IsNecessitaSincronizarTags = value; }
        }

        #region Compilar/Verificar

        /// <summary>
        /// Compiles the current source and returns whether it succeeded, setting byACodigoBinario
        /// and erros from the compiler; the two tag lists are always returned new and empty. Side
        /// effects happen on every call, success or not: m_xrefLista is rebuilt and
        /// QuandoVerificarModulo is raised with the errors.
        /// </summary>
        private bool Compilar( out byte[] byACodigoBinario, out Erro[] erros,
                               out ListaDeTags listaTagsUsadas, out ListaDeTags listaVarUsadas)
        {
            listaTagsUsadas = new ListaDeTags();
            listaVarUsadas = new ListaDeTags();

            string strNome = GetNome();
            // The source comes through GetCodigoFonteST, so it passes the same password check as
            // any other reader.
            string strCodigoEntrada = GetCodigoFonteST();
            string strNomeCpu = KTipoCpu.GetNomeCpu(GetTipoCpu());

            KDrabevex operDiagnostico = GetOperDiagnostico();
            KDrabevex operMTemporario = GetOperMTemporario();
            KDrabevex operITemporario = GetOperITemporario();
            KDrabevex operFTemporario = GetOperFTemporario();

            // A disabled range passes quantity 0 even when a quantity is configured; e.g. M
            // disabled with 10 stored still sends 0, while its start operand is passed anyway.
            int qtdOperMTemporarios;
            if (IsOperMHabilitado)
                qtdOperMTemporarios = GetQtdOperMTemporarios();
            else
                qtdOperMTemporarios = 0;

            int qtdOperITemporarios;
            if (IsOperIHabilitado)
                qtdOperITemporarios = GetQtdOperITemporarios();
            else
                qtdOperITemporarios = 0;

            int qtdOperFTemporarios;
            if (IsOperFHabilitado)
                qtdOperFTemporarios = GetQtdOperFTemporarios();
            else
                qtdOperFTemporarios = 0;

            // The first boolean tells the compiler whether the module is a Funcao; a Procedimento
            // passes false.
            KLinguagemST LingST = KLinguagemST.GerarModuloPara80251(
                strNome,
                strCodigoEntrada,
                strNomeCpu,
                GetTipoModulo() == TipoModulo.Funcao,
                operDiagnostico,
                operMTemporario,
                operITemporario,
                operFTemporario,
                qtdOperMTemporarios,
                qtdOperITemporarios,
                qtdOperFTemporarios
            );
            byACodigoBinario = LingST.CodigoBinario;
            erros = LingST.ErrosCompilacao;

            // Cleared before refilling, so entries from a previous compilation never mix with this
            // one.
            m_xrefLista.ZerarLista();

            // Symbol entries are added only after a successful compilation; after a failed one the
            // list holds only the range entries added below.
            if (LingST.IsCompilacaoOK)
            {
                foreach (Simbolo s in LingST.Simbolos)
                {
                    if (s.EhDrabevex)
                    {
                        // The range length is the element count of the symbol's data type, so an
                        // array symbol covers all its elements.
                        KFaixaDrabevex faixa = new KFaixaDrabevex(s.Drabevex, s.DataType.Elementos);
                        KXRefUnit.TipoAcesso tipo = KXRefUnit.TipoAcesso.taAcessoIndefinido;
                        switch (s.AcessoRealizado)
                        {
                            case Acesso.SomenteLeitura:
                                tipo = KXRefUnit.TipoAcesso.taAcessoLeitura;
                                break;
                            case Acesso.SomenteEscrita:
                                tipo = KXRefUnit.TipoAcesso.taAcessoEscrita;
                                break;
                            // Read-write access is recorded as a write; any access value not
                            // listed keeps taAcessoIndefinido.
                            case Acesso.LeituraEscrita:
                                tipo = KXRefUnit.TipoAcesso.taAcessoEscrita;
                                break;
                        }

                        KXRefUnitST ocorrST = new KXRefUnitST();
                        ocorrST.SetLinha(s.CoordDeclaracao.LinhaInicio);
                        ocorrST.SetColuna(s.CoordDeclaracao.ColunaInicio);
                        ocorrST.SetObsDetalhe(s.NomeCompleto);
                        ocorrST.SetTipoAcesso(tipo);
                        ocorrST.SetFaixaDrabevex(faixa);
                        m_xrefLista.Add(ocorrST);
                    }
                }
            }

            InserirXRefParaFaixa(GetFaixaOperMTemporario(), KXRefUnitST.LocalModulo.DrabevexTemporario);
            InserirXRefParaFaixa(GetFaixaOperITemporario(), KXRefUnitST.LocalModulo.DrabevexTemporario);
            InserirXRefParaFaixa(GetFaixaOperFTemporario(), KXRefUnitST.LocalModulo.DrabevexTemporario);
            // The diagnostic range is always added, since GetFaixaOperDiagnosticos never returns
            // null; disabled temporary ranges are skipped inside InserirXRefParaFaixa.
            InserirXRefParaFaixa(GetFaixaOperDiagnosticos(), KXRefUnitST.LocalModulo.DrabevexDiagnostico);

            // Handlers receive the same error array that is returned through erros.
            if (m_eventoQuandoVerificar != null)
                m_eventoQuandoVerificar(this, new QuandoVerificarEventArgs(erros));
            return LingST.IsCompilacaoOK;
        }

        /// <summary>
        /// Adds one write entry covering a whole range, tagged with where in the module it belongs,
        /// with no line or column set. A null range, as returned for a disabled temporary range,
        /// adds nothing.
        /// </summary>
        private void InserirXRefParaFaixa(KFaixaDrabevex faixa, KXRefUnitST.LocalModulo localModulo)
        {
            if(faixa != null)
            {
                KXRefUnitST o = new KXRefUnitST();
                o.SetFaixaDrabevex(faixa);
                o.SetTipoAcesso(KXRefUnitST.TipoAcesso.taAcessoEscrita);
                o.SetLocalModulo(localModulo);
                m_xrefLista.Add(o);
            }

        }

        /// <summary>
        /// Same as Compilar with the binary discarded, so it has all of Compilar's side effects,
        /// including the event.
        /// </summary>
        public bool Verificar(out Erro[] erros, out ListaDeTags listaTagsUsadas,
                                                out ListaDeTags listaVarUsadas)
        {
            byte[] byACodigoBinario;
            return Compilar(out byACodigoBinario, out erros, out listaTagsUsadas,
                                                   out listaVarUsadas);
        }

        /// <summary>
        /// These four properties read the config register on each access, so they throw when that
        /// register is missing.
        /// </summary>
        public KConsisteDrabevex ConsisteOperDiag
        {
            get { return getRegFtLingSTConfig().ConsisteOperDiag; }
        }

        public KConsisteDrabevex ConsisteOperMTemp
        {
            get { return getRegFtLingSTConfig().ConsisteOperMTemp; }
        }

        public KConsisteDrabevex ConsisteOperITemp
        {
            get { return getRegFtLingSTConfig().ConsisteOperITemp; }
        }

        public KConsisteDrabevex ConsisteOperFTemp
        {
            get { return getRegFtLingSTConfig().ConsisteOperFTemp; }
        }

        #endregion

        #region Acessar Footer

        /// <summary>
        /// The getters throw a plain Exception when the register is missing, and the setters throw
        /// ArgumentException when the footer refuses it; nothing in this class catches either.
        /// </summary>
        private KRegFtStatus getRegFtStatus()
        {
            KRegFooter reg;
            if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegStatus, out reg))
                return (KRegFtStatus)reg;
            else
                throw new System.Exception();
        }

        private KRegFtLinguagemST getRegFtLinguagemST()
        {
            KRegFooter reg;
            if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegLinguagemST, out reg))
                return (KRegFtLinguagemST)reg;
            else
                throw new System.Exception();
        }

        private KRegFtLingSTConfig getRegFtLingSTConfig()
        {
            KRegFooter reg;
            if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegLinguagemSTConfig, out reg))
                return (KRegFtLingSTConfig)reg;
            else
                throw new System.Exception();
        }

        private void setRegFtLingSTConfig(KRegFtLingSTConfig reg)
        {
            if (!m_footer.SetRegistro(reg))
                throw new System.ArgumentException();
        }

        private void setRegFtStatus(KRegFtStatus reg)
        {
            if (!m_footer.SetRegistro(reg))
                throw new System.ArgumentException();
        }

        #endregion Acessar Footer

        #region Propriedades de Drabevexs

        /// <summary>
        /// Get-change-set pattern shared by the operand setters: the register is written back even
        /// when its own setter refused the value, and only success marks the module modified.
        /// </summary>
        public bool SetOperDiagnostico(KDrabevex operDiag)
        {
            //não existe qtd de oper de diagnosticos
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            bool sucesso = reg.SetOperDiagnostico(operDiag);
            setRegFtLingSTConfig(reg);
            if (sucesso)
            {
                base.SetModificado(true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The start operand, quantity and enabled flag are stored together;
        /// GetFaixaOperMTemporario and Compilar read all three back.
        /// </summary>
        public bool SetOperMTemporario(KDrabevex operTemp, byte byQuantidade, bool ehHabilidado)
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            bool sucesso = reg.SetOperMTemporario(operTemp, byQuantidade, ehHabilidado);
            setRegFtLingSTConfig(reg);
            if (sucesso)
            {
                base.SetModificado(true);
                return true;
            }
            return false;
        }

        public bool SetOperITemporario(KDrabevex operTemp, byte byQuantidade, bool ehHabilidado)
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            bool sucesso = reg.SetOperITemporario(operTemp, byQuantidade, ehHabilidado);
            setRegFtLingSTConfig(reg);
            if (sucesso)
            {
                base.SetModificado(true);
                return true;
            }
            return false;
        }

        public bool SetOperFTemporario(KDrabevex operTemp, byte byQuantidade, bool ehHabilidado)
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            bool sucesso = reg.SetOperFTemporario(operTemp, byQuantidade, ehHabilidado);
            setRegFtLingSTConfig(reg);
            if (sucesso)
            {
                base.SetModificado(true);
                return true;
            }
            return false;
        }

        public KDrabevex GetOperDiagnostico()
        {
            //não existe qtd de oper de diagnosticos
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            return reg.OperDiagnostico;
        }

        public KDrabevex GetOperMTemporario()
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            return reg.OperMTemporario;
        }

        public KDrabevex GetOperITemporario()
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            return reg.OperITemporario;
        }

        public KDrabevex GetOperFTemporario()
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            return reg.OperFTemporario;
        }

        public byte GetQtdOperMTemporarios()
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            return reg.QtdOperMTemporarios;
        }

        public byte GetQtdOperITemporarios()
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            return reg.QtdOperITemporarios;
        }

        public byte GetQtdOperFTemporarios()
        {
            KRegFtLingSTConfig reg = getRegFtLingSTConfig();
            return reg.QtdOperFTemporarios;
        }

        /// <summary>
        /// The diagnostic range always has length 5 and is built whether or not anything is
        /// configured, unlike the temporary ranges below.
        /// </summary>
        public KFaixaDrabevex GetFaixaOperDiagnosticos()
        {
            return new KFaixaDrabevex(GetOperDiagnostico(), 5);
        }

        /// <summary>
        /// Returns null when the M range is disabled; when enabled with start %M0000 and quantity
        /// 10, it builds a range from those two values.
        /// </summary>
        public KFaixaDrabevex GetFaixaOperMTemporario()
        {
            return (IsOperMHabilitado) ? new KFaixaDrabevex(GetOperMTemporario(), GetQtdOperMTemporarios()) : null;
      }

        public KFaixaDrabevex GetFaixaOperITemporario()
        {
            return (IsOperIHabilitado) ? new KFaixaDrabevex(GetOperITemporario(), GetQtdOperITemporarios()) : null;
        }

        public KFaixaDrabevex GetFaixaOperFTemporario()
        {
            return (IsOperFHabilitado) ? new KFaixaDrabevex(GetOperFTemporario(), GetQtdOperFTemporarios()) : null;
        }

        /// <summary>
        /// Read from the config register on every access; Compilar and the range getters both
        /// depend on it.
        /// </summary>
        public bool IsOperMHabilitado
        {
            get { return getRegFtLingSTConfig().IsOperMHabilitado; }
        }

        public bool IsOperIHabilitado
        {
            get { return getRegFtLingSTConfig().IsOperIHabilitado; }
        }

        public bool IsOperFHabilitado
        {
            get { return getRegFtLingSTConfig().IsOperFHabilitado; }
        }

        #endregion 

        #region Código Fonte ST

        /// <summary>
        /// Decompresses the stored source, giving an empty string when nothing is stored. When the
        /// module is password protected and the right password has not been given to this instance,
        /// a fixed message replaces the source. Callers, Compilar included, then get that text
        /// instead.
        /// </summary>
        public string GetCodigoFonteST()
        {
            KRegFtLinguagemST regst= getRegFtLinguagemST();
            byte [] byAByteZipado = regst.GetBytesRegistroLinguagemST();

            string strOut = "";
            if(byAByteZipado.Length > 0)
                unzipString(byAByteZipado, out strOut);
            else
                strOut = "";

            if (IsProtegidoPorSenha() && !IsSenhaCorretaInformada())
                return "Módulo protegido por senha, leitura não autorizada";

            return strOut;
        }

        /// <summary>
        /// Compresses and stores the text and marks the module modified only if the footer accepts
        /// the register; on refusal it returns false rather than throwing.
        /// </summary>
        public bool SetCodigoFonteST(string strCodigoFonteST)
        {
            KRegFtLinguagemST regst = getRegFtLinguagemST();
            byte[] byAByteZipado;
            zipString(strCodigoFonteST, out byAByteZipado);
            regst.SetBytesRegistroLinguagemST(byAByteZipado);
            if (m_footer.SetRegistro(regst))
            {
                base.SetModificado(true);
                return true;    
            }
            return false;
        }

        #endregion Código Fonte ST

        #region Manipulação de evento da classe KModuloST indicando um QuandoCompilar

        /// <summary>
        /// The custom accessors forward to m_eventoQuandoVerificar, which Compilar raises after
        /// each compilation, including those run through Verificar and MontarEspecializado.
        /// </summary>
        public event EventoQuandoVerificar QuandoVerificarModulo
        {
            add
            {
                m_eventoQuandoVerificar += value;
            }
            remove
            {
                m_eventoQuandoVerificar -= value;
            }
        }  

        public delegate void EventoQuandoVerificar(object sender, QuandoVerificarEventArgs e);

        // Aqui criamos a classe que carregará os parametros passado no momento em que algum
        // método chamar o evento para que os "receivers" possam ler os parametros passados.
        public class QuandoVerificarEventArgs : EventArgs
        {
            private readonly Erro[] m_AErros;

            public QuandoVerificarEventArgs(Erro[] AErros)
            {
                m_AErros = AErros;
            }
            public Erro[] Erros
            {
                get { return m_AErros; }
            }
        }

        readonly ArrayList m_listaEventosVerificacao = new ArrayList();
        /// <summary>
        /// Backing delegate for QuandoVerificarModulo; it is null until a handler is added, which
        /// is why Compilar checks it before raising.
        /// </summary>
        EventoQuandoVerificar m_eventoQuandoVerificar;

        #endregion
        #endregion
    }
}
