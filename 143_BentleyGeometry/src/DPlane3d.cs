using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Bentley.Geometry
{
    /// <summary>
    /// A 3D plane given by an origin point and a normal vector. The normal is stored as given;
    /// evaluations scale with its length (signed distances for a unit normal).
    /// </summary>
    [Serializable]
    public partial struct DPlane3d
    {
        public DPoint3d mOrigin;
        public DVector3d mNormal;

        [Description("Plane origin")]
        public DPoint3d Origin { get { return mOrigin; } set { mOrigin = value; } }
        [Description("Plane normal")]
        public DVector3d Normal { get { return mNormal; } set { mNormal = value; } }

        [Description("Constructor from origin and normal.")]
        public DPlane3d ([Description("Any point on plane")] ref DPoint3d origin, [Description("Plane normal")] ref DVector3d normal)
            {
            mOrigin = origin;
            mNormal = normal;
            }

        [Description("Dot product of the plane normal with the vector from plane origin to a point.")]
        public double Evaluate ([Description("Space point")] ref DPoint3d spacePoint)
            {
            return mNormal.DotVectorToTarget (ref mOrigin, ref spacePoint);
            }

        [Description("Dot product of the plane normal with a vector.")]
        public double Evaluate ([Description("Vector")] ref DVector3d vector)
            {
            return mNormal.DotProduct (ref vector);
            }

        [Description("Intersect a plane with the unbounded line of a ray. Returns false if the ray is parallel to the plane.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Intersect ([Description("Plane")] ref DPlane3d plane, [Description("Ray")] ref DRay3d ray,
                    [Description("Ray parameter at intersection")] out double parameter, [Description("Intersection point")] out DPoint3d point)
            {
            // h + parameter * dh = 0 along the ray.
            double h = plane.Evaluate (ref ray.mOrigin);
            double dh = plane.Evaluate (ref ray.mDirection);
            bool result = Geometry.SafeDivide (out parameter, -h, dh, 0.0);
            point = ray.PointAtFraction (parameter);
            return result;
            }

        [Description("Compute the ray of intersection of two planes, with unit direction. Returns false for parallel planes.")]
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool Intersect ([Description("First plane")] ref DPlane3d planeA, [Description("Second plane")] ref DPlane3d planeB,
                    [Description("Intersection ray")] out DRay3d ray)
            {
            DVector3d direction = DVector3d.FromCrossProduct (ref planeA.mNormal, ref planeB.mNormal);
            direction.NormalizeInPlace ();
            // A ray within plane A, perpendicular to the intersection line, reaches plane B
            // unless the planes are parallel (then the direction is zero and the division fails).
            DVector3d inPlaneA = direction.CrossProduct (ref planeA.mNormal);
            DRay3d rayA = DRay3d.FromOriginAndDirection (ref planeA.mOrigin, ref inPlaneA);
            double parameter;
            DPoint3d pointOnLine;
            bool result = Intersect (ref planeB, ref rayA, out parameter, out pointOnLine);
            ray = DRay3d.FromOriginAndDirection (ref pointOnLine, ref direction);
            return result;
            }
    }
}
