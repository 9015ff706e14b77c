/*
 * Enumerates axial behaviours of a curve member, each value copied from IsmFixityDirection, so the
 * two enums convert by plain cast.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("6A005842-8C96-4C09-90BD-BE86958C1F42")]
    public enum IsmCurveMemberAxialBehavior
    {
        Unset = 0,
        CompressionOnly = (int)IsmFixityDirection.CompressionOnly,
        TensionOnly = (int)IsmFixityDirection.TensionOnly,
        CompressionAndTension = (int)IsmFixityDirection.CompressionAndTension
    }
}
