namespace Bentley.GeometryNET
{
/// <summary>
///rounding methods
/// </summary>
public static class Rounding
    {

    /// <summary>
    /// erify that the value is in the range between a lower and upper value, and return a valid value
    /// </summary>
    /// <param name="value">
    /// base double value
    /// </param>
    /// <param name="mode">
    /// (see the enumeration for details)
    /// </param>
    /// <param name="lowerValue">
    /// if the value lowered than lowerValue, then use this lower value as the result
    /// </param>
    /// <param name="upperValue">
    /// if the value is higher than uppervalue, then return upperValue as the result
    /// </param>
    /// <returns>
    /// the rounded value.
    /// </returns>
    public static double Round(double value, RoundingMode mode, double lowerValue, double upperValue)
        {
        // The cast assumes this RoundingMode has the same underlying values as
        // Bentley.Rounding.RoundingMode; reordering either enumeration would silently change which
        // mode is used. The limits are forwarded unchecked, so their handling depends entirely on
        // Module1.Round.
        return global::Module1.Round(value, (Bentley.Rounding.RoundingMode)mode, lowerValue, upperValue);
        }

    }
}
