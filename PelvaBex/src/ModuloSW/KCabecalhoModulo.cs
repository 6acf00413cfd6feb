/*
 * Describes the 16-byte header that opens every module image and converts it to and from bytes.
 * Montar writes the delimiter, type, number, six name bytes, language, CPU id, version and
 * parameter count, followed by the parameters. Desmontar reads the same layout back and checks it.
 * Montar leaves the size field and the checksum slot at zero; the static GetTamanhoModulo,
 * SetTamanhoModulo and CalculaCheckSun fill and read them once the whole module is assembled.
 * Module numbers are checked against the type already stored, so the type must be set before the
 * number.
 */
using System;
using Drabevex;

namespace PelvaBex.ModuloSW
{
    // Cabecalho de um modulo de uso do Software Sirius.
	public class KCabecalhoModulo
	{
        #region Definicoes

        /// <summary>
        /// Extended configuration modules use numbers 3 to 9. This range limits SetNumeroModulo and
        /// also lets Desmontar tell such a module from an execution module, since both share the
        /// same type byte on disk.
        /// </summary>
        private static readonly byte NUM_MAX_C_ESTENDIDO = 9;          // Numero maximo do modulo de configuracao estendido
        private static readonly byte NUM_MIN_C_ESTENDIDO = 3;          // numero minimo do modulo de configuracao estendido
		private static readonly byte NUM_MAX_FUNCAO_PROCEDIMENTO = 199;// Numero maximo de um procedimento ou funcao Assembly
        /// <summary>
        /// The name takes header bytes 3 to 8; Montar pads shorter names with zero bytes and cuts
        /// longer ones to six.
        /// </summary>
        private static readonly byte QTD_MAX_CARACTERES_NOME=6;		   // Numero max. de caracteres no cabecalho . Novos modulos definem no nome do modulo os caracteres <tipo modulo letra>.<inteiro number> conforme abaixo.
        public static readonly ushort TAMANHO_CABECALHO = 16;		   // Tamanho do cabecalho do arquivo de modulo suportado pelo Sirius.
        public static readonly byte POSICAO_LINGUAGEM =10; // Posicao no cabecalho onde esta o tipo de linguagem do modulo.
        /// <summary>
        /// Byte 9 holds the checksum, and CalculaCheckSun leaves it out of the sum so the stored
        /// value does not feed into its own computation.
        /// </summary>
        public static readonly byte POSICAO_CHECK_SUN=9;		   // Posicao no cabecalho onde esta o byte com o check sun do cabecalho.
        /// <summary>
        /// Bytes 12 and 13 hold the total module length, high byte first.
        /// </summary>
        private static readonly byte POSICAO_TAMANHO_MODULO_H=12; // Posicao no cabecalho onde esta o byte alta do tamanho total do modulo.
        public static readonly byte POSICAO_TAMANHO_MODULO_L=13; // Posicao no cabecalho onde esta o byte baixa do tamanho total do modulo.
        #endregion Definicoes
        #region Atributos

        private string m_strNome;					// Nome do modulo .
	    private KModulo.TipoModulo m_tmTipoModulo;	// Tipo de modulo: KModulo.TipoModulo
	    private KModulo.TipoLinguagem m_tlTipoLinguagem;	// Tipo de linguagem do modulo.
	    private byte m_byVersao;					// Versao do modulo.
		private byte m_byNumeroModulo;				// Numero do modulo.
		protected KTipoCpu.CpuId m_ciIdCpu;        // cpu id
        private byte[] m_byAParametros = new byte[0];		// Parametros do modulo.

        #endregion Atributos

        #region Constructors

        public KCabecalhoModulo()
		{
			m_byVersao=0;
			m_byNumeroModulo=0;
			m_byAParametros=new byte[0];
			m_tlTipoLinguagem=KModulo.TipoLinguagem.Ladder;
			m_tmTipoModulo=KModulo.TipoModulo.Execucao;
        }

        #endregion Constructors

        #region Methods

        // Passa o nome do cabecalho para formatacao.atual formato [E-,F-,C-]"nome".[prog. number]
        public string GetNome()
		{ 
			// Example: an execution module named MOD with number 1 gives E-MOD.001; the number is
			// always padded to three digits.
			return String.Format("{0}-{1}.{2:000}",getLetraTipoModulo(GetTipoModulo()),m_strNome,GetNumeroModulo());

        }
		// Atribui o nome do cabecalho do modulo.

