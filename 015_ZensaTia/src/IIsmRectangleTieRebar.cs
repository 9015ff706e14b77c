/*
 * COM-facing contract for a rectangular tie that adds read-only depth and width to the
 * perpendicular rebar contract.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("8D741F7A-AB5F-4803-A0A6-08C74E5CAF11")]
    public interface IIsmRectangleTieRebar : ZensaTia.IIsmPerpendicularRebar
    {
        WellaNor.INullableDouble Depth { get; }
        WellaNor.INullableDouble Width { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmRectangleTieRebar GetInterface();
    }
}
