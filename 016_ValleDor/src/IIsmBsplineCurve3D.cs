/*
 * Describes a 3D B-spline curve by its control points, weights, knots, order and closed flag. Its
 * transforms redeclare the IIsmCurve3D ones with an IIsmBsplineCurve3D return type, so the result
 * keeps the spline type for callers holding this interface.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("6B02C7F6-4D7F-47E1-BF47-4C13E69DA271")]
    public interface IIsmBsplineCurve3D : IIsmCurve3D
    {
        IList_IIsmPoint3D_ ControlPoints { get; }
        IList_double_ Weights { get; }
        IList_double_ Knots { get; }
        Int32 Order { get; }
        Boolean Closed { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmBsplineCurve3D GetInterface();
        IIsmBsplineCurve3D Offset(IIsmPoint3D distance);
        IIsmBsplineCurve3D Scaled(Double scaleFactor);
        IIsmBsplineCurve3D Reversed();
        IIsmBsplineCurve3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmBsplineCurve3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
}
