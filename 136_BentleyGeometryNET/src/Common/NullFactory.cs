using System.ComponentModel;
using Bentley.GeometryNET.Basic;
namespace Bentley.GeometryNET.Common
    {
    /// <summary>
    /// Factory used in Bentley.GeometryNET.Structs for default Bentley.GeometryNET.Basic implementation.
    /// </summary>
    public class NullFactory : Bentley.GeometryNET.Common.AbstractFactory
        {
        /// <summary>
        /// Makes a straight "connection" from (possibly moving) point to (possibly moving) point.
        /// </summary>
        public override ILineSegment NewLineSegment
            (
            [Description ("Start coordinates.")]
            DPoint3d startPoint,

            [Description ("End coordinates.")]
            DPoint3d endPoint
            )
            {
            // Both endpoints are passed straight through, start first. Reversing them changes the
            // segment's direction, not its shape.
            return new Bentley.GeometryNET.Common.LineSegment (startPoint, endPoint);
            }

        /// <summary>
        /// Makes a circular arc.
        /// </summary>
        public override ICircularArc NewCircularArc
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("cicle radius.")] 
            double radius, 
            [Description ("Angle (in xy plane) from x axis to start.")] 
            Angle startAngle,
            [Description ("Angle (in xy plane) from start to end.")] 
            Angle sweepAngle
            )
            {
            // The arc is forwarded with placement, radius, start and sweep in the same order as
            // the parameters. The placement reference is passed through, not a new one built here.
            return new Bentley.GeometryNET.Common.CircularArc (placement, radius, startAngle, sweepAngle);
            }


        /// <summary>
        /// Makes a DgnBox and allows specification of whether the figure is a solid.
        /// A dgnBox is a box having one edge lying along a vector from a first "base" rectangle to a second "top" rectangle.  The base and top rectanges may be scaled in two local directions.
        /// </summary>
        public override IDgnBox NewDgnBox
            (
            [Description ("origin of base rectangle")] 
            DPoint3d baseOrigin, 
            [Description ("origin of top rectangle")]  
            DPoint3d topOrigin,
            [Description ("direction of rectangle X edge")]  
            DVector3d vectorX,
            [Description ("direction of rectangle Y edge")]  
            DVector3d vectorY,
            [Description ("x size at base")]  
            double baseX, 
            [Description ("y size at base")]  
            double baseY, 
            [Description ("x size at top")]  
            double topX, 
            [Description ("y size at top")]  
            double topY, 
            [Description ("true for closed ends")]
            bool capped
            )
            {
            // The four sizes are all doubles, so the compiler cannot catch a swapped pair. They
            // must reach the constructor in the order baseX, baseY, topX, topY, matching the
            // parameter list. This factory checks no value of its own; negative or zero sizes go
            // through as given.
            return new Bentley.GeometryNET.Common.DgnBox (baseOrigin, topOrigin, vectorX, vectorY, baseX, baseY, topX, topY, capped);
            }

        /// <summary>
        /// Makes a DgnSphere and allows specification of whether the figure is a solid.
        /// The dgnSphere is a sphere with an ellipse in the XY plane and an ellipse  containing the Z axis with a specified startAngle and sweepAngle.  
        /// This geometric element is equivalent to a general cone.
        /// 
        /// The xy plane is the "equator", and the z axis is the "polar axis".
        /// The sphere radius at the xy plane (that is the "equatorial radius") is a user-specified value for the x radius of the ellipse in a plane containing the x and 
        /// z axes.  The polar radius is the user-specified z radius  of the ellipse.
        /// 
        /// The sphere angles are measured as latitude and longitude angles, with longitude 0 on the forward x axis of the ellipsoid.
        /// </summary>
        public override IDgnSphere NewDgnSphere
            (
            [Description ("sphere center")] 
            DPoint3d center,
            [Description ("vector to equator")]
            DVector3d vectorX,
            [Description ("vector to north pole")]
            DVector3d vectorZ, 
            [Description ("equator radius")] 
            double radiusXY, 
            [Description ("polar radius")] 
            double radiusZ,
            [Description ("latitude for start cut plane")] 
            Angle startLatitude, 
            [Description ("latitude sweep to end cut plane")] 
            Angle latitudeSweep,
            [Description ("true for closed ends")]
            bool capped
            )
            {
            // radiusXY and radiusZ are both doubles, as are the two Angle values, so swapping
            // either pair compiles without error. Keep the order center, vectorX, vectorZ,
            // radiusXY, radiusZ, startLatitude, latitudeSweep, capped. Nothing here checks that
            // vectorX and vectorZ are non-zero or perpendicular.
            return new Bentley.GeometryNET.Common.DgnSphere (center, vectorX, vectorZ, radiusXY, radiusZ, startLatitude, latitudeSweep, capped);
            }


        /// <summary>
        /// Makes a dgn cone from cross section A to cross section B.
        /// The cone axis is defined by centerA and centerB.
        /// </summary>
        public override IDgnCone NewDgnCone
            (
            [Description ("center at cross section A")]
            DPoint3d centerA,
            [Description ("center at cross section B")]
            DPoint3d centerB,
            [Description ("x vector for cross sections")]
            DVector3d vectorX,
            [Description ("y vector for cross sections")]
            DVector3d vectorY,
            [Description ("radius at section A")]
            double radiusA,
            [Description ("radius at section B")]
            double radiusB,
            [Description ("true for closed ends")]
            bool capped
            )
            {
            // radiusA belongs to centerA and radiusB to centerB. Reversing either pair alone flips
            // the taper of the cone while still compiling. No ordering or range check on the radii
            // is made in this factory.
            return new Bentley.GeometryNET.Common.DgnCone (centerA, centerB, vectorX, vectorY, radiusA, radiusB, capped);
            }


        /// <summary>
        /// Makes a dgn torus "pipe" primitive.  
        /// This primitive can be visualized as a "full" or "pie wedge" torus (with "donut hole") that is swept around the major circle of the torus, with all cross sections being normal to the
        /// sweept path.
        /// The normal of the swept material is the unit cross product of the major circle normal with the direction vector (at any point of the sweep).
        /// </summary>
        public override IDgnTorusPipe NewDgnTorusPipe
            (
            [Description ("center of major circle")]
            DPoint3d center,
            [Description ("Direction from center to pipe entry")]
            DVector3d vectorX,
            [Description ("Perpendicular direction in major circle plane")]
            DVector3d vectorY, 
            [Description ("major circle radius")]
            double majorRadius,
            [Description ("minor circle radius")]
            double minorRadius,
            [Description ("major circle sweep angle")]
            Angle sweepAngle,
            [Description ("true for closed ends")]
            bool capped
            )
            {
            // majorRadius comes before minorRadius. Both are doubles, so a swap compiles and
            // silently exchanges the major circle with the pipe cross section. sweepAngle is
            // forwarded unchanged, with no clamping to a full turn.
            return new Bentley.GeometryNET.Common.DgnTorusPipe (center, vectorX, vectorY, majorRadius, minorRadius, sweepAngle, capped);
            }


        /// <summary>
        /// Makes a block and allows specification of whether the figure is a solid.
        /// A block is a canonical 24-vertex vanilla-flavor box.   Each right face has four distinct vertices with the same normal.
        /// Thus if face normals are applied to vertices, the face appears flat shaded.
        /// </summary>
        public override IBlock NewBlock
            (
            [Description("Origin and orientation")]
            IPlacement placement, 
            [Description ("Corner points in local coordinates")]
            DPoint3d cornerA, 
            [Description ("Opposite corner point in local coordinates")]
            DPoint3d cornerB,
            [Description ("true for closed ends")]
            bool bSolidFlag
            )
            {
            // bSolidFlag is forwarded in the last position, as capped is in the Dgn primitives.
            // cornerA and cornerB are passed as given, with no reordering into minimum and maximum
            // corners here.
            return new Bentley.GeometryNET.Common.Block (placement, cornerA, cornerB, bSolidFlag);
            }

        /// <summary>
        /// Makes a conical figure and allows specification of whether the figure is a solid.
        /// </summary>
        public override ICircularCone NewCircularCone
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("height along z axis")]
            double height,
            [Description ("radius in xy plane at origin.")]
            double radiusA,
            [Description ("radius parallel to xy plane at opposite end")]
            double radiusB,
            [Description ("true for closed caps")]
            bool bSolidFlag
            )
            {
            // The height runs along the placement's z axis. radiusA applies at the origin end and
            // radiusB at the far end; all three doubles are passed unchanged.
            return new Bentley.GeometryNET.Common.CircularCone (placement, height, radiusA, radiusB, bSolidFlag);
            }
        /// <summary>
        /// Makes a cylindrical figure and allows specification of whether the figure is a solid.
        /// </summary>
        public override ICircularCylinder NewCircularCylinder
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("height along z axis")]
            double height,
            [Description ("radius in xy plane.")]
            double radius,
            [Description ("true for closed caps")]
            bool bSolidFlag
            )
            {
            // A single radius is used along the whole height. Values are forwarded with no check
            // of their own.
            return new Bentley.GeometryNET.Common.CircularCylinder (placement, height, radius, bSolidFlag);
            }
        /// <summary>
        /// Makes a disk (either flat or edge outline).
        /// </summary>
        public override ICircularDisk NewCircularDisk
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("radius in local xy plane.")]
            double radius
            )
            {
            // The disk takes only a placement and a radius. Orientation comes entirely from the
            // placement.
            return new Bentley.GeometryNET.Common.CircularDisk (placement, radius);
            }

        /// <summary>
        /// Makes a 3d point.
        /// </summary>
        public override ICoordinate NewCoordinate
            (
            [Description ("Point coordinates.")]
            DPoint3d xyz
            )
            {
            // The point is wrapped in a new Coordinate on every call.
            return new Bentley.GeometryNET.Common.Coordinate (xyz);
            }
        /// <summary>
        /// Makes an elliptical arc.
        /// </summary>
        public override IEllipticArc NewEllipticArc
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("radius on X axis of local system.")]
            double radiusA,
            [Description ("radius on Y axis of local system.")]
            double radiusB,
            [Description ("Parametric angle of start point.")]
            Angle startAngle,
            [Description ("Parametric angle of end point.")]
            Angle sweepAngle
            )
            {
            // radiusA lies on the local X axis and radiusB on the local Y axis. The two Angle
            // values are forwarded in the order startAngle, sweepAngle, the same order the
            // constructor receives them.
            return new Bentley.GeometryNET.Common.EllipticArc (placement, radiusA, radiusB, startAngle, sweepAngle);
            }

        /// <summary>
        /// Makes an elliptical disk.
        /// </summary>
        public override IEllipticDisk NewEllipticDisk
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("x direction radius in local xy plane.")]
            double radiusA,
            [Description ("y direction radius in local xy plane.")]
            double radiusB
            )
            {
            // radiusA is the local x radius and radiusB the local y radius, in that order.
            return new Bentley.GeometryNET.Common.EllipticDisk (placement, radiusA, radiusB);
            }
        /// <summary>
        /// Makes a line of text.
        /// </summary>
        public override ISingleLineText NewSingleLineText
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("text string.")]
            string textString,
            [Description ("Font Name")]
            string fontName,
            [Description ("character width.")]
            double characterXSize,
            [Description ("character height.")]
            double characterYSize,
            [Description ("Justification code..")]
            int justification
            )
            {
            // justification is passed as a raw int without range checking, and textString and
            // fontName are forwarded as they are, including null or empty values. The two
            // character sizes are width first, then height.
            return new Bentley.GeometryNET.Common.SingleLineText (placement, textString, fontName, characterXSize, characterYSize, justification);
            }


        /// <summary>
        /// Makes a conical figure and allows specification of whether the figure is a solid.
        /// </summary>
        public override ISkewedCone NewSkewedCone
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("center at final cross section")]
            DPoint3d centerB,
            [Description ("radius in xy plane at origin.")]
            double radiusA,
            [Description ("radius parallel to xy plane at centerB")]
            double radiusB,
            [Description ("true for closed caps")]
            bool bSolidFlag
            )
            {
            // centerB is a point, not a height as in NewCircularCone. radiusA applies at the
            // placement origin and radiusB at centerB.
            return new Bentley.GeometryNET.Basic.SkewedCone (placement, centerB, radiusA, radiusB, bSolidFlag);
            }

        /// <summary>
        /// Makes a spherical figure.
        /// </summary>
        public override ISphere NewSphere
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("Sphere radius.")]
            double radius
            )
            {
            // Orientation comes from the placement. The only size passed is the radius.
            return new Bentley.GeometryNET.Basic.Sphere (placement, radius);
            }
        /// <summary>
        /// Makes a torus (donut or elbow) figure.
        /// The "C axis" is the axis of the major arc.
        /// </summary>
        public override ITorusPipe NewTorusPipe
            (
            [Description ("Center and orientation")]
            IPlacement placement,
            [Description ("Elbow radius")]
            double radiusA,
            [Description ("Pipe radius")]
            double radiusB,
            [Description ("Start angle in xy plane")]
            Angle startAngle,
            [Description ("Sweep angle in xy plane")]
            Angle sweepAngle,
            [Description ("true for closed caps")]
            bool bSolidFlag
            )
            {
            // radiusA is the elbow (major) radius and radiusB the pipe radius, in that order.
            // Unlike NewDgnTorusPipe, the start angle is passed separately and comes before the
            // sweep. Keep both orders when editing the call.
            return new Bentley.GeometryNET.Basic.TorusPipe (placement, radiusA, radiusB, startAngle, sweepAngle, bSolidFlag);
            }

        /// <summary>
        /// Makes a 3d vector with a local origin.
        /// </summary>
        public override IVector NewVector
            (
            [Description ("Reference point")]
            DPoint3d xyz,
            [Description ("Vector data")]
            DVector3d vector
            )
            {
            // The reference point comes first and the direction second; both are forwarded as
            // given.
            return new Bentley.GeometryNET.Basic.Vector (xyz, vector);
            }
        /// <summary>
        /// Makes an indexed mesh construction.
        /// </summary>
        public override IIndexedMeshConstruction NewIndexedMesh()
            {
            // Every call below returns a new, empty construction built with new. Two calls never
            // hand back the same object, so filling one cannot affect another.
            return new Bentley.GeometryNET.Common.IndexedMesh();
            }
        /// <summary>
        /// Makes an adjacent surface patches construction.
        /// </summary>
        public override IAdjacentSurfacePatchesConstruction NewAdjacentSurfacePatches()
            {
            // A fresh, unfilled construction is returned each time.
            return new Bentley.GeometryNET.Basic.AdjacentSurfacePatches();
            }
        /// <summary>
        /// Makes a bspline curve construction.
        /// </summary>
        public override IBsplineCurveConstruction NewBsplineCurve()
            {
            // A fresh, unfilled construction is returned each time.
            return new Bentley.GeometryNET.Basic.BsplineCurve();
            }
        /// <summary>
        /// Makes a bspline surface construction.
        /// </summary>
        public override IBsplineSurfaceConstruction NewBsplineSurface()
            {
            // A fresh, unfilled construction is returned each time.
            return new Bentley.GeometryNET.Basic.BsplineSurface();
            }
        /// <summary>
        /// Makes a curve chain construction.
        /// </summary>
        public override ICurveChainConstruction NewCurveChain()
            {
            // A fresh, unfilled construction is returned each time.
            return new Bentley.GeometryNET.Basic.CurveChain();
            }
        /// <summary>
        /// Makes a curve group construction.
        /// </summary>
        public override ICurveGroupConstruction NewCurveGroup()
            {
            // A fresh, unfilled construction is returned each time.
            return new Bentley.GeometryNET.Basic.CurveGroup();
            }
        /// <summary>
        /// Makes a curve reference construction.
        /// </summary>
        public override ICurveReferenceConstruction NewCurveReference()
            {
            // A fresh, unfilled construction is returned each time.
            return new Bentley.GeometryNET.Basic.CurveReference();
            }
        /// <summary>
        /// Makes a group construction.
        /// </summary>
        public override IGroupConstruction NewGroup()
            {
            // A fresh, unfilled construction is returned each time.
            return new Bentley.GeometryNET.Basic.Group();
            }
        /// <summary>
        /// Makes an interpolating curve construction.
        /// </summary>
        public override IInterpolatingCurveConstruction NewInterpolatingCurve()
            {
            return new Bentley.GeometryNET.Basic.InterpolatingCurve();
            }
        /// <summary>
        /// Makes a line string construction.
        /// </summary>
        public override ILineStringConstruction NewLineString()
            {
            return new Bentley.GeometryNET.Basic.LineString();
            }
        /// <summary>
        /// Makes an operation construction.
        /// </summary>
        public override IOperationConstruction NewOperation()
            {
            return new Bentley.GeometryNET.Basic.Operation();
            }
        /// <summary>
        /// Makes a parametric surface patch construction.
        /// </summary>
        public override IParametricSurfacePatchConstruction NewParametricSurfacePatch()
            {
            return new Bentley.GeometryNET.Basic.ParametricSurfacePatch();
            }
        /// <summary>
        /// Makes a point chain construction.
        /// </summary>
        public override IPointChainConstruction NewPointChain()
            {
            return new Bentley.GeometryNET.Basic.PointChain();
            }
        /// <summary>
        /// Makes a point group construction.
        /// </summary>
        public override IPointGroupConstruction NewPointGroup()
            {
            return new Bentley.GeometryNET.Basic.PointGroup();
            }
        /// <summary>
        /// Makes a polygon construction.
        /// </summary>
        public override IPolygonConstruction NewPolygon()
            {
            return new Bentley.GeometryNET.Basic.Polygon();
            }
        /// <summary>
        /// Makes a primitive curve reference construction.
        /// </summary>
        public override IPrimitiveCurveReferenceConstruction NewPrimitiveCurveReference()
            {
            return new Bentley.GeometryNET.Basic.PrimitiveCurveReference();
            }
        /// <summary>
        /// Makes a shared group def construction.
        /// </summary>
        public override ISharedGroupDefConstruction NewSharedGroupDef()
            {
            // A new definition object is returned on each call, so separate calls give separate
            // definitions.
            return new Bentley.GeometryNET.Basic.SharedGroupDef();
            }
        /// <summary>
        /// Makes a shared group instance construction.
        /// </summary>
        public override ISharedGroupInstanceConstruction NewSharedGroupInstance()
            {
            // A new instance object is returned on each call. It is not linked to any definition
            // at this point.
            return new Bentley.GeometryNET.Basic.SharedGroupInstance();
            }
        /// <summary>
        /// Makes a shelled solid construction.
        /// </summary>
        public override IShelledSolidConstruction NewShelledSolid()
            {
            return new Bentley.GeometryNET.Basic.ShelledSolid();
            }
        /// <summary>
        /// Makes a solid by swept surface construction.
        /// </summary>
        public override ISolidBySweptSurfaceConstruction NewSolidBySweptSurface()
            {
            return new Bentley.GeometryNET.Basic.SolidBySweptSurface();
            }
        /// <summary>
        /// Makes a solid by ruled sweep construction.
        /// </summary>
        public override ISolidByRuledSweepConstruction NewSolidByRuledSweep()
            {
            return new Bentley.GeometryNET.Basic.SolidByRuledSweep();
            }
        /// <summary>
        /// Makes a surface by ruled sweep construction.
        /// </summary>
        public override ISurfaceByRuledSweepConstruction NewSurfaceByRuledSweep()
            {
            return new Bentley.GeometryNET.Basic.SurfaceByRuledSweep();
            }
        /// <summary>
        /// Makes a solid group construction.
        /// </summary>
        public override ISolidGroupConstruction NewSolidGroup()
            {
            return new Bentley.GeometryNET.Basic.SolidGroup();
            }
        /// <summary>
        /// Makes a spiral construction.
        /// </summary>
        public override ISpiralConstruction NewSpiral()
            {
            return new Bentley.GeometryNET.Basic.Spiral();
            }
        /// <summary>
        /// Makes a surface by swept curve construction.
        /// </summary>
        public override ISurfaceBySweptCurveConstruction NewSurfaceBySweptCurve()
            {
            return new Bentley.GeometryNET.Basic.SurfaceBySweptCurve();
            }
        /// <summary>
        /// Makes a surface group construction.
        /// </summary>
        public override ISurfaceGroupConstruction NewSurfaceGroup()
            {
            return new Bentley.GeometryNET.Basic.SurfaceGroup();
            }
        /// <summary>
        /// Makes a surface patch construction.
        /// </summary>
        public override ISurfacePatchConstruction NewSurfacePatch()
            {
            return new Bentley.GeometryNET.Basic.SurfacePatch();
            }
        /// <summary>
        /// Makes a transformed geometry construction.
        /// </summary>
        public override ITransformedGeometryConstruction NewTransformedGeometry()
            {
            return new Bentley.GeometryNET.Basic.TransformedGeometry();
            }
        /// <summary>
        /// Makes a dgn extrusion construction.
        /// </summary>
        public override IDgnExtrusionConstruction NewDgnExtrusion()
            {
            return new Bentley.GeometryNET.Basic.DgnExtrusion();
            }
        /// <summary>
        /// Makes a dgn rotational sweep construction.
        /// </summary>
        public override IDgnRotationalSweepConstruction NewDgnRotationalSweep()
            {
            return new Bentley.GeometryNET.Basic.DgnRotationalSweep();
            }
        /// <summary>
        /// Makes a dgn ruled sweep construction.
        /// </summary>
        public override IDgnRuledSweepConstruction NewDgnRuledSweep()
            {
            return new Bentley.GeometryNET.Basic.DgnRuledSweep();
            }
        /// <summary>
        /// Makes a transition spiral construction.
        /// </summary>
        public override ITransitionSpiralConstruction NewTransitionSpiral()
            {
            return new Bentley.GeometryNET.Basic.TransitionSpiral();
            }
        /// <summary>
        /// Makes a dgn curve vector construction.
        /// </summary>
        public override IDgnCurveVectorConstruction NewDgnCurveVector()
            {
            // A fresh, unfilled construction is returned each time.
            return new Bentley.GeometryNET.Basic.DgnCurveVector();
            }
        }
    }
