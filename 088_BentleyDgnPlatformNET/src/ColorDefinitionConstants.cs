/*
 * Collects color limits, menu color indices, color-definition kinds, matching modes, stress bits
 * and synchronization reasons in one int enum. Several groups reuse the same numbers, so a value
 * alone does not tell which group it came from.
 */
namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Constants used when defining and matching colors.
    /// </summary>
    public enum ColorDefinitionConstants
        {
        MaxColorNameSize = 30,
        MaxColorMapEntries = 256,
        /// <summary>
        /// 768 is three times MaxColorMapEntries (256).
        /// </summary>
        MaxColorTableBytes = 768,
        MaxColorTableNameSize = 64,
        /// <summary>
        /// 1048575 is 2^20 - 1, the largest value that fits in 20 bits.
        /// </summary>
        MaxExtendedColorIndex = 1048575,

        BlackMenuColorIndex = 0,
        BlueMenuColorIndex = 1,
        GreenMenuColorIndex = 2,
        CyanMenuColorIndex = 3,
        RedMenuColorIndex = 4,
        MagentaMenuColorIndex = 5,
        YellowMenuColorIndex = 6,
        WhiteMenuColorIndex = 7,
        LightGreyMenuColorIndex = 8,
        DarkGreyMenuColorIndex = 9,
        MediumGreyMenuColorIndex = 10,
        NumberMenuColors = 12,
        NumberNewFixedColors = 6,
        /// <summary>
        /// 18 is NumberMenuColors (12) plus NumberNewFixedColors (6).
        /// </summary>
        NewNumberMenuColors = 18,

        RGB = 1,
        HSV = 2,
        XColorId = 3,
        /// <summary>
        /// Shares 3 with XColorId, as XNameString shares 4 with XColorString, so Enum.ToString on
        /// such a value may return either name.
        /// </summary>
        XNameId = 3,
        XColorString = 4,
        XNameString = 4,
        ElementColorNumber = 5,
        MenuColorId = 6,
        AttributeData = 7,
        RgbDithered = 8,
        VpalIndex = 9,
        ElementColorReference = 10,
        DrawValue = 20,
        DrawIndex = 20,

        MatchLoadedColors = 0,
        MatchDesignFileColorTable = 1,
        CanBeSynched = 1,

        ColorStressDefault = 0,
        ColorStressHue = 1,
        ColorStressSaturation = 2,
        ColorStressValue = 4,

        SynchronizeDueToLoadColors = 1,
        SynchronizeDueToColorMapChange = 2,
        }
    }
