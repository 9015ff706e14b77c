using System;
using System.ComponentModel;

namespace Bentley.Geometry.Common
    {
    /// <summary>
    /// AbstractFactory which has null for each type.
    /// This is the base class since it satisifies abstract base requirements.
    /// </summary>
    public class NullFactory : AbstractFactory
        {
        /// <summary>
        /// Every method of this factory returns null, so code built on it must test each result
        /// before use.
        /// </summary>
        public override  IPointChainConstruction NewPointChain ()
            {
            return null;
            }

        /// <summary>Create a geometry type iterator for traversing a shared cell instance.</summary>
        /// <remarks>Always check for member of type ISharedGroupInstanceConstruction.</remarks>
        public override
        ISharedGroupInstanceConstruction NewSharedGroupInstance ()
            {
            // Returns null; callers must treat shared group instances as unsupported.
            return null;
            }

        /// <summary>Create a geometry type iterator for a transformation applied to geometry.</summary>
        /// <remarks>Always check for member of type ITransformedGeometryConstruction.</remarks>
        public override
        ITransformedGeometryConstruction NewTransformedGeometry ()
            {
            // Returns null, so transformed geometry cannot be built through this factory.
            return null;
            }

        /// <summary>Create geometry type for a point</summary>
        /// <remarks>Always check for member of type ICoordinate.</remarks>
        public override
        ICoordinate NewCoordinate (
            [Description ("Point coordinates.")] DPoint3d xyz
            )
            {
            // The point passed in is ignored; no coordinate is created.
            return null;
            }

        /// <summary>Create geometry type for a single line text annotation.</summary>
        /// <remarks>character_height and character_width are from Elements\EXPORT.H .</remarks>
        /// <remarks>Always check for member of type ISingleLineText.</remarks>
        public override
        ISingleLineText NewSingleLineText (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("text string.")] string textString,
            [Description ("Font Name")] string fontName,
            [Description ("character width.")] double characterXSize,
            [Description ("character height.")] double characterYSize,
            [Description ("Justification code..")] Int32 justification
            )
            {
            // All text arguments are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a reference to a named Curve.</summary>
        /// <remarks>Always check for member of type ICurveReferenceConstruction.</remarks>
        public override
        ICurveReferenceConstruction NewCurveReference ()
            {
            // Returns null; curve references are not created here.
            return null;
            }

        /// <summary>Create geometry type for a general curve.</summary>
        /// <remarks>Always check for member of type ICurveChainConstruction.</remarks>
        public override
        ICurveChainConstruction NewCurveChain ()
            {
            // Returns null; callers building curve chains must check for it.
            return null;
            }

        /// <summary>Create geometry type for a B-spline curve.</summary>
        /// <remarks>Always check for member of type IBsplineCurveConstruction.</remarks>
        public override
        IBsplineCurveConstruction NewBsplineCurve ()
            {
            // Returns null, so Bspline.ConvertToBspline cannot build a curve through a factory
            // that behaves like this one.
            return null;
            }

        /// <summary>Create geometry type for an arc, possibly belliptical.</summary>
        /// <remarks>Always check for member of type ICircularArc.</remarks>
        public override
        ICircularArc NewCircularArc (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("cicle radius.")] double radius,
            [Description ("Angle (in xy plane) from x axis to start.")] Angle startAngle,
            [Description ("Angle (in xy plane) from start to end.")] Angle sweepAngle
            )
            {
            // Arc arguments are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a Spiral primitive .</summary>
        /// <remarks>Always check for member of type ISpiralConstruction.</remarks>
        public override
        ISpiralConstruction NewSpiral ()
            {
            // Returns null; spirals are not created here.
            return null;
            }

        /// <summary>Create geometry type with clothoid form for a transition Spiral primitive .</summary>
        /// <remarks>Always check for member of type ITransitionSpiralConstruction.</remarks>
        public override
        ITransitionSpiralConstruction NewTransitionSpiral ()
            {
            // Returns null; transition spirals are not created here.
            return null;
            }

        /// <summary>Create geometry type for a descriptor for a CurvePrimitive as an open (non database)curve .</summary>
        /// <remarks>Always check for member of type IPrimitiveCurveReferenceConstruction.</remarks>
        public override
        IPrimitiveCurveReferenceConstruction NewPrimitiveCurveReference ()
            {
            // Returns null; primitive curve references are not created here.
            return null;
            }

        /// <summary>Create geometry type for an elliptic arc.</summary>
        /// <remarks>Always check for member of type IEllipticArc.</remarks>
        public override
        IEllipticArc NewEllipticArc (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("radius on X axis of local system.")] double radiusA,
            [Description ("radius on Y axis of local system.")] double radiusB,
            [Description ("Parametric angle of start point.")] Angle startAngle,
            [Description ("Parametric angle of end point.")] Angle sweepAngle
            )
            {
            // Elliptic arc arguments are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a simple line segment between two points.</summary>
        /// <remarks>Always check for member of type ILineSegment.</remarks>
        public override
        ILineSegment NewLineSegment (
            [Description ("Start coordinates.")] DPoint3d startPoint,
            [Description ("End coordinates.")] DPoint3d endPoint
            )
            {
            // Both end points are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a linestring.</summary>
        /// <remarks>Always check for member of type ILineStringConstruction.</remarks>
        public override
        ILineStringConstruction NewLineString ()
            {
            // Returns null; linestrings are not created here.
            return null;
            }
        /// <summary>Create geometry type for a smooth curve through given points.</summary>
        /// <remarks>Always check for member of type IInterpolatingCurve.</remarks>
        public override
        IInterpolatingCurveConstruction NewInterpolatingCurve ()
            {
            // Returns null, so no interpolating curve can be built for ConvertToBspline from this
            // factory.
            return null;
            }

        /// <summary>Create geometry type for a collection of single-valued surface patches (e.g. bilinear, quad, parametric) that are treated as a single surface.</summary>
        /// <remarks>Always check for member of type IAdjacentSurfacePatchesConstruction.</remarks>
        public override
        IAdjacentSurfacePatchesConstruction NewAdjacentSurfacePatches ()
            {
            // Returns null; surface patch collections are not created here.
            return null;
            }

        /// <summary>Create geometry type for a parametric surface patch bounded by u and v ranges.</summary>
        /// <remarks>Always check for member of type IParametricSurfacePatchConstruction.</remarks>
        public override
        IParametricSurfacePatchConstruction NewParametricSurfacePatch ()
            {
            // Returns null; parametric patches are not created here.
            return null;
            }

        /// <summary>Create geometry type for a polygon.</summary>
        /// <remarks>Always check for member of type IPolygonConstruction.</remarks>
        public override
        IPolygonConstruction NewPolygon ()
            {
            // Returns null; polygons are not created here.
            return null;
            }

        /// <summary>Create geometry type for a filled circle.</summary>
        /// <remarks>Always check for member of type ICircularDisk.</remarks>
        public override
        ICircularDisk NewCircularDisk (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("radius in local xy plane.")] double radius
            )
            {
            // Disk placement and radius are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a filled ellipse.</summary>
        /// <remarks>Always check for member of type IEllipticDisk.</remarks>
        public override
        IEllipticDisk NewEllipticDisk (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("x direction radius in local xy plane.")] double radiusA,
            [Description ("y direction radius in local xy plane.")] double radiusB
            )
            {
            // Both radii are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a surface formed by sweeping a curve.</summary>
        /// <remarks>Always check for member of type ISurfaceBySweptCurveConstruction.</remarks>
        public override
        ISurfaceBySweptCurveConstruction NewSurfaceBySweptCurve ()
            {
            // Returns null; swept-curve surfaces are not created here.
            return null;
            }

        /// <summary>Create geometry type for a surface patch determined by three or four boundary curves</summary>
        /// <remarks>Always check for member of type ISurfacePatchConstruction.</remarks>
        public override
        ISurfacePatchConstruction NewSurfacePatch ()
            {
            // Returns null; boundary-curve patches are not created here.
            return null;
            }

        /// <summary>Create geometry type for a complex patch (probably NURBS).</summary>
        /// <remarks>Always check for member of type IBsplineSurfaceConstruction.</remarks>
        public override
        IBsplineSurfaceConstruction NewBsplineSurface ()
            {
            // Returns null; B-spline surfaces are not created here.
            return null;
            }

        /// <summary>Create geometry type for an indexed mesh.</summary>
        /// <remarks>Always check for member of type IIndexedMeshConstruction.</remarks>
        public override
        IIndexedMeshConstruction NewIndexedMesh ()
            {
            // Returns null; indexed meshes are not created here.
            return null;
            }


        /// <summary>Create geometry type for a rectangular box or frustum.</summary>
        /// <remarks>Always check for member of type IBlock.</remarks>
        public override
        IBlock NewBlock (
            [Description ("Origin and orientation")] IPlacement placement,
            [Description ("Corner points in local coordinates")] DPoint3d cornerA,
            [Description ("Opposite corner point in local coordinates")] DPoint3d cornerB,
            [Description ("true for closed ends")] bool bSolidFlag
            )
            {
            // Corner points and the solid flag are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a circular cone or frustum.</summary>
        /// <remarks>Always check for member of type ICircularCone.</remarks>
        public override
        ICircularCone NewCircularCone (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("height along z axis")] double height,
            [Description ("radius in xy plane at origin.")] double radiusA,
            [Description ("radius parallel to xy plane at opposite end")] double radiusB,
            [Description ("true for closed caps")] bool bSolidFlag
            )
            {
            // Cone dimensions are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a circular cylinder.</summary>
        /// <remarks>Always check for member of type ICircularCylinder.</remarks>
        public override
        ICircularCylinder NewCircularCylinder (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("height along z axis")] double height,
            [Description ("radius in xy plane.")] double radius,
            [Description ("true for closed caps")] bool bSolidFlag
            )
            {
            // Cylinder dimensions are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a solid formed by sweeping a surface.</summary>
        /// <remarks>Always check for member of type ISolidBySweptSurfaceConstruction.</remarks>
        public override
        ISolidBySweptSurfaceConstruction NewSolidBySweptSurface ()
            {
            // Returns null; swept-surface solids are not created here.
            return null;
            }

        /// <summary>Create geometry type for a skewed (off axis base) cone or frustum.</summary>
        /// <remarks>Always check for member of type ISkewedCone.</remarks>
        public override
        ISkewedCone NewSkewedCone (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("center at final cross section")] DPoint3d centerB,
            [Description ("radius in xy plane at origin.")] double radiusA,
            [Description ("radius parallel to xy plane at centerB")] double radiusB,
            [Description ("true for closed caps")] bool bSolidFlag
            )
            {
            // Skewed cone arguments are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a sphere.</summary>
        /// <remarks>Always check for member of type ISphere.</remarks>
        public override
        ISphere NewSphere (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("Sphere radius.")] double radius
            )
            {
            // Sphere arguments are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a swept solid elbow with circle profile.</summary>
        /// <remarks>Always check for member of type ITorusPipe.</remarks>
        public override
        ITorusPipe NewTorusPipe (
            [Description ("Center and orientation")] IPlacement placement,
            [Description ("Elbow radius")] double radiusA,
            [Description ("Pipe radius")] double radiusB,
            [Description ("Start angle in xy plane")] Angle startAngle,
            [Description ("Sweep angle in xy plane")] Angle sweepAngle,
            [Description ("true for closed caps")] bool bSolidFlag
            )
            {
            // Torus pipe arguments are ignored and null is returned.
            return null;
            }

        /// <summary>Create geometry type for a shelled (negative offset) embedded solid.</summary>
        /// <remarks>Always check for member of type IShelledSolidConstruction.</remarks>
        public override
        IShelledSolidConstruction NewShelledSolid ()
            {
            // Returns null; shelled solids are not created here.
            return null;
            }

        /// <summary>Create geometry type for a shared group. </summary>
        /// <remarks>Always check for member of type ISharedGroupDefConstruction.</remarks>
        public override
        ISharedGroupDefConstruction NewSharedGroupDef ()
            {
            // Returns null; shared group definitions are not created here.
            return null;
            }

        /// <summary>Create geometry type for a general group. </summary>
        /// <remarks>Always check for member of type IGroupConstruction.</remarks>
        public override
        IGroupConstruction NewGroup ()
            {
            // Returns null; general groups are not created here.
            return null;
            }

        /// <summary>Create geometry type for a group containing just curve primitives.</summary>
        /// <remarks>Always check for member of type ICurveGroupConstruction.</remarks>
        public override
        ICurveGroupConstruction NewCurveGroup ()
            {
            // Returns null; curve groups are not created here.
            return null;
            }

        /// <summary>Create geometry type for a group containing just point primitives.</summary>
        /// <remarks>Always check for member of type IPointGroupConstruction.</remarks>
        public override
        IPointGroupConstruction NewPointGroup ()
            {
            // Returns null; point groups are not created here.
            return null;
            }

        /// <summary>Create geometry type for a group containing just surface primitives.</summary>
        /// <remarks>Always check for member of type ISurfaceGroupConstruction.</remarks>
        public override
        ISurfaceGroupConstruction NewSurfaceGroup ()
            {
            // Returns null; surface groups are not created here.
            return null;
            }

        /// <summary>Create geometry type for a general group containing just solid and Boolean primitives.</summary>
        /// <remarks>Always check for member of type ISolidGroupConstruction.</remarks>
        public override
        ISolidGroupConstruction NewSolidGroup ()
            {
            // Returns null; solid groups are not created here.
            return null;
            }

        /// <summary>Create geometry type for a boolean operation with 2 or more solids.</summary>
        /// <remarks>Always check for member of type IOperationConstruction.</remarks>
        public override
        IOperationConstruction NewOperation ()
            {
            // Returns null; boolean operations are not created here.
            return null;
            }

        /// <summary>Create geometry type for vector attached to a point.</summary>
        /// <remarks>Always check for member of type IVector.</remarks>
        public override
        IVector NewVector (
            [Description ("Reference point")] DPoint3d xyz,
            [Description ("Vector data")] DVector3d vector
            )
            {
            // Point and vector are ignored and null is returned.
            return null;
            }

        }
    }
