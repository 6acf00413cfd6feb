/*
 * Holds the numeric codes for the variable declaration sections, from VAR at zero to VAR_GLOBAL at
 * four.
 */
namespace LinguagemST.CommonST
{
	/// <summary>
	/// Enumerative of the categories of declared variables in an PROGRAM organization unit:
	/// VAR, VAR_INPUT, VAR_OUTPUT, VAR_IN_OUT, VAR_GLOBAL.
	/// </summary>
	public enum IecCategoria
	{
		VAR			   = 0x0,
		VAR_INPUT	   = 0x1,
		VAR_OUTPUT	   = 0x2,
		VAR_IN_OUT	   = 0x3,
		VAR_GLOBAL	   = 0x4
	}

}
