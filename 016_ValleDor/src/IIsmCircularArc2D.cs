/*
 * A 2D circular arc given by center, radius, start angle and sweep angle. Its transforms return
 * IIsmCircularArc2D rather than the base IIsmCurve2D.
 */
using System;
using System.Runtime.InteropServices;
using ValleDor;
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
    [Guid("4E863CF7-08DB-4F75-ADFE-359BAC3D9AAF")]
    public interface IIsmCircularArc2D : IIsmCurve2D
    {
        IIsmPoint2D Center { get; }
        Double Radius { get; }
        Double StartAngle { get; }
        /// <summary>
        /// Sweep angle that defines the extent of the arc.
        /// </summary>
        Double SweepAngle { get; }
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_7_0.IIsmCircularArc2D GetInterface();
        IIsmCircularArc2D Offset(IIsmPoint2D distance);
        /// <summary>
        /// RotatedAbout turns the arc about a given center, while Rotated takes only an angle.
        /// </summary>
        IIsmCircularArc2D RotatedAbout(IIsmPoint2D center, Double angle);
        IIsmCircularArc2D Rotated(Double angle);
        IIsmCircularArc2D MirroredAboutYAxis();
    }
}
