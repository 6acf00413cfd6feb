/*
 * Concrete and generic elementary types, each identified by an IecDataType tag. The static
 * constructor builds one shared instance per tag, exposed through static properties, plus shared
 * default-value symbols; Equals still compares tags, so a separately constructed instance with the
 * same tag counts as equal. The widening table in PodeConverterImplicitoPara and the grouping in
 * GetTipoGenerico are what DataType's operation tests finally rely on. EhCompativel answers group
 * membership when given a generic type and falls back to widening when given a concrete one.
 * Generic types exist only for these checks and have size 0.
 */
using LinguagemST.Simbolos;
using System;

namespace LinguagemST.Simbolos
{
    public class BaseDataType: SimpleDataType
    {
        private readonly IecDataType m_tipo;       

        /// <summary>
        /// GetTamanhoBytes returns a bit count that is passed as the size in bits, so INT ends up
        /// 16 bits and 2 bytes; tags outside its switch get 0.
        /// </summary>
        public BaseDataType(IecDataType tipo)
            :
            base(GetTamanhoBytes(tipo))
        {
            m_tipo = tipo;
        }

        /// <summary>
        /// Creates the shared instances before any static property is read; the default-value
        /// symbols are created once here through Simbolo.CriarConstante.
        /// </summary>
        static BaseDataType()
        {
            c_BOOL = new BaseDataType(IecDataType.BOOL);
            c_BYTE = new BaseDataType(IecDataType.BYTE);
            c_WORD = new BaseDataType(IecDataType.WORD);
            c_DWORD = new BaseDataType(IecDataType.DWORD);
            c_USINT = new BaseDataType(IecDataType.USINT);
            c_INT = new BaseDataType(IecDataType.INT);
            c_DINT = new BaseDataType(IecDataType.DINT);
            c_REAL = new BaseDataType(IecDataType.REAL);
            c_ANY = new BaseDataType(IecDataType.ANY);
            c_ANY_BIT = new BaseDataType(IecDataType.ANY_BIT);
            c_ANY_NUM = new BaseDataType(IecDataType.ANY_NUM);
            c_ANY_REAL = new BaseDataType(IecDataType.ANY_REAL);
            c_ANY_INT = new BaseDataType(IecDataType.ANY_INT);
            c_Indefinido = new BaseDataType(IecDataType.Indefinido);

            c_valorDefaultBooleno = Simbolo.CriarConstante(new ConstantBooleanType(false));
            // BYTE, WORD and DWORD share one zero constant, and the integer types share another
            // one built separately from the same value.
            c_valorDefaulBit = Simbolo.CriarConstante(new ConstantIntegerType(0));
            c_valorDefaultInteiro =  Simbolo.CriarConstante(new ConstantIntegerType(0));
            c_valorDefaultReal = Simbolo.CriarConstante(new ConstantRealType(0));
        }

        #region Constantes

        private static readonly BaseDataType c_BOOL;
        private static readonly BaseDataType c_BYTE;
        private static readonly BaseDataType c_WORD;
        private static readonly BaseDataType c_DWORD;
        private static readonly BaseDataType c_USINT;
        private static readonly BaseDataType c_INT;
        private static readonly BaseDataType c_DINT;
        private static readonly BaseDataType c_REAL;
        private static readonly BaseDataType c_ANY;
        private static readonly BaseDataType c_ANY_BIT;
        private static readonly BaseDataType c_ANY_NUM;
        private static readonly BaseDataType c_ANY_REAL;
        private static readonly BaseDataType c_ANY_INT;
        private static readonly BaseDataType c_Indefinido;

        private static readonly Simbolo c_valorDefaultBooleno;
        private static readonly Simbolo c_valorDefaulBit;
        private static readonly Simbolo c_valorDefaultInteiro;
        private static readonly Simbolo c_valorDefaultReal;

