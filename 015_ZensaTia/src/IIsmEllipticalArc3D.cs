/*
 * Describes, for COM clients, a 3D elliptical arc given by centre, R, S and T axis vectors, two
 * radii and start and sweep angles, with operations that return transformed arcs.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("FB2B10E2-5AF5-4AD5-9F00-6DBC5A8D7268")] public interface IIsmEllipticalArc3D: IIsmCurve3D {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc3D GetInterface();
        IIsmPoint3D Center { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        double RAxisRadius { get; }
        double SAxisRadius { get; }
        double StartAngle { get; }
        double SweepAngle { get; }
        /// <summary>
        /// Unlike the 2D arc, there is no rotation or mirroring here; scaling, reversal and
        /// conversion to and from a coordinate system are offered instead.
        /// </summary>
        IIsmEllipticalArc3D Offset(IIsmPoint3D distance);
        IIsmEllipticalArc3D Scaled(double scaleFactor);
        IIsmEllipticalArc3D Reversed();
        IIsmEllipticalArc3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmEllipticalArc3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
}
