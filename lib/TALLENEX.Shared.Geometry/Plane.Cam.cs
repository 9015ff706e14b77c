using System;

namespace TALLENEX.Shared.Geometry
{
    public partial class Plane
    {
        /// <summary>
        /// The plane through the point with the given normal.
        /// </summary>
        public Plane(Vector3 point, Vector3 normal)
            : this(normal, -(normal % point))
        {
        }

        /// <summary>
        /// The plane through three points, its normal by the right hand from p1, p2, p3.
        /// </summary>
        public Plane(Vector3 p1, Vector3 p2, Vector3 p3)
            : this(p1, Vector3.Cross(p2 - p1, p3 - p1))
        {
        }

        /// <summary>
        /// Where the ray meets the plane: false for a ray parallel to it. distance is the ray
        /// parameter of the point (negative behind the origin).
        /// </summary>
        public bool GetIntersection(Ray ray, ref Vector3 point, ref double distance)
        {
            double along = Normal % ray.Direction;
            if (Math.Abs(along) < 1e-15)
                return false;
            distance = -(Normal % ray.Origin + Distance) / along;
            point = ray.Origin + ray.Direction * distance;
            return true;
        }
    }
}
