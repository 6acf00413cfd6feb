/*
 * Extended configuration module (C-xxx.003 to .009) through KModuloFactory: the registers
 * each CPU allows, set, packed and read back (Profibus AL-3406 and PO4053 with relations, Profibus
 * module names, display fields, display screens and navigation keys); GetRegistro; a verification
 * finding with its screen name.
 */
using System;
using System.IO;
using Drabevex;
using NUnit.Framework;
using PelvaBex.ModuloSW;
using PelvaBex.Registro.ModCEstendido;
using PelvaBex.Registro.ModuloC;
using PelvaBex.Registros.ModCEstendido;
using PelvaBex.Verificador;
using ID = PelvaBex.Registro.ModuloC.KRegistro.IDRegistrosModC;

namespace PelvaBex.Tests
{
	/// <summary>
	/// Tests the extended configuration module by building it with criar, which sets number 3, name
	/// C-EXT.003 and a CPU before any register is requested, because the CPU decides which
	/// registers GetRegistro returns. Each test edits those registers, packs the module with montar
	/// and reads it back, asserting that the edited values survive. The read-back goes either
	/// through a file that the factory opens (relido) or through Desmontar into a fresh module.
	/// Import files are written into the temporary directory m_dir by arquivo. Verification is
	/// checked by the finding it produces and the screen that finding names.
	/// </summary>
	[TestFixture]
	public class ModuloCEstendidoTests : PastaTemporaria
	{
		/// <summary>
		/// The module comes from the factory and is cast, so a factory returning another class
		/// fails here with an InvalidCastException. Each setter is asserted, so a rejected number,
		/// name or CPU stops the test at this point rather than in a later check. The name
		/// C-EXT.003 is the module name the verification test expects in its finding.
		/// </summary>
		private static KModuloConfigEstendido criar(KTipoCpu.CpuId cpu)
		{
			KModuloConfigEstendido modulo = (KModuloConfigEstendido)new KModuloFactory().Criar(KModulo.TipoModulo.ConfigurcaoEstendido, KModulo.TipoLinguagem.Ladder);
			Assert.IsTrue(modulo.SetNumeroModulo(3));
			Assert.IsTrue(modulo.SetNome("C-EXT.003"));
			Assert.IsTrue(modulo.SetTipoCpu(cpu));
			return modulo;
		}

		/// <summary>
		/// Asserts that the current CPU offers the register, putting the id in the failure message.
		/// The cast to T throws if the CPU supplies a register of another class under that id.
		/// </summary>
		private static T registro<T>(KModuloConfigEstendido modulo, ID id) where T : KRegistro
		{
			KRegistro reg = null;
			Assert.IsTrue(modulo.GetRegistro(id, ref reg), id.ToString());
			return (T)reg;
		}

		// Grava o modulo e o abre pela fabrica; os bytes montados de novo sao os mesmos.
		private KModuloConfigEstendido relido(KModuloConfigEstendido modulo)
		{
			byte[] pby = montar(modulo);
			string strArq = Path.Combine(m_dir, modulo.GetNome());
			File.WriteAllBytes(strArq, pby);
			// The file is named after the module and the factory opens it by path, so this checks
			// the factory's recognition of an extended module as well as its unpacking.
			KModuloConfigEstendido lido = (KModuloConfigEstendido)new KModuloFactory().AbrirModulo(strArq);
			Assert.AreEqual(KModulo.TipoModulo.ConfigurcaoEstendido, lido.GetTipoModulo());
			CollectionAssert.AreEqual(pby, montar(lido));
			return lido;
		}

		/// <summary>
		/// Writes the lines into m_dir and returns the full path; a second call with the same name
		/// overwrites the earlier file.
		/// </summary>
		private string arquivo(string strNome, params string[] linhas)
		{
			string strArq = Path.Combine(m_dir, strNome);
			File.WriteAllLines(strArq, linhas);
			return strArq;
		}

