/*
 * Describes an elliptic arc in a placement's local frame by a radius along local X, a radius along
 * local Y, and a parametric start angle and sweep angle; equal radii give a circular arc.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface IEllipticArc : IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        void GetEllipticArc ([Description ("Center and orientation")] out IPlacement placement, [Description ("radius on X axis of local system.")] out double radiusA, [Description ("radius on Y axis of local system.")] out double radiusB, [Description ("Parametric angle of start point.")] out Angle startAngle, [Description ("Parametric angle of end point.")] out Angle sweepAngle); 
        }
    }
