namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Display precision codes whose hundreds digit names the family: 1xx decimal, 2xx fractional,
    /// 3xx scientific.
    /// </summary>
    public enum PrecisionFormat : int
    {
        /// <summary>
        /// The low digit counts decimal places; for example, Decimal_3_Place is 103.
        /// </summary>
        Decimal_Whole = 100,
        Decimal_1_Place = 101,
        Decimal_2_Place = 102,
        Decimal_3_Place = 103,
        Decimal_4_Place = 104,
        Decimal_5_Place = 105,
        Decimal_6_Place = 106,
        Decimal_7_Place = 107,
        Decimal_8_Place = 108,
        /// <summary>
        /// A low digit n gives a fraction denominator of 2 to the n; for example, 205 gives 2^5 =
        /// 32, that is 1/32.
        /// </summary>
        Fractional_Whole = 200,
        Fractional_Half = 201,
        Fractional_Quarter = 202,
        Fractional_Eighth = 203,
        Fractional_Sixteenth = 204,
        Fractional_1_Over_32 = 205,
        Fractional_1_Over_64 = 206,
        Fractional_1_Over_128 = 207,
        Fractional_1_Over_256 = 208,
        /// <summary>
        /// The scientific codes follow the decimal pattern: the low digit counts places, so 304 has
        /// four.
        /// </summary>
        Scientific_Whole = 300,
        Scientific_1_Place = 301,
        Scientific_2_Place = 302,
        Scientific_3_Place = 303,
        Scientific_4_Place = 304,
        Scientific_5_Place = 305,
        Scientific_6_Place = 306,
        Scientific_7_Place = 307,
        Scientific_8_Place = 308
    }
}
