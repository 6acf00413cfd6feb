/*
 * Generates code for a counted loop. It first validates the control variable, then evaluates the
 * start, end and optional step into symbols cast to one signed working type. The emitted loop
 * counts the remaining distance down by the step and leaves when that distance changes sign. The
 * body list supplies the start and end labels, and its VerificarEscritaEm is asked whether the
 * body assigns the control variable. Every temporary allocated during generation is released
 * before MarcarFim.
 */
using System;
using LinguagemST.AnaliseSemantica.Expressoes;
using LinguagemST.AnaliseSemantica.Util;
using LinguagemST.Erros;
using LinguagemST.Simbolos;
using LinguagemST.Tokens;
using LinguagemST.Util;

namespace LinguagemST.AnaliseSemantica.Comandos
{
    internal class ComandoFOR : ComandoIteracao
    {
        private readonly Coordenada m_referencia;
        private readonly Token m_tkVarControle;
        private readonly ArvoreDeExpressao m_expInicial;
        private readonly ArvoreDeExpressao m_expFinal;
        private readonly ArvoreDeExpressao m_expPasso;
        /// <summary>
        /// Resolved from m_tkVarControle by validarVarControle; it stays null until GerarComando
        /// has run that validation.
        /// </summary>
        private Simbolo m_varControle;


        /// <summary>
        /// The start, end, body and control token are required. The step expression may be null,
        /// and then the constant one is used as the step.
        /// </summary>
        public ComandoFOR(Token tkVarControle, ArvoreDeExpressao expInicial, ArvoreDeExpressao expFinal, ArvoreDeExpressao expPasso,
            ListaDeComandos listaComandos) 
            : base(listaComandos)
        {
            if (expInicial == null)
                throw new ArgumentNullException();
            if (expFinal == null)
                throw new ArgumentNullException();
            if (listaComandos == null)
                throw new ArgumentNullException();
            if (tkVarControle == null)
                throw new ArgumentNullException();
            m_expInicial = expInicial;
            m_expFinal = expFinal;
            m_expPasso = expPasso;
            m_referencia = tkVarControle.Coordenada;
            m_tkVarControle = tkVarControle;
        }

