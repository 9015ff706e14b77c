/*
 * Enumerates fixity directions 1, 2 and 3, reused by IsmCurveMemberAxialBehavior, so renumbering
 * here changes that enum too.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("BD748B8F-25AE-4D85-9368-CDCD5AE1AD39")]
    public enum IsmFixityDirection
    {
        Unset = 0,
        CompressionOnly = 1,
        TensionOnly = 2,
        CompressionAndTension = 3
    }
}
