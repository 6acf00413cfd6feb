/*
 * Builds the error records that the compiler and the assembler report, each holding a code, a
 * source span, a description, a module name and a location. Compiler errors come from the public
 * Criar factories, which all pass their code and text arguments to criarErro. That helper gets a
 * message template for the code from formatarDescricao, fills it with the arguments and hands the
 * result to the validating constructor with an empty module and location. Assembler errors use a
 * separate constructor that picks a fixed message and marks the line. Once built, an error is only
 * read: EhErroDuplicado compares two errors, and CriarComNovaCoordenada copies one onto a new
 * span.
 */
using System;
using LinguagemST.Util;
using LinguagemST;

namespace LinguagemST.Erros
{
    /// <summary>
    /// Representa um erro encontrado em um modulo
    /// </summary>
    public class Erro
    {
        /// <summary>
        /// Cria um novo erro
        /// </summary>
        /// <param name="codigo">Codigo do erro</param>
        /// <param name="coordenada">Localizacao do erro</param>
        /// <param name="strDescricao">Descricao do erro</param>
        /// <param name="strNomeModulo">Nome do modulo onde ocorreu o erro</param>
        /// <param name="strLocalizacao">Localização do erro, em formato ascii (quando presente)</param>
        public Erro( CodigoDeErro codigo
                    , Coordenada coordenada
                    , string strDescricao
                    , string strNomeModulo
                    , string strLocalizacao )
        {
            // All four reference arguments must be non-null, and each check throws
            // ArgumentNullException. The enum code is not checked, so any value cast to
            // CodigoDeErro is stored as is. This constructor never assigns m_gravidade, which
            // therefore keeps the default value of the Gravidade type.
            if ( coordenada == null )
                throw new ArgumentNullException ();

            if ( strDescricao == null )
                throw new ArgumentNullException ();

            if ( strNomeModulo == null )
                throw new ArgumentNullException ();

            if ( strLocalizacao == null )
                throw new ArgumentNullException ();

            m_codigo = codigo;
            m_coordenada = coordenada;
            m_strDescricao = strDescricao;
            m_strNomeModulo = strNomeModulo;
            m_strLocalizacao = strLocalizacao;
        }

        /// <summary>
        /// Cria um erro
        /// </summary>
        /// <param name="codigoErro">Codigo do erro</param>
        /// <param name="coordenada">Coordenada do erro</param>
        /// <param name="strAComplementos">Lista de complementos da descricao, <see cref="CStringTable"/></param>
        /// <returns>Erro novo criado</returns>
        private static Erro criarErro ( CodigoDeErro codigoErro, Coordenada coordenada, params string[] strAComplementos )
        {
            // Empty strings, not null, are passed for module and location so that the
            // constructor's checks pass; NomeModulo and Localizacao on a compiler error read as
            // "". The description is fully built before the constructor runs, so a missing
            // template or too few complements fails here, before any Erro exists.
            return new Erro ( codigoErro
                            , coordenada
                            , formatarDescricao ( codigoErro, strAComplementos )
                            , "", "" );
        }
        
