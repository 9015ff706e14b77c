/*
 * Declares the COM-facing interfaces for a structural model's curves, coordinate systems, grids,
 * rebar, sections, materials, loads and curve members. Each interface carries a fixed GUID, and
 * each one's GetInterface is hidden from COM and returns the same-named type from the Api_5_0
 * namespace. Lists and optional values appear as named non-generic types such as IList_double_ and
 * INullableDouble, because COM cannot expose generic types. The interfaces use each other as
 * property and return types, so a caller can move from a curve member to its location curve,
 * section and material, and back through the UsedBy lists.
 */
using ZensaTia;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// The GUID becomes the interface identifier that COM clients bind to, so changing it breaks
    /// every client built against the current value. Naming IIsmGeometric3D and IIsmGeometric again
    /// after IIsmCurve3D adds no members, because IIsmCurve3D already inherits both.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("265FF170-11D3-40D2-B647-CB1C38E662F2")]
    public interface IIsmBsplineCurve3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// ControlPoints is a property here, while the inherited IIsmCurve3D declares a
        /// ControlPoints() method returning the same list type. A class cannot have both members
        /// under one name, so an implementer must implement at least one of them explicitly.
        /// </summary>
        IList_IIsmPoint3D_ ControlPoints { get; }
        IList_double_ Weights { get; }
        IList_double_ Knots { get; }
        int Order { get; }
        bool Closed { get; }
        /// <summary>
        /// ComVisible(false) leaves this member out of the COM type information, so only managed
        /// callers can reach the Api_5_0 counterpart through it.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmBsplineCurve3D GetInterface();
        /// <summary>
        /// Offset, Scaled, Reversed and the two coordinate conversions repeat IIsmCurve3D methods
        /// with the same parameters but a narrower return type, which hides the base members. An
        /// implementer must supply both signatures, with one of each pair implemented explicitly.
        /// Which one a call reaches depends on whether the caller's variable is typed
        /// IIsmBsplineCurve3D or IIsmCurve3D.
        /// </summary>
        IIsmBsplineCurve3D Offset(IIsmPoint3D distance);
        IIsmBsplineCurve3D Scaled(double scaleFactor);
        IIsmBsplineCurve3D Reversed();
        IIsmBsplineCurve3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmBsplineCurve3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    [System.Runtime.InteropServices.GuidAttribute("3C0B3C88-4DC7-4292-A1FB-C3F48917589E")]
    public interface IIsmBuiltUpSection : IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// Components and ComponentsInIndexOrder have the same list type, so the compiler cannot
        /// catch a caller that uses one where the other was meant. Only the name points
        /// ordering-sensitive code to the second list.
        /// </summary>
        IList_IIsmBuiltUpSectionComponent_ Components { get; }
        IList_IIsmBuiltUpSectionComponent_ ComponentsInIndexOrder { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection GetInterface();
        /// <summary>
        /// AddComponent takes no arguments. On the returned component only Offset and Section have
        /// setters, so those are the only values a caller can assign through these interfaces after
        /// adding it.
        /// </summary>
        IIsmBuiltUpSectionComponent AddComponent();
        void RebuildShape();
    }
    [System.Runtime.InteropServices.GuidAttribute("95F75EBB-3BD3-464E-8682-F36DBB269E61")]
    public interface IIsmBuiltUpSectionComponent : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        int Index { get; }
        /// <summary>
        /// This is typed IIsmBuiltUpSection, the same type whose Components list holds
        /// IIsmBuiltUpSectionComponent, so code can navigate in either direction between a section
        /// and its components.
        /// </summary>
        IIsmBuiltUpSection BuiltUpSection { get; }
        /// <summary>
        /// PlacementPoint, Rotation and MirrorShapeAboutYAxis are getter-only nullable wrappers, so
        /// callers can read them here but cannot assign them. They may also hold no value.
        /// </summary>
        INullableIsmSectionPlacementPoint PlacementPoint { get; }
        INullableDouble Rotation { get; }
        INullableBool MirrorShapeAboutYAxis { get; }
        /// <summary>
        /// Offset is a settable IIsmPoint2D property on this component. It is unrelated to the
        /// Offset methods on the curve interfaces, which take a distance and return a curve.
        /// </summary>
        IIsmPoint2D Offset { get; set; }
        IIsmConstantSection Section { get; set; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent GetInterface();
    }
    [System.Runtime.InteropServices.GuidAttribute("856FAD6D-891E-4546-9FA1-3BFE25050B47")]
    public interface IIsmCartesianGrid : IIsmGrid, IIsmObject, IIsmPropertyHolder
    {
        bool IsOrthogonal { get; }
        bool IsSkew { get; }
        /// <summary>
        /// The four grid-coordinate bounds are nullable, so any of them may be absent independently
        /// of the grid lines listed below.
        /// </summary>
        INullableDouble MinimumRGridCoordinate { get; }
        INullableDouble MaximumRGridCoordinate { get; }
        INullableDouble MinimumSGridCoordinate { get; }
        INullableDouble MaximumSGridCoordinate { get; }
        /// <summary>
        /// Each direction exposes two lists of one type, mirroring the Components pair on
        /// IIsmBuiltUpSection, and only the names tell a caller which one carries an order.
        /// </summary>
        IList_IIsmCartesianGridLine_ RGridLines { get; }
        IList_IIsmCartesianGridLine_ RGridLinesInOrder { get; }
        IList_IIsmCartesianGridLine_ SGridLines { get; }
        IList_IIsmCartesianGridLine_ SGridLinesInOrder { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid GetInterface();
        /// <summary>
        /// Grid-wide copying takes one tolerance and reports the result as a bool, the same shape
        /// as CopyShadowId on each IIsmCartesianGridLine.
        /// </summary>
        bool CopyGridLineShadowIds(double tolerance);
        /// <summary>
        /// Both add methods take a string id and return an IIsmCartesianGridLine. A caller can
        /// later tell the two families apart through IsRGridLine and IsSGridLine on the line.
        /// </summary>
        IIsmCartesianGridLine AddRGridLine(string id);
        IIsmCartesianGridLine AddSGridLine(string id);
    }
    [System.Runtime.InteropServices.GuidAttribute("B8702C8C-6108-4114-BDFE-BAC38465C38D")]
    public interface IIsmCartesianGridLine : IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        INullableDouble Coordinate { get; }
        /// <summary>
        /// Grid is typed IIsmCartesianGrid here, while IIsmCircularGridLine.Grid is typed
        /// IIsmRadialGrid, so each line kind links back only to its own grid kind.
        /// </summary>
        IIsmCartesianGrid Grid { get; }
        bool IsRGridLine { get; }
        bool IsSGridLine { get; }
        IIsmLineSegment3D Line { get; }
        /// <summary>
        /// Each extent bound comes in an Effective form and a plain form, and every one of them is
        /// nullable.
        /// </summary>
        INullableDouble EffectiveMaximumExtent { get; }
        INullableDouble EffectiveMinimumExtent { get; }
        INullableDouble MaximumExtent { get; }
        INullableDouble MinimumExtent { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine GetInterface();
        bool CopyShadowId(double tolerance);
    }
    [System.Runtime.InteropServices.GuidAttribute("76818759-0C51-4BFC-A579-DF2CC4F69B1C")]
    public interface IIsmCircleParallelRebar : IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// This interface exposes both Diameter and a nullable BarCount, while IIsmCircleTieRebar
        /// below exposes Diameter only.
        /// </summary>
        INullableDouble Diameter { get; }
        INullableInt BarCount { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar GetInterface();
    }
    [System.Runtime.InteropServices.GuidAttribute("909CF608-BAC3-41B9-9CCB-2CA595FDB126")]
    public interface IIsmCircleTieRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        INullableDouble Diameter { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar GetInterface();
    }
    [System.Runtime.InteropServices.GuidAttribute("6C699AAF-9666-4F94-8A78-32E1CD1A160E")]
    public interface IIsmCircularArc2D : IIsmCurve2D, IIsmGeometric2D, IIsmGeometric
    {
        IIsmPoint2D Center { get; }
        double Radius { get; }
        /// <summary>
        /// StartAngle, SweepAngle and Radius are plain doubles rather than nullable wrappers, so an
        /// arc always reports a value for each.
        /// </summary>
        double StartAngle { get; }
        double SweepAngle { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCircularArc2D GetInterface();
        IIsmCircularArc2D Offset(IIsmPoint2D distance);
        /// <summary>
        /// RotatedAbout takes an explicit centre point, while Rotated takes only an angle. Both
        /// return an IIsmCircularArc2D, so chained transforms keep the arc type.
        /// </summary>
        IIsmCircularArc2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmCircularArc2D Rotated(double angle);
        IIsmCircularArc2D MirroredAboutYAxis();
    }
    [System.Runtime.InteropServices.GuidAttribute("6074A73D-0B5F-4320-B097-5EC143456BD4")]
    public interface IIsmCircularArc3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The arc carries its own RAxis, SAxis and TAxis as IIsmPoint3D values, the same
        /// representation that IIsmCoordinateSystem3D uses for its axes.
        /// </summary>
        IIsmPoint3D Center { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        double Radius { get; }
        double StartAngle { get; }
        double SweepAngle { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCircularArc3D GetInterface();
        IIsmCircularArc3D Offset(IIsmPoint3D distance);
        IIsmCircularArc3D Scaled(double scaleFactor);
        IIsmCircularArc3D Reversed();
        IIsmCircularArc3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCircularArc3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Normalized exists only on this interface and not on IIsmCurve3D. Code must therefore
        /// hold the arc as IIsmCircularArc3D to call it.
        /// </summary>
        IIsmCircularArc3D Normalized();
    }
    [System.Runtime.InteropServices.GuidAttribute("A32FFF67-25C1-4790-914A-7C61D63DED17")]
    public interface IIsmCircularGridLine : IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IIsmCircularArc3D Arc { get; }
        /// <summary>
        /// The angle limits come in Effective and plain pairs and are nullable, like the extents on
        /// IIsmCartesianGridLine.
        /// </summary>
        INullableDouble EffectiveMaximumAngle { get; }
        INullableDouble EffectiveMinimumAngle { get; }
        IIsmRadialGrid Grid { get; }
        INullableDouble MaximumAngle { get; }
        INullableDouble MinimumAngle { get; }
        INullableDouble Radius { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine GetInterface();
        bool CopyShadowId(double tolerance);
    }
    [System.Runtime.InteropServices.GuidAttribute("1913A74D-B2C0-43F8-9224-097D7245AD20")]
    public interface IIsmCompositeDeck : IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// Concrete and SteelDeck both have setters. IIsmConcrete.UsedByCompositeDecks lists decks
        /// from the concrete's side, giving navigation in both directions.
        /// </summary>
        IIsmConcrete Concrete { get; set; }
        IIsmSteelDeck SteelDeck { get; set; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck GetInterface();
        /// <summary>
        /// Unlike the grid-line and curve-member versions, this CopyShadowId takes no tolerance.
        /// </summary>
        bool CopyShadowId();
    }
    [System.Runtime.InteropServices.GuidAttribute("24EA8BB1-6274-4002-AC40-B043B4B7C985")]
    public interface IIsmConcentratedSurfaceRebar : IIsmSurfaceRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// LayoutPoint and LayoutDirection have setters. FlipLayoutDirection is a separate call
        /// with no arguments that returns nothing.
        /// </summary>
        IIsmPoint3D LayoutPoint { get; set; }
        IIsmPoint3D LayoutDirection { get; set; }
        INullableDouble BarLength { get; }
        INullableDouble StaggerLength { get; }
        INullableInt BarCount { get; }
        /// <summary>
        /// AutoDetailedLength and AutoGroupBarWeight have the same nullable result type as
        /// CalculateDetailedLength and CalculateGroupBarWeight below.
        /// </summary>
        INullableDouble AutoDetailedLength { get; }
        INullableDouble AutoGroupBarWeight { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar GetInterface();
        /// <summary>
        /// This copy takes three separate tolerances, one for each of the R, S and T axes, instead
        /// of a single value.
        /// </summary>
        bool CopyShadowLayoutPoint(double rAxisTolerance, double sAxisTolerance, double tAxisTolerance);
        INullableDouble CalculateDetailedLength();
        INullableDouble CalculateGroupBarWeight();
        void FlipLayoutDirection();
    }
    /// <summary>
    /// IIsmConcrete implements the curve-member, surface-member and feature material interfaces.
    /// One concrete object can therefore be assigned to IIsmCurveMember.Material as well as to
    /// IIsmCompositeDeck.Concrete.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("2ADE23DA-06B7-4C48-97F6-617E582281E3")]
    public interface IIsmConcrete : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// Every property here is getter-only, so this interface reads concrete data but gives no
        /// way to set it.
        /// </summary>
        INullableIsmConcreteCompressiveStrengthTest CompressiveStrengthTest { get; }
        INullableDouble CompressiveStrength { get; }
        INullableIsmConcretePropertyCalc TensileStrengthCalc { get; }
        INullableDouble SpecifiedTensileStrength { get; }
        INullableIsmConcretePropertyCalc ElasticModulusCalc { get; }
        INullableDouble SpecifiedElasticModulus { get; }
        INullableDouble FirstLoadCompressiveStrength { get; }
        INullableDouble FirstLoadSpecifiedElasticModulus { get; }
        INullableDouble FirstLoadSpecifiedTensileStrength { get; }
        INullableDouble PoissonsRatio { get; }
        INullableDouble ThermalExpansionCoefficient { get; }
        INullableDouble UnitMass { get; }
        INullableDouble UnitMassForLoads { get; }
        IList_IIsmCompositeDeck_ UsedByCompositeDecks { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmConcrete GetInterface();
    }
    [System.Runtime.InteropServices.GuidAttribute("1BADF8BD-B17F-4BFD-A921-FA78B33B2097")]
    public interface IIsmConnection : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// This is the only member IIsmConnection declares itself; everything else a connection
        /// offers comes from IIsmSubObject, IIsmObject and IIsmPropertyHolder.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmConnection GetInterface();
    }
    [System.Runtime.InteropServices.GuidAttribute("2BB78EA3-F48B-4F48-B201-6D50E8D3E4F2")]
    public interface IIsmConstantSection : IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// Section properties and shape each come in a plain and a mirrored form, matching the two
        /// placement-point methods below.
        /// </summary>
        IIsmSectionProperties SectionProperties { get; }
        IIsmSectionProperties MirroredSectionProperties { get; }
        IIsmShape2D Shape { get; }
        IIsmShape2D MirroredShape { get; }
        /// <summary>
        /// The three UsedBy lists give reverse navigation from a constant section to the built-up
        /// components and varying-section segments that reference it.
        /// </summary>
        IList_IIsmBuiltUpSectionComponent_ UsedByBuiltUpSectionComponents { get; }
        IList_IIsmVaryingSectionSegment_ UsedByVaryingSectionSegmentsAtStart { get; }
        IList_IIsmVaryingSectionSegment_ UsedByVaryingSectionSegmentsAtEnd { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmConstantSection GetInterface();
        /// <summary>
        /// The argument is the non-nullable IsmSectionPlacementPoint. A caller holding an
        /// INullableIsmSectionPlacementPoint, such as IIsmCurveMember.PlacementPoint, must unwrap
        /// it before calling.
        /// </summary>
        IIsmPoint2D PlacementPointLocation(IsmSectionPlacementPoint placementPoint);
        IIsmPoint2D MirroredPlacementPointLocation(IsmSectionPlacementPoint placementPoint);
    }
    [System.Runtime.InteropServices.GuidAttribute("987038CD-9437-40BC-AE7A-47C868C43BA6")]
    public interface IIsmCoordinateSystem3D : IIsmGeometric3D, IIsmGeometric
    {
        IIsmAxesOrientation3D Axes { get; }
        IIsmPoint3D Origin { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCoordinateSystem3D GetInterface();
        /// <summary>
        /// Point conversion and vector conversion below take the same IIsmPoint3D type, so they
        /// need different names. Passing a direction to ToLocalCoordinates instead of ToLocalVector
        /// compiles without complaint.
        /// </summary>
        IIsmPoint3D ToLocalCoordinates(IIsmPoint3D globalValue);
        IIsmPoint3D ToGlobalCoordinates(IIsmPoint3D localValue);
        IIsmPoint3D ToLocalVector(IIsmPoint3D globalValue);
        IIsmPoint3D ToGlobalVector(IIsmPoint3D localValue);
        /// <summary>
        /// These overloads are chosen by the argument's compile-time type. An IIsmLineSegment3D
        /// held in an IIsmCurve3D variable goes to this curve overload and gets an IIsmCurve3D
        /// back.
        /// </summary>
        IIsmCurve3D ToLocalCoordinates(IIsmCurve3D globalValue);
        IIsmCurve3D ToGlobalCoordinates(IIsmCurve3D localValue);
        IIsmLineSegment3D ToLocalCoordinates(IIsmLineSegment3D globalValue);
        IIsmLineSegment3D ToGlobalCoordinates(IIsmLineSegment3D localValue);
        IIsmCircularArc3D ToLocalCoordinates(IIsmCircularArc3D globalValue);
        IIsmCircularArc3D ToGlobalCoordinates(IIsmCircularArc3D localValue);
        IIsmPolyline3D ToLocalCoordinates(IIsmPolyline3D globalValue);
        IIsmPolyline3D ToGlobalCoordinates(IIsmPolyline3D localValue);
        IIsmCurveChain3D ToLocalCoordinates(IIsmCurveChain3D globalValue);
        IIsmCurveChain3D ToGlobalCoordinates(IIsmCurveChain3D localValue);
        IIsmCoordinateSystem3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCoordinateSystem3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Inverted takes no arguments and returns another IIsmCoordinateSystem3D, so it can be
        /// chained with InLocalCoordinates and InGlobalCoordinates.
        /// </summary>
        IIsmCoordinateSystem3D Inverted();
        /// <summary>
        /// This Equals takes three arguments, so it overloads object.Equals instead of overriding
        /// it. A one-argument call still reaches object.Equals and not this tolerance-based
        /// comparison.
        /// </summary>
        bool Equals(IIsmCoordinateSystem3D other, double proportionalTolerance, double absoluteTolerance);
    }
    [System.Runtime.InteropServices.GuidAttribute("48999D20-528C-4CE4-A178-F2C5FDE18BF0")]
    public interface IIsmCurve2D : IIsmGeometric2D, IIsmGeometric
    {
        IsmCurve2DType CurveType { get; }
        IIsmPoint2D StartPoint { get; }
        IIsmPoint2D EndPoint { get; }
        IIsmPoint2D StartDirection { get; }
        IIsmPoint2D EndDirection { get; }
        double Length { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurve2D GetInterface();
        /// <summary>
        /// Positions and directions can each be requested by distance along the curve or by ratio,
        /// through separate methods taking one double.
        /// </summary>
        IIsmPoint2D PointAlongLength(double distance);
        IIsmPoint2D PointAlongRatio(double ratio);
        IIsmPoint2D DirectionAlongLength(double distance);
        IIsmPoint2D DirectionAlongRatio(double ratio);
        IIsmCurve2D Offset(IIsmPoint2D distance);
        IIsmCurve2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmCurve2D Rotated(double angle);
        IIsmCurve2D MirroredAboutYAxis();
        /// <summary>
        /// The maxError argument is the only control the signature gives over how the curve is
        /// turned into a polyline.
        /// </summary>
        IIsmPolyline2D ToPolyline(double maxError);
        /// <summary>
        /// Closure here is a tolerance-based test, while IIsmBsplineCurve3D exposes Closed as a
        /// plain bool property.
        /// </summary>
        bool IsClosed(double proportionalTolerance, double absoluteTolerance);
        bool Equals(IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance);
    }
    [System.Runtime.InteropServices.GuidAttribute("9B7DBD41-4283-4C3D-B74A-293C15CD31AE")]
    public interface IIsmCurve2D_Array
    {
        /// <summary>
        /// The indexer has a setter as well as a getter, so the wrapper lets callers replace
        /// elements as an array would, with Length giving the size.
        /// </summary>
        IIsmCurve2D this[int Index] { get; set; }
        int Length { get; }
        /// <summary>
        /// Unlike the other GetInterface members, this one returns an array of the Api_5_0 curve
        /// type rather than a single interface.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurve2D[] GetInterface();
    }
    [System.Runtime.InteropServices.GuidAttribute("5E8B956F-4984-4BAA-BBFB-157F5DD09F15")]
    public interface IIsmCurve3D : IIsmGeometric3D, IIsmGeometric
    {
        IsmCurve3DType CurveType { get; }
        IIsmPoint3D StartPoint { get; }
        IIsmPoint3D EndPoint { get; }
        IIsmPoint3D StartDirection { get; }
        IIsmPoint3D EndDirection { get; }
        double Length { get; }
        /// <summary>
        /// ControlPointCount and RegionCount pair with ControlPoint(int) and IsRegionLinear(int)
        /// below, which take one index each.
        /// </summary>
        int ControlPointCount { get; }
        int RegionCount { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurve3D GetInterface();
        /// <summary>
        /// DirectionAlongLength and DirectionAlongRatio return IIsmPoint3D, the same type used for
        /// positions, so the type does not separate points from directions.
        /// </summary>
        IIsmPoint3D PointAlongLength(double distance);
        IIsmPoint3D PointAlongRatio(double ratio);
        IIsmPoint3D DirectionAlongLength(double distance);
        IIsmPoint3D DirectionAlongRatio(double ratio);
        IIsmPoint3D ClosestPoint(IIsmPoint3D point);
        /// <summary>
        /// Ratio and LimitedRatio share the same point-to-double signature; only the name tells
        /// them apart.
        /// </summary>
        double Ratio(IIsmPoint3D point);
        double LimitedRatio(IIsmPoint3D point);
        IIsmPoint3D ControlPoint(int index);
        IIsmPolyline3D ToControlPointPolyline();
        /// <summary>
        /// This method returns the same list type as IIsmBsplineCurve3D.ControlPoints, which is a
        /// property there.
        /// </summary>
        IList_IIsmPoint3D_ ControlPoints();
        IIsmPolyline3D ToPolyline(double maxError);
        IIsmPolyline3D ToDefaultPolyline();
        bool HasStandardLocationStartPoint();
        bool HasStandardBoundaryStartPoint();
        int StandardBoundaryStartPointIndex();
        bool HasStandardBoundaryDirection();
        bool IsRegionLinear(int index);
        bool IsClosed(double proportionalTolerance, double absoluteTolerance);
        bool IsPlanar(double tolerance);
        /// <summary>
        /// The offset is given as an IIsmPoint3D named distance, not as a scalar.
        /// </summary>
        IIsmCurve3D Offset(IIsmPoint3D distance);
        IIsmCurve3D Reversed();
        IIsmCurve3D Scaled(double scaleFactor);
        IIsmCurve3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurve3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        bool Equals(IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance);
    }
    [System.Runtime.InteropServices.GuidAttribute("3DA9D55F-0B24-44B3-B4D9-F12B2E4FF03B")]
    public interface IIsmCurve3D_Array
    {
        IIsmCurve3D this[int Index] { get; set; }
        int Length { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurve3D[] GetInterface();
    }
    [System.Runtime.InteropServices.GuidAttribute("616839DD-CD2A-4C53-906E-AAD73D2919DD")]
    public interface IIsmCurveChain2D : IIsmCurve2D, IIsmGeometric2D, IIsmGeometric
    {
        int CurveCount { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveChain2D GetInterface();
        /// <summary>
        /// Curve(int) returns the base IIsmCurve2D, so a caller must cast to reach members specific
        /// to arcs or chains. CurveCount gives the number of pieces.
        /// </summary>
        IIsmCurve2D Curve(int index);
        IIsmCurveChain2D Offset(IIsmPoint2D distance);
        IIsmCurveChain2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmCurveChain2D Rotated(double angle);
        IIsmCurveChain2D MirroredAboutYAxis();
    }
    [System.Runtime.InteropServices.GuidAttribute("7690FD61-8CDF-44E7-BD20-6E57EA16CFAB")]
    public interface IIsmCurveChain3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
    {
        int CurveCount { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveChain3D GetInterface();
        /// <summary>
        /// As in the 2D chain, each piece comes back as an IIsmCurve3D, and the chain's own
        /// transforms below return IIsmCurveChain3D.
        /// </summary>
        IIsmCurve3D Curve(int index);
        IIsmCurveChain3D Offset(IIsmPoint3D distance);
        IIsmCurveChain3D Scaled(double scaleFactor);
        IIsmCurveChain3D Reversed();
        IIsmCurveChain3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurveChain3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    [System.Runtime.InteropServices.GuidAttribute("8BB522BF-E059-4A29-A9E3-B63F0688D503")]
    public interface IIsmCurveForceMemberLoad : IIsmForceMemberLoad, IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The two forces and two moments, along with Location, all have setters, so each one can
        /// be assigned on its own.
        /// </summary>
        IIsmPoint3D Force0 { get; set; }
        IIsmPoint3D Force1 { get; set; }
        IIsmPoint3D Moment0 { get; set; }
        IIsmPoint3D Moment1 { get; set; }
        IIsmCurve3D Location { get; set; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad GetInterface();
        /// <summary>
        /// SetUniformForceAndMoment takes one force and one moment, while the properties above hold
        /// two of each. IsUniformForceAndMoment reports the result as a bool.
        /// </summary>
        void SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment);
        bool IsUniformForceAndMoment();
    }
    [System.Runtime.InteropServices.GuidAttribute("AC5544C9-B4D4-476C-BC10-283CB76471EE")]
    public interface IIsmCurveMember : IIsmSpanningMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        INullableIsmCurveMemberUse Use { get; }
        INullableIsmCurveMemberAxialBehavior AxialBehavior { get; }
        INullableDouble Camber { get; }
        /// <summary>
        /// On this interface only Orientation, Location, Material, Section and the two
        /// connection-tag lists have setters; everything else is read-only.
        /// </summary>
        IIsmPoint3D Orientation { get; set; }
        IIsmCurve3D Location { get; set; }
        INullableIsmCurveMemberSystemKind SystemKind { get; }
        /// <summary>
        /// Material is typed IIsmCurveMemberMaterial, which IIsmConcrete implements.
        /// IIsmCurveMemberMaterial.UsedByCurveMembers gives the reverse link.
        /// </summary>
        IIsmCurveMemberMaterial Material { get; set; }
        /// <summary>
        /// Section is typed IIsmSection, which is broader than IIsmConstantSection, so code needing
        /// Shape or SectionProperties must first check the runtime type.
        /// </summary>
        IIsmSection Section { get; set; }
        INullableIsmSectionPlacementPoint PlacementPoint { get; }
        INullableBool MirrorShapeAboutYAxis { get; }
        INullableDouble ReactionForceAtStart { get; }
        INullableDouble ReactionForceAtEnd { get; }
        INullableDouble ReactionMomentAtStart { get; }
        INullableDouble ReactionMomentAtEnd { get; }
        INullableIsmLimitState ReactionLimitState { get; }
        /// <summary>
        /// Both tag lists are settable as whole lists, so assigning replaces the entire list
        /// object.
        /// </summary>
        IList_string_ SteelConnectionTagAtStart { get; set; }
        IList_string_ SteelConnectionTagAtEnd { get; set; }
        IList_IIsmNode_ NodesInOrder { get; }
        IIsmNode FirstNode { get; }
        IIsmNode LastNode { get; }
        /// <summary>
        /// Twelve nullable fixity flags cover translation and rotation about the R, S and T axes,
        /// once with suffix 1 and once with suffix 2.
        /// </summary>
        INullableBool RAxisTranslationFixity1 { get; }
        INullableBool SAxisTranslationFixity1 { get; }
        INullableBool TAxisTranslationFixity1 { get; }
        INullableBool RAxisRotationFixity1 { get; }
        INullableBool SAxisRotationFixity1 { get; }
        INullableBool TAxisRotationFixity1 { get; }
        INullableBool RAxisTranslationFixity2 { get; }
        INullableBool SAxisTranslationFixity2 { get; }
        INullableBool TAxisTranslationFixity2 { get; }
        INullableBool RAxisRotationFixity2 { get; }
        INullableBool SAxisRotationFixity2 { get; }
        INullableBool TAxisRotationFixity2 { get; }
        IList_IIsmShearStudZone_ ShearStudZones { get; }
        IList_IIsmShearStudZone_ ShearStudZonesInOrder { get; }
        INullableInt TotalShearStudCount { get; }
        INullableDouble AutoLength { get; }
        INullableDouble AutoVolume { get; }
        INullableDouble AutoWeight { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveMember GetInterface();
        /// <summary>
        /// These node tests return INullableBool rather than bool, so each can give no answer as
        /// well as true or false.
        /// </summary>
        INullableBool IsStartNode(IIsmNode node, double tolerance);
        INullableBool IsEndNode(IIsmNode node, double tolerance);
        INullableBool IsInteriorNode(IIsmNode node, double tolerance);
        /// <summary>
        /// Most of the adjusting and copying methods here report their outcome as a bool rather
        /// than throwing or returning nothing.
        /// </summary>
        bool AlignNodes();
        bool SetUseBasedOnLocation();
        IIsmShearStudZone AddShearStudZone();
        bool CopyShadowShearStudZones(int studCount);
        /// <summary>
        /// The Calculate methods return the same nullable type as AutoLength, AutoVolume and
        /// AutoWeight.
        /// </summary>
        INullableDouble CalculateLength();
        INullableDouble CalculateVolume();
        INullableDouble CalculateWeight();
        IIsmCoordinateSystem3D CoordinateSystemAtStart();
        bool ReverseLocationAndAdjustAll();
        bool SetPlacementPointAndAdjustLocation(IsmSectionPlacementPoint placementPoint);
        bool ForceOrientationPerpendicularToLocation();
        bool CopyShadowMirrorAndAdjustAll();
        bool CopyShadowPlacementPointAndAdjustLocation();
        bool CopyCompatibleShadowSystemKind();
        bool CopyShadowId(double tolerance);
    }
    [System.Runtime.InteropServices.GuidAttribute("13BE29D9-2375-4AF3-A1AA-B8983B86FBAA")]
    public interface IIsmCurveMemberMaterial : IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// This list is the reverse of IIsmCurveMember.Material: it holds the members that use this
        /// material.
        /// </summary>
        IList_IIsmCurveMember_ UsedByCurveMembers { get; }
        [System.Runtime.InteropServices.ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmCurveMemberMaterial GetInterface();
    }
}
