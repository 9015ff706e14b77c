namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Constants of the compiled module that the numeric iterations read.
    /// </summary>
    internal static class Module1
        {
        /// <summary>Maximum Newton steps when searching an ellipse angle for a given arc length.</summary>
        internal const int allowedEditAngleIter = 100;
        }
    }
