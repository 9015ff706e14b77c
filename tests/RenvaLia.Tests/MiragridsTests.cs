/*
 * Tests for the Miragrids product under the invariant culture, which the constructor sets so
 * formatted numbers use a dot. One test switches the document's SHEAR_TYPE setting and checks the
 * unit in the tensile capacity text. The other runs the host program's private Main through
 * reflection, with the console writers swapped for string writers, and checks its exit code,
 * output and error text.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Ixtador;
using RenvaLia;
using Xunit;

public class MiragridsTests
{
    public MiragridsTests()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void TensileCapacityIsShownInTheDocumentsUnitSystem()
    {
        // SHEAR_TYPE is a document setting, so each Miragrids is created after the value it should
        // display.
        Document.Set("SHEAR_TYPE", "kN");
        Assert.Equal("51.08 kN/m", new Miragrids().TensileCapacityDisplay);
        Document.Set("SHEAR_TYPE", "lbf");
        Assert.Equal("3500.00 lb/ft", new Miragrids().TensileCapacityDisplay);
    }

    // The example host: the inputs given by their labels, the design values printed; a soil type
    // that the product's list doesn't hold is refused.
    [Fact]
    public void ExamplePrintsTheDesignValuesAndRefusesAnUnknownSoilType()
    {
        string plugin = typeof(Miragrids).Assembly.Location;
        // Each argument gives a label and its value separated by '='; the first argument names the
        // product.
        var (rc, output, error) = Host(plugin, "RenvaLia MiraGrids", "Design Life=75 years", "Soil Type=Sand and Gravel (D50 - 6 mm)");
        Assert.Equal(0, rc);
        Assert.Contains("  Overall Reduction Factor: 1.7424", output);

        (rc, output, error) = Host(plugin, "RenvaLia MiraGrids", "Soil Type=Peat");
        Assert.Equal(1, rc);
        Assert.Equal("RenvaLia MiraGrids, Soil Type: Requested value 'Peat' was not found.", error.Trim());
        Assert.Equal("", output);
    }

    /// <summary>
    /// Returns Main's exit code together with what it wrote to standard output and standard error;
    /// finally restores both console writers even if Main throws.
    /// </summary>
    static (int, string, string) Host(params string[] args)
    {
        MethodInfo main = Assembly.Load("Ixtador.SlopeHost").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        TextWriter stdout = Console.Out, stderr = Console.Error;
        var output = new StringWriter();
        var error = new StringWriter();
        Console.SetOut(output);
        Console.SetError(error);
        try
        {
            return ((int)main.Invoke(null, new object[] { args }), output.ToString(), error.ToString());
        }
        finally
        {
            Console.SetOut(stdout);
            Console.SetError(stderr);
        }
    }
}
