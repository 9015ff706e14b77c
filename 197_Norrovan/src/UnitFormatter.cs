using Ixtador;

/// <summary>
/// Helper for Metric/Imperial unit display and conversion.
/// </summary>
internal static class UnitFormatter
{
	/// <summary>
	/// Format a value with the given number of digits
	/// </summary>
	public static string FormatWithPrecision(double value, uint decimals = 2)
	{
		string format = "0.";

		for (int i = 0; i < decimals; i++)
		{
			format += "0";
		}

		return value.ToString(format, System.Globalization.CultureInfo.CurrentCulture);
	}
	/// <summary>
	/// Get the unit type selected by the user
	/// </summary>
	public static UnitSystem DetectUnitSystem()
	{
		if ((Document.Get(Parameters.Unit) == UnitSystem.Metric.ToString()))
		{
			return UnitSystem.Metric;
		}
		else
		{
			return UnitSystem.Imperial;
		}
	}
	/// <summary>
	/// Return an "input ready" string value containing both the calculated value and the unit system
	/// </summary>
	public static string FormatWithUnitSuffix(double value, UnitSystem unit)
	{
		string s = FormatWithPrecision(ConvertForSystem(value, unit));
		switch (unit)
		{
			case UnitSystem.Metric:
				return s + " kN";
			default:
				return s + " lbf";
		}
	}
	/// <summary>
	/// Get a formatted string "as kN" or "as lbf" 
	/// </summary>
	public static string FormatLabel(double value, bool add_units, UnitSystem unit)
	{
		string result = FormatWithPrecision(value);
		switch (unit)
		{
			case UnitSystem.Metric:
				result += " kN";
				break;
			default:
				result += " lbf";
				break;
		}
		if (add_units)
		{
			result += " as ";
		}
		return result;
	}

	// ****************** Conversion Technical helpers ******************

	/// <summary>
	/// Return a value converted from the calculated unit value to the presented unit
	/// </summary>
	public static double ConvertForSystem(double value, UnitSystem unit)
	{
		switch (unit)
		{
			case UnitSystem.Metric:
				return value; // native
			default:          // imperial
				return Conversions.ScaleForce(value) / Conversions.ScaleLength(1d);
		}
	}
	/// <summary>
	/// Scale factors between imperial and metric units
	/// </summary>
	private static class Conversions
	{
		// Simplified "kilonewtons to pounds-force"
		public static double ScaleForce(double kn)
		{
			return (kn * 100000000000) / 444822162;
		}

		// Simplified "millimeters to feet"
		public static double ScaleLength(double mm)
		{
			return (mm * 10000) / 254 / 12;
		}
	}
}
