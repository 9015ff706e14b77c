/*
 * A plane stored as an origin point and a normal vector, as a sequential-layout value type.
 * Evaluate(point) gives the normal dotted with the vector from origin to point, and the ray and
 * segment Intersect overloads solve for where that value reaches zero through Geometry.SafeDivide.
 * The plane-plane Intersect builds a ray lying in the first plane and hands it to the ray
 * overload. BisectorOf calls the plane-plane Intersect to choose its origin. Constructors store
 * the normal as given, so evaluated values scale with its length unless a unit normal is supplied.
 */
using System;
using System.Runtime.InteropServices;       // for Attribute classes "StructLayout" and "MarshalAs"
using System.ComponentModel;

namespace Bentley.GeometryNET
{
//! 3d plane defined by an origin point and a normal vector.
//! @ingroup GROUP_NETWrappers
[Serializable]
	[StructLayout(LayoutKind.Sequential)]
    public struct DPlane3d
		{
		/// <summary>
		/// Sibling types in the assembly read these fields directly, and their order sets the
		/// sequential layout: origin first, then normal.
		/// </summary>
		internal DPoint3d   mOrigin;
		internal DVector3d   mNormal;

		public DPoint3d Origin { get { return mOrigin;} set { mOrigin = value; } }
		public DVector3d Normal { get { return mNormal;} set { mNormal = value; } }
		/// <summary>
		/// Unpacks all six components; ToString reads the plane through this.
		/// </summary>
		public void Get( [DescriptionAttribute("origin x coordinate")] out double originX,
			[DescriptionAttribute("origin y coordinate")] out double originY,
			[DescriptionAttribute("origin z coordinate")] out double originZ,
			[DescriptionAttribute("nortmal x coordinate")] out double normalX,
			[DescriptionAttribute("nortmal y coordinate")] out double normalY,
			[DescriptionAttribute("nortmal z coordinate")] out double normalZ)
			{
			originX = mOrigin.x;
			originY = mOrigin.y;
			originZ = mOrigin.z;
			normalX = mNormal.x;
			normalY = mNormal.y;
			normalZ = mNormal.z;
			}

		[DescriptionAttribute("Constructor from xy coordiantes of both origin and normal, with implied zero for all z components.")]
		public DPlane3d
		(
		[DescriptionAttribute("Origin x")]double ax,
		[DescriptionAttribute("Origin y")]double ay,
		[DescriptionAttribute("Normal x")]double nx,
		[DescriptionAttribute("Normal y")]double ny
		)
		{
		// With zero z components the plane is vertical, so a normal (1,0) through origin (2,3)
		// gives the plane x = 2.
		mOrigin = new DPoint3d (ax, ay, 0.0);
		mNormal = new DVector3d (nx, ny, 0.0);
		}

		[DescriptionAttribute("Constructor from origin and normal.")]
		public DPlane3d
		(
		[DescriptionAttribute("Any point on plane")] DPoint3d origin,
		[DescriptionAttribute("Plane normal")] DVector3d normal
		)
		{
		mOrigin = origin;
		mNormal = normal;
		}

		[DescriptionAttribute("Constructor from xyz components of both origin and normal.")]
		public DPlane3d
		(
		[DescriptionAttribute("Origin x")]double ax,
		[DescriptionAttribute("Origin y")]double ay,
		[DescriptionAttribute("Origin z")]double az,
		[DescriptionAttribute("Normal x")]double nx,
		[DescriptionAttribute("Normal y")]double ny,
		[DescriptionAttribute("Normal z")]double nz
		)
		{
		mOrigin = new DPoint3d (ax, ay, az);
		mNormal = new DVector3d (nx, ny, nz);
		}

		[DescriptionAttribute("Return a string from a plane.")]
		public override string ToString()
			{
			double ox, oy, oz, nx, ny, nz;
			Get (out ox, out oy, out oz, out nx, out ny, out nz);
			// For origin (1,2,3) and normal (0,0,1) this yields <DPlane3d Origin="1,2,3"
			// Normal="0,0,1"/>; the numbers use the current culture's formatting.
			return
				string.Format ("<DPlane3d Origin=\"{0}\" Normal=\"{1}\"/>",
					string.Format ("{0},{1},{2}", ox.ToString (), oy.ToString (), oz.ToString ()),
					string.Format ("{0},{1},{2}", nx.ToString (), ny.ToString (), nz.ToString ())
					);
			}

		[DescriptionAttribute("Return the dot product of the plane normal with a vector. If the plane normal is a unit vector, this is the length of the parameter direction perpendicular to the plane.")]
		public double Evaluate
			(
			[DescriptionAttribute("Vector for dot product")] DVector3d vector
			)
			{
			// The origin plays no part here, so only the direction and length of the vector
			// matter.
			return mNormal.DotProduct (vector);
			}

