namespace TALLENEX.StruCam.Utility
{
    /// <summary>
    /// Tolerance comparisons, as in TALLENEX.StruCam.Checks.
    /// </summary>
    public static class Checks
    {
        /// <summary>
        /// True when the values differ by less than the tolerance.
        /// </summary>
        public static bool TolEQ(double value1, double value2, double tolerance)
        {
            return TALLENEX.StruCam.Checks.TolEQ(value1, value2, tolerance);
        }
    }
}
