/*
 * Translates the compiler's intermediate operations for one module into 80251 assembly text. Every
 * Gravar* override appends instructions through m_processador80251 and the helper
 * m_moduloAssembly, which is bound to it and shares its instruction stream. Labels come from
 * CriarLabel, so every branch emitted per call is unique. Integer arithmetic is emitted inline
 * with saturation and an internal overflow flag, while REAL and many DINT operations call routines
 * at fixed addresses and read their status back from R3. Parameters of a CHF module are validated
 * and copied by walking a descriptor list that starts near PARAM_CHF, using WR2 as the pointer.
 * GerarFonteAsm runs last and wraps the accumulated code, or an error body after FinalizarComErro,
 * in the fixed header, the error routines and the trailer.
 */
using System;
using System.Text;
using LinguagemST.Simbolos;
using LinguagemST.Util;
using CompiladorASM;
using CompiladorASM.Processador;
using System.IO;
using Drabevex;

using Registradores251 = CompiladorASM.Processador.Registradores251;

namespace LinguagemST.CodigoIntermediarios
{
    /// <summary>
    /// Classe responsável por gerar o código assembly do módulo
    /// </summary> 
    public class CodigoIntermediarioASM : CodigoIntermediario
    {
        #region Constantes

        /// <summary>
        /// Number of scratch symbols built per kind (INT, DINT, REAL) in the constructor. With the
        /// value 4 the temporaries are indices 0 to 3; index 3, the last, is also aliased as the
        /// division remainder holders, so code that uses slots 0 to 2 never collides with them.
        /// </summary>
        private static readonly int    c_MaxDrabevexsTemp   = 4;
        /// <summary>
        /// Passed as the diagnostic argument to every ConsistDeclar* call that GravarCheckOper
        /// emits for declared operands and tables.
        /// </summary>
        private static readonly string IMPRIMIR_DIAG        = "IMPRIMIR_DIAG";

        /// <summary>
        /// Label that GravarEndProgram jumps to through GravarSaltoString to end a program.
        /// </summary>
        private static readonly string ENDERECO_RETORNO = "ENDERECO_RETORNO";
        /// <summary>
        /// Used as a direct memory operand: GravarCall reads it into R11, increments it and rejects
        /// more than 16 nested levels, and GravarReturn decrements it the same way.
        /// </summary>
        private static readonly string NUM_CHAMADAS = "NUM_CHAMADAS";

        /// <summary>
        /// Names of error routines reached through GravarSaltoString. Before each jump, the
        /// parameter checks load WR2 with the zero-based index of the failing parameter, so the
        /// routine can report which one it was.
        /// </summary>
        private static readonly string ERRO_CHAMADA_EXCEDENTE           = "ERRO_CHAMADA_EXCEDENTE";
        private static readonly string ERRO_PARAM_ENTRADA_INCORRETO     = "ERRO_PARAM_ENTRADA_INCORRETO";
        private static readonly string ERRO_PARAM_ENTRADA_NAO_DECLAR    = "ERRO_PARAM_ENTRADA_NAO_DECLAR";
        private static readonly string ERRO_PARAM_SAIDA_INCORRETO       = "ERRO_PARAM_SAIDA_INCORRETO";
        private static readonly string ERRO_PARAM_SAIDA_NAO_DECLAR      = "ERRO_PARAM_SAIDA_NAO_DECLAR";
        private static readonly string ERRO_NUM_PARAM_ENTRADA_INCORRETO = "ERRO_NUM_PARAM_ENTRADA_INCORRETO";
        private static readonly string ERRO_NUM_PARAM_SAIDA_INCORRETO   = "ERRO_NUM_PARAM_SAIDA_INCORRETO";
        private static readonly string ERRO_PARAM_CONSTANTE_INVALIDO    = "ERRO_PARAM_CONSTANTE_INVALIDO";
        private static readonly string ERRO_VALOR_CONSTANTE_INVALIDO    = "ERRO_VALOR_CONSTANTE_INVALIDO";
        private static readonly string ERRO_NUM_POS_TABELA_ENTRADA      = "ERRO_NUM_POS_TABELA_ENTRADA";
        private static readonly string ERRO_NUM_POS_TABELA_SAIDA        = "ERRO_NUM_POS_TABELA_SAIDA";

        private static readonly string TIPO_MEM = "#TIPO_MEM";
        private static readonly string TIPO_INT = "#TIPO_INT";
        private static readonly string TIPO_FLU = "#TIPO_FLU";
        private static readonly string TIPO_E_S = "#TIPO_E_S";
        private static readonly string TIPO_AUX = "#TIPO_AUX";
        private static readonly string TIPO_KM  = "#TIPO_KM";
        private static readonly string TIPO_KI  = "#TIPO_KI";
        private static readonly string TIPO_KF  = "#TIPO_KF";
        private static readonly string TIPO_TM  = "#TIPO_TM";
        private static readonly string TIPO_TI  = "#TIPO_TI";
        private static readonly string TIPO_TF  = "#TIPO_TF";

        #endregion

        #region Endereços Biblioteca Matemática

        /// <summary>
        /// Call targets passed to InserirChamadaFuncao for REAL and DINT work. The SOM routine
        /// serves both ADD and SUB, and DIV serves DIV and MOD. MOV performs REAL conversions. CAR
        /// followed by MAIOR, MENOR or IGUAL performs ordering and equality tests, whose outcome
        /// comes back in R3.
        /// </summary>
        private const uint uiADDR_SOM_OPER = 0xff0302;
        private const uint uiADDR_SUB_OPER = 0xff0305;
        private const uint uiADDR_MUL_OPER = 0xff0308;
        private const uint uiADDR_DIV_OPER = 0xff030b;
        private const uint uiADDR_MOV_OPER = 0xff02ea;
        private const uint uiADDR_CAR_OPER = 0xff0317;
        private const uint uiADDR_MAIOR_OPER = 0xff031d;
        private const uint uiADDR_MENOR_OPER = 0xff031a;
        private const uint uiADDR_IGUAL_OPER = 0xff0320;

        private const uint uiADDR_TEE_OPER = 0xff02d2;
        private const uint uiADDR_TED_OPER = 0xff02d5;

        #endregion
        #region Atributos

        /// <summary>
        /// Helper that tracks the current Reg1 and Reg2 registers and emits loads, stores, calls
        /// and labels. It is built over m_processador80251, so both write into the single
        /// instruction stream that GerarFonteAsm later reads back as CodigoGerado.
        /// </summary>
        private ModuloAssembly m_moduloAssembly;
        private Processador80251 m_processador80251;

        private string m_strNomeModulo;
        /// <summary>
        /// INT diagnostic variable placed at operDiag. GerarFonteAsm hands it to the routines that
        /// initialise, clear and return diagnostic information.
        /// </summary>
        private Simbolo m_simboloDiag;
        /// <summary>
        /// Scratch symbols at consecutive operand addresses, one array per kind. They move
        /// non-operand values into operand space before library calls and hold the intermediates of
        /// conversions.
        /// </summary>
        private Simbolo[] m_ASimboloMemTmp;
        private Simbolo[] m_ASimboloIntTmp;
        private Simbolo[] m_ASimboloRealTmp;
        /// <summary>
        /// Aliases of the last REAL and DINT scratch slots. Library DIV writes its remainder into
        /// the REAL one, and library SUB stores the negated subtrahend there. MOD sends the DIV
        /// quotient into the DINT one, and REAL-to-integer casts land in the DINT one first.
        /// </summary>
        private Simbolo m_simboloRestoDivReal;
        private Simbolo m_simboloRestoDivDint;

        private TipoCpu m_tipoCpu;
        /// <summary>
        /// Model name handed to ModeloUCP when the source header is built. It is fixed in the
        /// constructor whatever tipoCpu says; tipoCpu is only stored in m_tipoCpu.
        /// </summary>
        private string m_strCPU;

        /// <summary>
        /// Set only by FinalizarComErro. It makes GerarFonteAsm emit a body that zeroes outputs and
        /// records a module saved with errors, instead of the generated instructions.
        /// </summary>
        private bool m_temErroCompilacao = false;
        /// <summary>
        /// Set by GravarCheckParamOut; only then does GerarFonteAsm append the parameter-error
        /// routines that the output and input checks jump to.
        /// </summary>
        private bool m_flagParametrosCHF;
        /// <summary>
        /// Chooses between the CHF and CHP signal blocks in GerarFonteAsm, and how many output
        /// groups the error body zeroes.
        /// </summary>
        private bool m_ehModuloFuncao;
        #endregion

    
        /// <summary>
        /// Convenience overload that fixes the CPU type to TipoCpu.AL2004 and forwards every other
        /// argument unchanged.
        /// </summary>
        public CodigoIntermediarioASM(string strNomeModulo, KDrabevex operDiag,
            KDrabevex operMemTmp, KDrabevex operIntTmp, KDrabevex operRealTmp,
            bool ehModuloFuncao) :
            this(strNomeModulo, TipoCpu.AL2004, operDiag, operMemTmp, operIntTmp, 
                operRealTmp, ehModuloFuncao) {}

        /// <summary>
        /// Builds the processor and helper objects, the diagnostic symbol and the scratch slots. It
        /// emits no code; all emission happens in the Gravar* calls that follow.
        /// </summary>
        public CodigoIntermediarioASM(string strNomeModulo, TipoCpu tipoCpu, 
            KDrabevex operDiag, KDrabevex operMemTmp, KDrabevex operIntTmp, 
            KDrabevex operRealTmp, bool ehModuloFuncao):
            base(ehModuloFuncao)
        {
            // The processor object must exist first, because ModuloAssembly is bound to it at
            // construction and writes through it.
            m_processador80251 = new Processador80251();
            m_moduloAssembly = new ModuloAssembly(m_processador80251);

            m_strNomeModulo = strNomeModulo;
            m_tipoCpu = tipoCpu;
            m_strCPU = "AL-2004";
            m_ehModuloFuncao = ehModuloFuncao;
            

            // The diagnostic is an INT variable with no type prefix, placed at the operand the
            // caller supplies.
            m_simboloDiag = Simbolo.CriarVariavel("__Diag", "", BaseDataType.INT, operDiag);

            m_ASimboloMemTmp = new Simbolo[c_MaxDrabevexsTemp];
            m_ASimboloIntTmp = new Simbolo[c_MaxDrabevexsTemp];
            m_ASimboloRealTmp = new Simbolo[c_MaxDrabevexsTemp];
            // Each iteration advances all three operand positions by one. So __INT_TEMP_0 to
            // __INT_TEMP_3 sit at operMemTmp, +1, +2 and +3, and the DINT and REAL temporaries
            // follow the same pattern from their own bases.
            KDrabevex opMem = operMemTmp; KDrabevex opReal = operRealTmp; KDrabevex opInt = operIntTmp;
            for (int i = 0; i < c_MaxDrabevexsTemp; i++)
            {
                m_ASimboloMemTmp[i] = Simbolo.CriarVariavel(string.Format("__INT_TEMP_{0}", i), "", BaseDataType.INT, opMem);
                m_ASimboloIntTmp[i] = Simbolo.CriarVariavel(string.Format("__DINT_TEMP_{0}", i), "", BaseDataType.DINT, opInt);
                m_ASimboloRealTmp[i] = Simbolo.CriarVariavel(string.Format("__REAL_TEMP_{0}", i), "", BaseDataType.REAL, opReal);
                opMem += 1; opReal += 1; opInt += 1;
            }
            // The remainder holders are the last slot of each kind, index c_MaxDrabevexsTemp - 1,
            // kept apart from slots 0 to 2, which the operand-moving helpers use.
            m_simboloRestoDivReal = m_ASimboloRealTmp[c_MaxDrabevexsTemp - 1];
            m_simboloRestoDivDint = m_ASimboloIntTmp[c_MaxDrabevexsTemp - 1];
        }

        /// <summary>
        /// The block spans 0x8000 to 0x8FFF inclusive, which is 4096 bytes.
        /// </summary>
        public static int EnderecoInicialBloco { get { return 0x8000; } }

        public static int EnderecoFinalBloco { get { return 0x8FFF; } }

        #region Gravar Operações Executivo

        /// <summary>
        /// Library addition: oper1 and oper2 are passed in and result is written out. It is
        /// followed by the R3 overflow check, which sets the internal overflow flag.
        /// </summary>
        private void gravarOperacaoExecutivoADD(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Chamada ADD_OPER", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_SOM_OPER, oper1, oper2, result);
            consistirEstouroOperacaoExecutivo();
        }

        /// <summary>
        /// Subtraction is performed as oper1 + (-oper2). The negation is written into the spare
        /// REAL slot first, and the SOM routine adds it, so 5 - 3 becomes 5 + (-3). The overflow
        /// check then reads the status of the addition call.
        /// </summary>
        private void gravarOperacaoExecutivoSUB(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Chamada SUB_OPER", result, oper1, oper2);
            gravarOperacaoNEG(m_simboloRestoDivReal, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_SOM_OPER, oper1, m_simboloRestoDivReal, result);
            consistirEstouroOperacaoExecutivo();
        }

        /// <summary>
        /// DINT and REAL results use the same DIV routine, with the remainder sent to the spare
        /// REAL slot; any other result type throws. The zero-divisor check must come right after
        /// the call, because it reads the status the call leaves in R3.
        /// </summary>
        private void gravarOperacaoExecutivoDIV(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Chamada DIV_OPER", result, oper1, oper2);
            if (result.DataType.BaseType.EhDINT)
                m_moduloAssembly.InserirChamadaFuncao(uiADDR_DIV_OPER, oper1, oper2, result, m_simboloRestoDivReal);
            else if (result.DataType.BaseType.EhREAL)
                m_moduloAssembly.InserirChamadaFuncao(uiADDR_DIV_OPER, oper1, oper2, result, m_simboloRestoDivReal);
            else
                throw new System.ArgumentNullException();
            consistirDivisaoPorZeroExecutivo();
        }

        private void gravarOperacaoExecutivoMUL(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Chamada MUL_OPER", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MUL_OPER, oper1, oper2, result);
            consistirEstouroOperacaoExecutivo();
        }

        /// <summary>
        /// MOD reuses the DIV routine with the slots rearranged: the spare DINT slot receives the
        /// quotient and result receives the remainder. The R3 zero-divisor bit is then checked, as
        /// for DIV.
        /// </summary>
        private void gravarOperacaoExecutivoMOD(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Chamada DIV_OPER", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_DIV_OPER, oper1, oper2, m_simboloRestoDivDint, result);
            consistirDivisaoPorZeroExecutivo();
        }

        /// <summary>
        /// Library exponentiation with a 1-byte exponent. Exponents 0 and 1 are answered without
        /// any call; larger exponents repeat the MUL routine, counting down in Reg1.
        /// </summary>
        private void gravarOperacaoExecutivoEXPT(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            string strLabelTabelaZero = m_moduloAssembly.CriarLabel();
            string strLabelTabelaUm = m_moduloAssembly.CriarLabel();
            string strLabelSaturar = m_moduloAssembly.CriarLabel();
            string strLabelNaoSaturar = m_moduloAssembly.CriarLabel();
            string strLabelSair = m_moduloAssembly.CriarLabel();

            m_processador80251.InserirComentarioInstrucaoBin("Chamada MUL_OPER", result, oper1, oper2);
            // The exponent must be a 1-byte type and is loaded into Reg1, where it serves as the
            // down-counter for the rest of the sequence; any wider type throws.
            if (oper2.DataType.BaseType.Eh1Byte)
                m_moduloAssembly.CarregarEmReg1(oper2);
            else
                throw new System.ArgumentException();

            // Exponent 0 stores 1. REAL results get the two 16-bit halves of 1.0f, which are 16256
            // (3F80H) and 0 from the IEEE 754 pattern 3F800000H; other types get 01.
            m_processador80251.InserirCMP(m_moduloAssembly.Reg1.ToString(), "#00");
            m_processador80251.InserirJNE(strLabelTabelaZero);
            m_moduloAssembly.ProgramarTamanhoReg2(result);
            if (result.DataType.BaseType.Tipo == IecDataType.REAL)
            {
                m_processador80251.InserirMOV(m_moduloAssembly.Reg2.GetRegAlto(), "#" + getStringFloatHigh(1.0f));
                m_processador80251.InserirMOV(m_moduloAssembly.Reg2.GetRegBaixo(), "#" + getStringFloatLow(1.0f));

            }
            else
            {
                m_processador80251.InserirMOV(m_moduloAssembly.Reg2.ToString(), "#01");
            }
            m_moduloAssembly.SalvarDoReg2(result);

            m_processador80251.InserirSJMP(strLabelSair);

            m_processador80251.InserirLabel(strLabelTabelaZero, m_moduloAssembly);
            // Exponent 1 stores a plain copy of oper1, with no library call and no overflow check.
            m_processador80251.InserirCMP(m_moduloAssembly.Reg1.ToString(), "#01");
            m_processador80251.InserirJNE(strLabelTabelaUm);
            m_moduloAssembly.CarregarEmReg2(oper1);
            m_moduloAssembly.SalvarDoReg2(result);

            m_processador80251.InserirSJMP(strLabelSair);

            m_processador80251.InserirLabel(strLabelTabelaUm, m_moduloAssembly);

            // For an exponent n of 2 or more, the counter becomes n - 2 and the first call squares
            // oper1 into result. Reg1 is pushed and popped around every call, because the counter
            // must survive the routine.
            m_processador80251.InserirSUB(m_moduloAssembly.Reg1.ToString(), "#02");
            m_processador80251.InserirPUSH(m_moduloAssembly.Reg1.ToString());
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MUL_OPER, oper1, oper1, result);
            m_processador80251.InserirPOP(m_moduloAssembly.Reg1.ToString());

            // Counter trace for n = 3: after SUB #02 it holds 1; SUB #01 leaves 0 without a
            // borrow, so one more multiply runs; the next SUB borrows and exits, giving oper1
            // cubed. For n = 2, the first SUB #01 borrows and skips the loop.
            m_processador80251.InserirSUB(m_moduloAssembly.Reg1.ToString(), "#01");
            m_processador80251.InserirJC(strLabelNaoSaturar);

            m_processador80251.InserirLabel(strLabelSaturar, m_moduloAssembly);

            m_processador80251.InserirPUSH(m_moduloAssembly.Reg1.ToString());
            // Each loop pass multiplies result by oper1 again, with Reg1 protected by the push and
            // pop.
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MUL_OPER, oper1, result, result);
            m_processador80251.InserirPOP(m_moduloAssembly.Reg1.ToString());

            // Bit 1 of R3, the same bit that consistirEstouroOperacaoExecutivo tests, ends the
            // loop early once a call reports it. The mask leaves only that bit in R3 for the check
            // that follows.
            m_processador80251.InserirANL("R3", "#02");
            m_processador80251.InserirCMP("R3", "#00");
            m_processador80251.InserirJNE(strLabelNaoSaturar);
            m_processador80251.InserirSUB(m_moduloAssembly.Reg1.ToString(), "#01");
            m_processador80251.InserirJNC(strLabelSaturar);

            m_processador80251.InserirLabel(strLabelNaoSaturar, m_moduloAssembly);

            // Every n >= 2 path ends here, so the overflow flag reflects the last call's status.
            // The 0 and 1 cases jump straight past it.
            consistirEstouroOperacaoExecutivo();

