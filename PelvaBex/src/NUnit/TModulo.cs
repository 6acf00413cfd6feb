/*
 * NUnit tests for the general-information footer register and for the read-password lifecycle of
 * KModuloST. The module tests create, save and reopen a module at one fixed absolute path on drive
 * C, so they need write access there and each overwrites that file. Password state is checked
 * across fresh instances: a module opened from disk never counts its password as given until
 * TestarSenhaDigitada succeeds.
 */
using System;
using NUnit.Framework;

using System.IO;

using PelvaBex.ModuloSW;
using PelvaBex.Footer;

namespace PelvaBex.NUnit
{
    [TestFixture]
    public class TModulo
    {
        public TModulo()
        {
        }

        [Test]
        public void TestarRegFooterInfGerais()
        {
            KRegInfGerais reg = new KRegInfGerais();
            Assert.IsTrue(reg.IsRegistroValido(new byte[0]));
            Assert.IsTrue(reg.IsRegistroValido(new byte[10]));

            // Ten characters are accepted and eleven refused, so the stored password is capped at
            // ten characters.
            Assert.IsTrue(reg.SetSenhaModulo("1234567890"));
            Assert.IsFalse(reg.SetSenhaModulo("12345678901"));

            reg.SetSenhaModulo("NUtit bom");
            Assert.IsTrue(reg.IsSenhaCorreta("NUtit bom"));
            Assert.IsFalse(reg.IsSenhaCorreta("NUtit ruim"));

            // The counters are checked only for round-tripping the assigned values, 11 and 17.
            reg.QtdErros = 11;
            reg.QtdWarnings = 17;

            Assert.IsTrue(reg.QtdErros == 11);
            Assert.IsTrue(reg.QtdWarnings == 17);
        }

        [Test]
        public void TestarSenhaDigitada()
        {
            KModuloST LoadModStrT = new KModuloST();
            Assert.IsTrue(LoadModStrT.Criar(@"C:\P-GREMIO.000", KTipoCpu.CpuId.AL2004));
            Assert.IsFalse(LoadModStrT.IsSenhaCorretaInformada());
            Assert.IsFalse(LoadModStrT.IsProtegidoPorSenha());
            Assert.IsTrue (LoadModStrT.IsModuloLiberado());
            Assert.IsTrue (LoadModStrT.Salvar());

            LoadModStrT = new KModuloST();
            Assert.IsTrue(LoadModStrT.Abrir(@"C:\P-GREMIO.000"));
            Assert.IsFalse(LoadModStrT.IsSenhaCorretaInformada());
            Assert.IsFalse(LoadModStrT.IsProtegidoPorSenha());
            Assert.IsTrue (LoadModStrT.IsModuloLiberado());


            // Setting a password on an unlocked instance counts as having entered it, so this
            // instance stays released and can still save.
            Assert.IsTrue(LoadModStrT.SetSenhaLeitura("Senha !!!"));
            Assert.IsTrue(LoadModStrT.IsSenhaCorretaInformada());
            Assert.IsTrue(LoadModStrT.IsProtegidoPorSenha());
            Assert.IsTrue(LoadModStrT.IsModuloLiberado());
            Assert.IsTrue(LoadModStrT.Salvar());

            LoadModStrT = new KModuloST();
            Assert.IsTrue (LoadModStrT.Abrir(@"C:\P-GREMIO.000"));
            // A reopened protected module starts locked: saving and changing the password are both
            // refused until TestarSenhaDigitada succeeds.
            Assert.IsFalse(LoadModStrT.IsSenhaCorretaInformada());
            Assert.IsTrue (LoadModStrT.IsProtegidoPorSenha());
            Assert.IsFalse(LoadModStrT.IsModuloLiberado());
            Assert.IsFalse(LoadModStrT.Salvar());
            Assert.IsFalse(LoadModStrT.SetSenhaLeitura("Nova Senha"));

            Assert.IsFalse(LoadModStrT.IsSenhaCorretaInformada() );
            Assert.IsTrue(LoadModStrT.IsProtegidoPorSenha() );
            Assert.IsFalse(LoadModStrT.IsModuloLiberado() );
            // A wrong password leaves every state unchanged.
            Assert.IsFalse(LoadModStrT.TestarSenhaDigitada("Blah!") );

            Assert.IsFalse(LoadModStrT.IsSenhaCorretaInformada() );
            Assert.IsTrue (LoadModStrT.IsProtegidoPorSenha()       );
            Assert.IsFalse(LoadModStrT.IsModuloLiberado()          );
            Assert.IsTrue (LoadModStrT.TestarSenhaDigitada("Senha !!!")   );

            Assert.IsTrue(LoadModStrT.IsSenhaCorretaInformada() );
            Assert.IsTrue(LoadModStrT.IsProtegidoPorSenha());
            Assert.IsTrue(LoadModStrT.IsModuloLiberado());
            // Once the module is unlocked, testing a different password returns false but does not
            // lock it again.
            Assert.IsFalse(LoadModStrT.TestarSenhaDigitada("Nova Senha")); 

            Assert.IsTrue(LoadModStrT.IsSenhaCorretaInformada());
            Assert.IsTrue(LoadModStrT.IsProtegidoPorSenha());
            Assert.IsTrue(LoadModStrT.IsModuloLiberado());

            // Changing the password is allowed after unlocking, and the new one is what the
            // reopened file requires below.
            Assert.IsTrue(LoadModStrT.SetSenhaLeitura("Nova Senha"));
            Assert.IsTrue(LoadModStrT.IsSenhaCorretaInformada());
            Assert.IsTrue(LoadModStrT.IsProtegidoPorSenha()     );
            Assert.IsTrue(LoadModStrT.IsModuloLiberado()        );

            // Saving twice in a row must succeed both times on an unlocked module.
            Assert.IsTrue(LoadModStrT.Salvar());
            Assert.IsTrue(LoadModStrT.Salvar());

            LoadModStrT = new KModuloST();
            Assert.IsTrue (LoadModStrT.Abrir(@"C:\P-GREMIO.000"));
            Assert.IsFalse(LoadModStrT.IsSenhaCorretaInformada());
            Assert.IsTrue (LoadModStrT.IsProtegidoPorSenha());
            Assert.IsFalse(LoadModStrT.IsModuloLiberado());
            Assert.IsTrue (LoadModStrT.TestarSenhaDigitada("Nova Senha"));
            
            Assert.IsTrue (LoadModStrT.IsSenhaCorretaInformada() );
            Assert.IsTrue (LoadModStrT.IsProtegidoPorSenha());
            Assert.IsTrue (LoadModStrT.IsModuloLiberado());

            Assert.IsFalse(LoadModStrT.SetSenhaLeitura("Uma senha muito grande!!!"));
        }

