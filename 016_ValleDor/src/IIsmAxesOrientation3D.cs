/*
 * Represents a 3D axis orientation as three axis vectors R, S and T stored as IIsmPoint3D. It
 * converts vectors between global and local frames and re-expresses itself relative to a
 * coordinate system.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("09C2AF5F-8985-45A2-9F69-2CB5C8D9AC61")]
    public interface IIsmAxesOrientation3D : IIsmGeometric3D
    {
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmAxesOrientation3D GetInterface();
        IIsmPoint3D ToLocalVector(IIsmPoint3D globalVector);
        IIsmPoint3D ToGlobalVector(IIsmPoint3D localVector);
        IIsmAxesOrientation3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmAxesOrientation3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Overloads equality with a single vector tolerance, so the comparison need not be exact.
        /// </summary>
        Boolean Equals(IIsmAxesOrientation3D other, Double vectorTolerance);
    }
}
