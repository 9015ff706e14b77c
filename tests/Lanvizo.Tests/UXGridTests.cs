using System.Globalization;
using Lanvizo;
using Xunit;

public class UXGridTests
{
    // Creep for 100 years with UX1800 (2.73) x installation damage in SW & SM soil (1.1).
    [Fact]
    public void ReductionFactorFollowsDesignLifeAndSoil()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var grid = new UXGrid { GridModel = UXGrid.UXGridProduct.UX1800, DesignLife = UXGrid.UXDesignLife.Year100, SoilType = UXGrid.UXSoilType.SoilB };
        Assert.Equal("3.003", grid.OverallRFDisplay);
    }
}
