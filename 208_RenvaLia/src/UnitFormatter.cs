/// <summary>
/// Converts and formats reinforcement values between the library's kN-based unit and the unit
/// system taken from the document's shear unit. GetUnitSystem picks the system,
/// ConvertForUnitSystem rescales kN/m to lb/ft for Imperial, and the format methods add the unit
/// suffix. FormatTensileCapacity converts its input itself, while FormatFactoredCapacity expects a
/// value that is already converted.
/// </summary>
internal static class UnitFormatter {
    // Format a double to a string using the current culture and format specifier.
    public static string FormatNumber(double value, uint digits = 2u) {
        // Builds a pattern with one zero per digit; for example, 4 gives "0.0000", so 1.74236
        // prints as 1.7424 with the culture's decimal separator.
        string format = "0.";
        for (int index = 0; index < digits; index++) {
            format += "0";
        }

        return value.ToString(format, System.Globalization.CultureInfo.CurrentCulture);
    }

    public static Ixtador.UnitSystem GetUnitSystem() {
        var shearType = Ixtador.Document.Get("SHEAR_TYPE");
        // Any value other than exactly "kN" selects Imperial.
        return shearType == "kN" ? Ixtador.UnitSystem.Metric : Ixtador.UnitSystem.Imperial;
    }

    public static string FormatTensileCapacity(double value, Ixtador.UnitSystem unitSystem) {
        var formatted = UnitFormatter.FormatNumber(UnitFormatter.ConvertForUnitSystem(value, unitSystem));
        switch (unitSystem) {
            case Ixtador.UnitSystem.Metric:
                return formatted + " kN/m";

            default:
                return formatted + " lb/ft";
        }
    }

    public static string FormatFactoredCapacity(double value, bool isFofSDependent, Ixtador.UnitSystem unitSystem) {
        var formatted = UnitFormatter.FormatNumber(value);
        switch (unitSystem) {
            case Ixtador.UnitSystem.Metric: {
                formatted += " kN/m";
                break;
            }

            default: {
                formatted += " lb/ft";
                break;
            }
        }

        if (isFofSDependent) {
            formatted += "/F.S.";
        }

        return formatted;
    }

    public static double ConvertForUnitSystem(double value, Ixtador.UnitSystem unitSystem) {
        // Ixtador's internal unit is in Kilonewton.
        switch (unitSystem) {
            case Ixtador.UnitSystem.Metric:
                return value;

            default:
                // Converts the force and divides by feet per metre to get lb/ft; 1 kN/m ≈ 224.81
                // lbf / 3.2808 ft ≈ 68.52 lb/ft.
                return UnitFormatter.UnitConversions.KilonewtonsToPoundForce(value) / UnitFormatter.UnitConversions.MetersToFeet(1.0);
        }
    }

    private static class UnitConversions {
        public static double KilonewtonsToPoundForce(double value) {
            // Convert kN to lbf.
            return value * 1e+11 / 4.44822162e+08;
        }

        public static double MetersToFeet(double value) {
            // Convert m to ft.
            return value * 10000 / 254.0 / 12;
        }
    }
}