        public static BaseDataType BOOL { get { return c_BOOL; } }
        public static BaseDataType BYTE { get { return c_BYTE; } }
        public static BaseDataType WORD { get { return c_WORD; } }
        public static BaseDataType DWORD { get { return c_DWORD; } }
        public static BaseDataType USINT { get { return c_USINT; } }
        public static BaseDataType INT { get { return c_INT; } }
        public static BaseDataType DINT { get { return c_DINT; } }
        public static BaseDataType REAL { get { return c_REAL; } }
        public static BaseDataType ANY { get { return c_ANY; } }
        public static BaseDataType ANY_BIT { get { return c_ANY_BIT; } }
        public static BaseDataType ANY_NUM { get { return c_ANY_NUM; } }
        public static BaseDataType ANY_REAL { get { return c_ANY_REAL; } }
        public static BaseDataType ANY_INT { get { return c_ANY_INT; } }
        public static BaseDataType Indefinido { get { return c_Indefinido; } }
        #endregion
        /// <summary>
        /// The values returned are bit widths: BOOL and BYTE are both 8, and generic tags and
        /// Indefinido are 0.
        /// </summary>
        public static int GetTamanhoBytes(IecDataType tipo)
        {
            switch (tipo)
            {
                case IecDataType.BOOL:  return 8;
                case IecDataType.BYTE:  return 8;
                case IecDataType.WORD:  return 16;
                case IecDataType.DWORD: return 32;
                case IecDataType.USINT: return 8;
                case IecDataType.INT:   return 16;
                case IecDataType.DINT:  return 32;
                case IecDataType.REAL:  return 32;
                default:        return 0;
            }
        }

        /// <summary>
        /// Only Indefinido is invalid; generic tags count as valid.
        /// </summary>
        public override bool         EhValido         { get { return m_tipo != IecDataType.Indefinido; } }
        public override String       Nome             { get {  return m_tipo.ToString(); } }
        /// <summary>
        /// Throws ArgumentException for generic tags and for Indefinido, which have no default.
        /// </summary>
        public override Simbolo      ValorDefault     { get { return GetValorDefault(m_tipo); } }
        public override BaseDataType BaseType         { get { return this; } }

        public override ArrayDataType CriarArray(int iLimiteInferior, int iLimiteSuperior)
        {
            return new ArrayDataType(this, iLimiteInferior, iLimiteSuperior);
        }

        public override Simbolo Instanciar(String strNome, String strEscopo, Drabevex.KDrabevex drabevex, Acesso acesso, Util.Coordenada coordDeclaracao)
        {
            return Simbolo.CriarVariavel(strNome, strEscopo, this, drabevex, acesso, coordDeclaracao);
        }
        
        public IecDataType      Tipo         { get { return m_tipo; } }

        /// <summary>
        /// A generic type may appear only as the argument of EhCompativel; passing one to
        /// PodeConverterImplicitoPara on either side throws.
        /// </summary>
        public bool       EhTipoGenerico()
        {
            return m_tipo == IecDataType.ANY
                || m_tipo == IecDataType.ANY_BIT
                || m_tipo == IecDataType.ANY_NUM
                || m_tipo == IecDataType.ANY_REAL
                || m_tipo == IecDataType.ANY_INT;
        }

        public override String ToString()
        {
            return Nome;
        }

        /// <summary>
        /// Equality needs the same tag and the exact same runtime type, so a BaseDataType never
        /// equals an ArrayDataType, even one with the same element type.
        /// </summary>
        public override bool Equals(object baseType)
        {
            if (baseType == null)
                return false;

            if (object.ReferenceEquals(this, baseType))
                return true;

            if (this.GetType() != baseType.GetType())
                return false;
            
            return m_tipo == ((BaseDataType)baseType).m_tipo;

        }

        /// <summary>
        /// A move needs the identical tag: INT widens implicitly to DINT but cannot be moved to it.
        /// </summary>
        public override bool PodeMoverPara(DataType tipoDestino)
        {
            return Equals(tipoDestino);
        }

