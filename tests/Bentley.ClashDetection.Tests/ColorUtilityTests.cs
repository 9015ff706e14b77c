using Xunit;

namespace Bentley.ClashDetection.Tests
    {
    /// <summary>The colour of a clash between A and B is the mix of the two sets' colours (in CIELab).</summary>
    public class ColorUtilityTests
        {
        [Fact]
        public void MixingAColourWithItselfGivesItBack ()
            {
            // Red 200, green 100, blue 50, red in the low byte.
            int colour = 0x3264C8;
            Assert.Equal (colour, ColorUtility.MixColors (colour, colour));
            }
        }
    }