		[Test]
		public void CpuDefineOsRegistrosDoModulo()
		{
			KRegistro reg = null;
			// AL2004 offers the AL Profibus register and the Profibus module names, but not the
			// point Profibus register.
			KModuloConfigEstendido al = criar(KTipoCpu.CpuId.AL2004);
			Assert.IsInstanceOf<KRegProfibusAL3406>(registro<KRegistro>(al, ID.idRegC2ProfibusAL));
			Assert.IsInstanceOf<KRegNomeModProfibus>(registro<KRegistro>(al, ID.idRegNomeModulosProfibus));
			Assert.IsFalse(al.GetRegistro(ID.idRegC2ProfibusPonto, ref reg));

			KModuloConfigEstendido ix = criar(KTipoCpu.CpuId.S60GT);
			Assert.IsInstanceOf<KRegCamposSt>(registro<KRegistro>(ix, ID.idRegC2CamposIxmeria));
			Assert.IsInstanceOf<KRegTelasIxmeria>(registro<KRegistro>(ix, ID.idRegC2TelasIxmeria));
			Assert.IsInstanceOf<KRegNavegCodTeclas>(registro<KRegistro>(ix, ID.idRegC2NavegacaoTeclas));

			// A new AL2002 module is created on each pass, and none of the ids in the enum is
			// offered for that CPU.
			foreach (ID id in Enum.GetValues(typeof(ID)))
				Assert.IsFalse(criar(KTipoCpu.CpuId.AL2002).GetRegistro(id, ref reg), id.ToString());

			// Converting to PO3242 swaps the AL Profibus register for the PO4053 one and marks the
			// module as modified.
			Assert.IsTrue(al.ConverteTipoCpu(KTipoCpu.CpuId.PO3242));
			Assert.IsInstanceOf<KRegProfibusPO4053>(registro<KRegistro>(al, ID.idRegC2ProfibusPonto));
			Assert.IsFalse(al.GetRegistro(ID.idRegC2ProfibusAL, ref reg));
			Assert.IsTrue(al.IsModificado());
		}

		[Test]
		public void RegistrosProfibusComRelacoesSaoLidosDeVolta()
		{
			KModuloConfigEstendido al = criar(KTipoCpu.CpuId.AL2004);
			KRegProfibusAL3406 regAl = registro<KRegProfibusAL3406>(al, ID.idRegC2ProfibusAL);
			// The relation built here has node 5, type IW, start %M0300 and a range of 4; each of
			// these values is checked after the file read-back.
			Assert.IsTrue(regAl.SetPosicao(2));
			Assert.IsTrue(regAl.SetNomeArquivoPB("REDE1"));
			KRelacoesProfibus rel = new KRelacoesProfibus();
			rel.SetNo(5);
			rel.SetTipoRelacao(KRelacoesProfibus.TipoRelacao.IW);
			Assert.IsTrue(rel.SetDrabevexInicial("%M0300"));
			rel.SetTamanhoFaixa(4);
			Assert.IsTrue(regAl.AdicionarRelacao(rel));
			registro<KRegNomeModProfibus>(al, ID.idRegNomeModulosProfibus).AdicionarModulo("AL-3406");

			KModuloConfigEstendido alLido = relido(al);
			regAl = registro<KRegProfibusAL3406>(alLido, ID.idRegC2ProfibusAL);
			Assert.AreEqual(2, regAl.GetPosicao());
			Assert.AreEqual("REDE1", regAl.GetNomeArquivoPB());
			Assert.AreEqual(1, regAl.GetQtdRelacoes());
			Assert.IsTrue(regAl.GetRelacao(0, ref rel));
			Assert.AreEqual(5, rel.GetNo());
			Assert.AreEqual(KRelacoesProfibus.TipoRelacao.IW, rel.GetTipoRelacao());
			// The start operand comes back as a KDrabevex equal to one parsed from the same text.
			Assert.AreEqual(new KDrabevex("%M0300"), rel.GetFaixaDrabevex().GetDrabevexInicial());
			Assert.AreEqual(4, rel.GetFaixaDrabevex().GetTamanho());
			Assert.AreEqual("AL-3406", registro<KRegNomeModProfibus>(alLido, ID.idRegNomeModulosProfibus).GetNomeModulo(0));

			// The PO side sets no node, so only the position, type and start are compared after
			// the read-back.
			KModuloConfigEstendido po = criar(KTipoCpu.CpuId.PO3242);
			KRegProfibusPO4053 regPo = registro<KRegProfibusPO4053>(po, ID.idRegC2ProfibusPonto);
			Assert.IsTrue(regPo.SetPosicao(7));
			rel = new KRelacoesProfibus();
			rel.SetTipoRelacao(KRelacoesProfibus.TipoRelacao.QB);
			Assert.IsTrue(rel.SetDrabevexInicial("%M0400"));
			rel.SetTamanhoFaixa(2);
			Assert.IsTrue(regPo.AdicionarRelacao(rel));
			regPo = registro<KRegProfibusPO4053>(relido(po), ID.idRegC2ProfibusPonto);
			Assert.AreEqual(7, regPo.GetPosicao());
			Assert.IsTrue(regPo.GetRelacao(0, ref rel));
			Assert.AreEqual(KRelacoesProfibus.TipoRelacao.QB, rel.GetTipoRelacao());
			Assert.AreEqual(new KDrabevex("%M0400"), rel.GetFaixaDrabevex().GetDrabevexInicial());
		}

