/*
 * Declares an open U tie rebar, which adds read-only Depth and Width, both typed INullableDouble,
 * and the COM-hidden accessor to the inherited perpendicular rebar interfaces.
 */
using System;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
    [Guid("1FAC6A2D-97EF-4BAC-B3DA-2A24AC5BE354")]
    public interface IIsmOpenUTieRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        WellaNor.INullableDouble Depth { get; }
        WellaNor.INullableDouble Width { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar GetInterface();
    }
}
