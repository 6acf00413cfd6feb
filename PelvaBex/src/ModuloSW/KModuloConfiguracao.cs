/*
 * Configuration module C (C-xxx.000). Its body is the list of module C registers, written one after
 * another right after the 16-byte header as ID, length and body (KRegistro.Monta), and read back by
 * ID (KRegistro.Desmonta); a register the file does not carry is left out of the module. A new module
 * carries the operand declarations, general options, communication, Modbus master and slave, the
 * Ethernet interfaces and the bus register of its CPU family. A CPU change goes to every register,
 * and the bus register is replaced when the family changes. Cross-reference, operand substitution and
 * verification (through KVerificadorModuloC) run over every register.
 */
using System.Collections;
using Drabevex;
using PelvaBex.Barramento;
using PelvaBex.Registro.ModuloC;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.ModuloSW
{
    public class KModuloConfiguracao : KModulo
    {
        // Registros do modulo C, na ordem em que sao montados.
        private ArrayList m_listaRegistros = new ArrayList();

        public KModuloConfiguracao()
        {
            SetTipoModulo(KModulo.TipoModulo.Configuracao);
            m_listaRegistros.Add(new KRegistroDrabevexs());
            m_listaRegistros.Add(new KRegistroGeral());
            m_listaRegistros.Add(new KRegistroComunicacao());
            m_listaRegistros.Add(new KRegistroModBusMestre());
            m_listaRegistros.Add(new KRegistroModBusEscravo());
            m_listaRegistros.Add(criaBarramento(getIDBarramento(GetTipoCpu())));
            m_listaRegistros.Add(new KRegInterfaceEthernet());
        }

        #region Montar/Desmontar

        /// <summary>
        /// Monta os registros em sequencia a partir de iPos.
        /// </summary>
        protected override int MontarEspecializado(ref byte[] pby, int iPos)
        {
            return MontarRegistros(m_listaRegistros, ref pby, iPos);
        }

        internal static int MontarRegistros(ArrayList listaRegistros, ref byte[] pby, int iPos)
        {
            foreach (KRegistro reg in listaRegistros)
            {
                iPos = reg.Monta(ref pby, iPos);
            }
            return iPos;
        }

        /// <summary>
        /// Busca cada registro pelo seu ID. Retorna a posicao final do ultimo registro lido, ou 0
        /// se algum registro nao foi desmontado corretamente.
        /// </summary>
        protected override int DesmontarEspecializado(ref byte[] pby, int iPos)
        {
            return DesmontarRegistros(ref m_listaRegistros, ref pby, iPos);
        }

        internal static int DesmontarRegistros(ref ArrayList listaRegistros, ref byte[] pby, int iPos)
        {
            ArrayList listaLidos = new ArrayList();
            foreach (KRegistro reg in listaRegistros)
            {
                int iFim = reg.Desmonta(ref pby);
                if (iFim == KRegistro.RESULT_DESM_REG_NAO_ENCONTRADO)
                {
                    continue;
                }
                if (iFim == KRegistro.RESULT_DESM_ERRO)
                {
                    return 0;
                }
                listaLidos.Add(reg);
                if (iFim > iPos)
                {
                    iPos = iFim;
                }
            }
            listaRegistros = listaLidos;
            return iPos;
        }

        #endregion Montar/Desmontar

        #region Tarefas

        protected override void ReferenciaCruzadaEspecializada(KXRefLista xrefLista)
        {
            foreach (KRegistro reg in m_listaRegistros)
            {
                reg.ReferenciaCruzada(xrefLista);
            }
        }

        protected override void VerificarModuloEspecializado(KListaDeOcorrVerificacao ocorrLista)
        {
            KVerificadorModuloC verificador = new KVerificadorModuloC(this, m_listaRegistros);
            verificador.Verificar(ocorrLista);
        }

        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            foreach (KRegistro reg in m_listaRegistros)
            {
                reg.SubstituirDrabevex(opcoes);
            }
            SetModificado(true);
        }

        #endregion Tarefas

        #region Cpu

        /// <summary>
        /// Passa a CPU para todos os registros; o registro de barramento eh trocado pelo da
        /// familia da nova CPU.
        /// </summary>
        protected override bool SetTipoCpuEspecializado(KTipoCpu.CpuId IdCpu)
        {
            KRegistro.IDRegistrosModC idBarramento = getIDBarramento(IdCpu);
            for (int i = 0; i < m_listaRegistros.Count; i++)
            {
                KRegistroBarramento barramento = m_listaRegistros[i] as KRegistroBarramento;
                if (barramento != null && barramento.GetIDRegistro() != idBarramento)
                {
                    m_listaRegistros[i] = criaBarramento(idBarramento);
                }
            }
            foreach (KRegistro reg in m_listaRegistros)
            {
                reg.SetTipoCpu(IdCpu);
            }
            return true;
        }

        public override bool ConverteTipoCpu(KTipoCpu.CpuId IdCpu)
        {
            if (GetTipoCpu() == IdCpu)
            {
                return true;
            }
            SetTipoCpu(IdCpu);
            SetModificado(true);
            return true;
        }

        // Registro de barramento de cada familia de CPU.
        private static KRegistro.IDRegistrosModC getIDBarramento(KTipoCpu.CpuId IdCpu)
        {
            switch (KTipoCpu.GetFamiliaCpu(IdCpu))
            {
                case KTipoCpu.FamiliaCpu.seriePO:
                    return KRegistro.IDRegistrosModC.idRegBarramentoPonto;
                case KTipoCpu.FamiliaCpu.serieGR:
                    return KRegistro.IDRegistrosModC.idRegBarramentoGrano;
                case KTipoCpu.FamiliaCpu.serieIxmeria:
                    return KRegistro.IDRegistrosModC.idRegBarramentoIxmeria;
                default:
                    return KRegistro.IDRegistrosModC.idRegBarramentoAL3000;
            }
        }

        private static KRegistroBarramento criaBarramento(KRegistro.IDRegistrosModC idBarramento)
        {
            switch (idBarramento)
            {
                case KRegistro.IDRegistrosModC.idRegBarramentoPonto:
                    return new KRegBarramentoPonto();
                case KRegistro.IDRegistrosModC.idRegBarramentoGrano:
                    return new KRegBarramentoGrano();
                case KRegistro.IDRegistrosModC.idRegBarramentoIxmeria:
                    return new KRegBarramentoIxmeria();
                default:
                    return new KRegBarramentoAL3000();
            }
        }

        #endregion Cpu

        #region Acesso aos registros

        /// <summary>
        /// Obtem o registro do modulo com o ID informado (o proprio registro, nao uma copia).
        /// </summary>
        public bool GetRegistro(KRegistro.IDRegistrosModC idRegistro, ref KRegistro registro)
        {
            foreach (KRegistro reg in m_listaRegistros)
            {
                if (reg.GetIDRegistro() == idRegistro)
                {
                    registro = reg;
                    return true;
                }
            }
            return false;
        }

        public bool GetBarramento(out KRegistroBarramento barramento)
        {
            barramento = null;
            foreach (KRegistro reg in m_listaRegistros)
            {
                barramento = reg as KRegistroBarramento;
                if (barramento != null)
                {
                    return true;
                }
            }
            return false;
        }

        public bool GetBarramentoEthernet(ref KRegInterfaceEthernet regEthernet)
        {
            KRegistro reg = null;
            if (!GetRegistro(KRegistro.IDRegistrosModC.idRegInterfaceEthernet, ref reg))
            {
                return false;
            }
            regEthernet = (KRegInterfaceEthernet)reg;
            return true;
        }

        /// <summary>
        /// Troca o registro das interfaces Ethernet (ou o acrescenta, se o modulo nao o tem).
        /// </summary>
        public bool SetBarramentoEthernet(KRegInterfaceEthernet regEthernet)
        {
            KRegistro regNovo = regEthernet.Clone();
            regNovo.SetTipoCpu(GetTipoCpu());
            for (int i = 0; i < m_listaRegistros.Count; i++)
            {
                if (((KRegistro)m_listaRegistros[i]).GetIDRegistro() == KRegistro.IDRegistrosModC.idRegInterfaceEthernet)
                {
                    m_listaRegistros[i] = regNovo;
                    SetModificado(true);
                    return true;
                }
            }
            m_listaRegistros.Add(regNovo);
            SetModificado(true);
            return true;
        }

        public bool GetDeclaracaoDrabevexs(ref KRegistroDrabevexs regDrabevexs)
        {
            KRegistro reg = null;
            if (!GetRegistro(KRegistro.IDRegistrosModC.idRegDrabevexs, ref reg))
            {
                return false;
            }
            regDrabevexs = (KRegistroDrabevexs)reg;
            return true;
        }

        /// <summary>
        /// Um drabevex eh declarado pela declaracao de drabevexs ou, no caso dos octetos e
        /// reles, pelo barramento.
        /// </summary>
        public bool IsDrabevexDeclarado(KFaixaDrabevex fop)
        {
            KRegistroDrabevexs regDrabevexs = null;
            if (GetDeclaracaoDrabevexs(ref regDrabevexs) && regDrabevexs.IsDrabevexDeclarado(fop))
            {
                return true;
            }
            KRegistroBarramento barramento;
            if (GetBarramento(out barramento) && barramento.IsDrabevexDeclarado(fop))
            {
                return true;
            }
            return false;
        }

        #endregion Acesso aos registros
    }
}
