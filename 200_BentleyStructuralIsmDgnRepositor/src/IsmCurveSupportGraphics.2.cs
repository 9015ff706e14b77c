/*
 * Builds restraint symbols for curve supports. Each profile builder returns a closed outline of a
 * given size in the XY plane, with its top at or on the X axis. CreateRestraintSymbolComponents
 * projects a profile into a solid to define a shared cell. CreateRestraintAlongLineSegment makes
 * sure that cell exists under the template name, then places it along a segment in a frame built
 * from the segment tangent and an orientation vector, with Z stretched to the segment length.
 */
namespace Bentley.Structural.Ism.DgnRepository.Support
	{
	using System;
	using System.Collections.Generic;
	using Bentley.DgnPlatform;
	using Bentley.DgnPlatformNET;
	using Bentley.ECSystem.Extensibility;
	using Bentley.Geometry.Common;
	using Bentley.GeometryNET;
	using Bentley.Structural.Ism.GeometryUtils;
	using Ism = Bentley.Structural.Ism.DgnRepository.Support.IsmSchemaConstants;
	using Dgn = Bentley.DgnPlatformNET;
	using Geom = Bentley.GeometryNET;
	using CurveVector = Bentley.GeometryNET.CurveVector;

	public partial class IsmCurveSupportGraphics
		{
		/// <summary>
		/// Creates a restraint line segment.
		/// </summary>

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		private unsafe bool CreateRestraintAlongLineSegment
			(
			Bentley.DgnPlatform.EditElementHandle*		eeh,
			Dgn.DgnModel							dgnModel,
			ref Geom.DSegment3d							lineSegment,
			string										templateName,
			CurveVector									profile,
			ref Geom.DVector3d							orientVec
			)
			{
			// The profile travels as the user argument to CreateRestraintSymbolComponents, which
			// only runs when no definition with this name exists yet.
			if (!SharedCellDefinition.CreateIfNecessary (templateName, dgnModel.GetDgnFile(), CreateRestraintSymbolComponents, profile))
				return false;

			// the Z axis is the tangent.
			Geom.DVector3d 				zAxis = lineSegment.UnitTangent;
			Geom.DVector3d    			xAxis = new Geom.DVector3d();

			// X is perpendicular to both the orientation vector and the tangent; this fails, and
			// nothing is placed, when the two are parallel or either is zero.
			if (!orientVec.TryNormalizedCrossProduct (zAxis, out xAxis))
				return false;

			Geom.DMatrix3d invert = new Geom.DMatrix3d();

			// The Y axis is the part of the orientation vector perpendicular to the tangent, made unit.
			Geom.DVector3d    			yAxis = new Geom.DVector3d();
			// Z cross X yields Y, so X, Y and Z form a right-handed frame.
			if (!zAxis.TryNormalizedCrossProduct (xAxis, out yAxis))
				return false;

			// The columns are X, Y and the tangent, which form an orthonormal frame.
			invert.SetColumns (xAxis, yAxis, zAxis);

			// The definition is one scale factor tall along Z, so dividing by that factor makes
			// the placed cell as long as the segment; e.g. factor 1000 and length 3000 give zScale
			// 3, and 1000 times 3 is 3000.
			double zScale = lineSegment.Length / MSElementHelper.GetIsmToDgnScaleFactor (dgnModel);
			DPoint3d scaling = new DPoint3d (1.0, 1.0, zScale);

			DPoint3d	startPoint = lineSegment.StartPoint;

			// The origin is the start point, so the stretched solid runs from start to end.
			return MSElementHelper.ConstructSharedCell (eeh, dgnModel, templateName, ref startPoint, ref invert, ref scaling);
			}

		/// <summary>
		/// Creates profile of a fixed support.
		/// </summary>

		private CurveVector CreateFixedProfile (double size)
			{
			// The result is a rectangle size wide and size deep below the X axis; for size 0.1 the
			// corners are (-0.05,0), (-0.05,-0.1), (0.05,-0.1) and (0.05,0). The fifth point
			// repeats the first to close the loop.
			const int numPoints = 5;
			IList<Geom.DPoint3d> vertices = new List<Geom.DPoint3d> (numPoints);
			double xSet = size * 0.5;

			double xLoc = -xSet;
			vertices.Add (Geom.DPoint3d.FromXYZ (xLoc, 0.0, 0.0));

			double yLoc = -size;
			vertices.Add (Geom.DPoint3d.FromXYZ (xLoc, yLoc, 0.0));

			vertices.Add (Geom.DPoint3d.FromXYZ (xSet, yLoc, 0.0));
			vertices.Add (Geom.DPoint3d.FromXYZ (xSet, 0.0, 0.0));
			vertices.Add (Geom.DPoint3d.FromXYZ (xLoc, 0.0, 0.0));
			
			CurvePrimitive lineString = CurvePrimitive.CreateLineString (vertices);
			
			if (null == lineString)
				return null;
			
			CurveVector contour = CurveVector.Create (CurveVector.BoundaryType.Outer);
			
			if (null == contour)
				return null;

			contour.Add (lineString);
			return contour;
			}

		/// <summary>
		/// Create profile of a pinned support
		/// </summary>

		private CurveVector CreatePinnedProfile (double size)
			{
			// The result is a triangle with its apex at the origin and a base size wide at y =
			// -size; the last point closes it.
			const int numPoints = 4;
			IList<Geom.DPoint3d> vertices = new List<Geom.DPoint3d> (numPoints);
			double xSet = size * 0.5;

			vertices.Add (Geom.DPoint3d.FromXYZ (0.0, 0.0, 0.0));

			double yLoc = -size;
			vertices.Add (Geom.DPoint3d.FromXYZ (-xSet, yLoc, 0.0));
			vertices.Add (Geom.DPoint3d.FromXYZ ( xSet, yLoc, 0.0));
			vertices.Add (Geom.DPoint3d.FromXYZ (0.0, 0.0, 0.0));
			
			CurvePrimitive lineString = CurvePrimitive.CreateLineString (vertices);
			
			if (null == lineString)
				return null;
			
			CurveVector contour = CurveVector.Create (CurveVector.BoundaryType.Outer);
			
			if (null == contour)
				return null;

			contour.Add (lineString);
			return contour;
			}

		/// <summary>
		/// Create profile of other support.
		/// </summary>

		private CurveVector CreateOtherProfile (double size)
			{
			const int numPoints = 6;
			IList<Geom.DPoint3d> vertices = new List<Geom.DPoint3d> (numPoints);
			double xSet = size * 0.5;

			// These angles are 18 and 36 degrees, used for the vertices of a regular pentagon.
			double sin18 = Math.Sin (Math.PI / 10.0);
			double cos18 = Math.Cos (Math.PI / 10.0);

			double sin36 = Math.Sin (Math.PI / 5.0);
			double cos36 = Math.Cos (Math.PI / 5.0);

			// The pentagon has circumradius size/2 and is centred at (0, -size/2), so its top
			// vertex sits at the origin; the sixth point closes it.
			double xLoc = -xSet;
			double yTop = xLoc + xSet;
			vertices.Add (Geom.DPoint3d.FromXYZ (0.0, yTop, 0.0));

			double yVal = (sin18 * xSet) + xLoc;
			double xVal = (cos18 * xSet);
			vertices.Add (Geom.DPoint3d.FromXYZ (-xVal, yVal, 0.0));

			double yLoc = xLoc - (cos36 * xSet);
			double xBase = (sin36 * xSet);
			vertices.Add (Geom.DPoint3d.FromXYZ (-xBase, yLoc, 0.0));

			vertices.Add (Geom.DPoint3d.FromXYZ (xBase, yLoc, 0.0));
			vertices.Add (Geom.DPoint3d.FromXYZ (xVal, yVal, 0.0));
			vertices.Add (Geom.DPoint3d.FromXYZ (0.0, yTop, 0.0));
			
			CurvePrimitive lineString = CurvePrimitive.CreateLineString (vertices);
			
			if (null == lineString)
				return null;
			
			CurveVector contour = CurveVector.Create (CurveVector.BoundaryType.Outer);
			
			if (null == contour)
				return null;

			contour.Add (lineString);
			return contour;
			}

		/// <summary>
		/// Creates the template for the restrained symbol component.  
		/// </summary>

		[return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
		private static unsafe bool CreateRestraintSymbolComponents (Bentley.DgnPlatform.ElementAgenda* components, Dgn.DgnModel dgnModel, object userArg)
			{
			// Any user argument that is not a CurveVector makes the definition fail.
			CurveVector profile = userArg as CurveVector;

			if (null == profile)
				return false;

			double scale = MSElementHelper.GetIsmToDgnScaleFactor (dgnModel);
			DPoint3d basePoint   = new DPoint3d (0.0, 0.0, 0.0);
			// The projection height equals the scale factor, which the Z scaling in
			// CreateRestraintAlongLineSegment relies on.
			DPoint3d heightPoint = new DPoint3d (0.0f, 0.0f, scale);

			if (!MSElementHelper.ConstructSolidOfProjection (components, dgnModel, profile, ref basePoint, ref heightPoint))
				return false;

			MSElementHelper.SetDefaultAgendaPresentation (components);
			return true;
			}
		}
	}
