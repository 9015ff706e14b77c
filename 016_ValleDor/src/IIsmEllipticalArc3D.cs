/*
 * A 3D elliptical arc given by a center, R and S radii, R, S and T axis vectors, and start and
 * sweep angles, all read-only. GetInterface is hidden from COM.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("9898E8DE-9551-4F70-B455-D65B520C680B")]
    public interface IIsmEllipticalArc3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmEllipticalArc3D GetInterface();
        /// <summary>
        /// Both coordinate conversions take an IIsmCoordinateSystem3D. Like Offset, Reversed and
        /// Scaled, they return an IIsmEllipticalArc3D, so transforms can be chained.
        /// </summary>
        IIsmEllipticalArc3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmEllipticalArc3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmEllipticalArc3D Offset(IIsmPoint3D distance);
        IIsmEllipticalArc3D Reversed();
        IIsmEllipticalArc3D Scaled(double scaleFactor);
        /// <summary>
        /// The factory NewEllipticalArc3D receives only R and T axis vectors, yet this arc also
        /// reports an SAxis.
        /// </summary>
        double RAxisRadius { get; }
        double SAxisRadius { get; }
        double StartAngle { get; }
        double SweepAngle { get; }
        IIsmPoint3D Center { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
    }
}
