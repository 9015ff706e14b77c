/*
 * Bit flags that select which material symbology parts are overridden; combine values with bitwise
 * OR.
 */
using System;
using System.Runtime.CompilerServices;

namespace Bentley.DgnPlatformNET
{
    [Flags]
    public enum OverrideMatSymbologyFlags : int
    {
        None = 0,
        Color = 0x1,
        ColorTransparency = 0x2,
        FillColor = -0x7FFFFFFC,
        FillColorTransparency = 0x8,
        RasterWidth = 0x10,
        Style = 0x20,
        TrueWidth = 0x40,
        ExtendedSymbology = 0x80,
        RenderMaterial = 0x100,
        IsProxy = 0x10000,
        IsProxyHidden = 0x20000,
        IsProxyEdge = 0x40000,
        IsProxyUnderlay = 0x80000,
        /// <summary>
        /// Equals 0x10000 | 0x20000 | 0x40000 | 0x80000, so ANDing a value with it tests whether
        /// any proxy bit is set.
        /// </summary>
        AllProxyFlag = 0xF0000
    }
}
