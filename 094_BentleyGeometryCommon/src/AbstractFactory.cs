using System;
using System.ComponentModel;
using System.Collections;

namespace Bentley.Geometry.Common
    {
    /// <summary> Abstract factory for creating various types geometry construction objects </summary>
    public abstract class AbstractFactory
        {
        /// <summary>Create an iterator for traversing a marked region.</summary>
        /// <remarks>Always check for member of type IPointChainConstruction.</remarks>
        public abstract IPointChainConstruction NewPointChain ();

        /// <summary>Create a geometry type iterator for traversing a shared cell instance.</summary>
        /// <remarks>Always check for member of type ISharedGroupInstanceConstruction.</remarks>
        public abstract ISharedGroupInstanceConstruction NewSharedGroupInstance ();

        /// <summary>Create a geometry type iterator for a transformation applied to geometry.</summary>
        /// <remarks>Always check for member of type ITransformedGeometryConstruction.</remarks>
        public abstract ITransformedGeometryConstruction NewTransformedGeometry ();

        /// <summary>Create geometry type for a point</summary>
        /// <remarks>Always check for member of type ICoordinate.</remarks>
        public abstract ICoordinate NewCoordinate (
            [Description ("Point coordinates.")] DPoint3d xyz
            );

        /// <summary>Create geometry type for a single line text annotation.</summary>
        /// <remarks>character_height and character_width are from Elements\EXPORT.H .</remarks>
        /// <remarks>Always check for member of type ISingleLineText.</remarks>
        public abstract ISingleLineText NewSingleLineText (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("text string.")] string textString,
            [Description ("Font Name")] string fontName,
            [Description ("character width.")] double characterXSize,
            [Description ("character height.")] double characterYSize,
            [Description ("Justification code..")] Int32 justification
            );

        /// <summary>Create geometry type for a reference to a named Curve.</summary>
        /// <remarks>Always check for member of type ICurveReferenceConstruction.</remarks>
        public abstract ICurveReferenceConstruction NewCurveReference ();

        /// <summary>Create geometry type for a general curve.</summary>
        /// <remarks>Always check for member of type ICurveChainConstruction.</remarks>
        public abstract ICurveChainConstruction NewCurveChain ();

        /// <summary>Create geometry type for a B-spline curve.</summary>
        /// <remarks>Always check for member of type IBsplineCurveConstruction.</remarks>
        public abstract IBsplineCurveConstruction NewBsplineCurve ();

        /// <summary>Create geometry type for an arc, possibly belliptical.</summary>
        /// <remarks>Always check for member of type ICircularArc.</remarks>
        public abstract ICircularArc NewCircularArc (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("cicle radius.")] double radius,
            [Description ("Angle (in xy plane) from x axis to start.")] Angle startAngle,
            [Description ("Angle (in xy plane) from start to end.")] Angle sweepAngle
            );

        /// <summary>Create geometry type for a Spiral primitive .</summary>
        /// <remarks>Always check for member of type ISpiralConstruction.</remarks>
        public abstract ISpiralConstruction NewSpiral ();

        /// <summary>Create geometry type with clothoid form for a transition Spiral primitive .</summary>
        /// <remarks>Always check for member of type ITransitionSpiralConstruction.</remarks>
        public abstract ITransitionSpiralConstruction NewTransitionSpiral ();


        /// <summary>Create geometry type for a descriptor for a CurvePrimitive as an open (non database)curve .</summary>
        /// <remarks>Always check for member of type IPrimitiveCurveReferenceConstruction.</remarks>
        public abstract IPrimitiveCurveReferenceConstruction NewPrimitiveCurveReference ();

        /// <summary>Create geometry type for an elliptic arc.</summary>
        /// <remarks>Always check for member of type IEllipticArc.</remarks>
        public abstract IEllipticArc NewEllipticArc (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("radius on X axis of local system.")] double radiusA,
            [Description ("radius on Y axis of local system.")] double radiusB,
            [Description ("Parametric angle of start point.")] Angle startAngle,
            [Description ("Parametric angle of end point.")] Angle sweepAngle
            );

        /// <summary>Create geometry type for a simple line segment between two points.</summary>
        /// <remarks>Always check for member of type ILineSegment.</remarks>
        public abstract ILineSegment NewLineSegment (
            [Description ("Start coordinates.")] DPoint3d startPoint,
            [Description ("End coordinates.")] DPoint3d endPoint
            );

        /// <summary>Create geometry type for a linestring.</summary>
        /// <remarks>Always check for member of type ILineStringConstruction.</remarks>
        public abstract ILineStringConstruction NewLineString ();
        /// <summary>Create geometry type for a smooth curve through given points.</summary>
        /// <remarks>Always check for member of type IInterpolatingCurve.</remarks>
        public abstract IInterpolatingCurveConstruction NewInterpolatingCurve ();

        /// <summary>Create geometry type for a collection of single-valued surface patches (e.g. bilinear, quad, parametric) that are treated as a single surface.</summary>
        /// <remarks>Always check for member of type IAdjacentSurfacePatchesConstruction.</remarks>
        public abstract IAdjacentSurfacePatchesConstruction NewAdjacentSurfacePatches ();

        /// <summary>Create geometry type for a parametric surface patch bounded by u and v ranges.</summary>
        /// <remarks>Always check for member of type IParametricSurfacePatchConstruction.</remarks>
        public abstract IParametricSurfacePatchConstruction NewParametricSurfacePatch ();

        /// <summary>Create geometry type for a polygon.</summary>
        /// <remarks>Always check for member of type IPolygonConstruction.</remarks>
        public abstract IPolygonConstruction NewPolygon ();

        /// <summary>Create geometry type for a filled circle.</summary>
        /// <remarks>Always check for member of type ICircularDisk.</remarks>
        public abstract ICircularDisk NewCircularDisk (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("radius in local xy plane.")] double radius
            );

        /// <summary>Create geometry type for a filled ellipse.</summary>
        /// <remarks>Always check for member of type IEllipticDisk.</remarks>
        public abstract IEllipticDisk NewEllipticDisk (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("x direction radius in local xy plane.")] double radiusA,
            [Description ("y direction radius in local xy plane.")] double radiusB
            );

        /// <summary>Create geometry type for a surface formed by sweeping a curve.</summary>
        /// <remarks>Always check for member of type ISurfaceBySweptCurveConstruction.</remarks>
        public abstract ISurfaceBySweptCurveConstruction NewSurfaceBySweptCurve ();

        /// <summary>Create geometry type for a surface patch determined by three or four boundary curves</summary>
        /// <remarks>Always check for member of type ISurfacePatchConstruction.</remarks>
        public abstract ISurfacePatchConstruction NewSurfacePatch ();

        /// <summary>Create geometry type for a complex patch (probably NURBS).</summary>
        /// <remarks>Always check for member of type IBsplineSurfaceConstruction.</remarks>
        public abstract IBsplineSurfaceConstruction NewBsplineSurface ();

        /// <summary>Create geometry type for an indexed mesh.</summary>
        /// <remarks>Always check for member of type IIndexedMeshConstruction.</remarks>
        public abstract IIndexedMeshConstruction NewIndexedMesh ();


        /// <summary>Create geometry type for a rectangular box or frustum.</summary>
        /// <remarks>Always check for member of type IBlock.</remarks>
        public abstract IBlock NewBlock (
            [Description ("Origin and orientation")] IPlacement placement,
            [Description ("Corner points in local coordinates")] DPoint3d cornerA,
            [Description ("Opposite corner point in local coordinates")] DPoint3d cornerB,
            [Description ("true for closed ends")] bool bSolidFlag
            );

        /// <summary>Create geometry type for a circular cone or frustum.</summary>
        /// <remarks>Always check for member of type ICircularCone.</remarks>
        public abstract ICircularCone NewCircularCone (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("height along z axis")] double height,
            [Description ("radius in xy plane at origin.")] double radiusA,
            [Description ("radius parallel to xy plane at opposite end")] double radiusB,
            [Description ("true for closed caps")] bool bSolidFlag
            );

        /// <summary>Create geometry type for a circular cylinder.</summary>
        /// <remarks>Always check for member of type ICircularCylinder.</remarks>
        public abstract ICircularCylinder NewCircularCylinder (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("height along z axis")] double height,
            [Description ("radius in xy plane.")] double radius,
            [Description ("true for closed caps")] bool bSolidFlag
            );

        /// <summary>Create geometry type for a solid formed by sweeping a surface.</summary>
        /// <remarks>Always check for member of type ISolidBySweptSurfaceConstruction.</remarks>
        public abstract ISolidBySweptSurfaceConstruction NewSolidBySweptSurface ();

        /// <summary>Create geometry type for a skewed (off axis base) cone or frustum.</summary>
        /// <remarks>Always check for member of type ISkewedCone.</remarks>
        public abstract ISkewedCone NewSkewedCone (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("center at final cross section")] DPoint3d centerB,
            [Description ("radius in xy plane at origin.")] double radiusA,
            [Description ("radius parallel to xy plane at centerB")] double radiusB,
            [Description ("true for closed caps")] bool bSolidFlag
            );

        /// <summary>Create geometry type for a sphere.</summary>
        /// <remarks>Always check for member of type ISphere.</remarks>
        public abstract ISphere NewSphere (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("Sphere radius.")] double radius
            );

        /// <summary>Create geometry type for a swept solid elbow with circle profile.</summary>
        /// <remarks>Always check for member of type ITorusPipe.</remarks>
        public abstract ITorusPipe NewTorusPipe (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("Elbow radius")] double radiusA,
            [Description ("Pipe radius")] double radiusB,
            [Description ("Start angle in xy plane")] Angle startAngle,
            [Description ("Sweep angle in xy plane")] Angle sweepAngle,
            [Description ("true for closed caps")] bool bSolidFlag
            );

        /// <summary>Create geometry type for a shelled (negative offset) embedded solid.</summary>
        /// <remarks>Always check for member of type IShelledSolidConstruction.</remarks>
        public abstract IShelledSolidConstruction NewShelledSolid ();

        /// <summary>Create geometry type for a shared group. </summary>
        /// <remarks>Always check for member of type ISharedGroupDefConstruction.</remarks>
        public abstract ISharedGroupDefConstruction NewSharedGroupDef ();

        /// <summary>Create geometry type for a general group. </summary>
        /// <remarks>Always check for member of type IGroupConstruction.</remarks>
        public abstract IGroupConstruction NewGroup ();

        /// <summary>Create geometry type for a group containing just curve primitives.</summary>
        /// <remarks>Always check for member of type ICurveGroupConstruction.</remarks>
        public abstract ICurveGroupConstruction NewCurveGroup ();

        /// <summary>Create geometry type for a group containing just point primitives.</summary>
        /// <remarks>Always check for member of type IPointGroupConstruction.</remarks>
        public abstract IPointGroupConstruction NewPointGroup ();

        /// <summary>Create geometry type for a group containing just surface primitives.</summary>
        /// <remarks>Always check for member of type ISurfaceGroupConstruction.</remarks>
        public abstract ISurfaceGroupConstruction NewSurfaceGroup ();

        /// <summary>Create geometry type for a general group containing just solid and Boolean primitives.</summary>
        /// <remarks>Always check for member of type ISolidGroupConstruction.</remarks>
        public abstract ISolidGroupConstruction NewSolidGroup ();

        /// <summary>Create geometry type for a boolean operation with 2 or more solids.</summary>
        /// <remarks>Always check for member of type IOperationConstruction.</remarks>
        public abstract IOperationConstruction NewOperation ();

        /// <summary>Create geometry type for vector attached to a point.</summary>
        /// <remarks>Always check for member of type IVector.</remarks>
        public abstract IVector NewVector (
            [Description ("Reference point")] DPoint3d xyz,
            [Description ("Vector data")] DVector3d vector
            );

        /// <summary>Create a mapping of extended data templates.</summary>
        public Hashtable NewExtendedData ()
            {
            // Each call returns a new empty table, so callers never share extended data through
            // the factory.
            return new Hashtable();
            }

        }

    }
