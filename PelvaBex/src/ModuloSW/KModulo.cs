/*
 * Base class for a program module that joins a header, a type-specific body supplied by
 * subclasses, and a footer of registers, and that loads and saves the module file together with
 * its XML notes file. Montar builds header, body and footer in that order, then writes the size
 * and checksum into the header; Desmontar reverses this and rejects images whose header fails its
 * checks. Abrir and Salvar wrap these with file access, read-only and demo-mode checks. The
 * password methods keep a per-object unlock flag that Salvar requires, and most other members
 * forward to the header or to footer registers.
 */
using System;
using System.IO;
using System.Text;         // encoding utf-8
using System.Xml; 		   // componente final para escrita documentacao em XML
using System.Security;     // para tratamento de erro

using Drabevex;
using PelvaBex.Footer;

namespace PelvaBex.ModuloSW
{
    /* 
        * A classe KModulo encapsula toda a implementacao de um MODULO DE SOFTWARE generico. 
        * 
        * o MODULO DE SOFTWARE implementado estatico todas as suas partes que o constitui:
        * - Header do modulo 
        * - Corpo do modulo ,especializado para cada tipo de linguagens .
        * - Footer do modulo.
        * 
        * 
        * Nota sobre portabilidade : toda a classe foi compilada sem importar contextos Windows
        * , uma compilacao maquina independente e considerando operacoes locais dos ID-CPU sem
        * outras dependencias da plataforma.
        * 
        * Está relacionada principalmente com a edicao e geracao de modulos SW.
    */
    //genérico do software Sirius
    public abstract class KModulo
	{
        #region Definicoes

        /// <summary>
        /// Size of the buffer Salvar assembles into; only the bytes up to the size stored in the
        /// header reach the disk.
        /// </summary>
        public static readonly ushort TAMANHO_MAXIMO = 32768;			// Tamanho maximo do um modulo de software.
		
		// Os metodos de ReferenciaCruzada e Verificador
		// tem como objetivo montar uma lista encadeada na saida de acordo com
		// os funcionamentos de cada um.
        #endregion Definicoes
        #region Atributos

        private bool m_isModificado;			   // utilizado para seta e sber se o modulo teve alguma alteracao.
        /// <summary>
        /// Directory of the module file. Salvar always leaves it ending in a backslash, and file
        /// names are built by appending GetNome to it.
        /// </summary>
        private string m_Path;						// Path completo onde esta este modulo no disco.
        /// <summary>
        /// Set by a correct password test or by setting a new password, and cleared by Abrir and
        /// RetirarSenhaLeitura; IsModuloLiberado reads it.
        /// </summary>
        private bool m_isSenhaCorretaInformada;    // atributo para verificar se foi digitada a senha correta e liberado o acesso do modulo.
        /// <summary>
        /// Only ever set to true, by Abrir or abrirDocumentacao, when the module or notes file has
        /// the read-only attribute. Once set, Salvar refuses to write.
        /// </summary>
        private bool m_isReadOnly;                 // armazena se arquivo informado como somente leitura

        // por default : 
        // - todo o tipo de modulo inicializa com KCabecalhoModulo() e Footer inicializados.		
        //          - cada subtipo sera especializado a sua respectiva estrutura
        protected KNotaDocumentacao m_NotasModulo=new KNotaDocumentacao();			  // Notas deste modulo como equivalente arquivo notas de uma batch.
        protected KCabecalhoModulo m_cabecalho = new KCabecalhoModulo(); // Cabecalho de um modulo.
        /// <summary>
        /// Footer registers hold the status, password, error and warning counts, and send time used
        /// by the methods below.
        /// </summary>
        protected PelvaBex.Footer.KFooter m_footer=new PelvaBex.Footer.KFooter();				  // Footer de um modulo.
        #endregion Atributos

        #region Constructors

        public KModulo()
        {
            m_Path="";
            m_isModificado=false;
            m_isSenhaCorretaInformada=false;
            m_isReadOnly=false;
        }

        #endregion Constructors

        /**
		 * @return o numero do modulo.
		 */
		public byte GetNumeroModulo()
		{
			return m_cabecalho.GetNumeroModulo();
		}
		
		/**
		 * Definir o numero do modulo .
		 * Retorna true on success , falso caso contrario ou mal uso dos parametros.
		 */
		public bool SetNumeroModulo(byte byNumeroModulo)
		{
			// The numbering rules live in KCabecalhoModulo.SetNumeroModulo; this setter does not
			// mark the module modified.
			return m_cabecalho.SetNumeroModulo(byNumeroModulo);
		}
		
		public byte GetQtdBytesParametro()
		{
			return m_cabecalho.GetQtdBytesParametro();
		}
		
