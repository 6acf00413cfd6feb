/*
 * Builds and describes the entries of the compiler's symbol table: variables, arrays, labels,
 * constants, programs and functions. Each kind is made by a static factory method that goes
 * through one private constructor. Variables and arrays that are not tied to an operand get memory
 * addresses from a static counter shared by every symbol. The constructor also works out the full
 * name, formatted address and display text once. After that, only the record of reads and writes
 * done on the symbol changes. Constants can be turned into 32-bit values or fixed-width hex text
 * for code output.
 */
using System;
using System.Text;
using LinguagemST.Util;

namespace LinguagemST.Simbolos
{
    /// <summary>
    /// Indefinido is first, so it is the enum's default value of zero. The ANY_ entries name
    /// generic groups of the concrete types before them.
    /// </summary>
    public enum IecDataType
    {
		Indefinido,
		BOOL, 
        BYTE, 
        WORD, 
        DWORD, 
        USINT, 
        INT, 
        DINT, 
        REAL, 
        ANY_INT, 
        ANY_REAL, 
        ANY_NUM, 
        ANY_BIT, 
        ANY
    }


	/// <summary>
	/// The values work as bit flags: read is 1, write is 2, and LeituraEscrita (3) is both
	/// combined. The Permite and Realizada properties test the combined value as well as the single
	/// flag.
	/// </summary>
	public enum Acesso
	{
		Nenhum = 0,
		SomenteLeitura = 1,
		SomenteEscrita = 2,
		LeituraEscrita = 3
	}

    public class Simbolo
    {
		/// <summary>
		/// Shared instances built once in the static constructor and handed out through the static
		/// properties below.
		/// </summary>
		private static readonly Simbolo c_simboloIndefinido;

		private static readonly Simbolo c_constanteTrue;
		private static readonly Simbolo c_constanteFalse;

		private static readonly Simbolo c_constanteUm;
		private static readonly Simbolo c_constanteZero;

		/// <summary>
		/// Next free memory address. It is static, so all symbols created in the process share it.
		/// </summary>
		private static int c_iProximoEndereco;


        private readonly string				m_strNome;
        private readonly string				m_strEscopo;
        private readonly string				m_strNomeCompleto;
		private readonly bool				m_ehLabel;
		private readonly bool				m_ehConstante;
		private readonly ProgramOrganizationUnit m_pou;
		private readonly Drabevex.KDrabevex				m_drabevex;
		private readonly Acesso			m_acessoPermitido;
        private readonly DataType			m_dataType;
		private readonly int				m_iEndereco;
		private readonly string				m_strEnderecoFormatado;
		private readonly string				m_strToString;
		private readonly Coordenada			m_coordDeclaracao;

		/// <summary>
		/// The only mutable field. It starts at Nenhum and only moves toward LeituraEscrita through
		/// SetLeituraRealizada and SetEscritaRealizada.
		/// </summary>
		private Acesso						m_acessoRealizado;


		/// <summary>
		/// The undefined symbol goes through the normal variable path. Whether it uses address
		/// space therefore depends on the size its type reports.
		/// </summary>
		static Simbolo()
		{
			c_simboloIndefinido = CriarVariavel("__UNDEFINED", "", BaseDataType.Indefinido, null, Acesso.LeituraEscrita, null);

			c_constanteTrue  = CriarConstante(new ConstantBooleanType(true));
			c_constanteFalse = CriarConstante(new ConstantBooleanType(false));

			c_constanteUm    = CriarConstante(new ConstantIntegerType(1L));
			c_constanteZero  = CriarConstante(new ConstantIntegerType(0L));
		}

