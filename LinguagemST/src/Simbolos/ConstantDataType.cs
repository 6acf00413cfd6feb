/*
 * Models literal constants as data types that carry their value and a bit size. ConstantDataType
 * makes every constant a valid type but refuses default values, arrays and instances, so a
 * constant type cannot declare a variable. Boolean and real constants defer their conversion rules
 * to BaseDataType.BOOL and REAL. An integer constant starts with the smallest size that holds its
 * value and no base type. Its CriarComo methods build new constant symbols with a concrete
 * BaseDataType chosen by the value's range. The same ranges decide, in PodeConverterImplicitoPara
 * and PodeMoverPara, where the literal may go.
 */
using System;
using Drabevex;

namespace LinguagemST.Simbolos
{
    public abstract class ConstantDataType : SimpleDataType
    {
        public ConstantDataType(int iTamanhoEmBits)
            : base(iTamanhoEmBits)
        {

        }

        #region Sobrepostas

        /// <summary>
        /// Always true, so checks on DataType.EhValido accept any constant.
        /// </summary>
        public override bool EhValido
        {
            get { return true; }
        }

        /// <summary>
        /// ValorDefault, CriarArray and Instanciar all throw NotSupportedException for constants.
        /// </summary>
        public override Simbolo ValorDefault
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override ArrayDataType CriarArray(int iLimiteInferior, int iLimiteSuperior)
        {
	        throw new NotSupportedException();
        }

        public override Simbolo Instanciar(string strNome, string strEscopo, KDrabevex drabevex, Acesso acesso, LinguagemST.Util.Coordenada coordDeclaracao)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    public class ConstantBooleanType : ConstantDataType
    {
        private readonly bool m_bValor;
        public ConstantBooleanType(bool bValor)
            : base(BaseDataType.BOOL.TamanhoEmBits)
        {
            m_bValor = bValor;
        }
        #region Implementação de ConstantDataType
        public override string Nome
        {
            // bool.ToString yields "True" or "False".
            get { return m_bValor.ToString(); }
        }
        public bool Valor
        {
            get
            {
                return m_bValor;
            }
        }
        public override BaseDataType BaseType
        {
            get
            {
                return BaseDataType.BOOL;
            }
        }
        /// <summary>
        /// Generic targets are judged as plain BOOL would be; a concrete target needs an implicit
        /// conversion from BOOL.
        /// </summary>
        public override bool EhCompativel(DataType dataType)
        {
            BaseDataType baseType = dataType as BaseDataType;
            if (baseType == null)
                return false;
            else if (baseType.EhTipoGenerico())
                return BaseDataType.BOOL.EhCompativel(baseType);
            else
                return this.PodeConverterImplicitoPara(baseType);
        }
        /// <summary>
        /// A boolean constant may move only into a BOOL destination; a non-base destination always
        /// gives false.
        /// </summary>
        public override bool PodeMoverPara(DataType tipoDestino)
        {
            BaseDataType baseTypeDestino = tipoDestino as BaseDataType;
            if (baseTypeDestino != null)
                return baseTypeDestino.Tipo == BaseDataType.BOOL.Tipo;
            else
                return false;
        }
        public override bool PodeConverterImplicitoPara(DataType tipoDestino)
        {
            return BaseDataType.BOOL.PodeConverterImplicitoPara(tipoDestino);
        }
        #endregion

    }

    public class ConstantIntegerType : ConstantDataType
    {
        /// <summary>
        /// Inclusive ranges of the integer types, held as long so comparisons with any literal
        /// value cannot overflow.
        /// </summary>
        private static readonly long USINT_MIN = (long) 0;
        private static readonly long USINT_MAX = (long)255;
        private static readonly long SINT_MIN = (long)-128;
        private static readonly long SINT_MAX = (long)127;
        private static readonly long INT_MIN = (long)-32768;
        private static readonly long INT_MAX = (long)32767;
        private static readonly long UINT_MIN = (long)0;
        private static readonly long UINT_MAX = (long)65535;
        private static readonly long DINT_MIN = (long)-2147483648;
        private static readonly long DINT_MAX = (long)2147483647;
        private static readonly long UDINT_MIN = (long)0;
        private static readonly long UDINT_MAX = (long)4294967295;
        private readonly long m_lValor;
        /// <summary>
        /// Null when built by the public constructor; set to a concrete type only by the private
        /// constructor that the CriarComo methods use.
        /// </summary>
        private readonly BaseDataType m_baseType;

        public ConstantIntegerType(long lValor)
            : base(getTamanhoEmBits(lValor))
        {
            m_lValor = lValor;
            m_baseType = null;
        }

        /// <summary>
        /// The bit size comes from the chosen base type instead of the value, so 5 typed as DINT
        /// takes DINT's size rather than 8.
        /// </summary>
        private ConstantIntegerType(long lValor, BaseDataType baseType)
            : base(baseType.TamanhoEmBits)
        {
            m_lValor = lValor;
            m_baseType = baseType;
        }

