namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Helper for rounding values.
    /// </summary>
    public static class Rounding
        {
        /// <summary>
        /// Rounds a value using the given mode and bounds.
        /// </summary>
        public static double Round (double value, RoundingMode mode, double lowerValue, double upperValue)
            {
            // The cast relies on both RoundingMode enums using the same numeric values.
            return NativeMethods.Round (value, (Bentley.Rounding.RoundingMode) mode, lowerValue, upperValue);
            }
        }
    }
