/*
 * Checks that IDConverter turns each listed string code into its numeric ID and back again, and
 * that an unknown or zero ID gives an empty code while an unknown code gives 0.
 */
using Xunit;

namespace Game.Tests
{
	public class IDConverterTests
	{
		[Theory]
		[InlineData("H00061001", 100601)]
		[InlineData("M00211001", 200211)]
		[InlineData("D00001", 300001)]
		[InlineData("I04001", 404001)]
		[InlineData("0103", 1101003)]
		public void CodeAndIdConvertBothWays(string code, int id)
		{
			Assert.Equal(id, IDConverter.GetNumericID(code));
			Assert.Equal(code, IDConverter.GetStringID(id));
		}

		[Fact]
		public void UnknownKindsGiveNothing()
		{
			Assert.Equal("", IDConverter.GetStringID(999999));
			Assert.Equal(0, IDConverter.GetNumericID("Zzz"));
			Assert.Equal("", IDConverter.GetStringID(0));
		}
	}
}
