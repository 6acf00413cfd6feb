/*
 * Tests KValorDrabevex parsing and printing in each base and its range messages,
 * KFaixaValoresDrabevex packing values to little-endian bytes, KFaixaDrabevex containment and
 * overlap, KFaixaDrabevexPorByte sizing and equality, and moving operands with
 * KOpcoesSubstituicao. Values are put in the evNormal state before use.
 */
using Drabevex;
using NUnit.Framework;
using B = Drabevex.KValorDrabevex.BaseNumerica;

namespace Drabevex.Tests
{
	// Values and ranges
	[TestFixture]
	public class ValueTests
	{
		static KValorDrabevex Valor(string strOper)
		{
			KValorDrabevex v = new KValorDrabevex(new KDrabevex(strOper));
			v.SetEstadoValor(KValorDrabevex.EstadoValor.evNormal);
			return v;
		}

		[Test]
		public void ParsesAndPrintsInEachBase()
		{
			KValorDrabevex v = Valor("%M0010");
			// -1 in a 16-bit %M prints as signed five-digit decimal, FFFF, 177777 in octal, and
			// binary in groups of four bits.
			Assert.IsTrue(v.Parse("-1"));
			Assert.AreEqual("-00001", v.ToString());
			Assert.AreEqual("FFFF", v.ToString(B.Hexadecimal));
			Assert.AreEqual("177777", v.ToString(B.Octal));
			Assert.AreEqual("1111 1111 1111 1111", v.ToString(B.Binaria));
			Assert.IsTrue(v.Parse("0000 0000 0000 0101", B.Binaria));
			Assert.AreEqual("00005", v.ToString());
			// Octal 17 is 15, which is 000F in hex.
			Assert.IsTrue(v.Parse("17", B.Octal));
			Assert.AreEqual("000F", v.ToString(B.Hexadecimal));

			KValorDrabevex f = Valor("%F0000");
			Assert.IsTrue(f.Parse("1.5"));
			Assert.AreEqual("1.50", f.ToString(KValorDrabevex.CasasDecimais.DuasCasas));
			// 1.5 prints in hex as its IEEE 754 single-precision pattern.
			Assert.AreEqual("3FC00000", f.ToString(B.Hexadecimal));
			Assert.AreEqual("1.5000000E+00", f.ToString());
		}

		[Test]
		public void RefusesOutOfRangeWithMessage()
		{
			string strMsg = "";
			// 40000 is above the signed 16-bit maximum of 32767; 256 is above the byte maximum of
			// 255 for %E.
			Assert.IsFalse(Valor("%M0010").Parse("40000", B.Decimal, ref strMsg));
			Assert.AreEqual("Valor fora da faixa.", strMsg);
			Assert.IsFalse(Valor("%E0001").Parse("256", B.Decimal, ref strMsg));
			Assert.AreEqual("Valor fora da faixa.", strMsg);
			Assert.IsFalse(Valor("%D0001").Parse("12345678", B.Decimal, ref strMsg));
			Assert.AreEqual("Valor fora da faixa.", strMsg);
			// Text that is not a number gets "Valor inválido." rather than the range message; a
			// comma as the decimal separator counts as such text.
			Assert.IsFalse(Valor("%I0001").Parse("12x", B.Decimal, ref strMsg));
			Assert.AreEqual("Valor inválido.", strMsg);
			Assert.IsFalse(Valor("%F0001").Parse("1,5", B.Decimal, ref strMsg));
			Assert.AreEqual("Valor inválido.", strMsg);
			// The single-precision infinity pattern is refused as a real.
			Assert.IsFalse(Valor("%F0001").Parse("7F800000", B.Hexadecimal, ref strMsg));
			Assert.IsFalse(Valor("%F0001").Parse("101", B.Binaria, ref strMsg));
			Assert.AreEqual("Valores reais só podem ser editados nas bases decimal e hexadecimal.", strMsg);
		}

		[Test]
		public void HexadecimalRealFillsFourBytes()
		{
			KFaixaValoresDrabevex fv = new KFaixaValoresDrabevex(new KFaixaDrabevex("%F0000", 2));
			// Two reals take 8 bytes. 3FC00000 goes into the first four in little-endian order (00
			// 00 C0 3F), and the second real stays zero.
			Assert.IsTrue(fv.Parse("3FC00000", B.Hexadecimal, 0));
			Assert.AreEqual(4, fv.GetValor(0).GetValor().Length);
			CollectionAssert.AreEqual(new byte[] { 0, 0, 0xC0, 0x3F, 0, 0, 0, 0 }, fv.GetValores());
		}

		[Test]
		public void DecimalPrintsPackedDigitsAndBits()
		{
			KValorDrabevex d = Valor("%D0001");
			Assert.IsTrue(d.Parse("-123"));
			// -123 prints as 80000123: the sign is in the top digit and the decimal digits follow.
			Assert.AreEqual("80000123", d.ToString());
			d = Valor("%D0001.5");
			d.SetValor(new byte[] { 0x20, 0, 0, 0 });
			// 0x20 in the first byte sets bit 5, so .5 reads 1 and .4 reads 0.
			Assert.AreEqual("1", d.ToString());
			d = Valor("%D0001.4");
			d.SetValor(new byte[] { 0x20, 0, 0, 0 });
			Assert.AreEqual("0", d.ToString());
			d = Valor("%D0001h9");
			d.SetValor(new byte[] { 0, 0, 0, 0x02 });
			// 0x02 in the last byte reads as h9, which matches h9 being bit 25 (16 + 9) of the
			// little-endian 32-bit value.
			Assert.AreEqual("1", d.ToString());
		}