        /// <summary>
        /// The checks run in this order. An already invalid type fails without a new error. After
        /// that the symbol must be a variable, must not be a memory operand, must be compatible
        /// with ANY_INT and must not be assigned inside the loop body. The first failing check
        /// records one error and stops.
        /// </summary>
        private bool validarVarControle()
        {
            m_varControle = GerenciadorSimbolos.PesquisarVariavel(m_tkVarControle);
            if (!m_varControle.DataType.EhValido)
                return false;
            else if (!m_varControle.EhVariavel)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarSimboloNaoEhVariavel(m_referencia, m_varControle.Nome));
                return false;
            }
            else if (m_varControle.EhDrabevex)
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarVariavelControleNaoPodeSerDrabevex(m_referencia, m_varControle.Nome));
                return false;
            }
            else if (!m_varControle.DataType.EhCompativel(BaseDataType.ANY_INT))
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarImpossivelConverter(m_referencia, m_varControle.DataType.Nome, BaseDataType.ANY_INT.Nome));
                return false;
            }
            else if (ListaComandos.VerificarEscritaEm(m_varControle))
            {
                ListaDeErros.Instancia.Inserir(Erro.CriarVariavelControleNaoPodeSerEscrita(m_referencia, m_varControle.Nome));
                return false;
            }
            return true;
        }

        public override void GerarComando(GeradorCodigo geradorCod)
        {
            geradorCod.Coordenada = m_expInicial.Coordenada;

            if (!validarVarControle())
                return;

            Simbolo varResultInicial = m_expInicial.GerarResultado(geradorCod);
            Simbolo varResultFinal = m_expFinal.GerarResultado(geradorCod);
            Simbolo varControleAux = m_varControle;
            Simbolo varPasso = m_expPasso != null ? m_expPasso.GerarResultado(geradorCod) : Simbolo.ConstanteUm;
            // The distance test below needs a sign bit, so an unsigned USINT control variable gets
            // an INT working type; every other type keeps its own base type.
            Simbolo varTeste = varControleAux.DataType.BaseType.EhUSINT ?
                GerenciadorSimbolos.AlocarVariavelTemporaria(BaseDataType.INT) :
                GerenciadorSimbolos.AlocarVariavelTemporaria(varControleAux.DataType.BaseType);
            BaseDataType tipo = varTeste.DataType.BaseType;
            Simbolo aux1 = GerenciadorSimbolos.AlocarVariavelTemporaria(tipo);
            Simbolo aux2 = GerenciadorSimbolos.AlocarVariavelTemporaria(tipo);

            // Start, end and step are converted to the working type so the subtraction and XOR
            // below all operate on one type.
            varResultInicial = geradorCod.GerarTypeCastImplicito(tipo, varResultInicial);
            varResultFinal = geradorCod.GerarTypeCastImplicito(tipo, varResultFinal);
            varPasso = geradorCod.GerarTypeCastImplicito(tipo, varPasso);

            // A failed conversion or an invalid control type leaves an invalid symbol, and then no
            // loop code is emitted.
            if (!varResultInicial.DataType.EhValido
                || !varResultFinal.DataType.EhValido
                || !varPasso.DataType.EhValido
                || !varControleAux.DataType.EhValido)
                return;

            Simbolo labelInicio = ListaComandos.LabelInicio;
            Simbolo labelFim = ListaComandos.LabelFim;

            MarcarInicio();

            geradorCod.GerarLine();
            // This is the entry test. The XOR of the distance (end minus start) with the step is
            // negative only when their sign bits differ, so a step pointing away from the end
            // skips the body. Example: start 1, end 3 and step 1 give distance 2, and 2 XOR 1 = 3,
            // which is not negative, so the loop is entered. A zero distance always enters, since
            // its sign bit would not match a negative step.
            // The end goes into varTeste first, so two constant bounds are not subtracted in a
            // narrower constant type (3 TO 1 would give 254 in USINT).
            Simbolo labelEntrada = GerenciadorSimbolos.CriarProximaLabel();
            geradorCod.GerarAtribuicao(varTeste, varResultFinal);
            geradorCod.GerarOperacaoBinaria(Operacao.SUB, varTeste, varTeste, varResultInicial);
            geradorCod.GerarSaltoCondicional(Operacao.JMP_EQ, varTeste, Simbolo.ConstanteZero, labelEntrada);
            geradorCod.Codigo.GravarOperacaoBinaria(Operacao.XOR, aux1, varTeste, varPasso);
            geradorCod.GerarSaltoCondicional(Operacao.JMP_LT, aux1, Simbolo.ConstanteZero, labelFim);
            geradorCod.GerarLabel(labelEntrada);
            // aux2 keeps the step so that later passes can compare the sign of the remaining
            // distance with it.
            geradorCod.GerarAtribuicao(aux2, varPasso);
            geradorCod.GerarAtribuicao(varControleAux, varResultInicial);

            geradorCod.GerarLabel(ListaComandos.LabelInicio);
            ListaComandos.GerarComando(geradorCod);

            // After each pass the control variable advances by the step and the remaining distance
            // shrinks by it. The loop repeats while the remaining distance is zero or shares the
            // step's sign. Tracing 1 TO 3: the remaining distance goes 1, 0, -1, so the body runs
            // for 1, 2 and 3 and the loop exits with the control variable at 4; 3 TO 1 BY -1 runs
            // for 3, 2 and 1 the same way.
            geradorCod.GerarOperacaoBinaria(Operacao.ADD, varControleAux, varControleAux, varPasso);
            geradorCod.GerarOperacaoBinaria(Operacao.SUB, varTeste, varTeste, varPasso);
            geradorCod.GerarSaltoCondicional(Operacao.JMP_EQ, varTeste, Simbolo.ConstanteZero, labelInicio);
            geradorCod.Codigo.GravarOperacaoBinaria(Operacao.XOR, aux1, varTeste, aux2);
            geradorCod.GerarSaltoCondicional(Operacao.JMP_GE, aux1, Simbolo.ConstanteZero, labelInicio);

            geradorCod.GerarLabel(labelFim);

            GerenciadorSimbolos.LiberarVariavelTemporaria(varResultInicial);
            GerenciadorSimbolos.LiberarVariavelTemporaria(varResultFinal);
            GerenciadorSimbolos.LiberarVariavelTemporaria(varPasso);
            GerenciadorSimbolos.LiberarVariavelTemporaria(varControleAux);
            GerenciadorSimbolos.LiberarVariavelTemporaria(varTeste);
            GerenciadorSimbolos.LiberarVariavelTemporaria(aux1);
            GerenciadorSimbolos.LiberarVariavelTemporaria(aux2);
            MarcarFim();
        }

        /// <summary>
        /// Compares against this loop's own control variable. An outer loop asks before this one
        /// has run validarVarControle, so the symbol is then looked up by the token's name.
        /// </summary>
        public override bool VerificarEscritaEm(Simbolo variavel)
        {
            return variavel.Equals(m_varControle ?? GerenciadorSimbolos.PesquisarSimbolo(m_tkVarControle.Texto));
        }
    }
}
