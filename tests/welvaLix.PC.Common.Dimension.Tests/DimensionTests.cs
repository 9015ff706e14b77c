/*
 * Checks how a Dimension leg turns its millimetre length into display text under each dimension
 * type and unit code.
 */
using System;
using welvaLix.PC.Common.Dimension;
using Xunit;

namespace welvaLix.PC.Common.Dimension.Tests
{
    public class DimensionTests
    {
        [Fact]
        public void DisplayLength_formats_by_dimension_type()
        {
            Dimension leg = new Dimension { Name = "A", Length = 3137 };
            // 3137 mm is 123.5 in, or 10 ft 3½ in; with false the half is written as the quarter
            // digit 2.
            Assert.Equal("10-03½", leg.get_DisplayLength("I", true));
            Assert.Equal("10-032", leg.get_DisplayLength("I", false));
            Assert.Equal("3137", leg.get_DisplayLength("M", true));

            leg.DimType = DimensionType.Numeric;
            // The Numeric type shows the raw millimetres, even for imperial units.
            Assert.Equal("3137", leg.get_DisplayLength("I", true));

            leg.DimType = DimensionType.Fractional;
            leg.Length = 12500;
            // The Fractional type shows 12500 as 12.5, formatted in the current culture.
            Assert.Equal((12.5).ToString(), leg.get_DisplayLength("I", true));
        }

        [Fact]
        public void DisplayLength_shows_the_key_in_of_a_zero_length_and_refuses_unknown_types()
        {
            // With a zero length, the key-in text is shown instead of a length.
            Dimension leg = new Dimension { KeyIn = "+" };
            Assert.Equal("+", leg.get_DisplayLength("I", true));

            leg.Length = 100;
            leg.DimType = (DimensionType)99;
            Assert.Throws<ArgumentException>(() => leg.get_DisplayLength("I", true));
        }
    }
}
