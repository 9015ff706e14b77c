using System;

namespace Bentley.UI.Controls.WinForms
{
    /// <summary>
    /// Values shared between the native IXTextureRenderSurface.DrawText API and managed Graphics.DrawTextOldStyle method.
    /// </summary>
    public enum DrawTextFlags
    {
        /// <summary>
        /// DT_TOP and DT_LEFT are both zero, so they are the same value. A bit test for either one
        /// always succeeds, and ToString may print either name. The enum lacks Flags, so
        /// combinations format as plain numbers. The doc comment says native code shares these
        /// values, so each number must stay as it is.
        /// </summary>
        DT_TOP = 0x00000000,     // Top align text.
        DT_LEFT = 0x00000000,     // Hrizontal left align text.
        DT_CENTER = 0x00000001,     // Hrizontal center align text.
        DT_RIGHT = 0x00000002,     // Hrizontal right align text.
        /// <summary>
        /// In Win32 DrawText, DT_VCENTER and DT_BOTTOM take effect only together with
        /// DT_SINGLELINE.
        /// </summary>
        DT_VCENTER = 0x00000004,     // Vertical center align text.
        DT_BOTTOM = 0x00000008,     // Bottom align text.
        DT_WORDBREAK = 0x00000010,     // Word wrap (Does not work well yet).
        DT_SINGLELINE = 0x00000020,     // Single line only.
        DT_EXPANDTABS = 0x00000040,     // Expand tab characters.  The default number of characters per tab is eight.
        /// <summary>
        /// With DT_TABSTOP, bits 15-8 carry the tab width. That byte overlaps DT_NOCLIP through
        /// DT_END_ELLIPSIS, so those flags cannot be combined with it.
        /// </summary>
        DT_TABSTOP = 0x00000080,     // Windows 95: Sets tab stops. Bits 15-8 (high-order byte of low word) contain the number
        // of average character widths per tab. The maximum number of characters per tab is 32.
        DT_NOCLIP = 0x00000100,     // Draws without clipping. The DrawText function runs
        // faster when DT_NOCLIP is specified.
        DT_EXTERNALLEADING = 0x00000200,     // Includes the font external leading in line height. Normally, external leading is
        // not included in the height of a line of text.
        DT_CALCRECT = 0x00000400,     // Windows 95: Determines the width and height of the rectangle.  Windows NT:  Determines
        // the width, height, and left offset of the rectangle (that is, the rectangle may
        // not start at point (0,0)).
        DT_NOPREFIX = 0x00000800,     // Turns off processing of prefix characters. In displaying text, GDI normally interprets
        // prefix characters as accelerators and does not display the prefix character.
        // DT_NOPREFIX turns off this processing. For output to an edit control, GDI
        // automatically sets DT_NOPREFIX.
        DT_INTERNAL = 0x00001000,     // Windows 95: Uses the system font to calculate text metrics.
        DT_EDITCONTROL = 0x00002000,     // Windows 95: Duplicates the text-displaying characteristics of a multiple-line edit
        // control. Specifically, the average character width is calculated in the same
        // manner as for an edit control, and the function does not display a partially
        // visible last line.
        DT_PATH_ELLIPSIS = 0x00004000,     // Windows NT 5.0: For displayed text, if the end of a string does not fit in the
        // rectangle, it is truncated and ellipses are added. If a word that is not at the
        // end of the string goes beyond the limits of the rectangle, it is truncated
        // without ellipses.  The string is not modified unless the DT_MODIFYSTRING flag is
        // specified.  Compare with DT_END_ELLIPSIS and DT_WORD_ELLIPSIS.
        // Do not use DT_MODIFYSTRING with DT_PATH_ELLIPSIS or DT_END_ELLIPSIS.
        DT_END_ELLIPSIS = 0x00008000,     // Windows NT 5.0: For displayed text, if the end of a string does not fit in the
        // rectangle, it is truncated and ellipses are added. If a word that is not at the
        // end of the string goes beyond the limits of the rectangle, it is truncated
        // without ellipses.  The string is not modified unless the DT_MODIFYSTRING flag is
        // specified.  Compare with DT_PATH_ELLIPSIS and DT_WORD_ELLIPSIS.
        DT_MODIFYSTRING = 0x00010000,     // Windows NT 5.0: Modifies the specified string to match
        // the displayed text.  This flag has no effect unless
        // DT_PATH_ELLIPSIS or DT_END_ELLIPSIS is specified.
        DT_RTLREADING = 0x00020000,     // Windows NT 5.0: Layout in right to left reading order for bi-directional text when
        // the font selected into the hdc is a Hebrew or Arabic font.  The default reading
        // order for all text is left to right.
        DT_WORD_ELLIPSIS = 0x00040000      // Windows NT 5.0: Truncates any word that does not fit in the rectangle and adds ellipses.
        // Compare with DT_PATH_ELLIPSIS and DT_END_ELLIPSIS.
    };
}