        [Test]
        public void TestarDeltaTamanhoComSenha()
        {
            KModuloST LoadModStrT = new KModuloST();
            Assert.IsTrue(LoadModStrT.Criar(@"C:\P-GREMIO.000", KTipoCpu.CpuId.AL2004));
                // Removing any password gives a baseline file size for the unprotected module.
                LoadModStrT.RetirarSenhaLeitura();
            Assert.IsTrue(LoadModStrT.Salvar());
            FileInfo fi = new FileInfo(@"C:\P-GREMIO.000");
            long lSemSenha = fi.Length;
                KModuloST LoadModStrTAberto = new KModuloST();
            Assert.IsTrue (LoadModStrTAberto.Abrir(@"C:\P-GREMIO.000"));
            Assert.IsFalse(LoadModStrTAberto.IsProtegidoPorSenha());
            // The first instance is still unlocked, so it can add the password and save; the
            // second instance then calls Abrir again to load the protected file.
            Assert.IsTrue (LoadModStrT.SetSenhaLeitura("Senha !!!"));
            Assert.IsTrue (LoadModStrT.Salvar());
            fi = new FileInfo(@"C:\P-GREMIO.000");
            long lComSenha = fi.Length;
            Assert.IsTrue (LoadModStrTAberto.Abrir(@"C:\P-GREMIO.000"));
            Assert.IsTrue (LoadModStrTAberto.IsProtegidoPorSenha());
            // Storing a password makes the saved file larger than the unprotected baseline.
            Assert.IsTrue (lComSenha > lSemSenha);
        }

        [Test]
        public void TestarSalvarExc()
        {
            // Both handlers only read the message, so this test passes whether Salvar throws or
            // not.
            try
            {
                KModuloST ModSt = new KModuloST();
                        ModSt.Criar(@"P-TESTE.050", KTipoCpu.CpuId.AL2004);
                //Chamando o Salvar sem colocar um path absoluto, um FileNotFoundException será gerado. Entao...
                        ModSt.Salvar();
            }
            catch(System.IO.FileNotFoundException fnf)
            {
                string str = fnf.Message;
            }
            catch(Exception exc)
            {
                string str = exc.Message;
            }
        }
    }
}