		/// <summary>
		/// Every factory ends here. strEscopo must not be null, because Equals is called on it.
		/// </summary>
		private Simbolo(string strNome, string strEscopo, bool ehLabel, bool ehConstante, ProgramOrganizationUnit pou, Drabevex.KDrabevex drabevex, Acesso acessoPermitido, DataType dataType, int iEndereco, Coordenada coordDeclaracao)
		{
            // A symbol with no scope keeps its bare name. For example, scope "MAIN" and name "x"
            // give "MAIN:x", which is the key used by the symbol table.
            if (strEscopo.Equals(String.Empty))
                m_strNomeCompleto = strNome;
            else
                m_strNomeCompleto = strEscopo + ":" + strNome;
			
			m_strNome = strNome;
			m_strEscopo = strEscopo;
            m_ehLabel = ehLabel;
            m_ehConstante = ehConstante;
			m_pou = pou;
			m_drabevex = drabevex;
			m_acessoPermitido = acessoPermitido;
            m_dataType = dataType;
            m_iEndereco = iEndereco;
			m_coordDeclaracao = coordDeclaracao;

			// Operand binding wins over local allocation, and constants show their name. Labels,
			// programs and functions match no branch, so their formatted address stays null.
			if (EhAlocDrabevex)
				m_strEnderecoFormatado = this.Drabevex.ToString();
			else if (EhAlocLocal)
			{
				// The offset is the low 16 bits, and the bank is the rest, not shifted. For
				// example, address 10 gives bank 0 and offset 10, which format as "00:0000AH".
				int iAddrMemory = Endereco % 65536;
				int iBanco = Endereco - iAddrMemory;
				m_strEnderecoFormatado = FormatoAcessoMemoria(iBanco, iAddrMemory);
			}
			else if (EhAlocDireta)
				m_strEnderecoFormatado = this.Nome;

			// Computed once because every field it uses is readonly.
			m_strToString = String.Format("{0}: {1}", NomeCompleto, this.DataType);
		}

		public static Simbolo SimboloIndefinido
		{
			get { return c_simboloIndefinido; }
		}

		#region Construções para inicializar campos estáticos

		public static Simbolo ConstanteTrue
		{
			get { return c_constanteTrue; }
		}

		public static Simbolo ConstanteFalse
		{
			get { return c_constanteFalse; }
		}

		public static Simbolo ConstanteUm
		{
			get { return c_constanteUm; }
		}

		public static Simbolo ConstanteZero
		{
			get { return c_constanteZero; }
		}

		/// <summary>
		/// Settable so a caller can restart or move allocation. The new value is not checked
		/// against addresses already given out.
		/// </summary>
		public static int ProximoEndereco
		{
			get { return c_iProximoEndereco; }
			set { c_iProximoEndereco = value; }
		}

		/// <summary>
		/// Returns the current counter and then advances it. For example, with the counter at 4 and
		/// a size of 2, it returns 4 and leaves the counter at 6.
		/// </summary>
		private static int getNovoEndereco(int iTamanho)
		{
			int iEndereco = ProximoEndereco;
			ProximoEndereco += iTamanho;
			return iEndereco;
		}

        public static Simbolo CriarVariavelOuArray(
            string               strNome,
            string               strEscopo,
            DataType             dataType,
			Drabevex.KDrabevex				drabevex,
            Acesso               acesso,
            Coordenada           coordDeclaracao)
        {
			// Only symbols not bound to an operand and whose type has a known size (not -1) take
			// space from the counter. All others get address 0.
			int iEndereco = (null == drabevex && dataType.TamanhoEmBits != -1) ? getNovoEndereco(dataType.TamanhoEmBytes) : 0;

			return new Simbolo(strNome, strEscopo, false, false, null, drabevex, acesso, dataType, iEndereco, coordDeclaracao);
		}

        public static Simbolo CriarLabel(
            string               strNome,
            string               strEscopo)
        {
			// A label has no type, no access rights and no address.
			return new Simbolo(strNome, strEscopo, true, false, null, null, Acesso.Nenhum, null, 0, null);
        }



		/// <summary>
		/// Program symbols are also flagged as labels, so EhLabel is true for them as well as
		/// EhPrograma.
		/// </summary>
		public static Simbolo CriarPrograma(string strNome, Coordenada coordDeclaracao, bool ehModuloFuncao)
		{
			return new Simbolo(strNome, String.Empty, true, false, new Programa(strNome, ehModuloFuncao), null, Acesso.Nenhum, null, 0, coordDeclaracao);
		}

