/*
 * Round-trips structured-text modules through files: each test creates or opens a module, changes
 * one setting, saves, reopens and checks the setting. It covers the zipped footer with source
 * text, error and warning counts, read-password protection, which CPU models are accepted, module
 * name, type and number, and the temporary-operand configuration. Most tests reopen into the same
 * instance, so later asserts read state reloaded from disk. The constructor loads the software
 * license first.
 */
namespace	PelvaBex.NUnit
{
	using	System;
	using	System.IO;

	using	global::NUnit.Framework;

	using	PelvaBex.ModuloSW;
	using	PelvaBex.Footer;

	[TestFixture]
	public class	TModuloST
	{
        public TModuloST()
		{
		  KLicencaSoftware.LerLicensaRegistroWindows();
		}

		[Test]
		public void TestarFooterZipado()
		{
            string path = TPathTestes.GetPathTestes();
            string nomeArquivo = path + "P-FOOZIP.021";
            KModuloST modSt = new KModuloST();
            modSt.Criar(nomeArquivo, KTipoCpu.CpuId.AL2004);
            modSt.SetCodigoFonteST("TESTANDO FOOTER ZIPADO");
            modSt.Salvar();

            // Reopening into the same instance replaces the in-memory text, so the assert reads
            // what was stored in the file.
            modSt.Abrir(nomeArquivo);
			Assert.AreEqual(modSt.GetCodigoFonteST(), "TESTANDO FOOTER ZIPADO");
		}
		[Test]
		public	void	TestarQtdErrosEWarnings()
		{
			string path = TPathTestes.GetPathTestes();
			string nomeArquivo = path + "P-STERRO.020";
			KModuloST st = new KModuloST();
			Assert.IsTrue(st.Criar(nomeArquivo,KTipoCpu.CpuId.AL2004));
			Assert.IsTrue(st.SetQtdErros(10));
			Assert.IsTrue(st.SetQtdWarnings(20));
			Assert.IsTrue(st.Salvar());
			Assert.IsTrue(st.Abrir(nomeArquivo));
			Assert.AreEqual(10,st.GetQtdErros());
			Assert.AreEqual(20,st.GetQtdWarnings());
			// A second save after reopening must also succeed.
			Assert.IsTrue(st.Salvar());
		}
		[Test]
		public	void	TestarFooterComFonteSTeSenha()
		{
			KModuloST stCriar = new KModuloST();
			Assert.IsTrue(stCriar.Criar(@"C:\P-INTER.040",KTipoCpu.CpuId.AL2004));
			// The first save writes the file before the source and password are set; the second
			// save stores both.
			Assert.IsTrue(stCriar.Salvar());
			Assert.IsTrue(stCriar.SetCodigoFonteST("PROGRAM ST; VAR_INPUT INT i;END_VAR ..."));
			Assert.IsTrue(stCriar.SetSenhaLeitura("Futebol"));
			Assert.IsTrue(stCriar.TestarSenhaDigitada("Futebol"));
			Assert.IsTrue(stCriar.Salvar());

			KModuloST stAbrir = new KModuloST();
			Assert.IsTrue(stAbrir.Abrir(@"C:\P-INTER.040"));
			// Once reopened, the module is protected: it does not return the stored source, and
			// Salvar refuses edits until the password is entered.
			Assert.IsTrue(stAbrir.IsProtegidoPorSenha());
			Assert.IsFalse(stAbrir.GetCodigoFonteST()=="PROGRAM ST; VAR_INPUT INT i;END_VAR ...");
			Assert.IsTrue(stAbrir.SetCodigoFonteST("NOVO FONTE"));
			Assert.IsFalse(stAbrir.Salvar());
			// Reopening drops the unsaved "NOVO FONTE"; entering the right password then exposes
			// the stored source.
			Assert.IsTrue(stAbrir.Abrir(@"C:\P-INTER.040"));
			Assert.IsTrue(stAbrir.TestarSenhaDigitada("Futebol"));
			Assert.AreEqual(stAbrir.GetCodigoFonteST(),"PROGRAM ST; VAR_INPUT INT i;END_VAR ...");
			
			Assert.IsTrue(stAbrir.Abrir(@"C:\P-INTER.040"));
			// A wrong password returns false and keeps the source hidden; a later right password
			// on the same opened instance still unlocks it.
			Assert.IsFalse(stAbrir.TestarSenhaDigitada("senha errada"));
			Assert.IsFalse(stAbrir.GetCodigoFonteST()=="PROGRAM ST; VAR_INPUT INT i;END_VAR ...");
			Assert.IsTrue(stAbrir.TestarSenhaDigitada("Futebol"));
			Assert.AreEqual(stAbrir.GetCodigoFonteST(),"PROGRAM ST; VAR_INPUT INT i;END_VAR ...");
		}
		//----------------------------------------------------------------------
	    [Test]
	    public void TestarTiposCPsValidos()
	    {
	        KModuloST testaCriacaoST = new KModuloST();
	        // Walks every CpuId value; only the five listed in the switch may be accepted for ST,
	        // and every other value must be rejected by IsCpuValida.
	        foreach(KTipoCpu.CpuId cpu in Enum.GetValues(typeof(KTipoCpu.CpuId)))
	        {
	            string.Format("CPU: {0}", cpu);
	            switch (cpu)
	            {
	                case KTipoCpu.CpuId.AL2004:
	                case KTipoCpu.CpuId.PO3042:
                    case KTipoCpu.CpuId.PO3142:
	                case KTipoCpu.CpuId.PO3242:
	                case KTipoCpu.CpuId.PO3342:
	                    Assert.IsTrue(KModuloST.IsCpuValida(KTipoCpu.GetNomeCpu(cpu)));
	                    
	                    // Relative file name, so the file lands in the working directory and is
	                    // overwritten on each pass. The CPU is checked after a plain save and
	                    // again after the overload that takes a path.
	                    Assert.IsTrue(testaCriacaoST.Criar("P-CPUID.030", cpu));
	                    Assert.IsTrue(testaCriacaoST.Salvar()); 
	                    Assert.IsTrue(testaCriacaoST.Abrir("P-CPUID.030"));
	                    Assert.AreEqual(testaCriacaoST.GetTipoCpu(), cpu);
	                    Assert.IsTrue(testaCriacaoST.Salvar(testaCriacaoST.GetPath()));
	                    Assert.IsTrue(testaCriacaoST.Abrir("P-CPUID.030"));
	                    Assert.AreEqual(testaCriacaoST.GetTipoCpu(), cpu);
	                    break;
	                default:
	                    Assert.IsFalse(KModuloST.IsCpuValida(KTipoCpu.GetNomeCpu(cpu)));
	                    break;
	            }
	        }
		}
		//----------------------------------------------------------------------
		[Test]
		public	void	TestarByteLinguagemModulo()
		{
			KModuloST stPai = new KModuloST();
			Assert.IsTrue(stPai.Criar(@"C:\P-ATLETI.040",KTipoCpu.CpuId.AL2004));
			// SetNome takes only the name part and rejects the eight-letter name while accepting
			// six letters; GetNome later returns the full "P-ATLETI.040".
			Assert.IsFalse(stPai.SetNome("ATLETICO"));
			Assert.IsTrue(stPai.SetNome("ATLETI"));
			Assert.IsTrue(stPai.SetTipoModulo(KModulo.TipoModulo.Procedimento));
			Assert.IsTrue(stPai.SetNumeroModulo(40));
			Assert.IsTrue(stPai.Salvar());

			KModuloST stFilho = new KModuloST();
			Assert.IsTrue(stFilho.Abrir(@"C:\P-ATLETI.040"));
			Assert.AreEqual(stFilho.GetNome(),"P-ATLETI.040");
			Assert.AreEqual(stFilho.GetTipoModulo(),KModulo.TipoModulo.Procedimento);
			Assert.AreEqual(stFilho.GetNumeroModulo(),40);
			Assert.IsTrue(stFilho.IsModuloST());

		}
		//-------------------------------------------------------------------
		[Test]
		public void TestarCriar()
		{
	        // FileInfo turns the relative test path into an absolute one; DirectoryName has no
	        // trailing backslash, so one is added to match GetPath.
	        FileInfo fileCriar = new FileInfo(TPathTestes.GetPathTestes() + "P-CRIAR.014");
			string path     = fileCriar.DirectoryName + @"\";
			string filepath = fileCriar.FullName;

			KModuloST stCriar = new KModuloST();
			KTipoCpu.CpuId Cpu = KTipoCpu.CpuId.AL2004;
			// Criar takes the type and number from the file name: "P-CRIAR.014" yields
			// Procedimento and 14, as asserted below.
			Assert.IsTrue(stCriar.Criar(filepath,KTipoCpu.CpuId.AL2004));
			stCriar.SetTipoCpu(Cpu);
			Assert.IsTrue(stCriar.Salvar());

			KModuloST stAbrir = new KModuloST();
			Assert.IsTrue(stAbrir.Abrir(filepath));
			Assert.IsTrue(stAbrir.IsModuloST());
			Assert.AreEqual(stAbrir.GetNome(),"P-CRIAR.014");
			Assert.AreEqual(stAbrir.GetTipoModulo(),KModulo.TipoModulo.Procedimento);
			Assert.AreEqual(stAbrir.GetNumeroModulo(),14);
			Assert.AreEqual(stAbrir.GetTipoLinguagem(),KModulo.TipoLinguagem.Assembly);
			Assert.AreEqual(stAbrir.GetTipoAssembly(),KRegFtStatus.TipoAssembly.taST);
			Assert.AreEqual(stAbrir.GetPath(),path);
			Assert.AreEqual(stAbrir.GetTipoCpu(),Cpu);
		}
		//-------------------------------------------------------------------
		[Test]
		public	void	TestarRegFtLingConfig()
		{
			string path = TPathTestes.GetPathTestes();
			string nomeArquivo = path + "P-STCFG.020";

			// A new config object serves as the expected value; the first compare checks that a
			// freshly created module has the same defaults.
			KRegFtLingSTConfig cRef = new KRegFtLingSTConfig();

			KModuloST cST = new KModuloST();
			Assert.IsTrue(cST.Criar(nomeArquivo,KTipoCpu.CpuId.AL2004));
			Assert.IsTrue(cST.Salvar());
			Assert.IsTrue(cST.Abrir(nomeArquivo));
			CompararRegFtLingStConfig(cRef,cST);

			Assert.IsTrue(cRef.SetOperDiagnostico(new Drabevex.KDrabevex("%M0101")));
			Assert.IsTrue(cRef.SetOperMTemporario(new Drabevex.KDrabevex("%M0501"),10,false));
			Assert.IsTrue(cRef.SetOperITemporario(new Drabevex.KDrabevex("%I0100"),20,true));
			Assert.IsTrue(cRef.SetOperFTemporario(new Drabevex.KDrabevex("%F0151"),30,false));
			ConfigurarRegFtLingStConfig(cRef,cST);
			CompararRegFtLingStConfig(cRef,cST);
			Assert.IsTrue(cST.Salvar());

			Assert.IsTrue(cST.Abrir(nomeArquivo));
			CompararRegFtLingStConfig(cRef,cST);
			Assert.IsFalse(cST.SetOperDiagnostico(new Drabevex.KDrabevex("%I0101")));
			Assert.IsFalse(cST.SetOperMTemporario(new Drabevex.KDrabevex("%I0501"),20,true));
			Assert.IsFalse(cST.SetOperITemporario(new Drabevex.KDrabevex("%F0100"),21,false));
			Assert.IsFalse(cST.SetOperFTemporario(new Drabevex.KDrabevex("%M0151"),22,true));
			CompararRegFtLingStConfig(cRef,cST);
		}
		/// <summary>
		/// Compares the enabled flags, operands and counts of the three temporary areas; operands
		/// are compared by Assert.AreEqual through KDrabevex's Equals.
		/// </summary>
		public void	CompararRegFtLingStConfig(KRegFtLingSTConfig reg,KModuloST modSt)
		{
			Assert.AreEqual((bool)reg.IsOperMHabilitado	,(bool)modSt.IsOperMHabilitado);
			Assert.AreEqual((bool)reg.IsOperIHabilitado	,(bool)modSt.IsOperIHabilitado);
			Assert.AreEqual((bool)reg.IsOperFHabilitado	,(bool)modSt.IsOperFHabilitado);
			Assert.AreEqual((Drabevex.KDrabevex)reg.OperMTemporario	,(Drabevex.KDrabevex)modSt.GetOperMTemporario());
			Assert.AreEqual((Drabevex.KDrabevex)reg.OperITemporario	,(Drabevex.KDrabevex)modSt.GetOperITemporario());
			Assert.AreEqual((Drabevex.KDrabevex)reg.OperFTemporario	,(Drabevex.KDrabevex)modSt.GetOperFTemporario());
			Assert.AreEqual((int)reg.QtdOperMTemporarios	,(int)modSt.GetQtdOperMTemporarios());
			Assert.AreEqual((int)reg.QtdOperITemporarios	,(int)modSt.GetQtdOperITemporarios());
			Assert.AreEqual((int)reg.QtdOperFTemporarios	,(int)modSt.GetQtdOperFTemporarios());
		}
		/// <summary>
		/// Pushes the reference settings into the module, and every setter must return true.
		/// </summary>
		public void	ConfigurarRegFtLingStConfig(KRegFtLingSTConfig reg,KModuloST modSt)
		{
			Assert.IsTrue(modSt.SetOperDiagnostico(reg.OperDiagnostico));
			Assert.IsTrue(modSt.SetOperMTemporario(reg.OperMTemporario			,reg.QtdOperMTemporarios,reg.IsOperMHabilitado));
			Assert.IsTrue(modSt.SetOperITemporario(reg.OperITemporario			,reg.QtdOperITemporarios,reg.IsOperIHabilitado));
			Assert.IsTrue(modSt.SetOperFTemporario(reg.OperFTemporario			,reg.QtdOperFTemporarios,reg.IsOperFHabilitado));
		}
	}
}
