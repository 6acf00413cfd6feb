/*
 * Holds a configuration's Ethernet interface modules in a list keyed by bus position. It converts
 * them to and from a binary buffer and checks which combinations are allowed. Each interface owns
 * an ordered list of sub-registers chosen by its kind. In the buffer, length-prefixed interface
 * records wrap length-prefixed sub-registers, and both levels write their contents first and then
 * back-patch a big-endian length. Getters hand out clones and setters store clones, so a caller
 * edits an interface or sub-register by getting it, changing it and setting it back. Every add,
 * replace or remove reruns configuraRedundancia, which makes the module after a teamed module
 * mirror its settings.
 */
using System.Text;
using System.Collections;

using Drabevex;
using PelvaBex.Barramento;
using PelvaBex.Verificador;
using PelvaBex.ReferenciaCruzada;

namespace PelvaBex.Registro.ModuloC
{
    /*============================================================================*/
    /*============================================================================*/
    public class KRegInterfaceEthernet : KRegistro
    {
        private static readonly int QTD_MAX_MODULOS_ETHERNET = 16;
        /// <summary>
        /// Holds KConfigInterfaceEthernet entries. AdicionaInterfaceEthernet refuses a duplicate
        /// bus position, so a position identifies one entry, and every lookup by position returns
        /// the first match.
        /// </summary>
        protected ArrayList m_ListaInterfaces = new ArrayList();

        public KRegInterfaceEthernet() : base() {}
        /// <summary>
        /// Runs the two cross-module checks first and then each interface's own checks. All
        /// findings end up in ocorrLista in that order.
        /// </summary>
        public override void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista)
        {
            verificarAlnetII(ocorrLista);
            verificarRedundancia(ocorrLista);

            foreach (KConfigInterfaceEthernet interfaceEthernet in m_ListaInterfaces)
            {
                // Each interface reports into a fresh list so its descriptions can be prefixed
                // before merging. Only KOcorrVerificacaoUnitModC entries are forwarded; any other
                // kind of occurrence in the temporary list is dropped.
                KListaDeOcorrVerificacao ocorrListaModulo = new KListaDeOcorrVerificacao();
                interfaceEthernet.VerificarInterface(ocorrListaModulo);
                for(int i = 0;i < ocorrListaModulo.GetQtdOcorrencias();++i)
                {
                    KOcorrVerificacaoUnitModC vu = ocorrListaModulo.GetOcorrencia(i) as KOcorrVerificacaoUnitModC;
                    if(vu != null)
                    {
                        // For a module at position 4, a description D becomes "Posição 4 - D", so
                        // the user can tell which module produced it.
                        string strDescricaoOriginal = string.Format("Posição {0} - {1}" ,interfaceEthernet.GetPosicaoBarramento(), vu.GetDescricao());
                        vu.SetDescricao(strDescricaoOriginal);
                        ocorrLista.Add(vu);
                    }
                }
            }
        }

