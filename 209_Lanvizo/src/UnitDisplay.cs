/*
 * Formats geogrid values and converts table capacities to the document's unit system, which is
 * chosen from one document setting; Metric leaves values unchanged and Imperial rescales them
 * through the nested factors.
 */
using Ixtador;
using System.Globalization;

#nullable enable

internal static class UnitDisplay {
    /// <summary>
    /// Repeats the digit placeholder u times to build a custom format string, so the default gives
    /// "##"; the current culture applies.
    /// </summary>
    public static string FormatValue(double d, uint u = 2) {
        string s = "";
        for (int i = 0; i < u; i++) {
            s += "#";
        }
        return d.ToString(s, CultureInfo.CurrentCulture);
    }


    public static UnitSystem GetUnitSystem() {
        return Document.Get("f") == "\u0010" ? UnitSystem.Metric : UnitSystem.Imperial;
    }


    public static string FormatWithUnit(double d, UnitSystem unitSystem) {
        string s = UnitDisplay.FormatValue(UnitDisplay.ToDisplayUnits(d, unitSystem));
        return s + ((unitSystem == UnitSystem.Metric) ? " kN/m" : " lbs/ft");
    }


    public static string FormatFactoredValue(double factoredTensileCapacity, bool fofSDependent, UnitSystem unitSystem) {
        string s = UnitDisplay.FormatValue(factoredTensileCapacity);
        s += ((unitSystem == UnitSystem.Metric) ? " kN/m" : " lbs/ft");
        if (fofSDependent) {
            s += "*";
        }
        return s;
    }


    /// <summary>
    /// The Imperial result is d × (1E+11 / 444822162) / (10000 / 254 / 12) ≈ d × 224.81 / 3.281 ≈ d
    /// × 68.52, so 58 becomes about 3974.
    /// </summary>
    public static double ToDisplayUnits(double d, UnitSystem unitSystem) {
        return (unitSystem == UnitSystem.Metric) ? d : (UnitFactors.ScaleForceUnits(d) / UnitFactors.ScaleLengthUnits(1.0));
    }

    private static class UnitFactors {
        public static double ScaleForceUnits(double kNm) {
            return kNm * 1E+11 / 444822162.0;
        }


        public static double ScaleLengthUnits(double mm) {
            return mm * 10000.0 / 254.0 / 12.0;
        }
    }
}