        /// <summary>
        /// Widening table: bit strings widen to longer bit strings, USINT and INT widen to larger
        /// integers and to REAL, and DINT and REAL widen only to themselves. Bit and numeric
        /// families never mix, so BYTE to USINT is false. A destination that is not a BaseDataType
        /// gives false, a generic tag on either side throws ArgumentException, and a source tag
        /// outside the table, such as Indefinido, throws Exception.
        /// </summary>
        public override bool PodeConverterImplicitoPara(DataType tipoDestino)
        {
            BaseDataType baseType = tipoDestino as BaseDataType;

            if (baseType == null)
                return false;

            if (EhTipoGenerico() || baseType.EhTipoGenerico())
                throw new ArgumentException();

            IecDataType tipoOrigem  = Tipo;
            IecDataType tipoSaida   = baseType.Tipo;

            switch (tipoOrigem)
            {
                case IecDataType.BOOL:  return tipoSaida == IecDataType.BOOL;

                case IecDataType.BYTE:  return tipoSaida == IecDataType.BYTE 
                                            || tipoSaida == IecDataType.WORD   
                                            || tipoSaida == IecDataType.DWORD;

                case IecDataType.WORD:  return tipoSaida == IecDataType.WORD
                                            || tipoSaida == IecDataType.DWORD;

                case IecDataType.DWORD: return tipoSaida == IecDataType.DWORD;

                case IecDataType.USINT: return tipoSaida == IecDataType.USINT 
                                            || tipoSaida == IecDataType.INT
                                            || tipoSaida == IecDataType.DINT
                                            || tipoSaida == IecDataType.REAL;

                case IecDataType.INT:   return tipoSaida == IecDataType.INT
                                            || tipoSaida == IecDataType.DINT
                                            || tipoSaida == IecDataType.REAL;

                case IecDataType.DINT:  return tipoSaida == IecDataType.DINT;

                case IecDataType.REAL:  return tipoSaida == IecDataType.REAL;
            }

            throw new Exception();
        }

        /// <summary>
        /// The mode is chosen by the argument: a generic argument asks whether this type belongs to
        /// that group, and a concrete argument asks whether this type widens into it. Example: INT
        /// against ANY_NUM maps INT to ANY_INT, which ANY_NUM accepts, so the answer is true; INT
        /// against REAL widens, so it is also true.
        /// </summary>
        public override bool EhCompativel(DataType dataType)
        {
            BaseDataType baseTypeIn = dataType as BaseDataType;
            
            if (baseTypeIn == null)
                return false;


                if (baseTypeIn.EhTipoGenerico())
                {
                    // A generic instance is checked by its own tag and a concrete one by its
                    // group: DINT becomes ANY_INT and BOOL becomes ANY_BIT.
                    IecDataType tipoGenerico = EhTipoGenerico() ? m_tipo : GetTipoGenerico();

                    switch (baseTypeIn.Tipo)
                    {
                        // Only these five groups pass, so an instance tagged ANY_NUM gives true
                        // against ANY.
                        case IecDataType.ANY:       return tipoGenerico == IecDataType.ANY
                                                        || tipoGenerico == IecDataType.ANY_INT
                                                        || tipoGenerico == IecDataType.ANY_REAL
                                                        || tipoGenerico == IecDataType.ANY_BIT
                                                        || tipoGenerico == IecDataType.ANY_NUM;

                        case IecDataType.ANY_NUM:   return tipoGenerico == IecDataType.ANY_REAL
                                                        || tipoGenerico == IecDataType.ANY_INT
                                                        || tipoGenerico == IecDataType.ANY_NUM;

                        case IecDataType.ANY_INT:   return tipoGenerico == IecDataType.ANY_INT;
                      
                        case IecDataType.ANY_REAL:  return tipoGenerico == IecDataType.ANY_REAL;

                        case IecDataType.ANY_BIT:   return tipoGenerico == IecDataType.ANY_BIT;

                    }

                    throw new Exception();
                }

                // Reached only for a concrete argument; a generic instance then throws inside
                // PodeConverterImplicitoPara.
                return PodeConverterImplicitoPara(baseTypeIn);
        }

        /// <summary>
        /// Moves one step up the group tree: concrete types map to ANY_BIT, ANY_INT or ANY_REAL,
        /// the integer and real groups map to ANY_NUM, and ANY_NUM, ANY_BIT and ANY map to ANY.
        /// Indefinido reaches the default case and throws.
        /// </summary>
        public IecDataType GetTipoGenerico()
        {
            switch (m_tipo)
            {                            
                case IecDataType.BOOL:
                case IecDataType.BYTE:
                case IecDataType.WORD:
                case IecDataType.DWORD:
                    return IecDataType.ANY_BIT;

                case IecDataType.USINT:
                case IecDataType.INT:
                case IecDataType.DINT:
                    return IecDataType.ANY_INT;

                case IecDataType.REAL:
                    return IecDataType.ANY_REAL;

                case IecDataType.ANY_INT:
                case IecDataType.ANY_REAL:
                    return IecDataType.ANY_NUM;

                case IecDataType.ANY_NUM:
                case IecDataType.ANY_BIT:
                case IecDataType.ANY:
                    return IecDataType.ANY;


                default: throw new ArgumentException("Ops! Faltou um IecDataType...");
            }
        }

