/*
 * Abstract root of every Structured Text type: it fixes the bit and byte size at construction and,
 * through GetTipoDeDadoParaConverter, decides the result type of an operation whose first operand
 * is this instance. Each operation is sent to a private test that combines the subclass answers to
 * EhCompativel (membership in a generic group such as ANY_NUM) and PodeConverterImplicitoPara
 * (widening), so the outcome depends on how BaseDataType and ArrayDataType override them. Any
 * rejection, including an invalid operand, comes back as BaseDataType.Indefinido rather than null;
 * only an operation that is not listed throws.
 */
using System;
namespace LinguagemST.Simbolos
{
    public abstract class DataType 
    {
        private readonly int m_iTamanhoEmBits;
        private readonly int m_iTamanhoEmBytes;

        public abstract bool EhValido { get; }
        public abstract String Nome { get; }
        public abstract Simbolo ValorDefault { get; }

        public abstract SimpleDataType SimpleType { get; }
        public abstract BaseDataType BaseType { get; }

        public abstract ArrayDataType CriarArray(int iLimiteInferior, int iLimiteSuperior);

        public abstract Simbolo Instanciar(String strNome, String strEscopo, Drabevex.KDrabevex drabevex, Acesso acesso, Util.Coordenada coordDeclaracao);

        public abstract Boolean EhCompativel(DataType dataType);

        public DataType(int iTamanhoEmBits)
        {
            m_iTamanhoEmBits = iTamanhoEmBits;
            // Integer division, so a size below 8 bits gives 0 bytes; generic types are built with
            // size 0 and report 0 for both.
            m_iTamanhoEmBytes = iTamanhoEmBits / 8;
        }

        public int TamanhoEmBits { get { return m_iTamanhoEmBits; } }
        public int TamanhoEmBytes { get { return m_iTamanhoEmBytes; } }

        /// <summary>
        /// A scalar counts as one element; ArrayDataType overrides this with the size of its bound
        /// range.
        /// </summary>
        public virtual int Elementos
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// A subclass whose Nome calls ToString must also override ToString, or the two calls
        /// recurse without end.
        /// </summary>
        public override string ToString()    
        {
            return Nome;
        }

        /// <summary>
        /// The base answer is null, meaning no result type; SimpleDataType keeps that answer.
        /// </summary>
        public virtual BaseDataType PodeRealizarOperacao(Operacao operacao, DataType tipoDrabevex)
        {
            return null;
        }

        /// <summary>
        /// Result type for "this op operand2". Example: this INT, operand DINT, ADD: both belong to
        /// ANY_NUM and INT widens to DINT, so DINT is returned. With DINT and REAL neither widens
        /// to the other, so the result is Indefinido.
        /// </summary>
        public BaseDataType GetTipoDeDadoParaConverter(Operacao operacao, DataType dataTypeOper2)
        {
            if (!EhValido)
                return BaseDataType.Indefinido;

            if (!dataTypeOper2.EhValido)
                return BaseDataType.Indefinido;

            switch (operacao.Tipo)
            {
                case TipoDeOperacao.ADD:
                case TipoDeOperacao.SUB:
                case TipoDeOperacao.MUL:
                case TipoDeOperacao.DIV:

                    return testarBinario(BaseDataType.ANY_NUM, dataTypeOper2);

                case TipoDeOperacao.MOD: return testarBinario(BaseDataType.ANY_INT, dataTypeOper2);

                // EXPT needs only an integer exponent and a numeric base, and the result keeps the
                // base's type with no widening.
                case TipoDeOperacao.EXPT:  return testarExpt(dataTypeOper2);
                // NEG looks at the second operand only to turn a USINT into INT; see testarUnario.
                case TipoDeOperacao.NEG:   return testarUnario(BaseDataType.ANY_NUM, dataTypeOper2);

                case TipoDeOperacao.NOT:   return testarUnario(BaseDataType.ANY_BIT);

                case TipoDeOperacao.OR:
                case TipoDeOperacao.XOR:
                case TipoDeOperacao.AND:
                    return testarBinario(BaseDataType.ANY_BIT, dataTypeOper2);

                case TipoDeOperacao.EQ:
                case TipoDeOperacao.NE:
                case TipoDeOperacao.JMP_EQ:
                case TipoDeOperacao.JMP_NE:
                    return testarBinario(BaseDataType.ANY, dataTypeOper2);

                // Ordering comparisons and their jumps require ANY_NUM, so BOOL or BYTE operands
                // are rejected here but accepted by EQ and NE through ANY.
                case TipoDeOperacao.GT:
                case TipoDeOperacao.GE:
                case TipoDeOperacao.LT:
                case TipoDeOperacao.LE:

                case TipoDeOperacao.JMP_GT:
                case TipoDeOperacao.JMP_GE:
                case TipoDeOperacao.JMP_LT:
                case TipoDeOperacao.JMP_LE:
                    return testarBinario(BaseDataType.ANY_NUM, dataTypeOper2);

                // MOV treats this instance as the destination, and the source must widen into it.
                case TipoDeOperacao.MOV: return testarMov(dataTypeOper2);

                case TipoDeOperacao.GET_INDEX:
                case TipoDeOperacao.SET_INDEX:
                    return testarIndex(dataTypeOper2);
                    
                // Operations outside these cases throw ArgumentException instead of returning
                // Indefinido.
                default:
                    throw new ArgumentException();
            }

 
        }

