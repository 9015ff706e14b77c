/*
 * Declares one factory method per geometry kind, so calling code can create points, curves,
 * surfaces, solids, groups, operations and text without naming a concrete implementation; a
 * subclass chooses the implementation. Methods without parameters return a construction interface,
 * such as ICurveChainConstruction. The caller fills it through its Add and Set methods and then
 * calls ValidateConstruction. Methods with parameters return an interface that only reads its data
 * back; for example ICoordinate.GetCoordinate mirrors NewCoordinate. NullFactory overrides every
 * factory method to return null. NewExtendedData is the one concrete helper, and every subclass
 * inherits it.
 */
using Bentley.Collections;
using Bentley.GeometryNET.Structs;
using System.Collections;
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
	/// <summary>
	/// Subclasses must override all of these methods. The [Description] attributes only attach text
	/// to parameters, which reflection can read at run time; they do not change what a method does.
	/// </summary>
	public abstract class AbstractFactory
	{
		#region Abstract factory methods
		/// <summary>
		/// The returned IPointChainConstruction takes ISinglePoint items through AddPoint, and
		/// ValidateConstruction is then called on the finished chain.
		/// </summary>
		public abstract IPointChainConstruction NewPointChain();
		public abstract ISharedGroupInstanceConstruction NewSharedGroupInstance();
		public abstract ITransformedGeometryConstruction NewTransformedGeometry();
		/// <summary>
		/// Builds a point in one step; ICoordinate exposes only GetCoordinate, so there is no
		/// construction phase.
		/// </summary>
		public abstract ICoordinate NewCoordinate ([Description ("Point coordinates.")] DPoint3d xyz);
		/// <summary>
		/// Justification is a plain int, so no enum limits the values a caller may pass. Width and
		/// height are separate values, so characters need not be square.
		/// </summary>
		public abstract ISingleLineText NewSingleLineText ([Description ("Center and orientation")] IPlacement placement, [Description ("text string.")] string textString, [Description ("Font Name")] string fontName, [Description ("character width.")] double characterXSize, [Description ("character height.")] double characterYSize, [Description ("Justification code..")] int justification);
		/// <summary>
		/// The parent curve and the reversal flag are supplied afterwards through
		/// ICurveReferenceConstruction.SetParentCurve and SetReversed.
		/// </summary>
		public abstract ICurveReferenceConstruction NewCurveReference();
		/// <summary>
		/// AddCurve on the returned chain accepts only IPrimitiveCurve, which ICurveChain itself
		/// does not declare, so a chain is built from primitive pieces.
		/// </summary>
		public abstract ICurveChainConstruction NewCurveChain();
		/// <summary>
		/// Order, closure, control points, weights and knots are all supplied afterwards through
		/// IBsplineCurveConstruction.
		/// </summary>
		public abstract IBsplineCurveConstruction NewBsplineCurve();
		/// <summary>
		/// startAngle is measured from the local x axis and sweepAngle is relative to it; a start
		/// of 30 degrees with a sweep of 90 degrees ends at 120 degrees.
		/// </summary>
		public abstract ICircularArc NewCircularArc([Description("Center and orientation")] IPlacement placement, [Description("cicle radius.")] double radius, [Description("Angle (in xy plane) from x axis to start.")] Angle startAngle, [Description("Angle (in xy plane) from start to end.")] Angle sweepAngle);
		public abstract ISpiralConstruction NewSpiral();
		public abstract ITransitionSpiralConstruction NewTransitionSpiral();
		public abstract IPrimitiveCurveReferenceConstruction NewPrimitiveCurveReference();
		/// <summary>
		/// radiusA runs along the placement's local x axis and radiusB along its local y axis. The
		/// angles are parametric angles on the ellipse, not geometric angles.
		/// </summary>
		public abstract IEllipticArc NewEllipticArc([Description("Center and orientation")] IPlacement placement, [Description("radius on X axis of local system.")] double radiusA, [Description("radius on Y axis of local system.")] double radiusB, [Description("Parametric angle of start point.")] Angle startAngle, [Description("Parametric angle of end point.")] Angle sweepAngle);
		/// <summary>
		/// Takes its two points directly and uses no IPlacement, unlike the arc and disk factories.
		/// </summary>
		public abstract ILineSegment NewLineSegment ([Description ("Start coordinates.")] DPoint3d startPoint, [Description ("End coordinates.")] DPoint3d endPoint);
		public abstract ILineStringConstruction NewLineString();
		/// <summary>
		/// End condition code, knot code, end vectors, fit points and knots are set afterwards
		/// through IInterpolatingCurveConstruction.
		/// </summary>
		public abstract IInterpolatingCurveConstruction NewInterpolatingCurve();
		public abstract IAdjacentSurfacePatchesConstruction NewAdjacentSurfacePatches();
		/// <summary>
		/// The underlying surface, the loop type and the boundary curve chains are set afterwards
		/// through IParametricSurfacePatchConstruction.
		/// </summary>
		public abstract IParametricSurfacePatchConstruction NewParametricSurfacePatch();
		public abstract IPolygonConstruction NewPolygon();
		/// <summary>
		/// Both disk factories describe a disk in the local xy plane of the placement, so the
		/// placement's z axis is the disk normal.
		/// </summary>
		public abstract ICircularDisk NewCircularDisk([Description("Center and orientation")] IPlacement placement, [Description("radius in local xy plane.")] double radius);
		public abstract IEllipticDisk NewEllipticDisk([Description("Center and orientation")] IPlacement placement, [Description("x direction radius in local xy plane.")] double radiusA, [Description("y direction radius in local xy plane.")] double radiusB);
		public abstract ISurfaceBySweptCurveConstruction NewSurfaceBySweptCurve();
		public abstract ISurfacePatchConstruction NewSurfacePatch();
		/// <summary>
		/// Orders, closures and control-point counts for u and v are set afterwards, along with one
		/// control-point list and separate u and v knot lists.
		/// </summary>
		public abstract IBsplineSurfaceConstruction NewBsplineSurface();
		/// <summary>
		/// Coordinates, parameters, normals and colors are appended afterwards, each with its own
		/// index list.
		/// </summary>
		public abstract IIndexedMeshConstruction NewIndexedMesh();
		/// <summary>
		/// Both corners are in the placement's local coordinates, so changing the placement moves
		/// or rotates the block while cornerA and cornerB stay the same.
		/// </summary>
		public abstract IBlock NewBlock([Description("Origin and orientation")] IPlacement placement, [Description("Corner points in local coordinates")] DPoint3d cornerA, [Description("Opposite corner point in local coordinates")] DPoint3d cornerB, [Description("true for closed ends")] bool bSolidFlag);
		/// <summary>
		/// radiusA applies at the placement origin and radiusB at the given height along local z.
		/// Equal radii give the same shape as NewCircularCylinder with that radius.
		/// </summary>
		public abstract ICircularCone NewCircularCone([Description("Center and orientation")] IPlacement placement, [Description("height along z axis")] double height, [Description("radius in xy plane at origin.")] double radiusA, [Description("radius parallel to xy plane at opposite end")] double radiusB, [Description("true for closed caps")] bool bSolidFlag);
		public abstract ICircularCylinder NewCircularCylinder([Description("Center and orientation")] IPlacement placement, [Description("height along z axis")] double height, [Description("radius in xy plane.")] double radius, [Description("true for closed caps")] bool bSolidFlag);
		public abstract ISolidBySweptSurfaceConstruction NewSolidBySweptSurface();
		/// <summary>
		/// Unlike NewCircularCone, the far end is the point centerB rather than a height, so the
		/// axis from the origin to centerB need not follow local z.
		/// </summary>
		public abstract ISkewedCone NewSkewedCone([Description("Center and orientation")] IPlacement placement, [Description("center at final cross section")] DPoint3d centerB, [Description("radius in xy plane at origin.")] double radiusA, [Description("radius parallel to xy plane at centerB")] double radiusB, [Description("true for closed caps")] bool bSolidFlag);
		public abstract ISphere NewSphere([Description("Center and orientation")] IPlacement placement, [Description("Sphere radius.")] double radius);
		public abstract ITorusPipe NewTorusPipe([Description("Center and orientation")] IPlacement placement, [Description("Elbow radius")] double radiusA, [Description("Pipe radius")] double radiusB, [Description("Start angle in xy plane")] Angle startAngle, [Description("Sweep angle in xy plane")] Angle sweepAngle, [Description("true for closed caps")] bool bSolidFlag);
		public abstract IShelledSolidConstruction NewShelledSolid();
		public abstract ISharedGroupDefConstruction NewSharedGroupDef();
		/// <summary>
		/// IGroupConstruction.AddMember accepts any IGeometry, whereas the curve and point group
		/// constructions limit members to ICurve and IPoint.
		/// </summary>
		public abstract IGroupConstruction NewGroup();
		public abstract ICurveGroupConstruction NewCurveGroup();
		public abstract IPointGroupConstruction NewPointGroup();
		public abstract ISurfaceGroupConstruction NewSurfaceGroup();
		public abstract ISolidGroupConstruction NewSolidGroup();
		/// <summary>
		/// An operation's members may be any IGeometry, and its name is set through
		/// IOperationConstruction.SetName.
		/// </summary>
		public abstract IOperationConstruction NewOperation();
		public abstract IVector NewVector([Description("Reference point")] DPoint3d xyz, [Description("Vector data")] DVector3d vector);
		#endregion

        #region Utility methods
        /// <summary>
        /// Each call returns a new empty Hashtable, so two callers never share one table through
        /// this method. It is not abstract, so NullFactory inherits it too.
        /// </summary>
        public Hashtable NewExtendedData()
        {
            return new Hashtable();
        }
        #endregion  // Utility methods
    }

	/// <summary>
	/// Every override ignores its arguments and returns null, so code holding an AbstractFactory
	/// must check results for null. NewExtendedData is not overridden and still returns a real
	/// Hashtable.
	/// </summary>
	public class NullFactory : AbstractFactory
	{
		
		/// <summary>
		/// The construction methods also return null, so the caller gets no object to add parts to
		/// or to validate.
		/// </summary>
		public override IPointChainConstruction NewPointChain()	{ return null; }
		public override ISharedGroupInstanceConstruction NewSharedGroupInstance()	{ return null; }
		public override ITransformedGeometryConstruction NewTransformedGeometry()	{ return null; }
		public override ICoordinate NewCoordinate([Description ("Point coordinates.")] DPoint3d xyz)	{ return null; }
		public override ISingleLineText NewSingleLineText([Description ("Center and orientation")] IPlacement placement, [Description ("text string.")] string textString, [Description ("Font Name")] string fontName, [Description ("character width.")] double characterXSize, [Description ("character height.")] double characterYSize, [Description ("Justification code..")] int justification)	{ return null; }
		public override ICurveReferenceConstruction NewCurveReference()	{ return null; }
		public override ICurveChainConstruction NewCurveChain()	{ return null; }
		public override IBsplineCurveConstruction NewBsplineCurve()	{ return null; }
		public override ICircularArc NewCircularArc([Description("Center and orientation")] IPlacement placement, [Description("cicle radius.")] double radius, [Description("Angle (in xy plane) from x axis to start.")] Angle startAngle, [Description("Angle (in xy plane) from start to end.")] Angle sweepAngle)	{ return null; }
		public override ISpiralConstruction NewSpiral()	{ return null; }
		public override ITransitionSpiralConstruction NewTransitionSpiral()	{ return null; }
		public override IPrimitiveCurveReferenceConstruction NewPrimitiveCurveReference()	{ return null; }
		public override IEllipticArc NewEllipticArc([Description("Center and orientation")] IPlacement placement, [Description("radius on X axis of local system.")] double radiusA, [Description("radius on Y axis of local system.")] double radiusB, [Description("Parametric angle of start point.")] Angle startAngle, [Description("Parametric angle of end point.")] Angle sweepAngle)	{ return null; }
		public override ILineSegment NewLineSegment([Description("Start coordinates.")] DPoint3d startPoint, [Description("End coordinates.")] DPoint3d endPoint)	{ return null; }
		public override ILineStringConstruction NewLineString()	{ return null; }
		public override IInterpolatingCurveConstruction NewInterpolatingCurve()	{ return null; }
		public override IAdjacentSurfacePatchesConstruction NewAdjacentSurfacePatches()	{ return null; }
		public override IParametricSurfacePatchConstruction NewParametricSurfacePatch()	{ return null; }
		public override IPolygonConstruction NewPolygon()	{ return null; }
		public override ICircularDisk NewCircularDisk([Description("Center and orientation")] IPlacement placement, [Description("radius in local xy plane.")] double radius)	{ return null; }
		public override IEllipticDisk NewEllipticDisk([Description("Center and orientation")] IPlacement placement, [Description("x direction radius in local xy plane.")] double radiusA, [Description("y direction radius in local xy plane.")] double radiusB)	{ return null; }
		public override ISurfaceBySweptCurveConstruction NewSurfaceBySweptCurve()	{ return null; }
		public override ISurfacePatchConstruction NewSurfacePatch()	{ return null; }
		public override IBsplineSurfaceConstruction NewBsplineSurface()	{ return null; }
		public override IIndexedMeshConstruction NewIndexedMesh()	{ return null; }
		public override IBlock NewBlock([Description("Origin and orientation")] IPlacement placement, [Description("Corner points in local coordinates")] DPoint3d cornerA, [Description("Opposite corner point in local coordinates")] DPoint3d cornerB, [Description("true for closed ends")] bool bSolidFlag)	{ return null; }
		public override ICircularCone NewCircularCone([Description("Center and orientation")] IPlacement placement, [Description("height along z axis")] double height, [Description("radius in xy plane at origin.")] double radiusA, [Description("radius parallel to xy plane at opposite end")] double radiusB, [Description("true for closed caps")] bool bSolidFlag)	{ return null; }
		public override ICircularCylinder NewCircularCylinder([Description("Center and orientation")] IPlacement placement, [Description("height along z axis")] double height, [Description("radius in xy plane.")] double radius, [Description("true for closed caps")] bool bSolidFlag)	{ return null; }
		public override ISolidBySweptSurfaceConstruction NewSolidBySweptSurface()	{ return null; }
		public override ISkewedCone NewSkewedCone([Description("Center and orientation")] IPlacement placement, [Description("center at final cross section")] DPoint3d centerB, [Description("radius in xy plane at origin.")] double radiusA, [Description("radius parallel to xy plane at centerB")] double radiusB, [Description("true for closed caps")] bool bSolidFlag)	{ return null; }
		public override ISphere NewSphere([Description("Center and orientation")] IPlacement placement, [Description("Sphere radius.")] double radius)	{ return null; }
		public override ITorusPipe NewTorusPipe([Description("Center and orientation")] IPlacement placement, [Description("Elbow radius")] double radiusA, [Description("Pipe radius")] double radiusB, [Description("Start angle in xy plane")] Angle startAngle, [Description("Sweep angle in xy plane")] Angle sweepAngle, [Description("true for closed caps")] bool bSolidFlag)	{ return null; }
		public override IShelledSolidConstruction NewShelledSolid()	{ return null; }
		public override ISharedGroupDefConstruction NewSharedGroupDef()	{ return null; }
		public override IGroupConstruction NewGroup()	{ return null; }
		public override ICurveGroupConstruction NewCurveGroup()	{ return null; }
		public override IPointGroupConstruction NewPointGroup()	{ return null; }
		public override ISurfaceGroupConstruction NewSurfaceGroup()	{ return null; }
		public override ISolidGroupConstruction NewSolidGroup()	{ return null; }
		public override IOperationConstruction NewOperation()	{ return null; }
		public override IVector NewVector([Description("Reference point")] DPoint3d xyz, [Description("Vector data")] DVector3d vector)	{ return null; }
	}

}