            m_processador80251.InserirLabel(strLabelSair, m_moduloAssembly);

        }

        /// <summary>
        /// CAR receives oper1 and the MAIOR call receives oper2. The answer left in R3 is then
        /// turned into the value stored in result.
        /// </summary>
        private void gravarOperacaoExecutivoGT(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Instrução CAR - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_CAR_OPER, oper1);
            m_processador80251.InserirComentarioInstrucaoBin("Instrução MAIOR - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MAIOR_OPER, oper2);
            consistirResultadoComparacaoExecutivo(result);
        }        
        /// <summary>
        /// Same sequence as the GT form, with the MENOR routine in place of MAIOR.
        /// </summary>
        private void gravarOperacaoExecutivoLT(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Instrução CAR - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_CAR_OPER, oper1);
            m_processador80251.InserirComentarioInstrucaoBin("Instrução MENOR - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MENOR_OPER, oper2);
            consistirResultadoComparacaoExecutivo(result);
        }        
        /// <summary>
        /// GE is built as MAIOR OR IGUAL. The first answer in R3 is pushed, the IGUAL call
        /// refreshes R3, and the saved answer is popped into R2 and ORed back into R3, so R3 is
        /// nonzero if either test held.
        /// </summary>
        private void gravarOperacaoExecutivoGE(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Instrução CAR - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_CAR_OPER, oper1);
            m_processador80251.InserirComentarioInstrucaoBin("Instrução MAIOR - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MAIOR_OPER, oper2);
            m_processador80251.InserirPUSH("R3");
            m_processador80251.InserirComentarioInstrucaoBin("Instrução IGUAL - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_IGUAL_OPER, oper2);
            m_processador80251.InserirPOP("R2");
            m_processador80251.InserirORL("R3", "R2");
            consistirResultadoComparacaoExecutivo(result);
        }        
        /// <summary>
        /// Mirrors the GE form, combining MENOR with IGUAL through the same push, pop and OR of R3
        /// and R2.
        /// </summary>
        private void gravarOperacaoExecutivoLE(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("Instrução CAR - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_CAR_OPER, oper1);
            m_processador80251.InserirComentarioInstrucaoBin("Instrução MENOR - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MENOR_OPER, oper2);
            m_processador80251.InserirPUSH("R3");
            m_processador80251.InserirComentarioInstrucaoBin("Instrução IGUAL - exec", result, oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_IGUAL_OPER, oper2);
            m_processador80251.InserirPOP("R2");
            m_processador80251.InserirORL("R3", "R2");
            consistirResultadoComparacaoExecutivo(result);
        }


        /// <summary>
        /// Branch forms of the library comparisons. The call sequence is the same, but a nonzero R3
        /// now takes a computed jump to strLabel instead of storing a value.
        /// </summary>
        private void gravarOperacaoExecutivoGT(string strLabel, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoUna("Instrução CAR - exec", oper1);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_CAR_OPER, oper1);
            m_processador80251.InserirComentarioInstrucaoBin("Instrução MAIOR - exec", oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MAIOR_OPER, oper2);
            consistirResultadoComparacaoExecutivo(strLabel);
        }
        /// <summary>
        /// Branch form of LT: CAR then MENOR, with a jump when R3 is nonzero.
        /// </summary>
        private void gravarOperacaoExecutivoLT(string strLabel, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoUna("Instrução CAR - exec", oper1);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_CAR_OPER, oper1);
            m_processador80251.InserirComentarioInstrucaoBin("Instrução MENOR - exec", oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MENOR_OPER, oper2);
            consistirResultadoComparacaoExecutivo(strLabel);
        }
        /// <summary>
        /// Branch form of GE: the MAIOR and IGUAL answers are ORed in R3 before the conditional
        /// jump.
        /// </summary>
        private void gravarOperacaoExecutivoGE(string strLabel, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoUna("Instrução CAR - exec", oper1);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_CAR_OPER, oper1);
            m_processador80251.InserirComentarioInstrucaoBin("Instrução MAIOR - exec", oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MAIOR_OPER, oper2);
            m_processador80251.InserirPUSH("R3");
            m_processador80251.InserirComentarioInstrucaoBin("Instrução IGUAL - exec", oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_IGUAL_OPER, oper2);
            m_processador80251.InserirPOP("R2");
            m_processador80251.InserirORL("R3", "R2");
            consistirResultadoComparacaoExecutivo(strLabel);
        }
        /// <summary>
        /// Branch form of LE: the MENOR and IGUAL answers are ORed in R3 before the conditional
        /// jump.
        /// </summary>
        private void gravarOperacaoExecutivoLE(string strLabel, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoUna("Instrução CAR - exec", oper1);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_CAR_OPER, oper1);
            m_processador80251.InserirComentarioInstrucaoBin("Instrução MENOR - exec", oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_MENOR_OPER, oper2);
            m_processador80251.InserirPUSH("R3");
            m_processador80251.InserirComentarioInstrucaoBin("Instrução IGUAL - exec", oper1, oper2);
            m_moduloAssembly.InserirChamadaFuncao(uiADDR_IGUAL_OPER, oper2);
            m_processador80251.InserirPOP("R2");
            m_processador80251.InserirORL("R3", "R2");
            consistirResultadoComparacaoExecutivo(strLabel);
        }

        #endregion

        #region Gravar Operações

        /// <summary>
        /// Inline integer addition into Reg1, followed by saturation on overflow and the store into
        /// result.
        /// </summary>
        private void gravarOperacaoADD(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("ADD", result, oper1, oper2);

            // The operands may be swapped so that the one better placed for Reg1 is loaded first.
            // Addition commutes, so the swap flag is not needed here.
            ordenarDrabevexs(ref oper1, ref oper2);

            m_moduloAssembly.CarregarEmReg1(oper1);
            // oper2 goes through Reg2 when it is itself an operand or a 4-byte value. Otherwise a
            // variable is added by its direct address, and a constant as an immediate built from
            // its name.
            if (oper2.EhDrabevex || oper2.DataType.BaseType.Eh4Bytes)
            {
                m_moduloAssembly.CarregarEmReg2(oper2);
                m_processador80251.InserirADD(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());
            }
            else if (oper2.EhVariavel)
                m_processador80251.InserirADD(m_moduloAssembly.Reg1.ToString(), oper2.EnderecoFormatado);
            else if (oper2.EhConstante)
                m_processador80251.InserirADD(m_moduloAssembly.Reg1.ToString(), "#" + oper2.Nome);

            // The saturation check uses oper1's type and the flags that ADD just set. It must run
            // before the store, so that result receives the saturated value.
            consisteResultadoSoma(oper1, m_moduloAssembly.Reg1);

            m_moduloAssembly.SalvarDoReg1(result);
        }

        private void gravarOperacaoSUB(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("SUB", result, oper1, oper2);

            // There is no operand reordering here, because subtraction does not commute; oper1 is
            // always the minuend in Reg1.
            m_moduloAssembly.CarregarEmReg1(oper1);
            if (oper2.EhDrabevex || oper2.DataType.BaseType.Eh4Bytes)
            {
                m_moduloAssembly.CarregarEmReg2(oper2);
                m_processador80251.InserirSUB(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());
            }
            else if (oper2.EhVariavel)
                m_processador80251.InserirSUB(m_moduloAssembly.Reg1.ToString(), oper2.EnderecoFormatado);
            else if (oper2.EhConstante)
                m_processador80251.InserirSUB(m_moduloAssembly.Reg1.ToString(), "#" + oper2.Nome);

            // Same placement as in addition: the flags from SUB decide saturation before Reg1 is
            // stored.
            consisteResultadoSubtracao(oper1, m_moduloAssembly.Reg1);

            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// Only INT and USINT results are multiplied inline; any other result type throws. DINT and
        /// REAL multiplication reach the library routines through GravarOperacaoBinaria instead.
        /// </summary>
        private void gravarOperacaoMUL(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("MUL", result, oper1, oper2);
            if (result.DataType.BaseType.EhINT)
                gravarOperacaoMulInt(result, oper1, oper2);
            else if (result.DataType.BaseType.EhUSINT)
                gravarOperacaoMulUsint(result, oper1, oper2);
            else
                throw new System.ArgumentNullException();
        }
        /// <summary>
        /// Signed 16-bit multiply. The product sign is computed separately, the magnitudes are
        /// multiplied, and the result is saturated or negated back.
        /// </summary>
        private void gravarOperacaoMulInt(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            string strLabelNegative   = m_moduloAssembly.CriarLabel();
            string strLabelVerPositivo= m_moduloAssembly.CriarLabel();
            string strLabelFim        = m_moduloAssembly.CriarLabel();
            string strLabelPositivo   = m_moduloAssembly.CriarLabel();
            string strLabelNegativo   = m_moduloAssembly.CriarLabel();

            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.CarregarEmReg2(oper2);

            // R0 receives the XOR of the two high bytes, so its top bit is the sign of the
            // product. For example, -200 (FF38H) times 300 (012CH) gives FFH XOR 01H = FEH, which
            // is negative.
            m_processador80251.InserirMOV("R0", m_moduloAssembly.Reg1.GetMSByte());
            m_processador80251.InserirXRL("R0", m_moduloAssembly.Reg2.GetMSByte());

            m_processador80251.InserirComentario("Se valor negativo faz complemento de 2");
            // Both factors are made non-negative before MUL, so the product held in Reg1 is an
            // unsigned magnitude.
            m_moduloAssembly.CalcularValorModulo(oper1, m_moduloAssembly.Reg1);
            m_processador80251.InserirComentario("Se valor negativo faz complemento de 2");
            m_moduloAssembly.CalcularValorModulo(oper2, m_moduloAssembly.Reg2);
            m_processador80251.InserirMUL(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());

            // If MUL raises OV, the magnitude did not fit. The sign in R0 then chooses the upper
            // limit when the signs were equal, or the lower limit otherwise.
            m_processador80251.InserirJB("OV", strLabelNegative);
            // On the path without OV and with a non-negative sign, a magnitude of 7FFFH or more is
            // saturated to the upper limit.
            m_processador80251.InserirCMP("R0", "#00");
            m_processador80251.InserirJSL(strLabelVerPositivo);
            m_processador80251.InserirCMP(m_moduloAssembly.Reg1.ToString(), "#07FFFH");
            m_processador80251.InserirJNC(strLabelPositivo);
            m_processador80251.InserirSJMP(strLabelFim);

            // With a negative sign, a magnitude of 8000H or more is saturated to the lower limit.
            // Smaller magnitudes are negated by XOR with 0FFFFH plus 1. For example, 3 times -100
            // gives magnitude 012CH, which becomes FED4H = -300.
            m_processador80251.InserirLabel(strLabelVerPositivo, m_moduloAssembly);
            m_processador80251.InserirCMP(m_moduloAssembly.Reg1.ToString(), "#08000H");
            m_processador80251.InserirJNC(strLabelNegativo);

            m_processador80251.InserirXRL(m_moduloAssembly.Reg1.ToString(), "#0FFFFH");
            m_processador80251.InserirINC(m_moduloAssembly.Reg1.ToString(), "#01");
            m_processador80251.InserirSJMP(strLabelFim);

            m_processador80251.InserirLabel(strLabelNegative, m_moduloAssembly);
            m_processador80251.InserirCMP("R0", "#00");
            m_processador80251.InserirJSGE(strLabelPositivo);

            m_processador80251.InserirLabel(strLabelNegativo, m_moduloAssembly);
            m_moduloAssembly.SaturarLimiteInferior(oper1, m_moduloAssembly.Reg1);
            m_processador80251.InserirSJMP(strLabelFim);

            m_processador80251.InserirLabel(strLabelPositivo, m_moduloAssembly);
            m_moduloAssembly.SaturarLimiteSuperior(oper1, m_moduloAssembly.Reg1);

            m_processador80251.InserirLabel(strLabelFim, m_moduloAssembly);

            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// Unsigned product of the two operands. Whenever MUL raises OV, Reg1 is forced to 0FFH,
        /// the largest USINT value, before the store.
        /// </summary>
        private void gravarOperacaoMulUsint(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.CarregarEmReg2(oper2);
            m_processador80251.InserirMUL(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());
            string strLabelError = m_moduloAssembly.CriarLabel();
            string strLabelFim = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirJB("OV", strLabelError);
            m_processador80251.InserirSJMP(strLabelFim);
            m_processador80251.InserirLabel(strLabelError, m_moduloAssembly);
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), "#0FFH");
            m_processador80251.InserirLabel(strLabelFim, m_moduloAssembly);
            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// Integer division dispatcher: INT and USINT results are emitted inline, and any other
        /// result type throws.
        /// </summary>
        private void gravarOperacaoDIV(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("DIV", result, oper1, oper2);

            if (result.DataType.BaseType.EhINT)
                gravarOperacaoDivInt(result, oper1, oper2);
            else if (result.DataType.BaseType.EhUSINT)
                gravarOperacaoDivUsint(result, oper1, oper2);
            else
                throw new System.ArgumentNullException();
        }

        private void gravarOperacaoDivInt(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.CarregarEmReg2(oper2);

            // R0 takes the XOR of both high bytes, which is the sign of the quotient. Both
            // operands are then made non-negative, so the DIV that follows is unsigned.
            m_processador80251.InserirMOV("R0", m_moduloAssembly.Reg1.GetMSByte());
            m_processador80251.InserirXRL("R0", m_moduloAssembly.Reg2.GetMSByte());
            m_processador80251.InserirComentario("Se valor negativo faz complemento de 2");
            m_moduloAssembly.CalcularValorModulo(oper1, m_moduloAssembly.Reg1);
            m_processador80251.InserirComentario("Se valor negativo faz complemento de 2");
            m_moduloAssembly.CalcularValorModulo(oper2, m_moduloAssembly.Reg2);

            m_processador80251.InserirDIV(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());

            string strLabelFim = m_moduloAssembly.CriarLabel();
            // OV after DIV is treated as division by zero. The error routine's address is built at
            // run time as the word at ENDER_MOD_CHAMADO + 2, plus the label's offset from PTR_DIR,
            // plus 16, and it is reached with an indirect LJMP.
            m_processador80251.InserirJNB("OV", strLabelFim);
            m_processador80251.InserirMOV("WR26", "ENDER_MOD_CHAMADO + 2");
            m_processador80251.InserirADD("WR26", "#(ERRO_DIV_ZERO - PTR_DIR + 16)");
            m_processador80251.InserirLJMP("@WR26");
            
            m_processador80251.InserirLabel(strLabelFim, m_moduloAssembly);
            // The quotient magnitude is negated back when R0 is negative. For example, -7 / 2
            // divides 7 by 2 to get 3 and stores -3.
            aplicarSinal("R0", oper1, m_moduloAssembly.Reg1);
            m_moduloAssembly.SalvarDoReg1(result);

        }

        /// <summary>
        /// Unsigned division with the same zero-divisor jump as the INT form and no sign handling.
        /// </summary>
        private void gravarOperacaoDivUsint(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.CarregarEmReg2(oper2);

            m_processador80251.InserirDIV(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());

            string strLabelFim = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirJNB("OV", strLabelFim);
            m_processador80251.InserirMOV("WR26", "ENDER_MOD_CHAMADO + 2");
            m_processador80251.InserirADD("WR26", "#(ERRO_DIV_ZERO - PTR_DIR + 16)");
            m_processador80251.InserirLJMP("@WR26");
            
            m_processador80251.InserirLabel(strLabelFim, m_moduloAssembly);
            m_moduloAssembly.SalvarDoReg1(result);
        }

        private void gravarOperacaoMOD(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("MOD", result, oper1, oper2);
            String label = m_moduloAssembly.CriarLabel();

            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.CarregarEmReg2(oper2);

            // Only oper1's high byte is kept in R0, so the remainder takes the dividend's sign.
            // For example, -7 MOD 2 divides 7 by 2, leaves remainder 1 and stores -1, while 7 MOD
            // -2 stores 1.
            m_processador80251.InserirMOV("R0", m_moduloAssembly.Reg1.GetMSByte());
            m_processador80251.InserirComentario("Se valor negativo faz complemento de 2");
            m_moduloAssembly.CalcularValorModulo(oper1, m_moduloAssembly.Reg1);
            m_processador80251.InserirComentario("Se valor negativo faz complemento de 2");
            m_moduloAssembly.CalcularValorModulo(oper2, m_moduloAssembly.Reg2);

            m_processador80251.InserirDIV(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());

            m_processador80251.InserirJNB("OV", label);
            m_processador80251.InserirMOV("WR26", "ENDER_MOD_CHAMADO + 2");
            m_processador80251.InserirADD("WR26", "#(ERRO_DIV_ZERO - PTR_DIR + 16)");
            m_processador80251.InserirLJMP("@WR26");
            
            m_processador80251.InserirLabel(label, m_moduloAssembly);
            // The remainder is read from Reg2 after DIV, which is why both the sign fix and the
            // store use Reg2 rather than Reg1.
            aplicarSinal("R0", oper1, m_moduloAssembly.Reg2);
            
            m_moduloAssembly.SalvarDoReg2(result);

        }

        private void gravarOperacaoNEG(Simbolo result, Simbolo oper1)
        {
            m_processador80251.InserirComentarioInstrucaoBin("NEG", result, oper1);
            // Non-constants are loaded into Reg1 and negated at run time by two's complement.
            if (!oper1.EhConstante)
            {
                m_moduloAssembly.CarregarEmReg1(oper1);
                m_moduloAssembly.AplicarComplementoDeDois(oper1, m_moduloAssembly.Reg1);
            }
            else 
            {
                // Constants are negated at compile time. The emitted code only loads the raw value
                // to detect the most negative number, whose negation cannot be represented, and
                // sets the internal overflow flag through R0 for it.
                m_moduloAssembly.ProgramarTamanhoReg1(oper1);
                if (result.DataType.BaseType.Eh4Bytes)
                {
                    // For 4-byte results, only the pair high word 8000H with low word 0000H
                    // reaches the flag write; every other value skips to the end label.
                    string strLabelFim = m_moduloAssembly.CriarLabel();
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), GetHexa16HighValue(oper1));
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegBaixo(), GetHexa16LowValue(oper1));
                    m_processador80251.InserirCMP(m_moduloAssembly.Reg1.GetRegBaixo(), "#00");
                    m_processador80251.InserirJNE(strLabelFim);
                    m_processador80251.InserirCMP(m_moduloAssembly.Reg1.GetRegAlto(), "#8000H");
                    m_processador80251.InserirJNE(strLabelFim);
                    m_processador80251.InserirMOV("R0", "#01");
                    m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");
                    m_processador80251.InserirLabel(strLabelFim, m_moduloAssembly);
                    // Both paths then overwrite Reg1 with the precomputed negative halves, so the
                    // stored value is always the compile-time negation.
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), GetHexa16HighValueNegativo(oper1));
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegBaixo(), GetHexa16LowValueNegativo(oper1));
                }
                else if (result.DataType.BaseType.Eh2Bytes)
                {
                    // For 2-byte results, the single word 8000H, which is -32768, is the overflow
                    // case that sets the flag.
                    string strLabelFim = m_moduloAssembly.CriarLabel();
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), GetHexa16LowValue(oper1));
                    m_processador80251.InserirCMP(m_moduloAssembly.Reg1.ToString(), "#8000H");
                    m_processador80251.InserirJNE(strLabelFim);
                    m_processador80251.InserirMOV("R0", "#01");
                    m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");
                    m_processador80251.InserirLabel(strLabelFim, m_moduloAssembly);
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), GetHexa16LowValueNegativo(oper1));
                }
                else
                    throw new System.ArgumentNullException();
            }
            m_moduloAssembly.SalvarDoReg1(result);
        }

        private void gravarOperacaoAND(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("AND", result, oper1, oper2);

            ordenarDrabevexs(ref oper1, ref oper2);
            m_moduloAssembly.CarregarEmReg1(oper1);
            // DWORD operands are combined word by word. The high half of Reg1 pairs with oper2's
            // base address, and the low half with address + 2 from GetEnderecoFormatado; for a
            // constant, its two halves are used. Other oper2 kinds throw.
            if (oper2.DataType.BaseType.EhDWORD)
                if (oper2.EhDrabevex)
                {
                    m_moduloAssembly.CarregarEmReg2(oper2);
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.GetRegAlto(), m_moduloAssembly.Reg2.GetRegAlto());
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.GetRegBaixo(), m_moduloAssembly.Reg2.GetRegBaixo());
                }
                else if (oper2.EhVariavel)
                {
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.GetRegAlto(), oper2.EnderecoFormatado);
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.GetRegBaixo(), m_moduloAssembly.GetEnderecoFormatado(oper2, 2));
                }
                else if (oper2.EhConstante)
                {
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.GetRegAlto(), GetHexa16HighValue(oper2));
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.GetRegBaixo(), GetHexa16LowValue(oper2));
                }
                else
                    throw new System.ArgumentNullException();
            else
                if (oper2.EhDrabevex)
                {
                    m_moduloAssembly.CarregarEmReg2(oper2);
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());
                }
                else if (oper2.EhVariavel)
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.ToString(), oper2.EnderecoFormatado);
                else if (oper2.EhConstante)
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.ToString(), "#" + oper2.Nome);
                else
                    throw new System.ArgumentNullException();

            // A BOOL result that is an operand receives bit 0 of the accumulator through the carry
            // flag. A BOOL variable is masked to bit 0, so only 0 or 1 is stored.
            if (result.DataType.BaseType.EhBOOL)
                if (result.EhDrabevex)
                    m_processador80251.InserirMOV("C", "ACC.0");
                else if (result.EhVariavel)
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.ToString(), "#01");
                else
                    throw new System.ArgumentNullException();

            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// Same structure as gravarOperacaoAND, using ORL for both the DWORD halves and the
        /// single-register case.
        /// </summary>
        private void gravarOperacaoOR(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("OR", result, oper1, oper2);

            ordenarDrabevexs(ref oper1, ref oper2);
            m_moduloAssembly.CarregarEmReg1(oper1);
            if (oper2.DataType.BaseType.EhDWORD)
            {
                if (oper2.EhDrabevex)
                {
                    m_moduloAssembly.CarregarEmReg2(oper2);
                    m_processador80251.InserirORL(m_moduloAssembly.Reg1.GetRegAlto(), m_moduloAssembly.Reg2.GetRegAlto());
                    m_processador80251.InserirORL(m_moduloAssembly.Reg1.GetRegBaixo(), m_moduloAssembly.Reg2.GetRegBaixo());
                }
                else if (oper2.EhVariavel)
                {
                    m_processador80251.InserirORL(m_moduloAssembly.Reg1.GetRegAlto(), oper2.EnderecoFormatado);
                    m_processador80251.InserirORL(m_moduloAssembly.Reg1.GetRegBaixo(), m_moduloAssembly.GetEnderecoFormatado(oper2, 2));
                }
                else if (oper2.EhConstante)
                {
                    m_processador80251.InserirORL(m_moduloAssembly.Reg1.GetRegAlto(), GetHexa16HighValue(oper2));
                    m_processador80251.InserirORL(m_moduloAssembly.Reg1.GetRegBaixo(), GetHexa16LowValue(oper2));
                }

            }
            else if (oper2.EhDrabevex)
            {
                m_moduloAssembly.CarregarEmReg2(oper2);
                m_processador80251.InserirORL(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());
            }
            else if (oper2.EhVariavel)
                m_processador80251.InserirORL(m_moduloAssembly.Reg1.ToString(), oper2.EnderecoFormatado);
            else if (oper2.EhConstante)
                m_processador80251.InserirORL(m_moduloAssembly.Reg1.ToString(), "#" + oper2.Nome);
            if (result.DataType.BaseType.EhBOOL)
                if (result.EhDrabevex)
                    m_processador80251.InserirMOV("C", "ACC.0");
                else if (result.EhVariavel)
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.ToString(), "#01h");
                else
                    throw new System.ArgumentNullException();

            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// XOR splits on Eh4Bytes rather than EhDWORD, so any 4-byte oper2 is processed as two
        /// 16-bit halves with XRL.
        /// </summary>
        private void gravarOperacaoXOR(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("XOR", result, oper1, oper2);

            ordenarDrabevexs(ref oper1, ref oper2);
            m_moduloAssembly.CarregarEmReg1(oper1);
            if (oper2.DataType.BaseType.Eh4Bytes)
            {
                if (oper2.EhDrabevex)
                {
                    m_moduloAssembly.CarregarEmReg2(oper2);
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.GetRegAlto(), m_moduloAssembly.Reg2.GetRegAlto());
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.GetRegBaixo(), m_moduloAssembly.Reg2.GetRegBaixo());
                }
                else if (oper2.EhVariavel)
                {
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.GetRegAlto(), oper2.EnderecoFormatado);
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.GetRegBaixo(), m_moduloAssembly.GetEnderecoFormatado(oper2, 2));
                }
                else if (oper2.EhConstante)
                {
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.GetRegAlto(), GetHexa16HighValue(oper2));
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.GetRegBaixo(), GetHexa16LowValue(oper2));
                }
            }
            else
                if (oper2.EhDrabevex)
                {
                    m_moduloAssembly.CarregarEmReg2(oper2);
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());
                }
                else if (oper2.EhVariavel)
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.ToString(), oper2.EnderecoFormatado);
                else if (oper2.EhConstante)
                    m_processador80251.InserirXRL(m_moduloAssembly.Reg1.ToString(), "#" + oper2.Nome);
            if (result.DataType.BaseType.EhBOOL)
                if (result.EhDrabevex)
                    m_processador80251.InserirMOV("C", "ACC.0");
                else if (result.EhVariavel)
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.ToString(), "#01h");
                else
                    throw new System.ArgumentNullException();

            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// AplicarComplemento inverts Reg1, and BOOL results are then reduced to bit 0 as in AND.
        /// For example, a BOOL variable holding 01 becomes FEH and is masked to 0.
        /// </summary>
        private void gravarOperacaoNOT(Simbolo result, Simbolo oper1)
        {
            m_processador80251.InserirComentarioInstrucaoBin("NOT", result, oper1);

            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.AplicarComplemento(oper1, m_moduloAssembly.Reg1);

            if (result.DataType.BaseType.EhBOOL)
                if (result.EhDrabevex)
                    m_processador80251.InserirMOV("C", "ACC.0");
                else if (result.EhVariavel)
                    m_processador80251.InserirANL(m_moduloAssembly.Reg1.ToString(), "#01h");
                else
                    throw new System.ArgumentNullException();

            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// InserirOperacaoRelacional falls through when the relation holds and jumps to
        /// strLabelFalso otherwise. GuardarResultadoComparacao then turns the two paths into the
        /// value stored in result.
        /// </summary>
        private void gravarOperacaoRelacional(Operacao operacao, Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            string strLabelFalso = m_moduloAssembly.CriarLabel();
            string strLabelVerdadeiro = m_moduloAssembly.CriarLabel();
            // When the operands are swapped, the operator is first passed through
            // EspelharOperadorRelacional, so that the emitted test matches the new operand order.
            if (ordenarDrabevexs(ref oper1, ref oper2))
                operacao = operacao.EspelharOperadorRelacional();
            m_processador80251.InserirComentarioInstrucaoBin(operacao.Tipo.ToString(), result, oper1, oper2);

            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.InserirOperacaoRelacional(operacao.Tipo, strLabelFalso, oper2);

            m_moduloAssembly.GuardarResultadoComparacao(result, strLabelFalso, strLabelVerdadeiro, operacao.Tipo);
        }

        /// <summary>
        /// Branch form: after the test, the fall-through path jumps to strLabelDestino.
        /// strLabelFalso is placed right after it, so the failing path simply continues with the
        /// next intermediate operation.
        /// </summary>
        private void gravarOperacaoRelacional(Operacao operacao, string strLabelDestino, Simbolo oper1, Simbolo oper2)
        {
            string strLabelFalso = m_moduloAssembly.CriarLabel();
            if (ordenarDrabevexs(ref oper1, ref oper2))
                operacao = operacao.EspelharOperadorRelacional();
            m_processador80251.InserirComentarioInstrucaoBin(operacao.Tipo.ToString(), oper1, oper2);

            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.InserirOperacaoRelacional(operacao.Tipo, strLabelFalso, oper2);

            m_moduloAssembly.SaltarDestino(strLabelDestino);

            m_processador80251.InserirLabel(strLabelFalso, m_moduloAssembly);
        }

        /// <summary>
        /// Inline integer exponentiation by repeated MUL, with R4 as the exponent counter and R0
        /// tracking the sign for signed bases.
        /// </summary>
        private void gravarOperacaoEXPT(Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            m_processador80251.InserirComentarioInstrucaoBin("EXPT", result, oper1, oper2);

            string strLabelLoop         = m_moduloAssembly.CriarLabel();
            string strLabelNSaturar     = m_moduloAssembly.CriarLabel();
            string strLabelSair         = m_moduloAssembly.CriarLabel();
            string strLabelFim          = m_moduloAssembly.CriarLabel();
            string strLabelTabela00     = m_moduloAssembly.CriarLabel();
            string strLabelTabela01     = m_moduloAssembly.CriarLabel();
            string strLabelLoopFim      = m_moduloAssembly.CriarLabel();
            string strLabelSaturar      = m_moduloAssembly.CriarLabel();

            //Casos expoente 0 e 01 são diretos
            m_moduloAssembly.CarregarOperEmReg(oper2, Registrador.R4);
            // The exponent sits in R4 as a down-counter. Exponent 0 stores 1 and exponent 1 stores
            // oper1; each of these leaves through a computed jump to strLabelSair.
            m_processador80251.InserirCMP("R4", "#00");
            m_processador80251.InserirJNE(strLabelTabela00);
            m_moduloAssembly.ProgramarTamanhoReg1(result);
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), "#01");
            m_moduloAssembly.SalvarDoReg1(result);
            GravarSaltoString(strLabelSair);

            m_processador80251.InserirLabel(strLabelTabela00, m_moduloAssembly);
            m_processador80251.InserirCMP("R4", "#01");
            m_processador80251.InserirJNE(strLabelTabela01);
            m_moduloAssembly.CarregarEmReg1(oper1);
            m_moduloAssembly.SalvarDoReg1(result);
            GravarSaltoString(strLabelSair);
            m_processador80251.InserirLabel(strLabelTabela01, m_moduloAssembly);

            // For signed bases, R0 keeps the high part of oper1 as the running sign, and Reg1
            // takes the absolute value of oper1.
            m_moduloAssembly.CarregarEmReg1(oper1);
            if (oper1.DataType.BaseType.EhInteiroSinalizado)
            {
                m_processador80251.InserirMOV("R0", m_moduloAssembly.Reg1.GetRegAlto());
                m_moduloAssembly.CalcularValorModulo(oper1, m_moduloAssembly.Reg1);
            }
            // Counter trace for exponent 3: R4 becomes 1; each pass multiplies Reg1 by the base
            // magnitude and subtracts 1, looping while there is no borrow. So passes run with R4 =
            // 1 and then 0, and Reg1 ends as the magnitude cubed.
            m_processador80251.InserirSUB("R4", "#02");

            m_processador80251.InserirLabel(strLabelLoop, m_moduloAssembly);
            m_moduloAssembly.CarregarEmReg2(oper1);
            if (oper1.DataType.BaseType.EhInteiroSinalizado)
            {
                // Each pass XORs the base's sign into R0 again. Counting the initial load, the
                // sign is applied once per factor, so the result is negative only for a negative
                // base with an odd exponent. For example, (-2)^3 ends as -8.
                m_processador80251.InserirXRL("R0", m_moduloAssembly.Reg2.GetRegAlto());
                m_moduloAssembly.CalcularValorModulo(oper1, m_moduloAssembly.Reg2);
            }
            m_processador80251.InserirMUL(m_moduloAssembly.Reg1.ToString(), m_moduloAssembly.Reg2.ToString());

            // Signed overflow is OV from MUL, or a product whose top bit is set; unsigned overflow
            // is a carry. Either case saturates Reg1 to oper1's upper limit and leaves the loop,
            // and the sign is still applied afterwards.
            if (oper1.DataType.BaseType.EhInteiroSinalizado)
            {
                m_processador80251.InserirJB("OV", strLabelSaturar);
                m_processador80251.InserirCMP(m_moduloAssembly.Reg1.ToString(), "#00");
                m_processador80251.InserirJSL(strLabelSaturar);
                m_processador80251.InserirSJMP(strLabelNSaturar);
            }
            else
                m_processador80251.InserirJNC(strLabelNSaturar);

            m_processador80251.InserirLabel(strLabelSaturar, m_moduloAssembly);
            m_moduloAssembly.SaturarLimiteSuperior(oper1, m_moduloAssembly.Reg1);
            m_processador80251.InserirSJMP(strLabelLoopFim);

            m_processador80251.InserirLabel(strLabelNSaturar, m_moduloAssembly);
            m_processador80251.InserirSUB("R4", "#01");
            m_processador80251.InserirJNC(strLabelLoop);

            m_processador80251.InserirLabel(strLabelLoopFim, m_moduloAssembly);

            if (oper1.DataType.BaseType.EhInteiroSinalizado)
                aplicarSinal("R0", oper1, m_moduloAssembly.Reg1);
            m_moduloAssembly.SalvarDoReg1(result);

            m_processador80251.InserirLabel(strLabelSair, m_moduloAssembly);
        }

        #endregion

        #region Auxiliares da Gravação

        #region Tradução valor de simbolos
    
        /// <summary>
        /// Builds a byte immediate from the hex text that ConverterConstanteParaHexa returns:
        /// characters 6 and 7 give the low byte, prefixed with #0 and suffixed with H. If that text
        /// were 0001FFFE, the result would be #0FEH.
        /// </summary>
        public static string GetHexaValue(Simbolo constante)
        {
            string strHexa = "#0";
            strHexa += constante.ConverterConstanteParaHexa().Substring(6, 2); 
            return strHexa + "H";
        }

        /// <summary>
        /// Characters 0 to 3 form the high word, so text 0001FFFE would give #00001H.
        /// </summary>
        public static string GetHexa16HighValue(Simbolo constante)
        {
            string strHexa = "#0";
            strHexa += constante.ConverterConstanteParaHexa().Substring(0, 4);
            return strHexa + "H";
        }

        /// <summary>
        /// Characters 4 to 7 form the low word, so text 0001FFFE would give #0FFFEH.
        /// </summary>
        public static string GetHexa16LowValue(Simbolo constante)
        {
            string strHexa = "#0";
            strHexa += constante.ConverterConstanteParaHexa().Substring(4, 4);
            return strHexa + "H";
        }

        /// <summary>
        /// The three Negativo variants slice the same character positions from
        /// ConverterConstanteParaHexaNegativo, for the compile-time negation in gravarOperacaoNEG.
        /// </summary>
        public static string GetHexaValueNegativo(Simbolo constante)
        {
            string strHexa = "#0";
            strHexa += constante.ConverterConstanteParaHexaNegativo().Substring(6, 2);
            return strHexa + "H";
        }

        public static string GetHexa16HighValueNegativo(Simbolo constante)
        {
            string strHexa = "#0";
            strHexa += constante.ConverterConstanteParaHexaNegativo().Substring(0, 4);
            return strHexa + "H";
        }

        public static string GetHexa16LowValueNegativo(Simbolo constante)
        {
            string strHexa = "#0";
            strHexa += constante.ConverterConstanteParaHexaNegativo().Substring(4, 4);
            return strHexa + "H";
        }

        /// <summary>
        /// Maps the library's R3 answer to result. R3 = 0 writes 0, or clears the carry for a BOOL
        /// operand; any nonzero R3 writes 1, or sets the carry. Reg1 is sized for result before the
        /// store.
        /// </summary>
        private void consistirResultadoComparacaoExecutivo(Simbolo result)
        {
            m_moduloAssembly.ProgramarTamanhoReg1(result);
            string strLabelFalso = m_moduloAssembly.CriarLabel();
            string strLabelSaida = m_moduloAssembly.CriarLabel();

            m_processador80251.InserirCMP("R3", "#00");
            m_processador80251.InserirJNE(strLabelFalso);
            if (result.EhDrabevex && result.DataType.BaseType.EhBOOL)
                m_processador80251.InserirCLR("C");
            else
                m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), "#00");
            m_processador80251.InserirSJMP(strLabelSaida);
            m_processador80251.InserirLabel(strLabelFalso, m_moduloAssembly);
            if (result.EhDrabevex && result.DataType.BaseType.EhBOOL)
                m_processador80251.InserirSETB("C");
            else
                m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), "#01");

            m_processador80251.InserirLabel(strLabelSaida, m_moduloAssembly);
            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// An R3 of 0 falls past the jump. A nonzero R3 takes the computed jump to strLabel, built
        /// the same way as in GravarSaltoString.
        /// </summary>
        private void consistirResultadoComparacaoExecutivo(string strLabel)
        {
            string strLabelSair = m_moduloAssembly.CriarLabel();

            m_processador80251.InserirCMP("R3", "#00");
            m_processador80251.InserirJE(strLabelSair);
            m_processador80251.InserirMOV(Registradores251.WR26.ToString(), "ENDER_MOD_CHAMADO + 2");
            m_processador80251.InserirADD(Registradores251.WR26.ToString(), "#( " + strLabel + " - PTR_DIR + 16)");
            m_processador80251.InserirLJMP("@WR26");

            m_processador80251.InserirLabel(strLabelSair, m_moduloAssembly);
        }

        /// <returns>true se houve alteração da ordem dos drabevexs</returns>
        private bool ordenarDrabevexs(ref Simbolo oper1, ref Simbolo oper2)
        {
            // Swaps the operands when only oper2 is allocated as an operand, or when oper1 is
            // directly allocated and oper2 is not. Callers whose meaning depends on order must
            // check the return value, as the relational emitters do.
            if (
                    ((!oper1.EhAlocDrabevex) && oper2.EhAlocDrabevex) ||
                    (oper1.EhAlocDireta && (!oper2.EhAlocDireta))
               )
            {
                Simbolo tmp = oper1;
                oper1 = oper2;
                oper2 = tmp;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the whole source in a fixed order: the CPU defines, code and minimum version for
        /// m_strCPU; the shared definitions and module initialisation; the normal or error body;
        /// then the finalisation and the CHF or CHP output signals. Each block ends with CRLF. It
        /// reads CodigoGerado at call time, so it must run after all Gravar* calls.
        /// </summary>
        public string GerarFonteAsm()
        {
            StringBuilder strLAssembly = new StringBuilder();
            
            strLAssembly.AppendFormat("{0}\r\n", ModeloUCP.DefinesCPU(m_strCPU));
            strLAssembly.AppendFormat("{0}\r\n", ModeloUCP.CodigoCPU(m_strCPU));
            strLAssembly.AppendFormat("{0}\r\n", ModeloUCP.VersaoMinimaCPU(m_strCPU));
            strLAssembly.AppendFormat("{0}\r\n", Codigo.DefinicoesIniciais);
            strLAssembly.AppendFormat("{0}\r\n", Codigo.InicializacaoModulo);
            // Normal body: the run test, the input signals, output initialisation, diagnostic
            // initialisation, the generated instructions, and then the routines that the computed
            // error jumps in that code target.
            if (!m_temErroCompilacao)
            {
                strLAssembly.AppendFormat("{0}\r\n", Codigo.TesteExecucaoE018);
                //Indica que funcao ou programa
                if(m_ehModuloFuncao)
                    strLAssembly.AppendFormat("{0}\r\n", Codigo.SinaisInputCHF);
                else
                    strLAssembly.AppendFormat("{0}\r\n", Codigo.SinaisInputCHP);
                strLAssembly.AppendFormat("{0}\r\n", Codigo.InicializaOutput1);
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InicializarDrabevexsDiag(m_simboloDiag));
                strLAssembly.AppendFormat("{0}\r\n", m_processador80251.CodigoGerado);
                // The parameter-error routines are appended only after GravarCheckParamOut has set
                // m_flagParametrosCHF.
                if (m_flagParametrosCHF)
                {
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirParametroEntradaIncorreto());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirParametroSaidaIncorreto());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirParametroEntradaNaoDeclarado());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirParametroSaidaNaoDeclarado());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirParametroConstanteInvalido());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirErroValorConstanteInvalido());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirErroNumeroParametrosEntrada());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirErroNumeroParametrosSaida());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirNumPosicoesTabelaEntradaIncorreto());
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirNumPosicoesTabelaSaidaIncorreto());
                }
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirRetornoIndiceInvalido());    
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirRetornoDivisaoZero());
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirRetornoTempoExcedido());
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirErroModuloChamadoE018());  
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirErroVersaoExecutivo());
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirRetornoChamadasExcedidas()); 
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirZeraInfoDiag());
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirRetornoDiag(m_simboloDiag));
            }
            else 
            {
                // Error body: a function module passes true for all three zeroing flags, and a
                // program passes true only for the first. The diagnostic then records that the
                // module was saved with errors.
                if(m_ehModuloFuncao)
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirZeraSaidasModulo(true, true, true));
                else
                    strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirZeraSaidasModulo(true, false, false));
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirModuloSalvoComErros());    //Modulo salvo com erros no diagnóstico
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirZeraInfoDiag());
                strLAssembly.AppendFormat("{0}\r\n", m_moduloAssembly.InserirRetornoDiag(m_simboloDiag));
            }
            strLAssembly.AppendFormat("{0}\r\n", Codigo.FinalizacaoModulo);
            //Indica que funcao ou programa
            if (m_ehModuloFuncao)
                strLAssembly.AppendFormat("{0}\r\n", Codigo.SinaisOutputCHF);
            else
                strLAssembly.AppendFormat("{0}\r\n", Codigo.SinaisOutputCHP);
            return strLAssembly.ToString();
        }

        public void SalvarASM(string strNomeArquivo)
        {
            // Writes the text from GerarFonteAsm to the file, replacing any existing content.
            // WriteLine adds one more line break after the final CRLF.
            using (StreamWriter sw = new StreamWriter(strNomeArquivo))
            {
                sw.WriteLine(GerarFonteAsm());
            }
        }
        #endregion

        /// <summary>
        /// Negates reg by two's complement when the sign byte in drabevex is negative; zero and
        /// positive values pass through unchanged.
        /// </summary>
        private void aplicarSinal(string drabevex, Simbolo oper, Registrador reg)
        {
            string strLabelPositivo = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirCMP(drabevex, "#00H");
            m_processador80251.InserirJSGE(strLabelPositivo);
            m_moduloAssembly.AplicarComplementoDeDois(oper, reg);
            m_processador80251.InserirLabel(strLabelPositivo, m_moduloAssembly);
        }

        private void consisteResultadoSoma(Simbolo oper, Registrador reg)
        {
            // Signed case: without OV the sum is kept. On OV, the top bit of the wrapped result
            // gives the direction; R11 is the accumulator, so ACC.7 is that bit. A set bit means
            // two positives wrapped negative, and the upper limit is stored. For example, INT
            // 30000 + 10000 wraps to 9C40H and saturates upward.
            if (oper.DataType.BaseType.EhInteiroSinalizado)
            {
                String labelESTOURUP = m_moduloAssembly.CriarLabel();
                String labelESTOURDOWN = m_moduloAssembly.CriarLabel();
                String labelESTOURAPOS = m_moduloAssembly.CriarLabel();

                m_processador80251.InserirJNB("OV", labelESTOURUP);
                m_processador80251.InserirMOV("R11", reg.GetMSByte());
                m_processador80251.InserirJNB("ACC.7", labelESTOURDOWN);
                m_moduloAssembly.SaturarLimiteSuperior(oper, reg);
                m_processador80251.InserirSJMP(labelESTOURAPOS);

                m_processador80251.InserirLabel(labelESTOURDOWN, m_moduloAssembly);
                m_moduloAssembly.SaturarLimiteInferior(oper, reg);

                m_processador80251.InserirLabel(labelESTOURAPOS, m_moduloAssembly);
                
                //Codigo de erro
                m_processador80251.InserirMOV("R0", "#01");
                // Both saturating paths also write 1 into the internal overflow flag through R0;
                // the path without overflow jumps past this write.
                m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");
                m_processador80251.InserirLabel(labelESTOURUP, m_moduloAssembly);
            }
            else if (oper.DataType.BaseType.EhInteiroNaoSinalizado)
            {
                // Unsigned case: a carry from ADD is the overflow, so the upper limit is stored
                // and the overflow flag is set.
                String labelESTOURO = m_moduloAssembly.CriarLabel();

                m_processador80251.InserirJNC(labelESTOURO);
                m_moduloAssembly.SaturarLimiteSuperior(oper, reg);

                //Codigo de erro
                m_processador80251.InserirMOV("R0", "#01");
                m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");

                m_processador80251.InserirLabel(labelESTOURO, m_moduloAssembly);
            }
            else
                throw new System.ArgumentNullException();


        }

        private void consisteResultadoSubtracao(Simbolo oper, Registrador reg)
        {
            // Same signed logic as consisteResultadoSoma. After OV, a set top bit means a positive
            // minus a negative wrapped, giving the upper limit; for example, INT 30000 - (-10000)
            // saturates upward.
            if (oper.DataType.BaseType.EhInteiroSinalizado)
            {
                //Codigos Sinalizados
                String labelESTOURUP = m_moduloAssembly.CriarLabel();
                String labelESTOURDOWN = m_moduloAssembly.CriarLabel();
                String labelESTOURAPOS = m_moduloAssembly.CriarLabel();

                m_processador80251.InserirJNB("OV", labelESTOURUP);
                m_processador80251.InserirMOV("R11", reg.GetMSByte());
                m_processador80251.InserirJNB("ACC.7", labelESTOURDOWN);
                m_moduloAssembly.SaturarLimiteSuperior(oper, reg);
                m_processador80251.InserirSJMP(labelESTOURAPOS);

                m_processador80251.InserirLabel(labelESTOURDOWN, m_moduloAssembly);
                m_moduloAssembly.SaturarLimiteInferior(oper, reg);

                m_processador80251.InserirLabel(labelESTOURAPOS, m_moduloAssembly);
                
                //Codigo de erro
                m_processador80251.InserirMOV("R0", "#01");
                m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");

                m_processador80251.InserirLabel(labelESTOURUP, m_moduloAssembly);
            }
            else if (oper.DataType.BaseType.EhInteiroNaoSinalizado)
            {
                // Unsigned case: a borrow saturates to the lower limit. For example, USINT 3 - 5
                // stores the lower limit instead of the wrapped 254.
                String labelESTOURO = m_moduloAssembly.CriarLabel();

                m_processador80251.InserirJNC(labelESTOURO);
                m_moduloAssembly.SaturarLimiteInferior(oper, reg);
                    
                //Codigo de erro
                m_processador80251.InserirMOV("R0", "#01");
                m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");

                m_processador80251.InserirLabel(labelESTOURO, m_moduloAssembly);
            }
            else
                throw new System.ArgumentNullException();
        }

        #region Drabevex FLOAT

        /// <summary>
        /// Returns true only for symbols whose base type is REAL.
        /// </summary>
        private bool verificarOperacaoFloat(Simbolo simbolo)
        {
            if (simbolo.DataType.BaseType.Tipo == IecDataType.REAL)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the upper 16 bits of the float's IEEE 754 pattern as a decimal string, taken
        /// from bytes 3 and 2 of BitConverter's array on a little-endian machine. For 1.0f, whose
        /// pattern is 3F800000H, that is 3F80H = 16256.
        /// </summary>
        private string getStringFloatHigh(float fConstante)
        {
            return (((int)(System.BitConverter.GetBytes(fConstante))[3] * 256) + ((int)System.BitConverter.GetBytes(fConstante)[2])).ToString();
        }

        /// <summary>
        /// Returns the lower 16 bits as a decimal string, from bytes 1 and 0; for 1.0f this is 0.
        /// </summary>
        private string getStringFloatLow(float fConstante)
        {
            return (((int)(System.BitConverter.GetBytes(fConstante))[1] * 256) + ((int)System.BitConverter.GetBytes(fConstante)[0])).ToString();
        }
        #endregion

        /// <summary>
        /// R3 is copied into R11 so that its bit 1 can be tested as ACC.1. When that bit is set, 1
        /// is written to the internal overflow flag through R0.
        /// </summary>
        private void consistirEstouroOperacaoExecutivo()
        {
            m_processador80251.InserirMOV(Registradores251.R11.ToString(), Registradores251.R3.ToString());
            string strLabelSair = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirJNB("ACC.1", strLabelSair);
            m_processador80251.InserirMOV("R0", "#01");
            m_processador80251.InserirMOV(InternalFlags.InternalOverflow.EnderecoFormatado, "R0");
            m_processador80251.InserirLabel(strLabelSair, m_moduloAssembly);
        }

        /// <summary>
        /// Same bit 1 test as the overflow check, but a set bit takes the computed jump to
        /// ERRO_DIV_ZERO instead of setting a flag.
        /// </summary>
        private void consistirDivisaoPorZeroExecutivo()
        {
            m_processador80251.InserirMOV("R11", "R3");
            string strLabelSair = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirJNB("ACC.1", strLabelSair);
            m_processador80251.InserirMOV("WR26", "ENDER_MOD_CHAMADO + 2");
            m_processador80251.InserirADD("WR26", "#(ERRO_DIV_ZERO - PTR_DIR + 16)");
            m_processador80251.InserirLJMP("@WR26");
            m_processador80251.InserirLabel(strLabelSair, m_moduloAssembly);
        }

        #region ARRAY

        /// <summary>
        /// The index must be an ANY_INT type, or ArgumentException is thrown. It is loaded into
        /// Reg1, checked against the array bounds, adjusted and turned into an element offset. Reg1
        /// is then forced to WR10, which both callers use as the element pointer.
        /// </summary>
        private void consistirPrepararIndiceArray(Simbolo array, Simbolo index)
        {
            if (!index.DataType.BaseType.EhCompativelComANY_INT)
                throw new System.ArgumentException();

            m_moduloAssembly.CarregarEmReg1(index);

            ArrayDataType arr = (ArrayDataType)array.DataType;
            m_moduloAssembly.ConsistirLimitesArray(arr,index);
            m_moduloAssembly.AjustaIndiceArray();
            m_moduloAssembly.DefinirOffsetArray(arr, index, m_moduloAssembly.Reg1);
            m_moduloAssembly.Reg1 = Registrador.WR10;
        }

        #endregion

        #endregion

        #region Conversao drabevexs

        #region Direto para destino
        private void converterDrabevexParaDestino(Simbolo result, Simbolo oper)
        {
            //para o real chama a funcao de movimentacao
            if (oper.DataType.BaseType.EhREAL)
            {
                // A REAL source is first converted by the MOV routine into the spare DINT slot,
                // and the cast continues from that DINT. So, for example, REAL to INT becomes REAL
                // to DINT followed by taking the low word.
                m_moduloAssembly.InserirChamadaFuncao(uiADDR_MOV_OPER, oper, m_simboloRestoDivDint);
                oper = m_simboloRestoDivDint;   //Ignora result e guarda em m_simboloRestoDivDint
            }
            // Dispatch on the target type. BIT and USINT keep the low byte, WORD and INT the low
            // word, and DWORD and DINT widen; unsupported targets throw.
            switch (result.DataType.BaseType.Tipo)
            {
                case IecDataType.BOOL:
                    converterDrabevexParaBool(result, oper);
                    break;
                case IecDataType.BYTE:
                    converterDrabevexParaByte(result, oper);
                    break;
                case IecDataType.WORD:
                    converterDrabevexParaWord(result, oper);
                    break;
                case IecDataType.DWORD:
                    converterDrabevexParaDword(result, oper);
                    break;
                case IecDataType.USINT:
                    converterDrabevexParaUsint(result, oper);
                    break;
                case IecDataType.INT:
                    converterDrabevexParaInt(result, oper);
                    break;
                case IecDataType.DINT:
                    converterDrabevexParaDint(result, oper);
                    break;
                case IecDataType.REAL:
                    converterDrabevexParaReal(result, oper);
                    break;
                default:
                    throw new System.ArgumentNullException();
            }
        }
        /// <summary>
        /// Same table as for operands, except that BOOL targets use converterVariavelParaBool. REAL
        /// sources receive no pre-conversion here.
        /// </summary>
        private void converterVariavelParaDestino(Simbolo result, Simbolo oper)
        {
            switch (result.DataType.BaseType.Tipo)
            {
                case IecDataType.BOOL:
                    converterVariavelParaBool(result, oper);
                    break;
                case IecDataType.BYTE:
                    converterDrabevexParaByte(result, oper);
                    break;
                case IecDataType.WORD:
                    converterDrabevexParaWord(result, oper);
                    break;
                case IecDataType.DWORD:
                    converterDrabevexParaDword(result, oper);
                    break;
                case IecDataType.USINT:
                    converterDrabevexParaUsint(result, oper);
                    break;
                case IecDataType.INT:
                    converterDrabevexParaInt(result, oper);
                    break;
                case IecDataType.DINT:
                    converterDrabevexParaDint(result, oper);
                    break;
                case IecDataType.REAL:
                    converterDrabevexParaReal(result, oper);
                    break;
                default:
                    throw new System.ArgumentNullException();
            }
        }
        /// <summary>
        /// Constants are converted at compile time into immediates that are loaded into a fixed
        /// register and then written to the destination.
        /// </summary>
        private void converterConstanteParaDestino(Simbolo result, Simbolo oper)
        {
            switch (result.DataType.BaseType.Tipo)
            {
                case IecDataType.BOOL:
                    converterConstanteParaBool(result, oper);
                    break;
                case IecDataType.BYTE:
                    converterConstanteParaByte(result, oper);
                    break;
                case IecDataType.WORD:
                    converterConstanteParaWord(result, oper);
                    break;
                case IecDataType.DWORD:
                    converterConstanteParaDword(result, oper);
                    break;
                case IecDataType.USINT:
                    converterConstanteParaUsint(result, oper);
                    break;
                case IecDataType.INT:
                    converterConstanteParaInt(result, oper);
                    break;
                case IecDataType.DINT:
                    converterConstanteParaDint(result, oper);
                    break;
                case IecDataType.REAL:
                    converterConstanteParaReal(result, oper);
                    break;
                default:
                    throw new System.ArgumentNullException();
            }
        }
        #endregion
        #region Drabevex para
        /// <summary>
        /// Nonzero test: a 4-byte value is true if either half is nonzero. The answer is left in
        /// the carry, then Reg1 is switched to R11 for the store.
        /// </summary>
        private void converterDrabevexParaBool(Simbolo result, Simbolo oper)
        {
            String labelDif = m_moduloAssembly.CriarLabel();
            String labelSaida = m_moduloAssembly.CriarLabel();
            m_moduloAssembly.CarregarEmReg1(oper);
            if (oper.DataType.BaseType.Eh4Bytes)
            {
                m_processador80251.InserirCMP(m_moduloAssembly.Reg1.GetRegAlto(), "#00");
                m_processador80251.InserirJNE(labelDif);
                m_processador80251.InserirCMP(m_moduloAssembly.Reg1.GetRegBaixo(), "#00");
                m_processador80251.InserirJNE(labelDif);
            }
            else
            {
                m_processador80251.InserirCMP(m_moduloAssembly.Reg1.ToString(), "#00");
                m_processador80251.InserirJNE(labelDif);
            }
            m_processador80251.InserirCLR("C");
            m_processador80251.InserirSJMP(labelSaida);

            m_processador80251.InserirLabel(labelDif, m_moduloAssembly);
            m_processador80251.InserirSETB("C");
            m_processador80251.InserirLabel(labelSaida, m_moduloAssembly);
            m_moduloAssembly.Reg1 = Registrador.R11;
            m_moduloAssembly.SalvarDoReg1(result);
        }
        /// <summary>
        /// Keeps only the least significant byte, so WORD 1234H becomes 34H.
        /// </summary>
        private void converterDrabevexParaByte(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.CarregarLSByteEmReg1(oper);
            m_moduloAssembly.GravarReg1NoDestino(result);
        }
        /// <summary>
        /// Keeps only the least significant word, so DWORD 00012345H becomes 2345H.
        /// </summary>
        private void converterDrabevexParaWord(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.CarregarLSWordEmReg1(oper);
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        /// <summary>
        /// DR8 is WR8 (high) with WR10 (low), and WR10 is R10:R11. A byte or BOOL source clears WR8
        /// and R10 so that only R11 remains; a word source clears only WR8.
        /// </summary>
        private void converterDrabevexParaDword(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.CarregarEmReg1(oper);
            m_moduloAssembly.Reg1 = Registrador.DR8;
            if (oper.DataType.BaseType.Eh1Byte || oper.DataType.BaseType.EhBOOL)
            {
                m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), "#00");
                m_processador80251.InserirXRL(Registrador.R10.ToString(), Registrador.R10.ToString());
            }
            else if (oper.DataType.BaseType.Eh2Bytes)
                m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), "#00");
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        /// <summary>
        /// Truncates in the same way as converterDrabevexParaByte. For example, INT 300 (012CH)
        /// becomes 2CH = 44, without saturation.
        /// </summary>
        private void converterDrabevexParaUsint(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.CarregarLSByteEmReg1(oper);
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        /// <summary>
        /// Truncates to the low word. For example, DINT 70000 (00011170H) becomes 1170H = 4464.
        /// </summary>
        private void converterDrabevexParaInt(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.CarregarLSWordEmReg1(oper);
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        private void converterDrabevexParaDint(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.CarregarEmReg1(oper);
            m_moduloAssembly.Reg1 = Registrador.DR8;
            if (oper.DataType.BaseType.Eh1Byte || oper.DataType.BaseType.EhBOOL)
            {
                m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), "#00");
                m_processador80251.InserirXRL(Registrador.R10.ToString(), Registrador.R10.ToString());
            }
            else if (oper.DataType.BaseType.Eh2Bytes)
                if (oper.DataType.BaseType.EhINT)
                {
                    // INT is sign-extended: a negative low word makes the high word 0FFFFH, so -5
                    // (FFFBH) becomes FFFFFFFBH. Other 2-byte types are zero-extended.
                    String labelSaiPos = m_moduloAssembly.CriarLabel();
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), "#00");
                    m_processador80251.InserirCMP(m_moduloAssembly.Reg1.GetRegBaixo(), "#00");
                    m_processador80251.InserirJSGE(labelSaiPos);
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), "#0FFFFH");
                    m_processador80251.InserirLabel(labelSaiPos, m_moduloAssembly);
                }
                else
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), "#00");
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        private void converterDrabevexParaReal(Simbolo result, Simbolo oper)
        {
            // BOOL, BYTE and USINT sources are first widened into DINT slot 0 by a recursive cast.
            if (oper.DataType.BaseType.EhBOOL || oper.DataType.BaseType.EhBYTE || oper.DataType.BaseType.EhUSINT)
            {
                converterDrabevexParaDestino(m_ASimboloIntTmp[0], oper);
                oper = m_ASimboloIntTmp[0];
            }
            // Non-operand INT and DINT sources are copied into INT or DINT slot 0, because the MOV
            // routine is given operands; any other type throws.
            if (!oper.EhDrabevex)
            {
                m_moduloAssembly.CarregarEmReg1(oper);
                if (oper.DataType.BaseType.EhINT)
                {
                    m_moduloAssembly.SalvarDoReg1(m_ASimboloMemTmp[0]);
                    oper = m_ASimboloMemTmp[0];
                }
                else if (oper.DataType.BaseType.EhDINT)
                {
                    m_moduloAssembly.SalvarDoReg1(m_ASimboloIntTmp[0]);
                    oper = m_ASimboloIntTmp[0];
                }
                else
                    throw new System.ArgumentException();
            }

            // A non-operand result goes through REAL slot 0. Its current value is copied in, the
            // MOV routine writes the conversion there, and the slot is then copied back into
            // result.
            if (!result.EhDrabevex)
            {
                m_moduloAssembly.CarregarEmReg1(result);
                m_moduloAssembly.SalvarDoReg1(m_ASimboloRealTmp[0]);
                m_moduloAssembly.InserirChamadaFuncao(uiADDR_MOV_OPER, oper, m_ASimboloRealTmp[0]);
                m_moduloAssembly.CarregarEmReg1(m_ASimboloRealTmp[0]);
                m_moduloAssembly.SalvarDoReg1(result);
            }
            else
                m_moduloAssembly.InserirChamadaFuncao(uiADDR_MOV_OPER, oper, result);
        }
        #endregion
        #region Variavel para
        /// <summary>
        /// Like converterDrabevexParaBool, but the answer is written as 0 or 1 into R11 instead of
        /// the carry, so a variable receives a whole byte.
        /// </summary>
        private void converterVariavelParaBool(Simbolo result, Simbolo oper)
        {
            String labelDif = m_moduloAssembly.CriarLabel();
            String labelSaida = m_moduloAssembly.CriarLabel();
            m_moduloAssembly.CarregarEmReg1(oper);
            if (oper.DataType.BaseType.Eh4Bytes)
            {
                m_processador80251.InserirCMP(m_moduloAssembly.Reg1.GetRegAlto(), "#00");
                m_processador80251.InserirJNE(labelDif);
                m_processador80251.InserirCMP(m_moduloAssembly.Reg1.GetRegBaixo(), "#00");
                m_processador80251.InserirJNE(labelDif);
            }
            else
            {
                m_processador80251.InserirCMP(m_moduloAssembly.Reg1.ToString(), "#00");
                m_processador80251.InserirJNE(labelDif);
            }
            m_processador80251.InserirMOV(Registrador.R11.ToString(), "#00");
            m_processador80251.InserirSJMP(labelSaida);

            m_processador80251.InserirLabel(labelDif, m_moduloAssembly);
            m_processador80251.InserirMOV(Registrador.R11.ToString(), "#01");
            m_processador80251.InserirLabel(labelSaida, m_moduloAssembly);
            m_moduloAssembly.Reg1 = Registrador.R11;
            m_moduloAssembly.SalvarDoReg1(result);
        }
        #endregion
        #region Constante para
        /// <summary>
        /// BOOL constants are compared with Simbolo.ConstanteTrue. Integer constants give 0 only
        /// for the value 0, so 5 becomes 1.
        /// </summary>
        private void converterConstanteParaBool(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.Reg1 = Registrador.R11;
            if (oper.DataType is ConstantBooleanType)
            {
                if(oper.Equals(Simbolo.ConstanteTrue))
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), "#01");
                else
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), "#00");
                m_moduloAssembly.GravarReg1NoDestino(result);
            }
            else if (oper.DataType is ConstantIntegerType)
                if (oper.ConverterParaUInt32() == 0)
                {
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), "#00");
                    m_moduloAssembly.GravarReg1NoDestino(result);
                }
                else
                {
                    m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), "#01");
                    m_moduloAssembly.GravarReg1NoDestino(result);
                }
        }
        /// <summary>
        /// Low byte of the constant's hex text is loaded into R11.
        /// </summary>
        private void converterConstanteParaByte(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.Reg1 = Registrador.R11;
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), GetHexaValue(oper));
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        /// <summary>
        /// Low word of the constant's hex text is loaded into WR10.
        /// </summary>
        private void converterConstanteParaWord(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.Reg1 = Registrador.WR10;
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), GetHexa16LowValue(oper));
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        /// <summary>
        /// Both 16-bit halves of the constant are loaded into DR8.
        /// </summary>
        private void converterConstanteParaDword(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.Reg1 = Registrador.DR8;
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), GetHexa16HighValue(oper));
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegBaixo(), GetHexa16LowValue(oper));
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        private void converterConstanteParaUsint(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.Reg1 = Registrador.R11;
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), GetHexaValue(oper));
            m_moduloAssembly.GravarReg1NoDestino(result);
        }
        private void converterConstanteParaInt(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.Reg1 = Registrador.WR10;
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.ToString(), GetHexa16LowValue(oper));
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        private void converterConstanteParaDint(Simbolo result, Simbolo oper)
        {
            m_moduloAssembly.Reg1 = Registrador.DR8;
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), GetHexa16HighValue(oper));
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegBaixo(), GetHexa16LowValue(oper));
            m_moduloAssembly.GravarReg1NoDestino(result);
        }

        /// <summary>
        /// Builds the IEEE 754 single-precision pattern at compile time from a REAL constant, an
        /// integer constant cast to float, or a BOOL constant as 1 or 0. Any other constant type
        /// throws.
        /// </summary>
        private void converterConstanteParaReal(Simbolo result, Simbolo oper)
        {
            byte[] vlNumero = new byte[4];
            if (oper.DataType is ConstantRealType)
            {
                float fConstante = ((ConstantRealType)oper.DataType).Valor;
                vlNumero = System.BitConverter.GetBytes(fConstante);
            }
            else if (oper.DataType is ConstantIntegerType)
            {
                Int64 iConstante = (Int64)((ConstantIntegerType)oper.DataType).Valor;
                vlNumero = System.BitConverter.GetBytes((float)iConstante);
            }
            else if (oper.DataType is ConstantBooleanType)
            {
                Int64 iConstante = ((ConstantBooleanType)oper.DataType).Valor ? 1 : 0;
                vlNumero = System.BitConverter.GetBytes((float)iConstante);
            }
            else
                throw new System.ArgumentNullException();
            // Bytes 3 and 2 form the high word, and bytes 1 and 0 the low word. {0,2:X}
            // right-aligns to two places and the spaces become zeros, so byte 5 gives 05. For 2.5f
            // (40200000H) the moves are #04020H and #00000H.
            string high = string.Format("{0,2:X}", vlNumero[3]).Replace(" ", "0");
            high += string.Format("{0,2:X}", vlNumero[2]).Replace(" ", "0");
            string low = string.Format("{0,2:X}", vlNumero[1]).Replace(" ", "0");
            low += string.Format("{0,2:X}", vlNumero[0]).Replace(" ", "0");

            m_moduloAssembly.Reg1 = Registrador.DR8;
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegAlto(), "#0" + high + "H");
            m_processador80251.InserirMOV(m_moduloAssembly.Reg1.GetRegBaixo(), "#0" + low + "H");
            m_moduloAssembly.GravarReg1NoDestino(result);
        }
        #endregion
        #endregion

        #region Override Asm

        public override void GravarEndCheckOper() { }

        /// <summary>
        /// Table operands must name a table position, or ArgumentException is thrown. MEM, INT and
        /// REAL tables are checked with their position and address and registered through
        /// PreencheTabelaEnderecos. Simple operands are checked by kind, and kinds outside the five
        /// listed throw.
        /// </summary>
        public override void GravarCheckOper(KDrabevex oper)
        {
            if (oper.IsTabela())
            {
                if (!oper.IsPosicaoTabela())
                    throw new System.ArgumentException();
                switch (oper.GetTipo())
                {
                    case KDrabevex.TipoDrabevex.AL_MEM:
                        m_moduloAssembly.ConsistDeclarTableMEM(oper.GetPosicaoTabela(), (int)oper.GetEndereco(), IMPRIMIR_DIAG);
                        m_moduloAssembly.PreencheTabelaEnderecos(oper);
                        break;
                    case KDrabevex.TipoDrabevex.AL_INT:
                        m_moduloAssembly.ConsistDeclarTableINT(oper.GetPosicaoTabela(), (int)oper.GetEndereco(), IMPRIMIR_DIAG);
                        m_moduloAssembly.PreencheTabelaEnderecos(oper);
                        break;
                    case KDrabevex.TipoDrabevex.AL_REAL:
                        m_moduloAssembly.ConsistDeclarTableREAL(oper.GetPosicaoTabela(), (int)oper.GetEndereco(), IMPRIMIR_DIAG);
                        m_moduloAssembly.PreencheTabelaEnderecos(oper);
                        break;
                }
            }
            else
                switch (oper.GetTipo())
                {
                    case KDrabevex.TipoDrabevex.AL_MEM:
                        m_moduloAssembly.ConsistDeclarSimpleMEM((int)oper.GetEndereco(), IMPRIMIR_DIAG);
                        break;
                    case KDrabevex.TipoDrabevex.AL_INT:
                        m_moduloAssembly.ConsistDeclarSimpleINT((int)oper.GetEndereco(), IMPRIMIR_DIAG);
                        break;
                    case KDrabevex.TipoDrabevex.AL_REAL:
                        m_moduloAssembly.ConsistDeclarSimpleREAL((int)oper.GetEndereco(), IMPRIMIR_DIAG);
                        break;
                    case KDrabevex.TipoDrabevex.AL_AUX:
                        m_moduloAssembly.ConsistDeclarSimpleAUX((int)oper.GetEndereco(), IMPRIMIR_DIAG);
                        break;
                    case KDrabevex.TipoDrabevex.AL_OCT:
                        m_moduloAssembly.ConsistDeclarSimpleOCT((int)oper.GetEndereco(), IMPRIMIR_DIAG);
                        break;
                    default:
                        throw new System.ArgumentException();
                }
        }

        /// <summary>
        /// Chooses the conversion family by the kind of the source: operand, variable or constant;
        /// anything else throws.
        /// </summary>
        public override void GravarTypeCast(Simbolo result, Simbolo oper1)
        {
            m_processador80251.InserirComentarioInstrucaoUna("Type Cast", result, oper1);
            if (oper1.EhDrabevex)
                converterDrabevexParaDestino(result, oper1);
            else if (oper1.EhVariavel)
                converterVariavelParaDestino(result, oper1);
            else if (oper1.EhConstante)
                converterConstanteParaDestino(result, oper1);
            else
                throw new System.ArgumentNullException();
        }        

        public override void GravarMov(Simbolo result, Simbolo oper1)
        {
            m_processador80251.InserirComentarioInstrucaoUna("MOV", result, oper1);

            m_moduloAssembly.CarregarEmReg1(oper1);

            // A BOOL operand copied from an operand with subdivision address 0 takes bit 0 of the
            // accumulator through the carry before the store.
            if (result.DataType.BaseType.EhBOOL && result.EhDrabevex && oper1.EhDrabevex && oper1.Drabevex.GetEnderecoSubdivisao() == 0)
                m_processador80251.InserirMOV("C", "ACC.0");

            m_moduloAssembly.SalvarDoReg1(result);
        }

        /// <summary>
        /// Only NEG and NOT are accepted; any other unary operation throws ArgumentException.
        /// </summary>
        public override void GravarOperacaoUnaria(Operacao operacao, Simbolo result, Simbolo oper1)
        {
            switch (operacao.Tipo)
            {
                case TipoDeOperacao.NEG:
                    gravarOperacaoNEG(result, oper1);
                    break;
                case TipoDeOperacao.NOT:
                    gravarOperacaoNOT(result, oper1);
                    break;
                default:
                    throw new System.ArgumentException();
            }
        }

        //Converte drabevex do tipo variavel para o tipo real ou dint,
        //Usado em casos de comparacao e subtracao, este tipo drabevex
        //Transforma apenas do lado esquerdo para direita (sempre)
        private void verificarTrocarVariavelParaDrabevexReal(ref Simbolo result, ref Simbolo oper1, ref Simbolo oper2, ref Simbolo retornoTemporario, Operacao operacao)
        {
            // Except for equality tests, all sides are moved into REAL operand slots. A
            // non-operand result is replaced by slot 0 and reported through retornoTemporario, so
            // that the caller copies it back; oper1 goes to slot 1 and oper2 to slot 2. An EXPT
            // exponent stays where it is, as the library EXPT needs a 1-byte exponent.
            if (!operacao.EhIgualdade)
            {
                if (!result.EhDrabevex && result.DataType.BaseType.EhREAL)
                {
                    retornoTemporario = m_ASimboloRealTmp[0];
                    result = retornoTemporario;
                }
                if (!oper1.EhDrabevex)
                {
                    GravarMov(m_ASimboloRealTmp[1], oper1);
                    oper1 = m_ASimboloRealTmp[1];
                }
                if ((!oper2.EhDrabevex) && (!operacao.EhEXPT))
                {
                    GravarMov(m_ASimboloRealTmp[2], oper2);
                    oper2 = m_ASimboloRealTmp[2];
                }
            }
        }
        //Converte drabevex do tipo variavel para o tipo real ou dint,
        //Usado em casos de comparacao e subtracao, este tipo drabevex
        //Transforma apenas do lado esquerdo para direita (sempre)
        private void verificarTrocarVariavelParaDrabevexDint(ref Simbolo result, ref Simbolo oper1, 
            ref Simbolo oper2, ref Simbolo retornoTemporario, Operacao operacao)
        {
            // Same as the REAL version, but with DINT slots. ADD and SUB are also excluded,
            // because they are emitted inline and accept variables directly.
            if (!operacao.EhIgualdade && 
                operacao.Tipo != TipoDeOperacao.ADD &&
                operacao.Tipo != TipoDeOperacao.SUB)
            {
                if (!result.EhDrabevex && result.DataType.BaseType.EhDINT)
                {
                    retornoTemporario = m_ASimboloIntTmp[0];
                    result = retornoTemporario;
                }
                if (!oper1.EhDrabevex)
                {
                    GravarMov(m_ASimboloIntTmp[1], oper1);
                    oper1 = m_ASimboloIntTmp[1];
                }
                if ((!oper2.EhDrabevex) && (!operacao.EhEXPT))
                {
                    GravarMov(m_ASimboloIntTmp[2], oper2);
                    oper2 = m_ASimboloIntTmp[2];
                }
            }
        }

        public override void GravarOperacaoBinaria(Operacao operacao, Simbolo result, Simbolo oper1, Simbolo oper2)
        {
            // The operation family is chosen by oper1's type alone. REAL uses library calls; DINT
            // mixes inline ADD, SUB and logic with library MUL, DIV, MOD, EXPT and ordering tests;
            // all other types are inline. Unsupported operations throw ArgumentException.
            Simbolo retornoTemporario = null;
            // Keeps the caller's destination, because result may be replaced by a scratch slot
            // during the REAL or DINT preparation.
            Simbolo originalResult = result;
            if (oper1.DataType.BaseType.Tipo == IecDataType.REAL) //ja verifica se eh real
            {
                verificarTrocarVariavelParaDrabevexReal(ref result, ref oper1, ref oper2, ref retornoTemporario, operacao);
                switch (operacao.Tipo)
                {
                    case TipoDeOperacao.ADD:
                        gravarOperacaoExecutivoADD(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.SUB:
                        gravarOperacaoExecutivoSUB(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.MUL:
                        gravarOperacaoExecutivoMUL(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.DIV:
                        gravarOperacaoExecutivoDIV(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.EXPT:
                        gravarOperacaoExecutivoEXPT(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.GT:
                        gravarOperacaoExecutivoGT(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.LT:
                        gravarOperacaoExecutivoLT(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.GE:
                        gravarOperacaoExecutivoGE(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.LE:
                        gravarOperacaoExecutivoLE(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.EQ:
                    case TipoDeOperacao.NE:
                        gravarOperacaoRelacional(operacao, result, oper1, oper2);
                        break;
                    default:
                        throw new System.ArgumentException();
                }
            }
            else if (oper1.DataType.BaseType.Tipo == IecDataType.DINT) //ja verifica se eh dint
            {
                verificarTrocarVariavelParaDrabevexDint(ref result, ref oper1, ref oper2, ref retornoTemporario, operacao);

                switch (operacao.Tipo)
                {
                    case TipoDeOperacao.ADD:
                        gravarOperacaoADD(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.SUB:
                        gravarOperacaoSUB(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.MUL:
                        gravarOperacaoExecutivoMUL(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.DIV:
                        gravarOperacaoExecutivoDIV(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.MOD:
                        gravarOperacaoExecutivoMOD(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.EXPT:
                        gravarOperacaoExecutivoEXPT(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.AND:
                        gravarOperacaoAND(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.OR:
                        gravarOperacaoOR(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.XOR:
                        gravarOperacaoXOR(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.GT:
                        gravarOperacaoExecutivoGT(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.LT:
                        gravarOperacaoExecutivoLT(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.GE:
                        gravarOperacaoExecutivoGE(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.LE:
                        gravarOperacaoExecutivoLE(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.EQ:
                    case TipoDeOperacao.NE:
                        gravarOperacaoRelacional(operacao, result, oper1, oper2);
                        break;
                    default:
                        throw new System.ArgumentException();
                }
            }
            else
                switch (operacao.Tipo)
                {
                    case TipoDeOperacao.ADD:
                        gravarOperacaoADD(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.SUB:
                        gravarOperacaoSUB(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.MUL:
                        gravarOperacaoMUL(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.DIV:
                        gravarOperacaoDIV(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.MOD:
                        gravarOperacaoMOD(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.AND:
                        gravarOperacaoAND(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.OR:
                        gravarOperacaoOR(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.XOR:
                        gravarOperacaoXOR(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.EXPT:
                        gravarOperacaoEXPT(result, oper1, oper2);
                        break;
                    case TipoDeOperacao.EQ:
                    case TipoDeOperacao.NE:
                    case TipoDeOperacao.GT:
                    case TipoDeOperacao.GE:
                    case TipoDeOperacao.LT:
                    case TipoDeOperacao.LE:
                        gravarOperacaoRelacional(operacao, result, oper1, oper2);
                        break;
                    default:
                        throw new System.ArgumentException();
                }
            // When the result was redirected, it is copied back to the real destination. Register
            // tracking is released after every binary operation, so that none stays reserved for
            // the next one.
            if (retornoTemporario != null)
                GravarMov(originalResult, retornoTemporario);
            m_moduloAssembly.LiberarRegs();
        }

        /// <summary>
        /// Unconditional jump: WR26 is built from the word at ENDER_MOD_CHAMADO + 2 plus the
        /// label's offset from PTR_DIR plus 16, then used for an indirect LJMP.
        /// </summary>
        public override void GravarSalto(Simbolo label)
        {
            m_processador80251.InserirComentarioInstrucaoUna("JMP", label);
            m_processador80251.InserirMOV(Registradores251.WR26.ToString(), "ENDER_MOD_CHAMADO + 2");
            m_processador80251.InserirADD(Registradores251.WR26.ToString(), "#(" + label.Nome + " - PTR_DIR + 16)");
            m_processador80251.InserirLJMP("@WR26");
        }

        /// <summary>
        /// Same computed jump as GravarSalto, for a label given by name. It serves the error
        /// routines, the EXPT shortcuts and call targets.
        /// </summary>
        private void GravarSaltoString(string label)
        {
            m_processador80251.InserirComentario("Salto absoluto para " + label);
            m_processador80251.InserirMOV(Registradores251.WR26.ToString(), "ENDER_MOD_CHAMADO + 2");
            m_processador80251.InserirADD(Registradores251.WR26.ToString(), "#(" + label + " - PTR_DIR + 16)");
            m_processador80251.InserirLJMP("@WR26");
        }

        public override void GravarSaltoCondicional(Operacao operacao, Simbolo oper1, Simbolo oper2, Simbolo label)
        {
            // REAL and DINT ordering tests go through the library, with operands moved into slots
            // 1 and 2. JEQ and JNE for every type, and all tests on other types, use the inline
            // relational branch.
            if (oper1.DataType.BaseType.Tipo == IecDataType.REAL || oper1.DataType.BaseType.Tipo == IecDataType.DINT)
            {
                if (oper1.DataType.BaseType.Tipo == IecDataType.DINT && operacao.Tipo != TipoDeOperacao.JMP_EQ && operacao.Tipo != TipoDeOperacao.JMP_NE)
                {
                    if (!oper1.EhDrabevex)
                    {
                        GravarMov(m_ASimboloIntTmp[1], oper1);
                        oper1 = m_ASimboloIntTmp[1];
                    }

                    if ((!oper2.EhDrabevex) && (!operacao.EhEXPT))
                    {
                        GravarMov(m_ASimboloIntTmp[2], oper2);
                        oper2 = m_ASimboloIntTmp[2];
                    }
                }

                if (oper1.DataType.BaseType.Tipo == IecDataType.REAL && operacao.Tipo != TipoDeOperacao.JMP_EQ && operacao.Tipo != TipoDeOperacao.JMP_NE)
                {
                    if (!oper1.EhDrabevex)
                    {
                        GravarMov(m_ASimboloRealTmp[1], oper1);
                        oper1 = m_ASimboloRealTmp[1];
                    }
                    if (!oper2.EhDrabevex)
                    {
                        GravarMov(m_ASimboloRealTmp[2], oper2);
                        oper2 = m_ASimboloRealTmp[2];
                    }
                }
                
                switch (operacao.Tipo)
                {
                    case TipoDeOperacao.JMP_LE:
                        gravarOperacaoExecutivoLE(label.Nome, oper1, oper2);
                        break;
                    case TipoDeOperacao.JMP_GE:
                        gravarOperacaoExecutivoGE(label.Nome, oper1, oper2);
                        break;
                    case TipoDeOperacao.JMP_LT:
                        gravarOperacaoExecutivoLT(label.Nome, oper1, oper2);
                        break;
                    case TipoDeOperacao.JMP_GT:
                        gravarOperacaoExecutivoGT(label.Nome, oper1, oper2);
                        break;
                    case TipoDeOperacao.JMP_EQ:
                    case TipoDeOperacao.JMP_NE:
                        gravarOperacaoRelacional(operacao, label.Nome, oper1, oper2);
                        break;
                    default:
                        throw new System.ArgumentException();
                }
            }
            else
                switch (operacao.Tipo)
                {
                    case TipoDeOperacao.JMP_EQ:
                    case TipoDeOperacao.JMP_NE:
                    case TipoDeOperacao.JMP_LE:
                    case TipoDeOperacao.JMP_LT:
                    case TipoDeOperacao.JMP_GE:
                    case TipoDeOperacao.JMP_GT:
                        gravarOperacaoRelacional(operacao, label.Nome, oper1, oper2);
                        break;
                    default:
                        throw new System.ArgumentException();
                }
        }

        /// <summary>
        /// The index is first turned into a pointer in WR10; the element is then read into Reg2 and
        /// stored into result.
        /// </summary>
        public override void GravarGetIndex(Simbolo result, Simbolo array, Simbolo index)
        {
            m_processador80251.InserirComentarioInstrucaoBin("GET_IDX", result, array, index);

            consistirPrepararIndiceArray(array, index);
            m_moduloAssembly.CarregarDrabevexEmReg2(array, m_moduloAssembly.Reg1);
            m_moduloAssembly.SalvarDoReg2(result);
        }

        /// <summary>
        /// The index is turned into a pointer in WR10, and oper1 is written into the element it
        /// addresses.
        /// </summary>
        public override void GravarSetIndex(Simbolo array, Simbolo index, Simbolo oper1)
        {
            m_processador80251.InserirComentarioInstrucaoBin("SET_IDX", oper1, array, index);

            consistirPrepararIndiceArray(array, index);
            m_moduloAssembly.CarregarRegEmArray(array, m_moduloAssembly.Reg1, oper1);
        }

        public override void GravarCall(Simbolo funcao)
        {
            m_processador80251.InserirComentarioInstrucaoUna("CALL", funcao);

            string strLabelRetorno = m_moduloAssembly.CriarLabel();
            string strLabelFim = m_moduloAssembly.CriarLabel();

            // Nesting counter: NUM_CHAMADAS is read into R11, incremented and written back. A
            // count above 16 jumps to ERRO_CHAMADA_EXCEDENTE, so at most 16 levels run.
            m_processador80251.InserirMOV("R11", NUM_CHAMADAS);
            m_processador80251.InserirINC();
            m_processador80251.InserirMOV(NUM_CHAMADAS, "R11");
            m_processador80251.InserirCMP("R11", "#16");
            m_processador80251.InserirJLE(strLabelFim);
            GravarSaltoString(ERRO_CHAMADA_EXCEDENTE);
            m_processador80251.InserirLabel(strLabelFim, m_moduloAssembly);
            
            // A three-word frame is pushed on the stack addressed by WR22, which grows upward by 2
            // before each store: the computed return address, the current line number in WR24, and
            // WR30. GravarReturn pops them in reverse, so both sides must change together.
            m_processador80251.InserirINC("WR22", "#2");
            m_processador80251.InserirMOV("WR26", "ENDER_MOD_CHAMADO + 2");
            m_processador80251.InserirADD("WR26", "#(" + strLabelRetorno + " - PTR_DIR + 16)");
            m_processador80251.InserirMOV("@WR22", "WR26");
            m_processador80251.InserirINC("WR22", "#2");
            m_processador80251.InserirMOV("@WR22", "WR24");
            m_processador80251.InserirINC("WR22", "#2");
            m_processador80251.InserirMOV("@WR22", "WR30");

            // The jump target is the function symbol's text, with any colon removed and
            // surrounding spaces trimmed.
            GravarSaltoString(funcao.ToString().Replace(":","").Trim());
            m_processador80251.InserirLabel(strLabelRetorno, m_moduloAssembly);
        }

        /// <summary>
        /// After the call returns, the function's return variable is copied into result with an
        /// ordinary move.
        /// </summary>
        public override void GravarCall(Simbolo funcao, Simbolo result)
        {
            GravarCall(funcao);
            GravarMov(result, funcao.Funcao.VarRetorno);
        }

        /// <summary>
        /// Input parameters are plain moves into the callee's parameter symbol, emitted before the
        /// call.
        /// </summary>
        public override void GravarParam(Simbolo par, Simbolo oper1)
        {
            m_processador80251.InserirComentario("Carrega parâmetro de entrada");
            GravarMov(par, oper1);
        }

        public override void GravarLabel(Simbolo label)
        {
            m_processador80251.InserirLabel(label.Nome, m_moduloAssembly);
        }

        public override void GravarReturn(Simbolo name)
        {
            m_processador80251.InserirComentario("RETURN");

            // Pops WR30, WR24 and the return address WR26 in the reverse of GravarCall's push
            // order, which leaves WR22 where it was before the call. It then decrements the
            // nesting counter and jumps back.
            m_processador80251.InserirMOV("WR30", "@WR22");
            m_processador80251.InserirDEC("WR22", "#2");
            m_processador80251.InserirMOV("WR24", "@WR22");
            m_processador80251.InserirDEC("WR22", "#2");
            m_processador80251.InserirMOV("WR26", "@WR22");
            m_processador80251.InserirDEC("WR22", "#2");
            m_processador80251.InserirMOV("R11", NUM_CHAMADAS);
            m_processador80251.InserirDEC();
            m_processador80251.InserirMOV(NUM_CHAMADAS, "R11");
            m_processador80251.InserirLJMP("@WR26");
        }

        public override void Finalizar()
        {
        }

        public override void GravarMemSet(int iEndInicial, int iQtdBytes, Byte byValor)
        {
            m_processador80251.InserirComentario(String.Format("MEMSET -> Inicial:{0},  Num. bytes:{1}, Padrão:{2}",iEndInicial,iQtdBytes,byValor));
            //Memorizando Endereco Inicial e Numero de Bytes
            m_processador80251.InserirMOV(Registrador.WR10.ToString(), "#" + iEndInicial.ToString());
            // WR10 is the write pointer, WR8 the counter and R0 the fill byte, all loaded before
            // the loop starts.
            m_processador80251.InserirMOV(Registrador.WR8.ToString(), "#" + (iQtdBytes - 1).ToString());
            m_processador80251.InserirMOV("R0", "#" + byValor.ToString());
            // The loop stores a byte, advances the pointer and subtracts 1, repeating until the
            // subtraction borrows. So it writes one byte more than the counter: the counter starts
            // at iQtdBytes - 1, and iQtdBytes = 3 fills 3 bytes.
            string strLabelLoop = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirLabel(strLabelLoop, m_moduloAssembly);
            m_processador80251.InserirMOV("@" + Registrador.WR10.ToString(), "R0");
            m_processador80251.InserirINC(Registrador.WR10.ToString(), "#01");
            m_processador80251.InserirSUB(Registrador.WR8.ToString(), "#01");
            m_processador80251.InserirJNC(strLabelLoop);
        }

        public override void GravarLine(int iLinha)
        {
            m_processador80251.InserirComentario("Guarda o número da linha");
            // WR24 holds the current source line for diagnostics; GravarCall saves it and
            // GravarReturn restores it across calls.
            m_processador80251.InserirMOV("WR24", "#" + iLinha.ToString());
        }

        public void consisteSaidaTemporizador(Simbolo Q)
        {
            // Takes bit 0 of R3 as Q. An operand receives it through the carry, and a variable
            // receives a 0 or 1 byte stored from R11.
            m_processador80251.InserirMOV("R11", "R3");
            m_processador80251.InserirANL("R11", "#01");
            if (Q.EhDrabevex)
                m_processador80251.InserirMOV("C", "ACC.0");
            m_moduloAssembly.Reg1 = Registrador.R11;
            m_moduloAssembly.SalvarDoReg1(Q);
        }
        #endregion

        #region CFH
        private void descarregarTipoDrabevexs(Simbolo[] param)
        {
            for (int i = 0; i < param.Length; i++)
            {
                // Each descriptor starts at @WR2 with a type byte, read into R0, followed by a
                // 16-bit number read into WR12. The size routines then write the local value to
                // the place this describes.
                m_processador80251.InserirMOV("R0", "@WR2");
                m_processador80251.InserirMOV("WR12", "@WR2 + 1");

                if (param[i].DataType.BaseType.Eh1Byte)
                {
                    descarregarDrabevex1Byte(param[i]);
                }
                else if (param[i].DataType.BaseType.Eh2Bytes)
                {
                    descarregarDrabevex2Bytes(param[i]);
                }
                else if (param[i].DataType.BaseType.EhDINT || param[i].DataType.BaseType.EhDWORD)
                {
                    descarregarDrabevex4Bytes(param[i]);
                }
                else if (param[i].DataType.BaseType.EhREAL)
                {
                    descarregarDrabevexReal(param[i]);
                }
                else
                    throw new System.ArgumentNullException();
                //Faz jump para o proximo drabevex
                if (i < (param.Length - 1) && param.Length > 1)
                {
                    // Descriptors are 3 bytes apart. The pointer is advanced between entries only,
                    // never after the last one, and the size routines do not advance it
                    // themselves.
                    m_processador80251.InserirComentario("Aponta para o próximo drabevex de saída");
                    m_processador80251.InserirADD("WR2", "#03");
                    m_processador80251.InserirComentario("");
                }
            }
        }

        private void descarregarDrabevex1Byte(Simbolo param)
        {
            string strLabelFlag = m_moduloAssembly.CriarLabel();
            string strLabelESalva = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirComentario("Copia resultado para drabevex de saída ");
            // AUX descriptors address the OFFSET_OPER_A area and any other type the
            // OFFSET_OPER_E_S area; WR30 becomes that base plus the number.
            m_processador80251.InserirCMP("R0", TIPO_AUX);
            m_processador80251.InserirJE(strLabelFlag);
            m_processador80251.InserirMOV("WR30", "#" + ModuloAssembly.OFFSET_OPER_E_S);
            m_processador80251.InserirADD("WR30", "WR12");
            m_processador80251.InserirSJMP(strLabelESalva);
            
            m_processador80251.InserirLabel(strLabelFlag, m_moduloAssembly);
            m_processador80251.InserirMOV("WR30", "#" + ModuloAssembly.OFFSET_OPER_A);
            m_processador80251.InserirADD("WR30", "WR12");
            m_processador80251.InserirLabel(strLabelESalva, m_moduloAssembly);
            
            // Arrays copy arr.Elementos bytes one by one from the parameter's address through WR0,
            // counting down in WR4. A scalar is loaded, and its byte in R11 is written out.
            if (param.EhArray)
            {
                m_processador80251.InserirMOV("WR0", "#" + param.EnderecoFormatado);
                ArrayDataType arr = (ArrayDataType)param.DataType;
                m_processador80251.InserirMOV("WR4", "#" + arr.Elementos.ToString());
                string strLabelLoopDescarregar = m_moduloAssembly.CriarLabel();
                m_processador80251.InserirLabel(strLabelLoopDescarregar, m_moduloAssembly);
                m_processador80251.InserirMOV("R11", "@WR0");
                m_processador80251.InserirMOV("@WR30", "R11");
                m_processador80251.InserirINC("WR30", "#01");
                m_processador80251.InserirINC("WR0", "#01");
                m_processador80251.InserirDEC("WR4", "#01");
                m_processador80251.InserirCMP("WR4", "#00");
                m_processador80251.InserirJNE(strLabelLoopDescarregar);
            }
            else
            {
                m_moduloAssembly.CarregarEmReg1(param);
                m_processador80251.InserirMOV("@WR30", "R11");
            }
            
        }
        private void descarregarDrabevex2Bytes(Simbolo param)
        {
            string strLabelFlag = m_moduloAssembly.CriarLabel();
            string strLabelMEMSalva = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirComentario("Copia resultado para drabevex de saída ");
            // For arrays, a type other than MEM is taken as a table. R13, the low byte of the
            // number, is offset into the table list, WR12 is doubled to index 2-byte entries, and
            // the table's address is read into WR30. MEM descriptors and scalars use OFFSET_OPER_M
            // plus the number.
            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_MEM);
                m_processador80251.InserirJE(strLabelFlag);
                m_processador80251.InserirADD("R13", ModuloAssembly.OFFSET_NUM_TAB_MEM);
                m_processador80251.InserirSLL("WR12");
                m_processador80251.InserirMOV("WR30", "@WR12 + " + ModuloAssembly.OFFSET_END_TAB);
                m_processador80251.InserirSJMP(strLabelMEMSalva);
            }
            m_processador80251.InserirLabel(strLabelFlag, m_moduloAssembly);
            m_processador80251.InserirMOV("WR30", ModuloAssembly.OFFSET_OPER_M);
            m_processador80251.InserirADD("WR30", "WR12");
            m_processador80251.InserirLabel(strLabelMEMSalva, m_moduloAssembly);
            // Array elements are copied word by word through WR10, counting elements down in WR4
            // until it reaches 0.
            if (param.EhArray)
            {
                m_processador80251.InserirMOV("WR0", "#" + param.EnderecoFormatado);
                ArrayDataType arr = (ArrayDataType)param.DataType;
                m_processador80251.InserirMOV("WR4", "#" + arr.Elementos.ToString());
                string strLabelLoopDescarregar = m_moduloAssembly.CriarLabel();
                m_processador80251.InserirLabel(strLabelLoopDescarregar, m_moduloAssembly);
                m_processador80251.InserirMOV("WR10", "@WR0");
                // @DR28 writes through the register pair whose low word is WR30, so advancing WR30
                // advances the destination.
                m_processador80251.InserirMOV("@DR28", "WR10");
                m_processador80251.InserirINC("WR30", "#02");
                m_processador80251.InserirINC("WR0", "#02");
                m_processador80251.InserirDEC("WR4", "#01");
                m_processador80251.InserirCMP("WR4", "#00");
                m_processador80251.InserirJNE(strLabelLoopDescarregar);
            }
            else
            {
                m_moduloAssembly.CarregarEmReg1(param);
                m_processador80251.InserirMOV("@DR28", "WR10");
            }
        }

        private void descarregarDrabevex4Bytes(Simbolo param)
        {
            string strLabelFlag = m_moduloAssembly.CriarLabel();
            string strLabelINTSalva = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirComentario("Copia resultado para drabevex de saída ");
            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_INT);
                m_processador80251.InserirJE(strLabelFlag);
                m_processador80251.InserirADD("R13", ModuloAssembly.OFFSET_NUM_TAB_INT);
                m_processador80251.InserirSLL("WR12");
                m_processador80251.InserirMOV("WR30", "@WR12 + " + ModuloAssembly.OFFSET_END_TAB);
                m_processador80251.InserirSJMP(strLabelINTSalva);
            }
            m_processador80251.InserirLabel(strLabelFlag, m_moduloAssembly);
            m_processador80251.InserirMOV("WR30", ModuloAssembly.OFFSET_OPER_I);
            m_processador80251.InserirADD("WR30", "WR12");
            m_processador80251.InserirLabel(strLabelINTSalva, m_moduloAssembly);
            if (param.EhArray)
            {
                m_processador80251.InserirMOV("WR0", "#" + param.EnderecoFormatado);
                ArrayDataType arr = (ArrayDataType)param.DataType;
                m_processador80251.InserirMOV("WR4", "#" + arr.Elementos.ToString());
                string strLabelLoopDescarregar = m_moduloAssembly.CriarLabel();
                m_processador80251.InserirLabel(strLabelLoopDescarregar, m_moduloAssembly);
                m_processador80251.InserirMOV("WR10", "@WR0");
                m_processador80251.InserirMOV("@DR28", "WR10");
                m_processador80251.InserirINC("WR30", "#02");
                m_processador80251.InserirINC("WR0", "#02");

                m_processador80251.InserirMOV("WR10", "@WR0");
                m_processador80251.InserirMOV("@DR28", "WR10");
                m_processador80251.InserirINC("WR30", "#02");
                m_processador80251.InserirINC("WR0", "#02");

                m_processador80251.InserirDEC("WR4", "#01");
                m_processador80251.InserirCMP("WR4", "#00");
                m_processador80251.InserirJNE(strLabelLoopDescarregar);
            }
            else
            {
                m_moduloAssembly.CarregarEmReg1(param);
                m_processador80251.InserirMOV("@DR28", m_moduloAssembly.Reg1.GetRegAlto());
                m_processador80251.InserirMOV("@DR28 + 2", m_moduloAssembly.Reg1.GetRegBaixo());
            }
        }

        /// <summary>
        /// Same layout as the 4-byte case, with FLU tables and the OFFSET_OPER_R area.
        /// </summary>
        private void descarregarDrabevexReal(Simbolo param)
        {
            string strLabelFlag = m_moduloAssembly.CriarLabel();
            string strLabelFLUSalva = m_moduloAssembly.CriarLabel();
            m_processador80251.InserirComentario("Copia resultado para drabevex de saída ");
            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_FLU);
                m_processador80251.InserirJE(strLabelFlag);
                m_processador80251.InserirADD("R13", ModuloAssembly.OFFSET_NUM_TAB_FLU);
                m_processador80251.InserirSLL("WR12");
                m_processador80251.InserirMOV("WR30", "@WR12 + " + ModuloAssembly.OFFSET_END_TAB);
                m_processador80251.InserirSJMP(strLabelFLUSalva);
            }
            m_processador80251.InserirLabel(strLabelFlag, m_moduloAssembly);
            m_processador80251.InserirMOV("WR30", ModuloAssembly.OFFSET_OPER_R);
            m_processador80251.InserirADD("WR30", "WR12");
            m_processador80251.InserirLabel(strLabelFLUSalva, m_moduloAssembly);
            if (param.EhArray)
            {
                m_processador80251.InserirMOV("WR0", "#" + param.EnderecoFormatado);
                ArrayDataType arr = (ArrayDataType)param.DataType;
                m_processador80251.InserirMOV("WR4", "#" + arr.Elementos.ToString());
                string strLabelLoopDescarregar = m_moduloAssembly.CriarLabel();
                m_processador80251.InserirLabel(strLabelLoopDescarregar, m_moduloAssembly);
                m_processador80251.InserirMOV("WR10", "@WR0");
                m_processador80251.InserirMOV("@DR28", "WR10");
                m_processador80251.InserirINC("WR30", "#02");
                m_processador80251.InserirINC("WR0", "#02");

                m_processador80251.InserirMOV("WR10", "@WR0");
                m_processador80251.InserirMOV("@DR28", "WR10");
                m_processador80251.InserirINC("WR30", "#02");
                m_processador80251.InserirINC("WR0", "#02");

                m_processador80251.InserirDEC("WR4", "#01");
                m_processador80251.InserirCMP("WR4", "#00");
                m_processador80251.InserirJNE(strLabelLoopDescarregar);
            }
            else
            {
                m_moduloAssembly.CarregarEmReg1(param);
                m_processador80251.InserirMOV("@DR28", m_moduloAssembly.Reg1.GetRegAlto());
                m_processador80251.InserirMOV("@DR28 + 2", m_moduloAssembly.Reg1.GetRegBaixo());
            }
        }

        private void consistirCarregarTipoDrabevex(Simbolo[] param, bool bVerificaConstante)
        {
            // Reads each input descriptor and dispatches by size. Unlike the output walks, the
            // per-size routines advance WR2 themselves: by 3 bytes, or by 5 for KI and KF
            // constants. bVerificaConstante decides whether constant descriptors are accepted.
            for (int i = 0; i < param.Length; i++)
            {
                m_processador80251.InserirMOV("R0", "@WR2");
                m_processador80251.InserirMOV("WR12", "@WR2 + 1");

                if (param[i].DataType.BaseType.Eh1Byte)
                {
                    tratarDrabevex1Byte(param[i], bVerificaConstante, i);
                }
                else if (param[i].DataType.BaseType.Eh2Bytes)
                {
                    tratarDrabevex2Bytes(param[i], bVerificaConstante, i);
                }
                else if (param[i].DataType.BaseType.EhDINT || param[i].DataType.BaseType.EhDWORD)
                {
                    tratarDrabevex4Bytes(param[i], bVerificaConstante, i);
                }
                else if (param[i].DataType.BaseType.EhREAL)
                {
                    tratarDrabevexReal(param[i], bVerificaConstante, i);
                }
                else
                    throw new System.ArgumentNullException();
            }
        }

        private void consistirTipoDrabevexsSaida(Simbolo[] param)
        {
            // Validates output descriptors only; nothing is copied. The pointer advances here by 3
            // between entries.
            for (int i = 0; i < param.Length; i++)
            {
                m_processador80251.InserirMOV("R0", "@WR2");
                m_processador80251.InserirMOV("WR12", "@WR2 + 1");

                if (param[i].DataType.BaseType.Eh1Byte)
                {
                    consistirDrabevex1Byte(param[i], i);
                }
                else if (param[i].DataType.BaseType.Eh2Bytes)
                {
                    consistirDrabevex2Bytes(param[i], i);
                }
                else if (param[i].DataType.BaseType.EhDINT || param[i].DataType.BaseType.EhDWORD)
                {
                    consistirDrabevex4Bytes(param[i], i);
                }
                else if (param[i].DataType.BaseType.EhREAL)
                {
                    consistirDrabevexReal(param[i], i);
                }
                else
                    throw new System.ArgumentNullException();

                //Faz jump para o proximo drabevex
                if (i < (param.Length - 1) && param.Length > 1)
                {
                    m_processador80251.InserirComentario("Aponta para o próximo drabevex de saída");
                    m_processador80251.InserirADD("WR2", "#03");
                    m_processador80251.InserirComentario("");
                }
            }
        }

        private void consistirDrabevex1Byte(Simbolo param, int iIndiceDrabevex)
        {
            string strLabelEAU = m_moduloAssembly.CriarLabel();
            string strLabelExit = m_moduloAssembly.CriarLabel();
            string strLabelEApos = m_moduloAssembly.CriarLabel();
            string strLabelTIPO_AUX = m_moduloAssembly.CriarLabel();
            string strLabelErroHibrido = m_moduloAssembly.CriarLabel();
            string strLabelTipoInvalido = m_moduloAssembly.CriarLabel();

            // For an array, WR4 becomes the number of its last element. A carry means it ran past
            // FFFFH, and control goes to the range-error label.
            if (param.EhArray)
            {
                ArrayDataType arr = (ArrayDataType)param.DataType;
                m_processador80251.InserirMOV("WR4", "WR12");
                m_processador80251.InserirADD("WR4", "#" + (arr.Elementos - 1).ToString());
                m_processador80251.InserirJC(strLabelErroHibrido);
            }

            // E/S and AUX descriptors are checked against their own limits; any other type goes to
            // the wrong-type label.
            m_processador80251.InserirCMP("R0", TIPO_E_S);
            m_processador80251.InserirJE(strLabelEApos);
            m_processador80251.InserirCMP("R0", TIPO_AUX);
            m_processador80251.InserirJNE(strLabelTIPO_AUX);

            consistirLimitesDrabevex(param, "#" + ModuloAssembly.OFFSET_OPER_A, ModuloAssembly.LIMITE_OPER_A, iIndiceDrabevex, strLabelErroHibrido);
            m_processador80251.InserirSJMP(strLabelEAU);

            m_processador80251.InserirLabel(strLabelEApos, m_moduloAssembly);

            consistirLimitesDrabevex(param, "#" + ModuloAssembly.OFFSET_OPER_E_S, ModuloAssembly.LIMITE_OPER_E_S, iIndiceDrabevex, strLabelErroHibrido);
            m_processador80251.InserirSJMP(strLabelEAU);

            // The error stubs sit after an unconditional SJMP, so they are reached only from
            // failing checks.
            criarVetorSaltosDiagnosticoSaida(param, iIndiceDrabevex, strLabelTIPO_AUX, strLabelErroHibrido, strLabelTipoInvalido);

            m_processador80251.InserirLabel(strLabelEAU, m_moduloAssembly);
        }
        private void consistirDrabevex2Bytes(Simbolo param, int iIndiceDrabevex)
        {
            // Arrays may also be given a TM table. MEM variables are range-checked with element
            // size 2, and a table reference is validated and ends by jumping to strLabelMEM.
            string strLabelMEM = m_moduloAssembly.CriarLabel();
            string strLabelTM = m_moduloAssembly.CriarLabel();
            string strLabelTIPO_MEM = m_moduloAssembly.CriarLabel();
            string strLabelVarNaoDeclarada = m_moduloAssembly.CriarLabel();
            string strLabelTipoVarIncor = m_moduloAssembly.CriarLabel();

            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_TM);
                m_processador80251.InserirJE(strLabelTM);
            }

            m_processador80251.InserirCMP("R0", TIPO_MEM);
            m_processador80251.InserirJNE(strLabelTIPO_MEM);

            m_processador80251.InserirComentario("Consiste os limites do drabevex %M ");
            consistirLimitesDrabevex(param, ModuloAssembly.OFFSET_OPER_M, ModuloAssembly.LIMITE_OPER_M, 2, iIndiceDrabevex, strLabelVarNaoDeclarada);
            m_processador80251.InserirSJMP(strLabelMEM);

            if (param.EhArray)
            {
                m_processador80251.InserirComentario(" Consiste drabevex %TM ");
                m_processador80251.InserirLabel(strLabelTM, m_moduloAssembly);
                consistirLimitesDrabevexTabela(param, ModuloAssembly.NUM_TAB_MEM, ModuloAssembly.OFFSET_NUM_TAB_MEM,
                    ModuloAssembly.OFFSET_NUM_POS_TAB, ModuloAssembly.OFFSET_END_TAB,
                    strLabelVarNaoDeclarada, strLabelTipoVarIncor, strLabelMEM);
            }

            criarVetorSaltosDiagnosticoSaida(param, iIndiceDrabevex, strLabelTIPO_MEM, strLabelVarNaoDeclarada, strLabelTipoVarIncor);
            
            m_processador80251.InserirLabel(strLabelMEM, m_moduloAssembly);
        }
        private void consistirDrabevex4Bytes(Simbolo param, int iIndiceDrabevex)
        {
            // Same checks as the 2-byte form, using TI tables, the INT type and the OFFSET_OPER_I
            // area and limit.
            string strLabelINT = m_moduloAssembly.CriarLabel();
            string strLabelTI = m_moduloAssembly.CriarLabel();
            string strLabelTIPO_INT = m_moduloAssembly.CriarLabel();
            string strLabelVarNaoDeclarada = m_moduloAssembly.CriarLabel();
            string strLabelTipoVarIncor = m_moduloAssembly.CriarLabel();

            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_TI);
                m_processador80251.InserirJE(strLabelTI);
            }

            m_processador80251.InserirCMP("R0", TIPO_INT);
            m_processador80251.InserirJNE(strLabelTIPO_INT);

            consistirLimitesDrabevex(param, ModuloAssembly.OFFSET_OPER_I, ModuloAssembly.LIMITE_OPER_I, 2, iIndiceDrabevex, strLabelVarNaoDeclarada);
            m_processador80251.InserirSJMP(strLabelINT);

            if (param.EhArray)
            {
                m_processador80251.InserirLabel(strLabelTI, m_moduloAssembly);

                consistirLimitesDrabevexTabela(param, ModuloAssembly.NUM_TAB_INT, ModuloAssembly.OFFSET_NUM_TAB_INT,
                    ModuloAssembly.OFFSET_NUM_POS_TAB, ModuloAssembly.OFFSET_END_TAB,
                    strLabelVarNaoDeclarada, strLabelTipoVarIncor, strLabelINT);
            }

            criarVetorSaltosDiagnosticoSaida(param, iIndiceDrabevex, strLabelTIPO_INT, strLabelVarNaoDeclarada, strLabelTipoVarIncor);

            m_processador80251.InserirLabel(strLabelINT, m_moduloAssembly);
        }
        private void consistirDrabevexReal(Simbolo param, int iIndiceDrabevex)
        {
            // Same checks as the 2-byte form, using TF tables, the FLU type and the OFFSET_OPER_R
            // area and limit.
            string strLabelFLU = m_moduloAssembly.CriarLabel();
            string strLabelTF = m_moduloAssembly.CriarLabel();
            string strLabelTIPO_FLU = m_moduloAssembly.CriarLabel();
            string strLabelVarNaoDeclarada = m_moduloAssembly.CriarLabel();
            string strLabelTipoVarIncor = m_moduloAssembly.CriarLabel();

            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_TF);
                m_processador80251.InserirJE(strLabelTF);
            }

            m_processador80251.InserirCMP("R0", TIPO_FLU);
            m_processador80251.InserirJNE(strLabelTIPO_FLU);

            consistirLimitesDrabevex(param, ModuloAssembly.OFFSET_OPER_R, ModuloAssembly.LIMITE_OPER_R, 2, iIndiceDrabevex, strLabelVarNaoDeclarada);
            m_processador80251.InserirSJMP(strLabelFLU);

            if (param.EhArray)
            {
                m_processador80251.InserirLabel(strLabelTF, m_moduloAssembly);

                consistirLimitesDrabevexTabela(param, ModuloAssembly.NUM_TAB_FLU, ModuloAssembly.OFFSET_NUM_TAB_FLU,
                    ModuloAssembly.OFFSET_NUM_POS_TAB, ModuloAssembly.OFFSET_END_TAB,
                    strLabelVarNaoDeclarada, strLabelTipoVarIncor, strLabelFLU);
            }

            criarVetorSaltosDiagnosticoSaida(param, iIndiceDrabevex, strLabelTIPO_FLU, strLabelVarNaoDeclarada, strLabelTipoVarIncor);

            m_processador80251.InserirLabel(strLabelFLU, m_moduloAssembly);
        }

        private void copiarDrabevex(Simbolo param)
        {
            if (param.EhArray)
            {
                string strLabelCopiarOper = m_moduloAssembly.CriarLabel();
                ArrayDataType arr = (ArrayDataType)param.DataType;

                // Arrays loop arr.Elementos times: WR0 starts at Elementos - 1 and the loop
                // repeats until SUB borrows, so 3 elements run with 2, 1 and 0. WR4 walks the
                // local copy from the parameter's address, while WR30 walks the source.
                m_processador80251.InserirMOV("WR0", "#" + ((arr.Elementos - 1).ToString()));
                m_processador80251.InserirMOV("WR4", "#" + param.EnderecoFormatado);

                m_processador80251.InserirLabel(strLabelCopiarOper, m_moduloAssembly);
                buscaDados(param);

                m_processador80251.InserirSUB("WR0", "#01");
                m_processador80251.InserirJNC(strLabelCopiarOper);
            }
            else
                buscaDado(param);
        }

        private void buscaDados(Simbolo param)
        {
            if (param.DataType.BaseType.Eh1Byte)
            {
                m_processador80251.InserirMOV("R10", "@WR30");
                m_processador80251.InserirMOV("@WR4", "R10");
                m_processador80251.InserirINC("WR4", "#01");
                m_processador80251.InserirINC("WR30", "#01");
            }
            else if (param.DataType.BaseType.Eh2Bytes)
            {
                m_processador80251.InserirMOV("WR8", "@DR28");
                m_processador80251.InserirMOV("@WR4", "WR8");
                m_processador80251.InserirINC("WR4", "#02");
                m_processador80251.InserirINC("WR30", "#02");
            }
            else if (param.DataType.BaseType.Eh4Bytes)
            {
                m_processador80251.InserirMOV("WR8", "@DR28");
                m_processador80251.InserirMOV("@WR4", "WR8");
                m_processador80251.InserirMOV("WR8", "@DR28 + 2");
                m_processador80251.InserirMOV("@WR4 + 2", "WR8");
                m_processador80251.InserirINC("WR4", "#04");
                m_processador80251.InserirINC("WR30", "#04");
            }
            else
                throw new System.ArgumentNullException();
        }
        /// <summary>
        /// Scalar form of the copy. The 4-byte case assembles both words in WR12 and WR14 and
        /// stores them as DR12 in one move.
        /// </summary>
        private void buscaDado(Simbolo param)
        {
            if (param.DataType.BaseType.Eh1Byte)
            {
                m_processador80251.InserirMOV("R10", "@WR30");
                m_processador80251.InserirMOV(param.EnderecoFormatado.ToString(), "R10");
            }
            else if (param.DataType.BaseType.Eh2Bytes)
            {
                m_processador80251.InserirMOV("WR8", "@DR28");
                m_processador80251.InserirMOV(param.EnderecoFormatado.ToString(), "WR8");
            }
            else if (param.DataType.BaseType.Eh4Bytes)
            {
                m_processador80251.InserirMOV("WR12", "@DR28");
                m_processador80251.InserirMOV("WR14", "@DR28 + 2");
                m_processador80251.InserirMOV(param.EnderecoFormatado.ToString(), "DR12");
            }
            else
                throw new System.ArgumentNullException();

        }

        private void consistirLimitesDrabevex(Simbolo param, string strOffset, string strLimite, int iTamanho, int iIndiceDrabevex, string strLabelErro)
        {
            // WR30 becomes the area offset plus the number. For an array, WR4 = WR30 + Elementos -
            // iTamanho, and a carry is an error. Then WR4 (for an array) or WR30 (for a scalar)
            // must be below strLimite, because JNC jumps on greater-or-equal. For example, WR30 =
            // 0100H with 10 elements of size 2 compares 0108H.
            m_processador80251.InserirMOV("WR30", strOffset);
            m_processador80251.InserirADD("WR30", "WR12");

            if (param.EhArray)
            {
                ArrayDataType arr = (ArrayDataType)param.DataType;

                m_processador80251.InserirMOV("WR4", "WR30");
                m_processador80251.InserirADD("WR4", "#" + (arr.Elementos - iTamanho).ToString());
                m_processador80251.InserirJC(strLabelErro);
                m_processador80251.InserirCMP("WR4", strLimite);
            }
            else
                m_processador80251.InserirCMP("WR30", strLimite);

            m_processador80251.InserirJNC(strLabelErro);
        }

        private void consistirLimitesDrabevexTabela(Simbolo param, string strNumTabelas, string strOffsetTabela, string strOffsetNumPosTab, 
            string strOffsetEndTab, string strLabelTabelaNaoDeclarada, string strLabelNumPosicoesIncorreto, string strLabelDestino)
        {
            // R12, the high byte of the table number, must not exceed 0, and R13 must not exceed
            // strNumTabelas; either failure goes to the undeclared-table label.
            m_processador80251.InserirCMP("R12", "#00");
            m_processador80251.InserirJG(strLabelTabelaNaoDeclarada);
            m_processador80251.InserirCMP("R13", strNumTabelas);
            m_processador80251.InserirJG(strLabelTabelaNaoDeclarada);
            ArrayDataType arr = (ArrayDataType)param.DataType;
            // R13 is offset into the table list. The byte at @WR12 plus the position-count offset
            // goes into R11 with R10 cleared, so WR10 holds the declared count. A count below the
            // array's element count jumps to the count-error label; for example, 8 positions
            // against 10 elements borrows.
            m_processador80251.InserirADD("R13", strOffsetTabela);
            m_processador80251.InserirMOV("R11", "@WR12 + " + strOffsetNumPosTab);
            m_processador80251.InserirXRL("R10", "R10");
            m_processador80251.InserirCMP("WR10", "#" + arr.Elementos.ToString());
            m_processador80251.InserirJC(strLabelNumPosicoesIncorreto);
            // WR12 is doubled to index 2-byte address entries, and the table's base address is
            // read into WR30 before the jump to strLabelDestino.
            m_processador80251.InserirSLL("WR12");
            m_processador80251.InserirMOV("WR30", "@WR12 + " + strOffsetEndTab);

            m_processador80251.InserirSJMP(strLabelDestino);
        }

        /// <summary>
        /// 1-byte variant: the precomputed end in WR4 (for arrays) or the number in WR12 must be
        /// below strLimite. Only then is WR30 set to the offset plus the number.
        /// </summary>
        private void consistirLimitesDrabevex(Simbolo param, string strOffset, string strLimite, int iIndiceDrabevex, string strLabelErro)
        {
            if (param.EhArray)
            {
                ArrayDataType arr = (ArrayDataType)param.DataType;

                m_processador80251.InserirCMP("WR4", strLimite);
            }
            else
                m_processador80251.InserirCMP("WR12", strLimite);

            m_processador80251.InserirJNC(strLabelErro);

            m_processador80251.InserirMOV("WR30", strOffset);
            m_processador80251.InserirADD("WR30", "WR12");
        }

        private void criarVetorSaltosDiagnosticoEntrada(Simbolo param, int iIndiceDrabevex, string strTipoOperIncorreto,
            string strOperNaoDeclarado, string strErroHibrido)
        {
            // Each stub loads WR2 with the parameter's index and jumps to its error routine. The
            // third label is placed only for 1-byte types, where it reports an invalid constant
            // value, or for arrays, where it reports a wrong table size; Eh1Byte is tested first.
            m_processador80251.InserirComentario("Retorna indicando erro ");

            m_processador80251.InserirLabel(strTipoOperIncorreto, m_moduloAssembly);
            m_processador80251.InserirMOV("WR2", "#" + iIndiceDrabevex.ToString());
            GravarSaltoString(ERRO_PARAM_ENTRADA_INCORRETO);

            m_processador80251.InserirLabel(strOperNaoDeclarado, m_moduloAssembly);
            m_processador80251.InserirMOV("WR2", "#" + iIndiceDrabevex.ToString());
            GravarSaltoString(ERRO_PARAM_ENTRADA_NAO_DECLAR);

            if (param.DataType.BaseType.Eh1Byte)
            {
                m_processador80251.InserirLabel(strErroHibrido, m_moduloAssembly);
                m_processador80251.InserirMOV("WR2", "#" + iIndiceDrabevex.ToString());
                GravarSaltoString(ERRO_VALOR_CONSTANTE_INVALIDO);
            } else if (param.EhArray) {
                m_processador80251.InserirLabel(strErroHibrido, m_moduloAssembly);
                m_processador80251.InserirMOV("WR2", "#" + iIndiceDrabevex.ToString());
                GravarSaltoString(ERRO_NUM_POS_TABELA_ENTRADA);
            }
        }

        private void criarVetorSaltosDiagnosticoSaida(Simbolo param, int iIndiceDrabevex, string strTipoOperIncorreto,
            string strOperNaoDeclarado, string strErroHibrido)
        {
            // Output counterpart of the input stubs, jumping to the SAIDA error routines. A 1-byte
            // type's third label reports an invalid constant parameter.
            m_processador80251.InserirComentario("Retorna indicando erro ");

            m_processador80251.InserirLabel(strTipoOperIncorreto, m_moduloAssembly);
            m_processador80251.InserirMOV("WR2", "#" + iIndiceDrabevex.ToString());
            GravarSaltoString(ERRO_PARAM_SAIDA_INCORRETO);

            m_processador80251.InserirLabel(strOperNaoDeclarado, m_moduloAssembly);
            m_processador80251.InserirMOV("WR2", "#" + iIndiceDrabevex.ToString());
            GravarSaltoString(ERRO_PARAM_SAIDA_NAO_DECLAR);

            if (param.DataType.BaseType.Eh1Byte)
            {
                m_processador80251.InserirLabel(strErroHibrido, m_moduloAssembly);
                m_processador80251.InserirMOV("WR2", "#" + iIndiceDrabevex.ToString());
                GravarSaltoString(ERRO_PARAM_CONSTANTE_INVALIDO);
            }
            else if (param.EhArray)
            {
                m_processador80251.InserirLabel(strErroHibrido, m_moduloAssembly);
                m_processador80251.InserirMOV("WR2", "#" + iIndiceDrabevex.ToString());
                GravarSaltoString(ERRO_NUM_POS_TABELA_SAIDA);
            }
        }

        #region Tratar Operadores de entrada
        private void tratarDrabevex1Byte(Simbolo param, bool bVerificaConstante, int iIndiceDrabevex)
        {
            string strLabelKM = m_moduloAssembly.CriarLabel();
            string strLabelEApos = m_moduloAssembly.CriarLabel();
            string strLabelTIPO_AUX = m_moduloAssembly.CriarLabel();
            string strLabelNaoDeclarado = m_moduloAssembly.CriarLabel();
            string strLabelErroHibrido = m_moduloAssembly.CriarLabel();
            string strLabelEAU = m_moduloAssembly.CriarLabel();
            string strLabelExit = m_moduloAssembly.CriarLabel();

            // For arrays, WR4 = number + Elementos; this value is compared against the area limit
            // in place of the number itself.
            if (param.EhArray)
            {
                ArrayDataType arr = (ArrayDataType)param.DataType;
                m_processador80251.InserirMOV("WR4", "WR12");
                m_processador80251.InserirADD("WR4", "#" + arr.Elementos.ToString());
            }

            // KM constants are accepted only for scalars, and only when constants are allowed for
            // this call.
            if (bVerificaConstante && !param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_KM);
                m_processador80251.InserirJE(strLabelKM);
            }

            m_processador80251.InserirCMP("R0", TIPO_E_S);
            m_processador80251.InserirJE(strLabelEApos);
            m_processador80251.InserirCMP("R0", TIPO_AUX);
            m_processador80251.InserirJNE(strLabelTIPO_AUX);
            m_processador80251.InserirComentario("Consiste os limites do drabevex %A ");
            consistirLimitesDrabevex(param, "#" + ModuloAssembly.OFFSET_OPER_A, ModuloAssembly.LIMITE_OPER_A, iIndiceDrabevex, strLabelNaoDeclarado);
            m_processador80251.InserirSJMP(strLabelEAU);

            m_processador80251.InserirComentario("Consiste os limites do drabevex %E e %S ");
            m_processador80251.InserirLabel(strLabelEApos, m_moduloAssembly);
            consistirLimitesDrabevex(param, "#" + ModuloAssembly.OFFSET_OPER_E_S, ModuloAssembly.LIMITE_OPER_E_S, iIndiceDrabevex, strLabelNaoDeclarado);
            m_processador80251.InserirSJMP(strLabelEAU);

            if (bVerificaConstante && !param.EhArray)
            {
                m_processador80251.InserirLabel(strLabelKM, m_moduloAssembly);
                // A KM constant must fit in a byte: R12, the high byte of the value held in WR12,
                // must be 0, and R13 is then stored as the parameter. For example, 200 is
                // accepted, while 300 has R12 = 1 and goes to the constant-value error.
                m_processador80251.InserirCMP("R12", "#00");
                m_processador80251.InserirJNE(strLabelErroHibrido);
                m_processador80251.InserirMOV(param.EnderecoFormatado.ToString(), "R13");
                m_processador80251.InserirComentario("Aponta para o próximo drabevex de entrada");
                m_processador80251.InserirADD("WR2", "#03");
                m_processador80251.InserirComentario("");
                m_processador80251.InserirSJMP(strLabelExit);
            }

            m_processador80251.InserirLabel(strLabelEAU, m_moduloAssembly);
            // Area parameters are copied from WR30 into the local symbol, and WR2 then moves to
            // the next 3-byte descriptor.
            copiarDrabevex(param);
            m_processador80251.InserirComentario("Aponta para o próximo drabevex de entrada");
            m_processador80251.InserirADD("WR2", "#03");
            m_processador80251.InserirComentario("");
            m_processador80251.InserirSJMP(strLabelExit);

            criarVetorSaltosDiagnosticoEntrada(param, iIndiceDrabevex, strLabelTIPO_AUX, strLabelNaoDeclarado, strLabelErroHibrido);

            m_processador80251.InserirLabel(strLabelExit, m_moduloAssembly);
        }

        private void tratarDrabevex2Bytes(Simbolo param, bool bVerificaConstante, int iIndiceDrabevex)
        {
            string strLabelKM = m_moduloAssembly.CriarLabel();
            string strLabelTM = m_moduloAssembly.CriarLabel();
            string strLabelTIPO_MEM = m_moduloAssembly.CriarLabel();
            string strLabelVarNaoDeclarada = m_moduloAssembly.CriarLabel();
            string strLabelTipoVarIncor = m_moduloAssembly.CriarLabel();
            string strLabelMEM = m_moduloAssembly.CriarLabel();
            string strLabelExit = m_moduloAssembly.CriarLabel();

            if (bVerificaConstante && !param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_KM);
                m_processador80251.InserirJE(strLabelKM);
            }

            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_TM);
                m_processador80251.InserirJE(strLabelTM);
            }

            m_processador80251.InserirCMP("R0", TIPO_MEM);
            m_processador80251.InserirJNE(strLabelTIPO_MEM);

            m_processador80251.InserirComentario("Consiste os limites do drabevex %M ");
            consistirLimitesDrabevex(param, ModuloAssembly.OFFSET_OPER_M, ModuloAssembly.LIMITE_OPER_M, 2, iIndiceDrabevex, strLabelVarNaoDeclarada);

            m_processador80251.InserirSJMP(strLabelMEM);


            if (bVerificaConstante && !param.EhArray)
            {
                // A KM constant carries its 16-bit value in the descriptor itself, so WR12 is
                // stored directly and no area is read.
                m_processador80251.InserirComentario("Copia a constante %KM ");
                m_processador80251.InserirLabel(strLabelKM, m_moduloAssembly);
                m_processador80251.InserirMOV(param.EnderecoFormatado, "WR12");
                m_processador80251.InserirComentario("Aponta para o próximo drabevex de entrada");
                m_processador80251.InserirADD("WR2", "#03");
                m_processador80251.InserirComentario("");

                m_processador80251.InserirSJMP(strLabelExit);
            }


            if (param.EhArray)
            {

                m_processador80251.InserirComentario(" Consiste e copia drabevex %TM ");
                m_processador80251.InserirLabel(strLabelTM, m_moduloAssembly);

                consistirLimitesDrabevexTabela(param, ModuloAssembly.NUM_TAB_MEM, ModuloAssembly.OFFSET_NUM_TAB_MEM,
                    ModuloAssembly.OFFSET_NUM_POS_TAB, ModuloAssembly.OFFSET_END_TAB,
                    strLabelVarNaoDeclarada, strLabelTipoVarIncor, strLabelMEM);
            }

            m_processador80251.InserirLabel(strLabelMEM, m_moduloAssembly);

            copiarDrabevex(param);

            //Salta pro prox drabevex
            m_processador80251.InserirComentario("Aponta para o próximo drabevex de entrada");
            m_processador80251.InserirADD("WR2", "#03");
            m_processador80251.InserirComentario("");

            m_processador80251.InserirSJMP(strLabelExit);

            criarVetorSaltosDiagnosticoEntrada(param, iIndiceDrabevex, strLabelTIPO_MEM, strLabelVarNaoDeclarada, strLabelTipoVarIncor);

            m_processador80251.InserirLabel(strLabelExit, m_moduloAssembly);
        }
        private void tratarDrabevex4Bytes(Simbolo param, bool bVerificaConstante, int iIndiceDrabevex)
        {
            string strLabelKI = m_moduloAssembly.CriarLabel();
            string strLabelTI = m_moduloAssembly.CriarLabel();
            string strLabelTIPO_INT = m_moduloAssembly.CriarLabel();
            string strLabelVarNaoDeclarada = m_moduloAssembly.CriarLabel();
            string strLabelTipoVarIncor = m_moduloAssembly.CriarLabel();
            string strLabelINT = m_moduloAssembly.CriarLabel();
            string strLabelExit = m_moduloAssembly.CriarLabel();

            if (bVerificaConstante && !param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_KI);
                m_processador80251.InserirJE(strLabelKI);
            }

            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_TI);
                m_processador80251.InserirJE(strLabelTI);
            }

            m_processador80251.InserirCMP("R0", TIPO_INT);
            m_processador80251.InserirJNE(strLabelTIPO_INT);

            m_processador80251.InserirComentario("Consiste os limites do drabevex %I ");
            consistirLimitesDrabevex(param, ModuloAssembly.OFFSET_OPER_I, ModuloAssembly.LIMITE_OPER_I, 4, iIndiceDrabevex, strLabelVarNaoDeclarada);

            m_processador80251.InserirSJMP(strLabelINT);


            if (bVerificaConstante && !param.EhArray)
            {
                // KI descriptors are 5 bytes long. The value's high word was read into WR12 from
                // offset 1, and the low word comes from offset 3 into WR14, with DR12 being
                // WR12:WR14. That is why the pointer advances by 5 instead of 3.
                m_processador80251.InserirComentario("Copia a constante %KI ");
                m_processador80251.InserirLabel(strLabelKI, m_moduloAssembly);
                m_processador80251.InserirMOV("WR14", "@WR2+3");
                m_processador80251.InserirMOV(param.EnderecoFormatado, "DR12");
                m_processador80251.InserirComentario("Aponta para o próximo drabevex de entrada");
                m_processador80251.InserirADD("WR2", "#05");
                m_processador80251.InserirComentario("");

                m_processador80251.InserirSJMP(strLabelExit);
            }


            if (param.EhArray)
            {

                m_processador80251.InserirComentario(" Consiste e copia drabevex %TI ");
                m_processador80251.InserirLabel(strLabelTI, m_moduloAssembly);

                consistirLimitesDrabevexTabela(param, ModuloAssembly.NUM_TAB_INT, ModuloAssembly.OFFSET_NUM_TAB_INT,
                    ModuloAssembly.OFFSET_NUM_POS_TAB, ModuloAssembly.OFFSET_END_TAB,
                    strLabelVarNaoDeclarada, strLabelTipoVarIncor, strLabelINT);
            }

            m_processador80251.InserirLabel(strLabelINT, m_moduloAssembly);

            copiarDrabevex(param);

            //Salta pro prox drabevex
            m_processador80251.InserirComentario("Aponta para o próximo drabevex de entrada");
            m_processador80251.InserirADD("WR2", "#03");
            m_processador80251.InserirComentario("");

            m_processador80251.InserirSJMP(strLabelExit);

            criarVetorSaltosDiagnosticoEntrada(param, iIndiceDrabevex, strLabelTIPO_INT, strLabelVarNaoDeclarada, strLabelTipoVarIncor);

            m_processador80251.InserirLabel(strLabelExit, m_moduloAssembly);
        }
        private void tratarDrabevexReal(Simbolo param, bool bVerificaConstante, int iIndiceDrabevex)
        {
            string strLabelKF = m_moduloAssembly.CriarLabel();
            string strLabelTF = m_moduloAssembly.CriarLabel();
            string strLabelTIPO_FLU = m_moduloAssembly.CriarLabel();
            string strLabelVarNaoDeclarada = m_moduloAssembly.CriarLabel();
            string strLabelTipoVarIncor = m_moduloAssembly.CriarLabel();
            string strLabelFLU = m_moduloAssembly.CriarLabel();
            string strLabelExit = m_moduloAssembly.CriarLabel();

            if (bVerificaConstante && !param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_KF);
                m_processador80251.InserirJE(strLabelKF);
            }

            if (param.EhArray)
            {
                m_processador80251.InserirCMP("R0", TIPO_TF);
                m_processador80251.InserirJE(strLabelTF);
            }

            m_processador80251.InserirCMP("R0", TIPO_FLU);
            m_processador80251.InserirJNE(strLabelTIPO_FLU);

            m_processador80251.InserirComentario("Consiste os limites do drabevex %F ");
            consistirLimitesDrabevex(param, ModuloAssembly.OFFSET_OPER_R, ModuloAssembly.LIMITE_OPER_R, 4, iIndiceDrabevex, strLabelVarNaoDeclarada);

            m_processador80251.InserirSJMP(strLabelFLU);


            if (bVerificaConstante && !param.EhArray)
            {
                // KF constants are handled exactly like KI: a 5-byte descriptor carrying 4 bytes
                // of value, copied through DR12.
                m_processador80251.InserirComentario("Copia a constante %KF ");
                m_processador80251.InserirLabel(strLabelKF, m_moduloAssembly);
                m_processador80251.InserirMOV("WR14", "@WR2+3");
                m_processador80251.InserirMOV(param.EnderecoFormatado, "DR12");
                m_processador80251.InserirComentario("Aponta para o próximo drabevex de entrada");
                m_processador80251.InserirADD("WR2", "#05");
                m_processador80251.InserirComentario("");

                m_processador80251.InserirSJMP(strLabelExit);
            }


            if (param.EhArray)
            {

                m_processador80251.InserirComentario(" Consiste e copia drabevex %TF ");
                m_processador80251.InserirLabel(strLabelTF, m_moduloAssembly);

                consistirLimitesDrabevexTabela(param, ModuloAssembly.NUM_TAB_FLU, ModuloAssembly.OFFSET_NUM_TAB_FLU,
                    ModuloAssembly.OFFSET_NUM_POS_TAB, ModuloAssembly.OFFSET_END_TAB,
                    strLabelVarNaoDeclarada, strLabelTipoVarIncor, strLabelFLU);
            }

            m_processador80251.InserirLabel(strLabelFLU, m_moduloAssembly);

            copiarDrabevex(param);

            //Salta pro prox drabevex
            m_processador80251.InserirComentario("Aponta para o próximo drabevex de entrada");
            m_processador80251.InserirADD("WR2", "#03");
            m_processador80251.InserirComentario("");

            m_processador80251.InserirSJMP(strLabelExit);

            criarVetorSaltosDiagnosticoEntrada(param, iIndiceDrabevex, strLabelTIPO_FLU, strLabelVarNaoDeclarada, strLabelTipoVarIncor);

            m_processador80251.InserirLabel(strLabelExit, m_moduloAssembly);
        }
        
        #endregion

        private void incrementaPointerParamCHF()
        {
            string strLabelSoma3 = m_moduloAssembly.CriarLabel();
            string strLabelSoma5 = m_moduloAssembly.CriarLabel();
            // Skips one descriptor without reading its value: KI and KF take 2 + 3 = 5 bytes, and
            // all other types take 3.
            m_processador80251.InserirMOV("R11", "@WR2");
            m_processador80251.InserirCMP("R11", "#TIPO_KI");
            m_processador80251.InserirJE(strLabelSoma5);
            m_processador80251.InserirCMP("R11", "#TIPO_KF");
            m_processador80251.InserirJE(strLabelSoma5);
            m_processador80251.InserirSJMP(strLabelSoma3);
            m_processador80251.InserirLabel(strLabelSoma5, m_moduloAssembly);
            m_processador80251.InserirINC("WR2", "#02");
            m_processador80251.InserirLabel(strLabelSoma3, m_moduloAssembly);
            m_processador80251.InserirADD("WR2", "#03");
        }
        #endregion
        #region CHP
        public override void GravarEndProgram()
        {
            // A program ends by jumping to ENDERECO_RETORNO through the computed jump form.
            GravarSaltoString(ENDERECO_RETORNO);
        }        
        public override void GravarLoadParamIn(int iNumParamTotal, Simbolo[] parametros)
        {
            m_processador80251.InserirComentario("Verifica e carrega os drabevexs de entrada");

            string strLabelDestino = m_moduloAssembly.CriarLabel();
            // The byte at PARAM_CHF + 1 must equal iNumParamTotal; otherwise control jumps to
            // ERRO_NUM_PARAM_ENTRADA_INCORRETO before any descriptor is read.
            m_processador80251.InserirMOV("R11", "PARAM_CHF + 1");
            m_processador80251.InserirCMP("R11", "#" + iNumParamTotal.ToString());
            m_processador80251.InserirJE(strLabelDestino);
            GravarSaltoString(ERRO_NUM_PARAM_ENTRADA_INCORRETO);
            m_processador80251.InserirLabel(strLabelDestino, m_moduloAssembly);

            // Input descriptors start at PARAM_CHF + 2, and constants are allowed for them.
            m_processador80251.InserirMOV("WR2", "#PARAM_CHF + 2");
            consistirCarregarTipoDrabevex(parametros, true);
        }

        public override void GravarLoadParamInOut(int iNumero, Simbolo[] parametros)
        {
            if (parametros.Length > 0)
            {
                m_processador80251.InserirComentario("Verifica e carrega os drabevexs de entrada e saída");

                string strLabelInicioLoop = m_moduloAssembly.CriarLabel();
                m_processador80251.InserirMOV("WR2", "#PARAM_CHF + 2");
                // Skips the first iNumero descriptors: R0 starts at iNumero - 1 and the loop runs
                // until SUB borrows, so iNumero = 2 skips two. The in/out parameters that follow
                // may not be constants.
                m_processador80251.InserirMOV("R0", "#" + (iNumero - 1).ToString());

                m_processador80251.InserirLabel(strLabelInicioLoop, m_moduloAssembly);
                incrementaPointerParamCHF();
                m_processador80251.InserirSUB("R0", "#01");
                m_processador80251.InserirJNC(strLabelInicioLoop);

                m_processador80251.InserirComentario(" ");
                consistirCarregarTipoDrabevex(parametros, false);
            }
        }

        public override void GravarCheckParamOut(Simbolo[] parametros)
        {
            m_processador80251.InserirComentario("Verifica os drabevexs de saída");

            string strLabelDestino = m_moduloAssembly.CriarLabel();

            // WR2 = R2:R3 = the byte at PARAM_CHF, and then PARAM_CHF + 1 is added. So a byte
            // value of 7 points WR2 at PARAM_CHF + 8, where the output count is read.
            m_processador80251.InserirMOV("R3", "PARAM_CHF");
            m_processador80251.InserirMOV("R2", "#00");
            m_processador80251.InserirADD("WR2", "#(PARAM_CHF + 1)");
            m_processador80251.InserirMOV("R11", "@WR2");

            // The output count must equal parametros.Length; otherwise control jumps to
            // ERRO_NUM_PARAM_SAIDA_INCORRETO.
            m_processador80251.InserirCMP("R11", "#" + parametros.Length.ToString());
            m_processador80251.InserirJE(strLabelDestino);
            GravarSaltoString(ERRO_NUM_PARAM_SAIDA_INCORRETO);

            m_processador80251.InserirLabel(strLabelDestino, m_moduloAssembly);

            // The first output descriptor follows the count byte; with no outputs, the pointer is
            // left where it is.
            if (parametros.Length > 0)
                m_processador80251.InserirINC("WR2", "#01");

            consistirTipoDrabevexsSaida(parametros);

            // Recording that output checks exist makes GerarFonteAsm emit the parameter-error
            // routines that these checks jump to.
            m_flagParametrosCHF = true;
        }

        public override void GravarUnloadParamInOut(int iNumero, Simbolo[] parametros)
        {
            if (parametros.Length > 0)
            {
                // Walks to the in/out descriptors the same way as GravarLoadParamInOut, then
                // writes the local values back to the places they describe.
                m_processador80251.InserirComentario("Copia as saidas para os drabevexs de entada e saida");
                string strLabelDescarregarEIS = m_moduloAssembly.CriarLabel();

                m_processador80251.InserirMOV("WR2", "#PARAM_CHF + 2");
                m_processador80251.InserirMOV("R0", "#" + (iNumero - 1).ToString());

                m_processador80251.InserirLabel(strLabelDescarregarEIS, m_moduloAssembly);
                incrementaPointerParamCHF();
                m_processador80251.InserirSUB("R0", "#01");
                m_processador80251.InserirJNC(strLabelDescarregarEIS);

                m_processador80251.InserirComentario("");
                descarregarTipoDrabevexs(parametros);
            }
        }

        public override void GravarUnloadParamOut(Simbolo[] parametros)
        {
            if (parametros.Length > 0)
            {
                m_processador80251.InserirComentario("Copia as variaveis de saida nos os drabevexs de saida");
                // WR2 = the byte at PARAM_CHF plus PARAM_CHF + 2, the first output descriptor as
                // found in GravarCheckParamOut. The outputs are then written there.
                m_processador80251.InserirMOV("R3", "PARAM_CHF");
                m_processador80251.InserirMOV("R2", "#00");
                m_processador80251.InserirADD("WR2", "#(PARAM_CHF + 2)");
                descarregarTipoDrabevexs(parametros);
            }
        }
        #endregion

        public override void FinalizarComErro()
        {
            // Only sets the flag; the error body is produced later by GerarFonteAsm, which then
            // leaves out the generated instructions.
            this.m_temErroCompilacao = true;
        }
    }
}
