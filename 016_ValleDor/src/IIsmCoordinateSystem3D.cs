/*
 * A 3D coordinate system made of an origin and an IIsmAxesOrientation3D, whose R, S and T axes are
 * also exposed directly. It converts points, vectors and each curve kind between global and local
 * coordinates. It can also re-express itself relative to another system, invert itself, and
 * compare with tolerances.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("AC1C62E6-0365-463D-A804-B926C235AC8F")]
    public interface IIsmCoordinateSystem3D : IIsmGeometric3D
    {
        IIsmAxesOrientation3D Axes { get; }
        IIsmPoint3D Origin { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCoordinateSystem3D GetInterface();
        IIsmPoint3D ToLocalCoordinates(IIsmPoint3D globalValue);
        IIsmPoint3D ToGlobalCoordinates(IIsmPoint3D localValue);
        /// <summary>
        /// Vectors use the same IIsmPoint3D type as points, so callers must pick the vector pair or
        /// the coordinate pair according to what the value means.
        /// </summary>
        IIsmPoint3D ToLocalVector(IIsmPoint3D globalValue);
        IIsmPoint3D ToGlobalVector(IIsmPoint3D localValue);
        /// <summary>
        /// The curve overloads repeat the local and global pair per curve type so the result keeps
        /// the input's static type; for example, a line segment in gives a line segment out.
        /// </summary>
        IIsmCurve3D ToLocalCoordinates(IIsmCurve3D globalValue);
        IIsmCurve3D ToGlobalCoordinates(IIsmCurve3D localValue);
        IIsmLineSegment3D ToLocalCoordinates(IIsmLineSegment3D globalValue);
        IIsmLineSegment3D ToGlobalCoordinates(IIsmLineSegment3D localValue);
        IIsmCircularArc3D ToLocalCoordinates(IIsmCircularArc3D globalValue);
        IIsmCircularArc3D ToGlobalCoordinates(IIsmCircularArc3D localValue);
        IIsmPolyline3D ToLocalCoordinates(IIsmPolyline3D globalValue);
        IIsmPolyline3D ToGlobalCoordinates(IIsmPolyline3D localValue);
        IIsmCurveChain3D ToLocalCoordinates(IIsmCurveChain3D globalValue);
        IIsmCurveChain3D ToGlobalCoordinates(IIsmCurveChain3D localValue);
        IIsmCoordinateSystem3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCoordinateSystem3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Returns another IIsmCoordinateSystem3D and takes no arguments.
        /// </summary>
        IIsmCoordinateSystem3D Inverted();
        /// <summary>
        /// Takes a proportional and an absolute tolerance, unlike IIsmAxesOrientation3D.Equals,
        /// which takes one vector tolerance.
        /// </summary>
        Boolean Equals(IIsmCoordinateSystem3D other, Double proportionalTolerance, Double absoluteTolerance);
    }
}
