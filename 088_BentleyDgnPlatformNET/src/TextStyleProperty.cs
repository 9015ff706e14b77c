/*
 * Text style property identifiers from 1 to 47, with gaps at 37, 40, 44 and 46, so loops must use
 * the defined names rather than a numeric range.
 */
using System.ComponentModel.DataAnnotations;


namespace Bentley.DgnPlatformNET
{
    public enum TextStyleProperty
    {
        /// <summary>
        /// Zero marks no property and is also the enum's default value.
        /// </summary>
        InvalidProperty = 0,

        Color = 1,
        ColorFlag = 2,
        Font = 3,
        ShxBigFont = 4,
        Width = 5,
        Height = 6,
        Slant = 7,
        Underline = 8,
        Overline = 9,
        Italics = 10,
        Bold = 11,
        Superscript = 12,
        Subscript = 13,
        Backgroundstyleflag = 14,
        Backgroundstyle = 15,
        Backgroundweight = 16,
        Backgroundcolor = 17,
        Backgroundfillcolor =18,
        Backgroundborder = 19,
        Underlinestyle = 20,
        Underlineweight = 21,
        Underlinecolor = 22,
        Underlinestyleflag = 23,
        UnderlineOffset = 24,
        Overlinestyle = 25,
        Overlineweight = 26,
        Overlinecolor = 27,
        Overlinestyleflag = 28,
        OverlineOffset = 29,
        LineSpacing = 30,
        FixedSpacing = 31,
        LineOffset = 32,
        InterCharSpacing = 33,
        DgnLineSpacingType = 34,
        AcadInterCharSpacing = 35,
        Justification = 36,
        /// <summary>
        /// The value 37 is skipped, so FullJustification is 38.
        /// </summary>
        FullJustification = 38,
        LineLength = 39,
        Backwards = 41,
        Upsidedown = 42,
        Fractions = 43,
        /// <summary>
        /// Vertical is 45 and RightToLeft is 47; neither 44 nor 46 is defined in this enum.
        /// </summary>
        Vertical = 45,
        RightToLeft = 47
   }
}