        /// <summary>
        /// Builds an assembler error from the line number and the raw text of the assembly line.
        /// Unlike the other constructor, it checks nothing and sets every field itself, including
        /// the severity.
        /// </summary>
        public Erro( int iNumLinhaOriginalAsm, string strTxtLinhaOriginalAsm , CodigoDeErro codigoErro)
        {
            // Only the eight assembler codes listed get their own message; any other code,
            // including the compiler codes, falls to the generic assembler message in the default
            // branch. The looked-up text is used as is, with no placeholders filled.
            switch (codigoErro)
            {
                case CodigoDeErro.InstruçãoInvalida:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_INSTRUCAO_INVALIDA");
                    break;
                case CodigoDeErro.ExcedidoLimiteSaltoRelativo:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_EXCEDIDO_LIMITE_SALTO_RELATIVO");
                    break;
                case CodigoDeErro.LabelDuplicado:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_LABEL_DUPLICADO");
                    break;
                case CodigoDeErro.LabelNaoExiste:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_LABEL_NAO_EXISTE");
                    break;
                case CodigoDeErro.ErroLinhaDiretiva:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_ERRO_LINHA_DIRETIVA");
                    break;
                case CodigoDeErro.ErroLinhaDefine:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_ERRO_LINHA_DEFINE");
                    break;
                case CodigoDeErro.TipoLinhaInvalido:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_LINHA_NAO_RECONHECIDA");
                    break;
                case CodigoDeErro.ArquivoASMnaoEncontrado:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_ARQUIVO_ASM_NAO_ENCONTRADO");
                    break;
                default:
                    m_strDescricao = CStringTable.GetInstance().GetString("IDS_ERRO_DESCONHECIDO_MONTADOR");
                    break;
            }

            // m_codigo keeps the caller's code even when the default branch chose the generic
            // message, so Codigo still reports the value that was passed in.
            m_codigo = codigoErro;
            // The span starts and ends at the same point: line iNumLinhaOriginalAsm, column 1 and
            // position -1. LinhaInicio and LinhaFim therefore both give the assembly line number,
            // and ColunaInicio and ColunaFim both give 1.
            m_coordenada = new Coordenada(new Coordenada.Ponto(iNumLinhaOriginalAsm, 1, -1));
            // The line text is appended before the prefix is added, and this order fixes the final
            // layout: for message M and line text T the result is "ASM:  M  ( T )". A null line
            // text is concatenated as an empty string, giving "ASM:  M  (  )".
            m_strDescricao = m_strDescricao + "  ( " + strTxtLinhaOriginalAsm + " )";
            m_strDescricao = "ASM:  " + m_strDescricao;
            // This is the only place in the class that assigns the severity.
            m_gravidade = Gravidade.Error;
            m_strNomeModulo = "ASM";
            m_strLocalizacao = "Linha " + iNumLinhaOriginalAsm;

        }

