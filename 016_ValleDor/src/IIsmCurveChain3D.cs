/*
 * Declares the COM contract for a 3D chain of curves. It exposes the member curves by index, and
 * each of its transforms returns another IIsmCurveChain3D, so calls can be chained.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("96A526E5-6220-4A2B-950B-A5B4DFC6B543")]
    public interface IIsmCurveChain3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCurveChain3D GetInterface();
        /// <summary>
        /// Pair the index with CurveCount below to walk every curve in the chain.
        /// </summary>
        IIsmCurve3D Curve(int index);
        IIsmCurveChain3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurveChain3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurveChain3D Offset(IIsmPoint3D distance);
        IIsmCurveChain3D Reversed();
        IIsmCurveChain3D Scaled(double scaleFactor);
        int CurveCount { get; }
    }
}
