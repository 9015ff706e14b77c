namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Material symbology override bits that combine by OR; apart from FillColor, each member is a
    /// single bit from 0x1 to 0x100, and None is 0.
    /// </summary>
    [System.Flags]
    public enum OverrideMaterialSymbologyFlags
    {
        Color = 1, //MaterialSymbFlags_Color
        None = 0x0000, //MaterialSymbFlags_None
        RenderMaterial = 0x00000100, //MaterialSymbFlags_Material
        ExtSymb = 0x00000080, //MaterialSymbFlags_ExtSymb
        TrueWidth = 0x00000040, //MaterialSymbFlags_TWidth
        Style = 0x00000020, //MaterialSymbFlags_Style
        RasterWidth = 0x00000010,
        FillColorTransparency = 0x00000008, //MaterialSymbFlags_FillTransparency
        /// <summary>
        /// -2147483644 is 0x80000004 as a 32-bit int, so this member sets both the sign bit and the
        /// 0x4 bit; a test such as (flags &amp; FillColor) == FillColor needs both.
        /// </summary>
        FillColor = -2147483644, //MaterialSymbFlags_FillColor
        ColorTransparency = 0x00000002, //MaterialSymbFlags_Transparency
    }
}
