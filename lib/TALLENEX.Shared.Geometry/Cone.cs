using System;
using TALLENEX.Shared.Geometry.SolidModel;

namespace TALLENEX.Shared.Geometry
{
    /// <summary>
    /// A cone about an axis through Origin, of the given Radius at the origin. The angle is taken
    /// between the radial direction and the surface lines, so a cylinder has CosAngle 0 and a
    /// flat ring has CosAngle 1. Parameters: u is the angle about the axis from a fixed radial
    /// direction, v the distance along the surface line from the origin's circle.
    /// </summary>
    public class Cone : Surface
    {
        private readonly Vector3 mXDir;
        private readonly Vector3 mYDir;

        public Cone(Vector3 origin, Vector3 axis, double radius, double cosAngle)
        {
            Origin = origin;
            Axis = axis.GetNormalizedCopy();
            Radius = radius;
            CosAngle = cosAngle;
            SinAngle = Math.Sqrt(Math.Max(0, 1 - cosAngle * cosAngle));
            mXDir = Axis.GetPerpendicular();
            mYDir = Vector3.Cross(Axis, mXDir);
        }

        public Vector3 Origin { get; private set; }

        public Vector3 Axis { get; private set; }

        public double Radius { get; private set; }

        public double CosAngle { get; private set; }

        public double SinAngle { get; private set; }

        public Line AxisLine
        {
            get { return new Line(Origin, Axis); }
        }

        public Vector3 EvaluatePosition(Vector2 uv)
        {
            return Origin + RadialDirection(uv.X) * (Radius + uv.Y * CosAngle) + Axis * (uv.Y * SinAngle);
        }

        /// <summary>
        /// The unit direction of the surface line through the point at uv.
        /// </summary>
        public Vector3 EvaluateTangentV(Vector2 uv)
        {
            return RadialDirection(uv.X) * CosAngle + Axis * SinAngle;
        }

        /// <summary>
        /// Angle of the point about the axis, in [0, 2π).
        /// </summary>
        internal double AngleOf(Vector3 point)
        {
            Vector3 d = point - Origin;
            double angle = Math.Atan2(d % mYDir, d % mXDir);
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        internal double HeightOf(Vector3 point)
        {
            return (point - Origin) % Axis;
        }

        /// <summary>
        /// Zero on the surface, positive outside it: distance from the axis times SinAngle less
        /// the surface's own distance from the axis at that height, times SinAngle.
        /// </summary>
        internal double Evaluate(Vector3 point)
        {
            Vector3 d = point - Origin;
            double h = d % Axis;
            double rho = (d - Axis * h).Length;
            return rho * SinAngle - Radius * SinAngle - h * CosAngle;
        }

        private Vector3 RadialDirection(double u)
        {
            return mXDir * Math.Cos(u) + mYDir * Math.Sin(u);
        }
    }
}
