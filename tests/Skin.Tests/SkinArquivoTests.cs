/*
 * Loads device descriptions from Dispositivos.xml in the test directory through the CSkinArquivo
 * singleton and checks screen lines on their own: captions, the text each line builds from the
 * screen's configuration bytes, values written back into those bytes, and the Habilita expressions
 * that CInterpretador evaluates. Carregar, returning screen 0 of AL-2000, is shared with
 * FrmSkinTests. Lines here are 0-based, so GetLinha(1) is grid row 2 in the form tests. Several
 * expectations pin down how fields are packed bit by bit into the byte array.
 */
using System;
using Drabevex;
using NUnit.Framework;

namespace Skin.Tests
{
	/// <summary>Skin files, screens, lines, value texts, write-back and Habilita rules.</summary>
	[TestFixture]
	public class SkinArquivoTests
	{
		internal static readonly string Arquivo = TestContext.CurrentContext.TestDirectory + "/Dispositivos.xml";

		internal static CSkinTela Carregar()
		{
			CSkinDispositivo d;
			// Fails the calling test when AL-2000 is not found.
			Assert.IsTrue(CSkinArquivo.GetInstance().GetDispositivo(Arquivo, "AL-2000", out d));
			return d.GetTela(0);
		}

		static string Texto(CSkinTela tela, int iLinha)
		{
			string str;
			// The bool result is ignored; on failure str carries the error text instead (see
			// ReportaErros).
			tela.GetLinha(iLinha).GetStringValorConfigurado(tela.GetBytesConfiguracao(), out str);
			return str;
		}

		[Test]
		public void LeDispositivosTelasELinhas()
		{
			CSkinArquivo arq = CSkinArquivo.GetInstance();
			CollectionAssert.AreEqual(new[] { "AL-2000", "AL-3000" }, arq.GetListaDispositivo(Arquivo));
			CollectionAssert.AreEqual(new ushort[] { 10, 20 }, arq.GetListaIDDispositivos(Arquivo));
			CSkinDispositivo d;
			Assert.IsTrue(arq.GetDispositivo(Arquivo, (ushort)20, out d));
			Assert.AreEqual("AL-3000", d.GetNome());
			Assert.IsTrue(arq.GetDispositivo(Arquivo, (ushort)10, out d));
			Assert.AreEqual("Modulo de teste", d.GetDescricao());
			CSkinTela tela = d.GetTela(0);
			Assert.AreEqual("Geral", tela.GetTitulo());
			Assert.AreEqual(5, tela.GetQtdLinhas());
			Assert.AreEqual("Tempo", tela.GetLinha(1).GetCaption());
			Assert.AreEqual("Desligado", Texto(tela, 0));
			Assert.AreEqual("100 ms", Texto(tela, 1));
			Assert.AreEqual("%M0000 a %M0003", Texto(tela, 2));
		}

		[Test]
		public void EscreveValores()
		{
			CSkinTela tela = Carregar();
			byte[] by = tela.GetBytesConfiguracao();
			by[0] = 0xFC;
			// 0xFC becomes 0xFE: writing 2 set only the two low bits (00 to 10) and kept the upper
			// six, and the read below ignores those upper bits.
			Assert.IsTrue(tela.GetLinha(0).SetValorConfigurado(by, 2));
			Assert.AreEqual(0xFE, by[0]);
			Assert.AreEqual("Automatico", Texto(tela, 0));
			tela.GetLinha(1).SetValorConfigurado(by, 25);
			Assert.AreEqual("25 ms", Texto(tela, 1));
			// 0x010028 lands in bytes 2–4 as 1, 0, 0x28.
			tela.GetLinha(2).SetValorConfigurado(by, 0x010028);
			Assert.AreEqual("%I0010 a %I0013", Texto(tela, 2));
		}

		[Test]
		public void HabilitaDesligaLinha()
		{
			CSkinTela tela = Carregar();
			Assert.IsFalse(tela.GetLinha(1).IsHabilitado());
			tela.GetLinha(0).SetValorConfigurado(tela.GetBytesConfiguracao(), 1);
			Assert.IsTrue(tela.GetLinha(1).IsHabilitado());
			Assert.IsTrue(tela.GetLinha(0).IsHabilitado());
		}

