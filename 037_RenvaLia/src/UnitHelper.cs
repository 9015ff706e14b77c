/*
 * Reads the document's unit setting and converts and formats tensile capacities. Formatted values
 * end in t or lb, with an fCor marker added when the result depends on the factor of safety.
 */
using Ixtador;

internal static partial class UnitHelper
{
	public static UnitSystem GetUnitSystem()
	{
		// Only the exact string "SI" selects Metric; a null, a non-string or any other string
		// gives Imperial.
		object obj = Ixtador.Document.Get("UnitSystem");
		if ((obj as string) == "SI")
		{
			return UnitSystem.Metric;
		}
		return UnitSystem.Imperial;
	}

	public static string FormatTensile(double value, UnitSystem unitSystem)
	{
		string text = FormatNumber(ConvertTensile(value, unitSystem), 2u);
		if (unitSystem == UnitSystem.Metric)
		{
			return text + " t";
		}
		return text + " lb";
	}

	public static string FormatFactoredTensile(double value, bool foSDependent, UnitSystem unitSystem)
	{
		string text = FormatNumber(value, 2u);
		text += ((unitSystem == UnitSystem.Metric) ? " t" : " lb");
		if (foSDependent)
		{
			text += " / fCor";
		}
		return text;
	}

	public static double ConvertTensile(double value, UnitSystem from)
	{
		// Metric values are returned unchanged; otherwise the value goes through ScaleForce and is
		// divided by ScaleLength of one unit.
		if (from == UnitSystem.Metric)
		{
			return value;
		}
		return UnitFactors.ScaleForce(value) / UnitFactors.ScaleLength(1.0);
	}

	private static class UnitFactors
	{
		public static double ScaleForce(double value)
		{
			return value * 1E+11 / 444822162.0;
		}

		public static double ScaleLength(double value)
		{
			return value * 10000.0 / 254.0 / 12.0;
		}
	}
}