        /// <summary>
        /// Size from the value alone: 100 gives 8, 200 gives 16, 40000 gives 16 (not above 65535),
        /// 70000 gives 32, -100 gives 8, -200 gives 16, -40000 gives 32, and anything above
        /// DINT_MAX also gives 32.
        /// </summary>
        private static int getTamanhoEmBits(long lValor)
        {
            if (lValor > DINT_MAX)
              return 32;
            else if (lValor > UINT_MAX)
              return 32;
            else if (lValor > INT_MAX)
              return 16;
            else if (lValor > USINT_MAX)
              return 16;
            else if (lValor > SINT_MAX)
              return 16;
            else if (lValor<INT_MIN)
              return 32;
            else if (lValor<SINT_MIN)
              return 16;
            else
              return 8;
        }

        #region Implementação de ConstantDataType

        public override string Nome
        {
            get { return m_lValor.ToString(); }
        }

        public long Valor
        {
            get
            {
                return m_lValor;
            }
        }

        public override BaseDataType BaseType
        {
            get
            {
                return m_baseType;
            }
        }

        /// <summary>
        /// Any of ANY, ANY_NUM, ANY_INT or ANY_BIT accepts an integer literal whatever its value;
        /// other targets are judged by m_baseType, or by an implicit conversion when it is null.
        /// </summary>
        public override bool EhCompativel(DataType dataType)
        {
            BaseDataType baseType = dataType as BaseDataType;
            if (baseType==null)
                return false;
            else if (baseType.EhANY || baseType.EhANY_NUM || baseType.EhANY_INT || baseType.EhANY_BIT)
                return true;
            else if (m_baseType == null)
                return this.PodeConverterImplicitoPara(baseType);
            else
                return m_baseType.EhCompativel(baseType);
        }

