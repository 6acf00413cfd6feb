/*
 * Module files of every kind through KModuloFactory: Criar, Montar to bytes (header, footer
 * status record, CRC, checksum) and back, AbrirModulo of files made from Montar's bytes, the read
 * password, error and warning counts, refused files and the demo-mode refusal of Salvar.
 */
using System;
using System.IO;
using NUnit.Framework;
using PelvaBex.Compilador_Ladder;
using PelvaBex.Footer;
using PelvaBex.ModuloSW;

namespace PelvaBex.Tests
{
	[TestFixture]
	public class ModulosTests : PastaTemporaria
	{
		/// <summary>
		/// Creates a module through the factory and sets number, full name and CPU, asserting each
		/// setter so a refused value stops the test here.
		/// </summary>
		private static KModulo criar(KModulo.TipoModulo tipo, KModulo.TipoLinguagem ling, KRegFtStatus.TipoAssembly ta, string strNome, byte byNumero)
		{
			KModulo modulo = new KModuloFactory().Criar(tipo, ling, ta);
			Assert.IsTrue(modulo.SetNumeroModulo(byNumero));
			Assert.IsTrue(modulo.SetNome(strNome));
			Assert.IsTrue(modulo.SetTipoCpu(KTipoCpu.CpuId.AL2004));
			return modulo;
		}

		private string gravar(string strNome, byte[] pby)
		{
			// Writes the bytes into the test folder under the given name, since AbrirModulo takes
			// a file path and also checks that name.
			string strArq = Path.Combine(m_dir, strNome);
			File.WriteAllBytes(strArq, pby);
			return strArq;
		}

		[Test]
		public void FabricaCriaEAbreCadaTipoDeModulo()
		{
			// Columns: module kind, language, assembly type, module number, expected class, name.
			// A function with assembly type taST becomes a KModuloST although its language is
			// Assembly, and a VHDL function becomes a KModuloAssembly.
			object[][] casos =
			{
				new object[] { KModulo.TipoModulo.Configuracao, KModulo.TipoLinguagem.Ladder, KRegFtStatus.TipoAssembly.taAssembly, 0, typeof(KModuloConfiguracao), "C-CONF.000" },
				new object[] { KModulo.TipoModulo.ConfigurcaoEstendido, KModulo.TipoLinguagem.Ladder, KRegFtStatus.TipoAssembly.taAssembly, 3, typeof(KModuloConfigEstendido), "C-CONF.003" },
				new object[] { KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Ladder, KRegFtStatus.TipoAssembly.taAssembly, 1, typeof(KModuloLadder), "E-LAD.001" },
				new object[] { KModulo.TipoModulo.Procedimento, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taAssembly, 3, typeof(KModuloAssembly), "P-ASM.003" },
				new object[] { KModulo.TipoModulo.Funcao, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taST, 2, typeof(KModuloST), "F-ST.002" },
				new object[] { KModulo.TipoModulo.Funcao, KModulo.TipoLinguagem.VHDL, KRegFtStatus.TipoAssembly.taAssembly, 4, typeof(KModuloAssembly), "F-VHD.004" },
			};
			KModuloFactory fabrica = new KModuloFactory();
			foreach (object[] caso in casos)
			{
				KModulo.TipoModulo tipo = (KModulo.TipoModulo)caso[0];
				KModulo.TipoLinguagem ling = (KModulo.TipoLinguagem)caso[1];
				KRegFtStatus.TipoAssembly ta = (KRegFtStatus.TipoAssembly)caso[2];
				string strNome = (string)caso[5];
				// The number is boxed as an int, so it must be unboxed to int before narrowing to
				// byte; a direct (byte) cast of the object would throw InvalidCastException.
				KModulo modulo = criar(tipo, ling, ta, strNome, (byte)(int)caso[3]);
				Assert.AreEqual(caso[4], modulo.GetType(), strNome);

				// Reopens from the written file and checks that every header field comes back as
				// set.
				KModulo aberto = fabrica.AbrirModulo(gravar(strNome, montar(modulo)));
				Assert.AreEqual(caso[4], aberto.GetType(), strNome);
				Assert.AreEqual(strNome, aberto.GetNome());
				Assert.AreEqual(tipo, aberto.GetTipoModulo(), strNome);
				Assert.AreEqual((byte)(int)caso[3], aberto.GetNumeroModulo(), strNome);
				Assert.AreEqual(ling, aberto.GetTipoLinguagem(), strNome);
				Assert.AreEqual(ta, aberto.GetTipoAssembly(), strNome);
				Assert.AreEqual(KTipoCpu.CpuId.AL2004, aberto.GetTipoCpu(), strNome);
			}
			// linguagem sem classe
			Assert.IsNull(fabrica.Criar(KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Linguagem_C));
		}

