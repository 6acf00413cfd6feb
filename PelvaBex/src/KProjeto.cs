/*
 * Keeps one controller project in memory and maps it to and from an XML project file, with a tags
 * file beside it. Abrir and Criar fill in the name, path, CPU type and the lists of modules,
 * documents and monitoring windows. Along the way, podeIncluirArquivo checks every file name for
 * clashes and copies outside files into the project folder. Salvar writes everything back and then
 * saves the modules that changed. Every edit sets the modified flag, which Abrir and Salvar clear,
 * and Abrir and Criar refuse to run while a project is open, so Fechar must come first when the
 * object is reused. User-facing errors are raised as MToolException with localized text from
 * KStringTable.
 */
namespace PelvaBex
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.IO;
	using System.Xml;
	using Drabevex;
	using PelvaBex.Verificador;
	using PelvaBex.Footer;
	using PelvaBex.Tags;
	using PelvaBex.ModuloSW;
	using PelvaBex.ReferenciaCruzada;
	using CommonST;

	/// <summary>
	/// Implementa a classe projeto. Trata da criação, alterações e manutenção de um projeto do MToolXE.
	/// </summary>
	public class KProjeto
	{
		/// <summary>
		/// CPU type of the project: setTipoCpu converts modules to it, and CriarModulo gives it to
		/// each new module.
		/// </summary>
		private KTipoCpu.CpuId m_ciIdCpu;
		/// <summary>
		/// File name of the project with its extension, such as "Linha.mtxe"; GetPath() + m_strNome
		/// rebuilds the full path that Salvar writes to.
		/// </summary>
		private String m_strNome;
		/// <summary>
		/// Folder of the project; when set through ExtraiPath it always ends in a backslash, such
		/// as "C:\Proj\".
		/// </summary>
		private String m_strPath;

		/// <summary>
		/// Names of the XML elements and attributes written by Salvar and read by Abrir; renaming
		/// one stops files saved under the old name from being read.
		/// </summary>
		private static readonly string ELEMENTO_INFORMACOES = "Informacoes";
		
		private static readonly string ATRIB_VERSAO = "Versao";
		private static readonly string ATRIB_BETA = "Beta";
		
		private static readonly string ARQUIVO_PROJETO    = "Arquivo_Projeto";
		
		/// <summary>
		/// Attributes of the Configuracoes element; the three counts let Abrir notice entries that
		/// did not load.
		/// </summary>
		private static readonly string ATRIB_TIPO_CPU      = "Tipo_CPU";
		private static readonly string ATRIB_QTD_DOCS      = "Qtd_Documentos";
		private static readonly string ATRIB_QTD_JAN_MONIT = "Qtd_Janelas_Monitoracao";
		private static readonly string ATRIB_QTD_MODULOS   = "Qtd_Modulos";

		private static readonly string ELEMENTO_DOCS      = "Documentos";
		private static readonly string ELEMENTO_JAN_MONIT = "Janela_Monitoracao";
		private static readonly string ELEMENTO_MODULOS   = "Modulos";
		private static readonly string ELEMENTO_ENDERECO_CP = "Endereco_CP";

		private static readonly string ATRIB_TIPO_CANAL = "Tipo_Canal";
		private static readonly string ATRIB_NO = "No";
		private static readonly string ATRIB_SUBREDE = "SubRede";
		private static readonly string ATRIB_IP = "IP";
		
		private static readonly string ATRIB_NOME = "Nome";

		private static readonly string ELEMENTO_DOC       = "Documento";
		private static readonly string ELEMENTO_JANELA    = "Janela";
		private static readonly string ELEMENTO_MODULO    = "Modulo";

	    private static readonly string ELEMENTO_CONFS     = "Configuracoes";

		/// <summary>
		/// Set only at the end of a successful Abrir or by Criar, and cleared by Fechar; Abrir and
		/// Criar return false while it is true.
		/// </summary>
		private bool m_isProjetoAberto;
		/// <summary>
		/// Set by every edit method and cleared at the end of Abrir and Salvar, and by Fechar.
		/// </summary>
		private bool m_isModificado;

		/// <summary>
		/// Taken from the read-only attribute of the project file in Abrir; Salvar throws while it
		/// is set, and Fechar clears it.
		/// </summary>
		private bool m_isReadOnly;

		private KNotaDocumentacao m_NotaProjeto  = new KNotaDocumentacao();

		/// <summary>
		/// KModulo objects stored as given, not copied, so a caller holding a module shares it with
		/// the project.
		/// </summary>
		private ArrayList m_AModulos             = new ArrayList();
		/// <summary>
		/// Windows are cloned on the way in by InserirJanelaMonitoracao and on the way out by
		/// GetJanelaMonitoracao.
		/// </summary>
		private ArrayList m_AJanelasMonitoracao	 = new ArrayList();
		
		/// <summary>
		/// Document file names only, without a path.
		/// </summary>
		private StringCollection m_strADocumentos= new StringCollection();

		private Tags.KListaTags m_ListaTags = new Tags.KListaTags();
		/// <summary>
		/// Network address of the controller; only clones pass in or out through GetDadosEnderecoCP
		/// and SetDadosEnderecoCP.
		/// </summary>
		private KEnderecoCP     m_enderecoCP = new KEnderecoCP();

		private const string DIRETORIO_MODULO     = @"Modulos\";
		private const string DIRETORIO_MONITORACAO = @"Monitor\";
		private const string DIRETORIO_BASE_TAGS  = @"BaseTag\";

		public KProjeto()
		{
			m_ciIdCpu = KTipoCpu.CpuId.cpuIndefinida;
			m_strNome = "";
			m_strPath = "";

			m_isProjetoAberto = false;
			m_isModificado = false;
			m_isReadOnly = false;
		}

		#region GetSet dos atributos

		public string GetNome()
		{
			return m_strNome;
		}

		/// <summary>
		/// Edita o atributo m_strNomeProjeto da classe KProjeto
		/// </summary>
		/// <param name="strNome">Nome do projeto</param>
		/// <returns>Retorna true se conseguiu editar.</returns>
		public bool SetNome(string strNome)
		{
			// Always returns true; Abrir and Criar still check the result.
			m_strNome = strNome;
			return true;
		}
		public string GetPath()
		{
			return m_strPath;
		}

		/// <summary>
		/// Edita o atributo m_strPath da classe KProjeto
		/// </summary>
		/// <param name="strPath">Path do projeto</param>
		/// <returns>Retorna true se conseguiu editar.</returns>
		public bool SetPath(string strPath)
		{
			m_strPath = strPath;
			return true;
		}


		/// <summary>
		/// Verifica se o projeto está no modo somente leitura.
		/// </summary>
		/// <returns>true se está somente leitura.</returns>
		public bool IsSomenteLeitura()
		{
			return m_isReadOnly;
		}
		
		private void setReadOnly()
		{
			m_isReadOnly = true;
		}

		/// <summary>
		/// Retorna o tipo de CPU do projeto.
		/// </summary>
		/// <returns>Tipo da CPU definido no projeto</returns>
		public KTipoCpu.CpuId GetTipoCpu()
		{
			return m_ciIdCpu;
		}

		/// <summary>
		/// Edita o atributo m_ciIdCpu da classe KProjeto
		/// </summary>
		/// <param name="ciIdCpu">Identificador do tipo da CPU a ser utilizado no projeto</param>
		/// <returns>retorna true se conseguiu editar o identificador do tipo de CPU.</returns>
		public bool SetTipoCpu(KTipoCpu.CpuId ciIdCpu)
		{
			// The public form converts and then saves at once. Abrir and Criar call the private
			// form with isSalvar false, because saving there would write the file before its lists
			// are loaded or its folder exists.
			return setTipoCpu(ciIdCpu, true);
		}

		private bool setTipoCpu(KTipoCpu.CpuId ciIdCpu, bool isSalvar)
		{
			// With the same CPU there is nothing to convert or save, so the call returns true
			// without touching the modules.
			if (m_ciIdCpu == ciIdCpu)
				return true;
			
            // verificar se todos os módulos vão poder trocar o cpu
			foreach (KModulo modulo in m_AModulos)
			{
				// Each module is asked to convert in list order. The first one that refuses stops
				// the change with an MToolException naming it, and m_ciIdCpu keeps its old value.
				if (!(modulo.ConverteTipoCpu(ciIdCpu)))
				{
                    string strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_TROCAR_TIPO_CPU_MOD");
                    string strPath = string.Format(strMsg, modulo.GetNome());
                    throw new MToolException(strPath);
				}
			}

			m_ciIdCpu = ciIdCpu;

			// Salvar may throw in demo or read-only mode, and by then the new CPU type is already
			// set in memory.
			if (isSalvar)
				Salvar();

			return true;
		}

		/// <summary>
		/// Retorna uma referencia para a lista de tags do projeto.
		/// </summary>
		public Tags.KListaTags GetListaTags()
		{
			return m_ListaTags;
		}

		/// <summary>
		/// Retorna uma cópia dos dados do endereço da CP.
		/// </summary>
		/// <returns>cópia dos dados do endereço da CP</returns>
		public KEnderecoCP GetDadosEnderecoCP()
		{
			// A clone, so editing the returned address changes nothing until it is passed to
			// SetDadosEnderecoCP.
			return m_enderecoCP.Clone();
		}

		/// <summary>
		/// Edita o endereço da CP.
		/// </summary>
		public void SetDadosEnderecoCP(KEnderecoCP enderecoCP)
		{
			// Stores a clone, so later changes to the caller's object do not reach the project.
			m_enderecoCP = enderecoCP.Clone();
			SetModificado(true);
		}

		#endregion

		public bool IsProjetoAberto()
		{
			return m_isProjetoAberto; 
		}


		#region Janelas de Monitoração

		/// <summary>
		/// Retorna a quantidade de janelas de monitoração.
		/// </summary>
		/// <returns>quantidade de janelas de monitoração.</returns>
		public int GetQtdJanelasMonitoracao () 
		{ 
			return m_AJanelasMonitoracao.Count; 
		}

		/// <summary>
		/// Retorna uma string collection com os nomes das janelas de monitoração.
		/// </summary>
		/// <returns>Próprio StringCollection.</returns>
		public System.Collections.Specialized.StringCollection GetListaJanelasMonitoracao()
		{
			// A new collection built from the window names, so changing it does not touch the
			// project.
			System.Collections.Specialized.StringCollection strACol = new System.Collections.Specialized.StringCollection(); 

			foreach (KJanelaMonitoracao janela in m_AJanelasMonitoracao)
			{
				strACol.Add (janela.GetNome());
			}
			return strACol; 
		}

		/// <summary>
		/// Insere uma janela de Monitoração no projeto.
		/// </summary>
		/// <param name="janela">Classe de janela de Monitoração.</param>
		/// <returns>false se não conseguiu inserir.</returns>
		public bool InserirJanelaMonitoracao (KJanelaMonitoracao janela)
		{ 
			// A clone is stored, so the caller can keep editing its own window without changing
			// the project.
			m_AJanelasMonitoracao.Add (janela.Clone());

			SetModificado(true);
			return true; 
		} 

		/// <summary>
		/// Lê os dados de uma janela de monitoração e insere no final da lista de janelas do projeto
		/// </summary>
		/// <param name="strJanela">Nome da janela (nome.mtj)</param>
		/// <returns>false se não conseguiu inserir</returns>
		public bool InserirJanelaMonitoracao (string strJanela)
		{
			// This may throw on a name clash or copy the file into the project folder. A false
			// result means a file of that name already sits there.
			if (!podeIncluirArquivo(strJanela))
				return false;

			KJanelaMonitoracao janela = new KJanelaMonitoracao();
			// The window is read from the project folder, where podeIncluirArquivo placed it, not
			// from the path that was passed in.
			if (!janela.Abrir(GetPath() + ExtraiNomeArquivo(strJanela)))
				return false;
			if(!InserirJanelaMonitoracao(janela))
				return false;
			return true;
		}

		/// <summary>
		/// Retira uma janela de monitoração do projeto.
		/// </summary>
		/// <param name="strNomeJanela">Nome da janela de monitoração que deseja retirar.</param>
		/// <returns>false se não retirou.</returns>
		public bool RetirarJanelaMonitoracao(string strNomeJanela)
		{
			// Exact, case-sensitive name match; only the first match is removed.
			for(int i=0; i < m_AJanelasMonitoracao.Count; i++)
			{
				if(((KJanelaMonitoracao)m_AJanelasMonitoracao[i]).GetNome() == strNomeJanela)
				{
					m_AJanelasMonitoracao.RemoveAt(i);
					SetModificado(true);
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Pesquisa uma janela de monitoração na lista de janelas e retorna uma cópia dos dados da janela.
		/// </summary>
		/// <param name="strNomeJanela">Nome da janela que se procura.</param>
		/// <param name="janela">Cópia da janela.</param>
		/// <returns>false se não encontrou a janela.</returns>
		public bool GetJanelaMonitoracao(String strNomeJanela, out KJanelaMonitoracao janela)
		{
			// Stays null unless a match is found; the match is returned as a clone, so the stored
			// window cannot be changed through it.
			janela = null;

			foreach (KJanelaMonitoracao refer in m_AJanelasMonitoracao)
			{
				if(refer.GetNome() == strNomeJanela)
				{
					janela = refer.Clone();
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Documentos
		
		/// <summary>
		/// Retorna a quantidade de documentos.
		/// </summary>
		/// <returns>quantidade de documentos.</returns>
		public int GetQtdDocumentos() 
		{ 
			return m_strADocumentos.Count; 
		}

		/// <summary>
		/// Retorna uma string collection com os nomes dos documentos.
		/// </summary>
		/// <returns>Próprio StringCollection.</returns>
		public StringCollection GetListaDocumentos()
		{
			// Returns the stored collection itself, not a copy; anything added or removed through
			// it skips podeIncluirArquivo and does not set the modified flag.
			return m_strADocumentos;
		}


		/// <summary>
		/// Insere um documento no projeto.
		/// </summary>
		/// <param name="strDocumento">nome do documento a ser inserido.</param>
		/// <returns>false caso o documento já exista ou ele não consiga salvar o documento no diretorio do projeto.</returns>
		public bool InserirDocumento(string strDocumento)
		{
			// Throws on a clash with any module, document or window name. Returns false when the
			// file would need copying but one of that name already exists in the project folder.
			if (!podeIncluirArquivo(strDocumento))
				return false;

			// Only the file name is kept, in the case it was given: "D:\Docs\Manual.pdf" is stored
			// as "Manual.pdf".
			m_strADocumentos.Add(ExtraiNomeArquivo(strDocumento));

			SetModificado(true);
			return true;
		}

		/// <summary>
		/// Retira um documento do projeto.
		/// </summary>
		/// <param name="strNomeDocumento">Nome do documento que deseja retirar.</param>
		/// <returns>false se não retirou.</returns>
		public bool RetirarDocumento(string strNomeDocumento)
		{
			// Exact, case-sensitive match on the stored name.
			for (int i = 0; i < GetQtdDocumentos(); i++)
			{
				if (m_strADocumentos[i] == strNomeDocumento)
				{
					m_strADocumentos.RemoveAt(i);
					SetModificado(true);
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Módulos

		/// <summary>
		/// Retorna a quantidade de módulos do projeto.
		/// </summary>
		/// <returns>quantidade de módulos.</returns>
		public int GetQtdModulos() 
		{
			return m_AModulos.Count; 
		}

		/// <summary>
		/// Insere um segmento no projeto.
		/// </summary>
		/// <param name="modulo">módulo do projeto a ser inserido.</param>
		/// <returns>false caso o módulo já exista ou ele não consiga salvar o módulo no diretorio do projeto.</returns>
		public bool InserirModulo(KModulo modulo)
		{
			// Equivalence is decided by KModulo.IsEquivalente, not by name, and a match throws
			// MToolException instead of returning false.
			foreach (KModulo mod in m_AModulos)
			{
				if (mod.IsEquivalente(modulo))
				{
                    string strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_PROJETO_INSERIR_MODULO_EQUIVALENTE");
                    string strPath = string.Format(strMsg, modulo.GetNome());
					throw new MToolException(strPath);
				}
			}

			// The object itself is stored.
			m_AModulos.Add(modulo);

			SetModificado(true);
			return true;
		}

		/// <summary>
		/// Insere um módulo no projeto.
		/// </summary>
		/// <param name="strModulo">nome do módulo a ser inserido com o path completo.</param>
		/// <returns>false caso o módulo já exista ou ele não consiga salvar o módulo no diretorio do projeto.</returns>
		public bool InserirModulo(string strModulo)
		{
			// The clash check and copy run first, and the module is then opened from the project
			// folder, where podeIncluirArquivo placed it, as InserirJanelaMonitoracao does.
			if (!podeIncluirArquivo(strModulo))
				return false;

			KModuloFactory factory = new KModuloFactory();
			
			// A null from the factory means the file could not be opened as a module, so the call
			// returns false.
			KModulo modulo = factory.AbrirModulo(GetPath() + ExtraiNomeArquivo(strModulo));
			if (modulo == null)
				return false;
			if(!InserirModulo(modulo))
				return false;
			return true;
		}


		/// <summary>
		/// Método para substituir módulos existentes.
		/// </summary>
		/// <remarks>
		/// Pesquisa-se a lista de módulos para saber se existe algum com o nome igual ao do módulo a ser inserido. 
		/// Se existir, substitui-se ele pelo novo módulo. 
		/// Se não existir, o novo módulo será inserido como um novo no projeto.
		/// Importante: O nome do módulo também pode ser substituido.
		/// </remarks>
		/// <param name="modulo">novo módulo a ser inserido no projeto.</param>
		/// <returns>true caso tenha sucesso ao substituir o módulo.</returns>
		public bool SubstituirModulo(KModulo modulo)
		{
			// Replaces the first equivalent module in place and keeps its position. If there is
			// none, InserirModulo adds it, and its equivalence check cannot fail at that point.
			for (int i = 0; i < m_AModulos.Count; i++)
			{
				if ((m_AModulos [i] as KModulo).IsEquivalente(modulo))
				{
					m_AModulos[i] = modulo;

					SetModificado(true);
					return true;
				}
			}
			return InserirModulo(modulo);
		}


		/// <summary>
		/// Retira um módulo de segmento de um projeto.
		/// </summary>
		/// <param name="strNomeModulo">Nome do segmento que será retirado.</param>
		/// <returns>Se conseguiu localizar e retirar o módulo do instrução do projeto</returns>
		public bool RetirarModulo (string strNomeModulo)
		{
			for (int i = 0; i < m_AModulos.Count; i++)
			{
				// Case-sensitive name match.
				if((m_AModulos[i] as KModulo).GetNome() == strNomeModulo)
				{
					// Configuration module number 0, which Criar makes for every project, can
					// never be removed; trying throws MToolException.
					if ((m_AModulos[i] as KModulo).GetTipoModulo() == KModulo.TipoModulo.Configuracao && (m_AModulos[i] as KModulo).GetNumeroModulo() == 0)
					{
                        string strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_PROJETO_REMOVER_MODULO_C_000");
                        string strPath = string.Format(strMsg, strNomeModulo);
						throw new MToolException(strPath);
					}						
					m_AModulos.RemoveAt(i);
					SetModificado(true);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Substitui o módulo no projeto corrente. Os nomes é que devem coincidir
		/// </summary>
		public bool SetModulo(KModulo modulo)
		{
			int i;
			for(i = 0; i < m_AModulos.Count; i++)
			{
				// Case-insensitive name match, so "c-config.000" finds "C-Config.000"; the
				// modified flag is left as it was.
				if (((m_AModulos[i] as KModulo).GetNome().ToUpper()) == (modulo.GetNome().ToUpper()))
				{
					m_AModulos[i] = modulo;
					return true;
				}
			}

			// With no module of that name, a plain Exception with a fixed message is thrown, not
			// an MToolException.
			string msg = String.Format("O Módulo {0} não foi setado pq não tem um de mesmo nome no projeto.", modulo.GetNome());
			throw new Exception(msg);			
		}

		/// <summary>
		/// Pesquisa um módulo no projeto através do seu nome e retorna o módulo.
		/// </summary>
		/// <param name="strNomeModulo">Nome do módulo que se procura.</param>
		/// <param name="modulo">Módulo procurado.</param>
		/// <returns>false caso o módulo não seja encontrado.</returns>
		public bool GetModulo(string strNomeModulo, out KModulo modulo)
		{
			// Returns the stored reference, as GetRefModulo does, not a copy.
			bool ret = GetRefModulo(strNomeModulo, out modulo);
			return ret;
		}

		/// <summary>
		/// Pesquisa um módulo no projeto através do seu nome e retorna uma referencia do módulo.
		/// </summary>
		/// <param name="strNomeModulo">Nome do módulo que se procura.</param>
		/// <param name="modulo">Referencia do módulo procurado.</param>
		/// <returns>false caso o módulo não seja encontrado.</returns>
		public bool GetRefModulo(string strNomeModulo, out KModulo modulo)
		{
			modulo = null;

			foreach (KModulo refer in m_AModulos)
			{
				if(refer.GetNome() == strNomeModulo)
				{
					// A module with no unsaved changes is reread from its file on every lookup, so
					// the returned object matches the disk. A modified module is returned as it
					// is, which keeps its unsaved edits.
					if (!refer.IsModificado())
						refer.Abrir(refer.GetPath() + refer.GetNome());

					modulo = refer;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Pesquisa um módulo no projeto através do seu tipo e nr, e retorna o módulo.
		/// </summary>
		/// <param name="modulo">Módulo procurado.</param>
		/// <returns>false caso o módulo não seja encontrado.</returns>
		public bool GetModulo(KModulo.TipoModulo tipo, byte byNumModulo, out KModulo modulo)
		{
			bool ret = GetRefModulo(tipo, byNumModulo, out modulo);
			return ret;
		}

		/// <summary>
		/// Pesquisa um módulo no projeto através do seu tipo e nr, e retorna uma referencia do módulo.
		/// </summary>
		/// <param name="modulo">Referencia do módulo procurado.</param>
		/// <returns>false caso o módulo não seja encontrado.</returns>
		public bool GetRefModulo(KModulo.TipoModulo tipo, byte byNumModulo, out KModulo modulo)
		{
			modulo = null;

			foreach (KModulo refer in m_AModulos)
			{
				// Matches on both type and number; Configuracao with 0 finds the module that Criar
				// made.
				if(refer.GetTipoModulo() == tipo && refer.GetNumeroModulo() == byNumModulo)
				{
					if (!refer.IsModificado())
					{
						// Unlike the lookup by name, a failed reread here makes the method return
						// false.
						if (!refer.Abrir(refer.GetPath() + refer.GetNome()))
							return false;
					}

					modulo = refer;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Retorna uma string collection com os nomes dos modulos.
		/// </summary>
		/// <returns>Próprio StringCollection.</returns>
		public StringCollection GetListaModulos()
		{
			StringCollection strACol = new StringCollection(); 

			foreach (KModulo modulo in m_AModulos)
			{
				strACol.Add (modulo.GetNome());
			}
			return strACol; 
		}

		public ArrayList GetModuloProjeto()
		{
			// ArrayList.Clone is shallow: the list is new, but the KModulo objects are shared with
			// the project.
			return (ArrayList)m_AModulos.Clone();
		}


		/// <summary>
		/// Cria um módulo, atualizando o projeto.
		/// </summary>
		/// <param name="strNomeModulo">Nome do módulo.</param>
		/// <param name="tmTipo">Tipo do módulo: Segmento ou Configuração.</param>
		/// <param name="tlTipo">Tipo de linguagem</param>
		/// <param name="taTipo">Assembly/Advplus</param>
		/// <param name="byNumero">Nr do módulo</param>
		/// <returns>true se conseguiu criar.</returns>
		public bool CriarModulo(string strNomeModulo, KModulo.TipoModulo tmTipo, KModulo.TipoLinguagem tlTipo, KRegFtStatus.TipoAssembly taTipo, byte byNumero)
		{
			// An empty name is refused before anything is created.
			if (strNomeModulo.Length == 0)
				return false;
            
			KModuloFactory factory = new KModuloFactory();

			// O construtor cria todos os atributos do módulo com o padrão sendo que os atributos são sobreescritos à seguir.
			KModulo modulo = factory.Criar(tmTipo, tlTipo, taTipo);

			if (modulo == null)
				return false;

			// Each setter may refuse its value, and any false stops creation before the module
			// reaches the project list.
			if (!modulo.SetNumeroModulo(byNumero))
				return false;

			if (!modulo.SetNome(strNomeModulo))
				return false;

			if (!modulo.SetTipoLinguagem(tlTipo))
				return false;

			if (!modulo.SetTipoModulo(tmTipo))
				return false;

			// The new module takes the project's current CPU type.
			if (!modulo.SetTipoCpu(GetTipoCpu()))
				return false;

			// Inserir isso na lista de módulos
			if (!InserirModulo(modulo))
				return false;

			// The module is written to the project folder only once it is in the list;
			// InserirModulo throws on an equivalent module, so nothing is written in that case.
			modulo.Salvar(GetPath());

			return true;
		}
		#endregion

		public void VerificarProjeto(KListaDeOcorrVerificacao ocorrLista)
		{
			// KVerificadorProjeto does the checking over this project and adds its findings to
			// ocorrLista.
			KVerificadorProjeto vProjeto = new KVerificadorProjeto(this);
			vProjeto.Verificar(ocorrLista);
		}

		/// <summary>
		/// Faz a referencia cruzada de um projeto. Roda esta função em todos os módulos do projeto
		/// </summary>
		public void ReferenciaCruzada (KXRefLista xrefLista)
		{
			// Every module adds its references to the same list, in project list order.
			foreach (KModulo modulo in m_AModulos)
			{
				modulo.ReferenciaCruzada (xrefLista);
			}
		}

		public void BuscaInstrucao (KXRefLista xrefLista)
		{
			foreach (KModulo modulo in m_AModulos)
			{
                // Only ladder modules take part; other module types are skipped.
                KModuloLadder modLadder = modulo as KModuloLadder;
                if (modLadder != null)
                {
                    modLadder.BuscaInstrucao(xrefLista);
                }
			}
		}

		/// <summary>
		/// Método que aplica um filtro de pesquisa e substituição, nos módulos de configuração e 
		/// segmento de um projeto a partir de um conjunto de parâmetros armazenados na 
		/// classe <c>KOpcoesSubstituicao</c>.
		/// </summary>
		/// <param name="opcoes">
		/// Parâmetro do tipo <c>KOpcoesSubstituicao</c>, onde serão armazenadas as opções de substituição.
		/// </param>
		public void SubstituirDrabevex(KOpcoesSubstituicao opcoes)
		{
			// Applied to every module in turn, and each module decides what it changes.
			foreach (KModulo modulo in m_AModulos)
			{
				modulo.SubstituirDrabevex(opcoes);
			}
		}

		/// <summary>
		/// Inclui um arquivo no projeto.
		/// </summary>
		/// <remarks>
		/// Efetua uma pesquisa nas listas de módulos, documentos e janelas de monitoração, 
		/// verificando se não existe nenhum arquivo com mesmo nome. 
		/// Se existir, lança uma exceção, caso contrário, grava o arquivo no diretório do projeto.
		/// </remarks>
		/// <param name="strNomeArq">Nome do arquivo que será inserido ao projeto.</param>
		/// <returns>Retona true caso tenha inserido o arquivo.</returns>
		private bool podeIncluirArquivo(string strNomeArq)
		{
			// Names are compared by file name only and ignore case, so "c:\x\MAIN.LAD" clashes
			// with a stored "Main.lad".
			string strNomeArqAux = ExtraiNomeArquivo(strNomeArq).ToUpper();

			StringCollection strNomesMod				= new StringCollection();
			StringCollection strNomesJanelaMonitoracao	= new StringCollection();

			// Modules, documents and windows share one set of file names in the project folder, so
			// a clash with any of them throws, always with the same message.
			strNomesMod = GetListaModulos();
			for (int i = 0; i < GetQtdModulos(); i++)
			{
				if (strNomesMod[i].ToUpper() == strNomeArqAux)
				{
                    string strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_PROJETO_INSERIR_MODULO_IGUAL");
                    string strPath = string.Format(strMsg, strNomeArq);
					throw new MToolException(strPath);
				}
			}
			
			for (int i = 0; i < GetQtdDocumentos(); i++)
			{
				if (m_strADocumentos[i].ToUpper() == strNomeArqAux)
				{
                    string strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_PROJETO_INSERIR_MODULO_IGUAL");
                    string strPath = string.Format(strMsg, strNomeArq);
					throw new MToolException(strPath);
				}
			}
			
			strNomesJanelaMonitoracao = GetListaJanelasMonitoracao();
			for (int i = 0; i < GetQtdJanelasMonitoracao(); i++)
			{
				if (strNomesJanelaMonitoracao[i].ToUpper() == strNomeArqAux)
				{
                    string strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_PROJETO_INSERIR_MODULO_IGUAL");
                    string strPath = string.Format(strMsg, strNomeArq);
					throw new MToolException(strPath);
				}
			}

			// When the file is not already in the project folder (paths compared ignoring case),
			// it is copied there under its upper-cased name: "D:\X\Doc.txt" in project "C:\Proj\"
			// becomes "C:\Proj\DOC.TXT".
			string strNomePath = ExtraiPath(strNomeArq);

			if (strNomePath.ToUpper() != GetPath().ToUpper())
			{
				// A file of that name already in the project folder is never overwritten; the
				// caller gets false instead.
				if (File.Exists(GetPath() + strNomeArqAux))
					return false;

				File.Copy(strNomeArq, GetPath() + strNomeArqAux,false);
			}
			return true;
		}
		
		/// <summary>
		/// Abre um projeto de acordo com um nome de arquivo.
		/// </summary>
		/// <param name="strNomePrj">Nome do projeto a ser aberto, com o path.</param>
		/// <returns>true caso tenha aberto o projeto com sucesso.</returns>
		public bool Abrir(string strNomePrj)
		{
			// Only one project per object, so an open project must be closed with Fechar first.
			if (m_isProjetoAberto)
				return false;
			if (!File.Exists(strNomePrj))
				return false;

			// A read-only project file makes the whole project read-only, so Salvar will refuse to
			// write it.
			FileAttributes fa = File.GetAttributes(strNomePrj);
			if ((fa & FileAttributes.ReadOnly) != 0)
				setReadOnly();

			bool isOrfao = false;
			bool isSubstituir = false;

			if (strNomePrj == "")
				return false;
			// The name keeps its extension and the path keeps its trailing backslash:
			// "C:\Proj\Linha.mtxe" gives "Linha.mtxe" and "C:\Proj\".
			if (!SetNome(ExtraiNomeArquivo(strNomePrj)))
				return false;
			if (!SetPath(ExtraiPath(strNomePrj)))
				return false;

			FileStream file = new FileStream(strNomePrj, FileMode.Open, FileAccess.Read);
			if (!file.CanRead)
			{
				file.Close();
				return false;
			}

			XmlDocument xmlDoc = new XmlDocument();
			// A null resolver stops XmlDocument from loading external resources such as DTDs while
			// reading the file.
			xmlDoc.XmlResolver = null;
			try
			{
				xmlDoc.Load(file);
			}
			finally
			{
				file.Close();
			}

			XmlNodeList xmlNodeList;
			
			xmlNodeList = xmlDoc.GetElementsByTagName(ELEMENTO_CONFS);
			// The CPU is set without saving, because the lists are not loaded yet.
			setTipoCpu(KTipoCpu.GetCodigoCpu(xmlNodeList.Item(0).Attributes[ATRIB_TIPO_CPU].InnerText), false);
			
			// These are the counts Salvar stored; they are compared at the end with what actually
			// loaded.
			int nQtdDocs = System.Convert.ToInt32(xmlNodeList.Item(0).Attributes[ATRIB_QTD_DOCS].InnerText);
			int nQtdJanMonit = System.Convert.ToInt32(xmlNodeList.Item(0).Attributes[ATRIB_QTD_JAN_MONIT].InnerText);
			int nQtdModulos = System.Convert.ToInt32(xmlNodeList.Item(0).Attributes[ATRIB_QTD_MODULOS].InnerText);

			// Primeiro Bloco, que contém a lista de documentos associados ao projeto.
			xmlNodeList = xmlDoc.GetElementsByTagName(ELEMENTO_DOC);

			foreach (XmlNode xmlNode in xmlNodeList)
			{
				try
				{
					// Each document goes through the usual clash and copy check, but if that
					// throws, the name is added anyway, so a document listed in the file is never
					// dropped for a clash.
					InserirDocumento (GetPath() + xmlNode.Attributes[ATRIB_NOME].InnerText);
				}
				catch
				{
					m_strADocumentos.Add (xmlNode.Attributes[ATRIB_NOME].InnerText);
				}
			}
		
			// Segundo Bloco, que contém a lista de janelas de monitoração associados ao projeto.
			xmlNodeList = xmlDoc.GetElementsByTagName(ELEMENTO_JANELA);

			foreach (XmlNode xmlNodeJanelaMonitoracao in xmlNodeList)
			{
				// A window that fails to load ends the whole open with false, and Fechar clears
				// the name, path and everything loaded so far.
				if (!InserirJanelaMonitoracao (GetPath() + xmlNodeJanelaMonitoracao.Attributes[ATRIB_NOME].InnerText))
				{
					Fechar();
					return false;
				}
			}

			// Terceiro Bloco, que contém a lista de módulos associados ao projeto.
			xmlNodeList = xmlDoc.GetElementsByTagName(ELEMENTO_MODULO);

			foreach (XmlNode xmlNode in xmlNodeList)
			{
				// The same goes for modules: the first one that cannot be inserted ends the open
				// with false.
				if (!InserirModulo(GetPath() + xmlNode.Attributes[ATRIB_NOME].InnerText))
				{
					Fechar();
					return false;
				}
			}

			// Endereco CP
			{
				KEnderecoCP endereco = new KEnderecoCP();
				xmlNodeList = xmlDoc.GetElementsByTagName(ELEMENTO_ENDERECO_CP);
				// Any channel text other than the serial enum name is read as Ethernet.
				if (xmlNodeList.Item(0).Attributes[ATRIB_TIPO_CANAL].InnerText == KEnderecoCP.CanalComunicacao.canalSerial.ToString())
				{
					endereco.SetTipoCanal(KEnderecoCP.CanalComunicacao.canalSerial);
				}
				else
				{
					endereco.SetTipoCanal(KEnderecoCP.CanalComunicacao.canalEthernet);
				}
				// Node and subnet are parsed as bytes, so a value above 255 throws
				// OverflowException.
				endereco.SetNo ( System.Convert.ToByte(xmlNodeList.Item(0).Attributes[ATRIB_NO].InnerText) );
				endereco.SetSubrede ( System.Convert.ToByte(xmlNodeList.Item(0).Attributes[ATRIB_SUBREDE].InnerText) );
				endereco.SetIp ( xmlNodeList.Item(0).Attributes[ATRIB_IP].InnerText );
				m_enderecoCP = endereco;
			}
			
			// Notas
			m_NotaProjeto.Abrir(xmlDoc);
			
			// A stored count that differs from the number loaded marks the project as orphaned;
			// Qtd_Modulos="3" with two Modulo elements in the file gives 2 != 3.
			if (GetQtdDocumentos() != nQtdDocs)
				isOrfao = true;

			if (GetQtdJanelasMonitoracao() != nQtdJanMonit)
				isOrfao = true;

			if (GetQtdModulos() != nQtdModulos)
				isOrfao = true;
			
			// Tags
			{
				// The tags file sits beside the project file with ".tags" in place of ".mtxe",
				// after the whole path is lowercased: "C:\Proj\Linha.MTXE" gives
				// "c:\proj\linha.tags". If it cannot be read, the open fails as above.
				string strTags = strNomePrj.ToLower().Replace(".mtxe", ".tags");
				if (!m_ListaTags.Ler(strTags))
				{
					Fechar();
					return false;
				}
			}

			// Tenta salvar auto-reparo.
			if (isOrfao)
			{
				// Não pode ser read-only nesta operação
				if (!IsSomenteLeitura())
				{
                    // The user is asked only when the file can be written, and on Yes, Salvar
                    // rewrites it so the counts match the lists. A read-only project loads without
                    // asking and without saving.
                    string strMsg = KStringTable.GetInstance().GetString("IDS_PROJETO_ORFAO");
					isSubstituir = (KMessageBox.GetInstance().Show(strMsg, KMessageBox.Button.Yes | KMessageBox.Button.No, KMessageBox.Icon.Question) == KMessageBox.Result.Yes);
				}

				if (isSubstituir)
					Salvar();
			}

			// The flags are set only after everything has loaded, and SetModificado(false) also
			// clears the flag that the Inserir calls set during loading.
			m_isProjetoAberto = true;

			SetModificado(false);

			return true;
		}

		/// <summary>
		/// Salva as alterações feitas no projeto
		/// </summary>
		/// <returns>true caso tenha concluido</returns>
		public bool Salvar()
		{
			// Demo mode and read-only projects throw instead of returning false, so callers must
			// catch MToolException.
			if (KLicencaSoftware.IsModoDemo())
			{
                string strMsg = KStringTable.GetInstance().GetString("IDS_MODO_DEMO_NAO_SALVA");
				throw new MToolException(strMsg);
			}

			if (IsSomenteLeitura())
			{
                string strMsg = KStringTable.GetInstance().GetString("IDS_ERRO_SALVAR_SOMENTE_LEITURA");
                string strPath = string.Format(strMsg, GetNome());
				throw new MToolException(strPath);
			}

			// Without a path or a name there is no file to write, so nothing is saved.
			if (GetPath() == "")
				return false;
			if (GetNome() == "")
				return false;

			string strPathAux;
			strPathAux = GetPath() + GetNome();

			// Opening the writer creates or overwrites the project file at once.
			XmlTextWriter xmlTextWriter = new XmlTextWriter (strPathAux, System.Text.Encoding.UTF8);

			// WriteStartDocument(true) writes the XML declaration with standalone="yes".
			xmlTextWriter.WriteStartDocument (true);

			xmlTextWriter.WriteStartElement(ARQUIVO_PROJETO);

			xmlTextWriter.WriteStartElement(ELEMENTO_INFORMACOES, null);

			xmlTextWriter.WriteAttributeString(ATRIB_VERSAO, KLicencaSoftware.GetVersaoMToolXE());
			xmlTextWriter.WriteAttributeString(ATRIB_BETA, KLicencaSoftware.GetBetaMToolXE().ToString());

			xmlTextWriter.WriteEndElement();

			xmlTextWriter.WriteStartElement(ELEMENTO_CONFS);
			// The CPU is written by name and read back in Abrir through KTipoCpu.GetCodigoCpu.
			xmlTextWriter.WriteAttributeString(ATRIB_TIPO_CPU, KTipoCpu.GetNomeCpu(GetTipoCpu()));
			// Abrir later compares these counts with what it loads to detect missing entries.
			xmlTextWriter.WriteAttributeString(ATRIB_QTD_DOCS, GetQtdDocumentos().ToString());
			xmlTextWriter.WriteAttributeString(ATRIB_QTD_JAN_MONIT, GetQtdJanelasMonitoracao().ToString());
			xmlTextWriter.WriteAttributeString(ATRIB_QTD_MODULOS, GetQtdModulos().ToString());
			xmlTextWriter.WriteEndElement();
		
			// Bloco de documentos
			xmlTextWriter.WriteStartElement(ELEMENTO_DOCS);

			foreach (string strNomeDoc in GetListaDocumentos())
			{
				xmlTextWriter.WriteStartElement(ELEMENTO_DOC);
				xmlTextWriter.WriteAttributeString(ATRIB_NOME, strNomeDoc);
				xmlTextWriter.WriteEndElement();
			}
			xmlTextWriter.WriteEndElement();

			// Bloco de janelas de monitoração
			xmlTextWriter.WriteStartElement(ELEMENTO_JAN_MONIT);

			foreach (string strNomeJanela in GetListaJanelasMonitoracao())
			{
				xmlTextWriter.WriteStartElement(ELEMENTO_JANELA);
				xmlTextWriter.WriteAttributeString(ATRIB_NOME, strNomeJanela);
				xmlTextWriter.WriteEndElement();
			}
			xmlTextWriter.WriteEndElement();
	
			// Bloco de módulos.
			xmlTextWriter.WriteStartElement(ELEMENTO_MODULOS);

			foreach (string strNomeModulo in GetListaModulos())
			{
				xmlTextWriter.WriteStartElement(ELEMENTO_MODULO);
				xmlTextWriter.WriteAttributeString(ATRIB_NOME, strNomeModulo);
				xmlTextWriter.WriteEndElement();
			}
			xmlTextWriter.WriteEndElement();

			xmlTextWriter.WriteStartElement(ELEMENTO_ENDERECO_CP);
			xmlTextWriter.WriteAttributeString(ATRIB_TIPO_CANAL, GetDadosEnderecoCP().GetTipoCanal().ToString());
			xmlTextWriter.WriteAttributeString(ATRIB_NO, GetDadosEnderecoCP().GetNo().ToString());
			xmlTextWriter.WriteAttributeString(ATRIB_SUBREDE, GetDadosEnderecoCP().GetSubrede().ToString());
			xmlTextWriter.WriteAttributeString(ATRIB_IP, GetDadosEnderecoCP().GetIp());
			xmlTextWriter.WriteEndElement();
			
			// The notes write their own elements inside the root, and m_NotaProjeto.Abrir reads
			// them back from the same document.
			m_NotaProjeto.Salvar (xmlTextWriter);

			xmlTextWriter.WriteEndElement();
			xmlTextWriter.WriteEndDocument();

			xmlTextWriter.Close();
				
			// Uses the same lowercased ".mtxe" to ".tags" rule as Abrir. If this step fails, the
			// project file is already written, but modules are not saved and the modified flag
			// stays set.
			string strTags = strPathAux.ToLower().Replace(".mtxe", ".tags");
			if (!m_ListaTags.Salvar(strTags))
				return false;

			// Only modules with unsaved changes are written.
			foreach (KModulo modulo in m_AModulos)
			{
				if (modulo.IsModificado())
					modulo.Salvar();
			}

			SetModificado(false);
			return true;
		}

		/// <summary>
		/// Cria um projeto
		/// </summary>
		/// <param name="strNomePrj">path de onde vai ser criado</param>
		/// <param name="ciIdCpu">tipo de CPU utilizada.</param>
		/// <returns>retorna false caso o arquivo de projeto já exista.</returns>
		public bool Criar(string strNomePrj, KTipoCpu.CpuId ciIdCpu)
		{
			// Refused while a project is open or when the file already exists, so an existing
			// project is never overwritten.
			if (m_isProjetoAberto)
				return false;

			if (File.Exists(strNomePrj))
				return false;
			if (!SetNome(ExtraiNomeArquivo(strNomePrj)))
				return false;
			if (!SetPath(ExtraiPath(strNomePrj)))
				return false;
			// No save yet, because neither the folder nor the first module exists at this point.
			if (!setTipoCpu(ciIdCpu, false))
				return false;

			// CreateDirectory does nothing if the folder already exists.
			Directory.CreateDirectory(GetPath());

			// Every new project starts with configuration module number 0, which RetirarModulo
			// will not remove.
			if (!CriarModulo("C-Config.000", KModulo.TipoModulo.Configuracao, KModulo.TipoLinguagem.Ladder, KRegFtStatus.TipoAssembly.taAssembly, 0))
				return false;

			// Marked open before the single save, which writes both the project file and the tags
			// file.
			m_isProjetoAberto = true;


			return Salvar();
		}

		/// <summary>
		/// Fecha o projeto.
		/// </summary>
		/// <returns>Retorna false caso não consiga fechar o projeto.</returns>
		public bool Fechar()
		{
			// Clears the lists, CPU, name, path, notes, tags, CP address and modified flag, so the
			// next project opened or created with this object starts empty.
			m_isProjetoAberto = false;
			m_isReadOnly = false;
			m_isModificado = false;
			m_NotaProjeto = new KNotaDocumentacao();
			m_ListaTags = new Tags.KListaTags();
			m_enderecoCP = new KEnderecoCP();

			m_AModulos.Clear();
			m_AJanelasMonitoracao.Clear();
			m_strADocumentos.Clear();

			m_ciIdCpu = KTipoCpu.CpuId.cpuIndefinida;
			m_strNome = "";
			m_strPath = "";

			return true;
		}

		public KNotaDocumentacao GetNotas()
		{
			// Returns a clone, so changes reach the project only through SetNotas.
			return m_NotaProjeto.Clone();
		}

		public void SetNotas (KNotaDocumentacao notas)
		{
			m_NotaProjeto = notas.Clone();
			
			SetModificado(true);
		}

		/// <param name="strNomeArquivo">Nome do arquivo com path</param>
		/// <returns>string sem o nome do arquivo, apenas o path</returns>
		public static string ExtraiPath(string strNomeArquivo)
		{
			FileInfo fInfo = new FileInfo(strNomeArquivo);
			// FileInfo.DirectoryName has no trailing separator, so the system's one is added:
			// "C:\Proj\Linha.mtxe" gives "C:\Proj\". Callers join file names straight onto this
			// result.
			return fInfo.DirectoryName + Path.DirectorySeparatorChar;
		}


		public static string ExtraiNomeArquivo(string strNomeArquivo)
		{
			// Only the last part of the path, with its extension.
			FileInfo fInfo = new FileInfo(strNomeArquivo);
			return fInfo.Name;
		}


		/// <summary>
		/// Retorna se o arquivo do projeto foi modificado ou não.
		/// </summary>
		/// <remarks>
		/// utilize esta função para definir se o programa deverá ou não imprimir a mensagem salvar para o usuário.
		/// </remarks>
		/// <returns>true caso tenha sido modificado, false caso não.</returns>
		public bool IsModificado()
		{
			// Covers project-level changes only; module edits are tracked by each module's own
			// IsModificado.
			return m_isModificado;
		}


		/// <summary>
		/// Define se o arquivo do projeto foi modificado ou não.
		/// </summary>
		/// <param name="isModificado">true caso tenha sido modificado, false cso contrário.</param>
		public void SetModificado(bool isModificado)
		{
			m_isModificado = isModificado;
		}
		
	}
}