        /// <summary>
        /// A teamed iePX3414 must be followed on the bus by a second iePX3414. The error points to
        /// the bus screen, and its message is formatted with the position of the module left
        /// without a partner.
        /// </summary>
        private void verificarRedundancia(KListaDeOcorrVerificacao ocorrLista)
        {
            KOcorrVerificacaoUnitModC vu = new KOcorrVerificacaoUnitModC();
            vu.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            vu.SetTela(KTelasModCMToolXE.TelasModuloC.tmcBarramento);
            
            foreach (KConfigInterfaceEthernet interfaceEthernet in m_ListaInterfaces)
            {
                if(interfaceEthernet.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.iePX3414)
                {
                    KSubRegRedundancia subRegRedundancia = interfaceEthernet.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia) as KSubRegRedundancia;
                    
                    if(subRegRedundancia != null && subRegRedundancia.IsNICTeamingHabilitado() == true)
                    {
                        // The partner is looked up only at position + 1. GetInterfaceEthernet
                        // returns null when nothing sits there, and that case counts as a missing
                        // partner too.
                        KConfigInterfaceEthernet moduloPosterior = GetInterfaceEthernet(interfaceEthernet.GetPosicaoBarramento() + 1);
                        if(moduloPosterior == null || moduloPosterior.GetIDInterface() != KConfigInterfaceEthernet.InterfaceEthernet.iePX3414)
                        {
                            string strMsgErro = KStringTable.GetInstance().GetString("IDS_ERRO_MODULO_REDUNDANTE_SOLITARIO");
                            string strMensagem = string.Format(strMsgErro, interfaceEthernet.GetPosicaoBarramento());
                            vu.SetDescricao(strMensagem);
                            ocorrLista.Add(vu);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the bus positions of each relevant kind and then reports four limits. There may
        /// be at most one ieAL3405 or iePX3412 in total, at most one iePX3414 with the protocol
        /// from IsProtocoloAlnetIIHabilitado enabled, and no such iePX3414 alongside an iePX3412 or
        /// alongside an ieAL3405. Errors point to the Ethernet screen.
        /// </summary>
        private void verificarAlnetII(KListaDeOcorrVerificacao ocorrLista)
        {
            ArrayList modulosAL3405 = new ArrayList();
            ArrayList modulosAL3412 = new ArrayList();
            ArrayList modulosAL3414Alnet2 = new ArrayList();

            foreach (KConfigInterfaceEthernet interfaceEthernet in m_ListaInterfaces)
            {
                switch (interfaceEthernet.GetIDInterface())
                {
                    case KConfigInterfaceEthernet.InterfaceEthernet.iePX3412:
                        modulosAL3412.Add(interfaceEthernet.GetPosicaoBarramento());
                        break;

                    case KConfigInterfaceEthernet.InterfaceEthernet.ieAL3405:
                        modulosAL3405.Add(interfaceEthernet.GetPosicaoBarramento());
                        break;

                    case KConfigInterfaceEthernet.InterfaceEthernet.iePX3414:
                        // An iePX3414 whose previous neighbour has NIC teaming enabled is the
                        // second half of a pair. It is skipped, so a teamed pair counts once
                        // toward the protocol limit.
                        KConfigInterfaceEthernet moduloAnterior = GetInterfaceEthernet(interfaceEthernet.GetPosicaoBarramento() - 1);
                        if(moduloAnterior != null)
                        { 
                            KSubRegRedundancia subRegRedundancia = moduloAnterior.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia) as KSubRegRedundancia;
                            if(subRegRedundancia != null && subRegRedundancia.IsNICTeamingHabilitado())
                                break;
                        }
                        
                        KSubRegParametrosGenericos subRegParametroGenericos = interfaceEthernet.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico) as KSubRegParametrosGenericos;
                        if(subRegParametroGenericos != null && subRegParametroGenericos.IsProtocoloAlnetIIHabilitado())
                            modulosAL3414Alnet2.Add(interfaceEthernet.GetPosicaoBarramento());
                        break;
                }
            }
                
            KOcorrVerificacaoUnitModC vu = new KOcorrVerificacaoUnitModC();
            vu.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
            vu.SetTela(KTelasModCMToolXE.TelasModuloC.tmcEthernet);

            // Counts the two kinds together: one ieAL3405 plus one iePX3412 gives 2 and raises the
            // error.
            if(modulosAL3405.Count + modulosAL3412.Count > 1)
            {
                string strQtdModulos = "";

                string strMsgErro = KStringTable.GetInstance().GetString("IDS_ERRO_MODULO_ETHERNET_MAIS_QUE_PERMITIDO");
                string strMensagem = string.Format(strMsgErro, "AL-3405 ou AL-3412", strQtdModulos);
                vu.SetDescricao(strMensagem);
                ocorrLista.Add(vu);
            }
            
            if(modulosAL3414Alnet2.Count > 1)
            {
                string strQtdModulos = "";
                // Builds the position list with a trailing separator. Positions 3 and 5 give "3,
                // 5, ". The boxed values are bytes because GetPosicaoBarramento returns byte, so
                // the byte loop variable unboxes them directly.
                foreach (byte byPosicaoModulo in modulosAL3414Alnet2)
                {
                    strQtdModulos = string.Format("{0}{1}, ", strQtdModulos, byPosicaoModulo);
                }

                string strMsgErro = KStringTable.GetInstance().GetString("IDS_ERRO_MODULO_ETHERNET_AL_3414_ALNET2_MAIS_QUE1");
                string strMensagem = string.Format(strMsgErro, "AL-3414", strQtdModulos);
                vu.SetDescricao(strMensagem);
                ocorrLista.Add(vu);
            }

            // Fires only when a protocol-enabled iePX3414 and an iePX3412 are both present. The
            // message receives the name and position list of each side.
            if (modulosAL3414Alnet2.Count > 0 && modulosAL3412.Count > 0)
            {
                string strQtdModulos1 = "";
                foreach (byte byPosicaoModulo in modulosAL3414Alnet2)
                {
                    strQtdModulos1 = string.Format("{0}{1}, ", strQtdModulos1, byPosicaoModulo);
                }

                string strQtdModulos2 = "";
                foreach (byte byPosicaoModulo in modulosAL3412)
                {
                    strQtdModulos2 = string.Format("{0}{1}, ", strQtdModulos2, byPosicaoModulo);
                }

                string strMsgErro = KStringTable.GetInstance().GetString("IDS_ERRO_MODULO_ETHERNET_COM_AL_3414_ALNET2");
                string strMensagem = string.Format(strMsgErro, "AL-3414", strQtdModulos1,"AL-3412", strQtdModulos2);
                vu.SetDescricao(strMensagem);
                ocorrLista.Add(vu);
            }

            // Same check as the one before, but against ieAL3405 positions.
            if (modulosAL3414Alnet2.Count > 0 && modulosAL3405.Count > 0)
            {
                string strQtdModulos1 = "";
                foreach (byte byPosicaoModulo in modulosAL3414Alnet2)
                {
                    strQtdModulos1 = string.Format("{0}{1}, ", strQtdModulos1, byPosicaoModulo);
                }

                string strQtdModulos2 = "";
                foreach (byte byPosicaoModulo in modulosAL3405)
                {
                    strQtdModulos2 = string.Format("{0}{1}, ", strQtdModulos2, byPosicaoModulo);
                }

                string strMsgErro = KStringTable.GetInstance().GetString("IDS_ERRO_MODULO_ETHERNET_COM_AL_3414_ALNET2");
                string strMensagem = string.Format(strMsgErro, "AL-3414", strQtdModulos1, "AL-3405", strQtdModulos2);
                vu.SetDescricao(strMensagem);
                ocorrLista.Add(vu);
            }
        }

        /// <summary>
        /// Collects each interface's cross-reference entries, prefixed with its bus position. It
        /// skips the second module of a teamed pair, whose settings were copied from the first, so
        /// the same operands are not listed twice.
        /// </summary>
        public override void ReferenciaCruzada(KXRefLista xrefLista)
        {
            foreach (KConfigInterfaceEthernet interfaceEthernet in m_ListaInterfaces)
            {
                if(interfaceEthernet.GetIDInterface() == KConfigInterfaceEthernet.InterfaceEthernet.iePX3414)
                {
                    // The pair test matches verificarAlnetII: the previous position holds a module
                    // whose redundancy sub-register has teaming enabled.
                    KConfigInterfaceEthernet moduloAnterior = GetInterfaceEthernet(interfaceEthernet.GetPosicaoBarramento() - 1);
                    if(moduloAnterior != null)
                    {
                        KSubRegRedundancia subRegRedundancia = moduloAnterior.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia) as KSubRegRedundancia;
                        if(subRegRedundancia != null && subRegRedundancia.IsNICTeamingHabilitado())
                            continue;
                    }
                }

                // A separate list lets the observations be rewritten before the entries join
                // xrefLista. Entries that are not KXRefUnitModC are dropped.
                KXRefLista lista = new KXRefLista();
                interfaceEthernet.ReferenciaCruzada(lista);

                // Faz a substitui##o da observa##o pra colocar a posi##o no backplane
                for(int i = 0; i < lista.GetQtdOcorrencias(); ++i)
                {
                    KXRefUnitModC ocorrencia = lista.GetOcorrencia(i) as KXRefUnitModC;
                    if(ocorrencia != null)
                    {
                        string strObsOriginal = string.Format("Posição {0} - {1}" ,interfaceEthernet.GetPosicaoBarramento(), ocorrencia.GetObservacao());
                        ocorrencia.SetObservacao(strObsOriginal);
                        xrefLista.Add(ocorrencia);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the replacement options to every interface, which in turn forwards them to
        /// every sub-register. Teamed secondaries are not skipped here.
        /// </summary>
        public override void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            foreach (KConfigInterfaceEthernet interfaceEthernet in m_ListaInterfaces)
            {
                interfaceEthernet.SubstituirDrabevex(opcoes);
            }
        }

        public override KRegistro.IDRegistrosModC GetIDRegistro()
        {
            return KRegistro.IDRegistrosModC.idRegInterfaceEthernet;
        }

        /// <summary>
        /// Reads a count byte followed by that many interface records, each laid out as position,
        /// type, a two-byte big-endian length and then the sub-register area. Existing entries are
        /// cleared first, so the buffer fully replaces the list.
        /// </summary>
        protected override int DesmontaRegistro(ref byte[] pby, int iPos)
        {
            this.m_ListaInterfaces.Clear();
            
            int byQuantidadeInterfaces = pby[iPos++];

            // After each record the position advances by 4 header bytes plus the declared length,
            // whatever Desmontar returned. A length of 0x00 0x1A therefore moves 30 bytes, which
            // keeps the next record aligned.
            for(int i = 0; i < byQuantidadeInterfaces; ++i)
            {
                // The type comes from the second header byte and selects which sub-registers the
                // new object creates. Desmontar then rereads the position byte itself.
                KConfigInterfaceEthernet configInterfaceEthernet = new KConfigInterfaceEthernet((KConfigInterfaceEthernet.InterfaceEthernet)pby[iPos + 1],pby[iPos]);

                if(configInterfaceEthernet != null)
                {
                    // The interface is kept only when Desmontar's result is nonzero, and it is
                    // stored as a clone.
                    if(configInterfaceEthernet.Desmontar(ref pby, iPos) != 0)
                    {
                        this.m_ListaInterfaces.Add(configInterfaceEthernet.Clone());
                    }
                }

                // Pula o tipo e o codigo e posi##o do barramento
                iPos += (pby[iPos + 2]<<8) + pby[iPos + 3] + 4;
            }

            return iPos;
        }

        /// <summary>
        /// Writes the count as a single byte and then each interface in list order. The count
        /// therefore wraps above 255, and the reading side expects the same order and layout.
        /// </summary>
        protected override int MontaRegistro(ref byte[] pby, int iPos)
        {
            pby[iPos++] = (byte)this.m_ListaInterfaces.Count;
           
            foreach (KConfigInterfaceEthernet interfaceEthernet in m_ListaInterfaces)
                iPos = interfaceEthernet.Montar(ref pby, iPos);
            return iPos;
        }

        /// <summary>
        /// The interface list is copied, and each interface in it is cloned as well.
        /// </summary>
        public override KRegistro Clone()
        {
            KRegInterfaceEthernet reg = (KRegInterfaceEthernet)this.MemberwiseClone();
            reg.m_ListaInterfaces = (ArrayList)this.m_ListaInterfaces.Clone();
            for(int i = 0; i < m_ListaInterfaces.Count; ++i)
                reg.m_ListaInterfaces[i] = ((KConfigInterfaceEthernet)m_ListaInterfaces[i]).Clone();

            return reg;
        }

        /// <summary>
        /// Returns false without changing anything when the position is already taken. Otherwise it
        /// stores a clone, so later changes to moduloNovo do not reach the register, and then
        /// re-syncs teamed pairs.
        /// </summary>
        public bool AdicionaInterfaceEthernet(KConfigInterfaceEthernet moduloNovo)
        {
            foreach(KConfigInterfaceEthernet interfaceEthernet in m_ListaInterfaces)
            {
                if(interfaceEthernet.GetPosicaoBarramento() == moduloNovo.GetPosicaoBarramento())
                    return false;
            }
            
            m_ListaInterfaces.Add(moduloNovo.Clone());
            this.configuraRedundancia();
            return true;
        }

        /// <summary>
        /// Replaces the entry at the same bus position with a clone of modulo and re-syncs teamed
        /// pairs. Returns false, and adds nothing, when no entry has that position.
        /// </summary>
        public bool SetInterfaceEthernet(KConfigInterfaceEthernet modulo)
        {
            for(int i = 0; i < m_ListaInterfaces.Count; ++i)
            {
                if(((KConfigInterfaceEthernet)m_ListaInterfaces[i]).GetPosicaoBarramento() == modulo.GetPosicaoBarramento())
                {
                    m_ListaInterfaces[i] = modulo.Clone();
                    this.configuraRedundancia();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For every module with NIC teaming enabled, the module at the next position is
        /// overwritten when it is of the same kind. It becomes a clone of the teamed module that
        /// keeps its own position and has teaming switched off. Both loops stop the whole method at
        /// the first entry that is not a KConfigInterfaceEthernet.
        /// </summary>
        private void configuraRedundancia()
        {
            for(int i = 0; i < m_ListaInterfaces.Count; i++)
            {
                KConfigInterfaceEthernet interfaceAtual = m_ListaInterfaces[i] as KConfigInterfaceEthernet;
                if(interfaceAtual == null)
                    return;

                KSubRegRedundancia subRegRedundancia = interfaceAtual.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia) as KSubRegRedundancia;
                if(subRegRedundancia != null && subRegRedundancia.IsNICTeamingHabilitado() == true)
                {
                    for(int j = 0; j < m_ListaInterfaces.Count; ++j)
                    {
                        KConfigInterfaceEthernet interfaceAtual2 = m_ListaInterfaces[j] as KConfigInterfaceEthernet;
                        if(interfaceAtual2 == null)
                            return;

                        if(interfaceAtual.GetPosicaoBarramento() + 1 == interfaceAtual2.GetPosicaoBarramento() && interfaceAtual2.GetIDInterface() == interfaceAtual.GetIDInterface())
                        {
                            byte posicaoModulo = interfaceAtual2.GetPosicaoBarramento();
                            // The secondary's settings are discarded: only its position survives
                            // the copy, and it is restored with setPosicao.
                            interfaceAtual2 = interfaceAtual.Clone();
                            KSubRegRedundancia subRegRedundancia2 = interfaceAtual2.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia) as KSubRegRedundancia;    
                            interfaceAtual2.setPosicao(posicaoModulo);
                            // Teaming off on the secondary keeps it from being treated as the
                            // first of another pair. SetSubRegistro then also updates the generic
                            // sub-register's range size to match.
                            subRegRedundancia2.SetNICTeamingHabilitado(false);
                            interfaceAtual2.SetSubRegistro(subRegRedundancia2);
                            m_ListaInterfaces[j] = interfaceAtual2.Clone();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first entry whose position matches and re-syncs pairs. Returns false when no
        /// entry matches. A removed secondary is not restored, and a remaining teamed module is
        /// then reported by verificarRedundancia.
        /// </summary>
        public bool RemoverInterface(int iPosicao)
        {
            for(int i = 0; i < m_ListaInterfaces.Count; ++i)
            {
                if(((KConfigInterfaceEthernet)m_ListaInterfaces[i]).GetPosicaoBarramento() == iPosicao)
                {
                    m_ListaInterfaces.RemoveAt(i);
                    this.configuraRedundancia();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The returned list is a new ArrayList, but it holds the same interface objects as the
        /// register.
        /// </summary>
        public ArrayList GetListaInterfaceEthernet()
        {
            return (ArrayList)this.m_ListaInterfaces.Clone();
        }

        /// <summary>
        /// Returns a clone, so changes made by the caller reach the register only through
        /// SetInterfaceEthernet. Returns null when no module sits at that position, which the pair
        /// checks rely on.
        /// </summary>
        public KConfigInterfaceEthernet GetInterfaceEthernet(int iPosicaoBarramento)
        {
            foreach(KConfigInterfaceEthernet interfaceEthernet in m_ListaInterfaces)
                if(interfaceEthernet.GetPosicaoBarramento() == iPosicaoBarramento)
                    return interfaceEthernet.Clone();
            
            return null;
        
        }

        /// <summary>
        /// Asks the bus register whether a module carrying any of the three display names from
        /// GetNomeInterfaceEthernet is present.
        /// </summary>
        public static bool TemInterfaceEthernetNoBarramento(KRegistroBarramento barramento)
        {
            if(barramento.ExisteModuloBarramento("AL-3414") == true) return true;
            if(barramento.ExisteModuloBarramento("AL-3405") == true) return true;
            if(barramento.ExisteModuloBarramento("AL-3412") == true) return true;

            return false;
        }
    }

    /*============================================================================*/
    /*============================================================================*/
    public class KConfigInterfaceEthernet
    {
        private InterfaceEthernet m_tipoInterface;
        /// <summary>
        /// Bus position. It is written and read as the first byte of the interface record.
        /// </summary>
        private byte m_byPosicaoBarramento;

        /// <summary>
        /// Maps each kind to its display name. Any value outside the enum yields the error text,
        /// which differs from the one for ieIndefinido.
        /// </summary>
        public static string GetNomeInterfaceEthernet(InterfaceEthernet interfaceEthernet)
        {
            switch(interfaceEthernet)
            {
                case InterfaceEthernet.ieAL3405: return "AL-3405";
                case InterfaceEthernet.iePX3412: return "AL-3412";
                case InterfaceEthernet.iePX3414: return "AL-3414";
                case InterfaceEthernet.ieIndefinido: return "INDEFINIDO";
            }

            return "ERRO";
        }

        /// <summary>
        /// Inverse of GetNomeInterfaceEthernet for the three real kinds. Any other string,
        /// including the undefined name, maps to ieIndefinido.
        /// </summary>
        public static InterfaceEthernet GetCodigoInterfaceEthernet(string strNomeInterface)
        {
            if(GetNomeInterfaceEthernet(InterfaceEthernet.ieAL3405) == strNomeInterface) return InterfaceEthernet.ieAL3405;
            if(GetNomeInterfaceEthernet(InterfaceEthernet.iePX3412) == strNomeInterface) return InterfaceEthernet.iePX3412;
            if(GetNomeInterfaceEthernet(InterfaceEthernet.iePX3414) == strNomeInterface) return InterfaceEthernet.iePX3414;
            return InterfaceEthernet.ieIndefinido;
        }

        /// <summary>
        /// These values are written as the type byte of each interface record. Changing one would
        /// make existing buffers load with the wrong sub-register set.
        /// </summary>
        public enum InterfaceEthernet : int{ 
            ieIndefinido = 0,
            ieAL3405     = 5,
            iePX3412     = 12,
            iePX3414     = 14
        }

        /// <summary>
        /// Sub-registers in the order criarSubRegistros adds them. Desmontar, Montar, verification
        /// and cross-reference all walk them in that order.
        /// </summary>
        protected ArrayList m_ListaSubRegistros = new ArrayList();

        /// <summary>
        /// The type is fixed here, because criarSubRegistros builds the sub-register set from it
        /// once; there is no setter for the type.
        /// </summary>
        public KConfigInterfaceEthernet(InterfaceEthernet tipo, byte byPosicaoBarramento)
        {
            m_byPosicaoBarramento = byPosicaoBarramento;
            m_tipoInterface = tipo;
            criarSubRegistros();
        }

        /// <summary>
        /// Reads the header written by Montar, skips the type byte already used by the constructor,
        /// and hands each sub-register the area length so it can search for its own id.
        /// </summary>
        public int Desmontar(ref byte[] pby, int iPos)
        {
            m_byPosicaoBarramento = pby[iPos++];

            // tipo da interface
            iPos++;

            // Big-endian length of the sub-register area: bytes 0x01 0x02 give 258.
            int iTamanhoArea = (pby[iPos]<<8) + pby[iPos + 1];
            iPos += 2;

            int iFimArea = iPos + iTamanhoArea;
            foreach (KSubRegistroInterfaceEthernet subRegistro in m_ListaSubRegistros)
            {
                // Each search starts where the previous sub-register ended and stops at the end of
                // the area, so sub-registers are expected in the buffer in the same order as in the
                // list. When one is missing (or its length does not match) the position stays where it was.
                int iPosSubRegistro = subRegistro.Desmontar(ref pby, iPos, iFimArea - iPos);
                if (iPosSubRegistro > 0)
                    iPos = iPosSubRegistro;
            }
            return iPos;
        }

        /// <summary>
        /// Writes position and type, leaves two bytes for the area length, writes the
        /// sub-registers, and then fills in the length.
        /// </summary>
        public int Montar(ref byte[] pby, int iPos)
        {
            pby[iPos++] = (byte)m_byPosicaoBarramento;
            pby[iPos++] = (byte)GetIDInterface();
            iPos += 2;
            // Marks where the sub-register area begins, so its size can be measured once the area
            // is written.
            ushort byPosRegMinus2 = (ushort)iPos;

            foreach (KSubRegistroInterfaceEthernet subRegistro in m_ListaSubRegistros)
            {
                iPos = subRegistro.Montar(ref pby, iPos);
            }

            // If the area starts at 14 and writing ends at 40, the length is 26. It is stored
            // big-endian in bytes 12 and 13, just before the area.
            byPosRegMinus2 = (ushort)(iPos - byPosRegMinus2);
            pby[iPos - byPosRegMinus2 - 2] = (byte)((byPosRegMinus2 & 0xFF00) >> 8);
            pby[iPos - byPosRegMinus2 - 1] = (byte)(byPosRegMinus2 & 0x00FF);

            return iPos;
        }

        /// <summary>
        /// Sub-register checks run first, then the type-specific hook, all adding to the same list.
        /// </summary>
        public void VerificarInterface(KListaDeOcorrVerificacao ocorrLista)
        {
            foreach (KSubRegistroInterfaceEthernet subRegistro in m_ListaSubRegistros)
            {
                subRegistro.VerificarRegistro(ocorrLista);
            }

            verificarInterfaceEspecializado(ocorrLista);
        }

        protected void verificarInterfaceEspecializado(KListaDeOcorrVerificacao ocorrLista)
        {
        }

        /// <summary>
        /// Only iePX3414 gets the generic, redundancy and Modbus sub-registers. ieIndefinido and
        /// any other value get an empty list, so such an interface reads and writes no sub-register
        /// data.
        /// </summary>
        protected void criarSubRegistros()
        {
            switch (this.m_tipoInterface)
            {
                case InterfaceEthernet.iePX3414:
                    m_ListaSubRegistros.Add(new KSubRegEthernetBasico());
                    m_ListaSubRegistros.Add(new KSubRegParametrosGenericos());
                    m_ListaSubRegistros.Add(new KSubRegRedundancia());
                    m_ListaSubRegistros.Add(new KSubRegParametrosModBus());
                    m_ListaSubRegistros.Add(new KSubRegModBusServidor());
                    m_ListaSubRegistros.Add(new KSubRegModBusCliente());
                break;

                case InterfaceEthernet.ieAL3405:
                case InterfaceEthernet.iePX3412:
                    m_ListaSubRegistros.Add(new KSubRegEthernetBasico());
                break;
            }
        }

        public void ReferenciaCruzada(KXRefLista xrefLista)
        {
            // ATEN##O o sub-registro de parametros gen##ricos altera a referencia cruzada

            KSubRegRedundancia subRegRed = GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia) as KSubRegRedundancia;
            KSubRegParametrosGenericos subRegGenerico = GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico) as KSubRegParametrosGenericos;

            // The generic sub-register's range size depends on whether teaming is enabled, so it
            // is refreshed and stored back before any entries are listed. This call therefore
            // changes the interface's state.
            if(subRegGenerico != null && subRegRed != null)
            { 
                subRegGenerico.setTamanhoFaixaComRedundancia(subRegRed.IsNICTeamingHabilitado());
                this.SetSubRegistro(subRegGenerico);
            }

            foreach(KSubRegistroInterfaceEthernet subRegistro in m_ListaSubRegistros)
            {
                subRegistro.ReferenciaCruzada(xrefLista);
            }

        }

        /// <summary>
        /// Each sub-register applies the options to its own operands. Nothing is cloned on this
        /// path, so the stored sub-registers change in place.
        /// </summary>
        public void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
        {
            foreach (KSubRegistroInterfaceEthernet subRegistro in m_ListaSubRegistros)
            {
                subRegistro.SubstituirDrabevex(opcoes);
            }
        }

        public InterfaceEthernet GetIDInterface()
        {
            return m_tipoInterface;
        }

        /// <summary>
        /// Copies the sub-register list and clones each sub-register in it.
        /// </summary>
        public KConfigInterfaceEthernet Clone()
        {
            KConfigInterfaceEthernet config = (KConfigInterfaceEthernet)this.MemberwiseClone();
            config.m_ListaSubRegistros = (ArrayList)this.m_ListaSubRegistros.Clone();
            for(int i = 0; i < m_ListaSubRegistros.Count; ++i)
                config.m_ListaSubRegistros[i] = ((KSubRegistroInterfaceEthernet)m_ListaSubRegistros[i]).Clone();
            
            return config;
        }

        /// <summary>
        /// Used by configuraRedundancia to put a cloned interface back at the secondary's position.
        /// </summary>
        internal void setPosicao(byte byPos)
        {
            this.m_byPosicaoBarramento = byPos;
        }

        /// <summary>
        /// Returns a clone of the first sub-register with that id, or null when the interface kind
        /// lacks it. For example, ieAL3405 has no redundancy sub-register.
        /// </summary>
        public KSubRegistroInterfaceEthernet GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet idReg)
        {
            foreach(KSubRegistroInterfaceEthernet subRegistro in this.m_ListaSubRegistros)
            {
                if(subRegistro.GetIDSubRegistro() == idReg)
                    return subRegistro.Clone();
            }

            return null;
        }

        /// <summary>
        /// Replaces the sub-register with the same id by a clone. Returns false, and stores
        /// nothing, when the interface has no sub-register with that id.
        /// </summary>
        public bool SetSubRegistro(KSubRegistroInterfaceEthernet subreg)
        {
            for(int i = 0; i < m_ListaSubRegistros.Count; ++i)
            {
                KSubRegistroInterfaceEthernet subRegistroAtual = m_ListaSubRegistros[i] as KSubRegistroInterfaceEthernet;
                if(subRegistroAtual != null && subRegistroAtual.GetIDSubRegistro() == subreg.GetIDSubRegistro())
                {
                    // Storing a redundancy sub-register also resizes the generic one to match its
                    // teaming flag. The inner SetSubRegistro call uses the generic id, so it does
                    // not come back here.
                    if(subreg.GetIDSubRegistro() == KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreRedundancia)
                    {
                        KSubRegParametrosGenericos subRegistroGenerico = this.GetSubRegistro(KSubRegistroInterfaceEthernet.SubRegistroEthernet.sreGenerico)  as KSubRegParametrosGenericos;
                        if(subRegistroGenerico != null)
                        { 
                            subRegistroGenerico.setTamanhoFaixaComRedundancia(((KSubRegRedundancia)subreg).IsNICTeamingHabilitado());
                            this.SetSubRegistro(subRegistroGenerico);
                        }
                    }

                    m_ListaSubRegistros[i] = subreg.Clone();
                    return true;
                }
            }
            return false;
        }

        public byte GetPosicaoBarramento(){ return m_byPosicaoBarramento; }
    }

    /*============================================================================*/
    /*============================================================================*/
    public abstract class KSubRegistroInterfaceEthernet
    {
        /// <summary>
        /// Returned by Desmontar when the sub-register id is not found in the area.
        /// </summary>
        public static readonly int RESULT_DESM_SUBREG_NAO_ENCONTRADO = -1;
        /// <summary>
        /// Each value is written as the first byte of its sub-register in the buffer, so the
        /// numbers must stay stable.
        /// </summary>
        public enum SubRegistroEthernet : int {
                                               sreIndefinido    = 0xFF,
                                               sreBasico        = 0x00,
                                               sreGenerico      = 0x01,
                                               sreRedundancia   = 0x02,
                                               sreProtocoloModBus   = 0x03,
                                               sreModBusServidor    = 0x10,
                                               sreModBusCliente     = 0x11
                                              }

        public abstract SubRegistroEthernet GetIDSubRegistro();
        public abstract void VerificarRegistro(KListaDeOcorrVerificacao ocorrLista);
        public abstract void ReferenciaCruzada(KXRefLista xrefLista);
        public abstract void SubstituirDrabevex(KOpcoesSubstituicao opcoes);
        protected abstract int desmontarEspecializado(ref byte[] pby, int iPos);
        protected abstract int montarEspecializado(ref byte[] pby, int iPos);

        public abstract KSubRegistroInterfaceEthernet Clone();

        public KSubRegistroInterfaceEthernet()
        {
        }

        /// <summary>
        /// Finds this sub-register's id in the area, reads its two-byte length and lets the
        /// subclass parse the contents. It returns the end position only when the subclass consumed
        /// exactly the declared length. A mismatch returns 0, and a missing id returns
        /// RESULT_DESM_SUBREG_NAO_ENCONTRADO.
        /// </summary>
        public int Desmontar(ref byte[] pby, int iPosInicial, int iTamanhoArea)
        {
            int iPos = buscaSubRegistro((byte)GetIDSubRegistro(), pby, iPosInicial, iTamanhoArea);
            
            // buscaSubRegistro reports "not found" as position 0.
            if(iPos == 0) return RESULT_DESM_SUBREG_NAO_ENCONTRADO;
           
            if(pby[iPos++] == (byte)GetIDSubRegistro())
            {
                // End of this sub-register: with the length bytes at 31 and 32 holding 0x00 0x08,
                // the end is 8 + 31 + 2 = 41.
                ushort byTamRegistro = (ushort)(((pby[iPos]<<8) + pby[iPos + 1]) + iPos + 2);
                iPos += 2;
                iPos = desmontarEspecializado(ref pby,iPos);
                // Checks that desmontarEspecializado stopped exactly at the declared end.
                if(byTamRegistro - iPos == 0)
                {
                    return byTamRegistro;
                }
            }
            return 0;
        }

        /// <summary>
        /// Walks the sub-registers by their headers and returns the first position whose id byte
        /// matches.
        /// </summary>
        private int buscaSubRegistro(byte byRegistro, byte[] pby, int iPosInicial, int iTamanhoArea)
        {
            // Each step skips a 3-byte header plus the stored length: a sub-register at 20 with
            // length 6 puts the next one at 29.
            for(int i = iPosInicial; i < iPosInicial + iTamanhoArea; i += 3 + (pby[i + 1]<<8) + pby[i + 2])
            {
                if(byRegistro == pby[i])
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Writes the id byte, reserves two length bytes, lets the subclass write its contents and
        /// then fills in the length, in the same layout that Desmontar reads.
        /// </summary>
        public int Montar(ref byte[] pby, int iPos)
        {
            pby[iPos++] = (byte)GetIDSubRegistro();
            iPos += 2;

            ushort byPosRegMinus2 = (ushort)iPos;
            iPos = montarEspecializado(ref pby, iPos); 
            
            // If the contents run from 13 to 18, the length is 5, written big-endian into bytes 11
            // and 12.
            byPosRegMinus2 = (ushort)(iPos - byPosRegMinus2);
            pby[iPos - byPosRegMinus2 - 2] = (byte)((byPosRegMinus2 & 0xFF00) >> 8);
            pby[iPos - byPosRegMinus2 - 1] = (byte)(byPosRegMinus2 & 0x00FF);

            return iPos;
        }
    }
}
