using System;

namespace Bentley.GeometryNET
    {
    /// <summary>
    /// DPoint3d with a floating point extra.
    /// </summary>
    [Serializable]
    public struct DPoint3dDouble
        {
        /// <summary>
        /// 3 floating point coordinates.
        /// </summary>
        public DPoint3d point;

        /// <summary>
        /// extra floating point data.
        /// </summary>
        public double a;

        /// <summary>
        /// Construct with given point coordinates and extra.
        /// </summary>
        public DPoint3dDouble (DPoint3d _point, double _a)
            {
            point = _point;
            a = _a;
            }

        /// <summary>
        /// Construct with given point coordinates and extra.
        /// </summary>
        public DPoint3dDouble (double _x, double _y, double _z, double _a)
            {
            point = new DPoint3d (_x, _y, _z);
            a = _a;
            }

        /// <summary>
        /// Interpolate point and floating representation at fractional postion between two other points.
        /// </summary>
        public static DPoint3dDouble FromInterpolate 
            (
            ref DPoint3dDouble pointA,
            double fraction,
            ref DPoint3dDouble pointB
            )
            {
            // Fraction 0 gives A and fraction 1 gives B. Values outside [0,1] extrapolate.
            DPoint3dDouble result = new DPoint3dDouble ();
            result.point = DPoint3d.Interpolate (pointA.point, fraction, pointB.point);
            double a0 = pointA.a;
            // This is linear in a. For example, with a0 = 2, pointB.a = 6 and fraction 0.25, the
            // result is 3.
            result.a = (pointB.a - a0) * fraction + a0;
            return result;
            }

        /// <summary>
        /// Interpolate floating representation at fractional postion between two other points.
        /// </summary>
        public static double InterpolateDouble
            (
            ref DPoint3dDouble pointA,
            double fraction,
            ref DPoint3dDouble pointB
            )
            {
            // This is the same formula as FromInterpolate, without computing the point.
            double a0 = pointA.a;
            return (pointB.a - a0) * fraction + a0;
            }

        /// <summary>
        /// Interpolate point representation at fractional postion between two other points.
        /// </summary>
        public static DPoint3d InterpolateDPoint3d
            (
            ref DPoint3dDouble pointA,
            double fraction,
            ref DPoint3dDouble pointB
            )
            {
            return DPoint3d.Interpolate (pointA.point, fraction, pointB.point);
            }
        }
    }
