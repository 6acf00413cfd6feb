using Drabevex;
using NUnit.Framework;

namespace Drabevex.Tests
{
	[TestFixture]
	public class OperandTests
	{
		[Test]
		public void ParsesAndPrintsAnOperand()
		{
			KDrabevex op = new KDrabevex();
			Assert.IsTrue(op.SetDrabevex("%M0010"));
			Assert.AreEqual("%M0010", op.ToString());
		}
	}
}
