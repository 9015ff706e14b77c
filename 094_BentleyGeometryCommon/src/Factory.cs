namespace Bentley.Geometry.Common
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Bentley.Geometry;

    /// <summary>
    /// This rule class serves as a proxy factory implementation.
    /// One may create a subclassed implementation for a more specific constructions.
    /// </summary>
    public class Factory : NullFactory
    {
        /// <summary>
        /// Holds the shared default factory. It starts as null and is filled on the first read of
        /// DefaultFactory, so no Factory instance exists until some caller asks for the default.
        /// Code inside this class that reads this field directly, rather than going through the
        /// property, can see null before that first read.
        /// </summary>
        static private AbstractFactory sDefaultFactory; 
        /// <summary>
        /// Gets the default factory that is used when a factory is not explicitly supplied.
        /// </summary>
        static public AbstractFactory DefaultFactory
            {
            // Callers get the same instance on every read once it has been created. Anything that
            // depends on the default factory's identity, such as comparing it to a caller's
            // factory, relies on this property handing back that stored object rather than a fresh
            // one each time.
            get {
                // The instance is built lazily on the first read. The static field is checked for
                // null on every access, and a Factory is constructed only when nothing is stored
                // yet.
                if (null == sDefaultFactory)
                    sDefaultFactory = new Factory ();
                // The value returned is typed as AbstractFactory, but the object created here is
                // always a Factory. Callers that receive the default get these concrete
                // constructions: PointChain, CircularArc, Block and the rest listed below.
                return sDefaultFactory;
                }
            }

        /// <summary>
        /// If the caller's factory is not specified then resolve the factory interface to the default
        /// factory, otherwise return the caller supplied factory
        /// </summary>
        static public AbstractFactory ResolveFactory (AbstractFactory callerFactory)
            {
            // A non-null factory from the caller always takes priority, even if it is some other
            // AbstractFactory subclass. The caller's choice of constructions therefore overrides
            // this class's choice, and the factory is returned unchanged without being wrapped.
            if (null != callerFactory)
                return callerFactory;
            // Only a null argument falls through to the default. Calling ResolveFactory(null)
            // therefore creates the shared instance if it does not exist yet, and every later null
            // argument resolves to that same object.
            return DefaultFactory;
            }

        /// <summary>
        /// Creates a PointChain instance.
        /// </summary>
        /// <returns>A new PointChain instance.</returns>
        public override IPointChainConstruction NewPointChain () {return new PointChain();}

        /// <summary>
        /// Creates a SharedGroupInstance instance.
        /// </summary>
        /// <returns>A new SharedGroupInstance instance.</returns>
        public override ISharedGroupInstanceConstruction NewSharedGroupInstance () {return new SharedGroupInstance();}

        /// <summary>
        /// Creates a TransformedGeometry instance.
        /// </summary>
        /// <returns>A new TransformedGeometry instance.</returns>
        public override ITransformedGeometryConstruction NewTransformedGeometry () {return new TransformedGeometry();}

        /// <summary>
        /// Creates a coordinate instance
        /// </summary>
        /// <param name="xyz">Point coordinates.</param>
        /// <returns>A coordinate instance.</returns>
        public override ICoordinate NewCoordinate ([Description("Point coordinates.")] DPoint3d xyz)
            {return new Coordinate(xyz);}

        /// <summary>
        /// Creates a SingleLineText instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="textString">text string.</param>
        /// <param name="fontName">Font Name</param>
        /// <param name="characterXSize">character width.</param>
        /// <param name="characterYSize">character height.</param>
        /// <param name="justification">Justification code..</param>
        /// <returns>A SingleLineText instance.</returns>
        public override ISingleLineText NewSingleLineText ([Description("Center and orientation")] IPlacement placement, [Description("text string.")] string textString, [Description("Font Name")] string fontName, [Description("character width.")] double characterXSize, [Description("character height.")] double characterYSize, [Description("Justification code..")] int justification)
            {return new SingleLineText (placement, textString, fontName, characterXSize, characterYSize, justification);}

        /// <summary>
        /// Create a CurveReference.
        /// </summary>
        /// <returns>A new CurveReference.</returns>
        public override ICurveReferenceConstruction NewCurveReference () {return new CurveReference();}

        /// <summary>
        /// Create a CurveChain.
        /// </summary>
        /// <returns>A new CurveChain.</returns>
        public override ICurveChainConstruction NewCurveChain () {return new CurveChain();}

        /// <summary>
        /// Creates a BsplineCurve instance.
        /// </summary>
        /// <returns>A new BsplineCurve instance.</returns>
        public override IBsplineCurveConstruction NewBsplineCurve () {return new BsplineCurve();}

        /// <summary>
        /// Create a circular ARc instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="radius">cicle radius.</param>
        /// <param name="startAngle">Angle (in xy plane) from x axis to start.</param>
        /// <param name="sweepAngle">Angle (in xy plane) from start to end.</param>
        /// <returns>A circular arc instance.</returns>
        public override ICircularArc NewCircularArc ([Description("Center and orientation")] IPlacement placement, [Description("cicle radius.")] double radius, [Description("Angle (in xy plane) from x axis to start.")] Angle startAngle, [Description("Angle (in xy plane) from start to end.")] Angle sweepAngle)
                {return new CircularArc (placement, radius, startAngle, sweepAngle);}

        /// <summary>
        /// Create a Spiral.
        /// </summary>
        /// <returns>A new Spiral.</returns>
        public override ISpiralConstruction NewSpiral () {return new Spiral();}

        /// <summary>
        /// Create a TransitionSpiral.
        /// </summary>
        /// <returns>A new TransitionSpiral.</returns>
        public override ITransitionSpiralConstruction NewTransitionSpiral () {return new TransitionSpiral();}
                                                       
        /// <summary>
        /// Create a PrimitiveCurveReference.
        /// </summary>
        /// <returns>A new PrimitiveCurveReference.</returns>
        public override IPrimitiveCurveReferenceConstruction NewPrimitiveCurveReference () {return new PrimitiveCurveReference();}

            /// <summary>
        /// Creates a EllipticArc instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="radiusA">radius on X axis of local system.</param>
        /// <param name="radiusB">radius on Y axis of local system.</param>
        /// <param name="startAngle">Parametric angle of start point.</param>
        /// <param name="sweepAngle">Parametric angle of end point.</param>
        /// <returns>A EllipticArc instance.</returns>
        public override IEllipticArc NewEllipticArc ([Description("Center and orientation")] IPlacement placement, [Description("radius on X axis of local system.")] double radiusA, [Description("radius on Y axis of local system.")] double radiusB, [Description("Parametric angle of start point.")] Angle startAngle, [Description("Parametric angle of end point.")] Angle sweepAngle)
            {return new EllipticArc (placement, radiusA, radiusB, startAngle, sweepAngle);}

        /// <summary>
        /// Creates a LineSegment instance
        /// </summary>
        /// <param name="startPoint">Start coordinates.</param>
        /// <param name="endPoint">End coordinates.</param>
        /// <returns>A LineSegment instance.</returns>
        public override ILineSegment NewLineSegment ([Description("Start coordinates.")] DPoint3d startPoint, [Description("End coordinates.")] DPoint3d endPoint)
                {return new LineSegment (startPoint, endPoint);}

        /// <summary>
        /// Create a LineString.
        /// </summary>
        /// <returns>A new LineString.</returns>
        public override ILineStringConstruction NewLineString () 
            {return new LineString();}

        /// <summary>
        /// Create a InterpolatingCurve.
        /// </summary>
        /// <returns>A new InterpolatingCurve.</returns>
        public override IInterpolatingCurveConstruction NewInterpolatingCurve () {return new InterpolatingCurve();}

        /// <summary>
        /// Create a AdjacentSurfacePatches.
        /// </summary>
        /// <returns>A new AdjacentSurfacePatches.</returns>
        public override IAdjacentSurfacePatchesConstruction NewAdjacentSurfacePatches () {return new AdjacentSurfacePatches();}
        /// <summary>
        /// Create a ParametricSurfacePatch.
        /// </summary>
        /// <returns>A new ParametricSurfacePatch.</returns>
        public override IParametricSurfacePatchConstruction NewParametricSurfacePatch () {return new ParametricSurfacePatch();}

        /// <summary>
        /// Create a Polygon.
        /// </summary>
        /// <returns>A new Polygon.</returns>
        public override IPolygonConstruction NewPolygon () {return new Polygon();}

        /// <summary>
        /// Creates a CircularDisk instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="radius">radius in local xy plane.</param>
        /// <returns>A CircularDisk instance.</returns>
        public override ICircularDisk NewCircularDisk ([Description("Center and orientation")] IPlacement placement, [Description("radius in local xy plane.")] double radius) {return new CircularDisk (placement, radius);}

        /// <summary>
        /// Creates a EllipticDisk instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="radiusA">x direction radius in local xy plane.</param>
        /// <param name="radiusB">y direction radius in local xy plane.</param>
        /// <returns>A EllipticDisk instance.</returns>
        public override IEllipticDisk NewEllipticDisk ([Description("Center and orientation")] IPlacement placement, [Description("x direction radius in local xy plane.")] double radiusA, [Description("y direction radius in local xy plane.")] double radiusB) {return new EllipticDisk (placement, radiusA, radiusB);}
      
        /// <summary>
        /// Create a SurfaceBySweptCurve.
        /// </summary>
        /// <returns>A new SurfaceBySweptCurve.</returns>
        public override ISurfaceBySweptCurveConstruction NewSurfaceBySweptCurve () {return new SurfaceBySweptCurve();}

        /// <summary>
        /// Create a SurfacePatch.
        /// </summary>
        /// <returns>A new SurfacePatch.</returns>
        public override ISurfacePatchConstruction NewSurfacePatch () {return new SurfacePatch();}

        /// <summary>
        /// Create a BsplineSurface.
        /// </summary>
        /// <returns>A new BsplineSurface.</returns>
        public override IBsplineSurfaceConstruction NewBsplineSurface () {return new BsplineSurface();}

        /// <summary>
        /// Create a IndexedMesh.
        /// </summary>
        /// <returns>A new IndexedMesh.</returns>
        public override IIndexedMeshConstruction NewIndexedMesh () {return new IndexedMesh();}

        /// <summary>
        /// Creates a Block instance
        /// </summary>
        /// <param name="placement">Origin and orientation</param>
        /// <param name="cornerA">Corner points in local coordinates</param>
        /// <param name="cornerB">Opposite corner point in local coordinates</param>
        /// <param name="bSolidFlag">true for closed ends</param>
        /// <returns>A block instance.</returns>
        public override IBlock NewBlock ([Description("Origin and orientation")] IPlacement placement, [Description("Corner points in local coordinates")] DPoint3d cornerA, [Description("Opposite corner point in local coordinates")] DPoint3d cornerB, [Description("true for closed ends")] bool bSolidFlag)
                {return new Block (placement, cornerA, cornerB, bSolidFlag);}

        /// <summary>
        /// Creates a CircularCone instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="height">height along z axis</param>
        /// <param name="radiusA">radius in xy plane at origin.</param>
        /// <param name="radiusB">radius parallel to xy plane at opposite end</param>
        /// <param name="bSolidFlag">true for closed caps</param>
        /// <returns>A circularCone instance.</returns>
        public override ICircularCone NewCircularCone ([Description("Center and orientation")] IPlacement placement, [Description("height along z axis")] double height, [Description("radius in xy plane at origin.")] double radiusA, [Description("radius parallel to xy plane at opposite end")] double radiusB, [Description("true for closed caps")] bool bSolidFlag)
                {return new CircularCone (placement, height, radiusA, radiusB, bSolidFlag);}

        /// <summary>
        /// Creates a CircularCylinder instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="height">height along z axis</param>
        /// <param name="radius">radius in xy plane.</param>
        /// <param name="bSolidFlag">true for closed caps</param>
        /// <returns>A circularCone instance.</returns>
        public override ICircularCylinder NewCircularCylinder ([Description("Center and orientation")] IPlacement placement, [Description("height along z axis")] double height, [Description("radius in xy plane.")] double radius, [Description("true for closed caps")] bool bSolidFlag)
                {return new CircularCylinder (placement, height, radius, bSolidFlag);}
        
        /// <summary>
        /// Create a SolidBySweptSurface.
        /// </summary>
        /// <returns>A new SolidBySweptSurface.</returns>
        public override ISolidBySweptSurfaceConstruction NewSolidBySweptSurface () {return new SolidBySweptSurface();}
        
        /// <summary>
        /// Creates a SkewedCone instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="centerB">center at final cross section</param>
        /// <param name="radiusA">radius in xy plane at origin.</param>
        /// <param name="radiusB">radius parallel to xy plane at centerB</param>
        /// <param name="bSolidFlag">true for closed caps</param>
        /// <returns>A circularCone instance.</returns>
        public override ISkewedCone NewSkewedCone ([Description("Center and orientation")] IPlacement placement, [Description("center at final cross section")] DPoint3d centerB, [Description("radius in xy plane at origin.")] double radiusA, [Description("radius parallel to xy plane at centerB")] double radiusB, [Description("true for closed caps")] bool bSolidFlag)
                {return new SkewedCone (placement, centerB, radiusA, radiusB, bSolidFlag);}

        /// <summary>
        /// Creates a Sphere instance
        /// </summary>
        /// <param name="placement">Center and orientation</param>
        /// <param name="radius">Sphere radius.</param>
        /// <returns>A sphere instance.</returns>
        public override ISphere NewSphere ([Description("Center and orientation")] IPlacement placement, [Description("Sphere radius.")] double radius)
            {return new Sphere (placement, radius);}

        /// <summary>
        /// Create a TorusPipe.
        /// </summary>
        /// <returns>A new TorusPipe.</returns>
        public override ITorusPipe NewTorusPipe ([Description("Center and orientation")] IPlacement placement, [Description("Elbow radius")] double radiusA, [Description("Pipe radius")] double radiusB, [Description("Start angle in xy plane")] Angle startAngle, [Description("Sweep angle in xy plane")] Angle sweepAngle, [Description("true for closed caps")] bool bSolidFlag)
                {return new TorusPipe (placement, radiusA, radiusB, startAngle, sweepAngle, bSolidFlag);}

        /// <summary>
        /// Create a ShelledSolid.
        /// </summary>
        /// <returns>A new ShelledSolid.</returns>
        public override IShelledSolidConstruction NewShelledSolid () {return new ShelledSolid();}

        /// <summary>
        /// Create a SharedGroupDef.
        /// </summary>
        /// <returns>A new SharedGroupDef.</returns>
        public override ISharedGroupDefConstruction NewSharedGroupDef () {return new SharedGroupDef();}

        /// <summary>
        /// Creates a Group instance.
        /// </summary>
        /// <returns>A new group instance.</returns>
        public override IGroupConstruction NewGroup () {return new Group();}

        /// <summary>
        /// Create a CurveGroup.
        /// </summary>
        /// <returns>A new CurveGroup.</returns>
        public override ICurveGroupConstruction NewCurveGroup () {return new CurveGroup();}

        /// <summary>
        /// Create a PointGroup.
        /// </summary>
        /// <returns>A new PointGroup.</returns>
        public override IPointGroupConstruction NewPointGroup () {return new PointGroup();}

        /// <summary>
        /// Create a SurfaceGroup.
        /// </summary>
        /// <returns>A new SurfaceGroup.</returns>
        public override ISurfaceGroupConstruction NewSurfaceGroup () {return new SurfaceGroup();}

        /// <summary>
        /// Create a SolidGroup.
        /// </summary>
        /// <returns>A new SolidGroup.</returns>
        public override ISolidGroupConstruction NewSolidGroup () {return new SolidGroup();}

        /// <summary>
        /// Create a Operation.
        /// </summary>
        /// <returns>A new Operation.</returns>
        public override IOperationConstruction NewOperation () {return new Operation();}

        /// <summary>
        /// Creates a vector instance
        /// </summary>
        /// <param name="xyz">Reference point</param>
        /// <param name="vector">Vector data</param>
        /// <returns>A vector instance.</returns>
        public override IVector NewVector ([Description("Reference point")] DPoint3d xyz, [Description("Vector data")] DVector3d vector)
            {return new Vector (xyz, vector);}

        } // class Factory
    } // namespace Bentley.Geometry.Common