		/**
		 * Atribui a quantidade de bytes ,em decimal numero de bytes reais, de parametros.
		 */
		public bool SetQtdBytesParametro(byte byNumeroParametros)
		{
			// Unlike the header setter, this marks the module modified. Setting a count also
			// replaces the parameter bytes with zeros.
			if (!m_cabecalho.SetQtdBytesParametro(byNumeroParametros))
			{
				return false;
			}
			SetModificado(true);
			return true;
		}
		
		/**
		 * @return Obtem os parametros do modulo.
		 */
		public byte[] GetParametros()
		{
			return m_cabecalho.GetBytesParametros();
		}
		
		/**
		 * Atribui os parametros no modulo.
		 */
		public void SetParametros(byte[] pby)
        {
            // Does not mark the module modified.
            m_cabecalho.SetBytesParametros(pby);
		}

        #region Methods

        // Metodo abstrato que sera utilizado para atribuir as informacoes
		// de uma lista referencia cruzada .
		protected abstract void ReferenciaCruzadaEspecializada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista);

        // Classe abstrada,comum para todos dos modulos,que sera especializada pela filhos.
		// A classe gerarao a lista encadeada , que sera usada para verificar certos parametros
		// do modulo.
        public void ReferenciaCruzada(PelvaBex.ReferenciaCruzada.KXRefLista xrefLista)
		{
            // Counts occurrences before and after, so only the entries added by the body and the
            // footer get this module's name. Example: 10 before and 14 after tags the four entries
            // starting at index 10.
            int iOriginal = xrefLista.GetQtdOcorrencias();
			ReferenciaCruzadaEspecializada(xrefLista);
            this.m_footer.ReferenciaCruzada(xrefLista);
            int iTotal =xrefLista.GetQtdOcorrencias();
            // atribuir campo nome do modulo para novas ocorrencias
            xrefLista.SetModuloFaixaOcorrencia(iOriginal,iTotal-iOriginal,GetNome());
		}

		// Metodo abstrato que sera utilizado para retornar o funcionamento
		// do verificador do modulo usado para emular no software KCompileC.
		protected abstract void VerificarModuloEspecializado(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista);
		/**
		 * Metodo que terah como saida da lista encadeada montada atraves de verificacoes 
		 * dos elementos da classe .
		 * 
		 * Os campos da lista terao a referencia e texto complementar com o numero do 
		 * erro, warning ou alerta que ocorreu.
		 */

        public void VerificarModulo(PelvaBex.Verificador.KListaDeOcorrVerificacao ocorrLista)
		{
            // Uses the same range tagging as ReferenciaCruzada; the footer takes no part in
            // verification.
            int iOriginal = ocorrLista.GetQtdOcorrencias();
			VerificarModuloEspecializado(ocorrLista);
            int iTotal =ocorrLista.GetQtdOcorrencias();
            // atribuir campo nome do modulo para novas ocorrencias
            ocorrLista.SetModuloFaixaOcorrencia(iOriginal,iTotal-iOriginal,GetNome());
		}

        /**
         * Monta o modulo completo (cabecalho, corpo e footer) no array de bytes,
         * atribuindo o tamanho e o check sun no cabecalho.
         */
        public bool Montar(ref byte[] pby)
        {
            // The header comes first and returns 16 plus the parameter count. The body continues
            // from that offset, and the footer, left out for VHDL modules, follows the body.
            int iPos=0;
            iPos=m_cabecalho.Montar(ref pby);
            iPos=MontarEspecializado(ref pby,iPos);
            if (iPos==0)
            {
                return false;
            }
            // modulos VHDL nao possuem footer
            if (GetTipoLinguagem()!=KModulo.TipoLinguagem.VHDL)
            {
                iPos=m_footer.Montar(ref pby,iPos);
                if (iPos==0)
                {
                    return false;
                }
            }
            // The size must be written before the checksum, because CalculaCheckSun sums bytes
            // only up to that size and skips index 9.
            KCabecalhoModulo.SetTamanhoModulo(pby,iPos);
            pby[KCabecalhoModulo.POSICAO_CHECK_SUN]=KCabecalhoModulo.CalculaCheckSun(pby);
            return true;
        }

        /**
         * Desmonta o modulo completo a partir do array de bytes.
         * @return true em sucesso, false caso contrario.
         */
        public bool Desmontar(ref byte[] pby)
        {
            // Reads the header with delimiter, size and checksum checks; a result of 0 means the
            // image was rejected.
            int iPos=m_cabecalho.Desmontar(ref pby,true);
            if (iPos==0)
            {
                return false;
            }
            // Passes the CPU id already stored in the header through SetTipoCpu so the subclass
            // can react to it; the result is not used.
            SetTipoCpu(m_cabecalho.GetTipoCpu());
            iPos=DesmontarEspecializado(ref pby,iPos);
            if (iPos==0)
            {
                return false;
            }
            // o footer eh lido a partir do ultimo byte do modulo
            int iFim=KCabecalhoModulo.GetTamanhoModulo(pby)-1;
            m_footer.Desmontar(ref pby,iFim);
            // Subclasses can override consistirFooter to reject a footer; the base accepts any.
            return consistirFooter();
        }