		public static Simbolo CriarVariavel(
			string strNome,
			string strEscopo,
            BaseDataType baseType,
			Drabevex.KDrabevex drabevex,
			Acesso acesso,
			Coordenada coordDeclaracao)
		{
            return Simbolo.CriarVariavelOuArray(strNome, strEscopo, (baseType), drabevex, acesso, coordDeclaracao);
		}

		/// <summary>
		/// Variable made by the compiler itself (diagnostic, temporaries): read and written, with
		/// no place in the source.
		/// </summary>
		public static Simbolo CriarVariavel(string strNome, string strEscopo, BaseDataType baseType, Drabevex.KDrabevex drabevex)
		{
			return CriarVariavel(strNome, strEscopo, baseType, drabevex, Acesso.LeituraEscrita, null);
		}

        public static Simbolo CriarArray(
            string               strNome,
            string               strEscopo,
            ArrayDataType       arrayType,
			Drabevex.KDrabevex			       drabevex,
            Acesso               acesso,
            Coordenada           coordDeclaracao)
        {
			return Simbolo.CriarVariavelOuArray(strNome, strEscopo, arrayType, drabevex, acesso, coordDeclaracao);
		}

		/// <summary>
		/// The constant's name comes from its type. It has an empty scope and is read-only, so its
		/// formatted address is that name.
		/// </summary>
		public static Simbolo CriarConstante(ConstantDataType tipoConstante)
		{
			return new Simbolo(tipoConstante.Nome, String.Empty, false, true, null, null, Acesso.SomenteLeitura, tipoConstante, 0, null);
		}

		/// <summary>
		/// The return variable has the function's name inside the function's own scope (for example
		/// "F:F"). It is write-only and lives in the Funcao object, not in a table. It takes an
		/// address if its return type has a size.
		/// </summary>
		public static Simbolo CriarFuncao(string strNome, BaseDataType tipoRetorno, Coordenada coordDeclaracao)
		{
			Simbolo simboloRetorno = CriarVariavel(strNome, strNome, tipoRetorno, null, Acesso.SomenteEscrita, null);
			
			return new Simbolo(strNome, String.Empty, false, false, new Funcao(strNome, simboloRetorno), null, Acesso.SomenteLeitura, null, 0, coordDeclaracao);
		}


		#endregion Construções para inicializar campos estáticos

		#region Propriedades

		public string				Nome			{	get { return m_strNome; }			}
		public string				Escopo			{	get { return m_strEscopo; }			}
        public string               NomeCompleto    {   get { return m_strNomeCompleto;	}	}
		public DataType				DataType		{	get { return m_dataType; }			}
		public Coordenada			CoordDeclaracao	{	get { return m_coordDeclaracao; }	}


		public bool					EhLabel			{   get { return m_ehLabel;				}	}
		public bool					EhConstante     {   get { return m_ehConstante;			}	}
		/// <summary>
		/// Requires a BaseDataType and excludes constants. Labels, programs and functions have no
		/// type, so they are never variables.
		/// </summary>
		public bool					EhVariavel	    {   get { return m_dataType is BaseDataType && !EhConstante;		}	}
		public bool					EhValorAtomico	{	get { return EhVariavel || EhConstante;	}	}
        public bool					EhArray		    {   get { return m_dataType is ArrayDataType;	}	}
		public bool					EhDrabevex		{	get { return null != m_drabevex;		}	}
		public bool					EhPrograma		{	get { return m_pou is Programa;			}	}
		public bool					EhFuncao		{	get { return m_pou is Funcao;			}	}
        public Drabevex.KDrabevex              Drabevex        {   get { return m_drabevex;			}	}
		public ProgramOrganizationUnit		  Pou            {   get { return m_pou;					}	}
		/// <summary>
		/// Plain casts: these return null when there is no POU and throw InvalidCastException for
		/// the other POU kind. Check EhFuncao or EhPrograma first.
		/// </summary>
		public Funcao				Funcao         {   get { return (Funcao) m_pou;		}	}
		public Programa				Programa		{	get { return (Programa) m_pou;		}	}