		[Test]
		public void PacksRangeValuesToBytesAndBack()
		{
			KFaixaValoresDrabevex fv = new KFaixaValoresDrabevex(new KFaixaDrabevex("%M0010", 3));
			fv.SetEstadoValor(KValorDrabevex.EstadoValor.evNormal);
			// Six bytes are three little-endian words: 1, -1 and 0x2710 (10000).
			Assert.IsTrue(fv.SetValores(new byte[] { 1, 0, 0xFF, 0xFF, 0x10, 0x27 }));
			Assert.AreEqual("00001", fv.ToString(0, B.Decimal));
			Assert.AreEqual("-00001", fv.ToString(1, B.Decimal));
			Assert.AreEqual("2710", fv.ToString(2, B.Hexadecimal));
			Assert.IsTrue(fv.Parse("7", B.Decimal, 2));
			// Parsing into index 2 rewrites only the last two bytes.
			CollectionAssert.AreEqual(new byte[] { 1, 0, 0xFF, 0xFF, 7, 0 }, fv.GetValores());
			// Lookup by operand: %M0012 is the third word of a range starting at %M0010.
			Assert.AreEqual("00007", fv.GetValor(new KDrabevex("%M0012")).ToString());
			// 8 bytes do not match a 3-word range of 6 bytes, so they are refused.
			Assert.IsFalse(fv.SetValores(new byte[8]));
		}

		[Test]
		public void RangesContainAndOverlap()
		{
			KFaixaDrabevex faixa = new KFaixaDrabevex("%M0010", 4);
			// Size 4 from %M0010 ends at %M0013.
			Assert.AreEqual("%M0010 a %M0013", faixa.ToString());
			// The last bit of the last word is inside, the next word is outside, and another type
			// never matches.
			Assert.IsTrue(faixa.Contem(new KDrabevex("%M0013.F")));
			Assert.IsFalse(faixa.Contem(new KDrabevex("%M0014")));
			Assert.IsFalse(faixa.Contem(new KDrabevex("%I0011")));
			Assert.IsTrue(faixa.Contem(new KFaixaDrabevex("%M0011", 3)));
			// %M0012..%M0014 runs past the end, so it is not contained but does overlap.
			Assert.IsFalse(faixa.Contem(new KFaixaDrabevex("%M0012", 3)));
			Assert.IsTrue(faixa.IsFaixaSobrePoe(new KFaixaDrabevex("%M0012", 3)));
			// %M0005..%M0024 encloses the whole range, which also counts as overlap;
			// %M0014..%M0015 only touches the end and does not overlap.
			Assert.IsTrue(faixa.IsFaixaSobrePoe(new KFaixaDrabevex("%M0005", 20)));
			Assert.IsFalse(faixa.IsFaixaSobrePoe(new KFaixaDrabevex("%M0014", 2)));
			Assert.IsTrue(new KFaixaDrabevex("%TD0010", 1).IsFaixaSobrePoe(new KDrabevex("%TD0010[007]")));
			Assert.IsFalse(new KFaixaDrabevex("%TD0010[250]", 6).IsFaixaValida());
		}

		[Test]
		public void RangeByByteCountsOperandsAndComparesStart()
		{
			KFaixaDrabevexPorByte faixa = new KFaixaDrabevexPorByte();
			faixa.SetDrabevexInicial(new KDrabevex("%M0010"));
			faixa.SetTamanho(5);
			// Five bytes starting at %M0010 end at %M0012, at two bytes per word with the last
			// word half used.
			Assert.AreEqual(5, faixa.GetTamanho());
			Assert.AreEqual("%M0012", faixa.GetDrabevexFinal().ToString());
			KFaixaDrabevexPorByte outra = (KFaixaDrabevexPorByte)faixa.Clone();
			// A clone is equal and has the same hash; changing the start breaks equality.
			Assert.AreEqual(faixa, outra);
			Assert.AreEqual(faixa.GetHashCode(), outra.GetHashCode());
			outra.SetDrabevexInicial(new KDrabevex("%M0020"));
			Assert.AreNotEqual(faixa, outra);
		}

		[Test]
		public void SubstitutionMovesOperandsBetweenRanges()
		{
			KOpcoesSubstituicao opcoes = new KOpcoesSubstituicao();
			// Source and target must have the same size and operand type; sizes 4 and 3 are
			// refused, as are %M and %I.
			Assert.IsFalse(opcoes.SetFaixaSubstituicao(new KFaixaDrabevex("%M0010", 4), new KFaixaDrabevex("%M0020", 3)));
			Assert.IsFalse(opcoes.SetFaixaSubstituicao(new KFaixaDrabevex("%M0010", 4), new KFaixaDrabevex("%I0020", 4)));
			Assert.IsTrue(opcoes.SetFaixaSubstituicao(new KFaixaDrabevex("%M0010", 4), new KFaixaDrabevex("%M0020", 4)));
			KDrabevex op = new KDrabevex("%M0012.3");
			Assert.IsTrue(op.Substituir(opcoes));
			// The offset within the range is kept: %M0012.3 moves by +10 to %M0022.3.
			Assert.AreEqual("%M0022.3", op.ToString());
			op = new KDrabevex("%M0014");
			// %M0014 is outside the source range, so it is left unchanged.
			Assert.IsFalse(op.Substituir(opcoes));
			KFaixaDrabevex faixa = new KFaixaDrabevex("%M0011", 2);
			Assert.IsTrue(faixa.Substituir(opcoes));
			Assert.AreEqual("%M0021 a %M0022", faixa.ToString());
			// With bit substitution off, a bit operand inside the range is not moved.
			opcoes.IsSubstituiBit = false;
			Assert.IsFalse(new KDrabevex("%M0012.3").Substituir(opcoes));
		}
	}
}
