/*
 * Decides whether project modules may be sent to the connected controller, and gathers every
 * reason against it in a KListaDeOcorrVerificacao. IsPodeEnviarModulo first reads the controller
 * status into m_statusCP. All later checks read the CPU type, executive version and operating mode
 * from it, so that read must succeed before any check runs. Each module is then checked for a
 * matching CPU type, unsaved changes and its own VerificarModulo. Standard-language modules also
 * get the operand-type support check, plus either a comparison of operand declarations with the
 * controller's configuration module or an instruction support check.
 */
using System;
using System.Collections;

using PelvaBex.Comunicacao;
using PelvaBex.ModuloSW;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Compilador_Ladder;
using PelvaBex.ReferenciaCruzada;
using Drabevex;
using MTUtil;

namespace PelvaBex.Verificador
{
	/// <summary>
	/// The private checks use m_comunicacao and m_statusCP as set by the current IsPodeEnviarModulo
	/// call, so they only make sense inside that call.
	/// </summary>
	public class KVerificadorEnvioModulo
	{
		/// <summary>Objeto responsável para comunicação com a CPU.</summary>
		KComunicacaoCP m_comunicacao;
		/// <summary>
		/// This single status object is refilled by LerStatusCP on every call and is not recreated.
		/// </summary>
		KStatusCP m_statusCP = new KStatusCP();

		/// <summary>
		/// Construtor.
		/// </summary>
		public KVerificadorEnvioModulo()
		{
			m_comunicacao = null;
		}

