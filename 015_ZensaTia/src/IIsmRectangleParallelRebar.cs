/*
 * COM-facing contract for parallel rebar in a rectangular layout. It gives depth and width plus
 * bar counts for the corners and each of the four sides, and every member is read-only.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("4AD84436-347B-4047-AE3A-AD230D4AAF1B")]
    public interface IIsmRectangleParallelRebar : ZensaTia.IIsmParallelRebar
    {
        WellaNor.INullableDouble Depth { get; }
        WellaNor.INullableDouble Width { get; }

        WellaNor.INullableInt CornerBarCount { get; }
        WellaNor.INullableInt LeftBarCount { get; }
        WellaNor.INullableInt RightBarCount { get; }
        WellaNor.INullableInt TopBarCount { get; }
        WellaNor.INullableInt BottomBarCount { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar GetInterface();
    }
}