        // a classe filha pode especializar. default simplesmente retorna
        protected virtual bool consistirFooter()
        {
            return true;
        }

		// Metodo abstrato utilizado para atribuir um drabevex em locais que nao afetem
		// os negocios de negocios aplicacao. Exemplo, nao atribuir no: Header do modulo, 
		// corpo do modulo que tenham localizacoes bem delimitada, labels, etc.
		// As classes especializadas definem os locais que aceitam as operacoes de
        // drabevexs de acordo com a sua heranca.
		public abstract void SubstituirDrabevex(KOpcoesSubstituicao opcoes);
		
		// Metodo abstrato usado para montar as informacoes basicas as propias da classe
		// especializada. Retorna o valor na posicao ult usado da array de bytes.
		// As classes devem fazer a verificacao de se o array de bytes eh suportado
		// pelo tamanho do modulo definido em TAMANHO_MAXIMO.
		// As classes especializadas terao a montagem:
		// - Corpo do modulo.
		// - Informacoes propias da classe especializada que complementar
		// as informacoes do cabecalho do modulo.
        protected abstract int MontarEspecializado(ref byte[] pby,int iPos);
		
        /**
        * Metodo abstrato que retornará o valor na posicao ult usado da array de bytes.
        * As classes especializadas terao que definir o desmontar do :
        * - Corpo do modulo.
        * - Informacoes propias da classe especializada que complementar
        * as informacoes do cabecalho do modulo.
        */
        protected abstract int DesmontarEspecializado(ref byte[] pby,int iPos);
        
        /**
         * Inicialmente o software piloto tinha uma serie de informacoes
         * gravada apenas em hardware na eletronica, onde cada eletronica possui um Id para ler
         * estas informacoes, ingo com o Software Sirius passou-se a ter uma classe implementa-
         * da que corresponda estas camadas de informacoes.
         * 
         * Classe abstrada que sera especializada e utilizada quando mudar as informacoes
         * de IDcpu modulo de usuario.
         * @return true em sucesso, false caso contrario.
         */
        protected abstract bool SetTipoCpuEspecializado(KTipoCpu.CpuId IdCpu);

        /**
         * Converte o id de cpu do modulo atual.
         * @return true em sucesso, false caso contrario.         
         */
        public abstract bool ConverteTipoCpu(KTipoCpu.CpuId IdCpu);
		
	    /**
		 * Define o path completo onde esta este modulo no disco.
		 */
		public void SetPath(string strPath)
		{
			m_Path=strPath;
		}
		
		/**
		 * Obtem o path onde esta este modulo no disco.
		 */
		public string GetPath()
		{
			return m_Path;
        }

        // retorna o path completo incluindo o nome do modulo.
        public string GetPathFull()
        {
            // No separator is added here, so this relies on m_Path ending in a backslash, as
            // Salvar leaves it.
            return m_Path + this.GetNome();
        }

        /**
         * Obtem o nome do modulo atribuido no header do modulo.
         */
		public string GetNome()
		{
			return m_cabecalho.GetNome();
        }
		
		/**
         * Definir o nome do modulo.
         */
		public bool SetNome(string  strNome)
		{
            // Empty names are refused here because the header would accept them as a plain name.
            if(strNome.Length==0)
            {
                return false;
            }
			return m_cabecalho.SetNome(strNome);
		}
		
		/**
		 * @return a versao do software deste modulo.
		 */
		public byte GetVersao()
		{
			return m_cabecalho.GetVersao();
		}

        /**
         * @return a versao do software deste modulo.
         */
        public string GetStringVersao()
        {
            return m_cabecalho.GetStringVersao();
        }
		
		/**
		 * Atribui a versao do software deste modulo.
		 * Retorna true on success , falso caso contrario ou mal uso dos parametros.
		 */
		public bool SetVersao(byte byVersao)
		{
			// Any byte is accepted, and the module is marked modified.
			m_cabecalho.SetVersao(byVersao);
            SetModificado(true);
			return true;
		}
        /**
         * Atribui a versao do software deste modulo por string.
         */
        public bool SetVersao(string strVersao)
        {
			// Fails for text not in digit-dot-digit form and for Assembly functions; only a
			// success marks the module modified.
			if (!m_cabecalho.SetVersao(strVersao))
			{
                return false;
			}
		
            SetModificado(true);
			return true;
		}
		/**
		 * @return o tipo de modulo deste modulo.
		 */
		public KModulo.TipoModulo GetTipoModulo()
		{
			return m_cabecalho.GetTipoModulo();
		}
		
