/*
 * COM-facing contract for a 3D point or vector with read-only X, Y and Z. It provides vector
 * arithmetic, tolerance-based equality and conversions between global and local coordinate
 * systems. As with the 2D point, every operation returns a value and no coordinate has a setter.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("27235CD8-1B7B-474C-A71D-D687B2CD219D")]
    public interface IIsmPoint3D : ZensaTia.IIsmGeometric3D
    {
        double X { get; }
        double Y { get; }
        double Z { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPoint3D GetInterface();

        bool Equals(ZensaTia.IIsmPoint3D other);

        bool Equals(ZensaTia.IIsmPoint3D other,
                    double proportionalTolerance,
                    double absoluteTolerance);

        double Magnitude();

        /// <summary>
        /// Unlike the 2D version, the 3D cross product yields a vector, so it returns IIsmPoint3D.
        /// </summary>
        ZensaTia.IIsmPoint3D CrossProduct(ZensaTia.IIsmPoint3D other);

        double DotProduct(ZensaTia.IIsmPoint3D other);

        double Distance(ZensaTia.IIsmPoint3D other);

        ZensaTia.IIsmPoint3D Offset(ZensaTia.IIsmPoint3D distance);

        ZensaTia.IIsmPoint3D Plus(ZensaTia.IIsmPoint3D other);

        ZensaTia.IIsmPoint3D Minus(ZensaTia.IIsmPoint3D other);

        ZensaTia.IIsmPoint3D Times(double scaleFactor);

        ZensaTia.IIsmPoint3D UnitVector();

        bool HasStandardRAxisDirection();
        bool HasStandardTAxisDirection();

        ZensaTia.IIsmPoint3D InLocalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem);
        ZensaTia.IIsmPoint3D InGlobalCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem);

        /// <summary>
        /// These take the same coordinate-system parameter as the point conversions above but are
        /// named for vector values, forming a separate pair.
        /// </summary>
        ZensaTia.IIsmPoint3D InLocalVectorCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem);
        ZensaTia.IIsmPoint3D InGlobalVectorCoordinates(ZensaTia.IIsmCoordinateSystem3D coordinateSystem);
    }
}