        /// <summary>
        /// These defaults deny every conversion and move, and ArrayDataType keeps them;
        /// BaseDataType supplies the real table.
        /// </summary>
        public virtual bool PodeConverterImplicitoPara(DataType tipoDestino) 
        {
            return false;
        }

        public virtual bool PodeConverterExplicitoPara(DataType tipoDestino)
        {
            return false;
        }

        public virtual bool PodeMoverPara(DataType tipoDestino)
        {
            return false;
        }

        // Unários y := operacao(expressao)
        public BaseDataType GetTipoDeDadoParaConverter(TipoDeOperacao operUnaria)
        {
            // Tests the type against itself under ANY. A concrete type widens to itself, so INT
            // returns INT, while an array fails EhCompativel and gives Indefinido.
            if (!EhValido)
                return BaseDataType.Indefinido;

            switch (operUnaria)
            {
                case TipoDeOperacao.NEG:
                case TipoDeOperacao.NOT:
                    return testarBinario(BaseDataType.ANY, this);

                default:
                    throw new ArgumentException();
            }

        }

        private BaseDataType testarMov(DataType dataType2)
        {
            // Returns the source type, not the destination: moving an INT into a DINT yields INT.
            if (dataType2.PodeConverterImplicitoPara(this))
                return dataType2.BaseType;

            return BaseDataType.Indefinido;
        }

        private BaseDataType testarIndex(DataType dataType2)
        {
            
            ArrayDataType arrayType1 = this as ArrayDataType;
            BaseDataType baseDataType2 = dataType2 as BaseDataType;

            if (arrayType1 != null && baseDataType2 != null)
                return BaseDataType.Indefinido;

            return BaseDataType.Indefinido;
            
        }

        /// <summary>
        /// Keeps the operand's own base type when it belongs to the group, so NOT on a WORD gives
        /// WORD.
        /// </summary>
        private BaseDataType testarUnario(BaseDataType baseTypeGenerico)
        {
            if (EhCompativel(baseTypeGenerico))
                return BaseType;

            return BaseDataType.Indefinido;
        }

        private BaseDataType testarUnario(BaseDataType baseTypeGenerico, DataType dataTypeOper2)
        {
            if (EhCompativel(baseTypeGenerico))
                {
                    // A USINT second operand promotes the result to INT; otherwise this type's
                    // base type is kept.
                    if (dataTypeOper2.BaseType.EhUSINT)
                        return BaseDataType.INT;

                    return BaseType;
                }

            return BaseDataType.Indefinido;
        }

        private BaseDataType testarExpt(DataType dataTypeExpt)
        {
            if (dataTypeExpt.EhCompativel(BaseDataType.ANY_INT) && EhCompativel(BaseDataType.ANY_NUM))
                return BaseType;

            return BaseDataType.Indefinido;
        }

        /// <summary>
        /// Both operands must belong to the group, and then the narrower one widens to the other,
        /// with this side tried first. Example: USINT and REAL under ANY_NUM give REAL. Two equal
        /// types return the second operand's base type.
        /// </summary>
        private BaseDataType testarBinario(BaseDataType baseTypeGenerico, DataType dataTypeOper2)
        {
            if (!EhCompativel(baseTypeGenerico))
                return BaseDataType.Indefinido;

            if (!dataTypeOper2.EhCompativel(baseTypeGenerico))
                return BaseDataType.Indefinido;

            if (PodeConverterImplicitoPara(dataTypeOper2))
                return dataTypeOper2.BaseType;

            if (dataTypeOper2.PodeConverterImplicitoPara(this))
                return BaseType;
                
            return BaseDataType.Indefinido;

        }

    }

}
