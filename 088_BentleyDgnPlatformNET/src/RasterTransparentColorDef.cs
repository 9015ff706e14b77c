/*
 * Two-byte color definition with explicit field offsets, plus an enum of transparent color kinds.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.DgnPlatformNET
{
    [StructLayout(LayoutKind.Explicit, Pack = 16)]
    public struct RasterTransparentColorDef 
    {
        /// <summary>
        /// Sits at byte 0, and transparency follows at byte 1, so the two fields never overlap.
        /// </summary>
        [FieldOffset(0)]
        public System.Byte index;

        [FieldOffset(1)]
        public System.Byte transparency;  
    }


    /// <summary>
    /// The kinds are numbered 0 to 2, and None is 0, the enum's default value.
    /// </summary>
    public  enum TransparentColorType:int
    {
        None  = 0,

        ColorDef = 1, 

        CubeDef  = 2 
    }
}