		public int					Endereco {	get { return m_iEndereco; }	}
		public string				EnderecoFormatado {	get { return m_strEnderecoFormatado; }	}


		public Acesso				AcessoPermitido {	get { return m_acessoPermitido; }		}
		public bool					PermiteLeitura	{	get { return m_acessoPermitido == Acesso.SomenteLeitura || m_acessoPermitido == Acesso.LeituraEscrita; }	}
		public bool					PermiteEscrita	{	get { return m_acessoPermitido == Acesso.SomenteEscrita || m_acessoPermitido == Acesso.LeituraEscrita;  }	}

		public Acesso				AcessoRealizado		{	get { return m_acessoRealizado; }						}
		public bool					RealizadaLeitura	{	get { return m_acessoRealizado == Acesso.SomenteLeitura || m_acessoRealizado == Acesso.LeituraEscrita;  }	}
		public bool					RealizadaEscrita	{	get { return m_acessoRealizado == Acesso.SomenteEscrita || m_acessoRealizado == Acesso.LeituraEscrita; }	}


		/// <summary>
		/// These three tests decide how the constructor formats the address.
		/// </summary>
		public bool EhAlocDireta
		{	get { return EhConstante;						}	}

		public bool EhAlocLocal
		{	get { return (EhVariavel || EhArray) && !EhDrabevex; }	}

		public bool EhAlocDrabevex
		{	get { return EhDrabevex; }	}

		#endregion Propriedades

		#region Métodos

		/// <summary>
		/// Read and write only add flags, never remove them. Two calls in any order end at
		/// LeituraEscrita.
		/// </summary>
		public void SetLeituraRealizada()
		{
			if (m_acessoRealizado == Acesso.SomenteEscrita)
				m_acessoRealizado = Acesso.LeituraEscrita;

			if (m_acessoRealizado == Acesso.Nenhum)
				m_acessoRealizado = Acesso.SomenteLeitura;
		}

		public void SetEscritaRealizada()
		{
			if (m_acessoRealizado == Acesso.SomenteLeitura)
				m_acessoRealizado = Acesso.LeituraEscrita;

			if (m_acessoRealizado == Acesso.Nenhum)
				m_acessoRealizado = Acesso.SomenteEscrita;
		}

        public override string ToString()
        {
			return m_strToString;
        }

		/// <summary>
		/// Works only on integer or boolean constants, with true giving 1 and false giving 0. Any
		/// other type throws.
		/// </summary>
		public UInt32 ConverterParaUInt32()
		{
			if (m_dataType is ConstantIntegerType)
			{
				ConstantIntegerType dataType = (ConstantIntegerType)m_dataType;

				UInt32 iValor;
				if (dataType.Valor >= 0)
					iValor = (UInt32)dataType.Valor;
				else
					iValor = (UInt32)(4294967295L + dataType.Valor + 1L);

				return iValor;
			}
			else if (m_dataType is ConstantBooleanType)
				return ((ConstantBooleanType)m_dataType).Valor ? (UInt32)1 : (UInt32)0;

			throw new Exception();
		}

		/// <summary>
		/// Same accepted types as ConverterParaUInt32. The integer value is cast from long to int.
		/// </summary>
		public int ConverterParaInt32()
		{
			if (m_dataType is ConstantIntegerType)
			{
				ConstantIntegerType dataType = (ConstantIntegerType)m_dataType;
				return (int)dataType.Valor;
			}
			else if (m_dataType is ConstantBooleanType)
				return ((ConstantBooleanType)m_dataType).Valor ? 1 : 0;

			throw new Exception();
		}

