/*
 * Checks that the overall reduction factor, formatted under the invariant culture, is the product
 * of the four factors in the test's comment: 1.37 × 1.07 × 1.01 × 1.02 = 1.51017, shown as 1.5102.
 */
using System.Globalization;
using Norrovan;
using Xunit;

public class ParaLinkTests
{
    // 60 years at 20°C (1.37), pH 9.6-11 (1.07), silty sand with ParaLink 100 (1.01), design risk (1.02).
    [Fact]
    public void ReductionFactorFollowsDesignLifeAndPH()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var link = new ParaLink { ParaLinkModel = ParaLink.ParaLinkProduct.PL100, ParticleSize = ParaLink.ParticleSizeType.SiltySand, DesignLife = CommonDesignLife.Year60, PH = CommonPHOption.PH96To11 };
        Assert.Equal("1.5102", link.OverallRFDisplay);
    }
}
