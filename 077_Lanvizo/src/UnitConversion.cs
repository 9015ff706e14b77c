static internal class UnitConversion
{
	/// <summary>
	/// Takes a number, and converts it to a string.
	/// </summary>
	/// <param name="value">The number to convert to a string</param>
	/// <param name="decimals">The maximum number of decimal places to use in the conversion.</param>
	public static string FormatValue(double value, uint decimals = 2)
	{
		string format = "0.";

		for (int i = 0; i < decimals; i++)
		{
			format += "#";
		}

		return value.ToString(format, System.Globalization.CultureInfo.CurrentCulture);
	}

	/// <summary>
	/// Retrieves the unit mode, from the Document object.
	/// </summary>
	public static Ixtador.UnitSystem GetUnitSystem()
	{
		if (Ixtador.Document.Get("Unit.Mode") == "SI")
			return Ixtador.UnitSystem.Metric;
		else
			return Ixtador.UnitSystem.Imperial;
	}

	/// <summary>
	/// Converts a number to a string, using its correct unit formatting.
	/// </summary>
	public static string FormatWithUnit(double capacity, Ixtador.UnitSystem unit)
	{
		string value = FormatValue(ToDisplayUnits(capacity, unit));

		if (unit != Ixtador.UnitSystem.Metric)
			return value + " lb (force)";
		return value + " kN";
	}

	/// <summary>
	/// Converts a number to a string, using its correct unit formatting.
	/// </summary>
	public static string FormatFactoredCapacity(double value, bool isSafetyDependent, Ixtador.UnitSystem unit)
	{
		string text = FormatValue(value);

		if (unit == Ixtador.UnitSystem.Metric)
			text += " kN";
		else
			text += " lb (force)";

		if (isSafetyDependent)
			text += " / FS";

		return text;
	}

	/// <summary>
	/// Converts a given number to the appropriate unit type.
	/// </summary>
	public static double ToDisplayUnits(double value, Ixtador.UnitSystem unit)
	{
		if (unit == Ixtador.UnitSystem.Metric)
			return value;
		else
			return ImperialFactors.KnToLbf(value) / ImperialFactors.MetresToFeet(1);
	}

	private static class ImperialFactors
	{
		static internal double KnToLbf(double value)
		{
			return value * 1e+11 / 444822162;
		}
		static internal double MetresToFeet(double value)
		{
			return value * 10000 / 254 / 12;
		}
	}
}
