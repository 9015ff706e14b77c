/*
 * Declares the shared geometry vocabulary: IGeometry at the root, empty marker interfaces that
 * sort geometry into points, curves, surfaces, solids and aggregates, and one read interface for
 * each concrete kind. Many kinds come in up to four parts: a reader of counts and enumerations, a
 * Construction interface that extends that reader with Set and Add calls plus
 * ValidateConstruction, a GetIndexedData reader of single entries by index, and a SetIndexedData
 * writer that extends nothing. Curve evaluation sits apart, in IBoundedParametricCurve and
 * IExtensibleParametricCurve. GeometryProxy in this document hands these out either as the
 * geometry itself or as a proxy built from the geometry's read interfaces. Points, vectors and
 * transforms travel as value types, and coordinate frames travel through IPlacement.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Bentley.Collections;

namespace Bentley.Geometry.Common
{
    /// <summary>
    /// Reader callback that turns the current XML node into an object, with extra parameters passed
    /// through.
    /// </summary>
    public delegate object D_Deserializer (System.Xml.XmlReader reader, IExtendedParameters parameters);

    /** The root of all common geometry; NativeGeometry exposes the object behind it. */
    public interface IGeometry : IExtendable
    {
        /// <summary>
        /// GeometryProxy in this document forwards this value only from a client that is a
        /// NullGeometry and returns null for any other client.
        /// </summary>
        object NativeGeometry { get; }
    }

    /** Geometry that is one or more points. */
    public interface IPoint : IGeometry { }
    /** Geometry placed at a single point. */
    public interface ISinglePoint : IPoint { }
    /** Any curve: primitive, chain, group or reference. */
    public interface ICurve : IGeometry { }
    /** Any surface. */
    public interface ISurface : IGeometry { }
    /** Surface with a parametric (u,v) definition. */
    public interface IParametricSurface : ISurface { }
    /** Any solid. */
    public interface ISolid : IGeometry { }
    /** Solid with a closed-form definition (block, cone, sphere ...). */
    public interface IAnalyticSolid : ISolid { }
    /** Geometry that is a collection of members. */
    public interface IAggregate : IGeometry { }

    /** Coordinate frame of a geometry: origin and orientation. */
    public interface IPlacement
    {
        bool GetNormalizedFrame (out DTransform3d localToWorld);
        bool GetNormalizedFrame (out DTransform3d localToWorld, out DTransform3d worldToLocal);
        IPlacement CopyWithScaledOrigin (double scale);
        void GetScaledXYVectors (double aX, double aY, out DPoint3d xyz, out DVector3d vectorX, out DVector3d vectorY);
        bool IsXYRotation (out DPoint3d xyz, out Angle angle);
    }

    /** Points, lengths, closest points, stroking and plane intersections at fractions 0..1 of a curve. */
    public interface IBoundedParametricCurve
    {
        DPoint3d PointAtFraction (double fraction);
        DPoint3d PointAtFraction (double fraction, out DVector3d derivative);
        DPoint3d PointAtFraction (double fraction, out DVector3d derivative1, out DVector3d derivative2);
        double Length ();
        double Length (double fraction0, double fraction1);
        double LengthXY ();
        double LengthXY (double fraction0, double fraction1);
        /** Closest point and its fraction; the curve is NOT extended. */
        void ClosestPoint (DPoint3d spacePoint, out double fraction, out DPoint3d xyz);
        void ClosestPointXY (DPoint3d spacePoint, out double fraction, out DPoint3d xyz);
        /** False if the distance runs off either end of the curve. */
        bool FractionAtSignedDistance (double startFraction, double signedDistance, out double resultFraction);
        bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, out double resultFraction);
        /** Intersections with a plane, without repeating an interval for a tangency. */
        void AppendPlaneIntersectionIntervals (DPlane3d plane, IList<DInterval1d> intervals);
        bool IsPeriodic ();
        bool IsClosed ();
        /// <summary>
        /// StrokeOptions in this document is one IStrokeOptions. Its static StrokeCount helpers
        /// turn an arc's radius, sweep and length into an edge count, and they treat null options
        /// as defaults of 2 to 50 edges with a 30 degree turn limit.
        /// </summary>
        void Stroke (IStrokeOptions options, IStrokeCollector collector);
        int DegreeOfContinuity ();
    }

    /** As IBoundedParametricCurve, with the curve extended past its ends as the extension code says. */
    public interface IExtensibleParametricCurve
    {
        bool IsExtensionPeriodic (out double period);
        /// <summary>
        /// This interface has no base interface, so a curve that offers both fraction queries and
        /// extension must implement both, as ICircularArc, IEllipticArc and ILineSegment do. The
        /// same method names do not clash because these overloads add a ParameterExtensionCode
        /// argument.
        /// </summary>
        void ClosestPoint (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz);
        void ClosestPointXY (DPoint3d spacePoint, ParameterExtensionCode extend, out double fraction, out DPoint3d xyz);
        /// <summary>
        /// ExtensibleParametricCurveProxy returns null for B-spline and interpolating curves. Such
        /// curves therefore reach these extended queries only if the geometry itself implements
        /// this interface.
        /// </summary>
        bool FractionAtSignedDistance (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction);
        bool FractionAtSignedDistanceXY (double startFraction, double signedDistance, ParameterExtensionCode extend, out double resultFraction);
    }

    /** A single curve (not a chain, group or reference to a curve). */
    public interface IPrimitiveCurve : ICurve { }

    /** Receives intersections between two sets of curves, as single points or overlapping intervals. */
    public interface IIntervalPointPairCollector
    {
        void SetPreferredOrder (object objA, object objB);
        /** True if objA and objB come in the order opposite to the last SetPreferredOrder. */
        bool IsReversedPair (object objA, object objB);
        /** Reset all data; tolerances are set so distance tests are off. */
        void Clear ();
        /// <summary>
        /// Clear resets these tolerances so that distance tests are off. A caller that wants
        /// tolerance checks must set Tolerances after Clear, because a later Clear undoes them.
        /// </summary>
        ToleranceManager Tolerances { get; set; }
        /// <summary>
        /// pointA and pointB are passed by ref, so the collector can read the caller's points and
        /// can also overwrite them.
        /// </summary>
        void Collect (object objectA, double fractionA, ref DPoint3d pointA, object objectB, double fractionB, ref DPoint3d pointB);
        void Collect (object objectA, DInterval1d intervalA, ref DPoint3d pointA, object objectB, DInterval1d intervalB, ref DPoint3d pointB);
    }

    /** B-spline-like geometry whose bezier segments can be read directly. */
    public interface IBsplineGetIndexedBezier
    {
        IGeometry ParentGeometry { get; }
        /// <summary>
        /// GeometryProxy obtains this server through Bspline.GetBezierServer. When that returns
        /// null, it gives no bounded curve proxy for the B-spline.
        /// </summary>
        int GetBezierCount ();
        int GetOrder ();
        /// <summary>
        /// points is passed in rather than out, so the caller owns and allocates the array that
        /// receives the segment's data.
        /// </summary>
        bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out double knot0, out double knot1, out bool isRational, out int order);
        bool TryGetIndexedBezier (int bezierIndex, DPoint4d[] points, out int order);
        /** False if the knot is outside the knot range. */
        bool TryGetIntervalForKnotValue (double targetKnot, out int intervalIndex, out double knot0, out double knot1);
        double KnotAtFraction (double fraction);
        double FractionAtKnot (double knot);
    }

    public interface IAdjacentSurfacePatches : ISurface
    {
        int GetPatchCount ();
        IEnumerable<ISurfacePatch> Patchs ();
    }
    /// <summary>
    /// Like every Construction interface here, this one extends its reader, so the object being
    /// built can also be read through the same reference.
    /// </summary>
    public interface IAdjacentSurfacePatchesConstruction : IAdjacentSurfacePatches
    {
        bool AddPatch (ISurfacePatch patch);
        bool ValidateConstruction ();
    }

    public interface IBlock : IAnalyticSolid
    {
        /// <summary>
        /// cornerA and cornerB are local to placement. IPlacement.GetNormalizedFrame is the member
        /// that yields a local-to-world transform for them.
        /// </summary>
        void GetBlock (
            [Description("Origin and orientation")] out IPlacement placement,
            [Description("Corner points in local coordinates")] out DPoint3d cornerA,
            [Description("Opposite corner point in local coordinates")] out DPoint3d cornerB,
            [Description("true for closed ends")] out bool bSolidFlag);
    }

    public interface IBsplineCurve : IPrimitiveCurve
    {
        int GetOrder ();
        bool GetClosed ();
        int GetControlPointCount ();
        IEnumerable<DPoint3d> ControlPoints ();
        int GetWeightCount ();
        IEnumerable<double> Weights ();
        int GetKnotCount ();
        IEnumerable<double> Knots ();
    }
    public interface IBsplineCurveConstruction : IBsplineCurve
    {
        bool SetOrder (int order);
        bool SetClosed (bool closed);
        bool AddControlPoint (DPoint3d controlPoint);
        bool AddWeight (double weight);
        bool AddKnot (double knot);
        bool ValidateConstruction ();
    }
    /** Indexed reads; false means the index could not be read. */
    public interface IBsplineCurveGetIndexedData : IBsplineCurve
    {
        bool TryGetControlPoint (int index, out DPoint3d value);
        bool TryGetWeight (int index, out double value);
        bool TryGetKnot (int index, out double value);
    }
    /// <summary>
    /// This writer extends nothing, unlike the GetIndexedData reader. Counts and valid index ranges
    /// therefore come from IBsplineCurve on the same object, not from this interface.
    /// </summary>
    public interface IBsplineCurveSetIndexedData
    {
        bool TrySetControlPoint (int index, DPoint3d value);
        bool TrySetWeight (int index, double value);
        bool TrySetKnot (int index, double value);
    }

    public interface IBsplineSurface : IParametricSurface
    {
        int GetOrderU ();
        bool GetClosedU ();
        int GetNumUControlPoint ();
        int GetOrderV ();
        bool GetClosedV ();
        int GetNumVControlPoint ();
        int GetControlPointCount ();
        IEnumerable<DPoint3d> ControlPoints ();
        int GetWeightCount ();
        IEnumerable<double> Weights ();
        int GetKnotUCount ();
        IEnumerable<double> KnotUs ();
        int GetKnotVCount ();
        IEnumerable<double> KnotVs ();
    }
    public interface IBsplineSurfaceConstruction : IBsplineSurface
    {
        bool SetOrderU (int orderU);
        bool SetClosedU (bool closedU);
        bool SetNumUControlPoint (int numUControlPoint);
        bool SetOrderV (int orderV);
        bool SetClosedV (bool closedV);
        bool SetNumVControlPoint (int numVControlPoint);
        bool AddControlPoint (DPoint3d controlPoint);
        bool AddWeight (double weight);
        bool AddKnotU (double knotU);
        bool AddKnotV (double knotV);
        bool ValidateConstruction ();
    }
    public interface IBsplineSurfaceGetIndexedData : IBsplineSurface
    {
        bool TryGetControlPoint (int index, out DPoint3d value);
        bool TryGetWeight (int index, out double value);
        bool TryGetKnotU (int index, out double value);
        bool TryGetKnotV (int index, out double value);
    }
    /// <summary>
    /// Like the curve writer, this interface does not include IBsplineSurface, so the U and V
    /// counts that bound the indices must be read separately.
    /// </summary>
    public interface IBsplineSurfaceSetIndexedData
    {
        bool TrySetControlPoint (int index, DPoint3d value);
        bool TrySetWeight (int index, double value);
        bool TrySetKnotU (int index, double value);
        bool TrySetKnotV (int index, double value);
    }

    /** Arcs and segments carry the curve queries themselves; their proxies are handed out as
    IBoundedParametricCurve and IExtensibleParametricCurve through these interfaces alone. */
    public interface ICircularArc : IPrimitiveCurve, IBoundedParametricCurve, IExtensibleParametricCurve
    {
        void GetCircularArc (
            [Description("Center and orientation")] out IPlacement placement,
            [Description("cicle radius.")] out double radius,
            [Description("Angle (in xy plane) from x axis to start.")] out Angle startAngle,
            [Description("Angle (in xy plane) from start to end.")] out Angle sweepAngle);
    }

    public interface ICircularCone : IAnalyticSolid
    {
        void GetCircularCone (
            [Description("Center and orientation")] out IPlacement placement,
            [Description("height along z axis")] out double height,
            [Description("radius in xy plane at origin.")] out double radiusA,
            [Description("radius parallel to xy plane at opposite end")] out double radiusB,
            [Description("true for closed caps")] out bool bSolidFlag);
    }

    public interface ICircularCylinder : IAnalyticSolid
    {
        void GetCircularCylinder (
            [Description("Center and orientation")] out IPlacement placement,
            [Description("height along z axis")] out double height,
            [Description("radius in xy plane.")] out double radius,
            [Description("true for closed caps")] out bool bSolidFlag);
    }

    public interface ICircularDisk : ISurface
    {
        void GetCircularDisk (
            [Description("Center and orientation")] out IPlacement placement,
            [Description("radius in local xy plane.")] out double radius);
    }

    public interface ICoordinate : ISinglePoint
    {
        void GetCoordinate ([Description("Point coordinates.")] out DPoint3d xyz);
    }

    /// <summary>
    /// Members can only be IPrimitiveCurve. ICurveGroup, by contrast, accepts any ICurve, including
    /// chains and other groups, and also counts as an IAggregate.
    /// </summary>
    public interface ICurveChain : ICurve
    {
        int GetCurveCount ();
        IEnumerable<IPrimitiveCurve> Curves ();
    }
    public interface ICurveChainConstruction : ICurveChain
    {
        bool AddCurve (IPrimitiveCurve curve);
        bool ValidateConstruction ();
    }

    public interface ICurveGroup : IAggregate, ICurve
    {
        int GetCurveCount ();
        IEnumerable<ICurve> Curves ();
    }
    public interface ICurveGroupConstruction : ICurveGroup
    {
        bool AddCurve (ICurve curve);
        bool ValidateConstruction ();
    }

    /// <summary>
    /// The parent can be any ICurve. IPrimitiveCurveReference is the variant in which both the
    /// parent and the reference itself are primitive curves.
    /// </summary>
    public interface ICurveReference : ICurve
    {
        bool GetReversed ();
        ICurve GetParentCurve ();
    }
    public interface ICurveReferenceConstruction : ICurveReference
    {
        bool SetReversed (bool reversed);
        bool SetParentCurve (ICurve parentCurve);
        bool ValidateConstruction ();
    }

    public interface IEllipticArc : IPrimitiveCurve, IBoundedParametricCurve, IExtensibleParametricCurve
    {
        void GetEllipticArc (
            [Description("Center and orientation")] out IPlacement placement,
            [Description("radius on X axis of local system.")] out double radiusA,
            [Description("radius on Y axis of local system.")] out double radiusB,
            [Description("Parametric angle of start point.")] out Angle startAngle,
            [Description("Parametric angle of end point.")] out Angle sweepAngle);
    }

    public interface IEllipticDisk : ISurface
    {
        void GetEllipticDisk (
            [Description("Center and orientation")] out IPlacement placement,
            [Description("x direction radius in local xy plane.")] out double radiusA,
            [Description("y direction radius in local xy plane.")] out double radiusB);
    }

    /// <summary>
    /// Members can be any IGeometry. IPointGroup and ICurveGroup are the aggregates that restrict
    /// their members to points or curves.
    /// </summary>
    public interface IGroup : IAggregate
    {
        int GetMemberCount ();
        IEnumerable<IGeometry> Members ();
    }
    public interface IGroupConstruction : IGroup
    {
        bool AddMember (IGeometry member);
        bool ValidateConstruction ();
    }

    /// <summary>
    /// Colors are returned as DVector3d, the same type as the normals. Each of the four value
    /// tables has its own index table, and each is counted separately.
    /// </summary>
    public interface IIndexedMesh : ISurface
    {
        int GetCoordCount ();
        IEnumerable<DPoint3d> Coords ();
        int GetCoordIndexCount ();
        IEnumerable<int> CoordIndexs ();
        int GetParamCount ();
        IEnumerable<DPoint2d> Params ();
        int GetParamIndexCount ();
        IEnumerable<int> ParamIndexs ();
        int GetNormalCount ();
        IEnumerable<DVector3d> Normals ();
        int GetNormalIndexCount ();
        IEnumerable<int> NormalIndexs ();
        int GetColorCount ();
        IEnumerable<DVector3d> Colors ();
        int GetColorIndexCount ();
        IEnumerable<int> ColorIndexs ();
    }
    public interface IIndexedMeshConstruction : IIndexedMesh
    {
        bool AddCoord (DPoint3d xyz);
        bool AddCoordIndex (int id);
        bool AddParam (DPoint2d uv);
        bool AddParamIndex (int id);
        bool AddNormal (DVector3d normal);
        bool AddNormalIndex (int id);
        bool AddColor (DVector3d color);
        bool AddColorIndex (int id);
        bool ValidateConstruction ();
    }
    /** Each table has its values and a separate index array into them. */
    public interface IIndexedMeshGetIndexedData : IIndexedMesh
    {
        bool TryGetCoord (int index, out DPoint3d value);
        bool TryGetCoordIndex (int index, out int value);
        bool TryGetParam (int index, out DPoint2d value);
        bool TryGetParamIndex (int index, out int value);
        bool TryGetNormal (int index, out DVector3d value);
        bool TryGetNormalIndex (int index, out int value);
        bool TryGetColor (int index, out DVector3d value);
        bool TryGetColorIndex (int index, out int value);
    }
    public interface IIndexedMeshSetIndexedData
    {
        bool TrySetCoord (int index, DPoint3d value);
        bool TrySetCoordIndex (int index, int value);
        bool TrySetParam (int index, DPoint2d value);
        bool TrySetParamIndex (int index, int value);
        bool TrySetNormal (int index, DVector3d value);
        bool TrySetNormalIndex (int index, int value);
        bool TrySetColor (int index, DVector3d value);
        bool TrySetColorIndex (int index, int value);
    }

    /// <summary>
    /// This curve has no evaluator proxy of its own. BoundedParametricCurveProxy first converts it
    /// with Bspline.ConvertToBspline and then recurses on the result, while
    /// ExtensibleParametricCurveProxy returns null for it.
    /// </summary>
    public interface IInterpolatingCurve : IPrimitiveCurve
    {
        int GetEndConditionCode ();
        int GetKnotCode ();
        DVector3d GetStartVector ();
        DVector3d GetEndVector ();
        int GetPointCount ();
        IEnumerable<DPoint3d> Points ();
        int GetKnotCount ();
        IEnumerable<double> Knots ();
    }
    public interface IInterpolatingCurveConstruction : IInterpolatingCurve
    {
        bool SetEndConditionCode (int endConditionCode);
        bool SetKnotCode (int knotCode);
        bool SetStartVector (DVector3d startVector);
        bool SetEndVector (DVector3d endVector);
        bool AddPoint (DPoint3d point);
        bool AddKnot (double knot);
        bool ValidateConstruction ();
    }
    public interface IInterpolatingCurveGetIndexedData : IInterpolatingCurve
    {
        bool TryGetPoint (int index, out DPoint3d value);
        bool TryGetKnot (int index, out double value);
    }
    public interface IInterpolatingCurveSetIndexedData
    {
        bool TrySetPoint (int index, DPoint3d value);
        bool TrySetKnot (int index, double value);
    }

    public interface ILineSegment : IPrimitiveCurve, IBoundedParametricCurve, IExtensibleParametricCurve
    {
        void GetLineSegment (
            [Description("Start coordinates.")] out DPoint3d startPoint,
            [Description("End coordinates.")] out DPoint3d endPoint);
    }

    /// <summary>
    /// Both proxy factories wrap only ILineStringGetIndexedData. A line string that offers this
    /// reader alone, and does not implement the curve query interfaces, gets null from both.
    /// </summary>
    public interface ILineString : IPrimitiveCurve
    {
        int GetPointCount ();
        IEnumerable<DPoint3d> Points ();
    }
    public interface ILineStringConstruction : ILineString
    {
        bool AddPoint (DPoint3d point);
        bool ValidateConstruction ();
    }
    public interface ILineStringGetIndexedData : ILineString
    {
        bool TryGetPoint (int index, out DPoint3d value);
    }
    public interface ILineStringSetIndexedData
    {
        bool TrySetPoint (int index, DPoint3d value);
    }

    /// <summary>
    /// Operation in this document implements this interface. Its name and member list both stay
    /// null until they are set or first added, and in that state GetMemberCount returns 0 and
    /// Members yields nothing.
    /// </summary>
    public interface IOperation : IGeometry
    {
        string GetName ();
        int GetMemberCount ();
        IEnumerable<IGeometry> Members ();
    }
    /// <summary>
    /// In Operation, AddMember keeps null and repeated members as given and returns true, and
    /// ValidateConstruction also returns true. A false result here therefore comes only from other
    /// implementations.
    /// </summary>
    public interface IOperationConstruction : IOperation
    {
        bool SetName (string name);
        bool AddMember (IGeometry member);
        bool ValidateConstruction ();
    }

    /// <summary>
    /// The patch pairs one parametric surface with a list of curve chains, and a single LoopType
    /// applies to the whole patch.
    /// </summary>
    public interface IParametricSurfacePatch : ISurface
    {
        LoopType GetLoopType ();
        IParametricSurface GetSurface ();
        int GetCurveChainCount ();
        IEnumerable<ICurveChain> CurveChains ();
    }
    public interface IParametricSurfacePatchConstruction : IParametricSurfacePatch
    {
        bool SetLoopType (LoopType loopType);
        bool SetSurface (IParametricSurface surface);
        bool AddCurveChain (ICurveChain loop);
        bool ValidateConstruction ();
    }

    /// <summary>
    /// Members must be single points. A chain therefore cannot hold another chain or a group,
    /// whereas IPointGroup accepts any IPoint.
    /// </summary>
    public interface IPointChain : IPoint
    {
        int GetPointCount ();
        IEnumerable<ISinglePoint> Points ();
    }
    public interface IPointChainConstruction : IPointChain
    {
        bool AddPoint (ISinglePoint point);
        bool ValidateConstruction ();
    }

    public interface IPointGroup : IAggregate, IPoint
    {
        int GetMemberCount ();
        IEnumerable<IPoint> Members ();
    }
    public interface IPointGroupConstruction : IPointGroup
    {
        bool AddMember (IPoint member);
        bool ValidateConstruction ();
    }

    /** Polygon points and edges, with or without the closure point that repeats the start. */
    public interface IPolygonTraversal : ISurface
    {
        IEnumerable<DSegment3d> Edges ();
        int EdgeCount ();
        /// <summary>
        /// Worked example for a triangle: PointsNoClosure yields 3 points, while PointsWithClosure
        /// yields 4, the last of which repeats the first. PointCountWithClosure is therefore one
        /// more than PointCountNoClosure.
        /// </summary>
        IEnumerable<DPoint3d> PointsWithClosure ();
        int PointCountWithClosure ();
        IEnumerable<DPoint3d> PointsNoClosure ();
        int PointCountNoClosure ();
    }
    /// <summary>
    /// IPolygon shares nothing with IPolygonTraversal beyond ISurface. A polygon read through this
    /// interface therefore offers neither the closure-aware point views nor the edge enumeration.
    /// </summary>
    public interface IPolygon : ISurface
    {
        int GetPointCount ();
        IEnumerable<DPoint3d> Points ();
    }
    public interface IPolygonConstruction : IPolygon
    {
        bool AddPoint (DPoint3d point);
        bool ValidateConstruction ();
    }

    public interface IPrimitiveCurveReference : IPrimitiveCurve
    {
        bool GetReversed ();
        IPrimitiveCurve GetParentCurve ();
    }
    public interface IPrimitiveCurveReferenceConstruction : IPrimitiveCurveReference
    {
        bool SetReversed (bool reversed);
        bool SetParentCurve (IPrimitiveCurve parentCurve);
        bool ValidateConstruction ();
    }

    /// <summary>
    /// The definition counts as an IAggregate, yet it holds a single IGeometry, which may itself be
    /// a group.
    /// </summary>
    public interface ISharedGroupDef : IAggregate
    {
        string GetName ();
        IGeometry GetGeometry ();
    }
    public interface ISharedGroupDefConstruction : ISharedGroupDef
    {
        bool SetName (string name);
        bool SetGeometry (IGeometry geometry);
        bool ValidateConstruction ();
    }

    /// <summary>
    /// An instance refers to its definition only through a string name, not through an
    /// ISharedGroupDef reference. It is itself an ISinglePoint, placed by its transform.
    /// </summary>
    public interface ISharedGroupInstance : ISinglePoint
    {
        string GetSharedGroupName ();
        DTransform3d GetTransform ();
    }
    public interface ISharedGroupInstanceConstruction : ISharedGroupInstance
    {
        bool SetSharedGroupName (string sharedGroupName);
        bool SetTransform (DTransform3d transform);
        bool ValidateConstruction ();
    }

    /// <summary>
    /// A shelled solid exposes only its bounding surface; this interface carries no shell thickness
    /// or side.
    /// </summary>
    public interface IShelledSolid : ISolid
    {
        ISurface GetBoundingSurface ();
    }
}
