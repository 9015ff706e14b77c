using System;

namespace TALLENEX.Shared.Geometry.SolidModel
{
    /// <summary>
    /// A full circle about Centre in the plane at right angles to Axis. The parameter is the angle
    /// in radians, counter-clockwise about the axis from a fixed direction; an arc edge runs this
    /// way from its start vertex to its end vertex.
    /// </summary>
    public class Arc : Curve
    {
        private readonly Vector3 mXDir;
        private readonly Vector3 mYDir;

        public Arc(Vector3 centre, Vector3 axis, double radius)
        {
            Centre = centre;
            Axis = axis.GetNormalizedCopy();
            Radius = radius;
            mXDir = Axis.GetPerpendicular();
            mYDir = Vector3.Cross(Axis, mXDir);
        }

        public Vector3 Centre { get; private set; }

        public Vector3 Axis { get; private set; }

        public double Radius { get; private set; }

        public override Vector3 EvaluatePosition(double parameter)
        {
            return Centre + (mXDir * Math.Cos(parameter) + mYDir * Math.Sin(parameter)) * Radius;
        }

        /// <summary>
        /// Angle of the point about the axis, in [0, 2π).
        /// </summary>
        public override double NearParameter(Vector3 point)
        {
            Vector3 d = point - Centre;
            double angle = Math.Atan2(d % mYDir, d % mXDir);
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }
    }
}