		/// <summary>
		/// Integers and booleans become eight uppercase hex digits, with spaces replaced by zeros.
		/// For example, 255 gives "000000FF". Reals give their IEEE 754 bit pattern.
		/// </summary>
		public string ConverterConstanteParaHexa()
		{
			if (m_dataType is ConstantIntegerType || m_dataType is ConstantBooleanType)
			{
				UInt32 iValor = ConverterParaUInt32();
				return String.Format("{0,8:X}", iValor).Replace(" ", "0");
			}
			else if (m_dataType is ConstantRealType)
			{
				float fValor = ((ConstantRealType)m_dataType).Valor;
				return FormatarRealEmHexa(fValor);
			}

			throw new Exception();
		}

		/// <summary>
		/// The integer branch computes the two's complement of the value, so 1 gives "FFFFFFFF".
		/// The real branch negates the float first, so 1.0 gives "BF800000".
		/// </summary>
		public string ConverterConstanteParaHexaNegativo()
		{
			if (m_dataType is ConstantIntegerType || m_dataType is ConstantBooleanType)
			{
				UInt32 iValor = UInt32.MaxValue - ConverterParaUInt32() + 1;
				return String.Format("{0,8:X}", iValor).Replace(" ", "0");
			}
			else if (m_dataType is ConstantRealType)
			{
				float fValor = -((ConstantRealType)m_dataType).Valor;
				return FormatarRealEmHexa(fValor);
			}

			throw new Exception();
		}

		/// <summary>
		/// BitConverter returns the bytes in machine order. Reading from index 3 down puts the high
		/// byte first on little-endian hosts, so 1.0f gives "3F800000".
		/// </summary>
		private static string FormatarRealEmHexa(float fValor)
		{
			byte[] bytes = BitConverter.GetBytes(fValor);
			string strHexa = String.Empty;
			for (int i = 3; i >= 0; i--)
				strHexa += String.Format("{0,2:X}", bytes[i]);
			return strHexa.Replace(" ", "0");
		}

        /// <summary>
        /// Compares every field except the declaration coordinate. The POU is compared by
        /// reference.
        /// </summary>
        public override bool Equals(object simbolo)
        {
            if (simbolo == null)
                return false;
            if (ReferenceEquals(this, simbolo))
                return true;
            if (GetType() != simbolo.GetType())
                return false;

            Simbolo temp = (Simbolo) simbolo;

            return m_strNome.Equals(temp.m_strNome) &&
                m_strEscopo.Equals(temp.m_strEscopo) &&
                m_strNomeCompleto.Equals(temp.m_strNomeCompleto) &&
                Equals(m_drabevex, temp.m_drabevex) &&
                m_dataType.Equals(temp.m_dataType) &&
				m_strEnderecoFormatado.Equals(temp.m_strEnderecoFormatado) &&
				m_strToString.Equals(temp.m_strToString) &&
				m_pou == temp.m_pou &&
                m_ehLabel == temp.m_ehLabel &&
                m_ehConstante == temp.m_ehConstante &&
                m_acessoPermitido == temp.m_acessoPermitido && 
                m_iEndereco == temp.m_iEndereco && 
                m_acessoRealizado == temp.m_acessoRealizado;
        }

        /// <summary>
        /// Handles only comparisons involving null. Comparing two non-null symbols with == or !=
        /// throws NotSupportedException, so use Equals or ReferenceEquals for those.
        /// </summary>
        public static bool operator == (Simbolo a, Simbolo b)
        {
            object x = a;
            object y = b;
            if (x == null && y != null)
                return false;
            if (x != null && y == null)
                return false;
            if (x == null && y == null)
                return true;
            
            throw new NotSupportedException();
        }

        public static bool operator != (Simbolo a, Simbolo b)
        {
            return !(a == b);
        }

		/// <summary>
		/// The bank is shown in at least two hex digits, and the offset in a "0" plus four hex
		/// digits followed by "H". Padding spaces become zeros.
		/// </summary>
		public static string FormatoAcessoMemoria(int iBanco, int iAddrMemory)
		{
			return String.Format("{0,2:X}:0{1,4:X}H", iBanco, iAddrMemory).Replace(" ", "0");
		}

		#endregion Métodos
    }
}