		public bool SetNome(string strNome)
		{ 
			// Verificando se consegue separar o tipo '<letra tipo>-<nome>.<inteiro number>'
			if (strNome.Length>=2 && strNome[1]=='-' && strNome.IndexOf('.')!=-1)
			{
				// Example: E-MOD.001 yields MOD, the text between the dash and the first dot. The
				// type letter and number in the string are not applied here, and this branch does
				// not enforce the six-character limit.
				int iIndex=0;
				iIndex=strNome.IndexOf('.');
				m_strNome=strNome.Substring(2,iIndex-2);
				return true;
			}
			else //Tentar manter compatibilidade com SWs anteriores
			{
			
				// só continua se nome tiver até 6 caracteres, que eh o tamanho maximo			
				if (strNome.Length>QTD_MAX_CARACTERES_NOME)
					return false;   //Falhou. Nome maior que 6 caracteres.
				// atribui nome, só chego aqui se possui até 6 caracteres.
				m_strNome=strNome;  
			  	// Names without a type prefix are kept as given, including the empty string.
			  	return true;
			}

        }

        // Passa a versao do cabecalho.
        public byte GetVersao()
        {
            return m_byVersao;
        }

        // Passa a versao do cabecalho por string.
        public string GetStringVersao()
        {

            // versao da funcao assembly e apenas do byte baixo:
            if (GetTipoModulo() == KModulo.TipoModulo.Funcao && GetTipoLinguagem() == KModulo.TipoLinguagem.Assembly)
                return String.Format("1.{0}{1}", (m_byVersao & 0xF0) >> 4, m_byVersao & 0x0F);
            else return String.Format("{0}.{1}", (m_byVersao & 0xF0) >> 4, m_byVersao & 0x0F);
        }

        // Atribui a versao do cabecalho por string.
        public bool SetVersao(string strVersao)
        {
            // Accepts only the form digit-dot-digit and packs it into one byte, with the major
            // part in the high nibble and the minor part in the low nibble.
            int indexPonto;

            // versao da funcao assembly e apenas do byte baixo:
            if (GetTipoModulo() == KModulo.TipoModulo.Funcao &&
                GetTipoLinguagem() == KModulo.TipoLinguagem.Assembly)
            {
                // Assembly functions display their version in a different form, so a text version
                // is refused for them and only the byte setter can change it.
                return false;
            }

            // The dot must be at index 1 and the text must be exactly three characters long. So
            // 1.2 passes, while 10.2 and 1.23 fail.
            indexPonto = strVersao.IndexOf('.');
            if (indexPonto != 1)
            {
                return false;
            }

            if(strVersao.Length != 3)
            {
                return false;
            }
            
            byte byVersao;
            // Convert.ToByte on a char gives its character code, and shifting left by four then
            // casting to byte keeps only that code's low nibble. Example: '1' is 0x31, which gives
            // 0x10; '2' masked with 0x0F gives 0x02; so 1.2 becomes 0x12.
            byVersao = (byte)(Convert.ToByte(strVersao[0])<<4);
            byVersao |= (byte)(Convert.ToByte(strVersao[2])&0x0F);

            return SetVersao(byVersao);
        }


        // Atribui a versao do cabecalho.
        public bool SetVersao(byte byVersao)
        {
            // Any byte is accepted; no nibble range is checked.
            m_byVersao = byVersao;

            return true;
        }
		/**
		 * @return tipo de modulo.
		 */
		public KModulo.TipoModulo GetTipoModulo()
		{
			return m_tmTipoModulo;
		}

		/**
		 * @return Definido tipo de modulo.
		 */
		public bool SetTipoModulo(KModulo.TipoModulo tmTipoModulo)
        {
			m_tmTipoModulo=tmTipoModulo;
			return true;
		}


		/**
		 * @return tipo de linguagem.
		 */
		public KModulo.TipoLinguagem GetTipoLinguagem()
		{
			return m_tlTipoLinguagem;
		}

