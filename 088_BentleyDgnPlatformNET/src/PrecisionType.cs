using System;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Precision family: decimal 0, fractional 1, scientific 2.
    /// </summary>
    public enum PrecisionType : int
    {
        Decimal = 0,
        Fractional = 1,
        Scientific = 2
    }
}