        /// <summary>
        /// Returns shared symbols, so every type in a family gets the same default object; generic
        /// tags and Indefinido throw ArgumentException.
        /// </summary>
        public static Simbolo GetValorDefault(IecDataType tipo)
        {
            switch (tipo)
            {
                case IecDataType.BOOL:  return c_valorDefaultBooleno;

                case IecDataType.BYTE:
                case IecDataType.WORD:
                case IecDataType.DWORD:
                    return c_valorDefaulBit;

                case IecDataType.USINT:
                case IecDataType.INT:
                case IecDataType.DINT:
                    return c_valorDefaultInteiro;

                case IecDataType.REAL:  return c_valorDefaultReal;

                default: throw new ArgumentException();
            }
        }

        /// <summary>
        /// Only INT and DINT count as signed, while USINT is grouped with the bit-string types
        /// BYTE, WORD and DWORD as unsigned.
        /// </summary>
        public bool EhInteiroSinalizado 
        {
            get
            {
                return m_tipo == IecDataType.INT || m_tipo == IecDataType.DINT;
            }
        }

        public bool EhInteiroNaoSinalizado 
        {
            get
            {
                return m_tipo == IecDataType.USINT || m_tipo == IecDataType.WORD || m_tipo == IecDataType.DWORD || m_tipo == IecDataType.BYTE;
            }
        }

        public bool EhUSINT             { get { return m_tipo == IecDataType.USINT; } }
        public bool EhINT               { get { return m_tipo == IecDataType.INT; } }
        public bool EhDINT              { get { return m_tipo == IecDataType.DINT; } }

        public bool EhBYTE              { get { return m_tipo == IecDataType.BYTE; } }
        public bool EhWORD              { get { return m_tipo == IecDataType.WORD; } }
        public bool EhDWORD             { get { return m_tipo == IecDataType.DWORD; } }

        public bool EhREAL              { get { return m_tipo == IecDataType.REAL; } }
        public bool EhBOOL              { get { return m_tipo == IecDataType.BOOL; } }
        public bool EhANY_BIT           { get { return m_tipo == IecDataType.ANY_BIT; } }
        public bool EhANY_INT           { get { return m_tipo == IecDataType.ANY_INT; } }
        public bool EhANY_REAL          { get { return m_tipo == IecDataType.ANY_REAL; } }
        public bool EhANY_NUM           { get { return m_tipo == IecDataType.ANY_NUM; } }
        public bool EhANY               { get { return m_tipo == IecDataType.ANY; } }

        /// <summary>
        /// Unlike EhCompativel, these group tests accept only the concrete members and the group's
        /// own tag, never a wider group, so ANY_NUM fails this test.
        /// </summary>
        public bool EhCompativelComANY_INT
        {
            get
            {
                return m_tipo == IecDataType.USINT
                    ||  m_tipo == IecDataType.INT
                    ||  m_tipo == IecDataType.DINT
                    ||  m_tipo == IecDataType.ANY_INT;
            }
        }

        public bool EhCompativelComANY_REAL
        {
            get
            {
                return m_tipo == IecDataType.REAL || m_tipo == IecDataType.ANY_REAL;
            }
        }

        public bool EhCompativelComANY_NUM
        {
            get
            {
                // Built from the integer and real tests, so USINT, INT, DINT, REAL, ANY_INT,
                // ANY_REAL and ANY_NUM all pass.
                return EhCompativelComANY_INT || EhCompativelComANY_REAL || m_tipo == IecDataType.ANY_NUM;
            }
        }

        public bool EhCompativelComANY_BIT
        {
            get
            {
                return m_tipo == IecDataType.BOOL
                    || m_tipo == IecDataType.BYTE
                    || m_tipo == IecDataType.WORD
                    || m_tipo == IecDataType.DWORD
                    || m_tipo == IecDataType.ANY_BIT;
            }
        }
        
	    /// <summary>
	    /// Based on TamanhoEmBytes: DWORD, DINT and REAL are 4 bytes, WORD and INT are 2, and BOOL,
	    /// BYTE and USINT are 1; generic types match none.
	    /// </summary>
	    public bool	    Eh4Bytes	    { get { return TamanhoEmBytes == 4; } }
        public bool     Eh2Bytes        { get { return TamanhoEmBytes == 2; } }
        public bool     Eh1Byte         { get { return TamanhoEmBytes == 1; } }


    }
}