        /// <summary>
        /// Maps each compiler code to the resource key of its message template. It then formats the
        /// template with the caller's complements, which fill the placeholders {0}, {1} and onward
        /// in the order given.
        /// </summary>
        private static string formatarDescricao(CodigoDeErro codigo, string[] strAComplementos)
        {
            string format;

            // Each branch only chooses a resource key. The text comes from the shared CStringTable
            // instance at the moment the error is built, so messages follow the resources embedded
            // in the assembly.
            switch (codigo)
            {
                case CodigoDeErro.CaracterInvalido:
                    format = CStringTable.GetInstance().GetString("IDS_CARACTER_INVALIDO");
                    break;
                case CodigoDeErro.SimboloInvalido:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO_INVALIDO");
                    break;
                case CodigoDeErro.ComentarioInvalido:
                    format = CStringTable.GetInstance().GetString("IDS_COMENTARIO_INVALIDO");
                    break;
                case CodigoDeErro.EraEsperadoToken:
                    format = CStringTable.GetInstance().GetString("IDS_ERA_ESPERADO_TOKEN");
                    break;
                case CodigoDeErro.NaoEraEsperadoTokenApos:
                    format = CStringTable.GetInstance().GetString("IDS_NAO_ERA_ESPERADO_TOKEN_APOS");
                    break;
                case CodigoDeErro.NaoEraEsperadoToken:
                    format = CStringTable.GetInstance().GetString("IDS_NAO_ERA_ESPERADO_TOKEN");
                    break;
                case CodigoDeErro.SimboloJaDeclarado:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO_JA_DECLARADO");
                    break;
                case CodigoDeErro.SimboloNaoDeclarado:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO _NAO_DECLARADO");
                    break;
                case CodigoDeErro.VariavelNaoDeclarada:
                    format = CStringTable.GetInstance().GetString("IDS_VARIAVEL_NAO_DECLARADA");
                    break;
                case CodigoDeErro.ArrayNaoDeclarado:
                    format = CStringTable.GetInstance().GetString("IDS_ARRAY_NAO_DECLARADO");
                    break;
                case CodigoDeErro.FuncaoNaoDeclarada:
                    format = CStringTable.GetInstance().GetString("IDS_FUNCAO_NAO_DECLARADA");
                    break;
                case CodigoDeErro.EraEsperadoExpressaoBooleana:
                    format = CStringTable.GetInstance().GetString("IDS_ERA_EXPERADO_EXP_BOOL");
                    break;
                case CodigoDeErro.EraEsperadoExpressaoInteira:
                    format = CStringTable.GetInstance().GetString("IDS_ERA_EXPERADO_EXP_INT");
                    break;
                case CodigoDeErro.ImpossivelConverter:
                    format = CStringTable.GetInstance().GetString("IDS_IMPOSSIVEL_CONVERTER");
                    break;
                case CodigoDeErro.OperadorNaoAplicavel:
                    format = CStringTable.GetInstance().GetString("IDS_OPERADOR_NAO_APLICAVEL");
                    break;
                case CodigoDeErro.ComandoExitForaDeLaco:
                    format = CStringTable.GetInstance().GetString("IDS_COMANDO_EXIT_FORA_LACO");
                    break;
                case CodigoDeErro.CodigoNuncaExecutado:
                    format = CStringTable.GetInstance().GetString("IDS_CODIGO_NUNCA_EXECUTADO");
                    break;
                case CodigoDeErro.ChamadaRecursivaFuncao:
                    format = CStringTable.GetInstance().GetString("IDS_CHAMADA_RECURSIVA_FUNCAO");
                    break;
                case CodigoDeErro.FuncaoNaoRetornaValor:
                    format = CStringTable.GetInstance().GetString("IDS_FUNCAO_NAO_RETORNA_VALOR");
                    break;
                case CodigoDeErro.ChamadaDeFuncaoComParametrosAMais:
                    format = CStringTable.GetInstance().GetString("IDS_CHAMADA_DE_FUNCAO_PARAMETROS_AMAIS");
                    break;
                case CodigoDeErro.ChamadaDeFuncaoComParametrosAMenos:
                    format = CStringTable.GetInstance().GetString("IDS_CHAMADA_DE_FUNCAO_PARAMETROS_AMENOS");
                    break;
                case CodigoDeErro.SimboloNaoEhFuncao:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO_NAO_FUNCAO");
                    break;
                case CodigoDeErro.SimboloNaoEhArray:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO_NAO_ARRAY");
                    break;
                case CodigoDeErro.SimboloNaoEhVariavel:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO_NAO_VARIAVEL");
                    break;
                case CodigoDeErro.SimboloNaoEhConstante:
                    format = CStringTable.GetInstance().GetString("IDS_NAO_E_CONSTANTE");
                    break;
                case CodigoDeErro.SimboloNaoPermiteLeitura:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO_NAO_PERMITE_LEITURA");
                    break;
                case CodigoDeErro.SimboloNaoPermiteEscrita:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO_NAO_PERMITE_ESCRITA");
                    break;
                case CodigoDeErro.ConstanteJaUtilizadaEmOutraCase:
                    format = CStringTable.GetInstance().GetString("IDS_CONSTANTE_JA_UTILIZADA_OUTRA_CASE");
                    break;
                case CodigoDeErro.VariavelControleNaoPodeSerDrabevex:
                    format = CStringTable.GetInstance().GetString("IDS_VARIAVEL_CONTROLE_NAO_PODE_SER_DRABEVEX");
                    break;
                case CodigoDeErro.VariavelControleNaoPodeSerEscrita:
                    format = CStringTable.GetInstance().GetString("IDS_VARIAVEL_CONTROLE_NAO_PODE_SER_ESCRITA");
                    break;
                case CodigoDeErro.NumeroElementosInvalido:
                    format = CStringTable.GetInstance().GetString("IDS_NUMERO_ELEMENTOS_INVALIDOS");
                    break;
                case CodigoDeErro.DrabevexCpIncompativelComTipo:
                    format = CStringTable.GetInstance().GetString("IDS_DRABEVEX_CP_INCOMPATIVEL_COM_TIPO");
                    break;
                case CodigoDeErro.ValorForaDosLimites:
                    format = CStringTable.GetInstance().GetString("IDS_VALORES_FORA_DOS_LIMITES");
                    break;
                case CodigoDeErro.ValorMinimoMaiorMaximo:
                    format = CStringTable.GetInstance().GetString("IDS_VALOR_MINIMO_MAIOR_MAXIMO");
                    break;
                case CodigoDeErro.TamanhoProgramaExcedeLimite:
                    format = CStringTable.GetInstance().GetString("IDS_TAMANHO_PROGRAMA_EXCEDE_LIMITE");
                    break;
                case CodigoDeErro.NumeroVariaveisExcedeLimite:
                    format = CStringTable.GetInstance().GetString("IDS_NUMERO_VARIAVEIS_EXCEDE_LIMITE");
                    break;
                case CodigoDeErro.TipoNaoPermitidoParaParametro:
                    format = CStringTable.GetInstance().GetString("IDS_TIPO_NAO_PERMITIDO_PARA_PARAMETRO");
                    break;
                case CodigoDeErro.NumeroParametrosEntradaSaidaInvalido:
                    format = CStringTable.GetInstance().GetString("IDS_NUMERO_PARAMETROS_ENT_SAI_INVALIDO");
                    break;
                case CodigoDeErro.NumeroParametrosSaidaInvalido:
                    format = CStringTable.GetInstance().GetString("IDS_NUMERO_PARAMETROS_SAI_INVALIDO");
                    break;
                case CodigoDeErro.ProcedimentoNaoPermiteParametros:
                    format = CStringTable.GetInstance().GetString("IDS_PROCEDIMENTO_NAO_PERMITE_PARAMETRO");
                    break;
                case CodigoDeErro.FalhaMontagemModulo:
                    format = CStringTable.GetInstance().GetString("IDS_FALHA_MONTAGEM");
                    break;
                case CodigoDeErro.DrabevexInvalido:
                    format = CStringTable.GetInstance().GetString("IDS_DRABEVEX_INVALIDO");
                    break;
                case CodigoDeErro.FunctionNaoSuportaParametro:
                    format = CStringTable.GetInstance().GetString("IDS_FUNCAO_NAO_SUPORTA_PARAMETRO");
                    break;
                // Codes without a branch here, such as the assembler codes, get the invalid-symbol
                // template. A new compiler code needs its own case, or its errors will read like
                // SimboloInvalido.
                default:
                    format = CStringTable.GetInstance().GetString("IDS_SIMBOLO_INVALIDO");
                    break;
            }

            // The string[] is passed as string.Format's object[] argument through array
            // covariance, so each complement becomes one format argument. With a template using
            // {0} and {1}, complements ("THEN", "ELSE") fill them in that order. Extra complements
            // are ignored, too few make string.Format throw FormatException, and a null complement
            // prints as empty. A null template from a missing resource key throws
            // ArgumentNullException.
            return string.Format(format, strAComplementos);
        }

