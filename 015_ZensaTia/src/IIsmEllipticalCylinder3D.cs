/*
 * Describes, for COM clients, an elliptical cylinder surface fixed by a coordinate system and
 * separate R and S axis radii, all read-only.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("75181A30-EC55-490F-90C0-6BD317F18CCB")] public interface IIsmEllipticalCylinder3D: IIsmSurface3D {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmEllipticalCylinder3D GetInterface();
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        double RAxisRadius { get; }
        double SAxisRadius { get; }
    }
}