        /// <summary>
        /// Chooses the type by range with no SINT or UINT step: 200 becomes USINT, 300 INT, 40000
        /// DINT, -5 INT and -40000 DINT. Above DINT_MAX it returns null; below DINT_MIN it throws
        /// Exception.
        /// </summary>
        public Simbolo CriarComoAnyInt()
        {
            if (m_lValor > DINT_MAX)
                return null;
            else if (m_lValor > INT_MAX)
                return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.DINT));
            else if (m_lValor > USINT_MAX)
                return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.INT));
            else if (m_lValor >= 0)
                return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.USINT));
            else if (m_lValor >= INT_MIN)
                return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.INT));
            else if (m_lValor >= DINT_MIN)
                return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.DINT));
            else
                throw new Exception();
        }

        /// <summary>
        /// 0 to 255 becomes BYTE, 256 to 65535 WORD, and up to UDINT_MAX DWORD; negative values and
        /// values above UDINT_MAX return null.
        /// </summary>
        public Simbolo CriarComoAnyBit()
        {
            {
                if (m_lValor > UDINT_MAX)
                    return null;
                else if (m_lValor > UINT_MAX)
                    return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.DWORD));
                else if (m_lValor > USINT_MAX)
                    return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.WORD));
                else if (m_lValor >= 0)
                    return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.BYTE));
            }
            return null;
        }

        public Simbolo CriarComoBOOL()
        {
            // Only 0 and 1 become boolean literals; the value stays a long while the base type
            // becomes BOOL.
            if ((m_lValor == 0) || (m_lValor == 1))
                return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, BaseDataType.BOOL));
            else
                return null;
        }

        public Simbolo CriarComo(BaseDataType tipoDestino)
        {
            // Throws ArgumentException when PodeConverterImplicitoPara rejects tipoDestino, which
            // can itself throw for values outside every range.
            if (!this.PodeConverterImplicitoPara(tipoDestino))
                throw new ArgumentException();
            return Simbolo.CriarConstante(new ConstantIntegerType(m_lValor, tipoDestino));
        }
        public Simbolo CriarComoReal()
        {
            // The long converts implicitly to float, which holds about 24 bits of precision:
            // 16777217 becomes 16777216.
            return Simbolo.CriarConstante(new ConstantRealType(m_lValor));
        }
        #endregion

        public override bool PodeMoverPara(DataType tipoDestino)
        {
            BaseDataType baseTypeDestino = tipoDestino as BaseDataType;
            if (baseTypeDestino != null)
            {
                // A negative literal is refused when it needs more bytes than the target or the
                // target is REAL, BOOL, USINT, BYTE, WORD or DWORD; e.g. -5 (one byte) into INT
                // gives true. A non-negative literal fits any target at least as wide except REAL
                // and BOOL, so 300 into BYTE gives false. Otherwise only 0 or 1 into BOOL is
                // allowed, so 1 into BOOL ends true.
                if (m_lValor < 0)
                    return !((TamanhoEmBytes > baseTypeDestino.TamanhoEmBytes) ||
                        (baseTypeDestino.Tipo == BaseDataType.REAL.Tipo) ||
                        (baseTypeDestino.Tipo == BaseDataType.BOOL.Tipo) ||
                        (baseTypeDestino.Tipo == BaseDataType.USINT.Tipo) ||
                        (baseTypeDestino.Tipo == BaseDataType.BYTE.Tipo) ||
                        (baseTypeDestino.Tipo == BaseDataType.WORD.Tipo) ||
                        (baseTypeDestino.Tipo == BaseDataType.DWORD.Tipo)
                        );
                else if (!((TamanhoEmBytes > baseTypeDestino.TamanhoEmBytes) ||
                        (baseTypeDestino.Tipo == BaseDataType.REAL.Tipo) ||
                        (baseTypeDestino.Tipo == BaseDataType.BOOL.Tipo)
                        ))
                    return true;
                else
                    return ((m_lValor == 0) || (m_lValor == 1)) &&
                        (baseTypeDestino.Tipo == BaseDataType.BOOL.Tipo);
            }
            else
                return false;
        }

        public override bool PodeConverterImplicitoPara(DataType tipoDestino)
        {
            // Invalid targets and non-base types never accept a literal.
            if (!tipoDestino.EhValido)
                return false;
            else if (!(tipoDestino is BaseDataType))
                return false;
            else
            {
                // The ANY_BIT family is tested before ANY_INT, so BOOL is handled here and accepts
                // only 0 and 1. A REAL target, reached when neither family matches, accepts any
                // value.
                if (tipoDestino.BaseType.EhCompativelComANY_BIT)
                {
                    if (tipoDestino.BaseType.EhBOOL)
                        return (m_lValor == 0) || (m_lValor == 1);
                    else if (m_lValor >= 0)
                    {
                        // The smallest bit-string type that holds the value stands in for the
                        // literal: 300 is judged as WORD, so 300 to BYTE succeeds only if WORD
                        // converts to BYTE.
                        if (m_lValor <= USINT_MAX)
                            return BaseDataType.BYTE.PodeConverterImplicitoPara(tipoDestino);
                        else if (m_lValor <= UINT_MAX)
                            return BaseDataType.WORD.PodeConverterImplicitoPara(tipoDestino);
                        else if (m_lValor <= UDINT_MAX)
                            return BaseDataType.DWORD.PodeConverterImplicitoPara(tipoDestino);
                    }
                    else
                        return false;
                }
                else if (tipoDestino.BaseType.EhCompativelComANY_INT)
                {
                    if (m_lValor >= 0)
                    {
                        // Integers work the same way: non-negative values use USINT, INT or DINT
                        // by range, and negative ones use INT or DINT, so -5 is judged as INT.
                        if (m_lValor <= USINT_MAX)
                            return BaseDataType.USINT.PodeConverterImplicitoPara(tipoDestino);
                        else if (m_lValor <= INT_MAX)
                            return BaseDataType.INT.PodeConverterImplicitoPara(tipoDestino);
                        else if (m_lValor <= DINT_MAX)
                            return BaseDataType.DINT.PodeConverterImplicitoPara(tipoDestino);
                    }
                    else
                    {
                        if (m_lValor >= INT_MIN)
                            return BaseDataType.INT.PodeConverterImplicitoPara(tipoDestino);
                        else if (m_lValor >= DINT_MIN)
                            return BaseDataType.DINT.PodeConverterImplicitoPara(tipoDestino);
                    }
                }
                else
                    if (BaseDataType.REAL.Equals(tipoDestino))
                        return true;

                // Reached when no branch returned: a value outside every range of the target's
                // family, or a target that is neither bit-string, integer nor REAL. These cases
                // throw rather than return false.
                throw new ArgumentException();
            }
        }
    }

    public class ConstantRealType : ConstantDataType
    {
        private readonly float m_fValor;

        public ConstantRealType(float fValor)
            : base(BaseDataType.REAL.TamanhoEmBits)
        {
            m_fValor = fValor;
        }

        #region Implementação de ConstantDataType

        public override string Nome
        {
            // float.ToString follows the current culture, so the text can use a decimal comma.
            get { return m_fValor.ToString(); }
        }

        public float Valor
        {
            get
            {
                return m_fValor;
            }
        }

        public override BaseDataType BaseType
        {
            get
            {
                return BaseDataType.REAL;
            }
        }

        /// <summary>
        /// Generic targets are judged as REAL would be; a concrete target needs an implicit
        /// conversion from REAL.
        /// </summary>
        public override bool EhCompativel(DataType dataType)
        {
            BaseDataType baseType = dataType as BaseDataType;
            if (baseType==null)
                return false;
            else if (baseType.EhTipoGenerico())
                return BaseDataType.REAL.EhCompativel(baseType);
            else
                return this.PodeConverterImplicitoPara(baseType);
        }

        /// <summary>
        /// A real literal moves only into a REAL destination.
        /// </summary>
        public override bool PodeMoverPara(DataType tipoDestino)
        {
            BaseDataType baseTypeDestino = tipoDestino as BaseDataType;
            if (baseTypeDestino != null)
                return baseTypeDestino.Tipo == BaseDataType.REAL.Tipo;
            else
                return false;
        }

        public override bool PodeConverterImplicitoPara(DataType tipoDestino)
        {
            return BaseDataType.REAL.PodeConverterImplicitoPara(tipoDestino);
        }
        #endregion
    }
}
