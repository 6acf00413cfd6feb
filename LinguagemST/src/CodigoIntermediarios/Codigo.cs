/*
 * Fixed assembly texts that GerarFonteAsm wraps around the code of one module. Each text is
 * plain 80251 source ending in CRLF. The executive calls the module with the signals of its CHP
 * or CHF instruction in R1 (bit 0 is INPUT1, bit 1 INPUT2, bit 2 INPUT3) and takes the output
 * signals back in R1 the same way. The module flags
 * INPUT1 to OUTPUT3 are the first six bytes of the variable block (00:08000H to 00:08005H), where
 * CompiladorST places them. Jumps across the module use the computed form of the generated code:
 * the module's address at ENDER_MOD_CHAMADO + 2, plus the label's distance from PTR_DIR, plus the
 * 16 bytes of the module header.
 */
namespace LinguagemST.CodigoIntermediarios
{
	internal class Codigo
	{
		/// <summary>
		/// Addresses the executive shares with the module: the running module's address, the
		/// nesting count of function calls, the executive version and language of the called
		/// module, the CHF parameter descriptors and the return stack of function calls.
		/// </summary>
		public static readonly string DefinicoesIniciais =
			";;Definicoes iniciais do modulo \r\n" +
			";;============================================================================== \r\n" +
			"ENDER_MOD_CHAMADO           EQU     00:02F0H   \r\n" +
			"NUM_CHAMADAS                EQU     00:02F4H   \r\n" +
			"VERSAO_EXECUTIVO            EQU     00:02F6H   \r\n" +
			"TIPO_MOD_CHAMADO            EQU     00:02F8H   \r\n" +
			"PARAM_CHF                   EQU        0D00H   \r\n" +
			"PILHA_CHAMADAS              EQU        0E00H   \r\n" +
			"SINAL_INPUT1                EQU     00:08000H  \r\n" +
			"SINAL_INPUT2                EQU     00:08001H  \r\n" +
			"SINAL_INPUT3                EQU     00:08002H  \r\n" +
			"SINAL_OUTPUT1               EQU     00:08003H  \r\n" +
			"SINAL_OUTPUT2               EQU     00:08004H  \r\n" +
			"SINAL_OUTPUT3               EQU     00:08005H  \r\n";

		/// <summary>
		/// PTR_DIR marks the first byte of the module code. The call count and the return stack
		/// start empty.
		/// </summary>
		public static readonly string InicializacaoModulo =
			"PTR_DIR:                                                                     \r\n" +
			"               CLR     A                                                     \r\n" +
			"               MOV     NUM_CHAMADAS,R11                                      \r\n" +
			"               MOV     WR22,#PILHA_CHAMADAS                                  \r\n";

		/// <summary>
		/// An executive older than VERSAO_MINIMA ends in ERRO_VERSAO_EXECUTIVO with its version
		/// in WR2; a called module not in assembly form (E018) ends in ERRO_MODULO_CHAMADO_E018.
		/// </summary>
		public static readonly string TesteExecucaoE018 =
			"               ;; Teste de execucao: versao do executivo e tipo do modulo (E018)\r\n" +
			"               MOV     WR2,VERSAO_EXECUTIVO                                  \r\n" +
			"               CMP     WR2,#VERSAO_MINIMA                                    \r\n" +
			"               JNC     TESTE_VERSAO_OK                                       \r\n" +
			"               MOV     WR26,ENDER_MOD_CHAMADO + 2                            \r\n" +
			"               ADD     WR26,#(ERRO_VERSAO_EXECUTIVO - PTR_DIR + 16)          \r\n" +
			"               LJMP    @WR26                                                 \r\n" +
			"TESTE_VERSAO_OK:                                                             \r\n" +
			"               MOV     R11,TIPO_MOD_CHAMADO                                  \r\n" +
			"               CMP     R11,#ASSEMBLY                                         \r\n" +
			"               JE      TESTE_E018_OK                                         \r\n" +
			"               MOV     WR26,ENDER_MOD_CHAMADO + 2                            \r\n" +
			"               ADD     WR26,#(ERRO_MODULO_CHAMADO_E018 - PTR_DIR + 16)       \r\n" +
			"               LJMP    @WR26                                                 \r\n" +
			"TESTE_E018_OK:                                                               \r\n";

		public static readonly string SinaisInputCHF =
			"               ;; Sinais de entrada da instrucao CHF                         \r\n" +
			"               MOV     R11,R1                                                \r\n" +
			"               ANL     R11,#01H                                              \r\n" +
			"               MOV     SINAL_INPUT1,R11                                      \r\n" +
			"               MOV     R11,R1                                                \r\n" +
			"               SRL     R11                                                   \r\n" +
			"               ANL     R11,#01H                                              \r\n" +
			"               MOV     SINAL_INPUT2,R11                                      \r\n" +
			"               MOV     R11,R1                                                \r\n" +
			"               SRL     R11                                                   \r\n" +
			"               SRL     R11                                                   \r\n" +
			"               ANL     R11,#01H                                              \r\n" +
			"               MOV     SINAL_INPUT3,R11                                      \r\n";

		public static readonly string SinaisInputCHP =
			"               ;; Sinal de entrada da instrucao CHP                          \r\n" +
			"               MOV     R11,R1                                                \r\n" +
			"               ANL     R11,#01H                                              \r\n" +
			"               MOV     SINAL_INPUT1,R11                                      \r\n";

		/// <summary>
		/// OUTPUT1 starts set; every error path clears it.
		/// </summary>
		public static readonly string InicializaOutput1 =
			"               MOV     R11,#01H                                              \r\n" +
			"               MOV     SINAL_OUTPUT1,R11                                     \r\n";

		/// <summary>
		/// The normal end (ENDERECO_RETORNO) and the error routines meet here.
		/// </summary>
		public static readonly string FinalizacaoModulo =
			"ENDERECO_RETORNO:                                                            \r\n" +
			"               CLR     A                                                     \r\n" +
			"               MOV     NUM_CHAMADAS,R11                                      \r\n";

		public static readonly string SinaisOutputCHF =
			"               ;; Sinais de saida da instrucao CHF                           \r\n" +
			"               MOV     R11,SINAL_OUTPUT3                                     \r\n" +
			"               ANL     R11,#01H                                              \r\n" +
			"               SLL     R11                                                   \r\n" +
			"               MOV     R1,R11                                                \r\n" +
			"               MOV     R11,SINAL_OUTPUT2                                     \r\n" +
			"               ANL     R11,#01H                                              \r\n" +
			"               ORL     R1,R11                                                \r\n" +
			"               SLL     R1                                                    \r\n" +
			"               MOV     R11,SINAL_OUTPUT1                                     \r\n" +
			"               ANL     R11,#01H                                              \r\n" +
			"               ORL     R1,R11                                                \r\n" +
			"               ERET                                                          \r\n" +
			"               END                                                           \r\n";

		public static readonly string SinaisOutputCHP =
			"               ;; Sinal de saida da instrucao CHP                            \r\n" +
			"               MOV     R11,SINAL_OUTPUT1                                     \r\n" +
			"               ANL     R11,#01H                                              \r\n" +
			"               MOV     R1,R11                                                \r\n" +
			"               ERET                                                          \r\n" +
			"               END                                                           \r\n";
	}
}
