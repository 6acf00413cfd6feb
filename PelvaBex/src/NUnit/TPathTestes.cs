/*
 * Returns the test-data folder as a path relative to the working directory, ending in a backslash
 * so file names can be appended directly.
 */
namespace	PelvaBex.NUnit
{
	using	System.Reflection;

	public	class TPathTestes
	{
		static	public	string	GetPathTestes()
		{
			Assembly execAssembly = Assembly.GetExecutingAssembly();
			Module module = execAssembly.GetModules()[0];
			string nomeAssemblyAtual = module.FullyQualifiedName;

			//Estes testes sempre são executados a partir do NUnit
			return @"..\..\NUnit\Arquivos Testes\";
		}
	}


}
