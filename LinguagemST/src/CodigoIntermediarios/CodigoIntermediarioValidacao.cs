/*
 * Checks each intermediate instruction and then passes it unchanged to another CodigoIntermediario
 * supplied at construction, so it can sit in front of any writer. Every checked Gravar method runs
 * all its checks first and forwards only when none of them throws. A bad instruction therefore
 * raises ArgumentNullException or ArgumentException, and the wrapped writer never receives it.
 * Calls with no symbol rules are forwarded as they are: line marks, memory fills, parameter loads
 * and unloads, returns, end of program and both Finalizar variants. The class keeps no state of
 * its own besides the wrapped writer.
 */
using System;
using LinguagemST.Simbolos;
using Drabevex;
using LinguagemST.Util;

namespace LinguagemST.CodigoIntermediarios
{
    public class CodigoIntermediarioValidacao : CodigoIntermediario
    {
        /// <summary>
        /// Receives every call whose checks pass; all output and finishing work belong to it.
        /// </summary>
        private readonly CodigoIntermediario m_codigo;
        public CodigoIntermediarioValidacao(CodigoIntermediario codigo, bool ehModuloFuncao)
            : base(ehModuloFuncao)
        {
            m_codigo = codigo;
        }

        #region Funções privadas

        /// <summary>
        /// A destination must be a non-null variable with a valid data type. The null test comes
        /// first so the property reads after it cannot fail with a NullReferenceException.
        /// </summary>
        private void validarResult(Simbolo result)
        {
            if (result == null) throw new ArgumentNullException();
            if (!result.EhVariavel) throw new ArgumentException();
            if (!result.DataType.EhValido) throw new ArgumentException();
        }

        /// <summary>
        /// A source operand must be a non-null atomic value with a valid data type. Null throws
        /// ArgumentNullException before any property is read.
        /// </summary>
        private void validarOper(Simbolo oper)
        {
            if (oper == null) throw new ArgumentNullException();
            if (!oper.EhValorAtomico) throw new ArgumentException();
            if (!oper.DataType.EhValido) throw new ArgumentException();
        }

        private void validarLabel(Simbolo label)
        {
            if (label == null) throw new ArgumentNullException();
            if (!label.EhLabel) throw new ArgumentException();
        }

        /// <summary>
        /// A conditional jump accepts only operations that report EhSaltoRelacional.
        /// </summary>
        private void validarOperSaltoCondicional(Operacao operacao)
        {
            if (operacao == null) throw new ArgumentNullException();
            if (!operacao.EhSaltoRelacional) throw new ArgumentException();
        }

        private void validarFuncao(Simbolo funcao)
        {
            if (funcao == null) throw new ArgumentNullException();
            if (!funcao.EhFuncao) throw new ArgumentException();
        }
        private void validarParametro(Simbolo par,Simbolo oper)
        {
            validarResult(par);
            validarOper(oper);
            validarMesmoTipo(par, oper);
        }
        /// <summary>
        /// The two types agree when one is compatible with the other, the rule the compiler checks
        /// its operands by; a constant may stand on either side of a comparison.
        /// </summary>
        private void validarMesmoTipo(Simbolo sim1, Simbolo sim2)
        {
            if (!sim1.DataType.EhCompativel(sim2.DataType) && !sim2.DataType.EhCompativel(sim1.DataType))
                throw new ArgumentException();
        }
        /// <summary>
        /// Shared by array reads and writes: sim is the result for GravarGetIndex and the stored
        /// value for GravarSetIndex. All three nulls are checked before any property is read.
        /// </summary>
        private void validarOperArray(Simbolo array, Simbolo index, Simbolo sim)
        {
            if (array == null) throw new ArgumentNullException();
            if (index == null) throw new ArgumentNullException();
            if (sim == null) throw new ArgumentNullException();
            if (!array.EhArray) throw new ArgumentException();
            if (!index.EhValorAtomico) throw new ArgumentException();
            if (!array.DataType.EhValido) throw new ArgumentException();
            if (!index.DataType.EhValido) throw new ArgumentException();
            // The array type's BaseType must equal sim's data type exactly.
            if (!array.DataType.BaseType.Equals(sim.DataType)) throw new ArgumentException();
            // The index type must be compatible with the generic ANY_INT type.
            if (!index.DataType.EhCompativel(BaseDataType.ANY_INT)) throw new ArgumentException();
        }
        private void validarOperUnaria(Operacao operacao)
        {
            if (!operacao.EhUnario) throw new ArgumentException();
        }

        private void validarOperBinaria(Operacao operacao)
        {
            if (!operacao.EhBinario) throw new ArgumentException();
        }

        #endregion

        #region Sobrepostas

        public override void GravarCheckOper(KDrabevex oper)
        {
            m_codigo.GravarCheckOper(oper);
        }

        public override void GravarEndCheckOper()
        {
            m_codigo.GravarEndCheckOper();
        }