		/**
		 * Atribui o tipo de modulo deste modulo.
		 */
		public bool SetTipoModulo(KModulo.TipoModulo tmTipoModulo)
		{
			// Changing the type does not recheck the current number.
			return m_cabecalho.SetTipoModulo(tmTipoModulo);
		}

		/**
		 * @return o tipo de linguagem programada no modulo.
		 */
		public KModulo.TipoLinguagem GetTipoLinguagem()
		{
			return m_cabecalho.GetTipoLinguagem();
        }

        /*
         * @return tipo de assembly proprietario ou ST de terceiros.
         */
		public PelvaBex.Footer.KRegFtStatus.TipoAssembly GetTipoAssembly()
		{
			KRegFooter pRegFooter;
			
			if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegStatus,out pRegFooter))
			{
				return((PelvaBex.Footer.KRegFtStatus)pRegFooter).GetTipoAssembly();
			}
			// Without a status register, the module is treated as proprietary assembly.
			return PelvaBex.Footer.KRegFtStatus.TipoAssembly.taAssembly; // Valor default
		}
		
		/**
		 * Atribui o tipo de linguagem programada no modulo.
		 */
		public  bool SetTipoLinguagem(KModulo.TipoLinguagem tlTipoLinguagem)
		{
			return m_cabecalho.SetTipoLinguagem(tlTipoLinguagem);
		}

        #region IDcpu

        /**
         * @return o tipo de id da cpu enviada para montagem no cabecalho.
         */
        public KTipoCpu.CpuId GetTipoCpu()
        {
            return m_cabecalho.GetTipoCpu();
        }

        /**
         * Atribui o tipo de id da cpu que sera enviada para montagem no cabecalho.
         */
        public bool SetTipoCpu(KTipoCpu.CpuId ciIdCpu)
        {
            // The subclass is asked first; if it refuses, the header keeps its old CPU id.
            if (this.SetTipoCpuEspecializado(ciIdCpu) == false)
            {
                return false;
            }
            
            m_cabecalho.SetTipoCpu(ciIdCpu);
            
            return true;
        }

        #endregion IDcpu

        /**
         * @return true caso eh um modulo de usuario Sirius.
         */
        public bool IsModuloST()
        {
            KRegFooter pRegFooter;
            // The result of GetRegistro is ignored; the null check on the out value decides
            // instead.
            this.m_footer.GetRegistro(KRegFooter.IDRegistro.idRegStatus,out pRegFooter);

            if (pRegFooter == null)
            {
                return false;
            }

            // Both conditions are needed: the header language must be Assembly and the status
            // register must mark the code as ST.
            if (((PelvaBex.Footer.KRegFtStatus)pRegFooter).GetTipoAssembly() == PelvaBex.Footer.KRegFtStatus.TipoAssembly.taST &&
                    this.m_cabecalho.GetTipoLinguagem() == TipoLinguagem.Assembly)
            {
                return true;
            }

            return false;
        }
		
		/**
		 * @return true se este modulo teve alguma modificacao.
		 */
		public bool IsModificado()
		{
			return m_isModificado;
		}
		
		/**
		 * Definir se este modulo teve modificacao foi modificado.
		 */
		public void SetModificado(bool isModificado)
		{
			// The version, parameter-count and notes setters set this flag, and Abrir and Salvar
			// clear it. The name, number, type and parameter-byte setters leave it alone.
			m_isModificado=isModificado;
		}
		/**
		 * @return as notas do modulo.
		 */
		public KNotaDocumentacao GetNotas()
		{
			// Returns a copy, so edits to the returned notes reach the module only when passed
			// back through SetNotas.
			return m_NotasModulo.Clone();
		}
		
		/**
		 * Setar as notas do modulo.
		 */
		public void SetNotas(KNotaDocumentacao nota)
		{
			m_NotasModulo=nota.Clone();
            SetModificado(true);
		}
		
		/**
		 * Verificar se os modulos apontam para o mesmo arquivo no disco.
		 */
		public bool IsEquivalente(KModulo moduloComparacao)
		{
			bool isRetorno=false;
			// Only the number and type are compared; name and path are ignored. Example: E-A.001
			// and E-B.001 count as the same module, while E-A.001 and F-A.001 do not.
			if (GetNumeroModulo()==moduloComparacao.GetNumeroModulo() && 
                    GetTipoModulo()==moduloComparacao.GetTipoModulo())
			{
                isRetorno=true;
			} 
			return isRetorno;
		}
        #region manipulaoces do arquivo modulo

        /* 
         * Funcao abrir arquivo do disco e separar modulo.
         * @param strNomePathModulo nome do modulo com caminho.
         * @return retorna true sucesso ou false sem sucesso.
         */
        public bool Abrir(string strNomePathArq)
        {
            // The read-only flag is set before the name is checked, so it stays set even if the
            // open then fails.
            try
            {
                // Verificar se Arquivo possui atributo ReadOnly
                if((System.IO.File.GetAttributes(strNomePathArq) & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
                {
                    setReadOnly(true);
                }

                // pegar o nome e caminho.
                if(SetNome(KProjeto.ExtraiNomeArquivo(strNomePathArq))==false)
                {
                    // The file name returned by KProjeto.ExtraiNomeArquivo must pass SetNome, so
                    // it needs the type-letter form or at most six characters.
                    throw new MToolException(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_NOME_MODULO_INVALIDO"), strNomePathArq));
                }
                
                m_Path=KProjeto.ExtraiPath(strNomePathArq);
                
                // Agora saber tamanho do arquivo
                using (FileStream fs = new FileStream(strNomePathArq,FileMode.Open,FileAccess.Read))
                {
                    // The whole file is read in one call. A short read skips Desmontar, and both a
                    // short read and a rejected image end in the same disassembly error.
                    int iTam = (int)(fs.Length);
                    byte[] byModule = new byte[iTam];

                    // buscar todo arquivo
                    if(iTam != fs.Read(byModule,0,iTam) || this.Desmontar(ref byModule) == false)
                    {
                        throw new MToolException(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_DESMONTAGEM_MODULO"), this.GetNome()));
                    }
                }
            }
            catch(FileNotFoundException fnfEx)
            {
                // EXCECAO
                throw new MToolException(String.Format(KStringTable.GetInstance().GetString("IDS_ARQ_N_EXISTENTE_2"), strNomePathArq),fnfEx);
            }
            catch(System.Security.SecurityException secEx)
            {
                // EXCECAO
                throw new MToolException(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_ARQUIVO_NAO_PERMITE_LEITURA"), this.GetNome()),secEx);
            }
            // abrir documentacao de XML
            this.abrirDocumentacao(strNomePathArq);

            // The notes result above is ignored, so a missing or incomplete notes file does not
            // fail the open. The freshly loaded module counts as unmodified.
            this.SetModificado(false);
            
            // Any earlier unlock is dropped, so a password-protected module must be unlocked again
            // after opening.
            m_isSenhaCorretaInformada=false;

			// Returns true on every path that does not throw.
			return true;
		}
		
		public bool Salvar()
		{
            // Saves into the directory the module was opened from or last saved to.
            return Salvar(GetPath());
		}

		// Salvar o modulo no caminho informado.
		public bool Salvar(string strPath)
		{
            // Checks run in this order: demo mode and read-only throw, while a locked
            // password-protected module only returns false.
            if (KLicencaSoftware.IsModoDemo() == true)
            {
                throw new MToolException(KStringTable.GetInstance().GetString("IDS_MODO_DEMO_NAO_SALVA"));
            }

            if (this.IsSomenteLeitura())
            {
                throw new MToolException(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_ARQUIVO_SOMENTE_LEITURA"), this.GetNome()));
            }

            if(this.IsModuloLiberado()==false)
            {
                return false;
            }
            
            // verificar se o path tem uma barra '\' no final.
			if( strPath.Length > 0 && strPath[strPath.Length-1] != '\\')
			{
				// Example: dir becomes dir\, while dir\ stays as it is. An empty path, as a new
				// module has, stays empty, so the file goes to the current folder.
				m_Path=strPath+"\\";
			}
			else
			{
                m_Path=strPath;
			}
						
			// Example: execution module MOD number 1 in dir\ is written to dir\E-MOD.001, with its
			// notes in dir\E-MOD.001.notas.
			string strFileName = this.m_Path+this.GetNome();
			// montar o buffer a ser colocado no arquivo.
            byte[] pbyModule=new byte[KModulo.TAMANHO_MAXIMO];

            // montar buffers
            if (Montar(ref pbyModule) == false)
            {
                throw new MToolException(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_MONTAGEM"), this.GetNome()));
            }

            // gravar apenas o tamanho real do modulo.
            using (FileStream fsName = new FileStream(strFileName, System.IO.FileMode.Create))
            {
                // Only the bytes up to the size stored in the header are written, and
                // FileMode.Create replaces any existing file.
                fsName.Write(pbyModule,0,KCabecalhoModulo.GetTamanhoModulo(pbyModule));
            }

            // salvar documentacao do XML.
            salvarDocumentacao(strFileName);            

            // atribuir variaveis operacionais deste modulo gerado.
			this.SetModificado(false);
			return true;
        }


        /*
        * Funcao para abrir documentacao do modulo.
        * XML notes structure:
        * 
        *   - Documentacoes
        *      - Informacoes
        *          atribute Versao
        *          atribute Beta
        *      - Notas Modulo
        *      - Especializada
	     <?xml version="1.0" encoding="UTF-8"?>
	        <Documentacoes >
		        <Informacoes Versao="5.0.1" Beta="0"/>
		        <NotasModulos >
			        <Observacoes projeto="..." empresa="..." autor="..." numModulo="1" modulo="MOD-1.001" dataCriacao="Wed Apr 09 11:52:15 2008" dataAtualizacao="Wed Apr 09 11:52:15 2008">
				        Notas do modulo Sample
			        </Observacoes>
		        </NotasModulos>
	        </Documentacoes>
        */
        private bool abrirDocumentacao(string strNomeArqModulo)
        {
            // The notes sit next to the module file with .notas appended; a missing notes file
            // returns false without an error.
            string strNomeArqDoc = strNomeArqModulo;
            strNomeArqDoc += ".notas";
            if(File.Exists(strNomeArqDoc)==false) 
            {
                return false;
            }
            // A read-only notes file also makes the module read-only, which blocks Salvar.
            if((System.IO.File.GetAttributes(strNomeArqDoc) & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
            {
                setReadOnly(true);
            }
            using(FileStream fsNomeArqModulo = new FileStream(strNomeArqDoc,FileMode.Open,FileAccess.Read))
            {
                // verificar se pode ler
                if(fsNomeArqModulo.CanRead==false)
                {
                  return false;
                }
                XmlDocument  xmlDocMod = new XmlDocument();
                // With no resolver, external entities and DTD references in the notes file are not
                // fetched while loading.
                xmlDocMod.XmlResolver = null;
                xmlDocMod.Load(fsNomeArqModulo);

                // The common notes are read first, then the subclass reads its own part of the
                // same document.
                m_NotasModulo.Abrir(xmlDocMod);

                if(this.abrirDocumentacaoEspecializado(xmlDocMod)==false)
                {
                    return false;
                }
            }
            return true;
        }

        private bool salvarDocumentacao(string strNomeArqModulo)
        {
            string strNomeArqDoc = strNomeArqModulo;
            strNomeArqDoc += ".notas";

            // nao pode gravar em arquivos somente para leitura.
            if (this.IsSomenteLeitura())
            {
                return false;
            }

            // Writes the layout shown above: a Documentacoes root, an Informacoes element with
            // version and beta, the common notes, then whatever the subclass writes.
            XmlTextWriter xmlw = new XmlTextWriter(strNomeArqDoc,Encoding.UTF8);
            try
            {

            // Passing true marks the XML declaration as standalone.
            xmlw.WriteStartDocument(true);
            // elemento raiz das documentacoes
            xmlw.WriteStartElement(KModulo.ELEMENTO_DOCUMENTACOES);

            // escrever versao e beta
            xmlw.WriteStartElement(KModulo.ELEMENTO_INFORMACOES,null);
            // Version and beta come from KLicencaSoftware, so they record the tool that saved the
            // notes, not the module version.
            xmlw.WriteAttributeString(KModulo.ATRIB_VERSAO, KLicencaSoftware.GetVersaoMToolXE());
            xmlw.WriteAttributeString(KModulo.ATRIB_BETA, KLicencaSoftware.GetBetaMToolXE().ToString());
            xmlw.WriteEndElement();

            // notas documentacao comum a todos os modulos 
            m_NotasModulo.Salvar(xmlw);

            // verificar se a classe especializada quer gravar informacoes em XML.
            if(this.salvarDocumentacaoEspecializado(xmlw)==false)
            {
                return false;
            }

            // fim das secoes do documento
            xmlw.WriteEndElement();

            xmlw.WriteEndDocument();
            }
            finally
            {
                xmlw.Close();
            }

            return true;
        }
        
        // a classe filha pode espialziar. default simplesmente retorna
        protected virtual bool abrirDocumentacaoEspecializado(XmlDocument document)
        {
            return true;
        }
        // a classe filha pode espialziar. default simplesmente retorna
        protected virtual bool salvarDocumentacaoEspecializado(XmlTextWriter xwriter)
        {
            return true;
        }

        // Utilizado pelo software KDialogs para ler apenas o campo indicativo do tipo do modulo
        static public bool GetTipoModuloArq(string strNomeArq,out KModulo.TipoModulo tmTipo,out KModulo.TipoLinguagem tlTipo)
        {
            // These defaults are returned when the file is missing or shorter than a header.
            tmTipo=KModulo.TipoModulo.Indefinido;
            tlTipo = KModulo.TipoLinguagem.Ladder;
            
            if(File.Exists(strNomeArq)==false)
            {
                return false;
            }

            // abrir o arquivo e tirar o tipo do modulo.
            FileStream arqModulo = new FileStream(strNomeArq,FileMode.Open,FileAccess.Read);
            // verificar se pode ler
            if(arqModulo.CanRead==false)
            {
                arqModulo.Close();
                return false;
            }

            // Only the 16 header bytes are read; no delimiter or checksum check is made.
            byte[] pby=new byte[KCabecalhoModulo.TAMANHO_CABECALHO];

            // buscar para detectar se desmontagem esta ok.
            if (KCabecalhoModulo.TAMANHO_CABECALHO != arqModulo.Read(pby,0,KCabecalhoModulo.TAMANHO_CABECALHO))
            {
                arqModulo.Close();
                return false;
            }
            // fechando
            arqModulo.Close();
			// atribuir tipo de modulo
			tmTipo=(KModulo.TipoModulo)pby[1];
            // Follows the same rule as KCabecalhoModulo.Desmontar: an execution type with number 3
            // to 9 means an extended configuration module.
            if (tmTipo == KModulo.TipoModulo.Execucao &&
                pby[2] >= 3 &&
                pby[2] <= 9 )
            {
                tmTipo = KModulo.TipoModulo.ConfigurcaoEstendido;
            }
			// atribuir linguagem  de modulo
			tlTipo=(KModulo.TipoLinguagem)pby[KCabecalhoModulo.POSICAO_LINGUAGEM];
			
			return true;
		}

        public bool IsModuloLiberado()
        {
            // A module without a password is always unlocked. Otherwise TestarSenhaDigitada or
            // SetSenhaLeitura must have succeeded since the object was created or last opened.
            if(this.IsProtegidoPorSenha()==false || m_isSenhaCorretaInformada==true)
            {
                return true;
            }
            
            return false;
        }
		/**
		 * Setar senha na leitura do informacoes gerais.
		 */
		public bool SetSenhaLeitura(string  strSenha)
		{
			// A new password can be set only while the module is unlocked, so a locked module
			// cannot have its password replaced.
			if(this.IsModuloLiberado())
			{
				KRegFooter pReg;
				// Verificar se obteve o registro informacoes
				if (!m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais, out pReg))
				{
					// alocar registro, caso nao localizado
					if (!m_footer.AlocarRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais, false))
					{
						return false;
					}
                    // When the register had to be allocated, a new KRegInfGerais is filled and
                    // handed to SetRegistro.
                    pReg=new PelvaBex.Footer.KRegInfGerais();
				}
						
						
				KRegInfGerais pInf = (KRegInfGerais)pReg;
						
				// Setting the password also unlocks the module for this object, so it can still be
				// saved afterwards.
				if(pInf.SetSenhaModulo(strSenha) && m_footer.SetRegistro(pInf))
				{
                    // Senha foi validada !
                    m_isSenhaCorretaInformada=true;

                    return true;
                }
			}
			return false;
		}
		
		/**
		 * @return retorna true caso modulo tenha opcao de ler mediante senha.
		 */
		public bool IsProtegidoPorSenha()
		{
			KRegFooter pReg;
			// The module counts as protected only when the general-information register exists and
			// reports a password.
			if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais, out pReg))
			{
				if (((KRegInfGerais)pReg).TemSenha)
				{
					return true;
				}
            }
			return false;
		}
		
		/**
		 * @return retorna true caso consiga abrir mediante senha.
		 */
		public bool TestarSenhaDigitada(string  strSenhaDigitada)
		{
			KRegFooter pReg;
			if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais, out pReg))
			{
				// A correct password unlocks the module until the next Abrir or
				// RetirarSenhaLeitura; a wrong one leaves the flag as it was.
				if (((KRegInfGerais)pReg).IsSenhaCorreta(strSenhaDigitada))
				{
                    // Senha foi validada !
                    m_isSenhaCorretaInformada=true;

                    return true;
				}
            }
			return false;
		}
		
		/**
		 * Retira a senha de leitura.
		 */
		public void RetirarSenhaLeitura()
		{
			// Removal needs both an existing password and an unlocked module.
			if (this.IsProtegidoPorSenha() && this.IsModuloLiberado())
			{
				KRegFooter pReg;
				if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais, out pReg))
				{
					((KRegInfGerais)pReg).RetirarSenha();
					m_footer.SetRegistro(pReg);
                }
                // Limpar a senha se modulo zerar a senha:
                m_isSenhaCorretaInformada=false;
			}
		}
		
		/**
		 * @return true caso senha esta corretamente informada.
		 */
		public bool IsSenhaCorretaInformada()
		{
			return m_isSenhaCorretaInformada;
		}
		
		/**
		 * @return a qtd erros apresentados no Sirius.
		 */
		public int GetQtdErros()
		{
			KRegFooter pReg=null;
			if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais,out pReg))
			{
				return ((KRegInfGerais)pReg).QtdErros;
            }
			// Without a general-information register, the count reads as 0.
			return 0;
		}
		
		/**
		 * @return a qtd warnings apresentados pelo Sirius.
		 */
		public int GetQtdWarnings()
		{
			KRegFooter pReg=null;
			if (m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais,out pReg))
			{
				return ((KRegInfGerais)pReg).QtdWarnings;
            }
			return 0;
		}
		
		/**
		 * Setar a quantidade de erros.
		 * Retorna true on success , falso caso contrario ou mal uso dos parametros.
		 */
		public bool SetQtdErros(ushort wQtdErros)
		{
			// The allocation result is not checked. A new KRegInfGerais carries the count to
			// SetRegistro, and that call's result is returned.
			KRegFooter pReg=null;
			// Verificar se obteve o registro informacoes
			if (!m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais ,out pReg))
			{
				// alocar registro, caso nao localizado
				m_footer.AlocarRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais,true);
                pReg=new PelvaBex.Footer.KRegInfGerais();
			}
						
			((KRegInfGerais)(pReg)).QtdErros = wQtdErros;
			
			return m_footer.SetRegistro(pReg);
		}
		
		/**
		 * Setar a quantidade de warnings.
		 */
		public bool SetQtdWarnings(ushort wQtdWarnings)
		{
			// Works like SetQtdErros, for the warning count.
			KRegFooter pReg=null;
			// Verificar se obteve o registro informacoes
			if (!m_footer.GetRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais, out pReg))
			{
				// alocar registro, caso nao localizado
				m_footer.AlocarRegistro(KRegFooter.IDRegistro.idRegInformacoesGerais,true);
                pReg=new PelvaBex.Footer.KRegInfGerais();
			}
						
			((KRegInfGerais)(pReg)).QtdWarnings = wQtdWarnings;
			
			return m_footer.SetRegistro(pReg);
		}
		
		/**
		 * Registrar o momemnto que foi enviado para a eletronica, para controle de alteração
		 * do arquivo modulo no disco.
		 */
		public bool RegistraMomentoEnvio()
		{
			KRegFooter pReg=null;

			// After allocating, the register is fetched again, so the footer's own instance gets
			// stamped rather than a newly made object.
			if (!m_footer.GetRegistro(KRegFooter.IDRegistro.idRegStatus, out pReg))
			{
				if (!m_footer.AlocarRegistro(KRegFooter.IDRegistro.idRegStatus,false))
				{
					return false;
				}
				if (!m_footer.GetRegistro(KRegFooter.IDRegistro.idRegStatus, out pReg))
				{
					return false;
				}
            }
			
			((KRegFtStatus)pReg).RegistraMomentoCarga();
			if(!m_footer.SetRegistro(pReg))
            {
				return false;
            }
			
			return true;
		}

        /**
		 * @return true se modulo carregado somente leitura.
		 */
        public bool IsSomenteLeitura()
		{
			return m_isReadOnly;
		}

        // Para alterar o status de somente leitura.
        private void setReadOnly(bool isReadonly)
		{
			m_isReadOnly=isReadonly;
		}
