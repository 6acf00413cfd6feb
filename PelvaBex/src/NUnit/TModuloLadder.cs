/*
 * Opens ladder modules from fixed absolute paths. Two of the tests rename an opened module and
 * save it under the new name.
 */
namespace	PelvaBex.NUnit
{

	using	global::NUnit.Framework;
	using	PelvaBex.ModuloSW;

	[TestFixture]
	public class TModuloLadder
	{
		public TModuloLadder()
		{
		}
		[Test]
		public void TestarGeral()
		{
			KModuloLadder	ladder = new KModuloLadder();
			ladder.Abrir(@"C:\cvsedit\MasterToolXE\Projeto Kernel\NUnit\P-ABC.010");
			ladder.GetNome();
		}
		[Test]
		public	void	Montar()
		{
			KModuloLadder ladder = new KModuloLadder();
			Assert.IsTrue(ladder.Abrir(@"C:\CVSEdit\2005-09-21\MasterToolXE\Projeto Kernel\NUnit\Arquivos Testes\p-LADDER.001"));
			// GetPath gives the folder the module was opened from, so the renamed copy is written
			// beside the original file.
			ladder.SetNome("p-LADDE2.001");
			Assert.IsTrue(ladder.Salvar(ladder.GetPath()));
		}
		[Test]
		public	void	TesteECR()
		{
			KModuloLadder ladder = new KModuloLadder();
			Assert.IsTrue(ladder.Abrir(@"C:\CVSEdit\2005-09-21\MasterToolXE\Projeto Kernel\NUnit\Arquivos Testes\p-TESECR.003"));
			ladder.SetNome("p-TESEC2.003");
			Assert.IsTrue(ladder.Salvar(ladder.GetPath()));
		}
	}

}