		/**
		 * Atribui o tipo de linguagem do modulo e retorna a acao do funcionamento.
		 */
		public bool SetTipoLinguagem(KModulo.TipoLinguagem tlTipoLinguagem)
		{
			m_tlTipoLinguagem=tlTipoLinguagem;
			return true;
		}


		/**
		 * @return o numero do modulo.
		 */
		public byte GetNumeroModulo()
		{
			return m_byNumeroModulo;
		}
		
		/**
		 * Atribui o numero do modulo e retornar a acao do funcionamento.
		 */
		public bool SetNumeroModulo(byte byNumeroModulo)
        {
            // Valid numbers depend on the type already stored, so SetTipoModulo must come first. A
            // rejected number leaves the previous number unchanged.
            KModulo.TipoModulo tipoModulo = GetTipoModulo();

			switch (tipoModulo)
            {
				// Plain configuration modules must have number 0.
				case KModulo.TipoModulo.Configuracao:
					if (byNumeroModulo!=0)
					{
						return false; // ok não atribui 
					}
					break;
                case KModulo.TipoModulo.ConfigurcaoEstendido:
                    if (byNumeroModulo > NUM_MAX_C_ESTENDIDO || byNumeroModulo < NUM_MIN_C_ESTENDIDO)
                    {
                        return false;
                    }
                    break;
                // Execution modules accept only 0, 1, 18 and 20; numbers 3 to 9 belong to the
                // extended configuration type.
                case KModulo.TipoModulo.Execucao:
                    switch (byNumeroModulo)
                    {
                        // SIRIUS somente:
                        case 0:
                        case 1:
                        case 18:   // kdarb_t : update circuit
                        case 20:
							break;
						default: 
							return false;
                    }
                    break;
				// Procedures and functions accept 0 to 199.
				case KModulo.TipoModulo.Procedimento:
				case KModulo.TipoModulo.Funcao:	
					if (byNumeroModulo>NUM_MAX_FUNCAO_PROCEDIMENTO)
					{
						return false; // nao permitir valor maior que '199' para FunctionAssembly e ProcedimentoAssembly
					}
					break;
				// Any other type, including Indefinido, rejects every number.
				default: 
					return false;

			}
			m_byNumeroModulo= byNumeroModulo;
			return true;
		}
		
		/**
		 * @return o numero de bytes de parametros.
		 */
		public byte GetQtdBytesParametro()
		{
			return (byte)(m_byAParametros.Length);
		}
		
		/**
		 * Atribui a quantidade de bytes de parametros e retornar a diretiva para a
		 * setBytesParametros.
		 */
		public bool SetQtdBytesParametro(byte byQtdBytesParametros)
		{
			// Replaces the parameter array with a new zero-filled one of the given length,
			// dropping the old bytes. Desmontar relies on this to size the array before filling
			// it.
			m_byAParametros=new byte[byQtdBytesParametros];
			return true;
		}
		
		/**
		 * @return a array com os parametros deste modulo.
		 */
		public byte[] GetBytesParametros()
		{
			// Returns a copy, so callers cannot change the stored parameters through it.
			return (byte[])(m_byAParametros.Clone());
		}
		
		/**
		 * Atribui os parametros do modulo.
		 */
		public void SetBytesParametros(byte[] byParametros)
		{
			m_byAParametros=(byte[])(byParametros.Clone());
		}

		/**
		 * @return o Id de cpu.
		 */
		public KTipoCpu.CpuId GetTipoCpu()
		{
			return m_ciIdCpu;
		}

		/**
		 * Atribui o Id Cpu.
		 */
		public void SetTipoCpu(KTipoCpu.CpuId ciIdCpu)
		{
			m_ciIdCpu=ciIdCpu;
		}

