/*
 * Runs the project-wide checks that sit above single modules and collects their findings in a
 * KListaDeOcorrVerificacao. Verificar first finds the configuration module and gathers the
 * Profibus registers of extended configuration modules into fields. It then checks project files
 * on disk and function/procedure calls. Finally it walks every module to check its operands, let
 * it verify itself and, for extended configuration modules, check their Profibus modules against
 * the bus of the configuration module. The later steps read the two fields set at the start, so
 * the order inside Verificar must be kept.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using PelvaBex.Compilador_Ladder;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Registro.ModCEstendido;
using PelvaBex.ModuloSW;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Registro;
using PelvaBex.Barramento;

namespace PelvaBex.Verificador
{
	public class KVerificadorProjeto
	{
        /// <summary>
        /// Filled by getListaRegistroProfibusProjeto with the Profibus registers of every extended
        /// configuration module. consistirDrabevexs accepts any operand that one of these declares.
        /// </summary>
        private ArrayList m_listaRegProfibus;
        /// <summary>
        /// The project's first configuration module, found by getModuloC. Its declarations and its
        /// bus register are the reference for the other checks.
        /// </summary>
        private PelvaBex.ModuloSW.KModuloConfiguracao m_moduloC;

        private PelvaBex.KProjeto m_projeto;

		public KVerificadorProjeto(PelvaBex.KProjeto projeto)
		{
			m_projeto = projeto;
		}

		/// <summary>
		/// Returns false, adding nothing, when the project has no configuration module, and true
		/// once all checks have run. An inconsistent Profibus register or a missing bus register
		/// surfaces as an exception instead of an occurrence.
		/// </summary>
		public bool Verificar(KListaDeOcorrVerificacao ocorrLista)
		{
			//Pega modulo C
			if(! getModuloC() )
				return false;

			//pega todos os Regitros Profibus do projeto
			getListaRegistroProfibusProjeto();

			//Verifica a consistencia entre arquvios jax e projeto
			consistirArquivosProjeto(ocorrLista);

			//Consiste chamada de funcoes externas
			consisteChamadaModulo(ocorrLista);
			
			// Every module, the configuration module included, reaches VerificarModulo; only the
			// operand cross-check skips the configuration module.
			foreach (KModulo modulo in m_projeto.GetModuloProjeto()) 
			{
				//Consiste a referencia cruzada
				consistirDrabevexs(modulo,ocorrLista);

				//verifica se modulo esta consistente
				modulo.VerificarModulo(ocorrLista);
				// The as cast yields null for any module that is not an extended configuration
				// module, so only those go on to the Profibus checks.
				KModuloConfigEstendido pConfModuloEstendido = modulo as KModuloConfigEstendido; 
                if( pConfModuloEstendido != null )
				{
					consisteConfiguracaoEstendido(pConfModuloEstendido,ocorrLista);
				}
			}
			


			return true;
        }

		/// <summary>
		/// Looks for the two Profibus register kinds an extended configuration module may hold, AL
		/// and Ponto, and checks each one present against the bus. A module with neither produces
		/// nothing.
		/// </summary>
		void consisteConfiguracaoEstendido(KModuloConfigEstendido modulo,KListaDeOcorrVerificacao ocorrLista)
		{
			// Consiste registros de modulo c estendido
			KOcorrVerificacaoUnitModCEstendido pOcorrCorrente = new KOcorrVerificacaoUnitModCEstendido();
			pOcorrCorrente.SetTipo( KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);

			KRegistro pRegCProfibus = null;
			if(modulo.GetRegistro(KRegistro.IDRegistrosModC.idRegC2ProfibusAL,ref pRegCProfibus ))
			{
				KRegProfibus pRegProfibus = pRegCProfibus as KRegProfibus;
				// A register stored under a Profibus ID that is not a KRegProfibus stops the whole
				// verification with an exception rather than becoming an occurrence.
				if(pRegProfibus == null)
				{
					string str = string.Format("Registro {0} inválido",KRegistro.IDRegistrosModC.idRegC2ProfibusAL);
					throw new Exception(str);
				}
					
				consisteModProfibus(ocorrLista,pRegProfibus);
			}

			if(modulo.GetRegistro(KRegistro.IDRegistrosModC.idRegC2ProfibusPonto,ref pRegCProfibus ))
			{
				KRegProfibus pRegProfibus = pRegCProfibus as KRegProfibus;
				if(pRegProfibus == null)
				{
					string str = string.Format("Registro {0} inválido",KRegistro.IDRegistrosModC.idRegC2ProfibusPonto);
					throw new Exception(str);
				}
					
				consisteModProfibus(ocorrLista,pRegProfibus);
			}

		}
		
		/// <summary>
		/// Checks one Profibus register against the bus register of the configuration module. The
		/// named module must appear on the bus at all, at the register's position and, when it has
		/// one, at its redundant position. The register's ID serves as the screen reference of each
		/// occurrence.
		/// </summary>
		void consisteModProfibus(KListaDeOcorrVerificacao ocorrLista, KRegProfibus regProfibus)
		{
			KOcorrVerificacaoUnitModCEstendido pOcorrCorrente = new KOcorrVerificacaoUnitModCEstendido();
			pOcorrCorrente.SetTipo( KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);

			pOcorrCorrente.SetTela(regProfibus.GetIDRegistro());

			KRegistroBarramento pReg;

			// The bus register is required, and without it the verification is aborted by an
			// exception.
			if( ! m_moduloC.GetBarramento(out pReg) )
			{
				throw new Exception("Módulo C sem registro de barramento");
			}

			string strMod = regProfibus.GetNomeModulo();
			// Positions on the bus where a module of this name sits; an empty list means the
			// module is absent.
			ArrayList listaMod = pReg.QuantosEQualPosicaoModulos(strMod);

			// A missing module gives a single error and skips the position checks, which could
			// only repeat it.
			if(listaMod.Count < 1)
			{
				string targetStr = KStringTable.GetInstance().GetString("IDS_ERRO_PROFIBUS_BARRAMENTO_SEM_MODULO_PROFIBUS");
				string str = String.Format(targetStr,strMod);
				pOcorrCorrente.SetDescricao(str);
				ocorrLista.Add((KOcorrVerificacaoUnit)pOcorrCorrente);
				return;
			}


			// Example: positions found [2, 5], register position 2 and redundant position 5 leave
			// both flags true and nothing is reported. With redundant position 6 and
			// IsPossuiRedundante true, one error names position 6.
			bool isPosOk = false;
			bool isRedundante = false;
			foreach (int i in listaMod)
			{
				if(regProfibus.GetPosicao() == i)
				{
					isPosOk = true;
				}

				if(regProfibus.GetPosicaoRedundante() == i)
				{
					isRedundante = true;
				}

			}

			if(!isPosOk)
			{
				string targetStr = KStringTable.GetInstance().GetString("IDS_ERRO_PROFIBUS_NAO_NA_POSICAO");
				string str = String.Format(targetStr,strMod,regProfibus.GetPosicao());
				pOcorrCorrente.SetDescricao(str);
				ocorrLista.Add((KOcorrVerificacaoUnit)pOcorrCorrente);
			}

			// The redundant position is only checked when the register says it has one, and it is
			// reported with the same message text as the main position.
			if( regProfibus.IsPossuiRedundante() && !isRedundante)
			{
				string targetStr = KStringTable.GetInstance().GetString("IDS_ERRO_PROFIBUS_NAO_NA_POSICAO");
				string str = String.Format(targetStr,strMod,regProfibus.GetPosicaoRedundante());
				pOcorrCorrente.SetDescricao(str);
				ocorrLista.Add((KOcorrVerificacaoUnit)pOcorrCorrente);
			}
		}


		/// <summary>
		/// Takes the first module of type Configuracao in project order and stores it in m_moduloC;
		/// returns false when there is none.
		/// </summary>
		bool getModuloC()
		{
			foreach (KModulo pModulo in m_projeto.GetModuloProjeto())
			{
				if(pModulo.GetTipoModulo() == KModulo.TipoModulo.Configuracao)
				{
					m_moduloC = (KModuloConfiguracao)pModulo;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reports every operand use in a non-configuration module whose range is declared neither
		/// by a collected Profibus register nor by the configuration module. The occurrence
		/// subtype, and so the location data it carries, follows the module type and language.
		/// </summary>
		void consistirDrabevexs(KModulo modulo,KListaDeOcorrVerificacao ocorrLista)
		{
			if(modulo.GetTipoModulo() == KModulo.TipoModulo.Configuracao) // jah verifica configuracao
				return;
			
			KOcorrVerificacaoUnit pOcorrCorrente = null;
			// Extended configuration modules get a screen-based occurrence, and execution,
			// procedure and function modules get an ST or Ladder occurrence. Every other module
			// type leaves without being checked.
			switch(modulo.GetTipoModulo())
			{
				case KModulo.TipoModulo.ConfigurcaoEstendido:
					pOcorrCorrente = new KOcorrVerificacaoUnitModCEstendido();
					break;
				case KModulo.TipoModulo.Execucao:
				case KModulo.TipoModulo.Procedimento:
				case KModulo.TipoModulo.Funcao:
					if( modulo.IsModuloST() )
						pOcorrCorrente = new KOcorrVerificUnitST();
					else
					{
						switch(modulo.GetTipoLinguagem())
						{
							case KModulo.TipoLinguagem.Ladder:
								pOcorrCorrente = new KOcorrVerificUnitLadder();
								break;
							case KModulo.TipoLinguagem.VHDL:
							case KModulo.TipoLinguagem.Assembly:
								return; // nao implementado/nao consiste
						}
					}
					break;
				default:
					return;
			}

			pOcorrCorrente.SetModulo(modulo.GetNome());
			pOcorrCorrente.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
			
			KXRefLista XrefDrabevexs = new KXRefLista();
			// The module fills XrefDrabevexs with one entry per operand use, each carrying its
			// operand range, a note and its location.
			modulo.ReferenciaCruzada(XrefDrabevexs);

			KXRefUnit pXrefUnit;
			int qtdOcorr = XrefDrabevexs.GetQtdOcorrencias();
			//percorre todas as ocorrencias
			for( int i=0; i<qtdOcorr; i++ )
			{
				pXrefUnit = XrefDrabevexs.GetOcorrencia(i);
				bool isGood = false;;
				// Profibus declarations are tried first, and a match in any register skips the
				// configuration module check for that use.
				foreach (KRegProfibus pRegProfibus in m_listaRegProfibus)
				{
					if(pRegProfibus.IsDrabevexDeclarado(pXrefUnit.GetFaixaDrabevex()))
					{
						isGood = true;
						break;
					}
				}

				if( isGood )
					continue;

				if( !m_moduloC.IsDrabevexDeclarado( pXrefUnit.GetFaixaDrabevex() ) )
				{
					// Only the location fields that fit the occurrence subtype are filled: the
					// screen for extended configuration modules, and logic, column and row for
					// Ladder modules. Other cases keep only the module name and description.
					switch(modulo.GetTipoModulo())
					{
						case KModulo.TipoModulo.ConfigurcaoEstendido:
							((KOcorrVerificacaoUnitModCEstendido)pOcorrCorrente).SetTela( ((KXRefUnitModCEstendido)pXrefUnit).GetTela()  );
							break;
						case KModulo.TipoModulo.Execucao:
						case KModulo.TipoModulo.Procedimento:
						case KModulo.TipoModulo.Funcao:
							switch(modulo.GetTipoLinguagem())
							{
								case KModulo.TipoLinguagem.Ladder:
									((KOcorrVerificUnitLadder)pOcorrCorrente).SetLogica(((KXrefUnitLadder)pXrefUnit).GetLogica());
									((KOcorrVerificUnitLadder)pOcorrCorrente).SetColuna(((KXrefUnitLadder)pXrefUnit).GetColuna());
									((KOcorrVerificUnitLadder)pOcorrCorrente).SetLinha(((KXrefUnitLadder)pXrefUnit).GetLinha());
									break;
								case KModulo.TipoLinguagem.Assembly:
								default:
									break;
							}
							break;
					}


					// The description is the cross-reference note followed by the localized
					// undeclared-operand text with the operand range filled in.
					String str = pXrefUnit.GetObservacao() + " " + String.Format( KStringTable.GetInstance().GetString("IDS_ERRO_DRABEVEX_NAO_DECLARADO"), pXrefUnit.GetFaixaDrabevex().ToString());
					pOcorrCorrente.SetDescricao(str);
					ocorrLista.Add(pOcorrCorrente);
				}
			}
		}

		/// <summary>
		/// Rebuilds m_listaRegProfibus from scratch on each call, fetching modules by name from the
		/// project's module list. For each module that has type ConfigurcaoEstendido and is a
		/// KModuloConfigEstendido, it adds clones of its Ponto and then its AL Profibus registers.
		/// </summary>
		private void getListaRegistroProfibusProjeto()		
		{
			StringCollection strAListaModulo = m_projeto.GetListaModulos();
			PelvaBex.ModuloSW.KModulo pMod = null;
			m_listaRegProfibus = new System.Collections.ArrayList();
			
			foreach (string str in strAListaModulo)
			{
				if( m_projeto.GetModulo(str,out pMod) && pMod.GetTipoModulo() == PelvaBex.ModuloSW.KModulo.TipoModulo.ConfigurcaoEstendido )
				{
                    PelvaBex.ModuloSW.KModuloConfigEstendido pModC = pMod as PelvaBex.ModuloSW.KModuloConfigEstendido;
                    if( pModC != null )
					{
						PelvaBex.Registro.ModuloC.KRegistro pListaReg = null;
						if( pModC.GetRegistro( PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC.idRegC2ProfibusPonto,ref pListaReg) )
						{
							m_listaRegProfibus.Add(pListaReg.Clone());
						}
						if( pModC.GetRegistro( PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC.idRegC2ProfibusAL,ref pListaReg) )
						{
							m_listaRegProfibus.Add(pListaReg.Clone());
						}
					}
				}
			}
		}

        //consistir os arquivos do projeto. Jax, Jmo, Jlg, Jmod, etc
        private void consistirArquivosProjeto(KListaDeOcorrVerificacao ocorrLista)
        {
            //verificar se arquivos .jax existe no diretorio do projeto
            KOcorrVerificUnitGeral ocorr = new KOcorrVerificUnitGeral();
            // Missing module files are errors, while missing monitoring windows and documents are
            // only warnings. The same occurrence object carries the project name for all three
            // lists.
            ocorr.SetModulo(m_projeto.GetNome());
            ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);            
            verificarArquivos(m_projeto.GetListaModulos(), ocorr, ocorrLista);

            //verificar se arquivos .jmo existe no diretorio do projeto
            ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarning);            
            verificarArquivos(m_projeto.GetListaJanelasMonitoracao(), ocorr, ocorrLista);
            
            //verificar se arquivos .doc existe no diretorio do projeto
            ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarning);            
            verificarArquivos(m_projeto.GetListaDocumentos(), ocorr, ocorrLista);
        }

        /// <summary>
        /// Each name is appended directly to the project path and tested with File.Exists. Every
        /// name not found adds one occurrence with that name in its description.
        /// </summary>
        private void verificarArquivos(StringCollection strListaArquivos, KOcorrVerificUnitGeral ocorr, KListaDeOcorrVerificacao ocorrLista)
        {
            foreach (string str in strListaArquivos)
            {
                if (!File.Exists(m_projeto.GetPath() + str))
                {
                    string strDesc = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_ARQUIVO_NAO_EXISTENTE_NO_PROJETO"), str);
                    ocorr.SetDescricao(strDesc);
                    ocorrLista.Add(ocorr);
                }
            }
        }
        
        //todo modulo de tipo funcao e procedimento devem estar chamados em modulo ladder no projeto
        private void consisteChamadaModulo(KListaDeOcorrVerificacao ocorrLista)
        {
            // Walks every logic of every Ladder module and reads its CHF and CHP instructions,
            // warning for each call whose target is not a module of the project. It collects all
            // called names so that consistirModulosProjetoChamado can then warn about functions
            // and procedures that nothing calls.
            ArrayList pListaModulos = m_projeto.GetModuloProjeto();
            StringCollection strListaModulosProjeto = m_projeto.GetListaModulos();
            StringCollection strListaModulosChamadoAux = new StringCollection();

            KLogica pLogica = null;
            KInstrucao pInstrucao = null;
            KOcorrVerificUnitLadder pOcorrCorrenteLadder = new KOcorrVerificUnitLadder();
            pOcorrCorrenteLadder.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);

            foreach (KModulo modAux in pListaModulos)
            {
                KModuloLadder modLadder = modAux as KModuloLadder;
                if (modLadder != null)
                {
                    for (int i = 0; i < modLadder.GetQtdLogicas(); i++)
                    {
                        pLogica = modLadder.GetLogica(i);
                        // Each logic is scanned as a grid of 8 columns by 4 rows, column by
                        // column; empty cells return null and are skipped.
                        for (int col = 0; col < 8; col++)
                        {
                            for (int lin = 0; lin < 4; lin++)
                            {
                                pInstrucao = pLogica.GetInstrucao(lin, col);
                                if (pInstrucao != null)
                                {
                                    if (pInstrucao.GetIdInst() == KInstrucao.IdInstrucao.CHF)
                                    {
                                        String strCHFCompleto = ((KInstrucaoCHF)pInstrucao).GetNomeCHFCompleto();
                                        // The called name is recorded before the existence check,
                                        // so calls to missing modules still appear in the called
                                        // list.
                                        strListaModulosChamadoAux.Add(strCHFCompleto);
                                        if (!contemNoMatchCase(strListaModulosProjeto, strCHFCompleto))
                                        {
                                            pOcorrCorrenteLadder.SetModulo(modLadder.GetNome());
                                            pOcorrCorrenteLadder.SetLogica(i);
                                            pOcorrCorrenteLadder.SetColuna(col);
                                            pOcorrCorrenteLadder.SetLinha(lin);
                                            // Although the occurrence was created as an error, a
                                            // call to a missing module is reported as a warning.
                                            // CHP calls below use the same message key as CHF
                                            // calls.
                                            pOcorrCorrenteLadder.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarning);
                                            String strAux1 = KStringTable.GetInstance().GetString("IDS_ERRO_CHF_MODULO_INEXISTENTE");
                                            String strInformation1 = string.Format(strAux1, strCHFCompleto);
                                            pOcorrCorrenteLadder.SetDescricao(strInformation1);
                                            ocorrLista.Add(pOcorrCorrenteLadder);
                                        }

                                    }
                                    if (pInstrucao.GetIdInst() == KInstrucao.IdInstrucao.CHP)
                                    {
                                        String strCHPCompleto = ((KInstrucaoCHP)pInstrucao).GetNomeCHPCompleto();
                                        strListaModulosChamadoAux.Add(strCHPCompleto);
                                        if (!contemNoMatchCase(strListaModulosProjeto, strCHPCompleto))
                                        {
                                            pOcorrCorrenteLadder.SetModulo(modLadder.GetNome());
                                            pOcorrCorrenteLadder.SetLogica(i);
                                            pOcorrCorrenteLadder.SetColuna(col);
                                            pOcorrCorrenteLadder.SetLinha(lin);
                                            pOcorrCorrenteLadder.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarning);
                                            String strAux1 = KStringTable.GetInstance().GetString("IDS_ERRO_CHF_MODULO_INEXISTENTE");
                                            String strInformation1 = string.Format(strAux1, strCHPCompleto);
                                            pOcorrCorrenteLadder.SetDescricao(strInformation1);
                                            ocorrLista.Add(pOcorrCorrenteLadder);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs only after the scan, since it needs the complete list of called names.
            consistirModulosProjetoChamado(ocorrLista, strListaModulosProjeto, strListaModulosChamadoAux);
        }

        /// <summary>
        /// Case-insensitive membership test that compares upper-cased strings; for example "func1"
        /// matches "FUNC1". Returns false for an empty collection.
        /// </summary>
        bool contemNoMatchCase(StringCollection strA, string str)
        {
            foreach (string aux in strA)
            {
                if (aux.ToUpper() == str.ToUpper())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Warns, under the project name, for each function or procedure module in the project list
        /// whose name is not among the called names, ignoring case. Modules of other types are
        /// never reported here.
        /// </summary>
        private void consistirModulosProjetoChamado(KListaDeOcorrVerificacao ocorrLista, StringCollection strAListaProjeto, StringCollection strAListaChamado)
        {
            KOcorrVerificUnitGeral ocorr = new KOcorrVerificUnitGeral();
            ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarning);
            foreach(string str in strAListaProjeto)
            {
                KModulo.TipoModulo tipoModulo = KModulo.TipoModulo.Indefinido;
                int numeroModulo = 0;
                // The module type is obtained from the module name alone, through
                // KCabecalhoModulo, without loading the module.
                KCabecalhoModulo.SiriusGetTipoNumDoNomeModulo(str,ref tipoModulo,ref numeroModulo);
                if(tipoModulo == KModulo.TipoModulo.Funcao || tipoModulo == KModulo.TipoModulo.Procedimento)
                {
                    string strAux = str.ToUpper();
                    bool isOk = false;
                    for(int i = 0; i < strAListaChamado.Count; i++)
                    {
                        string strAux2 = strAListaChamado[i].ToUpper();
                        if(strAux == strAux2)
                        {
                            isOk = true;
                            break;
                        }
                    }

                    if(!isOk)
                    {
                        ocorr.SetModulo(m_projeto.GetNome());
                        string str1 = KStringTable.GetInstance().GetString("IDS_ERRO_CHF_MODULO_NAO_CHAMADO");
                        string str2 = String.Format(str1,str);
                        ocorr.SetDescricao(str2);
                        ocorrLista.Add(ocorr);
                    }
                }
            }
        }
	}
}
