using System;
using System.Linq;
using Ixtador;

static class UnitFormatting
{
    public static string FormatValue(double value, uint decimals = 2)
    {
        string decNum = "0.";
        for (int i = 0; i < decimals; i++) decNum += "#";
        return value.ToString(decNum, System.Globalization.CultureInfo.CurrentCulture);
    }
    
    // v1.5.0, Retrieve unit system
    public static Ixtador.UnitSystem GetUnitSystem()
    {
        string Units = "";
        return (Ixtador.Document.Get(Units) == "") ? Ixtador.UnitSystem.Metric : Ixtador.UnitSystem.Imperial;
    }

    // v1.5.0, Convert force for display with units (metric = kN/m, imperial = lbs/ft)
    public static string FormatTensileCapacity(double value, Ixtador.UnitSystem units)
    {
        var result = FormatValue(ToSelectedUnits(value, units));
        return (units == UnitSystem.Metric) ? $"{result} kN/m" : $"{result} lbs/ft";
    }

    //v1.5.0 Convert common force to display with units (metric = kN/m, imperial = lbs/ft)
    public static string FormatFactoredCapacity(double value, bool Dep, Ixtador.UnitSystem units)
    {
        string result = FormatValue(value);
        result += (units == UnitSystem.Metric) ? $" kN/m" : $" lbs/ft";
        result += (Dep) ? "*" : "";
        return result;
    }
    
    // v1.5.0, if metric, return force, otherwise convert from kN/m to lbs/ft
    public static double ToSelectedUnits(double force, UnitSystem units) 
    { 
         return (units == UnitSystem.Metric) ? force : ImperialConversion.ConvertForceToImperial(force) / ImperialConversion.ConvertLengthToImperial(1); 
    }

    private static class ImperialConversion
    {
        public static double ConvertForceToImperial(double force) { return (force * 1E11) / (4.44822162E8); }

        public static double ConvertLengthToImperial(double length) { return length * 10000 / 254 / 12; }
    }
}
