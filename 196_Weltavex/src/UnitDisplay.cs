/*
 * Turns numbers into display strings with unit labels, choosing metric or imperial from a document
 * setting. Callers get a UnitSystem from GetUnitSystem and pass it to the formatters.
 * FormatTensileCapacity converts its input with ConvertToDisplayUnits before formatting.
 * FormatFactoredCapacity formats its input as given, so its caller must pass an already converted
 * value.
 */
using Ixtador;
using System.Globalization;



internal static class UnitDisplay
{
    /// <summary>
    /// The custom format is decimalOffset '#' placeholders, so the default of 2 gives "##". An
    /// offset of 0 leaves an empty format, which .NET treats as general formatting. Output follows
    /// the current culture's separators.
    /// </summary>
    public static string FormatNumber(double x, uint decimalOffset = 2)
    {
        string z = "";
        for (uint i = 0; i < decimalOffset; ++i)
            z += "#";
        return x.ToString(z, CultureInfo.CurrentCulture);
    }

    public static UnitSystem GetUnitSystem()
    {
        // The setting is read again on every call, with no caching.
        string units = Document.Get("ixtador-slope-units-unit");
        // This is an exact, case-sensitive string match, and any other string takes the else
        // branch.
        if (units == "U.S. Customary (English)")
            return UnitSystem.Metric;
        else
            return UnitSystem.Imperial;
    }

    public static string FormatTensileCapacity(double x, UnitSystem units)
    {
        string result = FormatNumber(ConvertToDisplayUnits(x, units));
        switch (units)
        {
            case UnitSystem.Metric:
                return result + " kN/m";
            default:
                return result + " kips/ft";
        }
    }

    public static string FormatFactoredCapacity(double x, bool asSquare, UnitSystem units)
    {
        string result = FormatNumber(x);
        switch (units)
        {
            case UnitSystem.Metric:
                result = result + " kN/m";
                break;
            default:
                result = result + " kips/ft";
                break;
        }
        if (asSquare)
            result = result + "2";
        return result;
    }

    /// <summary>
    /// Metric values pass through unchanged. Otherwise the force factor is divided by the length
    /// factor for 1.0, so an input of 1 gives about 224.81 / 3.2808 ≈ 68.52.
    /// </summary>
    public static double ConvertToDisplayUnits(double x, UnitSystem units)
    {
        switch (units)
        {
            case UnitSystem.Metric:
                return x;
            default:
                return UnitFactors.ConvertForceToPounds(x) / UnitFactors.ConvertLengthToFeet(1.0);
        }
    }

    private static class UnitFactors
    {
        public static double ConvertForceToPounds(double x)
        {
            return x * 100000000000.0 / 4.44822162E8;
        }
        public static double ConvertLengthToFeet(double x)
        {
            return x * 10000.0 / 254.0 / 12.0;
        }
    }
}
