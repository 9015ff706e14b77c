/*
 * Single-bit flags from 0x1 to 0x10, combined with OR; NoFlagsSet (0) means that none apply.
 */
using System;

namespace Bentley.DgnPlatformNET
{
    [Flags]
    public enum PropertyCallbackFlags
    {
        /// <summary>No flags set</summary> 
        NoFlagsSet = 0,

        ElementIgnoresId        = 0x00000001,
        IsBaseId                = 0x00000002,
        IsBackgroundId          = 0x00000004,
        IsDecorationId          = 0x00000008,

        UndisplayedId           = 0x00000010,
    }
}
