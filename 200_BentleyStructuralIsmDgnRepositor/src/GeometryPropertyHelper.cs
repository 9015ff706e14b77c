using System;
using Bentley.ECObjects.Instance;
using Bentley.GeometryNET;
using Bentley.Geometry.Common;
using Bentley.Collections;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using CurveVector = Bentley.GeometryNET.CurveVector;
    using DPoint3d = Bentley.GeometryNET.DPoint3d;
    using MSBsplineCurve = Bentley.GeometryNET.MSBsplineCurve;
	internal partial class GeometryPropertyHelper
	{
		/// <summary>
		/// Values 10 through 18 come only from the extended-data tag path in GetGeometryType. The
		/// interface fallback there yields Unrecognized or one of Point through MultiShape.
		/// </summary>
		public enum GeometryType
		{
			Unrecognized		= 0,
			Point				= 1,
			LineSegment			= 2,
			LineString			= 3,
			CircularArc			= 4,
			EllipticArc			= 5,
			CurveChain			= 6,
			BSplineCurve		= 7,
			Shape				= 8,
			MultiShape			= 9,
			PlaneSurface		= 10,
			CylinderSurface		= 11,
			EllipticCylinderSurface= 12,
			TrimmedSurface		= 13,
			HalfPlaneSpace		= 14,
			SolidExtrusion		= 15,
			SolidUnion			= 16,
			SolidIntersection	= 17,
			SolidDifference		= 18,
		}

		/// <summary>
		/// Classifies a geometry in two stages. If a string tag is stored under GeometryTypeKey in
		/// its extended data, the tag alone decides the result, and the runtime interfaces are
		/// ignored. Only untagged geometry is classified by the interfaces it implements. A null
		/// geometry is Unrecognized rather than an error.
		/// </summary>
		public static GeometryType GetGeometryType (IGeometry geometry)
		{
			if (null == geometry)
				return GeometryType.Unrecognized;

			string val;
			// A tag lookup failure, rather than an empty tag, selects the interface fallback. A
			// tagged geometry whose tag matches none of the constants below ends as Unrecognized,
			// even if it implements a recognised interface.
			if (false == GetExtendedDataString (geometry, IsmSchemaConstants.GeometryTypeKey, out val))
			{
				// The checks run in a fixed order and the first match wins. For example, an object
				// implementing both ILineSegment and ILineString reports LineSegment, so
				// reordering these checks changes results.
				if (null != geometry as ICoordinate)
					return GeometryType.Point;

				if (null != geometry as ILineSegment)
					return GeometryType.LineSegment;

				if (null != geometry as ILineString)
					return GeometryType.LineString;

				if (null != geometry as ICircularArc)
					return GeometryType.CircularArc;

				if (null != geometry as IEllipticArc)
					return GeometryType.EllipticArc;

				if (null != geometry as ICurveChain)
					return GeometryType.CurveChain;

				if (null != geometry as IBsplineCurve)
					return GeometryType.BSplineCurve;

				if (null != geometry as ISurfacePatch)
					return GeometryType.Shape;

				if (null != geometry as ISurfaceGroup)
					return GeometryType.MultiShape;

				return GeometryType.Unrecognized;
			}

			// The 3d and 2d tag variants map to the same GeometryType, so callers cannot tell them
			// apart from this result.
			if (val.Equals (IsmSchemaConstants.PointGeometry)
				|| val.Equals (IsmSchemaConstants.Point2dGeometry))
				return GeometryType.Point;

			if (val.Equals (IsmSchemaConstants.LineSegmentGeometry)
				|| val.Equals (IsmSchemaConstants.LineSegment2dGeometry))
				return GeometryType.LineSegment;

			if (val.Equals (IsmSchemaConstants.PolylineGeometry)
				|| val.Equals (IsmSchemaConstants.Polyline2dGeometry))
				return GeometryType.LineString;

			if (val.Equals (IsmSchemaConstants.CircularArcGeometry)
				|| val.Equals (IsmSchemaConstants.CircularArc2dGeometry))
				return GeometryType.CircularArc;

			if (val.Equals (IsmSchemaConstants.EllipticalArcGeometry)
				|| val.Equals (IsmSchemaConstants.EllipticalArc2dGeometry))
				return GeometryType.EllipticArc;

			// BsplineCurve accepts a single tag with no 2d variant, unlike the curve kinds around
			// it.
			if (val.Equals (IsmSchemaConstants.BsplineCurveGeometry))
				return GeometryType.BSplineCurve;

			// CurveChain also accepts the compatibility tag, so three distinct tags map here.
			if (val.Equals (IsmSchemaConstants.CurveChainGeometry)
				|| val.Equals (IsmSchemaConstants.CurveChain2dGeometry)
				|| val.Equals (IsmSchemaConstants.CompatibilityCurveChainGeometry))
				return GeometryType.CurveChain;

			if (val.Equals (IsmSchemaConstants.PerimeterSurface2dGeometry))
				return GeometryType.Shape;

			if (val.Equals (IsmSchemaConstants.MultiSurface2dGeometry))
				return GeometryType.MultiShape;

			if (val.Equals (IsmSchemaConstants.PlaneSurfaceGeometry))
				return GeometryType.PlaneSurface;

			if (val.Equals (IsmSchemaConstants.CylinderSurfaceGeometry))
				return GeometryType.CylinderSurface;

			if (val.Equals (IsmSchemaConstants.EllipticalCylinderSurfaceGeometry))
				return GeometryType.EllipticCylinderSurface;

			if (val.Equals (IsmSchemaConstants.TrimmedSurfaceGeometry))
				return GeometryType.TrimmedSurface;

			if (val.Equals (IsmSchemaConstants.HalfPlaneSpaceGeometry))
				return GeometryType.HalfPlaneSpace;

			// The solid kinds each accept a Solid/Space tag and a Volume tag as equivalents.
			if (val.Equals (IsmSchemaConstants.SolidExtrusionGeometry)
				|| val.Equals (IsmSchemaConstants.VolumeExtrusionGeometry))
				return GeometryType.SolidExtrusion;

			if (val.Equals (IsmSchemaConstants.SpaceUnionGeometry)
				|| val.Equals (IsmSchemaConstants.VolumeUnionGeometry))
				return GeometryType.SolidUnion;

			if (val.Equals (IsmSchemaConstants.SpaceIntersectionGeometry)
				|| val.Equals (IsmSchemaConstants.VolumeIntersectionGeometry))
				return GeometryType.SolidIntersection;

			if (val.Equals (IsmSchemaConstants.SpaceDifferenceGeometry)
				|| val.Equals (IsmSchemaConstants.VolumeDifferenceGeometry))
				return GeometryType.SolidDifference;

			return GeometryType.Unrecognized;
		}

		/// <summary>
		/// Looks up the named property's geometry and hands it to the IGeometry overload of
		/// GetPoint, which decides the boxed value type returned.
		/// </summary>
		public static System.ValueType GetPoint (IECInstance instance, string coordPropName)
		{
              return GetPoint (GetGeometry (instance,coordPropName));
		}

		/// <summary>
		/// Reads a group property as an array of points, with one entry per member in member order.
		/// The result is null when the property is not a group, or when any member is not an
		/// ICoordinate. No partial array is returned. An empty group yields a zero-length array.
		/// </summary>
		public static DPoint3d[] GetPoints (IECInstance instance, string groupPropName)
		{
			IGroup geometry = GetGeometry (instance, groupPropName) as IGroup;
			if (null == geometry)
				return null;

			// The array is sized from the reported member count before iterating, and count
			// indexes into it as members are visited.
			DPoint3d[] points = new DPoint3d[geometry.GetMemberCount ()];
			int count = 0;
			foreach (IGeometry member in geometry.Members ())
			{
				ICoordinate coord = member as ICoordinate;
				if (null == coord)
					return null;

				Bentley.Geometry.DPoint3d pt;
				coord.GetCoordinate (out pt);

				// Copies component by component because the source point is a
				// Bentley.Geometry.DPoint3d while the array holds the GeometryNET type.
				points[count++].Set (pt.X, pt.Y, pt.Z);
			}

			return points;
		}

		/// <summary>
		/// Converts any supported curve-like geometry to a CurveVector. Single primitives are tried
		/// first, so a point, line, arc or B-spline ends up as an Open vector holding one
		/// primitive. Chains, shapes and multi-shapes are built by their own helpers. Everything
		/// else, including surfaces and solids, gives null.
		/// </summary>
		public static CurveVector GetCurveVector (IGeometry geometry)
		{
	
			CurveVector curveVector;
			CurvePrimitive curvePrimitive = GetCurvePrimitive(geometry);
			if ( null != curvePrimitive)
			{
				curveVector = Bentley.GeometryNET.CurveVector.Create( Bentley.GeometryNET.CurveVector.BoundaryType.Open );
				curveVector.Add (curvePrimitive);
				return (curveVector);
			}

			// GetGeometryType is evaluated again here. This is reached only when GetCurvePrimitive
			// returned null, either for a non-primitive type or for a primitive whose conversion
			// failed.
			switch (GetGeometryType(geometry))
			{
			case GeometryType.CurveChain:
				// A top-level chain is built as Open. Shapes build their loops as Outer and Inner
				// instead.
				curveVector = GetCurveChain (geometry, Bentley.GeometryNET.CurveVector.BoundaryType.Open);
				break;
			case GeometryType.Shape:
				curveVector = GetSurfacePatch (geometry);
				break;
			case GeometryType.MultiShape:
				curveVector = GetSurfaceGroup (geometry);
				break;
			default:
				return null;
			}

			return (curveVector);

		}

		public static CurveVector GetCurveVector (IECInstance instance, string propertyName)
		{
			return GetCurveVector (GetGeometry (instance, propertyName));
		}

		/// <summary>
		/// Returns the vector only when CloseCurveVector reports success, so callers needing a
		/// closed profile get null instead of an unclosed curve.
		/// </summary>
		public static CurveVector GetClosedCurveVector (IGeometry geometry)
		{
			CurveVector curveVector = GetCurveVector (geometry);
			return CloseCurveVector (curveVector) ? curveVector : null;
		}

		public static CurveVector GetClosedCurveVector (IECInstance instance, string propertyName)
		{
			CurveVector curveVector = GetCurveVector (instance, propertyName);
			return CloseCurveVector (curveVector) ? curveVector : null;
		}

		/// <summary>
		/// Maps each single-curve geometry type to its converter. CurveChain, Shape, MultiShape and
		/// every surface or solid type return null, which is what makes GetCurveVector fall through
		/// to its switch.
		/// </summary>
		public static CurvePrimitive GetCurvePrimitive (IGeometry geometry)
		{
			switch (GetGeometryType (geometry))
			{
			case GeometryType.Point:
				return GetCoordinate (geometry);
			case GeometryType.LineSegment:
				return GetLineSegment (geometry);
			case GeometryType.LineString:
				return GetLineString (geometry);
			case GeometryType.CircularArc:
				return GetCircularArc (geometry);
			case GeometryType.EllipticArc:
				return GetEllipticArc (geometry);
			case GeometryType.BSplineCurve:
				return GetBSplineCurve (geometry);
			default:
				return null;
			}
		}

		/// <summary>
		/// Rebuilds a B-spline from an IBsplineCurve by copying its poles, weights and knots into
		/// lists. Each list is preallocated with the curve's reported count. Order and the closed
		/// flag are passed through unchanged to CreateFromPoles.
		/// </summary>
		public static MSBsplineCurve GetMSBsplineCurve (IGeometry geometry)
		{
			IBsplineCurve bsplineCurve = geometry as IBsplineCurve;
			if (null == bsplineCurve)
				return null;

			System.Collections.Generic.List<DPoint3d> poles = new System.Collections.Generic.List<DPoint3d> ( bsplineCurve.GetControlPointCount() );
			// Each control point is converted field by field from the Bentley.Geometry point type
			// to the GeometryNET one.
			foreach (Bentley.Geometry.DPoint3d point1 in bsplineCurve.ControlPoints())
			{
				Bentley.GeometryNET.DPoint3d point2 = new Bentley.GeometryNET.DPoint3d (point1.X, point1.Y, point1.Z);
				poles.Add (point2);
			}

			System.Collections.Generic.List<double> weights = new System.Collections.Generic.List<double>(bsplineCurve.GetWeightCount());
			foreach (double weight in bsplineCurve.Weights ())
				weights.Add (weight);

			System.Collections.Generic.List<double> knots = new System.Collections.Generic.List<double>( bsplineCurve.GetKnotCount() );
			foreach (double knot in bsplineCurve.Knots ())
				knots.Add (knot);

			int order = bsplineCurve.GetOrder ();
			bool closed = bsplineCurve.GetClosed ();
			return MSBsplineCurve.CreateFromPoles (poles, weights, knots, order, closed);
		}

		/// <summary>
		/// Reports the kind of the underlying surface of a trimmed surface. That surface is the
		/// first group member. Only the three supported surface kinds are returned, and anything
		/// else, or a missing or invalid trimmed surface, gives Unrecognized.
		/// </summary>
		public static GeometryType GetTrimmedSurfaceType (IECInstance instance, string propertyName)
		{

			IGeometry geometry = GetTrimmedSurfaceSurface (instance, propertyName);
			if (null != geometry)
			{
				GeometryType type = GetGeometryType (geometry);
				switch (type)
				{
				case GeometryType.PlaneSurface:
				case GeometryType.CylinderSurface:
				case GeometryType.EllipticCylinderSurface:
					return type;
				}
			}
			return GeometryType.Unrecognized;
		}

		/// <summary>
		/// Extracts the trimming boundary of a trimmed surface. A two-member group yields the
		/// second member's curves. A three-member group yields the second and third members' curves
		/// as children of a None-type vector. When wantClosed is set, each boundary must close via
		/// CloseCurveVector.
		/// </summary>
		public static CurveVector GetTrimmedSurfaceBoundary (IECInstance instance, string propertyName, bool wantClosed)
		{
			IGroup group = GetTrimmedSurface (instance, propertyName);
			if (null == group)
				return null;

			// In the two-member case the loop visits every member but keeps only the second, so
			// boundary holds member two when the loop ends.
			if (2 == group.GetMemberCount())
			{
				int count = 0;
				IGeometry boundary = null;
				foreach (IGeometry member in group.Members())
				{
					++count;
					if (2 == count)
					{
						boundary = member;
					}
				}
				CurveVector curves = GetCurveVector (boundary);
				// With wantClosed false the curves are returned as converted, possibly null. With
				// wantClosed true, a boundary that cannot be closed gives null.
				return (wantClosed && ! CloseCurveVector (curves)) ? null : curves;
			}

			// This path is reached only with three members, because GetTrimmedSurface admits only
			// two or three. The first member is the surface and is skipped by the firstPass flag.
			CurveVector uBoundary = Bentley.GeometryNET.CurveVector.Create (Bentley.GeometryNET.CurveVector.BoundaryType.None);
			bool firstPass = false;
			foreach (IGeometry member in group.Members())
			{
				if (!firstPass)
					firstPass = true;
				else
				{
					CurveVector curves = GetCurveVector (member);
					if (null != curves && (!wantClosed || CloseCurveVector (curves)))
						uBoundary.Add (Bentley.GeometryNET.CurvePrimitive.CreateChildCurveVectorSwapFromSource (curves));
				}
			}

			// Exactly two accepted boundaries are required. If either member fails conversion or
			// cannot be closed when wantClosed is set, the whole result is null, never a partial
			// vector.
			return (2 == uBoundary.Count ? uBoundary : null);
		}

		/// <summary>
		/// Builds a None-type container with one child region per surface, each from
		/// GetSurfacePatch. Surfaces that are not patches or fail conversion are silently skipped,
		/// so the result can be an empty vector rather than null.
		/// </summary>
		private static CurveVector GetSurfaceGroup (IGeometry geometry)
		{
			ISurfaceGroup surfaceGroup = geometry as ISurfaceGroup;
			if (null == surfaceGroup)
				return null;

			CurveVector curveVector
                   = Bentley.GeometryNET.CurveVector.Create( Bentley.GeometryNET.CurveVector.BoundaryType.None );

			foreach (ISurface surface in surfaceGroup.Surfaces())
			{
				CurveVector curves = GetSurfacePatch (surface);
				if (null != curves) curveVector.Add (Bentley.GeometryNET.CurvePrimitive.CreateChildCurveVectorSwapFromSource (curves));

			}

			return (curveVector);

		}

		/// <summary>
		/// Turns a surface patch into a region. A patch without holes is returned as the bare Outer
		/// loop. With holes, the result is a ParityRegion whose first child is the Outer loop,
		/// followed by one Inner child per convertible hole. A null exterior loop makes the whole
		/// patch null.
		/// </summary>
		private static CurveVector GetSurfacePatch (IGeometry geometry)
		{
			ISurfacePatch patch = geometry as ISurfacePatch;
			if (null == patch)
				return null;

			CurveVector exteriorLoop = GetCurveChain (patch.GetExteriorLoop (), Bentley.GeometryNET.CurveVector.BoundaryType.Outer);
			if (null == exteriorLoop)
				return null;

			if (0 == patch.GetHoleLoopCount ())
				return (exteriorLoop);

			CurveVector curveVector = Bentley.GeometryNET.CurveVector.Create (Bentley.GeometryNET.CurveVector.BoundaryType.ParityRegion);
			curveVector.Add (Bentley.GeometryNET.CurvePrimitive.CreateChildCurveVectorSwapFromSource (exteriorLoop));

			// Holes that fail conversion are dropped without failing the patch, so the region may
			// have fewer children than the patch has hole loops.
			foreach (ICurveChain holeLoop in patch.HoleLoops ())
			{
				CurveVector curves = GetCurveChain( holeLoop, Bentley.GeometryNET.CurveVector.BoundaryType.Inner );
				if (null != curves) curveVector.Add (Bentley.GeometryNET.CurvePrimitive.CreateChildCurveVectorSwapFromSource (curves));
			}

			return (curveVector);

		}

		/// <summary>
		/// Builds a vector of the given boundary type from a chain's curves. Each curve goes
		/// through GetCurvePrimitive, and curves it cannot convert, such as nested chains, are
		/// skipped.
		/// </summary>
		private static CurveVector GetCurveChain (IGeometry geometry, Bentley.GeometryNET.CurveVector.BoundaryType boundarytype)
		{
			ICurveChain curveChain = geometry as ICurveChain;
			if (null == curveChain)
				return null;

	
			CurveVector curveVector = Bentley.GeometryNET.CurveVector.Create( boundarytype );

			foreach (IPrimitiveCurve curve in curveChain.Curves())
			{
				CurvePrimitive primitive = GetCurvePrimitive (curve);
				if (null != primitive) curveVector.Add (primitive);
			}

			// A chain where no curve converted gives null rather than an empty vector. Callers
			// rely on this null, for example to reject a patch with no usable exterior loop.
			return curveVector.Count < 1 ? null : curveVector;

		}

		private static CurvePrimitive GetBSplineCurve (IGeometry geometry)
		{
			if (null == geometry as IBsplineCurve)
				return null;

			MSBsplineCurve msBsc = GetMSBsplineCurve (geometry);
			if (null == msBsc)
				return null;

			return CurvePrimitive.CreateBsplineCurve (msBsc);
		}

		private static CurvePrimitive GetLineString (IGeometry geometry)
		{
			ILineString lineString = geometry as ILineString;
			if (null == lineString)
				return null;

			System.Collections.Generic.List<DPoint3d> points = new System.Collections.Generic.List<DPoint3d>(lineString.GetPointCount());
			foreach (Bentley.Geometry.DPoint3d point1 in lineString.Points())
			{
				Bentley.GeometryNET.DPoint3d point2 = new Bentley.GeometryNET.DPoint3d (point1.X, point1.Y, point1.Z);
				points.Add (point2);
			}

			return CurvePrimitive.CreateLineString (points);

		}

		/// <summary>
		/// Represents a point as a zero-length line segment from the point to itself, so that a
		/// point can be carried as a CurvePrimitive inside a CurveVector.
		/// </summary>
		private static CurvePrimitive GetCoordinate (IGeometry geometry)
		{
			ICoordinate coordinate = geometry as ICoordinate;
			if (null == coordinate)
				return null;

			Bentley.Geometry.DPoint3d point1;
			coordinate.GetCoordinate (out point1);
			Bentley.GeometryNET.DPoint3d point2 = new Bentley.GeometryNET.DPoint3d (point1.X, point1.Y, point1.Z);
			Bentley.GeometryNET.DSegment3d segment1 = new Bentley.GeometryNET.DSegment3d (point2, point2);
			return CurvePrimitive.CreateLine (ref segment1);

		}

		/// <summary>
		/// Returns the first member of a valid trimmed-surface group, which GetTrimmedSurfaceType
		/// and GetTrimmedSurfaceBoundary both treat as the surface itself.
		/// </summary>
		private static IGeometry GetTrimmedSurfaceSurface (IECInstance instance, string propertyName)
		{
			IGroup group = GetTrimmedSurface (instance, propertyName);
			if (null == group)
				return null;

			IGeometry geometry = null;

			foreach (IGeometry member in group.Members())
			{
				geometry = member;
				break;
			}

			return geometry;

		}

		private static IGroup GetTrimmedSurface (IECInstance instance, string propertyName)
		{
			// get the geometry from the IECInstance
			IGeometry geometry = GetGeometry (instance, propertyName);
			if (null == geometry)
				return null;

			// verify its a Trimmed Surface
			if (GeometryType.TrimmedSurface != GetGeometryType (geometry))
				return null;

			IGroup group = geometry as IGroup;
			if (null == group)
				return null;

			// a geometry type of TrimmedSurface requires 2 or 3 members
			if (2 == group.GetMemberCount() || 3 == group.GetMemberCount())
			return group;
			return null;
		}

		/// <summary>
		/// Accepts only geometry tagged as a solid extrusion that is a group of exactly two
		/// members. Otherwise it returns null.
		/// </summary>
		private static IGroup GetSolidExtrusion (IGeometry geometry)
		{
			if (GeometryType.SolidExtrusion != GetGeometryType (geometry))
				return null;

			IGroup group = geometry as IGroup;
			if (null == group)
				return null;

			if (2 != group.GetMemberCount())
				return null;

			return group;
		}

		/// <summary>
		/// Builds a transform from a group of exactly three coordinates, read in member order as
		/// origin, X direction and Y direction. The Z axis is the normalized cross product of X and
		/// Y. The ref argument is written only on success.
		/// </summary>
		private static bool GetTransform (ref DTransform3d transform, IGeometry geometry)
		{
			IGroup transformMembers = geometry as IGroup;
			if (null == transformMembers)
				return false;

			if (3 != transformMembers.GetMemberCount())
				return false;

			DPoint3d point = new DPoint3d ();
			DVector3d vectorX = new DVector3d ();
			DVector3d vectorY = new DVector3d ();
			DVector3d vectorZ = new DVector3d ();

			int count = 0;
			foreach (IGeometry member in transformMembers.Members())
			{
				ICoordinate coord = member as ICoordinate;
				if (null == coord)
					return false;

				Bentley.Geometry.DPoint3d pt;
				coord.GetCoordinate(out pt);

				++count;
				switch (count)
				{
				case 1:
					point.Set (pt.X, pt.Y, pt.Z);
					break;
				case 2:
					vectorX.Set (pt.X, pt.Y, pt.Z);
					// assume it is normalized, but check just to make sure
					vectorX.TryNormalizeInPlace ();
					break;
				case 3:
					vectorY.Set (pt.X, pt.Y, pt.Z);
					// assume it is normalized, but check just to make sure
					vectorY.TryNormalizeInPlace ();
					break;
				default:
					break;
				}
			}

			// The cross product fails when X and Y are parallel or zero. For example, X of (1,0,0)
			// with Y of (2,0,0) has no Z axis, so false is returned.
			if (!vectorX.TryNormalizedCrossProduct(vectorY, out vectorZ))
				{
				// error computing cross (z) vector, return a failed condition
				return false;
				}

			transform = Bentley.GeometryNET.DTransform3d.FromOriginAndColumnPoints (point, vectorX, vectorY, vectorZ);
			return true;
	
		}

		/// <summary>
		/// Reads a string value from the geometry's extended data under the given key. On failure
		/// the value is forced to null, so callers never see a stale or default value.
		/// </summary>
		private static bool GetExtendedDataString (IGeometry geometry, string key, out string value)
		{
			if (geometry.ExtendedData.TryGetValueAs<string> (key, out value))
				return true;

			value = null;
			return false;
		}
	}
}
