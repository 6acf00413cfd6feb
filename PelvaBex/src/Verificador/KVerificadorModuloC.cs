/*
 * Checks a configuration module and its registers, appending each finding to a
 * KListaDeOcorrVerificacao. Verificar first cross-references the operands used by the whole module
 * and reports those it does not declare. It then hands the same cross-reference list to an operand
 * range check, compares allocated operand memory with the limits of the module's CPU, and finally
 * lets every register verify itself. VerificarRegistroEthernet runs the same undeclared-operand
 * check on the Ethernet bus register alone and is called separately. Register lookups by ID go
 * through a private copy of the register list taken at construction.
 */
using System;
using System.Collections;
using PelvaBex.Registro.ModuloC;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Verificador
{
    public class KVerificadorModuloC
    {
        private ArrayList m_ListaRegistros;

        private PelvaBex.ModuloSW.KModuloConfiguracao m_modulo;

        //Construtor da Classe
        public KVerificadorModuloC(PelvaBex.ModuloSW.KModuloConfiguracao modulo, ArrayList listaRegistro)
        {
            // ArrayList.Clone copies the list but not its elements. Later changes to the caller's
            // list therefore do not change which registers are checked, while the register objects
            // themselves stay shared.
            m_ListaRegistros = (ArrayList)listaRegistro.Clone();
            m_modulo = modulo;
        }

        /// <summary>
        /// Cross-references only the operands used by the module's Ethernet bus register and
        /// reports each one the module does not declare as an error on that use's screen. It then
        /// runs the register's own verification.
        /// </summary>
        public void VerificarRegistroEthernet(KListaDeOcorrVerificacao ocorrLista)
        {
            KOcorrVerificacaoUnitModC pOcorrCorrente = new KOcorrVerificacaoUnitModC();
            pOcorrCorrente.SetModulo(m_modulo.GetNome());
            pOcorrCorrente.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            KXRefLista XrefDrabevexs = new KXRefLista();
            KRegInterfaceEthernet regEthernet = null;
            // A module without an Ethernet bus register produces no occurrences at all, not even
            // from the register's own check.
            if (!m_modulo.GetBarramentoEthernet(ref regEthernet)) return;
            regEthernet.ReferenciaCruzada(XrefDrabevexs);
            KXRefUnitModC pXrefUnit;
            int qtdOcorr = XrefDrabevexs.GetQtdOcorrencias();
            for( int i=0; i<qtdOcorr; i++ )
            {
                pXrefUnit = (KXRefUnitModC)XrefDrabevexs.GetOcorrencia(i);
                if( !m_modulo.IsDrabevexDeclarado( pXrefUnit.GetFaixaDrabevex() ) )
                {
                    pOcorrCorrente.SetTela( pXrefUnit.GetTela() );
                    String str = pXrefUnit.GetObservacao() + " " + String.Format( KStringTable.GetInstance().GetString("IDS_ERRO_DRABEVEX_NAO_DECLARADO"), pXrefUnit.GetFaixaDrabevex().ToString());
                    pOcorrCorrente.SetDescricao(str);
                    ocorrLista.Add((KOcorrVerificacaoUnit)pOcorrCorrente);
                }
            }
            regEthernet.VerificarRegistro( ocorrLista );
        }

        /// <summary>
        /// The checks run in this order: operand declarations with the range check, then memory
        /// limits, then each register's own check. Every step only appends to ocorrLista and none
        /// stops the later ones.
        /// </summary>
        public void Verificar(KListaDeOcorrVerificacao ocorrLista)
        {
            verificarDeclaracaoDrabevexsTodoModuloC(ocorrLista);
            verificarQuantidadeDrabevexs(ocorrLista);

            foreach (KRegistro reg in m_ListaRegistros)
            {
                reg.VerificarRegistro(ocorrLista);
            }
            KOcorrVerificacaoUnitModC pOcorrCorrente = new KOcorrVerificacaoUnitModC();
            pOcorrCorrente.SetModulo(m_modulo.GetNome());
        }

        private void verificarDeclaracaoDrabevexsTodoModuloC(KListaDeOcorrVerificacao ocorrLista)
        {
            KOcorrVerificacaoUnitModC pOcorrCorrente = new KOcorrVerificacaoUnitModC();
            pOcorrCorrente.SetModulo(m_modulo.GetNome());
            pOcorrCorrente.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            KXRefLista XrefDrabevexs = new KXRefLista();
            m_modulo.ReferenciaCruzada(XrefDrabevexs);
            KXRefUnitModC pXrefUnit;
            int qtdOcorr = XrefDrabevexs.GetQtdOcorrencias();
            for( int i=0; i<qtdOcorr; i++ )
            {
                pXrefUnit = (KXRefUnitModC)XrefDrabevexs.GetOcorrencia(i);
                if( !m_modulo.IsDrabevexDeclarado( pXrefUnit.GetFaixaDrabevex() ) )
                {
                    pOcorrCorrente.SetTela( pXrefUnit.GetTela() );
                    String str = pXrefUnit.GetObservacao() + " " + String.Format( KStringTable.GetInstance().GetString("IDS_ERRO_DRABEVEX_NAO_DECLARADO"), pXrefUnit.GetFaixaDrabevex().ToString());
                    pOcorrCorrente.SetDescricao(str);
                    ocorrLista.Add((KOcorrVerificacaoUnit)pOcorrCorrente);
                }
            }
            // Reuses the cross-reference list built above, so the range check sees exactly the
            // operand uses just checked for declaration.
            verificarCruzamentoFaixasOper(ocorrLista,XrefDrabevexs);
        }

        private void verificarCruzamentoFaixasOper(KListaDeOcorrVerificacao ocorrLista, KXRefLista xrefLista)
        {
            KListaVerificaCruzamentoOper ver = new KListaVerificaCruzamentoOper();
            
            ver.Add(xrefLista);
            ver.Verificar(ocorrLista);
        }

        /// <summary>
        /// Compares the bytes allocated to operands, and those allocated to retentive operands,
        /// against the limits for the module's CPU type. It reports one error per exceeded limit,
        /// on the operand declaration screen. Nothing is checked when the module has no operands
        /// register.
        /// </summary>
        private void verificarQuantidadeDrabevexs(KListaDeOcorrVerificacao ocorrLista)
        {
            KOcorrVerificacaoUnitModC	pOcorrCorrente = new KOcorrVerificacaoUnitModC();
            pOcorrCorrente.SetModulo(m_modulo.GetNome());

            PelvaBex.Registro.ModuloC.KRegistro pListaReg = null;
            PelvaBex.Registro.ModuloC.KRegistroDrabevexs pRegOper = null;
            if( getReferenciaRegistro(PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC.idRegDrabevexs, ref pListaReg) )
            {
                pRegOper = (PelvaBex.Registro.ModuloC.KRegistroDrabevexs)pListaReg;
                pOcorrCorrente.SetTela( KTelasModCMToolXE.TelasModuloC.tmcDeclaracaoDrabevexs );

                // Only a strictly greater count fails. With a limit of 1000 bytes, 1000 allocated
                // passes and 1001 gives the memory-exceeded error naming the CPU.
                if (pRegOper.GetQtdBytesAlocadosDrabevexs() > KTipoCpu.GetMaxBytesDrabevexs(m_modulo.GetTipoCpu()) )
                {
                    pOcorrCorrente.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                    pOcorrCorrente.SetDescricao(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_MEMORIA_DRABEVEXS_EXCEDIDA"),KTipoCpu.GetNomeCpu(m_modulo.GetTipoCpu())));
                    ocorrLista.Add((KOcorrVerificacaoUnit)pOcorrCorrente);
                }

                if (pRegOper.GetQtdBytesAlocadosOperRetentivos() > KTipoCpu.GetMaxDrabevexsRetentivos( m_modulo.GetTipoCpu() ) )
                {
                    pOcorrCorrente.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
                    pOcorrCorrente.SetDescricao(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_MEMORIA_DRABEVEXS_RETENTIVOS_EXCEDIDA"),KTipoCpu.GetNomeCpu(m_modulo.GetTipoCpu())));
                    ocorrLista.Add((KOcorrVerificacaoUnit)pOcorrCorrente);
                }
            }
        }

        /// <summary>
        /// Puts the first register with the given ID into reg and returns true. When none matches,
        /// it leaves reg untouched and returns false.
        /// </summary>
        private bool getReferenciaRegistro(PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC idReg, ref PelvaBex.Registro.ModuloC.KRegistro reg)
        {
            int indice = ExisteRegistro(idReg);
            if( indice != -1 )
            {
                reg = (PelvaBex.Registro.ModuloC.KRegistro)m_ListaRegistros[indice];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Linear search of the copied register list that returns the index of the first register
        /// whose ID matches, or -1.
        /// </summary>
        private int ExisteRegistro(PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC  idReg)
        {
            for( int i=0; i < m_ListaRegistros.Count;i++)
            {
                if( ((PelvaBex.Registro.ModuloC.KRegistro)m_ListaRegistros[i]).GetIDRegistro() == idReg )
                    return i;
            }
            return -1;
        }
    }
}