		[Test]
		public void AbrirModuloDeLinguagemSemClasseRetornaNulo()
		{
			byte[] pby = montar(criar(KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taAssembly, "E-LINC.001", 1));
			// Only the language byte changes, and the checksum byte is recomputed so the header
			// still sums correctly; the factory then returns null instead of throwing, unlike the
			// corrupted file in the later test.
			pby[KCabecalhoModulo.POSICAO_LINGUAGEM] = (byte)KModulo.TipoLinguagem.Linguagem_C;
			pby[KCabecalhoModulo.POSICAO_CHECK_SUN] = KCabecalhoModulo.CalculaCheckSun(pby);
			Assert.IsNull(new KModuloFactory().AbrirModulo(gravar("E-LINC.001", pby)));
		}

		[Test]
		public void MontarGravaCabecalhoFooterCrcEChecksum()
		{
			KModulo modulo = criar(KModulo.TipoModulo.Procedimento, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taAssembly, "P-SOMA.007", 7);
			Assert.IsTrue(modulo.SetVersao("2.3"));
			byte[] pby = montar(modulo);

			// Header layout as checked here: byte 0 is 0x5A, byte 1 the module kind, byte 2 the
			// number 7, bytes 3 to 8 the middle name SOMA padded with zero bytes to six, byte 11
			// the CPU, and bytes 12 and 13 the module size.
			Assert.AreEqual(0x5A, pby[0]);
			Assert.AreEqual((byte)KModulo.TipoModulo.Procedimento, pby[1]);
			Assert.AreEqual(7, pby[2]);
			Assert.AreEqual("SOMA\0\0", System.Text.Encoding.ASCII.GetString(pby, 3, 6));
			Assert.AreEqual((byte)KModulo.TipoLinguagem.Assembly, pby[KCabecalhoModulo.POSICAO_LINGUAGEM]);
			Assert.AreEqual((byte)KTipoCpu.CpuId.AL2004, pby[11]);
			Assert.AreEqual(pby.Length, KCabecalhoModulo.GetTamanhoModulo(pby));
			// All bytes summed, checksum byte included, must be a multiple of 256.
			int iSoma = 0;
			foreach (byte by in pby)
				iSoma += by;
			Assert.AreEqual(0, iSoma % 256, "checksum");

			// registro de status no fim: corpo vazio, footer logo apos o cabecalho
			Assert.AreEqual(KCabecalhoModulo.TAMANHO_CABECALHO, KRegFtStatus.PosicaoInicialFooter(pby));
			// The CRC is stored big-endian 24 bytes from the end: bytes 12 34 56 78 there give
			// 0x12345678.
			int iCrc = pby.Length - 24;
			ulong dwCrc = (ulong)((pby[iCrc] << 24) + (pby[iCrc + 1] << 16) + (pby[iCrc + 2] << 8) + pby[iCrc + 3]);
			// o CRC eh calculado antes de os tamanhos do modulo e do registro de status serem escritos
			byte[] pbyCrc = (byte[])pby.Clone();
			// Zeroing those four size bytes in the copy gives GeraCrc the bytes as they stood when
			// the CRC was taken.
			pbyCrc[12] = pbyCrc[13] = pbyCrc[pby.Length - 48] = pbyCrc[pby.Length - 47] = 0;
			Assert.AreEqual(KRegFtStatus.GeraCrc(ref pbyCrc, (ushort)pby.Length, 0x84CE17F7), dwCrc, "CRC");

			KModulo lido = new KModuloAssembly();
			Assert.IsTrue(lido.Desmontar(ref pby));
			Assert.AreEqual("P-SOMA.007", lido.GetNome());
			Assert.AreEqual("2.3", lido.GetStringVersao());
			Assert.AreEqual(KRegFtStatus.TipoAssembly.taAssembly, lido.GetTipoAssembly());
			// Desmontar followed by montar reproduces the input byte for byte.
			CollectionAssert.AreEqual(pby, montar(lido));

			// alterado depois de enviado, o modulo perde o momento do envio
			Assert.IsTrue(lido.RegistraMomentoEnvio());
			byte[] pbyEnviado = montar(lido);
			// The four bytes at Length-20 are nonzero after RegistraMomentoEnvio and all zero
			// again once SetVersao changes the module.
			CollectionAssert.AreNotEqual(new byte[4], new ArraySegment<byte>(pbyEnviado, pbyEnviado.Length - 20, 4));
			Assert.IsTrue(lido.SetVersao("2.4"));
			byte[] pbyAlterado = montar(lido);
			CollectionAssert.AreEqual(new byte[4], new ArraySegment<byte>(pbyAlterado, pbyAlterado.Length - 20, 4));

			// um byte alterado quebra o checksum
			pby[20] ^= 0xFF;
			Assert.IsFalse(new KModuloAssembly().Desmontar(ref pby));
		}