		/**
		 * Este metodo tem como funcao preencher um array de bytes com as caracteristicas 
		 * do cabecalho, passado como parametro, comeca do indice do array igual a zero.
		 * 
		 * @return retorna quantos bytes foram recolhidos.
		 */
		public int Montar(ref byte[] pby)
		{
			// Writes from index 0, so the caller must supply at least 16 bytes plus the parameter
			// count. Example: with two parameter bytes it fills indices 0 to 17 and returns 18.
			int iCount=0;
			int i=0;
			byte modType;
			// Byte 0 is the fixed delimiter 0x5A, which Desmontar checks when consistency checking
			// is on.
			pby[iCount++]=0x5A; // delimitador
			modType = (byte)GetTipoModulo();
			if(GetTipoModulo() == KModulo.TipoModulo.ConfigurcaoEstendido)
			{
				// modulo de config. estendido eh gravado como modulo de execucao
				// com numero entre 3 e 9.
				modType = (byte)KModulo.TipoModulo.Execucao;
			}
			// Byte 1 stores extended configuration modules as execution modules; Desmontar
			// restores the type from the number.
			pby[iCount++]= modType;
			pby[iCount++]=GetNumeroModulo();
			
			// Agora colocar o nome . Se tiver menor que 6 colocar zero na posicao
			for (i=0;i<KCabecalhoModulo.QTD_MAX_CARACTERES_NOME;i++)
			{
				// Each name character is cast to byte, so only its low eight bits are kept.
				if (i>=m_strNome.Length)
				{
					pby[iCount++]=0;		//Se nome for menor que 6 colocar zeros, eh o localizador de fim nome.
				}
				else
				{
					pby[iCount++]=(byte)m_strNome[i];
				}
			}

            // This zero lands on index 9, the checksum slot, which KModulo.Montar fills after the
            // full module is built. The two zeros written after the language (index 10) and the
            // CPU id (index 11) land on indices 12 and 13, the size slots, which SetTamanhoModulo
            // later overwrites.
            pby[iCount++] = 0;        // creation status, media software nao pre-compila os modulos.

            // post-set tipo de linguagem
			pby[iCount++]= (byte)GetTipoLinguagem();
			
			// check do Id da Cpu para o modulo:
			pby[iCount++]	= (byte)GetTipoCpu();

            // status gerais do modulo.
			pby[iCount++] = 0;
			
            // ultimo compilador utilizado
			pby[iCount++] = 0;			

            // Coloco versao do modulo.
			pby[iCount++] = this.GetVersao();
			
			// Tamanho dos parametros
			pby[iCount++] = this.GetQtdBytesParametro();
			
			// Agora coloco os parametros:
			for (i=0;i< m_byAParametros.Length;i++)
			{
				// Parameters start at index 16, right after the count byte at index 15.
				pby[iCount++]=(byte)(m_byAParametros[i]);
			}                           

			// The count is 16 plus the parameter count, which is the offset where the body goes
			// next.
			return iCount;
		}
		
