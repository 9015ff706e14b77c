/*
 * A read-only 3D elliptical cylinder surface given by a coordinate system and two radii, one along
 * R and one along S. GetInterface is hidden from COM.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("6CE46D42-8386-4EEC-AB98-EB1988DD45BF")]
    public interface IIsmEllipticalCylinder3D : IIsmSurface3D, IIsmGeometric3D, IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmEllipticalCylinder3D GetInterface();
        double RAxisRadius { get; }
        double SAxisRadius { get; }
        IIsmCoordinateSystem3D CoordinateSystem { get; }
    }
}
