/*
 * Checks that the module factory, given only a file path, opens each kind of module as the right
 * class with the right name, module type, language and assembly type. A nested descriptor holds
 * the expected values, builds the expected file name from them and asserts each one against the
 * opened module. The test builds a table of descriptors, joins each file name to the shared test
 * folder, opens it through one factory instance and compares. The constructor reads the software
 * license before any test in the fixture runs.
 */
namespace	PelvaBex.NUnit
{
	using	System;

	using	global::NUnit.Framework;
	using	PelvaBex.ModuloSW;
	using	PelvaBex.Footer;


	[TestFixture]
	public class TModuloFactory
	{
		//--------------------------------------------------------------------
		public TModuloFactory()
		{
		  // Runs when NUnit builds the fixture, so the license is loaded before TestarInstanciar
		  // opens any module.
		  KLicencaSoftware.LerLicensaRegistroWindows();
		}
		//------------------------------------------------------------------------
		// Auxliares
		//------------------------------------------------------------------------
		private	class ModuloDescritor
		{
			//------------------------------------------------------------------------
			readonly	 string m_strNome;
			/// <summary>
			/// Expected file name, built once in the constructor from the type, name and number; it
			/// is also the value GetNome must return.
			/// </summary>
			readonly	 string m_strNomeCompleto;
			readonly	 int m_iNumero;
			readonly	 KModulo.TipoModulo m_tipoModulo;
			readonly	 KModulo.TipoLinguagem m_tipoLinguagem;
			readonly	 KRegFtStatus.TipoAssembly m_tipoAssembly;
			readonly	 Type m_classe;
			//------------------------------------------------------------------------
			public	ModuloDescritor(
					string strNome,
					int iNumero,
					KModulo.TipoModulo tipoModulo,
					KModulo.TipoLinguagem tipoLinguagem,
					KRegFtStatus.TipoAssembly tipoAssembly,
					Type classe)
			{
				m_strNome        = strNome;
				m_iNumero        = iNumero;
				m_tipoModulo     = tipoModulo;
				m_tipoLinguagem = tipoLinguagem;
				m_tipoAssembly   = tipoAssembly;
				m_classe         = classe;

				// Must come after the other fields are set, because MontarNomeCompleto reads the
				// type, name and number.
				m_strNomeCompleto = MontarNomeCompleto();
			}
			//------------------------------------------------------------------------
			public	string	NomeCompleto
			{
				get	{ return m_strNomeCompleto; }
			}
			//------------------------------------------------------------------------
			public	void	Comparar(KModulo modulo)
			{
				// A null module fails here with ArgumentNullException instead of a
				// NullReferenceException on the first getter.
				if	(modulo==null)
					throw new ArgumentNullException();

				Assert.AreEqual(m_strNomeCompleto, modulo.GetNome(), "Nome");
				Assert.AreEqual(m_tipoModulo, modulo.GetTipoModulo(), "Modulo");
				Assert.AreEqual(m_tipoLinguagem, modulo.GetTipoLinguagem(), "Linguagem");
				Assert.AreEqual(m_tipoAssembly, modulo.GetTipoAssembly(), "Assembly");
				// Compares the exact runtime type, so a subclass of the expected class does not
				// pass.
				Assert.AreEqual(m_classe, modulo.GetType(), "Classe");
			}
			//------------------------------------------------------------------------
			private	string	MontarNomeCompleto()
			{
				string	tipo;
				// Configuration and extended configuration both map to "C", so in the table only
				// the number (000 or 003) tells their files apart.
				switch(m_tipoModulo)
				{
					case KModulo.TipoModulo.Configuracao:	tipo = "C";	break;
					case KModulo.TipoModulo.Execucao:		tipo = "E";	break;
					case KModulo.TipoModulo.Procedimento:	tipo = "P";	break;
					case KModulo.TipoModulo.Funcao:			tipo = "F";	break;
					case KModulo.TipoModulo.ConfigurcaoEstendido:tipo = "C";	break;
					// A module type with no letter here throws, which fails the test instead of
					// building a wrong name.
					default:	throw new ApplicationException("Opção não testada");
				}
				// Example: Procedimento, "FACTOR", 2 gives "P-FACTOR.002"; the number is
				// zero-padded to three digits.
				return	string.Format("{0}-{1}.{2:000}",tipo,m_strNome,m_iNumero);
			}
		}
		//------------------------------------------------------------------------
		// Testes
		//------------------------------------------------------------------------
		[Test]
		public	void	TestarInstanciar()
		{
			string path = TPathTestes.GetPathTestes() + "TModuloFactory\\";
			// Files with the same prefix hold different kinds of module (P-FACTOR.001 ladder, .002
			// ST, .003 assembly), so the expected class depends on file content. ST modules report
			// language Assembly with assembly type taST.
			ModuloDescritor[] cModulos =
			{
				new ModuloDescritor("FACTOR",0,KModulo.TipoModulo.Configuracao		,KModulo.TipoLinguagem.Ladder	 ,KRegFtStatus.TipoAssembly.taAssembly	,typeof(KModuloConfiguracao)),
				new ModuloDescritor("FACTOR",3,KModulo.TipoModulo.ConfigurcaoEstendido,KModulo.TipoLinguagem.Ladder	 ,KRegFtStatus.TipoAssembly.taAssembly	,typeof(KModuloConfigEstendido)),
				new ModuloDescritor("FACTOR",1,KModulo.TipoModulo.Execucao			,KModulo.TipoLinguagem.Ladder	 ,KRegFtStatus.TipoAssembly.taAssembly	,typeof(KModuloLadder)),
				new ModuloDescritor("FACTOR",1,KModulo.TipoModulo.Procedimento		,KModulo.TipoLinguagem.Ladder	 ,KRegFtStatus.TipoAssembly.taAssembly	,typeof(KModuloLadder)),
				new ModuloDescritor("FACTOR",1,KModulo.TipoModulo.Funcao			,KModulo.TipoLinguagem.Ladder	 ,KRegFtStatus.TipoAssembly.taAssembly	,typeof(KModuloLadder)),
				new ModuloDescritor("FACTOR",2,KModulo.TipoModulo.Procedimento		,KModulo.TipoLinguagem.Assembly,KRegFtStatus.TipoAssembly.taST		,typeof(KModuloST)),
				new ModuloDescritor("FACTOR",2,KModulo.TipoModulo.Funcao			,KModulo.TipoLinguagem.Assembly,KRegFtStatus.TipoAssembly.taST		,typeof(KModuloST)),
				new ModuloDescritor("FACTOR",3,KModulo.TipoModulo.Procedimento		,KModulo.TipoLinguagem.Assembly,KRegFtStatus.TipoAssembly.taAssembly	,typeof(KModuloAssembly)),
				new ModuloDescritor("FACTOR",3,KModulo.TipoModulo.Funcao			,KModulo.TipoLinguagem.Assembly,KRegFtStatus.TipoAssembly.taAssembly	,typeof(KModuloAssembly)),
			};
			KModuloFactory	factory = new KModuloFactory();
			foreach(ModuloDescritor descritorModulo in cModulos)
			{
				// Each file must already exist in the TModuloFactory subfolder of the test folder.
				KModulo cModulo = factory.AbrirModulo(path + descritorModulo.NomeCompleto);
				descritorModulo.Comparar(cModulo);
			}
		}
	}

}