		/**
		 * Este metodo tem como funcao verificar as consistencias dos dados, passado 
		 * por um array de bytes, atribuindo ao objeto atual as propiedades do array.
		 * O parametro isConsistir caso falso nao verifica a validade do array.
		 * @return quantos bytes sao 'necessarios' consumir do array de bytes.
		 */
		public int Desmontar(ref byte[] pby,bool isConsistir)
		{
			// Returns 0 on any failure, otherwise the number of header bytes consumed (16 plus the
			// parameter count). With isConsistir false, the delimiter, the declared size and the
			// checksum are skipped instead of checked.
			int iCount=0;
			int i;						
			// o array deve conter ao menos o cabecalho completo
			if (pby.Length<KCabecalhoModulo.TAMANHO_CABECALHO)
			{
				return 0; // falhou
			}
			// consistir delimiter 
			if (isConsistir)
			{
				if (pby[iCount++]!=0x5A) 
					return 0; // falhou 
			}
			else
			{
				iCount++; // AVANCAR desconsistindo
			}
			// consistir tipo de modulo.
			KModulo.TipoModulo tipoModulo = (KModulo.TipoModulo)pby[iCount++];
            // Peeks at the number byte without advancing. Example: type byte 1 with number 7
            // becomes ConfigurcaoEstendido, while type byte 1 with number 1 stays Execucao.
            if (pby[iCount] >= (byte)NUM_MIN_C_ESTENDIDO &&
                pby[iCount] <= (byte)NUM_MAX_C_ESTENDIDO &&
                tipoModulo == KModulo.TipoModulo.Execucao)
            {
                tipoModulo = KModulo.TipoModulo.ConfigurcaoEstendido;
            }
			// The type is set before the number because SetNumeroModulo checks against it; with
			// consistency checking on, a rejected number fails the read.
			SetTipoModulo(tipoModulo);
			// consistir numero do modulo
			if (!SetNumeroModulo(pby[iCount++]) && isConsistir)
			{
				return 0; // falhou
			}
			
			// consistir nome do modulo
			string strNome="";
			for (i=0;i<KCabecalhoModulo.QTD_MAX_CARACTERES_NOME;i++)
			{
				strNome+=Convert.ToChar(pby[iCount++]);
			}
			// Every NUL is removed, so Montar's zero padding disappears: MOD followed by three
			// zero bytes becomes MOD.
			while (strNome.IndexOf("\0")>-1)
			{
				strNome = strNome.Remove(strNome.IndexOf("\0"),1);
			}
			m_strNome =strNome;
			// consistir check-sum tendo em vista o texto do byte 0 ao byte fim modulo
			if (isConsistir)
			{
                // o tamanho informado no cabecalho nao pode exceder o array
                if (KCabecalhoModulo.GetTamanhoModulo(pby) > pby.Length)
                {
                    // This check comes before the checksum because CalculaCheckSun reads up to the
                    // declared size.
                    return 0;	// Falhou
                }
                byte check_sum = CalculaCheckSun(pby);
                if (check_sum != pby[iCount++])   // CHECK-SUM como esta diferente
                {
                    // A mismatch is tolerated only when the stored checksum byte is 0 and the
                    // language byte is Assembly; any other mismatch fails the read.
                    if (pby[POSICAO_CHECK_SUN] != 0 || pby[POSICAO_LINGUAGEM] != (byte)KModulo.TipoLinguagem.Assembly)
                    {
                        return 0;	// Falhou 
                    }
                }
			}
			else 
				iCount++; // desconsistir 					
			// atribuir linguagem de programacao.			
			SetTipoLinguagem((KModulo.TipoLinguagem)(pby[iCount++]));
			// atribuir cpuid
			SetTipoCpu((KTipoCpu.CpuId)(pby[iCount++]));

            // pular status gerais e ultimo compilador
			iCount++;
			// Indices 12 and 13 are skipped here; they hold the module size, which is read through
			// GetTamanhoModulo.
			iCount++;
			// atribuir versao do modulo
			SetVersao(pby[iCount++]);			
			// Atribuir a quantidade de bytes de parametros
			SetQtdBytesParametro(pby[iCount++]);
			// os parametros devem estar contidos no array
			if (iCount + m_byAParametros.Length > pby.Length)
			{
				// Fails when the declared parameter count would read past the end of the array.
				return 0; // falhou
			}
			// Pegar os parametro
			for (i=0;i< m_byAParametros.Length;i++)
			{
				m_byAParametros[i]=pby[iCount++];
			}
			return iCount;
		}
		
		
		
	
        /**
        * Tamanho do modulo em bytes conforme area de header do modulo.
        */
        public static int GetTamanhoModulo(byte[] pby)
		{
			// Reads indices 12 and 13 big-endian, so the array must hold at least 14 bytes.
			// Example: 0x01 and 0x2C give 300.
			return (int)(pby[POSICAO_TAMANHO_MODULO_H]<<8 | pby[POSICAO_TAMANHO_MODULO_L]);
		}
		
		/**
		 * Tamanho do modulo em bytes conforme area de header do modulo.
		 */
		public static bool SetTamanhoModulo(byte[] pby,int iTamanho)
		{
			if (pby.Length<KCabecalhoModulo.TAMANHO_CABECALHO)
			{
				return false;
			}
			// Only the low 16 bits are stored. Example: 300 puts 0x01 at index 12 and 0x2C at
			// index 13.
			pby[POSICAO_TAMANHO_MODULO_H]= (byte)((iTamanho&0xFF00)>>8);
			pby[POSICAO_TAMANHO_MODULO_L]= (byte)(iTamanho&0x00FF);
			return true;
		}
		
