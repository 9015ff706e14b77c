using System;
using System.ComponentModel;

namespace Bentley.Geometry
{
    /// <summary>
    /// Integer utility methods.
    /// </summary>
    [Serializable]
    public static class IntUtils
    {
        /// <summary>
        /// Test sign and increment counter.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="countNeg"></param>
        /// <param name="countPos"></param>
        [Description("Select and increment a counter.")]
        public static void SelectAndIncrementCounter(Double a, [Description("Counter for 0 and negative")] ref int countNeg, [Description("Counter for positive")] ref int countPos)
        {
            // Zero counts as negative, so a crossing exactly at the test x is grouped with the
            // negative side.
            if (a <= 0.0)
                countNeg++;
            else
                countPos++;
        }
    }
}
