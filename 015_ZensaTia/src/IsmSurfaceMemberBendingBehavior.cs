/*
 * Enumerates bending behaviours; the values are not in declared order, so sorting by value gives
 * OneWay 1, TwoWayTwistFree 3, TwoWay 7.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia.Enums
{
    [Guid("CD39AC53-E7E1-4AB5-AC1E-5F08079D06AE")]
    public enum IsmSurfaceMemberBendingBehavior
    {
        Unset = 0,
        OneWay = 1,
        TwoWay = 7,
        TwoWayTwistFree = 3
    }
}
