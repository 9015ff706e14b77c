/*
 * Perpendicular rebar whose shape is given directly, both as a 3D curve BarShape and as a 2D curve
 * PlanarBarShape, each with its own setter. GetInterface is not COM-visible.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("148EC294-9FE2-4386-A655-970601D0CA5F")]
    public interface IIsmCustomPerpendicularRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCustomPerpendicularRebar GetInterface();
        IIsmCurve3D BarShape { get; set; }
        IIsmCurve2D PlanarBarShape { get; set; }
    }
}
