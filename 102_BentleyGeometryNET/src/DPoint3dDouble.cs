/*
 * Pairs a 3d point with one extra scalar and blends two such pairs linearly at a fraction, the
 * point through DPoint3d.Interpolate and the scalar by the same straight-line formula, with
 * helpers returning each part alone.
 */
using System;

namespace Bentley.GeometryNET {
    [Serializable]
    public struct DPoint3dDouble {
        public DPoint3d point;
        public double a;

        public DPoint3dDouble (DPoint3d _point, double _a) {
            point = _point;
            a = _a;
        }

        public DPoint3dDouble (double _x, double _y, double _z, double _a) {
            point = new DPoint3d (_x, _y, _z);
            a = _a;
        }

        /// <summary>
        /// The ref arguments are only read, never modified.
        /// </summary>
        public static DPoint3dDouble FromInterpolate (ref DPoint3dDouble pointA, double fraction, ref DPoint3dDouble pointB) {
            DPoint3dDouble result;
            result = default (DPoint3dDouble);
            DPoint3d point = DPoint3d.Interpolate (pointA.point, fraction, pointB.point);
            result.point = point;
            // Gives 2 + 0.25 * (6 - 2) = 3 for values 2 and 6 at fraction 0.25; fractions outside
            // 0..1 extrapolate.
            result.a = (pointB.a - pointA.a) * fraction + pointA.a;
            return result;
        }

        public static double InterpolateDouble (ref DPoint3dDouble pointA, double fraction, ref DPoint3dDouble pointB) {
            return (pointB.a - pointA.a) * fraction + pointA.a;
        }

        public static DPoint3d InterpolateDPoint3d (ref DPoint3dDouble pointA, double fraction, ref DPoint3dDouble pointB) {
            return DPoint3d.Interpolate (pointA.point, fraction, pointB.point);
        }
    }
}