		[Test]
		public void TelasCamposETeclasDoIxmeria()
		{
			// Each file has a header row, then one row per screen with nine tab-separated numbers:
			// up, down, select, escape and codes 1 to 5, the order in which the getters are
			// compared below.
			string strTelas = arquivo("telas.txt", "Cima\tBaixo\tSel\tEsc\tC1\tC2\tC3\tC4\tC5",
				"1\t2\t3\t4\t1\t2\t30\t40\t50", "5\t6\t7\t8\t3\t4\t0\t0\t9");
			string strCampos = arquivo("campos.txt", "Campos", "x\tLIGA\tMOTOR\t", "x\tDESLIGADO\tBOMBA\t");

			KModuloConfigEstendido ix = criar(KTipoCpu.CpuId.S60GT);
			Assert.IsTrue(registro<KRegTelasIxmeria>(ix, ID.idRegC2TelasIxmeria).ImportarArquivo(strTelas));
			// The same file is also imported by the navigation-key register, which keeps its own
			// copy of the keys.
			Assert.IsTrue(registro<KRegNavegCodTeclas>(ix, ID.idRegC2NavegacaoTeclas).ImportarArquivo(strTelas));
			Assert.IsTrue(registro<KRegCamposSt>(ix, ID.idRegC2CamposIxmeria).ImportarArquivo(strCampos));
			// A row with only three columns makes the import fail.
			Assert.IsFalse(new KRegTelasIxmeria().ImportarArquivo(arquivo("ruim.txt", "cabecalho", "1\t2\t3")));

			byte[] pby = montar(ix);
			KModuloConfigEstendido lido = new KModuloConfigEstendido();
			// Here the round trip skips the factory and the file: a bare module unpacks the bytes
			// directly.
			Assert.IsTrue(lido.Desmontar(ref pby));

			KRegTelasIxmeria telas = registro<KRegTelasIxmeria>(lido, ID.idRegC2TelasIxmeria);
			// Two data rows give two screens, so the header row is not counted.
			Assert.AreEqual(2, telas.GetQtdTotalTelas());
			KRegTelasIxmeria.CTelaIxmeria tela;
			Assert.IsTrue(telas.GetTela(1, out tela));
			Assert.AreEqual(new object[] { 5, 6, 7, 8, 3, 4, 0, 0, 9 }, new object[] { (int)tela.GetTeclaUp(), (int)tela.GetTeclaDown(),
				(int)tela.GetTeclaSel(), (int)tela.GetTeclaEsc(), (int)tela.GetCod1(), (int)tela.GetCod2(), (int)tela.GetCod3(), (int)tela.GetCod4(), (int)tela.GetCod5() });

			// as teclas de navegacao voltam para as telas
			KRegTelasIxmeria telasNavegacao = new KRegTelasIxmeria();
			// GetTelas fills an existing screen list, so two all-zero screens are imported first
			// to receive the keys.
			telasNavegacao.ImportarArquivo(arquivo("vazias.txt", "Cima", "0\t0\t0\t0\t0\t0\t0\t0\t0", "0\t0\t0\t0\t0\t0\t0\t0\t0"));
			Assert.IsTrue(registro<KRegNavegCodTeclas>(lido, ID.idRegC2NavegacaoTeclas).GetTelas(telasNavegacao));
			Assert.IsTrue(telasNavegacao.GetTela(0, out tela));
			Assert.AreEqual(new object[] { 1, 2, 3, 4, 1, 2, 30, 40, 50 }, new object[] { (int)tela.GetTeclaUp(), (int)tela.GetTeclaDown(),
				(int)tela.GetTeclaSel(), (int)tela.GetTeclaEsc(), (int)tela.GetCod1(), (int)tela.GetCod2(), (int)tela.GetCod3(), (int)tela.GetCod4(), (int)tela.GetCod5() });

			KRegCamposSt campos = registro<KRegCamposSt>(lido, ID.idRegC2CamposIxmeria);
			// todas as colunas importadas voltam, tambem as vazias
			Assert.AreEqual(255, campos.GetQtdCampos());
			// 9 is the length of DESLIGADO, the longer of LIGA and DESLIGADO, so the leading x
			// field is not counted as column 0.
			Assert.AreEqual(9, campos.GetMaiorTexto(0));
			Assert.AreEqual(2, campos.GetQtdLinhas(1));

			// o texto depois do ultimo tab tambem e uma coluna
			KRegCamposSt semTab = new KRegCamposSt();
			// The only row ends in MOTOR with no trailing tab, and column 1 still has one line.
			Assert.IsTrue(semTab.ImportarArquivo(arquivo("semtab.txt", "Campos", "x\tLIGA\tMOTOR")));
			Assert.AreEqual(1, semTab.GetQtdLinhas(1));
		}

