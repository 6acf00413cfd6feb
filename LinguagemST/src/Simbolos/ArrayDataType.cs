/*
 * Array type over one element BaseDataType with inclusive integer bounds. Its size and element
 * count come from the bounds, while validity, default value, SimpleType and BaseType all forward
 * to the element type. EhCompativel is always false, and the conversion and move checks keep the
 * DataType defaults, so an array operand makes every operation test in DataType return Indefinido.
 */
using System;
using LinguagemST.Simbolos;

namespace LinguagemST.Simbolos
{
    public class ArrayDataType : DataType 
    {
        private int            m_iLimiteInferior;
        private int            m_iLimiteSuperior; 
        private BaseDataType   m_baseDataType;

        /// <summary>
        /// The size in bits is 8 × element bytes × element count, with both bounds inclusive:
        /// ARRAY[1..10] OF INT is 8·2·10 = 160 bits (20 bytes). An upper bound one below the lower
        /// bound gives a count and size of zero, and anything lower makes them negative.
        /// </summary>
        public ArrayDataType(BaseDataType baseType, int iLimiteInferior, int iLimiteSuperior)
            : base(8 * baseType.TamanhoEmBytes * (iLimiteSuperior- iLimiteInferior + 1))
        {
            m_iLimiteInferior = iLimiteInferior;
            m_iLimiteSuperior = iLimiteSuperior;
            m_baseDataType = baseType;
        }

        public int LimiteInferior { get { return m_iLimiteInferior; } }
        public int LimiteSuperior { get { return m_iLimiteSuperior; } }

        public override int Elementos
        {
            get
            {
                return LimiteSuperior - LimiteInferior + 1;
            }
        }

        public BaseDataType    BaseDataType     { get { return m_baseDataType; } }
        public override Boolean EhValido        { get { return m_baseDataType.EhValido; } }
        /// <summary>
        /// ToString is overridden below, so this call does not loop back through DataType.ToString.
        /// </summary>
        public override String  Nome            { get { return ToString(); } }

        /// <summary>
        /// The default is the element type's single shared constant, not one value per element.
        /// </summary>
        public override Simbolo  ValorDefault
        {
            get
            {
                return m_baseDataType.ValorDefault;
            }
        }

        public override SimpleDataType SimpleType
        {
            get 
            {
                return m_baseDataType;
            }
        }
        public override BaseDataType   BaseType 
        {
            get
            {
                return m_baseDataType;
            }
        }

        public override String ToString()
        {
            return String.Format("ARRAY[{0}..{1}] OF {2}", m_iLimiteInferior, m_iLimiteSuperior, m_baseDataType.ToString());
        }

        /// <summary>
        /// An array type cannot be turned into an array of arrays.
        /// </summary>
        public override ArrayDataType CriarArray(int iLimiteInferior, int iLimiteSuperior)
        {
            throw new NotSupportedException();
        }

        public override Simbolo Instanciar(String strNome, String strEscopo, Drabevex.KDrabevex drabevex, Acesso acesso, Util.Coordenada coordDeclaracao)
        {
            return Simbolo.CriarArray( strNome, strEscopo, this, drabevex, acesso, coordDeclaracao);
        }

        /// <summary>
        /// Builds a new array type from this one's element type and the given bounds; this
        /// instance's own bounds are ignored.
        /// </summary>
        public Simbolo Instanciar(String strNome, String strEscopo, Drabevex.KDrabevex drabevex, Acesso acesso, int iLimiteInferior, int iLimiteSuperior, Util.Coordenada coordDeclaracao)
        {
            return Simbolo.CriarArray(strNome, strEscopo, new ArrayDataType(this.BaseDataType, iLimiteInferior, iLimiteSuperior), drabevex, acesso, coordDeclaracao);
        }

        public override bool EhCompativel(DataType dataType)
        {
            return false;
        }

    }
}
