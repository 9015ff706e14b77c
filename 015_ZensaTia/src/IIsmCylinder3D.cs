/*
 * Describes, for COM clients, a circular cylinder surface fixed by a coordinate system and a
 * radius, both read-only.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("39FCA798-E807-4938-BBC5-1C8798541084")] public interface IIsmCylinder3D: IIsmSurface3D {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmCylinder3D GetInterface();
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        double Radius { get; }
    }
}