		[DescriptionAttribute("Return the dot product of the plane normal with the vector from plane origin to a point in space. If the plane vector is a unit vector, this is the signed distance from the plane to the point.")]
		public double Evaluate
			(
			[DescriptionAttribute("Space point for evaluation")] DPoint3d spacePoint
			)
			{
			// With normal (0,0,2), origin (0,0,1) and point (5,5,4) this returns 2*3 = 6, twice
			// the true distance because the normal has length 2.
			return mNormal.DotVectorToTarget (mOrigin, spacePoint);
			}

		[DescriptionAttribute("Negate the plane's normal in place")]
		public void NegateNormalInPlace ()
			{
			// Flips which side of the plane evaluates as positive; the plane's point set is
			// unchanged.
			mNormal.NegateInPlace ();
			}

		[DescriptionAttribute("Compute the ray of intersection of two planes.Returns false for parallel planes, whether distinct or coplanar.")]
		[return: MarshalAs (UnmanagedType.U1)]
		public static bool Intersect
			(
			[DescriptionAttribute("First plane")] DPlane3d planeA,
			[DescriptionAttribute("Second plane")] DPlane3d planeB,
			[DescriptionAttribute("Intersection ray")] out DRay3d ray
			)
			{
			DPoint3d origin0 = planeA.mOrigin;
			DVector3d normal0 = planeA.mNormal;
			DVector3d normal1 = planeB.mNormal;
			DPoint3d pointOnLine = new DPoint3d ();
			DVector3d direction0 = new DVector3d ();
			DVector3d crossDirection = new DVector3d ();
			// The normalized cross product of the normals is the direction of the shared line; its
			// success flag is not checked.
			normal0.TryNormalizedCrossProduct (normal1, out crossDirection);
			// Crossing the line direction with normal0 gives a vector that lies in planeA and is
			// perpendicular to the line, so a ray along it from planeA's origin meets the line.
			direction0 = crossDirection.CrossProduct (normal0);
			// The ray in plane0 formed by intersectionof plane 1 defines the unique param 0 along the solution line.
			// Continuing that ray until plane 1 provides the point.
			DRay3d ray0 = DRay3d.FromOriginAndDirection (origin0, direction0);
			double rayFraction;
			// The returned flag comes only from this ray-plane step, and the ray's hit on planeB
			// is a point on both planes.
			bool result = Intersect (planeB, ray0, out rayFraction, out pointOnLine);
			// The output ray starts at that shared point and runs along the normalized cross
			// direction.
			DRay3d ray1 =
				DRay3d.FromOriginAndDirection (
				pointOnLine,
				crossDirection);
			ray = ray1;
			return result;
			}

		[DescriptionAttribute("Compute the simple (single point) intersection of a plane with an (unbounded) ray.    Note that a &quote;false&quote; return indicates the ray is parallel to the plane,    but does not distinguish the &quote;parallel and in plane&quote; case from &quote;parallel but off-plane&quote; case.    Application specific tolerances must be applied to distinguish these.")]
		[return: MarshalAs (UnmanagedType.U1)]
		public static bool Intersect
			(
			[DescriptionAttribute("Plane for intersection")] DPlane3d plane,
			[DescriptionAttribute("Ray for intersection")] DRay3d ray,
			[DescriptionAttribute("Fractional parameter of intersection point with respect to ray.")] out double rayFraction,
			[DescriptionAttribute("Intersection point.")] out DPoint3d intersectionPoint
			)
			{
			// The plane value along the ray is valueAtOrigin + t*valueChange, which is zero at t =
			// -valueAtOrigin/valueChange; for plane z = 0 with normal (0,0,1) and a ray from
			// (0,0,4) along (0,0,-2), t = 2 and the point is (0,0,0).
			double valueAtOrigin = plane.Evaluate (ray.mOrigin);
			double valueChange = plane.mNormal.DotProduct (ray.mDirection);
			bool result = Geometry.SafeDivide (out rayFraction, -valueAtOrigin, valueChange, 0.0);
			// The fraction and point are written even when the division reports failure.
			DPoint3d xyz = DPoint3d.Add (ray.mOrigin, ray.mDirection, rayFraction);
			intersectionPoint = xyz;
			return result;
			}