		[Test]
		public void TeclasDeNavegacaoVoltamComOsDozeBitsGravados()
		{
			KModuloConfigEstendido ix = criar(KTipoCpu.CpuId.S60GT);
			// The select key 65535 does not fit in twelve bits, while 300, 2 and 4 do.
			string strTelas = arquivo("teclas.txt", "Cima", "300\t2\t65535\t4\t0\t0\t0\t0\t0");
			Assert.IsTrue(registro<KRegNavegCodTeclas>(ix, ID.idRegC2NavegacaoTeclas).ImportarArquivo(strTelas));
			byte[] pby = montar(ix);
			KModuloConfigEstendido lido = new KModuloConfigEstendido();
			Assert.IsTrue(lido.Desmontar(ref pby));

			KRegTelasIxmeria telas = new KRegTelasIxmeria();
			telas.ImportarArquivo(arquivo("vazia.txt", "Cima", "0\t0\t0\t0\t0\t0\t0\t0\t0"));
			Assert.IsTrue(registro<KRegNavegCodTeclas>(lido, ID.idRegC2NavegacaoTeclas).GetTelas(telas));
			KRegTelasIxmeria.CTelaIxmeria tela;
			Assert.IsTrue(telas.GetTela(0, out tela));
			// 65535 comes back as 4095, the low twelve bits (65535 & 0xFFF); values that fit, such
			// as 300, are returned unchanged.
			Assert.AreEqual(new int[] { 300, 2, 4095, 4 }, new int[] { tela.GetTeclaUp(), tela.GetTeclaDown(), tela.GetTeclaSel(), tela.GetTeclaEsc() });
		}

		[Test]
		public void VerificacaoApontaATelaDoRegistro()
		{
			KModuloConfigEstendido po = criar(KTipoCpu.CpuId.PO3242);
			KRegProfibusPO4053 regPo = registro<KRegProfibusPO4053>(po, ID.idRegC2ProfibusPonto);
			KRelacoesProfibus rel = new KRelacoesProfibus();
			Assert.IsTrue(rel.SetDrabevexInicial("%M0200"));
			rel.SetTamanhoFaixa(2);
			// The relation is given only a start and a size, with no type or node.
			regPo.AdicionarRelacao(rel);

			KListaDeOcorrVerificacao ocorr = new KListaDeOcorrVerificacao();
			po.VerificarModulo(ocorr);
			// Exactly one finding is expected: an error carrying the module name from criar and
			// the register's screen name as its location.
			Assert.AreEqual(1, ocorr.GetQtdOcorrencias());
			KOcorrVerificacaoUnit unit = ocorr.GetOcorrencia(0);
			Assert.AreEqual(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro, unit.GetTipo());
			Assert.AreEqual("C-EXT.003", unit.GetModulo());
			Assert.AreEqual("Profibus PO4053", unit.GetLocalizacao());
			StringAssert.Contains("PO4053", unit.GetDescricao());
		}
	}
}