        /// <summary>
        /// Erro duplicado tem coordenada e codigo do erro iguais
        /// </summary>
        /// <param name="erro">Erro a ser comparado</param>
        /// <returns>bool</returns>
        public bool EhErroDuplicado(Erro erro)
        {
            // Descriptions, module and location are not compared. Two errors with the same code
            // over spans with equal start and end points count as duplicates even if their
            // complements differ, for example two SimboloNaoDeclarado errors for different names
            // at the same span. A null argument throws NullReferenceException.
            return m_coordenada.Equals(erro.m_coordenada) && m_codigo == erro.m_codigo;
        }

        /// <summary>
        /// Cria um erro igual ao atual com nova coordenada
        /// </summary>
        /// <param name="coordenada">Nova coordenada do erro</param>
        /// <returns>Erro igual ao atual com nova coordenada</returns>
        public Erro CriarComNovaCoordenada(Coordenada coordenada)
        {
            // The stored description is reused as built, not formatted again. The copy goes
            // through the validating constructor, so a null coordinate throws
            // ArgumentNullException. The severity is not passed on, so the copy's Gravidade is the
            // type's default, whatever the original held.
            return new Erro( m_codigo
                           , coordenada
                           , m_strDescricao
                           , m_strNomeModulo
                           , m_strLocalizacao );
        }

