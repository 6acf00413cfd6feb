/*
 * Abstract sink for intermediate code: a generator calls one Gravar method per construct, passing
 * Simbolo objects for results, operands, labels and functions, and subclasses decide what each
 * call produces. The only state held here is whether the unit is a function module, and it is
 * fixed at construction.
 */
using LinguagemST.Simbolos;

namespace LinguagemST.CodigoIntermediarios
{
    public abstract class CodigoIntermediario
    {
        public CodigoIntermediario(bool ehModuloFuncao)
        {
            m_ehModuloFuncao = ehModuloFuncao;
        }

        /// <summary>
        /// Set once in the constructor and read by subclasses and callers through EhModuloFuncao.
        /// </summary>
        private readonly bool m_ehModuloFuncao;
        
        public bool EhModuloFuncao { get { return m_ehModuloFuncao; } }

        
        public abstract void GravarCheckOper(Drabevex.KDrabevex oper);

        public abstract void GravarEndCheckOper();

        public abstract void GravarMov(Simbolo result, Simbolo oper1);

        public abstract void GravarCheckParamOut(Simbolo[] parametros);

        public abstract void GravarLoadParamIn(int iNumero, Simbolo[] parametros);
                
        public abstract void GravarLoadParamInOut(int iNumero, Simbolo[] parametros);
            
        public abstract void GravarUnloadParamInOut(int iNumero, Simbolo[] parametros);
                
        public abstract void GravarUnloadParamOut(Simbolo[] parametros);
                
        public abstract void GravarTypeCast(Simbolo result, Simbolo oper1);
            
        public abstract void GravarOperacaoUnaria(Operacao operacao, Simbolo result, Simbolo oper1);

        public abstract void GravarOperacaoBinaria(Operacao operacao, Simbolo result, Simbolo oper1, Simbolo oper2);
                
        /// <summary>
        /// The read and write forms take the array and index in the same order, with the result
        /// first for a read and the value last for a write.
        /// </summary>
        public abstract void GravarGetIndex(Simbolo result, Simbolo array, Simbolo index);

        public abstract void GravarSetIndex(Simbolo array, Simbolo index, Simbolo oper1);

        public abstract void GravarSalto(Simbolo label);
            
        public abstract void GravarSaltoCondicional(Operacao operacao, Simbolo oper1, Simbolo oper2, Simbolo label);
            
        /// <summary>
        /// Overloaded with and without a result symbol, so every subclass must implement both.
        /// </summary>
        public abstract void GravarCall(Simbolo funcao, Simbolo result);

        public abstract void GravarCall(Simbolo funcao);

        public abstract void GravarParam(Simbolo param, Simbolo oper1);
            
        public abstract void GravarLabel(Simbolo label);
                
        public abstract void GravarReturn(Simbolo name);

        public abstract void GravarMemSet(int iEndInicial, int iQtdBytes, byte byValor);

        public abstract void GravarLine(int iLinha);

        public abstract void GravarEndProgram();
         
        public abstract void Finalizar();

        public abstract void FinalizarComErro();

        
    }
}
