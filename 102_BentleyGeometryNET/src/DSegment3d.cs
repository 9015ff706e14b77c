using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Bentley.GeometryNET
{
	/// <summary>
	/// 3d segment defined by start point and end point.
	/// </summary>
	[Serializable]
	public struct DSegment3d
		{
		/// <summary>
		/// The fields are internal so the static methods below can read other segments' endpoints
		/// directly.
		/// </summary>
		internal DPoint3d mStartPoint;
		internal DPoint3d mEndPoint;
		/// <summary>
		/// Start point of segment.
		/// </summary>
		public DPoint3d StartPoint
			{
			get { return mStartPoint; }
			set { mStartPoint = value; }
			}
		/// <summary>
		/// End point of segment.
		/// </summary>
		public DPoint3d EndPoint
			{
			get { return mEndPoint; }
			set { mEndPoint = value; }
			}
		/// <summary>
		/// Property to return the length of the segment.
		/// </summary>
		public double Length
			{
			get
				{
				return mStartPoint.Distance (mEndPoint);
				}
			}
		/// <summary>
		/// Property to return the length of the xy projection of the segment.
		/// </summary>
		public double LengthXY
			{
			get
				{
				return mStartPoint.DistanceXY (mEndPoint);
				}
			}
		/// <summary>
		/// Property to return the vector from start point to end point.
		/// </summary>
		public DVector3d Extent
			{
			get
				{
				// The vector runs from start to end, so its length equals Length.
				DVector3d	vector = new DVector3d (mStartPoint, mEndPoint);
				return vector;
				}
			}
		/// <summary>
		/// Returns the start and end coordinates
		/// </summary>
		public void Get ([Description ("start point x coordinate")]out double x0, [Description ("start point y coordinate")]out double y0, [Description ("start point z coordinate")]out double z0,
				 [Description ("end point x coordinate")]out double x1, [Description ("end point y coordinate")]out double y1, [Description ("end point z coordinate")]out double z1)
			{
			x0 = mStartPoint.x;
			y0 = mStartPoint.y;
			z0 = mStartPoint.z;
			x1 = mEndPoint.x;
			y1 = mEndPoint.y;
			z1 = mEndPoint.z;
			}
		/// <summary>
		/// Replace both start and end coordinates.
		/// </summary>
		public void Set ([Description ("start point x coordinate")]double x0, [Description ("start point y coordinate")]double y0, [Description ("start point z coordinate")]double z0,
				[Description ("end point x coordinate")]double x1, [Description ("end point y coordinate")]double y1, [Description ("end point z coordinate")]double z1)
			{
			mStartPoint.x = x0;
			mStartPoint.y = y0;
			mStartPoint.z = z0;
			mEndPoint.x = x1;
			mEndPoint.y = y1;
			mEndPoint.z = z1;
			}
		/// <summary>
		/// Property to return unit length vector pointing from start point toward end point.
		/// </summary>
		public DVector3d UnitTangent
			{
			get
				{
				// A zero-length segment cannot be normalized. The result then depends on
				// TryNormalizeInPlace failing on a zero vector, and the return value of that call
				// is not checked.
				DVector3d tangent = mEndPoint - mStartPoint;
				tangent.TryNormalizeInPlace ();
				return tangent;
				}
			}
		/// <summary>
		/// Constructor from start and end point.
		/// </summary>
		[Description ("Constructor from start and end points")]
		public DSegment3d ([Description ("Start point")]DPoint3d pointA, [Description ("End point")]DPoint3d pointB)
			{
			mStartPoint = pointA;
			mEndPoint = pointB;
			}
		/// <summary>
		/// Constructor from xy coordinates of start and end point.  Both have z set to 0.
		/// </summary>
		[Description ("Constructor from xy coordinates of start and end points, both to have z=0")]
		public DSegment3d ([Description ("Start point x")]double ax, [Description ("Start point y")]double ay,
				[Description ("End point x")]double bx, [Description ("End point y")]double by)
			{
			// This uses the two-argument DPoint3d constructor, which, per the summary, leaves z =
			// 0.
			mStartPoint = new DPoint3d (ax, ay);
			mEndPoint = new DPoint3d (bx, by);
			}
		/// <summary>
		/// Constructor from start and end point coordinates.
		/// </summary>
		[Description ("Consructor from start and end point coordinates.")]
		public DSegment3d ([Description ("Start point x")]double ax, [Description ("Start point y")]double ay, [Description ("Start point z")]double az,
				[Description ("End point x")]double bx, [Description ("End point y")]double by, [Description ("End point z")]double bz)
			{
			mStartPoint = new DPoint3d (ax, ay, az);
			mEndPoint = new DPoint3d (bx, by, bz);
			}
		/// <summary>
		/// Returns an xml representation.
		/// </summary>
		[Description ("Return an xml string")]
		public override string ToString ()
			{
			return string.Format (
				"<DSegment3d xyzStart=\"{0}\" xyzEnd=\"{1}\"/>"
				, string.Format ("{0},{1},{2}", mStartPoint.x.ToString (), mStartPoint.y.ToString (), mStartPoint.z.ToString ())
				, string.Format ("{0},{1},{2}", mEndPoint.x.ToString (), mEndPoint.y.ToString (), mEndPoint.z.ToString ())
				);
			}
		/// <summary>
		/// Return a point and two derivatives at fractional position, where fraction 0 is start end fraction 1 is end.
		/// </summary>
		[Description ("Return point and two derivative at fractional position")]
		public DPoint3d PointAtFraction ([Description ("Fractional coordinate.")]double fraction,
			[Description ("Computed first derivative.")]out DVector3d derivative1, [Description ("Computed second derivative.")]out DVector3d derivative2)
			{
			// A line is linear in the fraction, so the first derivative is the full extent at
			// every fraction and the second derivative is zero.
			derivative1 = new DVector3d (mStartPoint, mEndPoint);
			derivative2 = DVector3d.Zero;
			// The fraction is not clamped. Values outside [0,1] extrapolate past the endpoints;
			// for example, fraction 2 on (0,0,0)-(1,0,0) gives (2,0,0).
			return DPoint3d.Add (mStartPoint, derivative1, fraction);
			}
		/// <summary>
		/// Returns a point and the first derivative at fractional position. position, where fraction 0 is start end fraction 1 is end.
		/// </summary>
		[Description ("Return point and derivative at fractional position")]
		public DPoint3d PointAtFraction ([Description ("Fractional coordinate.")]double fraction,
			[Description ("First derivative vector.")]out DVector3d derivative1)
			{
			derivative1 = new DVector3d (mStartPoint, mEndPoint);
			return DPoint3d.Add (mStartPoint, derivative1, fraction);
			}
		/// <summary>
		/// Returns a point at fractional position, where fraction 0 is start end fraction 1 is end.
		/// </summary>
		[Description ("Return a point at fractional coordiante.")]
		public DPoint3d PointAtFraction ([Description ("Fractional coordinate.")]double fraction)
			{
			// This gives the same point as the derivative overloads but uses Interpolate rather
			// than start plus scaled extent.
			return DPoint3d.Interpolate (mStartPoint, fraction, mEndPoint);
			}
		/// <summary>
		/// Computes and return the fractional coordinate of the point on the unbounded inifinite line which is closest to the
		/// caller-supplied point.  This point can be determined by fraction1 * (mEndPoint - mStartPoint) + mStartPoint
		/// </summary>
		[Description ("Return fractional coordinate where a point projects to the segment.")]
		public double FractionAtPoint ([Description ("Point to project")]DPoint3d spacePoint)
			{
			DVector3d vector0, vector1;
			vector0 = new DVector3d (mStartPoint, mEndPoint);
			vector1 = new DVector3d (mStartPoint, spacePoint);
			double fraction;
			// The fraction is (extent·(P - start)) / (extent·extent). Example: segment
			// (0,0,0)-(2,0,0) and P = (3,5,0) give 6/4 = 1.5. For a zero-length segment the
			// divisor is zero, and 0 is supplied as the fallback, so the start point is reported.
			Geometry.SafeDivide (out fraction, vector0.DotProduct (vector1), vector0.DotProduct (vector0), 0.0);
			return fraction;
			}
		/// <summary>
		/// Computes the closest point on the line to a space point, and also returns its fractional coordinate.
		/// </summary>
		/// <param name="spacePoint">Point to project</param>
		/// <param name="bounded">true to consider only the bounded segment.</param>
		/// <param name="fraction">Computed computed fraction.</param>
		/// <param name="closePoint">Computed point.</param>
		[Description ("Compute the closest point to a space point, optionally considering only the bounded segment")]
		public void ClosestFractionAndPoint ([Description ("Point to project")]DPoint3d spacePoint, [MarshalAs (UnmanagedType.U1)]
												[Description ("true to consider only the bounded segment.")]bool bounded,
												[Description ("Computed fraction.")]out double fraction,
												[Description ("Computed point.")]out DPoint3d closePoint)
												{
												// A single flag applies the same clamping at both
												// ends.
												ClosestFractionAndPoint (spacePoint, bounded, bounded, out fraction, out closePoint);
												}
		/// <summary>
		/// Computes the closest point on (optionally bounded) line to a space point, and also returns its fractional coordinate.
		/// </summary>
		/// <param name="spacePoint">Point to project</param>
		/// <param name="bounded0">true if bounded at 0.</param>
		/// <param name="bounded1">true if bounded at 1.</param>
		/// <param name="fraction">Computed computed fraction.</param>
		/// <param name="closePoint">Computed point.</param>
		[Description ("Compute the closest point to a space point, optionally applying bounds at each end.")]
		public void ClosestFractionAndPoint ([Description ("Point to project")] DPoint3d spacePoint,
					[MarshalAs (UnmanagedType.U1)][Description ("true if bounded at 0.")]bool bounded0,
					[MarshalAs (UnmanagedType.U1)][Description ("true if bounded at 1.")]bool bounded1,
					[Description ("Computed fraction.")]out double fraction, [Description ("Computed point.")]out DPoint3d closePoint)
			{
			DVector3d vector0, vector1;
			vector0 = new DVector3d (mStartPoint, mEndPoint);
			vector1 = new DVector3d (mStartPoint, spacePoint);
			Geometry.SafeDivide (out fraction, vector0.DotProduct (vector1), vector0.DotProduct (vector0), 0.0);
			// Clamping happens after projection, so a bounded result is the nearest endpoint when
			// the projection falls outside that side.
			if (bounded0 && fraction < 0.0)
				fraction = 0.0;
			if (bounded1 && fraction > 1.0)
				fraction = 1.0;
			// The point is rebuilt from the possibly clamped fraction, so it always matches the
			// returned fraction.
			closePoint = DPoint3d.Add (mStartPoint, vector0, fraction);
			}
		/// <summary>
		/// Computes the closest point to a space point using just the xy-parts, and optionally considering only the bounded segment.
		/// </summary>
		/// <param name="spacePoint">Point to project</param>
		/// <param name="bounded">true to consider only the bounded segment.</param>
		/// <param name="fraction">Computed computed fraction.</param>
		/// <param name="closePoint">Computed point.</param>
		[Description ("Compute the closest point to a space point, using only xy parts, and optionally considering only the bounded segment")]
		public void ClosestFractionAndPointXY ([Description ("Point to project")]DPoint3d spacePoint, [MarshalAs (UnmanagedType.U1)]
												[Description ("true to consider only the bounded segment.")]bool bounded,
												[Description ("Computed fraction.")]out double fraction,
												[Description ("Computed point.")]out DPoint3d closePoint)
												{
												ClosestFractionAndPointXY (spacePoint, bounded, bounded, out fraction, out closePoint);
												}
		/// <summary>
		/// Computes the closest point on (optionally bounded) line to a space point, and also returns its fractional coordinate.
		/// </summary>
		/// <param name="spacePoint">Point to project</param>
		/// <param name="bounded0">true if bounded at 0.</param>
		/// <param name="bounded1">true if bounded at 1.</param>
		/// <param name="fraction">Computed computed fraction.</param>
		/// <param name="closePoint">Computed point.</param>
		[Description ("Compute the closest point to a space point, using only xy parts, and optionally applying bounds at each end.")]
		public void ClosestFractionAndPointXY ([Description ("Point to project")] DPoint3d spacePoint,
					[MarshalAs (UnmanagedType.U1)][Description ("true if bounded at 0.")]bool bounded0,
					[MarshalAs (UnmanagedType.U1)][Description ("true if bounded at 1.")]bool bounded1,
					[Description ("Computed fraction.")]out double fraction, [Description ("Computed point.")]out DPoint3d closePoint)
			{
			DVector3d vector0, vector1;
			vector0 = new DVector3d (mStartPoint, mEndPoint);
			vector1 = new DVector3d (mStartPoint, spacePoint);
			// Only x and y enter the dot products, so z differences between the point and the
			// segment do not affect the fraction. The returned point still carries the segment's
			// interpolated z.
			Geometry.SafeDivide (out fraction, vector0.DotProductXY (vector1), vector0.DotProductXY (vector0), 0.0);
			if (bounded0 && fraction < 0.0)
				fraction = 0.0;
			if (bounded1 && fraction > 1.0)
				fraction = 1.0;
			closePoint = DPoint3d.Add (mStartPoint, vector0, fraction);
			}
		/// <summary>
		/// Compute the (extrapolated) point of intersection of two segments, using only the xy parts.  Also return
		/// the fractional xy intersection coordinates.   Return false if parallel or colinear.
		/// </summary>
		[Description ("Compute (apparent) intersection of xy parts of two segments.  Return false if parallel or colinear.")]
		[return: MarshalAs (UnmanagedType.U1)]
		public static bool IntersectXY ([Description("First line")]DSegment3d lineA, [Description ("second line")]DSegment3d lineB,
							[Description ("Fractional coordinate of intersection on line A.")]out double fractionA, [Description ("Point on line A.")]out DPoint3d pointA,
							[Description ("Fractional coordinate of intersection on line B.")]out double fractionB, [Description ("Point on line B.")]out DPoint3d pointB)
			{
			DVector3d vectorU = new DVector3d (lineA.mStartPoint, lineA.mEndPoint);
			DVector3d vectorV = new DVector3d (lineB.mStartPoint, lineB.mEndPoint);
			DVector3d vectorW = new DVector3d (lineA.mStartPoint, lineB.mStartPoint);
			// This solves start + fA·U = startB + fB·V in x and y only: fA·U - fB·V = W. A false
			// result marks parallel or collinear xy projections.
			bool result = Geometry.Solve2x2 (out fractionA, out fractionB, vectorU.x, -vectorV.x, vectorU.y, -vectorV.y, vectorW.x, vectorW.y);
			// The points are evaluated on each full 3D line, so pointA and pointB share xy at a
			// solved intersection but may differ in z.
			pointA = DPoint3d.Add (lineA.mStartPoint, vectorU, fractionA);
			pointB = DPoint3d.Add (lineB.mStartPoint, vectorV, fractionB);
			return result;
			}
		/// <summary>
		/// Computes the line segment joining two lines at their closest approach.  Return false if lines are parallel or colinear.
		/// </summary>
		/// <param name="lineA">First line</param>
		/// <param name="lineB">Second line</param>
		/// <param name="segment">Computed segment</param>
		/// <param name="fractionA">Fractional coordinate on first line</param>
		/// <param name="fractionB">Fractional coordinate on second line</param>
		[Description ("Compute a line segment joining two unbounded lines at their closest approach.")]
		[return: MarshalAs (UnmanagedType.U1)]
		public static bool ClosestApproachSegment ([Description ("First line")]DSegment3d lineA, [Description ("Second line")]DSegment3d lineB,
					[Description ("Computed segment")]out DSegment3d segment,
					[Description ("Fractional coordinate on first line")]out double fractionA,
					[Description ("Fractional coordinate on second line")]out double fractionB)
			{

			fractionA = 0.0;
			fractionB = 0.0;
			DPoint3d point0Of0 = lineA.mStartPoint;
			DPoint3d point0Of1 = lineB.mStartPoint;
			DPoint3d point1Of0 = lineA.mEndPoint;
			DPoint3d point1Of1 = lineB.mEndPoint;
			DVector3d vectorU, vectorV, vectorW;
			vectorU = new DVector3d (point0Of0, point1Of0);
			vectorV = new DVector3d (point0Of1, point1Of1);
			// The direction vectors are normalized so that lambdaU and lambdaV are true distances
			// along each line. They are converted back to fractions below.
			double magU = vectorU.NormalizeInPlace ();
			double magV = vectorV.NormalizeInPlace ();
			double lambdaU, lambdaV;			
			vectorW = new DVector3d (point0Of0, point0Of1);
			double scaleU = vectorU.DotProduct (vectorV);
			// These are the normal equations for the connecting vector to be perpendicular to both
			// unit directions. With unit vectors the diagonal terms are 1 and the off-diagonal
			// terms are ±cosine. Parallel lines make the system singular.
			bool result = Geometry.Solve2x2 (out lambdaU, out lambdaV,    1.0, -scaleU, scaleU, -1.0, vectorW.DotProduct (vectorU), vectorW.DotProduct (vectorV));
			DPoint3d pointOnLineU = DPoint3d.Add (point0Of0, vectorU, lambdaU);
			DPoint3d pointOnLineV = DPoint3d.Add (point0Of1, vectorV, lambdaV);
			// A distance along the line is divided by the segment length to give a fraction.
			// Example: lambdaU = 3 on a segment of length 2 gives fraction 1.5.
			fractionA = lambdaU / magU;
			fractionB = lambdaV / magV;
			// The segment runs from line A to line B, so its length is the closest-approach
			// distance.
			DSegment3d result1 = new DSegment3d (pointOnLineU, pointOnLineV);
			segment = result1;
			return result;
			}
		}

}
