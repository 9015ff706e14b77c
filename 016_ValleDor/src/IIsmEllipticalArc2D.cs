/*
 * A 2D elliptical arc described by a center, X and Y axis radii, and start and sweep angles, all
 * read-only. GetInterface is hidden from COM.
 */
namespace ValleDor
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("083088D2-9CF3-4675-AC18-EBD2434027EB")]
    public interface IIsmEllipticalArc2D : IIsmCurve2D, IIsmGeometric2D, IIsmGeometric
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmEllipticalArc2D GetInterface();
        /// <summary>
        /// Each transform returns an IIsmEllipticalArc2D, so calls can be chained. Rotated takes
        /// only an angle, while RotatedAbout also takes the center point of rotation.
        /// </summary>
        IIsmEllipticalArc2D MirroredAboutYAxis();
        IIsmEllipticalArc2D Offset(IIsmPoint2D distance);
        IIsmEllipticalArc2D Rotated(double angle);
        IIsmEllipticalArc2D RotatedAbout(IIsmPoint2D center, double angle);
        double StartAngle { get; }
        double SweepAngle { get; }
        double XAxisRadius { get; }
        double YAxisRadius { get; }
        IIsmPoint2D Center { get; }
    }
}
