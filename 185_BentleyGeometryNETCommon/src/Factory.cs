using System.ComponentModel;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// An implementation of <see cref="AbstractFactory" /> that creates concrete instances of all interfaces.
    /// </summary>
    /// <seealso cref="AbstractFactory" />
    /// <seealso cref="NullFactory" />
    public class Factory : NullFactory
    {
        /// <summary>
        /// Holds the shared default factory. It stays null until DefaultFactory is first read, and
        /// is set only by that getter.
        /// </summary>
        private static AbstractFactory sDefaultFactory;

        /// <summary>
        /// Gets the default factory.
        /// </summary>
        /// <value>
        /// The default factory.
        /// </value>
        public static AbstractFactory DefaultFactory
            {
            // The first read builds a Factory, and later reads return that same instance. A caller
            // that keeps the result shares it with every other caller of DefaultFactory and
            // ResolveFactory.
            get
                {
                // This test and the assignment below are not locked, so the lazy creation is a
                // plain check followed by a set.
                if (null == sDefaultFactory)
                    {
                    // The concrete Factory is built here, not a NullFactory, so the default hands
                    // out real objects from every New method below.
                    sDefaultFactory = new Factory ();
                    }
                return sDefaultFactory;
                }
            }

        /// <summary>
        /// Returns a reference to the specified factory if it is not null, otherwise it
        /// returns a reference to the DefaultFactory.
        /// </summary>
        /// <param name="callerFactory">A reference to an AbstractFactory.</param>
        /// <returns>A reference to the callerFactory if it is not null, otherwise it
        /// returns a reference to DefaultFactory.</returns>
        /// <seealso cref="AbstractFactory"/>
        /// <seealso cref="    Bentley.GeometryNET.Common.Factory.DefaultFactory"/>
        static public AbstractFactory ResolveFactory (AbstractFactory callerFactory)
            {
            // Only null triggers the fallback. Any non-null factory is returned as it is,
            // including a NullFactory, and no checks are made on it.
            if (null != callerFactory)
                {
                return callerFactory;
                }
            // Reading DefaultFactory here creates the shared instance the first time any caller
            // passes null.
            return DefaultFactory;
            }

        /// <summary>
        /// Create an extended data structure.
        /// </summary>
        /// <seealso cref="System.Collections.Hashtable" />
        public System.Collections.Hashtable NewExtendedData ()
            {
            // This method is not an override, so it is reachable only through a reference typed as
            // Factory, not through AbstractFactory. Each call returns a new, empty table, and
            // tables are never shared between calls.
            return new System.Collections.Hashtable ();
            }

        /// <summary>
        /// Create a new instance of PointChain
        /// </summary>
        public override IPointChainConstruction NewPointChain ()
            {
            // The methods that take no arguments return a new instance on every call. Nothing is
            // cached or pooled, so two calls never return the same object.
            return new PointChain ();
            }

        /// <summary>
        /// Create a new instance of SharedGroupInstance
        /// </summary>
        public override ISharedGroupInstanceConstruction NewSharedGroupInstance ()
            {
            return new SharedGroupInstance ();
            }

        /// <summary>
        /// Create a new instance of TransformedGeometry
        /// </summary>
        public override ITransformedGeometryConstruction NewTransformedGeometry ()
            {
            return new TransformedGeometry ();
            }

        /// <summary>
        /// Create a new instance of Coordinate
        /// </summary>
        public override ICoordinate NewCoordinate ([Description ("Point coordinates.")]DPoint3d xyz)
            {
            // The point value is handed to the Coordinate constructor as given. Nothing is checked
            // or converted here.
            return new Coordinate (xyz);
            }

        /// <summary>
        /// Create a new instance of SingleLineText
        /// </summary>
        public override ISingleLineText NewSingleLineText ([Description ("Center and orientation")]IPlacement placement, [Description ("text string.")]string textString, [Description ("Font Name")]string fontName, [Description ("character width.")]double characterXSize, [Description ("character height.")]double characterYSize, [Description ("Justification code..")]int justification)
            {
            // The arguments go to the constructor in the same order as the parameters. Text, font,
            // sizes and the justification code are not checked here, so null or empty strings and
            // zero or negative sizes reach SingleLineText as they are.
            return new SingleLineText (placement, textString, fontName, characterXSize, characterYSize, justification);
            }

        /// <summary>
        /// Create a new instance of Vector
        /// </summary>
        public override IVector NewVector ([Description ("Reference point")]DPoint3d xyz, [Description ("Vector data")]DVector3d vector)
            {
            return new Vector (xyz, vector);
            }

        /// <summary>
        /// Create a new instance of CurveReference
        /// </summary>
        public override ICurveReferenceConstruction NewCurveReference ()
            {
            return new CurveReference ();
            }

        /// <summary>
        /// Create a new instance of CurveChain
        /// </summary>
        public override ICurveChainConstruction NewCurveChain ()
            {
            return new CurveChain ();
            }

        /// <summary>
        /// Create a new instance of BsplineCurve
        /// </summary>
        public override IBsplineCurveConstruction NewBsplineCurve ()
            {
            return new BsplineCurve ();
            }

        /// <summary>
        /// Create a new instance of CircularArc
        /// </summary>
        public override ICircularArc NewCircularArc ([Description ("Center and orientation")]IPlacement placement, [Description ("cicle radius.")]double radius, [Description ("Angle (in xy plane) from x axis to start.")]Angle startAngle, [Description ("Angle (in xy plane) from start to end.")]Angle sweepAngle)
            {
            // The radius and both angles pass straight through. A zero or negative radius, or any
            // sweep value, is left for CircularArc to handle.
            return new CircularArc (placement, radius, startAngle, sweepAngle);
            }

        /// <summary>
        /// Create a new instance of Spiral
        /// </summary>
        public override ISpiralConstruction NewSpiral ()
            {
            return new Spiral ();
            }

        /// <summary>
        /// Create a new instance of TransitionSpiral
        /// </summary>
        public override ITransitionSpiralConstruction NewTransitionSpiral ()
            {
            return new TransitionSpiral ();
            }

        /// <summary>
        /// Create a new instance of PrimitiveCurveReference
        /// </summary>
        public override IPrimitiveCurveReferenceConstruction NewPrimitiveCurveReference ()
            {
            return new PrimitiveCurveReference ();
            }

        /// <summary>
        /// Create a new instance of EllipticArc
        /// </summary>
        public override IEllipticArc NewEllipticArc ([Description ("Center and orientation")]IPlacement placement, [Description ("radius on X axis of local system.")]double radiusA, [Description ("radius on Y axis of local system.")]double radiusB, [Description ("Parametric angle of start point.")]Angle startAngle, [Description ("Parametric angle of end point.")]Angle sweepAngle)
            {
            // The second Angle is forwarded as the sweep argument, keeping the order of the
            // parameter list.
            return new EllipticArc (placement, radiusA, radiusB, startAngle, sweepAngle);
            }

        /// <summary>
        /// Create a new instance of LineSegment
        /// </summary>
        public override ILineSegment NewLineSegment ([Description ("Start coordinates.")]DPoint3d startPoint, [Description ("End coordinates.")]DPoint3d endPoint)
            {
            // Equal start and end points are not rejected here.
            return new LineSegment (startPoint, endPoint);
            }

        /// <summary>
        /// Create a new instance of LineString
        /// </summary>
        public override ILineStringConstruction NewLineString ()
            {
            return new LineString ();
            }

        /// <summary>
        /// Create a new instance of InterpolatingCurve
        /// </summary>
        public override IInterpolatingCurveConstruction NewInterpolatingCurve ()
            {
            return new InterpolatingCurve ();
            }

        /// <summary>
        /// Create a new instance of AdjacentSurfacePatches
        /// </summary>
        public override IAdjacentSurfacePatchesConstruction NewAdjacentSurfacePatches ()
            {
            return new AdjacentSurfacePatches ();
            }

        /// <summary>
        /// Create a new instance of ParametricSurfacePatch
        /// </summary>
        public override IParametricSurfacePatchConstruction NewParametricSurfacePatch ()
            {
            return new ParametricSurfacePatch ();
            }

        /// <summary>
        /// Create a new instance of Polygon
        /// </summary>
        public override IPolygonConstruction NewPolygon ()
            {
            return new Polygon ();
            }

        /// <summary>
        /// Create a new instance of CircularDisk
        /// </summary>
        public override ICircularDisk NewCircularDisk ([Description ("Center and orientation")]IPlacement placement, [Description ("radius in local xy plane.")]double radius)
            {
            // The placement reference is passed on as it is, and null is not checked here.
            return new CircularDisk (placement, radius);
            }

        /// <summary>
        /// Create a new instance of EllipticDisk
        /// </summary>
        public override IEllipticDisk NewEllipticDisk ([Description ("Center and orientation")]IPlacement placement, [Description ("x direction radius in local xy plane.")]double radiusA, [Description ("y direction radius in local xy plane.")]double radiusB)
            {
            // radiusA belongs with the local x direction and radiusB with y. Swapping them in a
            // caller turns the ellipse by a quarter turn in its local plane.
            return new EllipticDisk (placement, radiusA, radiusB);
            }

        /// <summary>
        /// Create a new instance of SurfaceBySweptCurve
        /// </summary>
        public override ISurfaceBySweptCurveConstruction NewSurfaceBySweptCurve ()
            {
            return new SurfaceBySweptCurve ();
            }

        /// <summary>
        /// Create a new instance of SurfaceByRuledSweep
        /// </summary>
        public override ISurfaceByRuledSweepConstruction NewSurfaceByRuledSweep ()
            {
            return new SurfaceByRuledSweep ();
            }

        /// <summary>
        /// Create a new instance of SurfacePatch
        /// </summary>
        public override ISurfacePatchConstruction NewSurfacePatch ()
            {
            return new SurfacePatch ();
            }

        /// <summary>
        /// Create a new instance of BsplineSurface
        /// </summary>
        public override IBsplineSurfaceConstruction NewBsplineSurface ()
            {
            return new BsplineSurface ();
            }

        /// <summary>
        /// Create a new instance of IndexedMesh
        /// </summary>
        public override IIndexedMeshConstruction NewIndexedMesh ()
            {
            return new IndexedMesh ();
            }

        /// <summary>
        /// Create a new instance of DgnCurveVector
        /// </summary>
        public override IDgnCurveVectorConstruction NewDgnCurveVector ()
            {
            return new DgnCurveVector ();
            }

        /// <summary>
        /// Create a new instance of Block
        /// </summary>
        public override IBlock NewBlock ([Description ("Origin and orientation")]IPlacement placement, [Description ("Corner points in local coordinates")]DPoint3d cornerA, [Description ("Opposite corner point in local coordinates")]DPoint3d cornerB, [Description ("true for closed ends")]bool bSolidFlag)
            {
            // The corner points are forwarded without being sorted, so cornerA does not have to be
            // the minimum corner here.
            return new Block (placement, cornerA, cornerB, bSolidFlag);
            }

        /// <summary>
        /// Create a new instance of CircularCone
        /// </summary>
        public override ICircularCone NewCircularCone ([Description ("Center and orientation")]IPlacement placement, [Description ("height along z axis")]double height, [Description ("radius in xy plane at origin.")]double radiusA, [Description ("radius parallel to xy plane at opposite end")]double radiusB, [Description ("true for closed caps")]bool bSolidFlag)
            {
            // radiusA is the radius at the origin and radiusB the radius at the far end. The same
            // order applies to SkewedCone and DgnCone below, and swapping them flips the taper.
            return new CircularCone (placement, height, radiusA, radiusB, bSolidFlag);
            }

        /// <summary>
        /// Create a new instance of CircularCylinder
        /// </summary>
        public override ICircularCylinder NewCircularCylinder ([Description ("Center and orientation")]IPlacement placement, [Description ("height along z axis")]double height, [Description ("radius in xy plane.")]double radius, [Description ("true for closed caps")]bool bSolidFlag)
            {
            return new CircularCylinder (placement, height, radius, bSolidFlag);
            }

        /// <summary>
        /// Create a new instance of SolidBySweptSurface
        /// </summary>
        public override ISolidBySweptSurfaceConstruction NewSolidBySweptSurface ()
            {
            return new SolidBySweptSurface ();
            }

        /// <summary>
        /// Create a new instance of SolidByRuledSweep
        /// </summary>
        public override ISolidByRuledSweepConstruction NewSolidByRuledSweep ()
            {
            return new SolidByRuledSweep ();
            }

        /// <summary>
        /// Create a new instance of SkewedCone
        /// </summary>
        public override ISkewedCone NewSkewedCone ([Description ("Center and orientation")]IPlacement placement, [Description ("center at final cross section")]DPoint3d centerB, [Description ("radius in xy plane at origin.")]double radiusA, [Description ("radius parallel to xy plane at centerB")]double radiusB, [Description ("true for closed caps")]bool bSolidFlag)
            {
            // centerB is forwarded as a point in its own right, not as a height, so the axis does
            // not have to follow the placement z axis.
            return new SkewedCone (placement, centerB, radiusA, radiusB, bSolidFlag);
            }

        /// <summary>
        /// Create a new instance of Sphere
        /// </summary>
        public override ISphere NewSphere ([Description ("Center and orientation")]IPlacement placement, [Description ("Sphere radius.")]double radius)
            {
            return new Sphere (placement, radius);
            }

        /// <summary>
        /// Create a new instance of TorusPipe
        /// </summary>
        public override ITorusPipe NewTorusPipe ([Description ("Center and orientation")]IPlacement placement, [Description ("Elbow radius")]double radiusA, [Description ("Pipe radius")]double radiusB, [Description ("Start angle in xy plane")]Angle startAngle, [Description ("Sweep angle in xy plane")]Angle sweepAngle, [Description ("true for closed caps")]bool bSolidFlag)
            {
            // radiusA is the elbow radius and radiusB the pipe radius. They are forwarded in that
            // order and are not compared with each other here.
            return new TorusPipe (placement, radiusA, radiusB, startAngle, sweepAngle, bSolidFlag);
            }

        /// <summary>
        /// Create a new instance of ShelledSolid
        /// </summary>
        public override IShelledSolidConstruction NewShelledSolid ()
            {
            return new ShelledSolid ();
            }

        /// <summary>
        /// Create a new instance of DgnBox
        /// </summary>
        public override IDgnBox NewDgnBox ([Description ("origin of base rectangle")]DPoint3d baseOrigin, [Description ("origin of top rectangle")]DPoint3d topOrigin, [Description ("direction of rectangle X edge")]DVector3d vectorX, [Description ("direction of rectangle Y edge")]DVector3d vectorY, [Description ("x size at base")]double baseX, [Description ("y size at base")]double baseY, [Description ("x size at top")]double topX, [Description ("y size at top")]double topY, [Description ("true for closed ends")]bool capped)
            {
            // Nine arguments are forwarded by position. Several share the same type (two points,
            // two vectors and four doubles), so reordering parameters here or in DgnBox would
            // still compile but would produce the wrong solid.
            return new DgnBox (baseOrigin, topOrigin, vectorX, vectorY, baseX, baseY, topX, topY, capped);
            }

        /// <summary>
        /// Create a new instance of DgnSphere
        /// </summary>
        public override IDgnSphere NewDgnSphere ([Description ("sphere center")]DPoint3d center, [Description ("vector to equator")]DVector3d vectorX, [Description ("vector to north pole")]DVector3d vectorZ, [Description ("equator radius")]double radiusXY, [Description ("polar radius")]double radiusZ, [Description ("latitude for start cut plane")]Angle startLatitude, [Description ("latitude sweep to end cut plane")]Angle latitudeSweep, [Description ("true for closed ends")]bool capped)
            {
            // The two vectors and two radii are passed by position. vectorX goes with radiusXY and
            // vectorZ goes with radiusZ.
            return new DgnSphere (center, vectorX, vectorZ, radiusXY, radiusZ, startLatitude, latitudeSweep, capped);
            }

        /// <summary>
        /// Create a new instance of DgnCone
        /// </summary>
        public override IDgnCone NewDgnCone ([Description ("center at cross section A")]DPoint3d centerA, [Description ("center at cross section B")]DPoint3d centerB, [Description ("x vector for cross sections")]DVector3d vectorX, [Description ("y vector for cross sections")]DVector3d vectorY, [Description ("radius at section A")]double radiusA, [Description ("radius at section B")]double radiusB, [Description ("true for closed ends")]bool capped)
            {
            // Section A data comes before section B data in both the point and the radius
            // arguments, and the two must stay matched.
            return new DgnCone (centerA, centerB, vectorX, vectorY, radiusA, radiusB, capped);
            }

        /// <summary>
        /// Create a new instance of DgnTorusPipe
        /// </summary>
        public override IDgnTorusPipe NewDgnTorusPipe ([Description ("center of major circle")]DPoint3d center, [Description ("Direction from center to pipe entry")]DVector3d vectorX, [Description ("Perpendicular direction in major circle plane")]DVector3d vectorY, [Description ("major circle radius")]double majorRadius, [Description ("minor circle radius")]double minorRadius, [Description ("major circle sweep angle")]Angle sweepAngle, [Description ("true for closed ends")]bool capped)
            {
            // There is no start angle here, unlike NewTorusPipe. The sweep is forwarded alone and
            // starts from vectorX.
            return new DgnTorusPipe (center, vectorX, vectorY, majorRadius, minorRadius, sweepAngle, capped);
            }

        /// <summary>
        /// Create a new instance of DgnExtrusion
        /// </summary>
        public override IDgnExtrusionConstruction NewDgnExtrusion ()
            {
            return new DgnExtrusion ();
            }

        /// <summary>
        /// Create a new instance of DgnRotationalSweep
        /// </summary>
        public override IDgnRotationalSweepConstruction NewDgnRotationalSweep ()
            {
            return new DgnRotationalSweep ();
            }

        /// <summary>
        /// Create a new instance of DgnRuledSweep
        /// </summary>
        public override IDgnRuledSweepConstruction NewDgnRuledSweep ()
            {
            return new DgnRuledSweep ();
            }
        /// <summary>
        /// Create a new instance of SharedGroupDef
        /// </summary>
        public override ISharedGroupDefConstruction NewSharedGroupDef ()
            {
            return new SharedGroupDef ();
            }

        /// <summary>
        /// Create a new instance of Group
        /// </summary>
        public override IGroupConstruction NewGroup ()
            {
            return new Group ();
            }

        /// <summary>
        /// Create a new instance of CurveGroup
        /// </summary>
        public override ICurveGroupConstruction NewCurveGroup ()
            {
            return new CurveGroup ();
            }

        /// <summary>
        /// Create a new instance of PointGroup
        /// </summary>
        public override IPointGroupConstruction NewPointGroup ()
            {
            return new PointGroup ();
            }

        /// <summary>
        /// Create a new instance of SurfaceGroup
        /// </summary>
        public override ISurfaceGroupConstruction NewSurfaceGroup ()
            {
            return new SurfaceGroup ();
            }

        /// <summary>
        /// Create a new instance of SolidGroup
        /// </summary>
        public override ISolidGroupConstruction NewSolidGroup ()
            {
            return new SolidGroup ();
            }

        /// <summary>
        /// Create a new instance of Operation
        /// </summary>
        public override IOperationConstruction NewOperation ()
            {
            return new Operation ();
            }
        }
    }