        /// <summary>
        /// This factory and the others with no text argument pass no complements. Their templates
        /// are formatted with an empty argument list and must contain no placeholders, or
        /// string.Format throws FormatException.
        /// </summary>
        public static Erro CriarCaracterInvalido ( Coordenada coordenada )
        {
            return criarErro ( CodigoDeErro.CaracterInvalido, coordenada );
        }

        public static Erro CriarSimboloInvalido ( Coordenada coordenada )
        {
            return criarErro ( CodigoDeErro.SimboloInvalido, coordenada );
        }

        public static Erro CriarComentarioInvalido(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.ComentarioInvalido, coordenada);
        }

        /// <summary>
        /// The complements go in as {0}, the expected token, and {1}, the token found; swapping the
        /// arguments swaps the two in the message.
        /// </summary>
        public static Erro CriarEraEsperadoToken ( Coordenada coordenada, string strTokenEsperado, string strTokenEncontrado )
        {
            return criarErro ( CodigoDeErro.EraEsperadoToken, coordenada, strTokenEsperado, strTokenEncontrado );
        }

        /// <summary>
        /// The single complement, the unexpected token, fills {0}.
        /// </summary>
        public static Erro CriarNaoEraEsperadoToken ( Coordenada coordenada, string strTokenNaoEsperado )
        {
            return criarErro ( CodigoDeErro.NaoEraEsperadoToken, coordenada, strTokenNaoEsperado );
        }

        /// <summary>
        /// The unexpected token fills {0}, then the preceding token fills {1}.
        /// </summary>
        public static Erro CriarNaoEraEsperadoTokenApos ( Coordenada coordenada, string strTokenNaoEsperado , string strTokenAnterior)
        {
            return criarErro(CodigoDeErro.NaoEraEsperadoTokenApos, coordenada, strTokenNaoEsperado, strTokenAnterior);
        }

        /// <summary>
        /// The symbol name fills {0}. Because EhErroDuplicado ignores the name, two such errors at
        /// equal spans count as duplicates.
        /// </summary>
        public static Erro CriarSimboloJaDeclarado(Coordenada coordenada, string strNomeSimbolo)
        {
            return criarErro(CodigoDeErro.SimboloJaDeclarado, coordenada, strNomeSimbolo);
        }

        /// <summary>
        /// This factory and the next two have the same shape: SimboloNaoDeclarado,
        /// VariavelNaoDeclarada and ArrayNaoDeclarado each put the name in {0}. Only the code tells
        /// them apart, and with it the template and the duplicate check.
        /// </summary>
        public static Erro CriarSimboloNaoDeclarado(Coordenada coordenada, string strNomeSimbolo)
        {
            return criarErro(CodigoDeErro.SimboloNaoDeclarado, coordenada, strNomeSimbolo);
        }

        public static Erro CriarVariavelNaoDeclarada(Coordenada coordenada, string strNomeVariavel)
        {
            return criarErro(CodigoDeErro.VariavelNaoDeclarada, coordenada, strNomeVariavel);
        }

        public static Erro CriarArrayNaoDeclarado(Coordenada coordenada, string strNomeArray)
        {
            return criarErro(CodigoDeErro.ArrayNaoDeclarado, coordenada, strNomeArray);
        }

