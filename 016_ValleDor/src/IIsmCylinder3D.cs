/*
 * A read-only 3D cylinder surface given by a radius and a coordinate system; none of its members
 * change it. GetInterface is hidden from COM.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("53458C66-10F6-4C34-8809-BC330B45B799")]
    public interface IIsmCylinder3D : IIsmSurface3D, IIsmGeometric3D, IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCylinder3D GetInterface();
        double Radius { get; }
        IIsmCoordinateSystem3D CoordinateSystem { get; }
    }
}
