/*
 * A 3D circular arc described by center, an R/S/T axis frame, radius, start angle and sweep angle.
 * Offset, scaling, reversal and coordinate changes return IIsmCircularArc3D, so the arc type is
 * kept.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("31EA4FF8-8A42-4B86-9734-C38D1FF7C3B7")]
    public interface IIsmCircularArc3D : IIsmCurve3D
    {
        IIsmPoint3D Center { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        Double Radius { get; }
        Double StartAngle { get; }
        /// <summary>
        /// Arc sweep angle defines the extent of the arc.
        /// </summary>
        Double SweepAngle { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCircularArc3D GetInterface();
        IIsmCircularArc3D Offset(IIsmPoint3D distance);
        IIsmCircularArc3D Scaled(Double scaleFactor);
        IIsmCircularArc3D Reversed();
        IIsmCircularArc3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCircularArc3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Normalized takes no arguments and returns another arc; it adds nothing to the
        /// IIsmCurve3D transforms.
        /// </summary>
        IIsmCircularArc3D Normalized();
    }
}
