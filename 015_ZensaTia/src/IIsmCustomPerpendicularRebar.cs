/*
 * Describes, for COM clients, perpendicular rebar given by a settable bar shape, both as a 3D
 * curve and as a planar 2D curve.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("98418797-B192-4F28-B37F-B2BCDC70B229")] public interface IIsmCustomPerpendicularRebar: IIsmPerpendicularRebar {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar GetInterface();
        IIsmCurve3D BarShape { get; set; }
        IIsmCurve2D PlanarBarShape { get; set; }
    }
}