		[Test]
		public void ModuloAssemblyGuardaOCorpoComoVeio()
		{
			byte[] pby = montar(criar(KModulo.TipoModulo.Funcao, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taST, "F-ST.002", 2));
			// With assembly type taST the body is not empty, and KModuloAssembly keeps it as read,
			// so montar gives back the same bytes.
			Assert.Greater(KRegFtStatus.PosicaoInicialFooter(pby), KCabecalhoModulo.TAMANHO_CABECALHO);
			KModuloAssembly asm = new KModuloAssembly();
			Assert.IsTrue(asm.Desmontar(ref pby));
			CollectionAssert.AreEqual(pby, montar(asm));
		}

		[Test]
		public void SenhaDeLeituraEContagensDeErros()
		{
			KModulo modulo = criar(KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taAssembly, "E-SENHA.001", 1);
			Assert.IsTrue(modulo.SetSenhaLeitura("abc"));
			Assert.IsTrue(modulo.SetQtdErros(3));
			Assert.IsTrue(modulo.SetQtdWarnings(2));
			byte[] pby = montar(modulo);

			KModulo lido = new KModuloFactory().AbrirModulo(gravar("E-SENHA.001", pby));
			// Error and warning counts come back as set before montar.
			Assert.AreEqual(3, lido.GetQtdErros());
			Assert.AreEqual(2, lido.GetQtdWarnings());
			Assert.IsTrue(lido.IsProtegidoPorSenha());
			Assert.IsFalse(lido.IsModuloLiberado());
			// IsModuloLiberado stays false after a wrong password and is true once
			// RetirarSenhaLeitura removes the password.
			Assert.IsFalse(lido.TestarSenhaDigitada("xyz"));
			Assert.IsFalse(lido.IsModuloLiberado());
			Assert.IsTrue(lido.TestarSenhaDigitada("abc"));
			lido.RetirarSenhaLeitura();
			Assert.IsFalse(lido.IsProtegidoPorSenha());
			Assert.IsTrue(lido.IsModuloLiberado());
		}

		[Test]
		public void ArquivoCorrompidoNomeInvalidoEModoDemoSaoRecusados()
		{
			byte[] pby = montar(criar(KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taAssembly, "E-RUIM.001", 1));
			// Zeroing the first byte makes AbrirModulo throw; the message is the template's text
			// before {0} followed by a value beginning with the module name.
			pby[0] = 0;
			MToolException ex = Assert.Throws<MToolException>(() => new KModuloFactory().AbrirModulo(gravar("E-RUIM.001", pby)));
			string strModelo = KStringTable.GetInstance().GetString("IDS_ERRO_DESMONTAGEM_MODULO");
			StringAssert.StartsWith(strModelo.Substring(0, strModelo.IndexOf("{0}")) + "E-RUIM", ex.Message);

			// Valid bytes under a file name that does not fit module naming are refused, with the
			// full path in the message.
			string strArq = gravar("NOMELONGO", montar(criar(KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taAssembly, "E-BOM.001", 1)));
			ex = Assert.Throws<MToolException>(() => new KModuloFactory().AbrirModulo(strArq));
			Assert.AreEqual(String.Format(KStringTable.GetInstance().GetString("IDS_ERRO_NOME_MODULO_INVALIDO"), strArq), ex.Message);

			// The suite runs in demo mode, where Salvar throws and leaves no file behind.
			Assert.IsTrue(KLicencaSoftware.IsModoDemo());
			KModulo modulo = criar(KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Assembly, KRegFtStatus.TipoAssembly.taAssembly, "E-DEMO.001", 1);
			ex = Assert.Throws<MToolException>(() => modulo.Salvar(m_dir));
			Assert.AreEqual(KStringTable.GetInstance().GetString("IDS_MODO_DEMO_NAO_SALVA"), ex.Message);
			Assert.IsFalse(File.Exists(Path.Combine(m_dir, "E-DEMO.001")));
		}

		[Test]
		public void MontarFalhaQuandoOCorpoNaoCabe()
		{
			KModuloLadder modulo = (KModuloLadder)criar(KModulo.TipoModulo.Execucao, KModulo.TipoLinguagem.Ladder, KRegFtStatus.TipoAssembly.taAssembly, "E-GRANDE.001", 1);
			// The test relies on eighty empty logics not fitting in a buffer of TAMANHO_MAXIMO
			// bytes, so Montar returns false.
			for (int i = 0; i < 80; i++)
				modulo.AddLogica(new KLogica());
			byte[] pby = new byte[KModulo.TAMANHO_MAXIMO];
			Assert.IsFalse(modulo.Montar(ref pby));
		}
	}
}
