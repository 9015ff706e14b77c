using System;

// The plane's projection of a point, which the structural model implementation (017) calls.
namespace Bentley.Geometry
{
    public partial struct DPlane3d
    {
        /// <summary>Foot of the perpendicular from the point onto the plane; false for a zero normal.</summary>
        public bool ClosestPoint(ref DPoint3d spacePoint, out DPoint3d closestPoint)
        {
            double nn = mNormal.x * mNormal.x + mNormal.y * mNormal.y + mNormal.z * mNormal.z;
            if (nn == 0.0)
            {
                closestPoint = spacePoint;
                return false;
            }
            double s = Evaluate(ref spacePoint) / nn;
            closestPoint = new DPoint3d(spacePoint.x - s * mNormal.x, spacePoint.y - s * mNormal.y, spacePoint.z - s * mNormal.z);
            return true;
        }
    }
}
