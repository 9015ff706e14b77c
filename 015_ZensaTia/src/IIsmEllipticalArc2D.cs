/*
 * Describes, for COM clients, a 2D elliptical arc given by centre, two axis radii, start angle and
 * sweep angle, with operations that return transformed arcs.
 */
using System;
using System.Runtime.InteropServices;

using Bentley.Structural.Ism.Api_5_0;

using WellaNor;

namespace ZensaTia {
    [Guid("487CEB68-0D69-4299-829A-A7143E5507B4")] public interface IIsmEllipticalArc2D: IIsmCurve2D {
        [ComVisible(false)] new Bentley.Structural.Ism.Api_5_0.IIsmEllipticalArc2D GetInterface();
        IIsmPoint2D Center { get; }
        double XAxisRadius { get; }
        double YAxisRadius { get; }
        double StartAngle { get; }
        double SweepAngle { get; }
        IIsmEllipticalArc2D Offset(IIsmPoint2D distance);
        /// <summary>
        /// RotatedAbout takes a centre point as well as an angle; Rotated takes only the angle.
        /// </summary>
        IIsmEllipticalArc2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmEllipticalArc2D Rotated(double angle);
        IIsmEllipticalArc2D MirroredAboutYAxis();
    }
}