		[Test]
		public void ReportaErros()
		{
			CSkinDispositivo d;
			// An unknown name gives false and a null out value.
			Assert.IsFalse(CSkinArquivo.GetInstance().GetDispositivo(Arquivo, "AL-9999", out d));
			Assert.IsNull(d);
			CSkinTela tela = Carregar();
			tela.GetBytesConfiguracao()[1] = 250;
			string str;
			Assert.IsFalse(tela.GetLinha(1).GetStringValorConfigurado(tela.GetBytesConfiguracao(), out str));
			Assert.AreEqual("Valor fora da faixa: deve estar entre 0 e 200.", str);
			Assert.IsFalse(tela.GetLinha(1).GetStringValorConfigurado(new byte[1], out str));
			StringAssert.StartsWith("Índice fora da faixa", str);
		}

		// Slips mended: operator parsing, bytes shared by Clone, fields over several bytes.
		[Test]
		public void InterpretaOperadores()
		{
			CSkinTela tela = Carregar();
			CInterpretador interp = new CInterpretador(tela);
			Assert.IsTrue(interp.LeLinha("Linha00=1"));
			Assert.AreEqual(0, interp.ExecutaLinha());
			tela.GetBytesConfiguracao()[0] = 1;
			// ExecutaLinha reads the current bytes on each call, so changing byte 0 flips the
			// result without parsing again; 1 means true, 0 false.
			Assert.AreEqual(1, interp.ExecutaLinha());
			interp.LeLinha("Linha00 <> 2");
			Assert.AreEqual(1, interp.ExecutaLinha());
			tela.GetBytesConfiguracao()[0] = 2;
			Assert.AreEqual(0, interp.ExecutaLinha());
			// Division by zero parses and evaluates to 0 rather than throwing.
			Assert.IsTrue(interp.LeLinha("Linha00 / 0"));
			Assert.AreEqual(0, interp.ExecutaLinha());
		}

		[Test]
		public void CloneTemBytesProprios()
		{
			CSkinTela tela = Carregar();
			CSkinTela copia = tela.Clone();
			copia.GetLinha(0).SetValorConfigurado(copia.GetBytesConfiguracao(), 1);
			// The clone's write went to its own array, and its Habilita check reads that array,
			// not the original's.
			Assert.AreEqual(0, tela.GetBytesConfiguracao()[0]);
			Assert.IsTrue(copia.GetLinha(1).IsHabilitado());
			Assert.IsFalse(tela.GetLinha(1).IsHabilitado());
		}

		[Test]
		public void CampoDeVariosBytes()
		{
			CSkinTela tela = Carregar();
			byte[] by = tela.GetBytesConfiguracao();
			by[5] = 0xFF; by[6] = 0xFF;
			// Two 0xFF bytes read as 4095, so the field is 12 bits wide.
			Assert.AreEqual("4095", Texto(tela, 3));
			tela.GetLinha(3).SetValorConfigurado(by, 0xABC);
			Assert.AreEqual("2748", Texto(tela, 3));
			// The results match a 12-bit field at bits 2–13 of by[5]:by[6] read big-endian:
			// (0xFFFF & 0xC003) | (0xABC << 2) = 0xEAF3, that is 0xEA and 0xF3.
			Assert.AreEqual(0xEA, by[5]);
			Assert.AreEqual(0xF3, by[6]);
			// 64 bits: an operand in the eight-byte encoding.
			KDrabevex op = new KDrabevex("%M0012");
			byte[] oito = new byte[8];
			op.Monta8b(ref oito, 0);
			ulong valor = 0;
			// Folds the eight bytes into one ulong with the first byte most significant.
			foreach (byte b in oito)
				valor = valor << 8 | b;
			tela.GetLinha(4).SetValorConfigurado(by, valor);
			Assert.AreEqual("%M0012", Texto(tela, 4));
			// Eight bits from bit 2 reach into a second byte.
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.LoadXml("<Linha Caption=\"Oito\" PosicaoByte=\"0\" PosicaoBit=\"2\" TipoForma=\"Numerico\"><Forma QtdBits=\"8\" Base=\"Inteiro\" Minimo=\"0\" Maximo=\"255\"/></Linha>");
			CSkinLinha linha = new CSkinLinha();
			Assert.IsTrue(linha.SetLinha(doc.DocumentElement));
			by = new byte[2];
			linha.SetValorConfigurado(by, 0xFF);
			// 0xFF << 2 = 0x03FC, stored high byte first across the two bytes.
			CollectionAssert.AreEqual(new byte[] { 0x03, 0xFC }, by);
			string str;
			Assert.IsTrue(linha.GetStringValorConfigurado(by, out str));
			Assert.AreEqual("255", str);
		}
	}
}
