/*
 * Describes, for COM clients, a 3D half-space given by a reference point and a unit normal vector,
 * with offset and coordinate conversions that return half-spaces.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("557FD1D3-9706-4EA1-AB9B-8C0895DF375C")] public interface IIsmHalfPlaneSpace3D: IIsmSpace3D {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmHalfPlaneSpace3D GetInterface();
        IIsmPoint3D ReferencePoint { get; }
        IIsmPoint3D UnitNormalVector { get; }
        IIsmHalfPlaneSpace3D Offset(IIsmPoint3D distance);
        IIsmHalfPlaneSpace3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmHalfPlaneSpace3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
}
