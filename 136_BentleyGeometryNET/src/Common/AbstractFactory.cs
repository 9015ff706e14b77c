/*
 * Declares a geometry factory in which subclasses supply every construction primitive, and the
 * base class adds convenience builders and conversion helpers on top. The abstract methods come in
 * two kinds. Some take full parameter lists and return a finished primitive; others take no
 * parameters and return an empty construction object. Each concrete overload gets such a
 * construction object from its abstract twin, pushes scalars through its Set methods and sequences
 * through its Add methods, then returns that same object if ValidateConstruction succeeds, or null
 * otherwise. The remaining helpers convert between related forms: arc or ellipse, segment or
 * point, and torus placement or frame. They also run remapping by passing a handler that holds
 * this factory to DispatchToDDHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;

namespace Bentley.GeometryNET.Common
{
	/// <summary>
	/// Declares no fields of its own; the base-class helpers keep their working state in local
	/// variables and in the construction objects they request.
	/// </summary>
	public abstract class AbstractFactory
	{
    #region construction per GeomAPI_NET
    /// <summary>
    /// Called here by NewLineSegmentOrCoordinate only for segments of nonzero length, and by
    /// RemapForRailCurveComparison with the start point at the world origin.
    /// </summary>
    public
    abstract ILineSegment NewLineSegment
    (
    [Description("Start coordinates.")] DPoint3d startPoint,
    [Description("End coordinates.")] DPoint3d endPoint
    );

    /// <summary>
    /// Used here by NewCircularOrEllipticArc, by ExtractBoundary for circular disks (start zero,
    /// sweep a full turn) and by RemapForRailCurveComparison (radius 1, start zero).
    /// </summary>
    public
    abstract ICircularArc NewCircularArc
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("cicle radius.")]		Double radius,
    [Description("Angle (in xy plane) from x axis to start.")] Angle startAngle,
    [Description("Angle (in xy plane) from start to end.")] Angle sweepAngle
    );

    /// <summary>
    /// Base and top rectangles share the vectorX and vectorY directions and differ only in origin
    /// and size, so unequal base and top sizes give a tapered box.
    /// </summary>
    public
    abstract IDgnBox NewDgnBox
    (
    [Description("origin of base rectangle")] DPoint3d baseOrigin,
    [Description("origin of top rectangle")] DPoint3d topOrigin,
    [Description("direction of rectangle X edge")] DVector3d vectorX,
    [Description("direction of rectangle Y edge")] DVector3d vectorY,
    [Description("x size at base")] Double baseX,
    [Description("y size at base")] Double baseY,
    [Description("x size at top")] Double topX,
    [Description("y size at top")] Double topY,
    [Description("true for closed ends")] Boolean capped
    );

    /// <summary>
    /// Separate equator and polar radii let this describe a spheroid; the start latitude and
    /// latitude sweep cut it between two planes, and capped chooses whether those cuts are closed.
    /// </summary>
    public
    abstract IDgnSphere NewDgnSphere
    (
    [Description("sphere center")] DPoint3d center,
    [Description("vector to equator")] DVector3d vectorX,
    [Description("vector to north pole")]	DVector3d vectorZ,
    [Description("equator radius")] Double radiusXY,
    [Description("polar radius")] Double radiusZ,
    [Description("latitude for start cut plane")] Angle startLatitude,
    [Description("latitude sweep to end cut plane")] Angle latitudeSweep,
    [Description("true for closed ends")] Boolean capped
    );

    /// <summary>
    /// Both cross sections use the same vectorX/vectorY pair, so they are parallel circles whose
    /// centers may be offset from each other, unlike NewCircularCone whose second section lies
    /// along the placement z axis.
    /// </summary>
    public
    abstract IDgnCone NewDgnCone
    (
    [Description("center at cross section A")] DPoint3d centerA,
    [Description("center at cross section B")] DPoint3d centerB,
    [Description("x vector for cross sections")] DVector3d vectorX,
    [Description("y vector for cross sections")] DVector3d vectorY,
    [Description("radius at section A")] Double radiusA,
    [Description("radius at section B")] Double radiusB,
    [Description("true for closed ends")] Boolean capped
    );

    /// <summary>
    /// Unlike NewTorusPipe, this form has no start angle: where the sweep starts is carried by the
    /// direction of vectorX. GetDgnTorusPipe and GetTorusPipe below convert between the two forms.
    /// </summary>
    public
    abstract IDgnTorusPipe NewDgnTorusPipe
    (
    [Description("center of major circle")] DPoint3d center,
    [Description("Direction from center to pipe entry")] DVector3d vectorX,
    [Description("Perpendicular direction in major circle plane")] DVector3d vectorY,
    [Description("major circle radius")] double majorRadius,
    [Description("minor circle radius")] double minorRadius,
    [Description("major circle sweep angle")] Angle sweepAngle,
    [Description("true for closed ends")] Boolean capped
    );

    /// <summary>
    /// The two corners are opposite corners in the placement's local coordinates, so the block
    /// edges follow the placement axes.
    /// </summary>
    public
    abstract IBlock NewBlock
    (
    [Description("Origin and orientation")] IPlacement placement,
    [Description("Corner points in local coordinates")] DPoint3d cornerA,
    [Description("Opposite corner point in local coordinates")] DPoint3d cornerB,
    [Description("true for closed ends")] Boolean bSolidFlag
    );

    public
    abstract ICircularCone NewCircularCone
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("height along z axis")] Double height,
    [Description("radius in xy plane at origin.")] Double radiusA,
    [Description("radius parallel to xy plane at opposite end")] Double radiusB,
    [Description("true for closed caps")] Boolean bSolidFlag
    );

    public
    abstract ICircularCylinder NewCircularCylinder
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("height along z axis")] Double height,
    [Description("radius in xy plane.")] Double radius,
    [Description("true for closed caps")] Boolean bSolidFlag
    );

    public
    abstract ICircularDisk NewCircularDisk
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("radius in local xy plane.")] Double radius
    );

    /// <summary>
    /// NewLineSegmentOrCoordinate falls back to this when a segment has exactly zero length.
    /// </summary>
    public
    abstract ICoordinate NewCoordinate
    (
    [Description("Point coordinates.")] DPoint3d xyz
    );

    /// <summary>
    /// The angles are parametric, not geometric, so with unequal radii the start point does not lie
    /// at startAngle measured from the local x axis. NewCircularOrEllipticArc and
    /// ExtractBoundary(IEllipticDisk) call this.
    /// </summary>
    public
    abstract IEllipticArc NewEllipticArc
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("radius on X axis of local system.")]  Double radiusA,
    [Description("radius on Y axis of local system.")]  Double radiusB,
    [Description("Parametric angle of start point.")]  Angle startAngle,
    [Description("Parametric angle of end point.")]    Angle sweepAngle
    );

    public
    abstract IEllipticDisk NewEllipticDisk
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("x direction radius in local xy plane.")] Double radiusA,
    [Description("y direction radius in local xy plane.")] Double radiusB
    );

    /// <summary>
    /// The justification is forwarded as a raw integer code; this class gives no meaning to its
    /// values.
    /// </summary>
    public
    abstract ISingleLineText NewSingleLineText
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("text string.")]String textString,
    [Description("Font Name")]String fontName,
    [Description("character width.")]Double characterXSize,
    [Description("character height.")]Double characterYSize,
    [Description("Justification code..")]Int32 justification
    );

    public
    abstract ISkewedCone NewSkewedCone
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("center at final cross section")] DPoint3d centerB,
    [Description("radius in xy plane at origin.")] Double radiusA,
    [Description("radius parallel to xy plane at centerB")] Double radiusB,
    [Description("true for closed caps")] Boolean bSolidFlag
    );

    public
    abstract ISphere NewSphere
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("Sphere radius.")] Double radius
    );

    /// <summary>
    /// radiusA is the elbow (major) radius and radiusB the pipe (minor) radius, the same roles
    /// radiusA and radiusB have in GetDgnTorusPipe and GetTorusPipe.
    /// </summary>
    public
    abstract ITorusPipe NewTorusPipe
    (
    [Description("Center and orientation")] IPlacement placement,
    [Description("Elbow radius")] Double radiusA,
    [Description("Pipe radius")] Double radiusB,
    [Description("Start angle in xy plane")] Angle startAngle,
    [Description("Sweep angle in xy plane")] Angle sweepAngle,
    [Description("true for closed caps")] Boolean bSolidFlag
    );

    public
    abstract IVector NewVector
    (
    [Description("Reference point")] DPoint3d xyz,
    [Description("Vector data")] DVector3d vector
    );

    #region JustAdded2010
    /// <summary>
    /// Each parameterless method below returns an empty construction object. The same-named
    /// overloads further down fill it and validate it, and ExtractBoundary also uses NewLineString
    /// and NewCurveChain directly.
    /// </summary>
    public
    abstract IIndexedMeshConstruction NewIndexedMesh();

    public
    abstract IAdjacentSurfacePatchesConstruction NewAdjacentSurfacePatches();

    public
    abstract IBsplineCurveConstruction NewBsplineCurve();

    public
    abstract IBsplineSurfaceConstruction NewBsplineSurface();

    public
    abstract ICurveChainConstruction NewCurveChain();

    public
    abstract ICurveGroupConstruction NewCurveGroup();

    public
    abstract ICurveReferenceConstruction NewCurveReference();

    public
    abstract IGroupConstruction NewGroup();

    public
    abstract IInterpolatingCurveConstruction NewInterpolatingCurve();

    public
    abstract ILineStringConstruction NewLineString();

    public
    abstract IOperationConstruction NewOperation();

    public
    abstract IParametricSurfacePatchConstruction NewParametricSurfacePatch();

    public
    abstract IPointChainConstruction NewPointChain();

    public
    abstract IPointGroupConstruction NewPointGroup();

    public
    abstract IPolygonConstruction NewPolygon();

    public
    abstract IPrimitiveCurveReferenceConstruction NewPrimitiveCurveReference();

    public
    abstract ISharedGroupDefConstruction NewSharedGroupDef();

    public
    abstract ISharedGroupInstanceConstruction NewSharedGroupInstance();

    public
    abstract IShelledSolidConstruction NewShelledSolid();

    public
    abstract ISolidBySweptSurfaceConstruction NewSolidBySweptSurface();

    public
    abstract ISolidByRuledSweepConstruction NewSolidByRuledSweep();

    public
    abstract ISurfaceByRuledSweepConstruction NewSurfaceByRuledSweep();

    public
    abstract ISolidGroupConstruction NewSolidGroup();

    public
    abstract ISpiralConstruction NewSpiral();

    public
    abstract ISurfaceBySweptCurveConstruction NewSurfaceBySweptCurve();

    public
    abstract ISurfaceGroupConstruction NewSurfaceGroup();

    public
    abstract ISurfacePatchConstruction NewSurfacePatch();

    public
    abstract ITransformedGeometryConstruction NewTransformedGeometry();

    public
    abstract IDgnExtrusionConstruction NewDgnExtrusion();

    public
    abstract IDgnRotationalSweepConstruction NewDgnRotationalSweep();

    public
    abstract IDgnRuledSweepConstruction NewDgnRuledSweep();

    public
    abstract ITransitionSpiralConstruction NewTransitionSpiral();

    public
    abstract IDgnCurveVectorConstruction NewDgnCurveVector();

    /// <summary>
    /// Builds a mesh from parallel data streams; the index sequences refer into the matching value
    /// sequences, and each stream may be empty.
    /// </summary>
    public IIndexedMesh
        NewIndexedMesh
        (
        IEnumerable<DPoint3d> xyzEnum,
        IEnumerable<int> coordIndexEnum,
		IEnumerable<DPoint2d> uvEnum,
		IEnumerable<int> paramIndexEnum,
		IEnumerable<DVector3d> normalEnum,
		IEnumerable<int> normalIndexEnum,
		IEnumerable<DVector3d> colorEnum,
		IEnumerable<int> colorIndexEnum
        )
    {
        IIndexedMeshConstruction construction = NewIndexedMesh();

        // The eight sequences are consumed one after another, each completely before the next.
        // Coordinates, then coordinate indices, then parameters, normals and colors, each followed
        // by its indices, reach the builder in that order. A null sequence makes foreach throw
        // NullReferenceException before validation runs.
        foreach (DPoint3d xyz in xyzEnum)
        construction.AddCoord(xyz);
        foreach (int index in coordIndexEnum)
        construction.AddCoordIndex(index);
		foreach (DPoint2d uv in uvEnum)
			construction.AddParam(uv);
		foreach (int index in paramIndexEnum)
			construction.AddParamIndex(index);
		foreach (DVector3d value in normalEnum)
			construction.AddNormal(value);
		foreach (int index in normalIndexEnum)
			construction.AddNormalIndex(index);
		foreach (DVector3d color in colorEnum)
			construction.AddColor(color);
		foreach (int index in colorIndexEnum)
			construction.AddColorIndex(index);

        // The validated builder itself is returned as the mesh; on failure the partly filled
        // builder is dropped and the caller gets null.
        return construction.ValidateConstruction() ? construction : null;
        }

    public IAdjacentSurfacePatches
        NewAdjacentSurfacePatches
        (
        IEnumerable<ISurfacePatch> patchEnum
        )
    {
        IAdjacentSurfacePatchesConstruction construction = NewAdjacentSurfacePatches();

        // Patches are added in enumeration order; an empty sequence adds nothing and leaves the
        // outcome to ValidateConstruction.
        foreach(ISurfacePatch p in patchEnum)
        construction.AddPatch(p);

        return construction.ValidateConstruction()?construction:null;
        }

    public IBsplineCurve
        NewBsplineCurve
        (
        Int32 order,
        Boolean closed,
        IEnumerable<DPoint3d> controlPointEnum,
        IEnumerable<Double> weightEnum,
        IEnumerable<Double> knotEnum
        )
    {
        IBsplineCurveConstruction construction = NewBsplineCurve();

        // Order and closure are set before any control point, weight or knot is added.
        construction.SetOrder(order);
        construction.SetClosed(closed);

        foreach(DPoint3d xyz in controlPointEnum)
            construction.AddControlPoint(xyz);
        // Weights and knots are appended independently of the control points. This method compares
        // none of the three counts and leaves that to ValidateConstruction.
        foreach(Double w in weightEnum)
            construction.AddWeight(w);
        foreach(Double knot in knotEnum)
            construction.AddKnot(knot);

        IBsplineCurve result = construction.ValidateConstruction()?construction:null;

        return result;
    }

    public IBsplineSurface
        NewBsplineSurface
        (
        Int32 orderU,
        Boolean closedU,
        Int32 numUControlPoint,
        Int32 orderV,
        Boolean closedV,
        Int32 numVControlPoint,
        IEnumerable<DPoint3d> controlPointEnum,
        IEnumerable<Double> weightEnum,
        IEnumerable<Double> knotUEnum,
        IEnumerable<Double> knotVEnum
        )
    {
        IBsplineSurfaceConstruction construction = NewBsplineSurface();

        construction.SetOrderU(orderU);
        construction.SetClosedU(closedU);
        // The flat controlPointEnum carries no grid shape of its own, so the U and V counts set
        // here are the only grid dimensions this method gives the builder.
        construction.SetNumUControlPoint(numUControlPoint);
        construction.SetOrderV(orderV);
        construction.SetClosedV(closedV);
        construction.SetNumVControlPoint(numVControlPoint);

        foreach(DPoint3d p in controlPointEnum)
        construction.AddControlPoint(p);
        foreach(Double p in weightEnum)
        construction.AddWeight(p);
        // U and V knots go to separate lists, each filled from its own sequence.
        foreach(Double p in knotUEnum)
        construction.AddKnotU(p);
        foreach(Double p in knotVEnum)
        construction.AddKnotV(p);

        IBsplineSurface result = construction.ValidateConstruction()?construction:null;

        return result;
    }

    public ICurveChain
        NewCurveChain
        (
        IEnumerable<IPrimitiveCurve> curveEnum
        )
    {
        ICurveChainConstruction construction = NewCurveChain();

        // Curves keep their enumeration order.
        foreach(IPrimitiveCurve c in curveEnum)
        construction.AddCurve(c);

        return construction.ValidateConstruction()?construction:null;
    }

    public ICurveGroup
        NewCurveGroup
        (
        IEnumerable<ICurve> curveEnum
        )
    {
        ICurveGroupConstruction construction = NewCurveGroup();

        foreach(ICurve c in curveEnum)
        construction.AddCurve(c);

        return construction.ValidateConstruction()?construction:null;
    }

    public ICurveReference
        NewCurveReference
        (
        Boolean reversed,
        ICurve parentCurve
        )
    {
        ICurveReferenceConstruction construction = NewCurveReference();

        // Only the reversal flag and the parent curve are passed; the parent object is handed over
        // as given.
        construction.SetReversed(reversed);
        construction.SetParentCurve(parentCurve);

        return construction.ValidateConstruction()?construction:null;
    }

    public IGroup
        NewGroup
        (
        IEnumerable<IGeometry> memberEnum
        )
    {
        IGroupConstruction construction = NewGroup();

        // Members are added as given, in enumeration order, with no filtering by geometry type.
        foreach(IGeometry m in memberEnum)
        construction.AddMember(m);

        return construction.ValidateConstruction()?construction:null;
    }

    public
    IInterpolatingCurve NewInterpolatingCurve
        (
        Int32 endConditionCode,
        Int32 knotCode,
        DVector3d startVector,
        DVector3d endVector,
        IEnumerable<DPoint3d> PointEnum,
        IEnumerable<Double> KnotEnum
        )
    {
        IInterpolatingCurveConstruction construction = NewInterpolatingCurve();

        // Both codes are forwarded as raw integers; their meaning belongs to the builder, not to
        // this method.
        construction.SetEndConditionCode(endConditionCode);
        construction.SetKnotCode(knotCode);
        construction.SetStartVector(startVector);
        construction.SetEndVector(endVector);

        // Interpolation points and knots are appended in enumeration order after the end
        // conditions have been set.
        foreach(DPoint3d p in PointEnum)
        construction.AddPoint(p);
        foreach(Double k in KnotEnum)
        construction.AddKnot(k);

        IInterpolatingCurve result = construction.ValidateConstruction()?construction:null;

        return result;
    }

    public ILineString
        NewLineString
        (
        IEnumerable<DPoint3d> PointEnum
        )
    {
        ILineStringConstruction construction = NewLineString();

        // Points are added in order; consecutive duplicates are passed on unchanged.
        foreach(DPoint3d p in PointEnum)
        construction.AddPoint(p);

        return construction.ValidateConstruction()?construction:null;
    }

    public
    IOperation NewOperation
        (
        String name,
        IEnumerable<IGeometry> memberEnum
        )
    {
        IOperationConstruction construction = NewOperation();

        // The name is set before any member is added.
        construction.SetName(name);

        foreach (IGeometry g in memberEnum)
        construction.AddMember(g);

        return construction.ValidateConstruction()?construction:null;
    }

    public
    IParametricSurfacePatch NewParametricSurfacePatch
        (
        LoopType loopType ,
        IParametricSurface surface,
        IEnumerable<ICurveChain> loopEnum
        )
    {
        IParametricSurfacePatchConstruction construction = NewParametricSurfacePatch();

        // Loop type and surface are set before the curve chains are appended in enumeration order.
        construction.SetLoopType(loopType);
        construction.SetSurface(surface);

        foreach(ICurveChain loop in loopEnum)
        construction.AddCurveChain(loop);

        return construction.ValidateConstruction()?construction:null;
    }

    public IPointChain
        NewPointChain
        (
        IEnumerable<ISinglePoint> PointEnum
        )
    {
        IPointChainConstruction construction = NewPointChain();

        // Points are added in enumeration order.
        foreach(ISinglePoint p in PointEnum)
        construction.AddPoint(p);

        return construction.ValidateConstruction()?construction:null;
    }

    public IPointGroup
        NewPointGroup
        (
        IEnumerable<IPoint> memberEnum
        )
    {
        IPointGroupConstruction construction = NewPointGroup();

        // Members are added in enumeration order.
        foreach(IPoint c in memberEnum)
        construction.AddMember(c);

        return construction.ValidateConstruction()?construction:null;
    }

    public IPolygon
        NewPolygon
        (
        IEnumerable<DPoint3d> pointEnum
        )
    {
        IPolygonConstruction construction = NewPolygon();

        // Points are added as given, in order.
        foreach(DPoint3d p in pointEnum)
        construction.AddPoint(p);

        return construction.ValidateConstruction()?construction:null;
    }

    public IPrimitiveCurveReference
        NewPrimitiveCurveReference
        (
        Boolean reversed,
        IPrimitiveCurve parentCurve
        )
    {
        IPrimitiveCurveReferenceConstruction construction = NewPrimitiveCurveReference();

        // Same pattern as NewCurveReference, but restricted to a primitive parent curve.
        construction.SetReversed(reversed);
        construction.SetParentCurve(parentCurve);

        return construction.ValidateConstruction()?construction:null;
    }

    public ISharedGroupDef
        NewSharedGroupDef
        (
        String name,
        IGeometry geometry
        )
    {
        ISharedGroupDefConstruction construction = NewSharedGroupDef();

        // The definition pairs a name string with geometry, and NewSharedGroupInstance below takes
        // that kind of name plus a transform.
        construction.SetName(name);
        construction.SetGeometry(geometry);

        return construction.ValidateConstruction()?construction:null;
    }

    public ISharedGroupInstance
        NewSharedGroupInstance
        (
        String sharedGroupName,
        DTransform3d transform
        )
    {
        // An instance built here carries only a name string and a transform, not geometry of its
        // own.
        ISharedGroupInstanceConstruction construction = NewSharedGroupInstance();

        construction.SetSharedGroupName(sharedGroupName);
        construction.SetTransform(transform);

        return construction.ValidateConstruction()?construction:null;
    }

    public IShelledSolid
        NewShelledSolid
        (
        ISurface BoundingSurface
        )
    {
        IShelledSolidConstruction construction = NewShelledSolid();

        // The single bounding surface is the only input.
        construction.SetBoundingSurface(BoundingSurface);

        return construction.ValidateConstruction()?construction:null;
    }

    public ISolidBySweptSurface
        NewSolidBySweptSurface
    (
        ISurface baseGeometry ,
        ICurve railCurve
    )
    {
        ISolidBySweptSurfaceConstruction construction = NewSolidBySweptSurface();

        // The base geometry is a surface here, whereas NewSurfaceBySweptCurve takes a curve as its
        // base.
        construction.SetBaseGeometry(baseGeometry);
        construction.SetRailCurve(railCurve);

        return construction.ValidateConstruction()?construction:null;
    }

    public ISolidByRuledSweep
        NewSolidByRuledSweep
        (
        IEnumerable<ISweepable> SectionEnum
        )
    {
        ISolidByRuledSweepConstruction construction = NewSolidByRuledSweep();

        // Sections are added in enumeration order.
        foreach(ISweepable o in SectionEnum)
        construction.AddSection(o);

        return construction.ValidateConstruction()?construction:null;
    }

    public ISurfaceByRuledSweep
        NewSurfaceByRuledSweep
        (
        IEnumerable<ISweepable> SectionEnum
        )
    {
        ISurfaceByRuledSweepConstruction construction = NewSurfaceByRuledSweep();

        // Same inputs as NewSolidByRuledSweep; only the builder type differs.
        foreach(ISweepable o in SectionEnum)
        construction.AddSection(o);

        return construction.ValidateConstruction()?construction:null;
    }


    public ISolidGroup
        NewSolidGroup
        (
        IEnumerable<ISolid> solidEnum
        )
    {
        ISolidGroupConstruction construction = NewSolidGroup();

        // Solids are added in enumeration order.
        foreach(ISolid c in solidEnum)
        construction.AddSolid(c);

        return construction.ValidateConstruction()?construction:null;
    }

    public ISpiral
        NewSpiral
    (
        String spiralType,
        DPoint3d startPoint,
        Angle startBearing,
        Double startCurvature,
        DPoint3d endPoint,
        Angle endBearing,
        Double endCurvature,
        IGeometry geometry
    )
    {
        ISpiralConstruction construction = NewSpiral();

        // All eight values are set unconditionally, and the geometry argument is passed through as
        // given.
        construction.SetSpiralType(spiralType);
        construction.SetStartPoint(startPoint);
        construction.SetStartBearing(startBearing);
        construction.SetStartCurvature(startCurvature);
        construction.SetEndPoint(endPoint);
        construction.SetEndBearing(endBearing);
        construction.SetEndCurvature(endCurvature);
        construction.SetGeometry(geometry);

        return construction.ValidateConstruction()?construction:null;
    }

    public ISurfaceBySweptCurve
    NewSurfaceBySweptCurve
    (
        ICurve baseGeometry,
        ICurve railCurve
    )
    {
        ISurfaceBySweptCurveConstruction construction = NewSurfaceBySweptCurve();

        // Base curve and rail curve are both set before validation.
        construction.SetBaseGeometry(baseGeometry);
        construction.SetRailCurve(railCurve);

        return construction.ValidateConstruction()?construction:null;
    }

    public ISurfaceGroup
    NewSurfaceGroup
    (
        IEnumerable<ISurface> surfaceEnum
    )
    {
        ISurfaceGroupConstruction construction = NewSurfaceGroup();

        // Surfaces are added in enumeration order.
        foreach(ISurface c in surfaceEnum)
        construction.AddSurface(c);

        return construction.ValidateConstruction()?construction:null;
    }

    public
    ISurfacePatch NewSurfacePatch
        (
        ICurveChain exteriorLoop,
        IEnumerable<ICurveChain> holeLoopEnum
        )
    {
        ISurfacePatchConstruction construction = NewSurfacePatch();

        // The exterior loop is set once and each hole loop is appended after it; an empty
        // holeLoopEnum adds no holes.
        construction.SetExteriorLoop(exteriorLoop);

        foreach(ICurveChain c in holeLoopEnum)
        construction.AddHoleLoop(c);

        return construction.ValidateConstruction()?construction:null;
    }

    public ITransformedGeometry
    NewTransformedGeometry
    (
        DTransform3d transform,
        IGeometry geometry
    )
    {
        ITransformedGeometryConstruction construction = NewTransformedGeometry();

        // Transform and geometry are set before validation.
        construction.SetTransform(transform);
        construction.SetGeometry(geometry);

        return construction.ValidateConstruction()? construction:null;
    }

    public IDgnExtrusion
    NewDgnExtrusion
    (
        DVector3d extrusionVector,
        Boolean capped,
        ISweepable baseGeometry
    )
    {
        IDgnExtrusionConstruction construction = NewDgnExtrusion();

        // Extrusion vector, cap flag and base section are all set before validation.
        construction.SetExtrusionVector(extrusionVector);
        construction.SetCapped(capped);
        construction.SetBaseGeometry(baseGeometry);

        return construction.ValidateConstruction()?construction:null;
    }

    public IDgnRotationalSweep
    NewDgnRotationalSweep
    (
        DPoint3d center,
        DVector3d axis,
        Angle sweepAngle,
        Boolean capped,
        ISweepable baseGeometry
    )
    {
        IDgnRotationalSweepConstruction construction = NewDgnRotationalSweep();

        // Center and axis give the rotation line, and the sweep angle gives how far the base is
        // turned about it.
        construction.SetCenter(center);
        construction.SetAxis(axis);
        construction.SetSweepAngle(sweepAngle);
        construction.SetCapped(capped);
        construction.SetBaseGeometry(baseGeometry);

        return construction.ValidateConstruction()?construction:null;
    }

    public IDgnRuledSweep
    NewDgnRuledSweep
    (
        Boolean capped,
        IEnumerable<ISweepable> contourEnum
    )
    {
        IDgnRuledSweepConstruction construction = NewDgnRuledSweep();

        // The cap flag is set before the contours are appended in enumeration order.
        construction.SetCapped(capped);

        foreach(ISweepable c in contourEnum)
        construction.AddContour(c);

        return construction.ValidateConstruction()?construction:null;
    }

    public ITransitionSpiral
    NewTransitionSpiral
    (
        String spiralType,
        IPlacement placement,
        Angle startBearing,
        Double startRadius,
        Angle endBearing,
        Double endRadius,
        Double activeStartFraction,
        Double activeEndFraction,
        IGeometry geometry
    )
        {
        ITransitionSpiralConstruction construction = NewTransitionSpiral();

        construction.SetSpiralType(spiralType);
        construction.SetPlacement(placement);
        construction.SetStartBearing(startBearing);
        construction.SetStartRadius(startRadius);
        construction.SetEndBearing(endBearing);
        construction.SetEndRadius(endRadius);
        // Active start and end fractions are forwarded as given; this method checks no range on
        // them.
        construction.SetActiveStartFraction(activeStartFraction);
        construction.SetActiveEndFraction(activeEndFraction);
        construction.SetGeometry(geometry);

        return construction.ValidateConstruction()?construction:null;
        }

    public IDgnCurveVector
    NewDgnCurveVector
    (
        Int32 boundaryType,
        IEnumerable<IDgnCurveVectorMember> memberEnum
    )
    {
        IDgnCurveVectorConstruction construction = NewDgnCurveVector();

        // boundaryType is a raw integer code forwarded unchanged before the members are appended.
        construction.SetBoundaryType(boundaryType);

        foreach(IDgnCurveVectorMember m in memberEnum)
        construction.AddMember(m);

        return construction.ValidateConstruction()?construction:null;
        }
    #endregion JustAdded2010

    #endregion construction per GeomAPI_NET

    /// <summary>
    /// Resolve an arc to circle or ellipse depending on whether it is circular.
    /// This is the proper preferred factory method to directly create a circular or elliptic arc.
    /// </summary>
    public IPrimitiveCurve NewCircularOrEllipticArc(DEllipse3d arc)
    {
        // FromDEllipse3d fills these outputs, and they are read only when it returns true.
        PlacementZX placement; 
        double xScale, yScale; 
        Angle startAngle, sweepAngle;

        if (PlacementZX.FromDEllipse3d(arc, out placement, out xScale, out yScale, out startAngle, out sweepAngle))
        {
            double primaryAxisRadius;
            DVector3d secondaryAxisDirection;
            // A circular ellipse uses the single radius from IsCircular and ignores the x and y
            // scales. Otherwise the two scales become the elliptic radii. Both branches use the
            // same placement and angles.
            if (arc.IsCircular(out primaryAxisRadius, out secondaryAxisDirection))
                return NewCircularArc(placement, primaryAxisRadius, startAngle, sweepAngle);
            else
                return NewEllipticArc(placement, xScale, yScale, startAngle, sweepAngle);
        }
        // A false return from FromDEllipse3d yields null rather than any arc.
        return null;
    }

    /// <summary>
    /// Turn a DSegment3d into a Coordinate if it has a zero length or into LineSegment otherwise.
    /// </summary>
    public IGeometry NewLineSegmentOrCoordinate(DSegment3d segment)
    {
        // The test is exact. A segment from (1,2,3) to (1,2,3) becomes a coordinate at (1,2,3),
        // but any nonzero length, however tiny, produces a line segment.
        if (segment.Length == 0.0)
            return NewCoordinate(segment.StartPoint);
        else
            return NewLineSegment(segment.StartPoint, segment.EndPoint);
    }

    public static IGeometry RemapToDgn(IGeometry g, AbstractFactory factory)
    {
        // The remapper is built before the null check, so a null g still creates one but returns
        // null without dispatching.
        RemapCGType_PreferDgnType remapper = new RemapCGType_PreferDgnType(factory);
        if (null == g)
            return null;
        // g dispatches itself to the remapper, which may record a replacement; ClaimReplacement(g)
        // then returns what the remapper holds for g.
        g.DispatchToDDHandler(remapper);
        return remapper.ClaimReplacement(g);
    }

    //! Extract the curve which is the cross section boundary sweepable section.
    //! @return the boundary curve of the disk.  A new ICircularArc for full sweep.
    	//! <param name="disk">  Disk to examine.</param>
	//! <returns>A new ICircularArc for full sweep.</returns>
    public  ICurve ExtractBoundary(ICircularDisk disk)
    {
    if (null == disk)
        return null;
    IPlacement placement;
    double radius;
    disk.GetCircularDisk(out placement, out radius);
    // The same placement and radius become a full circle with start angle zero and sweep TWOPI, so
    // the boundary starts on the placement x axis.
    return NewCircularArc(placement, radius, Angle.Zero, Angle.TWOPI);
    }

    //! Extract the curve which is the cross section boundary sweepable section.
    //!    @return the boundary curve of the disk.  A new IEllipticArc for full sweep.
    	//! <param name="disk">  Disk to examine.</param>
	//! <returns>A new IEllipticArc for full sweep.</returns>

    public ICurve
        ExtractBoundary(IEllipticDisk disk)
    {
    if (null == disk)
        return null;
    IPlacement placement;
    double rx, ry;
    disk.GetEllipticDisk(out placement, out rx, out ry);
    // Same as the circular case, using both radii: the ellipse is traced from parametric angle
    // zero through a full turn.
    return NewEllipticArc(placement, rx, ry, Angle.Zero, Angle.TWOPI);
}

    //! Extract the curve which is the boundary of a polygon.
    //!    @return the boundary curve defined by the points in the polygon.  A new ILineString.
    	//! <param name="polygon">  Polygon to examine.</param>
	//! <returns>A new ILineString.</returns>
    public ICurve
        ExtractBoundary(IPolygon polygon)
    {
    // A null polygon skips straight to the final null return.
    if (null != polygon)
        {
        ILineStringConstruction cons = NewLineString ();
        // Points are copied in the order Points() yields them; no closing point is appended in
        // this method.
        foreach (DPoint3d xyz in polygon.Points())
            cons.AddPoint(xyz);
        // If the copied points fail validation, the builder is discarded and null is returned.
        if (cons.ValidateConstruction())
            return cons;
        }
    return null;
    }

    //! Extract the curve which is the boundary of a composite curve vector.
    //!    @return the single member curve, or a new ICurveChain of all members.
    	//! <param name="cv">  Curve vector to examine.</param>
	//! <returns>The single member curve, or a new ICurveChain of all members.</returns>
    public ICurve
        ExtractBoundary(IDgnCurveVector cv)
    {
    if (null == cv)
        return null;
    // With exactly one member, that member is returned itself rather than wrapped in a chain; the
    // loop returns on its first iteration.
    if (1 == cv.GetMemberCount())
        {
        // If Members() yields nothing despite a count of one, the loop ends and control falls
        // through to return null.
        foreach (IPrimitiveCurve primitive in cv.Members ())
            return primitive;
        }
    else
        {
        // Zero or several members go into a new chain in their listed order; with zero members,
        // the outcome is left to ValidateConstruction.
        ICurveChainConstruction cons = NewCurveChain ();
        foreach (IPrimitiveCurve primitive in cv.Members ())
            cons.AddCurve (primitive);
        if (cons.ValidateConstruction ())
            return cons;
        }
    return null;
    }

    //! Convert produce content of DgnTorusPipe from a given ITorusPipe
    	//! <param name="cgTorusPipe">  source geometry</param>
	//! <param name="center"> (Out) Center of major circle.</param>
	//! <param name="vectorX"> (Out) X axis of circle, rotated to the start angle.</param>
	//! <param name="vectorY">  (Out) Y axis of circle, rotated to the start angle.</param>
	//! <param name="radiusA"> (Out) major circle radius.</param>
	//! <param name="radiusB"> (Out) minor circle radius.</param>
	//! <param name="sweepAngle"> (Out) Sweep from start to end.</param>
	//! <param name="capped">  (Out) true if the torus is capped</param>
	//! <returns>true if the solid has enough information to return the data.</returns>
    public static Boolean
        GetDgnTorusPipe(ITorusPipe cgTorusPipe, out DPoint3d center, out DVector3d vectorX, out DVector3d vectorY, out Double radiusA, out Double radiusB, out Angle sweepAngle, out Boolean capped)
    {
    if (null != cgTorusPipe)
        {
        DVector3d vectorZ;
        IPlacement placement;
        Angle startAngle;
        // GetTorusPipe assigns the radii, sweep and cap flag here. If the frame step then fails,
        // the reset block below overwrites them all with defaults.
        cgTorusPipe.GetTorusPipe(out placement, out radiusA, out radiusB, out startAngle, out sweepAngle, out capped);

        // vectorZ is discarded because the Dgn form keeps only the normalized X and Y directions
        // and the center.
        if (placement.GetNormalizedFrame(out center, out vectorX, out vectorY, out vectorZ))
            {
            // A nonzero start angle is folded into the frame by rotating vectorX and vectorY
            // together by that angle within their plane. vectorX then points at the sweep start,
            // and sweepAngle alone describes the arc. A near-zero angle skips the rotation.
            if (!startAngle.IsNearZero)
                DVector3d.GivensRotationInPlace(ref vectorX, ref vectorY, startAngle.Cos, startAngle.Sin);
            return true;
            }
        }
    // Every out parameter must be assigned before returning, so on the failure path all of them
    // receive zero or default values and false is returned.
    center = new DPoint3d();
    vectorX = new DVector3d();
    vectorY = new DVector3d();
    radiusA = 0.0;
    radiusB = 0.0;
    sweepAngle = new Angle();
    capped = false;
    return false;
    }

    //! Extract the content of a TorusPipe from a given IDgnTorusPipe.
    	//! <param name="cgDgnTorusPipe">  source geometry</param>
	//! <param name="placement" > (Out) origin and orientation</param>
	//! <param name="radiusA" > (Out) major circle radius </param>
	//! <param name="radiusB" >  (Out) minor circle radius</param>
	//! <param name="startAngle" > (Out) sweep start angle </param>
	//! <param name="sweepAngle"> (Out) sweep angle </param>
	//! <param name="capped">  (Out) cap flag</param>
	//! <returns>true if the source geometry is present.</returns>
    public static Boolean
        GetTorusPipe
        (
        [Description("source geometry")]    IDgnTorusPipe cgDgnTorusPipe,
        [Description("Center and orientation")]
        out IPlacement placement,
        [Description("Elbow radius")]
        out Double radiusA,
        [Description("Pipe radius")]
        out Double radiusB,
        [Description("Start angle in xy plane")]
        out Angle startAngle,
        [Description("Sweep angle in xy plane")]
        out Angle sweepAngle,
        [Description("true for closed caps")]
        out Boolean capped
        )

    {
    if (null != cgDgnTorusPipe)
        {
        DPoint3d center;
        DVector3d X;
        DVector3d Y;
        // The Dgn form yields a center and two axis vectors; its start position is already encoded
        // in the direction of X.
        cgDgnTorusPipe.GetDgnTorusPipe(out center, out X, out Y, out radiusA, out radiusB, out sweepAngle, out capped);
        // Because X already marks where the sweep begins, it becomes the placement's X axis and
        // startAngle is fixed at zero. A torus with a 30° start passed through GetDgnTorusPipe and
        // then back through here comes out with a 0° start and a placement X rotated by that 30°.
        placement = PlacementZX.FromOriginXY(center, X, Y);
        startAngle = Angle.Zero;
        return true;
        }
    // On a null source the placement is null and every other out value is zero or default, so
    // callers must check the return value before using them.
    placement = null;
    radiusA = 0.0;
    radiusB = 0.0;
    startAngle = new Angle();
    sweepAngle = new Angle();
    capped = false;
    return false;
    }

    //! Create required strong types if necessary
    	//! <param name="g">  source geometry.</param>
	//! <param name="factory">  factory for creating replacement</param>
	//! <returns>geometry with substitution made, if necessary.</returns>
    public static IGeometry
        RemapToStrongCGType(IGeometry g, AbstractFactory factory)
    {
    // Same pattern as RemapToDgn, but with the handler for required strong types; a null g returns
    // null without dispatching.
    DDHandlers_RemapToStrongCGType remapper = new DDHandlers_RemapToStrongCGType(factory);
    if (null == g)
        return null;
    g.DispatchToDDHandler(remapper);
    return remapper.ClaimReplacement(g);
    }

    //! Remap geometry for coordinate comparison
    	//! <param name="g">  source geometry.</param>
	//! <param name="factory">  factory for creating replacement</param>
	//! <returns>geometry with substitution made, if necessary.</returns>
    public static IGeometry
        RemapForCoordinateComparison(IGeometry g, AbstractFactory factory)
    {
    // Same pattern again, with the handler for coordinate comparison.
    DDHandlers_RemapForCoordinateComparison remapper = new DDHandlers_RemapForCoordinateComparison(factory);
    if (null == g)
        return null;
    g.DispatchToDDHandler(remapper);
    return remapper.ClaimReplacement(g);
}



    //! Remap rail curves as needed.
    //! <br>Line -- revise to a LineSegment with the same direction and length, starting at the origin.
    //! <br>Circular Arc -- revise to a unit circular arc with zero start angle and the same sweep, centered on the plane through the origin.
    	//! <param name="geometry">  source geometry</param>
	//! <returns>substituted geometry</returns>
    public ICurve RemapForRailCurveComparison(ICurve geometry)
    {
    // The as operator gives null for any other type, including a null geometry, so each test falls
    // through to the next.
    ILineSegment lineSegment = geometry as ILineSegment;
    if (null != lineSegment)
        {
        DPoint3d pointA, pointB;
        lineSegment.GetLineSegment(out pointA, out pointB);
        // Translates the segment so it starts at the world origin while keeping its direction and
        // length: (5,0,0)-(5,3,4) becomes (0,0,0)-(0,3,4).
        return NewLineSegment(DPoint3d.Zero, DPoint3d.Zero + pointB - pointA);
        }

    ICircularArc arc = geometry as ICircularArc;
    if (null != arc)
        {
        IPlacement placement;
        double radius;
        Angle startAngle, sweepAngle;
        arc.GetCircularArc(out placement, out radius, out startAngle, out sweepAngle);
        DPoint3d origin;
        DVector3d vectorX, vectorY, vectorZ;
        if (placement.GetNormalizedFrame(out origin, out vectorX, out vectorY, out vectorZ))
            {
            // Subtracts the component of origin along vectorZ, which moves the center into the
            // parallel plane through the world origin. With vectorZ (0,0,1) and origin (2,3,7),
            // the dot product is 7 and the new center is (2,3,0).
            DPoint3d newOrigin = origin - vectorZ * vectorZ.DotVectorToTarget(DPoint3d.Zero, origin);
            // The normal is passed first and the x direction second. The original radius and start
            // angle are dropped, so arcs that differ only in those compare alike, while sweep,
            // plane orientation and the in-plane center offset are kept.
            PlacementZX placementZX = new PlacementZX(newOrigin, vectorZ, vectorX);
            return NewCircularArc(placementZX, 1.0, Angle.Zero, sweepAngle);
            }
        }
    // Other curve types, and arcs whose frame cannot be normalized, are returned unchanged as the
    // same object.
    return geometry;
    }
}
}
