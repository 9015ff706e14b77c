/*
 * Checks that a FortracT grid reports its overall reduction factor as four-decimal text before
 * Initialize, and as the same number after Initialize, for two pH ranges.
 */
using System.Globalization;
using Weltavex;
using Xunit;

public class FortracTTests
{
    // Design life x installation damage x pH: 60 years (1.50), coarse grain with 35T (1.10), by pH range.
    [Theory]
    [InlineData(FortracT.A4pHrange.Neutral1, "1.6995", 1.6995)]
    [InlineData(FortracT.A4pHrange.Acidic, "1.8975", 1.8975)]
    public void ReductionFactorFollowsDesignLifeAndPH(FortracT.A4pHrange pH, string shown, double factor)
    {
        // The invariant culture keeps the decimal point a dot, so the displayed text compares
        // equal on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Since 1.50 × 1.10 = 1.65, the rows imply a pH factor of 1.03 for neutral and 1.15 for
        // acidic.
        var grid = new FortracT { FortracTModel = FortracT.FortracTProduct.Fortrac35T, SoilGroup = CommonA2.CoarseGrain, DesignLife = CommonA1.Year60, PH = pH };
        Assert.Equal(shown, grid.OverallRFDisplay);
        grid.Initialize();
        Assert.Equal(factor, grid.CalculatedProperties.Value.tensileCapacityReductionFactor.Value, 6);
    }
}