		[DescriptionAttribute("Compute the simple (single point) intersection of a plane with an (unbounded) line.    Note that a &quote;false&quote; return indicates the line is parallel to the plane,    but does not distinguish the &quote;parallel and in plane&quote; case from &quote;parallel but off-plane&quote; case.    Application specific tolerances must be applied to distinguish these.")]
		[return: MarshalAs (UnmanagedType.U1)]
		public static bool Intersect
			(
			[DescriptionAttribute("Plane for intersection")] DPlane3d plane,
			[DescriptionAttribute("segment for intersection")] DSegment3d segment,
			[DescriptionAttribute("Fractional parameter of intersection point with respect to segment.")] out double lineFraction,
			[DescriptionAttribute("Intersection point.")] out DPoint3d intersectionPoint
			)
			{
			DPoint3d point0 = segment.mStartPoint;
			DPoint3d point1 = segment.mEndPoint;
			double value0 = plane.Evaluate (point0);
			double value1 = plane.Evaluate (point1);
			// The value is linear between the endpoints, so for values -1 and 3 the fraction is
			// 1/4 = 0.25; no clamp is applied, so a plane that misses the segment gives a fraction
			// outside 0..1.
			bool result = Geometry.SafeDivide (out lineFraction, -value0, value1 - value0, 0.0);
			DPoint3d xyz = segment.PointAtFraction (lineFraction);
			intersectionPoint = xyz;
			return result;
			}

		[DescriptionAttribute("Compute the plane point closest to a space point.  Returns false if plane normal is all zeros.")]
		[return: MarshalAs (UnmanagedType.U1)]
		public bool ClosestPoint
			(
			[DescriptionAttribute("Point to project to plane.")] DPoint3d spacePoint, 
			[DescriptionAttribute("Computed point on plane.")] out DPoint3d closePoint
			)
			{
			// Dividing by the normal's squared length makes this work for a normal of any length:
			// with normal (0,0,2), origin at zero and point (1,1,6), 12/4 = 3 and the result is
			// (1,1,6) - 3*(0,0,2) = (1,1,0).
			DVector3d v = new DVector3d (mOrigin, spacePoint);
			double unitMetric = mNormal.DotProduct (mNormal);
			double numerator = mNormal.DotProduct (v);
			double fraction;
			bool result = Geometry.SafeDivide (out fraction, numerator, unitMetric, 0.0);
			DPoint3d xyz = DPoint3d.Add (spacePoint, mNormal, -fraction);
			closePoint = xyz;
			return result;
			}

		[DescriptionAttribute("Setup transforms from plane to world, world to plane")]
		[return: MarshalAs (UnmanagedType.U1)]
		public bool GetTransforms
			(
			[DescriptionAttribute("Transform from plane local system to world")] out DTransform3d planeToWorld,
			[DescriptionAttribute("Transform from world to plane's local system")] out DTransform3d worldToPlane
			)
			{
			DVector3d x, y, z;
			// The triad is built from the normal alone, and its success flag is what this method
			// returns.
			bool result = mNormal.TryGetNormalizedTriad (out x, out y, out z);
			// Local coordinates (u,v,w) map to origin + u*x + v*y + w*z.
			DTransform3d transform3d = DTransform3d.FromOriginAndColumnPoints (mOrigin, x, y, z);
			planeToWorld = transform3d;
			// Both transforms are written even when the triad fails; the pseudo-inverse is used
			// for the reverse mapping.
			worldToPlane = DTransform3d.FromPseudoInverse (planeToWorld);
			return result;
			}

		[DescriptionAttribute ("Compute the bisector of two planes.")]
		 [return : MarshalAs (UnmanagedType.U1)] public  bool BisectorOf 
			(
			[DescriptionAttribute("First input plane")] DPlane3d planeA,
			[DescriptionAttribute("Second input plane")] DPlane3d planeB
			)
		{
			// Overwrites this plane with the result, so on a struct the call has to be made on a
			// variable; calling it on a copy returned by a property leaves the caller's value
			// unchanged.
			DVector3d normalA = planeA.mNormal;
			DVector3d normalB = planeB.mNormal;
			DPoint3d originA = planeA.mOrigin;
			DPoint3d originB = planeB.mOrigin;
			DPoint3d origin = new DPoint3d();
			DVector3d normal = new DVector3d ();
			DRay3d ray = new DRay3d ();
		bool hasIntersection = Intersect (planeA, planeB, out ray);
		// The normal is the normalized bisector of the two input normals, whatever the
		// intersection outcome; the flag from this call is not checked.
		normalA.TryNormalizedBisector (normalB, out normal);
		if (hasIntersection)
			{
			origin = ray.mOrigin;
			}
		else
			{
			// For parallel planes the origin is the midpoint of the two origins, so origins
			// (0,0,0) and (0,0,4) give (0,0,2).
			origin = DPoint3d.Interpolate (originA, 0.5, originB);
			}
		this.mOrigin = origin;
		this.mNormal = normal;
		return hasIntersection;
		}


		}
}
