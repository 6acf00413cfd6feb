/*
 * An exception type with no message or extra data, derived from ApplicationException.
 */
using System;

namespace LinguagemST.AnaliseSintatica
{
	/// <summary>
	/// Summary description for SyntaxErroExeption.
	/// </summary>
	public class SyntaxErroExeption : ApplicationException
	{
		/// <summary>
		/// No arguments reach the base, so Message stays at its default.
		/// </summary>
		public SyntaxErroExeption() : base()
		{
		}
	}
}