		/// <summary>
		/// Método reponsável por avaliar os módulos se podem ser enviados do APC para a CPU.
		/// </summary>
		/// <param name="ListaModulos">Lista de módulos para avaliar o envio.</param>
		/// <param name="comunicacao">Objeto responsável pela comunicação com a CPU.</param>
		/// <param name="listaErros">Retorno dos possíveis erros que deverão ser resolvido antes do envio.</param>
		/// <returns>True, pode tentar enviar o módulo. False, corrigir os erros da lista de erros gerados.</returns>
		public bool IsPodeEnviarModulo (ArrayList ListaModulos, KComunicacaoCP comunicacao, out KListaDeOcorrVerificacao listaErros)
		{
			// The out list is created before the status read. On a failed read the caller
			// therefore gets an empty list rather than null, and a false result with no
			// occurrences means the status could not be read.
			listaErros = new KListaDeOcorrVerificacao(); 
			m_comunicacao = comunicacao;

			// Every check below reads m_statusCP, so a failed read stops here before any module is
			// examined.
			if (m_comunicacao.LerStatusCP(m_statusCP) != ErrCom.ok)
			{
				return false;
			}
			//Warnings das versões beta do aplicativo.
			if (KLicencaSoftware.GetBetaMToolXE() > 0)
			{
				// A beta license adds one tovWarningCritico entry before any module is checked.
				// Because any entry makes the result false, a beta build always gets false.
				KOcorrVerificUnitGeral ocorrBeta = new KOcorrVerificUnitGeral();
				ocorrBeta.SetTipo (KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarningCritico);
				ocorrBeta.SetDescricao (KStringTable.GetInstance().GetString("IDS_WARNING_BETA_MTOOL_OPERACAO_PERIGOSA"));
				listaErros.Add(ocorrBeta);
			}
			//Lendo cada módulo selecionado para envio.
			foreach (KModulo moduloPrj in ListaModulos)
			{
				//Verificando se o módulo selecionado é compatível para a CPU a ser enviado.
				if (m_statusCP.TipoCpu != moduloPrj.GetTipoCpu())
				{
					// A CPU type mismatch is recorded as an error, but checking continues. One
					// module can therefore collect several occurrences.
					KOcorrVerificUnitGeral ocorr = new KOcorrVerificUnitGeral();
					ocorr.SetModulo (moduloPrj.GetNome());
					ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
					ocorr.SetDescricao(KStringTable.GetInstance().GetString("IDS_ERRO_ENVIO_MOD_CPU_DIFERENTE"));
					listaErros.Add(ocorr);
				}
				//Verificando se o módulo está salvo.
				if (moduloPrj.IsModificado())
				{
					KOcorrVerificUnitGeral ocorr = new KOcorrVerificUnitGeral();
					ocorr.SetModulo (moduloPrj.GetNome());
					ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
					ocorr.SetDescricao(KStringTable.GetInstance().GetString("IDS_ERRO_ENVIO_MOD_NAO_SALVO"));
					listaErros.Add(ocorr);					
				}
				// The module appends its own verification occurrences to the same list.
				moduloPrj.VerificarModulo(listaErros);
				//ständrd
				if (moduloPrj.GetTipoLinguagem() == KModulo.TipoLinguagem.Ladder)
				{
					//Consistência do nivel de tipos de drabevexs.
					consisteDrabevex(moduloPrj, listaErros);

					// Configuration modules are compared with the controller's stored
					// configuration. Execution, procedure and function modules are checked for
					// instructions the controller cannot run. The casts assume these kinds are
					// KModuloConfiguracao and KModuloLadder instances. Any other kind gets only
					// the operand check above.
					switch ((moduloPrj.GetTipoModulo()))
					{	//Módulo C.
						case KModulo.TipoModulo.Configuracao:
							consisteModuloC((KModuloConfiguracao)(moduloPrj),listaErros);
							break;
						//Módulo L.
						case KModulo.TipoModulo.Execucao:
						case KModulo.TipoModulo.Procedimento:
						case KModulo.TipoModulo.Funcao:
							consisteInstrucoes((KModuloLadder)(moduloPrj),listaErros);
							break;
						default:
							break;
					}
				}
			}
			// Any entry blocks the send, including tovWarning and tovWarningCritico. The caller
			// must look at the kinds in the list to tell errors apart from warnings.
			if (listaErros.GetQtdOcorrencias() > 0)
			{
				return false;
			}
			return true;
		}//fim do método IsPodeEnviarModulo.
		/// <summary>
		/// Sobrecarga do método responsável por avaliar os módulos se podem ser enviados do APC para a CPU.
		/// </summary>
		/// <param name="modulo">Módulo para avaliar o envio.</param>
		/// <param name="comunicacao">Objeto responsável pela comunicação com a CPU.</param>
		/// <param name="listaErros">Retorno dos possíveis erros que deverão ser resolvido antes do envio.</param>
		/// <returns>True, pode tentar enviar o módulo. False, corrigir os erros da lista de erros gerados.</returns>
		public bool IsPodeEnviarModulo (KModulo modulo, KComunicacaoCP comunicacao, out KListaDeOcorrVerificacao listaErros)
		{
			// The single module is wrapped in a list so that both overloads share one path.
			ArrayList lista = new ArrayList();
			lista.Add(modulo);
			return IsPodeEnviarModulo(lista, comunicacao, out listaErros);
		}
		//Consistências particuliares de cada tipo de móduo.
		/// <summary>
		/// Método responsável por comparar o módulo para consistir se pode ser enviado.
		/// </summary>
		/// <param name="modulo">Módulo para comparar a consistência na CPU.</param>
		/// <param name="listaErros">A lista de erros já acumulados anteriormente.</param>
		private bool consisteModuloC (KModuloConfiguracao modulo, KListaDeOcorrVerificacao listaErros)
		{
			//Lendo os módulos da CPU.
			KDiretorioModulos listaModulos = new KDiretorioModulos();
			// If the directory read fails, this returns false and adds no occurrence.
			// IsPodeEnviarModulo does not look at this return value.
			ErrCom err = m_comunicacao.LerDiretorioModulos(listaModulos);
			if (err != ErrCom.ok)
			{
				return false;
			}
			ArrayList lista = listaModulos.GetListaModulos();
			foreach (KInfoModulo infoMdlo in lista)
			{
				// Only the configuration module numbered 0 in the controller is compared. The loop
				// stops at the first match, and if there is no such module nothing is compared.
				if(infoMdlo.TipoModulo == KModulo.TipoModulo.Configuracao && infoMdlo.NumeroModulo == 0)
				{
					KModuloConfiguracao moduloCPU = null;

					KModulo mod = null;
					err = m_comunicacao.LerModuloCP (infoMdlo, out mod);
					if (err != ErrCom.ok)
					{
						return false;
					}
					moduloCPU = mod as KModuloConfiguracao;
					isModuloCIncompativel(modulo, moduloCPU, listaErros);
					//Pare por aqui, alcançou o objetivo.
					break;
				}
			}
			return true;
		}//fim do método.
		/// <summary>
		/// Método responsável por comparar o módulo para consistir se pode ser enviado para a CPU.
		/// </summary>
		/// <param name="moduloPrj">Módulo do projeto para comparar com a CPU.</param>
		/// <param name="moduloCP">Módulo da CPU carregado.</param>
		/// <param name="listaErros">Lista de erros já encontrados anteriormente.</param>
		private void isModuloCIncompativel(KModuloConfiguracao moduloPrj, KModuloConfiguracao moduloCP, KListaDeOcorrVerificacao listaErros)
		{
			//Verificando os drabevexs.
			KRegistroDrabevexs regDrabevexPrj = null;
			// Both declaration registries are obtained through ref parameters into locals.
			moduloPrj.GetDeclaracaoDrabevexs (ref regDrabevexPrj);
			KRegistroDrabevexs regDrabevexCP = null;
			moduloCP.GetDeclaracaoDrabevexs (ref regDrabevexCP);
			// Equal declarations end the check without any occurrence.
			if (regDrabevexPrj.Equals(regDrabevexCP) == true)
			{
				return;
			}
			// One occurrence object serves every mismatch below. Add stores a clone on each call,
			// so every entry keeps the description that was set just before it was added.
			KOcorrVerificacaoUnitModC ocorr = new KOcorrVerificacaoUnitModC();
			ocorr.SetTela(KTelasModCMToolXE.TelasModuloC.tmcDeclaracaoDrabevexs);
			ocorr.SetModulo(moduloPrj.GetNome());
			ocorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovWarningCritico);

