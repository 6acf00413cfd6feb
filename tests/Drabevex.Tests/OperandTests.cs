/*
 * Tests KDrabevex operands: parsing into a canonical printed form with a description, stepping by
 * whole units, containment by bit index, and round trips through the 2-, 3-, 4- and 8-byte binary
 * forms. Equality between a written operand and the one read back is the check used throughout.
 */
using Drabevex;
using NUnit.Framework;

namespace Drabevex.Tests
{
	// Operands
	[TestFixture]
	public class OperandTests
	{
		[Test]
		public void ParsesPrintsAndDescribesOperands()
		{
			// The columns are input text, canonical print and description. The print lowercases
			// the N nibble marker, gives table numbers three digits and writes real constants in
			// exponent form.
			string[,] casos = {
				{ "%M0010", "%M0010", "Memória" },
				{ "%M0010.3", "%M0010.3", "Bit baixo de Memória" },
				{ "%I0020N3", "%I0020n3", "Nibble de Inteiro" },
				{ "%TD0010[005]", "%TD010[005]", "Posição de Tabela de Decimal" },
				{ "%KF+1.5", "%KF+1.5000000E+00", "Constante de Real" },
				{ "%KF-2.5", "%KF-2.5000000E+00", "Constante de Real" } };
			for (int i = 0; i < casos.GetLength(0); i++)
			{
				KDrabevex op = new KDrabevex();
				// The second argument true allows a table position; without it the same text is
				// refused, as RefusesInvalidText shows.
				Assert.IsTrue(op.SetDrabevex(casos[i, 0], true), casos[i, 0]);
				Assert.AreEqual(casos[i, 1], op.ToString());
				Assert.AreEqual(casos[i, 2], op.GetDescricaoDrabevex());
				Assert.AreEqual(op, new KDrabevex(op.ToString()));
			}
			// 1069547520 is 0x3FC00000, the IEEE 754 single-precision pattern of 1.5, stored as
			// the constant's address.
			Assert.AreEqual(1069547520, new KDrabevex("%KF+1.5").GetEndereco());
			Assert.AreEqual(5, new KDrabevex("%TD0010[005]").GetPosicaoTabela());
		}

		[Test]
		public void RefusesInvalidText()
		{
			KDrabevex op = new KDrabevex();
			Assert.IsFalse(op.SetDrabevex("%E0003.8"));
			Assert.IsFalse(op.SetDrabevex("%M0010N4"));
			Assert.IsFalse(op.SetDrabevex("%TD0010[005]"));	// posição só quando permitida
			Assert.IsFalse(op.SetDrabevex("%KM+40000"));
			KTag tag = new KTag();
			string strErro;
			Assert.IsFalse(tag.SetDrabevex("%E0003.8", out strErro));
			Assert.AreEqual("Operando inválido.", strErro);
		}

		[Test]
		public void AddsAndSubtractsSteps()
		{
			Assert.AreEqual("%M0012", (new KDrabevex("%M0010") + 2).ToString());
			// Subtracting past the start stops at %M0000: 3 - 5 gives 0.
			Assert.AreEqual("%M0000", (new KDrabevex("%M0003") - 5).ToString());
			// Nibble 3 + 2 = 5 carries into the next word: 5 - 4 = 1 leaves nibble 1 of %M0011.
			Assert.AreEqual("%M0011n1", (new KDrabevex("%M0010N3") + 2).ToString());
			Assert.AreEqual("%I0010h0", (new KDrabevex("%I0010.F") + 1).ToString());
			// Bit F + 1 gives h0 of the same word, and bit 0 - 1 gives hf of the previous word, so
			// the .0–.F and h0–hf forms together step through one word.
			Assert.AreEqual("%I0009hf", (new KDrabevex("%I0010.0") - 1).ToString());
			Assert.AreEqual("%TD010[004]", (new KDrabevex("%TD0010[005]") - 1).ToString());
			// With a position, the position steps (5 to 4); without one, the table number steps.
			Assert.AreEqual("%TD0009", (new KDrabevex("%TD0010") - 1).ToString());
		}

		[Test]
		public void ContainsByBitIndex()
		{
			KDrabevex inteiro = new KDrabevex("%I0010");
			KDrabevex nibble = new KDrabevex("%I0010N3");
			// Nibble 3 of %I0010 covers bits 332 to 335, which matches 10 × 32 + 3 × 4 with 4 bits
			// per nibble.
			Assert.AreEqual(332, nibble.GetIndicePrimeiroBit());
			Assert.AreEqual(335, nibble.GetIndiceUltimoBit());
			Assert.IsTrue(inteiro.Contem(nibble));
			Assert.IsFalse(nibble.Contem(inteiro));
			// Containment is by bit index, so %I0011.0, just past the last bit of %I0010, is
			// outside, and another operand type never matches.
			Assert.IsFalse(inteiro.Contem(new KDrabevex("%I0011.0")));
			Assert.IsFalse(inteiro.Contem(new KDrabevex("%M0020")));
		}

		[Test]
		public void BinaryDescriptorsRoundTrip()
		{
			byte[] pby = new byte[8];
			KDrabevex op = new KDrabevex("%I0010N3");
			Assert.AreEqual(4, op.Monta4b(ref pby, 0));
			CollectionAssert.AreEqual(new byte[] { 0x41, 0x00, 0x28, 0x23 }, new[] { pby[0], pby[1], pby[2], pby[3] });
			KDrabevex lido = new KDrabevex();
			Assert.AreEqual(4, lido.Desmonta4b(ref pby, 0));
			Assert.AreEqual(op, lido);
			op = new KDrabevex("%M0012*TF");	// ponteiro em %M: o endereço é de palavra e o alvo segue tabela
			op.Monta4b(ref pby, 0);
			lido.Desmonta4b(ref pby, 0);
			Assert.AreEqual(op, lido);

			op = new KDrabevex("%M0300");
			Assert.AreEqual(3, op.Monta3b(ref pby, 0));
			lido = new KDrabevex();
			lido.Desmonta3b(ref pby, 0);
			Assert.AreEqual(op, lido);

			Assert.AreEqual(2, op.Monta2b(ref pby, 0));
			// This reader starts as %M0000, unlike the 3- and 4-byte reads, which start from an
			// empty operand.
			lido = new KDrabevex("%M0000");
			lido.Desmonta2b(ref pby, 0);
			Assert.AreEqual(op, lido);

			// The 8-byte form round-trips the cases the shorter forms are not tested with: a
			// negative real constant, a pointer, an h-form bit and a table.
			foreach (string s in new[] { "%KF-2.5", "%M0012*TF", "%D0001h9", "%TI0007" })
			{
				op = new KDrabevex(s);
				Assert.AreEqual(8, op.Monta8b(ref pby, 0));
				lido = new KDrabevex();
				Assert.AreEqual(8, lido.Desmonta8b(ref pby, 0));
				Assert.AreEqual(op, lido, s);
			}
		}
	}
}
