/*
 * Emitter that meets the whole CodigoIntermediario contract with empty bodies, so a caller can run
 * the same generation steps while no code, state or output is produced. It keeps only the
 * function-module flag given to the constructor, so EhModuloFuncao still answers as it would for
 * any other emitter. Calls may come in any order, any number of times and with null arguments,
 * because no argument is ever read.
 */
using LinguagemST.Simbolos;

namespace LinguagemST.CodigoIntermediarios
{
    public class CodigoIntermediarioNulo : CodigoIntermediario
    {
        /// <summary>
        /// The flag is passed on so that code which checks EhModuloFuncao behaves the same with
        /// this emitter.
        /// </summary>
        public CodigoIntermediarioNulo(bool ehModuloFuncao)
            :
            base(ehModuloFuncao)
        {
        }

        #region CodigoIntermediario Members

        public override void GravarCheckOper(Drabevex.KDrabevex oper)
        {
        }

        public override void GravarEndCheckOper()
        {
        }

        public override void GravarMov(Simbolo result, Simbolo oper1)
        {
        }

        public override void GravarTypeCast(Simbolo result, Simbolo oper1)
        {
        }

        public override void GravarOperacaoUnaria(Operacao operacao, Simbolo result, Simbolo oper1)
        {
        }

        public override void GravarOperacaoBinaria(Operacao operacao, Simbolo result, Simbolo oper1, Simbolo oper2)
        {
        }

        public override void GravarGetIndex(Simbolo result, Simbolo array, Simbolo index)
        {
        }

        public override void GravarSetIndex(Simbolo array, Simbolo index, Simbolo oper1)
        {
        }

        public override void GravarSalto(Simbolo label)
        {
        }

        public override void GravarSaltoCondicional(Operacao operacao, Simbolo oper1, Simbolo oper2, Simbolo label)
        {
        }

        public override void GravarCall(Simbolo funcao)
        {
        }

        public override void GravarCall(Simbolo funcao, Simbolo result)
        {
        }

        public override void GravarParam(Simbolo par, Simbolo oper1)
        {
        }

        public override void GravarLabel(Simbolo label)
        {
        }

        public override void GravarReturn(Simbolo name)
        {
        }

        /// <summary>
        /// No memory is touched and the count is not checked, so zero or negative sizes pass
        /// silently.
        /// </summary>
        public override void GravarMemSet(int iEndInicial, int iQtdBytes, byte byValor)
        {
        }

        public override void GravarLine(int iLinha)
        {
        }

        public override void GravarEndProgram()
        {
        }

        public override void GravarLoadParamIn(int iNumero, Simbolo[] parametros)
        {
        }

        public override void GravarLoadParamInOut(int iNumero, Simbolo[] parametros)
        {
        }

        public override void GravarUnloadParamInOut(int iNumero, Simbolo[] parametros)
        {
        }

        public override void GravarUnloadParamOut(Simbolo[] parametros)
        {
        }

        public override void GravarCheckParamOut(Simbolo[] parametros)
        {
        }

        /// <summary>
        /// Both finishing calls do nothing, so there is nothing to flush or discard, and calling
        /// either one more than once has no effect.
        /// </summary>
        public override void Finalizar()
        {
        }

        public override void FinalizarComErro()
        {
        }

        #endregion
    }
}
