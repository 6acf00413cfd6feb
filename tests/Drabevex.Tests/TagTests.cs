/*
 * Tests CListaTags and KTag: adding, finding, renaming and removing tags, and the messages for
 * duplicate names, duplicate operands and bad names or wire info. Names are stored in upper case
 * and looked up without regard to case.
 */
using Drabevex;
using NUnit.Framework;

namespace Drabevex.Tests
{
	// Tags
	[TestFixture]
	public class TagTests
	{
		/// <summary>
		/// The helper asserts that both setters succeed, so a test fails at once if its sample tag
		/// is invalid.
		/// </summary>
		static KTag Tag(string strTag, string strOper)
		{
			KTag tag = new KTag();
			Assert.IsTrue(tag.SetTag(strTag));
			Assert.IsTrue(tag.SetDrabevex(strOper));
			return tag;
		}

		[Test]
		public void AddsFindsChangesAndRemovesTags()
		{
			CListaTags lista = new CListaTags();
			string strErro;
			Assert.IsTrue(lista.Adicionar(Tag("Bomba", "%M0010"), out strErro));
			Assert.IsTrue(lista.Adicionar(Tag("Valvula", "%A0003.2")));
			Assert.AreEqual("BOMBA", lista.GetTagDrabevex("%M0010").GetTag());
			Assert.AreEqual("%A0003.2", lista.GetTag("valvula").GetDrabevex().ToString());

			// SetTag finds the entry by operand and renames it, so the old name no longer
			// resolves.
			Assert.IsTrue(lista.SetTag(Tag("Motor", "%M0010")));
			Assert.IsNull(lista.GetTag("bomba"));
			Assert.AreEqual("MOTOR", lista.GetTagDrabevex("%M0010").GetTag());
			// A name already used by another operand is refused.
			Assert.IsFalse(lista.SetTag(Tag("Motor", "%M0011"), out strErro));
			Assert.AreEqual("Já existe um tag com este nome.", strErro);
			// No tag has %M0099, so there is nothing to change.
			Assert.IsFalse(lista.SetTag(Tag("Nada", "%M0099"), out strErro));
			Assert.AreEqual("O tag não existe.", strErro);

			Assert.IsTrue(lista.RemoverTag(lista.GetTag("MOTOR")));
			Assert.IsNull(lista.GetTagDrabevex("%M0010", out strErro));
			Assert.AreEqual("O tag não existe.", strErro);
			Assert.IsNotNull(lista.GetTag("VALVULA"));
		}

		[Test]
		public void RefusesDuplicatesAndBadNames()
		{
			CListaTags lista = new CListaTags();
			lista.Adicionar(Tag("Bomba", "%M0010"));
			string strErro;
			Assert.IsFalse(lista.Adicionar(Tag("BOMBA", "%M0011"), out strErro));
			// The duplicate-name message ends with the rejected tag's operand and name.
			Assert.AreEqual("Já existe um tag com este nome. %M0011 BOMBA", strErro);
			Assert.IsFalse(lista.Adicionar(Tag("Outra", "%M0010"), out strErro));
			Assert.AreEqual("Já existe um tag para este operando.", strErro);

			KTag tag = new KTag();
			Assert.IsFalse(tag.SetTag("a b", out strErro));
			Assert.AreEqual("O tag contém caracteres inválidos.", strErro);
			// 26 characters is too long.
			Assert.IsFalse(tag.SetTag(new string('A', 26), out strErro));
			Assert.AreEqual("O tag excede o tamanho máximo.", strErro);
			// A bare name shaped like an operand is refused as well.
			Assert.IsFalse(tag.SetTag("M0010"));
			tag.SetDrabevex("%M0010");
			Assert.IsFalse(tag.SetWireInfo("X1", out strErro));
			Assert.AreEqual("Wire info inválido.", strErro);
		}
	}
}
