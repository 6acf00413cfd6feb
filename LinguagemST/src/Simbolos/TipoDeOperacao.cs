/*
 * Enumerates the arithmetic, logic, comparison, move, indexing and conditional-jump operations.
 */
namespace LinguagemST.Simbolos
{
	public enum TipoDeOperacao
	{
		Indefinido, ADD, SUB, MUL, DIV, MOD, EXPT, NEG,
		OR, XOR, AND, NOT,
		EQ, NE, GT, GE, LT, LE,
		MOV, GET_INDEX, SET_INDEX,
		JMP, JMP_EQ, JMP_NE, JMP_GT, JMP_GE, JMP_LT, JMP_LE
	}
}