        /// <summary>
        /// The function name fills {0}. The code differs from SimboloNaoEhFuncao, so these two
        /// errors at the same span are not duplicates.
        /// </summary>
        public static Erro CriarFuncaoNaoDeclarada(Coordenada coordenada, string strNomeFuncao)
        {
            return criarErro(CodigoDeErro.FuncaoNaoDeclarada, coordenada, strNomeFuncao);
        }

        public static Erro CriarEraEsperadoExpressaoBooleana(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.EraEsperadoExpressaoBooleana, coordenada);
        }

        public static Erro CriarEraEsperadoExpressaoInteira(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.EraEsperadoExpressaoInteira, coordenada);
        }

        /// <summary>
        /// The two type names fill {0} and {1} in the order passed.
        /// </summary>
        public static Erro CriarImpossivelConverter(Coordenada coordenada, string strTipo1, string strTipo2)
        {
            return criarErro(CodigoDeErro.ImpossivelConverter, coordenada, strTipo1, strTipo2);
        }

        /// <summary>
        /// Takes three complements: the operator as {0} and the two operand types as {1} and {2}.
        /// </summary>
        public static Erro CriarOperadorNaoAplicavel(Coordenada coordenada, string strOperador, string strTipo1, string strTipo2)
        {
            return criarErro(CodigoDeErro.OperadorNaoAplicavel, coordenada, strOperador, strTipo1, strTipo2);
        }

        /// <summary>
        /// Like every factory here, the result has empty module and location strings; only the span
        /// tells where the error is.
        /// </summary>
        public static Erro CriarCodigoNuncaExecutado(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.CodigoNuncaExecutado, coordenada);
        }

        /// <summary>
        /// The function name fills {0}. The span is whatever the caller passes, since this class
        /// does not see where the call sits.
        /// </summary>
        public static Erro CriarChamadaRecursivaFuncao(Coordenada coordenada, string strNomeFuncao)
        {
            return criarErro(CodigoDeErro.ChamadaRecursivaFuncao, coordenada, strNomeFuncao);
        }

        public static Erro CriarFuncaoNaoRetornaValor(Coordenada coordenada, string strNomeFuncao)
        {
            return criarErro(CodigoDeErro.FuncaoNaoRetornaValor, coordenada, strNomeFuncao);
        }

        /// <summary>
        /// The function name fills {0}; nothing here carries the expected or actual argument count.
        /// </summary>
        public static Erro CriarChamadaDeFuncaoComParametrosAMais(Coordenada coordenada, string strNomeFuncao)
        {
            return criarErro(CodigoDeErro.ChamadaDeFuncaoComParametrosAMais, coordenada, strNomeFuncao);
        }

        /// <summary>
        /// This has the same shape as the previous factory and only the code differs, so a call
        /// with too many arguments and one with too few at the same span are not duplicates.
        /// </summary>
        public static Erro CriarChamadaDeFuncaoComParametrosAMenos(Coordenada coordenada, string strNomeFuncao)
        {
            return criarErro(CodigoDeErro.ChamadaDeFuncaoComParametrosAMenos, coordenada, strNomeFuncao);
        }

        public static Erro CriarSimboloNaoEhFuncao(Coordenada coordenada, string strNomeSimbolo)
        {
            return criarErro(CodigoDeErro.SimboloNaoEhFuncao, coordenada, strNomeSimbolo);
        }

        public static Erro CriarSimboloNaoEhArray(Coordenada coordenada, string strNomeSimbolo)
        {
            return criarErro(CodigoDeErro.SimboloNaoEhArray, coordenada, strNomeSimbolo);
        }

        public static Erro CriarSimboloNaoEhVariavel(Coordenada coordenada, string strNomeSimbolo)
        {
            return criarErro(CodigoDeErro.SimboloNaoEhVariavel, coordenada, strNomeSimbolo);
        }

        public static Erro CriarSimboloNaoEhConstante(Coordenada coordenada, string strNomeSimbolo)
        {
            return criarErro(CodigoDeErro.SimboloNaoEhConstante, coordenada, strNomeSimbolo);
        }

        /// <summary>
        /// The symbol name fills {0}; read access and write access each have their own code and
        /// message.
        /// </summary>
        public static Erro CriarSimboloNaoPermiteLeitura(Coordenada coordenada, string strNomeSimbolo)
        {
            return criarErro(CodigoDeErro.SimboloNaoPermiteLeitura, coordenada, strNomeSimbolo);
        }

        public static Erro CriarSimboloNaoPermiteEscrita(Coordenada coordenada, string strNomeSimbolo)
        {
            return criarErro(CodigoDeErro.SimboloNaoPermiteEscrita, coordenada, strNomeSimbolo);
        }

        /// <summary>
        /// The constant is passed as text and fills {0}, so it appears in the message exactly as
        /// the caller wrote it.
        /// </summary>
        public static Erro CriarConstanteJaUtilizadaEmOutraCase(Coordenada coordenada, string strConstante)
        {
            return criarErro(CodigoDeErro.ConstanteJaUtilizadaEmOutraCase, coordenada, strConstante);
        }

        public static Erro CriarVariavelControleNaoPodeSerDrabevex(Coordenada coordenada, string strNomeVariavel)
        {
            return criarErro(CodigoDeErro.VariavelControleNaoPodeSerDrabevex, coordenada, strNomeVariavel);
        }

        public static Erro CriarVariavelControleNaoPodeSerEscrita(Coordenada coordenada, string strNomeVariavel)
        {
            return criarErro(CodigoDeErro.VariavelControleNaoPodeSerEscrita, coordenada, strNomeVariavel);
        }

        public static Erro CriarNumeroElementosInvalido(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.NumeroElementosInvalido, coordenada);
        }

        /// <summary>
        /// The operand's type fills {0} and the variable's type fills {1}.
        /// </summary>
        public static Erro CriarDrabevexCpIncompativelComTipo(Coordenada coordenada, string strTipoDrabevex, string strTipoVariavel)
        {
            return criarErro(CodigoDeErro.DrabevexCpIncompativelComTipo, coordenada, strTipoDrabevex, strTipoVariavel);
        }

        /// <summary>
        /// The value arrives already as text, so the caller decides how it is formatted.
        /// </summary>
        public static Erro CriarValorForaDosLimites(Coordenada coordenada, string strValor)
        {
            return criarErro(CodigoDeErro.ValorForaDosLimites, coordenada, strValor);
        }

        /// <summary>
        /// No values are passed, so the message cannot quote the minimum or maximum; only the span
        /// points at them.
        /// </summary>
        public static Erro CriarValorMinimoMaiorMaximo(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.ValorMinimoMaiorMaximo, coordenada);
        }

        /// <summary>
        /// This factory and the next carry no complements, so neither the size nor the limit
        /// appears in the message.
        /// </summary>
        public static Erro CriarTamanhoProgramaExcedeLimite(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.TamanhoProgramaExcedeLimite, coordenada);
        }

        public static Erro CriarNumeroVariaveisExcedeLimite(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.NumeroVariaveisExcedeLimite, coordenada);
        }

        /// <summary>
        /// The message carries no complements; the span alone locates the statement.
        /// </summary>
        public static Erro CriarComandoExitForaDeLaco(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.ComandoExitForaDeLaco, coordenada);
        }

        /// <summary>
        /// The name passed as strNomePou fills {0}, and the parameter name fills {1}.
        /// </summary>
        public static Erro CriarTipoNaoPermitidoParaParametro(Coordenada coordenada, string strNomePou, string strNomeParam)
        {
            return criarErro(CodigoDeErro.TipoNaoPermitidoParaParametro, coordenada, strNomePou, strNomeParam);
        }

        /// <summary>
        /// The message has no complements, so the span is the only locator.
        /// </summary>
        public static Erro CriarNumeroParametrosEntradaSaidaInvalido(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.NumeroParametrosEntradaSaidaInvalido, coordenada);
        }

        public static Erro CriarNumeroParametrosSaidaInvalido(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.NumeroParametrosSaidaInvalido, coordenada);
        }

        public static Erro CriarProcedimentoNaoPermiteParametro(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.ProcedimentoNaoPermiteParametros, coordenada);
        }

        /// <summary>
        /// Takes no complements, so the message is the same for every module; only the span
        /// differs.
        /// </summary>
        public static Erro CriarFalhaMontagemModulo(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.FalhaMontagemModulo, coordenada);
        }

        /// <summary>
        /// The operand text fills {0}.
        /// </summary>
        public static Erro CriarDrabevexInvalido(Coordenada coordenada, string strDrabevexInvalido)
        {
            return criarErro(CodigoDeErro.DrabevexInvalido, coordenada, strDrabevexInvalido);
        }

        /// <summary>
        /// No complements are passed, so the message does not name the function.
        /// </summary>
        public static Erro CriarFunctionNaoSuportaParametro(Coordenada coordenada)
        {
            return criarErro(CodigoDeErro.FunctionNaoSuportaParametro, coordenada);
        }

        /// <summary>
        /// Retorna a coordenada do início do erro
        /// </summary>
        public Coordenada Coordenada { get { return m_coordenada; } }

        /// <summary>
        /// Retorna a descrição do erro
        /// </summary>
        public string Descricao { get { return m_strDescricao; } }

        /// <summary>
        /// Retorna a gravidade do erro enquanto que estado de consistência de um módulo. Nível que mostra quão grave é o erro
        /// </summary>
        public Gravidade Gravidade { get { return m_gravidade; } }

        /// <summary>
        /// Retorna o nome do módulo no qual o erro foi encontrado
        /// </summary>
        public string NomeModulo { get { return m_strNomeModulo; } }

        /// <summary>
        /// Retorna a localização do erro a nível de módulo. Caso o módulo possua ASCII, este parâmetro possui o número da linha de onde o erro está registrado.  Estes módulos tipicamente são documentos de texto.
        /// Caso o módulo possua alguma estrutura de dados como arvores, registro, array, etc, então a localização descreve minimamente o caminho até dado que possui o erro.
        /// </summary>
        public string Localizacao { get { return m_strLocalizacao; } }

        /// <summary>
        /// Retorna o codigo do erro
        /// </summary>
        public CodigoDeErro Codigo { get { return m_codigo; } }

        /// <summary>
        /// Retorna a linha que inicia a coordenada
        /// </summary>
        public int LinhaInicio { get { return m_coordenada.LinhaInicio; } }

        /// <summary>
        /// Retorna a coluna onde inicia a coordenada
        /// </summary>
        public int ColunaInicio { get { return m_coordenada.ColunaInicio; } }

        /// <summary>
        /// Retorna a linha que finaliza a coordenada
        /// </summary>
        public int LinhaFim { get { return m_coordenada.LinhaFim; } }

        /// <summary>
        /// Retorna a coluna que finaliza a coordenada
        /// </summary>
        public int ColunaFim { get { return m_coordenada.ColunaFim; } }

        #region Atributos
        /// <summary>
        /// Código que determina que tipo de erro ocorreu
        /// </summary>
        private CodigoDeErro        m_codigo;

        /// <summary>
        /// Coordenada onde começa o erro
        /// </summary>
        private Coordenada          m_coordenada;

        /// <summary>
        /// Descrição que representa o tipo de erro
        /// </summary>
        private string              m_strDescricao;

        /// <summary>
        /// Código que representa o nível do erro
        /// </summary>
        private Gravidade           m_gravidade;

        /// <summary>
        /// Nome do módulo em que o erro ocorreu
        /// </summary>
        private string              m_strNomeModulo;

        /// <summary>
        /// Localiza em qual parte do módulo que o erro indica
        /// </summary>
        private string              m_strLocalizacao;
        #endregion
    }
}