			// Differences are reported only when the controller is not in programming mode. In
			// programming mode, differing declarations add nothing. Six operand types are compared
			// by declared range size and four by table counts. Each mismatch adds a separate
			// tovWarningCritico entry.
			if (m_statusCP.modoOperacao != KStatusCP.ModoOperacao.Programacao)
			{
				//Teste Drabevexs Simples.
				string strAdvertencia;
				if (!isMesmaQtdDeclaradaOperSimples (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_MEM, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}
				if (!isMesmaQtdDeclaradaOperSimples (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_INT, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}
				if (!isMesmaQtdDeclaradaOperSimples (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_BCD, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}
				if (!isMesmaQtdDeclaradaOperSimples (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_REAL, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}
				if (!isMesmaQtdDeclaradaOperSimples (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_OCT, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}
				if (!isMesmaQtdDeclaradaOperSimples (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_AUX, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}
				//Teste Drabevex tabela.
				if (!isMesmaQtdDeclaradaOperTabela (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_MEM, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}
				if (!isMesmaQtdDeclaradaOperTabela (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_INT, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);			
				}
				if (!isMesmaQtdDeclaradaOperTabela (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_BCD, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}
				if (!isMesmaQtdDeclaradaOperTabela (regDrabevexPrj, regDrabevexCP, KDrabevex.TipoDrabevex.AL_REAL, out strAdvertencia))
				{
					ocorr.SetDescricao(strAdvertencia);
					listaErros.Add(ocorr);
				}

			}



		}//fim do método.
		/// <summary>
		/// Método responsável por comparar a quantidade de drabevexs simples declarados no módulo do CP e do projeto .
		/// </summary>
		/// <param name="regPrj">Módulo do projeto.</param>
		/// <param name="regCP">Módulo da CPU (CP).</param>
		/// <param name="tipo">O tipo do drabevex: reais, retentivos, inteiros, etc...</param>
		/// <param name="strAdvertencia">Advertência que será gerada caso seja incompatível no envio.</param>
		/// <returns>True, são compatíveis. False, não são compatíveis.</returns>
		private bool isMesmaQtdDeclaradaOperSimples (KRegistroDrabevexs regPrj, KRegistroDrabevexs regCP, KDrabevex.TipoDrabevex tipo, out string strAdvertencia)
		{
			// The out string is assigned on every path and stays empty when the sizes match.
			strAdvertencia = string.Empty;
			KFaixaDrabevex faixaPrj = null;
			regPrj.GetFaixaDrabevexsDeclarados(tipo, ref faixaPrj);
			
			KFaixaDrabevex faixaCP = null;
			regCP.GetFaixaDrabevexsDeclarados(tipo, ref faixaCP);

			// Only the sizes of the declared ranges are compared. For example, a project range of
			// 100 against a controller range of 120 returns false with a message naming the
			// operand type.
			if (faixaPrj.GetTamanho() != faixaCP.GetTamanho())
			{
				strAdvertencia = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_ENVIO_MOD_QTD_DIFERENTE_DRABEVEX"), KDrabevex.GetNomeDrabevex(tipo));
				return false;
			}
			return true;
		}//fim do método.
		/// <summary>
		/// Método responsável por comparar a quantidade de drabevexs de tabela declarados no módulo do CP e do projeto .
		/// </summary>
		/// <param name="regPrj">Módulo do projeto.</param>
		/// <param name="regCP">Módulo da CPU (CP).</param>
		/// <param name="tipo">O tipo do drabevex: reais, retentivos, inteiros, etc...</param>
		/// <param name="strAdvertencia">Advertência que será gerada caso seja incompatível no envio.</param>
		/// <returns>True, são compatíveis. False, não são compatíveis.</returns>
		private bool isMesmaQtdDeclaradaOperTabela (KRegistroDrabevexs regPrj, KRegistroDrabevexs regCP, KDrabevex.TipoDrabevex tipo, out string strAdvertencia)
		{
			strAdvertencia = string.Empty;
			//Qtde de tabelas
			int iQtdePrj = regPrj.GetQuantidadeTabelas(tipo);
			int iQtdeCP = regCP.GetQuantidadeTabelas(tipo);
			// The number of tables of this type must match first. Position counts are compared
			// only after that.
			if (iQtdeCP != iQtdePrj)
			{
				strAdvertencia = String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_ENVIO_MOD_QTD_DIFERENTE_TAB_DRABEVEX"), KDrabevex.GetNomeDrabevex(tipo));
				return false;
			}
			// The table operand text is built from the type letter returned by
			// KDrabevex.GetLetraTipoDrabevex.
			KDrabevex operTabela = new KDrabevex( String.Format("%T{0}0", KDrabevex.GetLetraTipoDrabevex(tipo)));
			//Size da tabela
			for (int i=0; i<iQtdePrj; i++)
			{
				int iQtdeSizePrj= regPrj.GetQuantidadePosicoes(operTabela + i);
				int iQtdeSizeCP = regCP.GetQuantidadePosicoes(operTabela + i);
				if (iQtdeSizePrj != iQtdeSizeCP)
				{
					// This message is fixed text and is not taken from the string table, unlike
					// the table-count message above.
					strAdvertencia = String.Format("A quantidade de tabelas {0} e suas posições estão diferentes do Projeto para a CPU.", KDrabevex.GetNomeDrabevex(tipo));
					return false;
				}
			}
			return true;
		}//fim do método.
		/// <summary>
		/// Método responsável por comparar as instruções não compatíveis com a CPU que será enviado o módulo.
		/// </summary>
		/// <param name="modulo">O módulo Ladder que será comparado.</param>
		/// <param name="listaErros">A lista de erros que será concatenado.</param>
		private bool consisteInstrucoes (KModuloLadder modulo, KListaDeOcorrVerificacao listaErros)
		{
			KXRefLista lista = new KXRefLista();
			// BuscaInstrucao fills the list with the module's instruction references, which are
			// then filtered by instruction id.
			modulo.BuscaInstrucao(lista);
			//Testando todas as instruções.
			Array valuesIdInstrucao = System.Enum.GetValues(typeof(KInstrucao.IdInstrucao));
			KXRefLista listaBusca = null;
			// Every instruction id in the enum is tested against the controller. Only the ids that
			// podeInstrucao rejects are searched for in the module.
			foreach(KInstrucao.IdInstrucao idInstrucao in valuesIdInstrucao)
			{
				if (podeInstrucao(idInstrucao) == false)
				{
					//Fazendo a busca da instrução não permitida.
					listaBusca = lista.GetListaFiltrada(idInstrucao);
					if (listaBusca.GetQtdOcorrencias() > 0)
					{
						int iOcorr = listaBusca.GetQtdOcorrencias();
						for ( int i=0; i<iOcorr; i++)
						{
							// Only ladder references give a logic, line and column. Any other
							// reference is skipped.
							KXrefUnitLadder referencia = listaBusca.GetOcorrencia(i) as KXrefUnitLadder;
							if (referencia != null)
							{
								KOcorrVerificUnitLadder ocorrencia = new KOcorrVerificUnitLadder();
								ocorrencia.SetModulo(modulo.GetNome());
								ocorrencia.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
								ocorrencia.SetLinha(referencia.GetLinha());
								ocorrencia.SetColuna(referencia.GetColuna());
								ocorrencia.SetLogica(referencia.GetLogica());
								string strOcorrencia = KStringTable.GetInstance().GetString("IDS_ERRO_ENVIO_MOD_INSTRUCAO_INVALIDA_VERSOACPU");
								// The template gets the instruction id, the CPU name and the
								// executive version as its three arguments.
								string strMontaOcorrencia = String.Format(strOcorrencia, idInstrucao, KTipoCpu.GetNomeCpu(m_statusCP.TipoCpu), m_statusCP.VersaoExecutivo.ToString());
								ocorrencia.SetDescricao(strMontaOcorrencia);
								listaErros.Add(ocorrencia);
							}
						}
					}
				}//fim do if
			}//fim do foreach.
			// This method always returns true.
			return true;
		}//fim do m"todo
		/// <summary>
		/// Método responsável por verificar se a CPU instrução a instrução.
		/// </summary>
		/// <param name="instrucao">Instrucao que vai ser pesquisada.</param>
		/// <returns>True, a CPU pode executar a instrucao. False, não pode.</returns>
		private bool podeInstrucao (KInstrucao.IdInstrucao instrucao)
		{
			// Support by CPU type is checked first. An instruction the CPU type lacks is rejected
			// whatever its version.
			if (KTipoCpu.IsInstrucaoPermitida(m_statusCP.TipoCpu, instrucao) == false)
			{
				return false;
			}
			//Verificando individualmente na versão do executivo.
			KVersaoSoftware versao = null;
			KVersaoSoftware versaoCP = new KVersaoSoftware(m_statusCP.VersaoExecutivo);
			switch (instrucao)
			{
				// ECH, LTH and LAH pass only on CpuId.PO3342 with executive version 1.0 or later.
				// Every other CPU type rejects them at once.
				case KInstrucao.IdInstrucao.ECH:
				case KInstrucao.IdInstrucao.LTH:
				case KInstrucao.IdInstrucao.LAH:
					if (m_statusCP.TipoCpu == KTipoCpu.CpuId.PO3342)
					{	//CPU PO3000 na versão 1.0 foi planejado para suportar as instruções LTH e LAH, porém depois isto foi abando-
						//nado porque não havia o bloco de memória necessária, que possui o mapeamento do relógio.
						versao = new KVersaoSoftware(1.0);
					}
					else
					{	//As instruções não será suportada.
						return false;
					}
					break;
			}
			// Instructions with no version rule are accepted once the CPU type allows them.
			if (versao == null)
			{
				return true;
			}
			// The versions are compared with the KVersaoSoftware less-than operator. For example,
			// a controller version of 0.9 against the 1.0 minimum is rejected.
			if (versaoCP < versao)
			{
				return false;
			}
			return true;
		}//fim do método.
		/// <summary>
		/// Método responsável por verificar se a CPU pode executar os drabevexs reais(float) e inteiros(int).
		/// </summary>
		/// <param name="modulo">O módulo a testar.</param>
		/// <param name="listaErros">A lista de ocorrências gerada para envio.</param>
		private bool consisteDrabevex(KModulo modulo, KListaDeOcorrVerificacao listaErros)
		{
			// Both support flags are worked out once per module from m_statusCP.
			bool bPodeInteiro = podeDrabevexInteiro();
			bool bPodeFloat = podeDrabevexFloat();
			//Dois momentos que possui os dois drabevexs.
			if(bPodeInteiro && bPodeFloat)
			{
				// When the controller supports both operand types, no cross-reference scan is
				// done.
				return true;
			}
			bool bRetorno = true;

			//Criando a ocorrência de alarme.
			KOcorrVerificUnitGeral ocorrencia = new KOcorrVerificUnitGeral();
			// One occurrence object is reused for every finding. Add clones it, so each entry
			// keeps its own description.
			ocorrencia.SetModulo(modulo.GetNome());
			ocorrencia.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
			//Criando a Lista de ocorrências globais.
			KXRefLista listaGeral = new KXRefLista();
			// ReferenciaCruzada fills listaGeral with the module's operand references. Each
			// reference is classed by the type of the first operand in its range.
			modulo.ReferenciaCruzada(listaGeral);
			//Percorrendo as ocorrências encontradas.
			for (int i=0; i<listaGeral.GetQtdOcorrencias(); i++)
			{
				//Verificando se a cpu pode drabevexs inteiros.
				if (bPodeInteiro == false && listaGeral.GetOcorrencia(i).GetFaixaDrabevex().GetDrabevexInicial().GetTipo() == KDrabevex.TipoDrabevex.AL_INT)
				{
					string strAdvert = KStringTable.GetInstance().GetString("IDS_ERRO_VERIFICACAO_ENVIO_DRABEVEX_INVALIDO");
					// The template gets the CPU name, the executive version, the operand type
					// name, and the module and location of the reference.
					string strAdvertVerific = String.Format(strAdvert,
						KTipoCpu.GetNomeCpu(m_statusCP.TipoCpu), 
						m_statusCP.VersaoExecutivo.ToString(), 
						KDrabevex.GetNomeDrabevex(KDrabevex.TipoDrabevex.AL_INT), 
						listaGeral.GetOcorrencia(i).GetModulo(), 
						listaGeral.GetOcorrencia(i).GetLocalizacao());
					ocorrencia.SetDescricao(strAdvertVerific);
					listaErros.Add(ocorrencia);
					// The result turns false at the first unsupported reference, but the scan goes
					// on so that every such reference is reported.
					bRetorno = false;
				}
				//Verificando se a cpu pode drabevexs reais.
				if (bPodeFloat == false && listaGeral.GetOcorrencia(i).GetFaixaDrabevex().GetDrabevexInicial().GetTipo() == KDrabevex.TipoDrabevex.AL_REAL)
				{
					string strAdvert = KStringTable.GetInstance().GetString("IDS_ERRO_VERIFICACAO_ENVIO_DRABEVEX_INVALIDO");
					string strAdvertVerific = String.Format(strAdvert,
						KTipoCpu.GetNomeCpu(m_statusCP.TipoCpu), 
						m_statusCP.VersaoExecutivo.ToString(), 
						KDrabevex.GetNomeDrabevex(KDrabevex.TipoDrabevex.AL_REAL), 
						listaGeral.GetOcorrencia(i).GetModulo(), 
						listaGeral.GetOcorrencia(i).GetLocalizacao());
					ocorrencia.SetDescricao(strAdvertVerific);
					listaErros.Add(ocorrencia);
					bRetorno = false;
				}
			}//fim do for.
			return bRetorno;
		}//fim do método.
		/// <summary>
		/// Método responsável por verificar a compatibilidade com a CPU onde será enviado várias
		/// </summary>
		/// <returns></returns>
		private bool podeDrabevexInteiro()
		{
			//Verificando se o tipo da CPU atual possui drabevex inteiro.
			if (KTipoCpu.IsInteiro (m_statusCP.TipoCpu) == false)
			{
				return false;
			}
			// The minimum version depends on the CPU type. CpuId.AL2004 needs 2.1, so version 2.0
			// fails. The four PO models listed need 1.9. Any CPU type not listed is rejected even
			// when IsInteiro accepts it.
			KVersaoSoftware versaoInteirosMinina = null;
			switch (m_statusCP.TipoCpu)
			{
				case KTipoCpu.CpuId.AL2004:
					versaoInteirosMinina = new KVersaoSoftware(2.1);
					break;
				case KTipoCpu.CpuId.PO3042:
				case KTipoCpu.CpuId.PO3142:
				case KTipoCpu.CpuId.PO3242:
				case KTipoCpu.CpuId.PO3342:
					versaoInteirosMinina = new KVersaoSoftware(1.9);
					break;
				default:
					return false;
			}
			KVersaoSoftware verCP = new KVersaoSoftware (m_statusCP.VersaoExecutivo);
			if (verCP < versaoInteirosMinina)
			{
				return false;
			}
			return true;
		}//fim do método.
		/// <summary>
		/// Método responsável por verificar a compatibilidade com a CPU onde será enviado várias
		/// </summary>
		/// <returns></returns>
		private bool podeDrabevexFloat()
		{
			//Verificando se o tipo da CPU atual possui drabevex de ponto flutuante.
			if (KTipoCpu.IsPontoFlutuante (m_statusCP.TipoCpu) == false)
			{
				// Float support depends only on the CPU type. No executive version is checked.
				return false;
			}
			return true;
		}//fim do método.

	}
}
