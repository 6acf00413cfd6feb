/*
 * Opens a ladder module, builds its module hierarchy and renders it as text; the test passes if
 * opening succeeds and neither call throws.
 */
namespace	PelvaBex.NUnit
{

	using	global::NUnit.Framework;

	using	PelvaBex.ModuloSW;
	using PelvaBex.Servicos;

	[TestFixture]
	public class TServicos
	{
		public	TServicos()
		{
		}
		[Test]
		public	void	Hierarquia()
		{
            
			KModuloLadder	modLadder = new KModuloLadder();
			Assert.IsTrue(modLadder.Abrir(TPathTestes.GetPathTestes() + "F-NIVEL1.005"));
			KHierarquiaModulos hierarquiaModulos = new KHierarquiaModulos(null);
			hierarquiaModulos.GetHierarquiaModulo(modLadder);
			hierarquiaModulos.ToString(0, true);
		}
	}

}
