using Bentley.GeometryNET;

namespace Bentley.Geometry
{
    /// <summary>
    /// Tangent magnitude of an ellipse at an angular parameter; its integral over the sweep is the arc length.
    /// </summary>
    internal class TangentMagnitudeAtRadiansFunction : IScalarFunction
    {
        DEllipse3d mEllipse;

        public TangentMagnitudeAtRadiansFunction (ref DEllipse3d ellipse)
        {
            mEllipse = ellipse;
        }

        public virtual double Eval (double radians)
        {
            DVector3d tangent;
            mEllipse.PointAtAngle (Angle.FromRadians (radians), out tangent);
            return tangent.Magnitude;
        }
    }
}