        public override void GravarMov(Simbolo result, Simbolo oper1)
        {
            validarResult(result);
            validarOper(oper1);
            validarMesmoTipo(result, oper1);
            m_codigo.GravarMov(result, oper1);
        }

        /// <summary>
        /// Types are not compared here, so result and oper1 may have different data types.
        /// </summary>
        public override void GravarTypeCast(Simbolo result, Simbolo oper1)
        {
            validarResult(result);
            validarOper(oper1);
            m_codigo.GravarTypeCast(result, oper1);
        }

        /// <summary>
        /// The symbols are checked before the operation kind, so a null symbol is reported even
        /// when the operation is also wrong.
        /// </summary>
        public override void GravarOperacaoUnaria(Operacao operacao, Simbolo result, Simbolo oper1)
        {
            validarResult(result);
            validarOper(oper1);
            validarMesmoTipo(result, oper1);
            validarOperUnaria(operacao);
            m_codigo.GravarOperacaoUnaria(operacao, result, oper1);
        }

        public override void GravarOperacaoBinaria(Operacao operacao, Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            validarResult(result);
            validarOper(oper1);
            validarOper(oper2);
            // Each operand is checked separately; their types are not compared with each other or
            // with the result here.
            validarOperBinaria(operacao);
            m_codigo.GravarOperacaoBinaria(operacao, result, oper1, oper2);
        }

        public override void GravarGetIndex(Simbolo result, Simbolo array, Simbolo index)
        {
            validarResult(result);
            // Passes result as the symbol whose type must match the array's element type.
            validarOperArray(array, index, result);
            m_codigo.GravarGetIndex(result, array, index);
        }

        public override void GravarSetIndex(Simbolo array, Simbolo index, Simbolo oper1)
        {
            // oper1, the value stored, is checked only through validarOperArray, against the
            // array's element type.
            validarOperArray(array, index, oper1);
            m_codigo.GravarSetIndex(array, index, oper1);
        }

        public override void GravarSalto(Simbolo label)
        {
            validarLabel(label);
            m_codigo.GravarSalto(label);
        }

        /// <summary>
        /// The operation is checked first, then both operands, then the target label.
        /// </summary>
        public override void GravarSaltoCondicional(Operacao operacao, Simbolo oper1, Simbolo oper2, Simbolo label)
        {
            validarOperSaltoCondicional(operacao);
            validarOper(oper1);
            validarOper(oper2);
            validarLabel(label);
            validarMesmoTipo(oper1, oper2);
            m_codigo.GravarSaltoCondicional(operacao, oper1, oper2, label);
        }

        public override void GravarCall(Simbolo funcao)
        {
            validarFuncao(funcao);
            m_codigo.GravarCall(funcao);
        }

        public override void GravarCall(Simbolo funcao, Simbolo result)
        {
            validarFuncao(funcao);
            // validarFuncao runs first, so funcao is known to be non-null before
            // funcao.Funcao.VarRetorno is read.
            validarMesmoTipo(funcao.Funcao.VarRetorno, result);
            m_codigo.GravarCall(funcao, result);
        }

        public override void GravarParam(Simbolo par, Simbolo oper1)
        {
            validarParametro(par, oper1);
            m_codigo.GravarParam(par, oper1);
        }

        public override void GravarLabel(Simbolo label)
        {
            validarLabel(label);
            m_codigo.GravarLabel(label);
        }

        /// <summary>
        /// Forwarded without any check on name.
        /// </summary>
        public override void GravarReturn(Simbolo name)
        {
            m_codigo.GravarReturn(name);
        }

        public override void GravarMemSet(int iEndInicial, int iQtdBytes, byte byValor)
        {
            m_codigo.GravarMemSet(iEndInicial, iQtdBytes, byValor);
        }

        public override void GravarLine(int iLinha)
        {
            m_codigo.GravarLine(iLinha);
        }

        public override void GravarEndProgram()
        {
            m_codigo.GravarEndProgram();
        }

        public override void Finalizar()
        {
            m_codigo.Finalizar();
        }

        public override void FinalizarComErro()
        {
            m_codigo.FinalizarComErro();
        }
        public override void GravarLoadParamIn(int iNumero, Simbolo[] parametros)
        {
            m_codigo.GravarLoadParamIn(iNumero, parametros);
        }

        public override void GravarLoadParamInOut(int iNumero, Simbolo[] parametros)
        {
            m_codigo.GravarLoadParamInOut(iNumero, parametros);
        }

        public override void GravarUnloadParamInOut(int iNumero, Simbolo[] parametros)
        {
            m_codigo.GravarUnloadParamInOut(iNumero, parametros);
        }

        public override void GravarUnloadParamOut(Simbolo[] parametros)
        {
            m_codigo.GravarUnloadParamOut(parametros);
        }
        public override void GravarCheckParamOut(Simbolo[] parametros)
        {
            m_codigo.GravarCheckParamOut(parametros);
        }

        #endregion
    }
}