		/**
		 * Calcula o checksum de um determinado modulo.
		 * a somatoria de todos os bytes antes de POSICAO_CHECK_SUN e depois de 
		 * POSICAO_CHECK_SUN deve fechar em 256 bytes  
		 */
		public static byte CalculaCheckSun(byte[] pby)
		{
			// verificar check-sum com tendo em vista o texto do byte 0 ao byte fim modulo
			int iCountExt;
			// Adds every byte from 0 up to the declared size, except index 9, into a byte that
			// wraps modulo 256, then returns 256 minus that sum. The bytes up to the size,
			// checksum included, then add to a multiple of 256. Example: a sum of 300 wraps to 44
			// and gives 212, and 300 plus 212 is 512. A sum of 0 gives 0. The size bytes must
			// already be set.
			byte byChecksun=0;
			iCountExt=KCabecalhoModulo.GetTamanhoModulo(pby); // pegar tamanho do modulo
			for (int iCount=0;iCount<iCountExt;iCount++)
			{
				if (iCount==KCabecalhoModulo.POSICAO_CHECK_SUN)
				{
					continue;// pulo si mesmo
				}
				byChecksun+= pby[iCount];
			}

            return (byte)(256 - byChecksun);
		}

        // Metodo clone da classe KCabecalhoModulo.
        public KCabecalhoModulo Clone()
        {
            // MemberwiseClone copies field references, so the clone shares the parameter array
            // until either object replaces it through SetBytesParametros or SetQtdBytesParametro.
            KCabecalhoModulo cabecalho = (KCabecalhoModulo)this.MemberwiseClone();

            return cabecalho;
        }	

        // para uso interno desta classe
        private char getLetraTipoModulo(KModulo.TipoModulo tipo)
        {
            // Both configuration types map to C; unknown types give '?'.
            char cTipo;
            switch(tipo)
            {
                case KModulo.TipoModulo.Execucao:
                    cTipo = 'E';
                break;
                case KModulo.TipoModulo.Funcao:
                    cTipo = 'F';
                break;
                case KModulo.TipoModulo.Configuracao:
                case KModulo.TipoModulo.ConfigurcaoEstendido:
                    cTipo = 'C';
                break;
                case KModulo.TipoModulo.Procedimento:
                    cTipo = 'P';
                break;
                default:
                    cTipo = '?';
                    break;
            }
            return cTipo;
        }

        // Metodo estatico, nao habilita 'this' por esta
        // relacionado com o codigo deste arquivo.
        static public bool SiriusGetTipoNumDoNomeModulo(string strNome, ref KModulo.TipoModulo tipo, ref int iNumModulo)
        {
            // Parses a name such as E-MOD.001: the first letter picks the type and the text after
            // the first dot gives the number, with case ignored.
            strNome = strNome.ToUpper();

            // An empty name throws here, since index 0 does not exist.
            char cLetra = strNome[0];
            switch(cLetra)
            {
                case 'E':
                    tipo =KModulo.TipoModulo.Execucao;
                    break;
                case 'F':
                    tipo =KModulo.TipoModulo.Funcao;
                    break;
                case 'C':
                    tipo =KModulo.TipoModulo.Configuracao;
                    break;
                case 'P':
                    tipo =KModulo.TipoModulo.Procedimento;
                    break;
			    // An unknown letter returns false without touching tipo or iNumModulo.
			    default:
			        return false;
            }

            // extrair parte do numero do nome do modulo
            int iPos = strNome.IndexOf('.');
            // If the number part is not an integer, Convert.ToInt32 throws. With no dot, IndexOf
            // gives -1 and the whole name is converted.
            iNumModulo = Convert.ToInt32(strNome.Substring(iPos+1));

            // na troca do SW QT de Sirius para SW Dll+WinExe de Sirius mudou o
            // conceito de algumas variaveis de estado-interno que eram Config8/9
            // passaram a ser de execucao para assim poder implementar funcoes de
            // nivel mais alto. O software desenvolvido foi adaptado para esse
            // conceito. Abaixo esta sendo mantido o suporte para projetos antigos:
		    if (tipo == KModulo.TipoModulo.Configuracao &&
                (int)NUM_MIN_C_ESTENDIDO <= iNumModulo &&
                (int)NUM_MAX_C_ESTENDIDO >= iNumModulo )
            {
                // Example: C-X.008 gives Configuracao with 8, which becomes Execucao with number
                // 8, the same form Montar writes for extended configuration modules.
                tipo = KModulo.TipoModulo.Execucao;
            }

            return true;
        }

        #endregion Methods
    }
}