#endregion manipulaoces do arquivo modulo
#endregion Methods

        // para salvar documentacao
        private static readonly string ELEMENTO_DOCUMENTACOES="Documentacoes";
        /// <summary>
        /// These element and attribute names are used by salvarDocumentacao; renaming them changes
        /// the notes file format.
        /// </summary>
        private static readonly string ELEMENTO_INFORMACOES="Informacoes";
        private static readonly string ATRIB_VERSAO="Versao";
        private static readonly string ATRIB_BETA="Beta";

        // Tipos de linguagem de um modulo.
        public enum TipoLinguagem
        {
            /// <summary>
            /// Language values are stored as one byte at header index 10.
            /// </summary>
            Ladder=0,
            Linguagem_C=4,
            Assembly=8,
            /// <summary>
            /// Montar leaves out the footer for VHDL modules.
            /// </summary>
            VHDL=32
        }

        // Tipos de modulo.
        public enum TipoModulo
        {
            /// <summary>
            /// Type values are stored as one byte at header index 1.
            /// </summary>
            Configuracao=0,
            Execucao=1,
            Procedimento=2,
            Funcao=3,
            /// <summary>
            /// Written to disk as Execucao; only a number from 3 to 9 marks it.
            /// </summary>
            ConfigurcaoEstendido=16,
            /// <summary>
            /// Above 255, so it never comes from a header byte; GetTipoModuloArq returns it when
            /// the file cannot be read.
            /// </summary>
            Indefinido=511
        }
    }
    }
