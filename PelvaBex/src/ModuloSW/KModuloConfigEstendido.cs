/*
 * Extended configuration module (numbers 3 to 9, written to disk as an execution module). Its body
 * is a list of second-revision registers laid out like those of module C (ID, length, body after
 * the 16-byte header) and read back by ID. The registers it carries are those KTipoCpu allows for
 * its CPU, each with its companion: the Profibus register of the CPU with the register of Profibus
 * module names, and the display screens with their navigation keys, besides the display fields.
 */
using System.Collections;
using Drabevex;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Registro.ModCEstendido;
using PelvaBex.Registros.ModCEstendido;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.ModuloSW
{
    public class KModuloConfigEstendido : KModulo
    {
        // Registros do modulo, na ordem em que sao montados.
        private ArrayList m_listaRegistros = new ArrayList();

        public KModuloConfigEstendido()
        {
            SetTipoModulo(KModulo.TipoModulo.ConfigurcaoEstendido);
            alocarRegistros(GetTipoCpu());
        }

        #region Montar/Desmontar

        protected override int MontarEspecializado(ref byte[] pby, int iPos)
        {
            return KModuloConfiguracao.MontarRegistros(m_listaRegistros, ref pby, iPos);
        }

        /// <summary>
        /// Busca pelo ID cada registro permitido; os que o arquivo nao tem saem do modulo.
        /// </summary>
        protected override int DesmontarEspecializado(ref byte[] pby, int iPos)
        {
            return KModuloConfiguracao.DesmontarRegistros(ref m_listaRegistros, ref pby, iPos);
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
            foreach (KRegistro reg in m_listaRegistros)
            {
                reg.VerificarRegistro(ocorrLista);
            }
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

        protected override bool SetTipoCpuEspecializado(KTipoCpu.CpuId IdCpu)
        {
            alocarRegistros(IdCpu);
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

        /// <summary>
        /// Deixa no modulo os registros que a CPU permite: os que ja existem ficam como estao, os
        /// que faltam sao criados vazios e os demais saem.
        /// </summary>
        private void alocarRegistros(KTipoCpu.CpuId IdCpu)
        {
            ArrayList listaIds = new ArrayList();
            foreach (KRegistro.IDRegistrosModC idReg in KTipoCpu.ListaModuloCEstendidoOK(IdCpu))
            {
                listaIds.Add(idReg);
                switch (idReg)
                {
                    case KRegistro.IDRegistrosModC.idRegC2ProfibusAL:
                    case KRegistro.IDRegistrosModC.idRegC2ProfibusPonto:
                        listaIds.Add(KRegistro.IDRegistrosModC.idRegNomeModulosProfibus);
                        break;
                    case KRegistro.IDRegistrosModC.idRegC2TelasIxmeria:
                        listaIds.Add(KRegistro.IDRegistrosModC.idRegC2NavegacaoTeclas);
                        break;
                }
            }

            ArrayList listaNova = new ArrayList();
            foreach (KRegistro.IDRegistrosModC idReg in listaIds)
            {
                KRegistro reg = null;
                if (!GetRegistro(idReg, ref reg))
                {
                    reg = criaRegistro(idReg);
                }
                listaNova.Add(reg);
            }
            m_listaRegistros = listaNova;
        }

        private static KRegistro criaRegistro(KRegistro.IDRegistrosModC idReg)
        {
            switch (idReg)
            {
                case KRegistro.IDRegistrosModC.idRegC2ProfibusAL:
                    return new KRegProfibusAL3406();
                case KRegistro.IDRegistrosModC.idRegC2ProfibusPonto:
                    return new KRegProfibusPO4053();
                case KRegistro.IDRegistrosModC.idRegNomeModulosProfibus:
                    return new KRegNomeModProfibus();
                case KRegistro.IDRegistrosModC.idRegC2CamposIxmeria:
                    return new KRegCamposSt();
                case KRegistro.IDRegistrosModC.idRegC2TelasIxmeria:
                    return new KRegTelasIxmeria();
                default:
                    return new KRegNavegCodTeclas();
            }
        }

        #endregion Cpu

        /// <summary>
        /// Obtem o registro do modulo com o ID informado (o proprio registro, nao uma copia).
        /// </summary>
        public bool GetRegistro(KRegistro.IDRegistrosModC idReg, ref KRegistro registro)
        {
            foreach (KRegistro reg in m_listaRegistros)
            {
                if (reg.GetIDRegistro() == idReg)
                {
                    registro = reg;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Nome da tela do modulo C estendido que edita o registro.
        /// </summary>
        public static string GetNomeTelaModCEstendido(KRegistro.IDRegistrosModC idReg)
        {
            switch (idReg)
            {
                case KRegistro.IDRegistrosModC.idRegC2ProfibusAL:
                    return "Profibus AL-3406";
                case KRegistro.IDRegistrosModC.idRegC2ProfibusPonto:
                    return "Profibus PO4053";
                case KRegistro.IDRegistrosModC.idRegC2TelasIxmeria:
                case KRegistro.IDRegistrosModC.idRegC2TelasIxmeriaCont:
                    return "Telas";
                case KRegistro.IDRegistrosModC.idRegC2CamposIxmeria:
                    return "Campos das Telas";
                case KRegistro.IDRegistrosModC.idRegC2NavegacaoTeclas:
                    return "Navegação de Teclas";
                case KRegistro.IDRegistrosModC.idRegNomeModulosProfibus:
                    return "Nomes dos Módulos Profibus";
                default:
                    return "";
            }
        }
    }
}
