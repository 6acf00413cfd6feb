/*
 * Module whose body is kept as it came from the file: the bytes between the header (with its
 * parameter block) and the footer are neither decoded nor changed, and Montar writes them back in
 * the same place. The factory also uses it to read only the header, language and assembly type of
 * any module file before it creates the matching class.
 */
using Drabevex;
using PelvaBex.Footer;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Verificador;

namespace PelvaBex.ModuloSW
{
    public class KModuloAssembly : KModulo
    {
        // Corpo do modulo, tal como lido do arquivo.
        private byte[] m_pbyCorpo = new byte[0];

        public KModuloAssembly()
        {
        }

        /// <summary>
        /// Copia o corpo guardado a partir de iPos e retorna a posicao seguinte.
        /// </summary>
        protected override int MontarEspecializado(ref byte[] pby, int iPos)
        {
            for (int i = 0; i < m_pbyCorpo.Length; i++)
            {
                pby[iPos++] = m_pbyCorpo[i];
            }
            return iPos;
        }

        /// <summary>
        /// O corpo vai de iPos ate o inicio do footer (ou ate o fim do modulo quando nao ha
        /// footer, caso dos modulos VHDL).
        /// </summary>
        protected override int DesmontarEspecializado(ref byte[] pby, int iPos)
        {
            int iFim = KRegFtStatus.PosicaoInicialFooter(pby);
            if (iFim == 0 || GetTipoLinguagem() == KModulo.TipoLinguagem.VHDL)
            {
                iFim = KCabecalhoModulo.GetTamanhoModulo(pby);
            }
            if (iFim < iPos)
            {
                return 0;
            }
            m_pbyCorpo = new byte[iFim - iPos];
            for (int i = 0; i < m_pbyCorpo.Length; i++)
            {
                m_pbyCorpo[i] = pby[iPos + i];
            }
            return iFim;
        }

        /// <summary>
        /// Corpo opaco: sem drabevexs conhecidos.
        /// </summary>
        protected override void ReferenciaCruzadaEspecializada(KXRefLista xrefLista)
        {
        }

        protected override void VerificarModuloEspecializado(KListaDeOcorrVerificacao ocorrLista)
        {
        }

        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
        }

        protected override bool SetTipoCpuEspecializado(KTipoCpu.CpuId IdCpu)
        {
            return true;
        }

        public override bool ConverteTipoCpu(KTipoCpu.CpuId IdCpu)
        {
            if (GetTipoCpu() == IdCpu)
            {
                return true;
            }
            m_cabecalho.SetTipoCpu(IdCpu);
            SetModificado(true);
            return true;
        }
    }
}
