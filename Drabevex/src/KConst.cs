/*
 * Characters and texts shared by the value formatting of KValorDrabevex: the group separator of
 * binary text, the padding digit and the texts shown for an invalid or an unread value.
 */
namespace Drabevex
{
	public class KConst
	{
		public const char chBranco = ' ';
		public const char chZero = '0';
		public const string strInvalido = "????";
		public const string strBrancos = "    ";
	}
}
