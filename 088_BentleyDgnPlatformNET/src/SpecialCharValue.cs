namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Codes for the degree, plus-minus and diameter symbols in three sets: Unicode code points,
    /// Private Use Area points U+E000 to U+E002, and Shx codes 0x7F to 0x81.
    /// </summary>
    public enum SpecialCharValue
    {
        None = 0,
        PrivateUseDiameterUnicode = 0xE002,
        PrivateUsePlusMinusUnicode = 0xE001,
        PrivateUseDegreeUnicode = 0xE000,
        SmallOWithStrokeUnicode = 0xF8,
        CapitalOWithStrokeUnicode = 0xD8,
        DiameterSignUnicode = 0x2300,
        /// <summary>
        /// U+2205 is the Unicode empty set sign, a different code point from the diameter sign
        /// U+2300 above.
        /// </summary>
        DiameterUnicode = 0x2205,
        PlusMinusUnicode = 0xB1,
        DegreeUnicode = 0xB0,
        DiameterShx = 0x81,
        PlusMinusShx = 0x80,
        DegreeShx = 0x7f,
    }
}
