/*
 * COM-facing contract for a 2D point that also serves as a vector. It offers dot, cross, distance,
 * arithmetic, rotation and mirror operations. Every transform returns an IIsmPoint2D and X and Y
 * have no setters, so nothing here changes a point in place.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("6564BB2F-D29F-4F10-8E66-75D4E4037C0F")]
    public interface IIsmPoint2D : ZensaTia.IIsmGeometric2D
    {
        double X { get; }
        double Y { get; }

        [ComVisible(false)]
        new Bentley.Structural.Ism.Api_5_0.IIsmPoint2D GetInterface();

        double DotProduct(ZensaTia.IIsmPoint2D other);

        /// <summary>
        /// Returns a scalar, because in 2D the cross product reduces to one number.
        /// </summary>
        double CrossProduct(ZensaTia.IIsmPoint2D other);

        double Distance(ZensaTia.IIsmPoint2D other);

        ZensaTia.IIsmPoint2D Plus(ZensaTia.IIsmPoint2D other);

        ZensaTia.IIsmPoint2D Minus(ZensaTia.IIsmPoint2D other);

        ZensaTia.IIsmPoint2D Times(double scaleFactor);

        double Magnitude();

        ZensaTia.IIsmPoint2D UnitVector();

        ZensaTia.IIsmPoint2D Offset(ZensaTia.IIsmPoint2D distance);

        ZensaTia.IIsmPoint2D RotatedAbout(
            ZensaTia.IIsmPoint2D center,
            double angle
        );

        ZensaTia.IIsmPoint2D Rotated(double angle);

        ZensaTia.IIsmPoint2D MirroredAboutYAxis();

        bool Equals(ZensaTia.IIsmPoint2D other);

        /// <summary>
        /// This overload compares with both a proportional and an absolute tolerance, unlike the
        /// one-argument Equals above.
        /// </summary>
        bool Equals(
            ZensaTia.IIsmPoint2D other,
            double proportionalTolerance,
            double absoluteTolerance
        );
    }
}
