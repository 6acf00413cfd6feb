/*
 * Common base for non-array types: each one is its own SimpleType, and an explicit conversion is
 * allowed to any BaseDataType destination but never to an array.
 */
namespace LinguagemST.Simbolos
{
    public abstract class SimpleDataType : DataType
    {
        public SimpleDataType(int iTamanhoEmBits)
            :
            base(iTamanhoEmBits)
        {
        }

        public override SimpleDataType SimpleType
        {
            get { return this; }
        }

        public override BaseDataType  PodeRealizarOperacao(Operacao operacao, DataType tipoDrabevex)
        {
            return null;
        }

        public override bool PodeConverterExplicitoPara(DataType tipoDestino)
        {
            return tipoDestino is BaseDataType;
        }
    }
}
