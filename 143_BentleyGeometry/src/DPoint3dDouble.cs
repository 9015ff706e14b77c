using System;

namespace Bentley.Geometry
{
    /// <summary>
    /// 3D point with a real number payload
    /// </summary>
    [Serializable()] public struct DPoint3dDouble
    {
    /// <summary>
    /// Coordinates of the point
    /// </summary>
    public DPoint3d point;
    /// <summary>
    /// Real number data
    /// </summary>
    public double   a;
    /// <summary>
    /// Constructor given a point and data number
    /// </summary>
        public DPoint3dDouble (DPoint3d _point, double  _a)
        {
        point = _point;
            a = _a;
        }
    /// <summary>
    /// Constructor given scalars for x,y,z and data.
    /// </summary>
        public DPoint3dDouble
        (
        double  _x,
        double  _y,
        double  _z,
        double  _a
        )
        {
        DPoint3d aPoint = new DPoint3d (_x, _y, _z);
        point = aPoint;
            a = _a;
        }
    /// <summary>
    /// Return a DPoint3dDouble interpolated between two others.
    /// </summary>
        public static DPoint3dDouble FromInterpolate (ref DPoint3dDouble pointA, double fraction, ref DPoint3dDouble pointB)
        {
        DPoint3dDouble result = new DPoint3dDouble ();
        // Fraction is not clamped; values outside 0..1 extrapolate both the point and the scalar.
        DPoint3d interpolatedPoint = DPoint3d.FromInterpolate(ref pointA.point, fraction, ref pointB.point);
            result.point = interpolatedPoint;
            // The scalar uses the same formula as InterpolateDouble: fraction 0 gives pointA.a and
            // 1 gives pointB.a, e.g. a = 2 and 6 at 0.25 gives 3.
            result.a = (pointB.a - pointA.a) * fraction + pointA.a;
        return result;
        }
    /// <summary>
    /// Interpolate between the "a" values in 2 DPoint3dDoubles
    /// </summary>
    public static double InterpolateDouble (ref DPoint3dDouble pointA, double fraction, ref DPoint3dDouble pointB)
        {
        // Not clamped; fraction 2 with a values 0 and 1 gives 2.
        return (pointB.a - pointA.a) * fraction + pointA.a;
        }
/// <summary>
/// Interpolate between the "point" values in 2 DPoint3dDoubles
/// </summary>
public static DPoint3d  InterpolateDPoint3d
(
ref DPoint3dDouble pointA,
double      fraction,
ref DPoint3dDouble pointB
)
    {
    return DPoint3d.FromInterpolate (ref pointA.point, fraction, ref pointB.point);
    }
    }
}
