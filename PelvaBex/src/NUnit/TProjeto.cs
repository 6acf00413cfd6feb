/*
 * Checks that ExtraiNomeArquivo takes the file name from a full path and returns a bare file name
 * unchanged.
 */
namespace	PelvaBex.NUnit
{

	using	global::NUnit.Framework;


	[TestFixture]
	public class	TProjeto
	{
		public	TProjeto()
		{
		}
		[Test]
		public	void	TestarExtraiNomeArquivo()
		{
			Assert.AreEqual(KProjeto.ExtraiNomeArquivo(@"C:\TEMP\F-TESTE.041"	),"F-TESTE.041");
			Assert.AreEqual(KProjeto.ExtraiNomeArquivo(@"F-TESTE.041"			),"F-TESTE.041");
		}
	}
}
