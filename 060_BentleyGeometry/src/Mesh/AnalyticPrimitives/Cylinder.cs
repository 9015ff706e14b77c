/*
 * Maps the unit square onto a cylinder surface: the constructor packs axisPoint0 as origin, two
 * radius-scaled triad vectors and the axis vector into one transform, and FractionToPoint turns by
 * fractionX full circles and slides fractionY along the axis.
 */
using System;

namespace Bentley.Geometry.Mesh.AnalyticPrimitives
{
    /// <summary>
    /// Mapping of the unit square to a cylinder.
    /// X is the cylinder angle within the rectangle.
    /// </summary>
    [Serializable]
    public class Cylinder : MappedUnitSquare
    {
        private DTransform3d basis;
        public Cylinder(DPoint3d axisPoint0, DPoint3d axisPoint1, double radius)
        {
            DVector3d axis = new DVector3d(ref axisPoint0, ref axisPoint1);
            DVector3d x, y, z;
            axis.GetNormalizedTriad(out x, out y, out z);
            // Only x and y are scaled, so the axis column keeps its full length and fractionY 1
            // lands on the axisPoint1 end.
            x.ScaleInPlace(radius);
            y.ScaleInPlace(radius);
            basis = new DTransform3d();
            basis.InitOriginAndColumnVectors(ref axisPoint0, ref x, ref y, ref axis);
        }

        public DPoint3d FractionToPoint(double fractionX, double fractionY)
        {
            double p = fractionX * 2.0 * Math.PI;
            double cosP = Math.Cos(p);
            double sinP = Math.Sin(p);
            DPoint3d xyz = DPoint3d.Zero;
            xyz.ProductOf(ref basis, cosP, sinP, fractionY);
            return xyz;
        }
    }
}
