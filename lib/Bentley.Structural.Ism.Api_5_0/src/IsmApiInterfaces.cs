// The ISM 5.0 interfaces and enums (Bentley.Structural.Ism.Api_5_0), written from 017's explicit implementations and uses of them,
// the uses in 019, 020 and 023, and (for interfaces 017 implements no member of, and enum values) 015's COM mirror of the API.
using System;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.Api_5_0
{
    public interface IIsmAluminum : IIsmCurveMemberMaterial, IIsmFeatureMaterial, IIsmSurfaceMemberMaterial
    {
    }

    public interface IIsmApi
    {
        void BuildCaches();
        void ClearCaches();
        object Command(string command, object[] parameters);
        void CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption);
        void CompareModels(IIsmModel baseModel, IIsmModel revisedModel, string caption);
        void CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption);
        IIsmModel CreateModel();
        void CreateRepository(string repositoryPath, IIsmModel model, string historyLogMessage);
        bool CreateRepositoryWithUi(string repositoryPath, IIsmModel model, string applicationModelId);
        void CreateRepositoryWithoutUi(string repositoryPath, IIsmModel model, string historyLogMessage);
        void DisplayFsr(string fsrPath, string caption);
        void DisplayModel(IIsmModel model, string caption);
        void DisplayRepository(string ismRepositoryPath, string caption);
        string GenerateShortId(string id);
        IIsmGeometryApi GeometryApi { get; }
        IIsmProjectWiseApi ProjectWiseApi { get; }
        IList<IsmObjectType> GetAllTypes();
        void GetApiUnits(out IsmLengthUnit lengthUnit, out IsmForceUnit forceUnit, out IsmMassUnit massUnit, out IsmAngleUnit angleUnit, out IsmTemperatureUnit temperatureUnit);
        IList<IIsmDesignHistoryRevision> GetDesignHistory(string ismRepositoryPath);
        IIsmCustomData GetCustomData(string repositoryPath, Guid applicationId, string dataId);
        IList<IIsmCustomData> GetCustomDataIds(string repositoryPath);
        IList<IIsmPropertyInfo> GetPropertyInfoForType(IsmObjectType ismType);
        string ImplementationVersion();
        IIsmModel ImportIfc(string ifcPath, IList<string> tableSectionStandards);
        IIsmModel ImportIfcWithUI(string ifcPath);
        void LiteralUpdateRepository(string repositoryPath, IIsmModel appModel, IsmChangeMagnitude magnitude, string historyLogMessage);
        void MergeDesignHistoryRevisions(IIsmDesignHistoryRevision startRevision, IIsmDesignHistoryRevision endRevision, string description);
        IIsmCustomData NewCustomData(Guid applicationId, string dataId);
        IIsmModel ReadFsr(string fsrPath);
        IIsmModel ReadRepository(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
        IIsmModel ReadRepository(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
        IIsmModel ReadRepositoryWithUi(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
        IIsmModel ReadRepositoryWithUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        IIsmModel ReadRepositoryWithoutUi(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
        IIsmModel ReadRepositoryWithoutUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
        void RecoverDesignHistoryRevision(IIsmDesignHistoryRevision revision, string description);
        void SetApiUnits(IsmLengthUnit lengthUnit, IsmForceUnit forceUnit, IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit);
        void SetApplicationName(string applicationName);
        void SetUserUnits(IsmUserUnits userUnits);
        void SetCustomData(string repositoryPath, IIsmCustomData customData);
        bool SupportsCommand(string command);
        void Test_FilterModel(IIsmModel model, string dllPath, string filterClassName, string filterInitializer);
        IIsmTestResult Test_CompareModels(string testName, IIsmModel expectedModel, IIsmModel actualModel);
        void UndoDesignHistoryRevisionsBackTo(IIsmDesignHistoryRevision revision);
        IIsmUpdateApplicationInfo UpdateApplication(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        IIsmUpdateApplicationInfo UpdateApplicationWithUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        IIsmUpdateApplicationInfo UpdateApplicationWithoutUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer);
        bool UpdateRepository(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        bool UpdateRepositoryWithUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        void UpdateRepositoryWithoutUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, IsmChangeMagnitude magnitude, string historyLogMessage);
        void WriteFsr(IIsmModel model, string fsrPath);
        void WriteIfc(IIsmModel model, string ifcPath);
        void WriteIModelWithUI(string ismRepositoryPath);
        void WriteIModel(string ismRepositoryPath, string iModelPath, bool allowPrint, bool allowExport, string password, System.DateTime? expiry);
        void WriteDgnDbIModel(string ismRepositoryPath, string iModelPath, IList<string> documentsToEmbed);
        void ShowRevisionHistory(string ismRepositoryPath, out bool latestVersionChanged);
    }

    public interface IIsmAreaSurfaceRebar : IIsmSurfaceRebar
    {
        bool? ConsiderMemberOpenings { get; set; }
        bool CopyShadowLayoutBoundary(double rTolerance, double sTolerance, double tTolerance);
        double? EndAndSideCover { get; set; }
        IIsmCurve3D LayoutBoundary { get; set; }
        void ReverseLayoutBoundary();
        int? AutoBarCount { get; }
        double? AutoGroupBarWeight { get; }
        int? CalculateBarCount();
        double? CalculateGroupBarWeight();
    }

    public interface IIsmAxesOrientation3D : IIsmGeometric3D
    {
        bool Equals(IIsmAxesOrientation3D other, double vectorTolerance);
        IIsmAxesOrientation3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmAxesOrientation3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IIsmPoint3D ToGlobalVector(IIsmPoint3D localVector);
        IIsmPoint3D ToLocalVector(IIsmPoint3D globalVector);
    }

    public interface IIsmBsplineCurve3D : IIsmCurve3D
    {
        IIsmBsplineCurve3D Offset(IIsmPoint3D distance);
        IIsmBsplineCurve3D Scaled(double scaleFactor);
        IIsmBsplineCurve3D Reversed();
        IIsmBsplineCurve3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmBsplineCurve3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IList<IIsmPoint3D> ControlPoints { get; }
        IList<double> Weights { get; }
        IList<double> Knots { get; }
        int Order { get; }
        bool Closed { get; }
    }

    public interface IIsmBuiltUpSection : IIsmConstantSection
    {
        IIsmBuiltUpSectionComponent AddComponent();
        IList<IIsmBuiltUpSectionComponent> Components { get; }
        IList<IIsmBuiltUpSectionComponent> ComponentsInIndexOrder { get; }
        void RebuildShape();
    }

    public interface IIsmBuiltUpSectionComponent : IIsmSubObject
    {
        IIsmBuiltUpSection BuiltUpSection { get; }
        int Index { get; }
        bool? MirrorShapeAboutYAxis { get; set; }
        IIsmPoint2D Offset { get; set; }
        IsmSectionPlacementPoint? PlacementPoint { get; set; }
        double? Rotation { get; set; }
        IIsmConstantSection Section { get; set; }
    }

    public interface IIsmCartesianGrid : IIsmGrid
    {
        IIsmCartesianGridLine AddRGridLine(string id);
        IIsmCartesianGridLine AddSGridLine(string id);
        bool CopyGridLineShadowIds(double tolerance);
        bool IsOrthogonal { get; }
        bool IsSkew { get; }
        double? MaximumRGridCoordinate { get; }
        double? MaximumSGridCoordinate { get; }
        double? MinimumRGridCoordinate { get; }
        double? MinimumSGridCoordinate { get; }
        IList<IIsmCartesianGridLine> RGridLines { get; }
        IList<IIsmCartesianGridLine> RGridLinesInOrder { get; }
        IList<IIsmCartesianGridLine> SGridLines { get; }
        IList<IIsmCartesianGridLine> SGridLinesInOrder { get; }
    }

    public interface IIsmCartesianGridLine : IIsmGridLine
    {
        double? Coordinate { get; set; }
        bool CopyShadowId(double tolerance);
        double? EffectiveMaximumExtent { get; }
        double? EffectiveMinimumExtent { get; }
        IIsmCartesianGrid Grid { get; }
        bool IsRGridLine { get; }
        bool IsSGridLine { get; }
        IIsmLineSegment3D Line { get; }
        double? MaximumExtent { get; set; }
        double? MinimumExtent { get; set; }
    }

    public interface IIsmCircleParallelRebar : IIsmParallelRebar
    {
        int? BarCount { get; set; }
        double? Diameter { get; set; }
    }

    public interface IIsmCircleTieRebar : IIsmPerpendicularRebar
    {
        double? Diameter { get; set; }
    }

    public interface IIsmCircularArc2D : IIsmCurve2D
    {
        IIsmPoint2D Center { get; }
        IIsmCircularArc2D MirroredAboutYAxis();
        IIsmCircularArc2D Offset(IIsmPoint2D distance);
        double Radius { get; }
        IIsmCircularArc2D Rotated(double angle);
        IIsmCircularArc2D RotatedAbout(IIsmPoint2D center, double angle);
        double StartAngle { get; }
        double SweepAngle { get; }
    }

    public interface IIsmCircularArc3D : IIsmCurve3D
    {
        IIsmPoint3D Center { get; }
        IIsmCircularArc3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCircularArc3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCircularArc3D Normalized();
        IIsmCircularArc3D Offset(IIsmPoint3D distance);
        double Radius { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IIsmCircularArc3D Reversed();
        IIsmCircularArc3D Scaled(double scaleFactor);
        double StartAngle { get; }
        double SweepAngle { get; }
    }

    public interface IIsmCircularGridLine : IIsmGridLine
    {
        IIsmCircularArc3D Arc { get; }
        bool CopyShadowId(double tolerance);
        double? EffectiveMaximumAngle { get; }
        double? EffectiveMinimumAngle { get; }
        IIsmRadialGrid Grid { get; }
        double? MaximumAngle { get; set; }
        double? MinimumAngle { get; set; }
        double? Radius { get; set; }
    }

    public partial interface IIsmCompositeDeck : IIsmMaterial
    {
        IIsmConcrete Concrete { get; set; }
        bool CopyShadowId();
        IIsmSteelDeck SteelDeck { get; set; }
    }

    public interface IIsmConcentratedSurfaceRebar : IIsmSurfaceRebar
    {
        int? BarCount { get; set; }
        double? BarLength { get; set; }
        bool CopyShadowLayoutPoint(double rAxisTolerance, double sAxisTolerance, double tAxisTolerance);
        void FlipLayoutDirection();
        IIsmPoint3D LayoutDirection { get; set; }
        IIsmPoint3D LayoutPoint { get; set; }
        double? StaggerLength { get; set; }
        double? AutoDetailedLength { get; }
        double? AutoGroupBarWeight { get; }
        double? CalculateDetailedLength();
        double? CalculateGroupBarWeight();
    }

    public partial interface IIsmConcrete : IIsmCurveMemberMaterial, IIsmFeatureMaterial, IIsmSurfaceMemberMaterial
    {
        double? CompressiveStrength { get; set; }
        IsmConcreteCompressiveStrengthTest? CompressiveStrengthTest { get; set; }
        IsmConcretePropertyCalc? ElasticModulusCalc { get; set; }
        double? FirstLoadCompressiveStrength { get; set; }
        double? FirstLoadSpecifiedElasticModulus { get; set; }
        double? FirstLoadSpecifiedTensileStrength { get; set; }
        double? PoissonsRatio { get; set; }
        double? SpecifiedElasticModulus { get; set; }
        double? SpecifiedTensileStrength { get; set; }
        IsmConcretePropertyCalc? TensileStrengthCalc { get; set; }
        double? ThermalExpansionCoefficient { get; set; }
        IList<IIsmCompositeDeck> UsedByCompositeDecks { get; }
    }

    public interface IIsmConstantSection : IIsmSection
    {
        IIsmPoint2D MirroredPlacementPointLocation(IsmSectionPlacementPoint placementPoint);
        IIsmSectionProperties MirroredSectionProperties { get; }
        IIsmShape2D MirroredShape { get; }
        IIsmPoint2D PlacementPointLocation(IsmSectionPlacementPoint placementPoint);
        IIsmSectionProperties SectionProperties { get; }
        IIsmShape2D Shape { get; }
        IList<IIsmBuiltUpSectionComponent> UsedByBuiltUpSectionComponents { get; }
        IList<IIsmVaryingSectionSegment> UsedByVaryingSectionSegmentsAtEnd { get; }
        IList<IIsmVaryingSectionSegment> UsedByVaryingSectionSegmentsAtStart { get; }
    }

    public interface IIsmCoordinateSystem3D : IIsmGeometric3D
    {
        IIsmAxesOrientation3D Axes { get; }
        IIsmCoordinateSystem3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCoordinateSystem3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCoordinateSystem3D Inverted();
        IIsmPoint3D Origin { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        bool Equals(IIsmCoordinateSystem3D other, double proportionalTolerance, double absoluteTolerance);
        IIsmCurveChain3D ToGlobalCoordinates(IIsmCurveChain3D localValue);
        IIsmPolyline3D ToGlobalCoordinates(IIsmPolyline3D localValue);
        IIsmCircularArc3D ToGlobalCoordinates(IIsmCircularArc3D localValue);
        IIsmLineSegment3D ToGlobalCoordinates(IIsmLineSegment3D localValue);
        IIsmCurve3D ToGlobalCoordinates(IIsmCurve3D localValue);
        IIsmPoint3D ToGlobalCoordinates(IIsmPoint3D localValue);
        IIsmPoint3D ToGlobalVector(IIsmPoint3D localValue);
        IIsmCurveChain3D ToLocalCoordinates(IIsmCurveChain3D globalValue);
        IIsmPolyline3D ToLocalCoordinates(IIsmPolyline3D globalValue);
        IIsmCircularArc3D ToLocalCoordinates(IIsmCircularArc3D globalValue);
        IIsmLineSegment3D ToLocalCoordinates(IIsmLineSegment3D globalValue);
        IIsmCurve3D ToLocalCoordinates(IIsmCurve3D globalValue);
        IIsmPoint3D ToLocalCoordinates(IIsmPoint3D globalValue);
        IIsmPoint3D ToLocalVector(IIsmPoint3D globalValue);
    }

    public interface IIsmCurve2D : IIsmGeometric2D
    {
        IsmCurve2DType CurveType { get; }
        IIsmPoint2D DirectionAlongLength(double distance);
        IIsmPoint2D DirectionAlongRatio(double ratio);
        IIsmPoint2D EndDirection { get; }
        IIsmPoint2D EndPoint { get; }
        bool Equals(IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance);
        bool IsClosed(double proportionalTolerance, double absoluteTolerance);
        double Length { get; }
        IIsmCurve2D MirroredAboutYAxis();
        IIsmCurve2D Offset(IIsmPoint2D distance);
        IIsmPoint2D PointAlongLength(double distance);
        IIsmPoint2D PointAlongRatio(double ratio);
        IIsmCurve2D Rotated(double angle);
        IIsmCurve2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmPoint2D StartDirection { get; }
        IIsmPoint2D StartPoint { get; }
        IIsmPolyline2D ToPolyline(double maxError);
    }

    public interface IIsmCurve3D : IIsmGeometric3D
    {
        IIsmPoint3D ClosestPoint(IIsmPoint3D point);
        IIsmPoint3D ControlPoint(int index);
        int ControlPointCount { get; }
        IList<IIsmPoint3D> ControlPoints();
        IsmCurve3DType CurveType { get; }
        IIsmPoint3D DirectionAlongLength(double distance);
        IIsmPoint3D DirectionAlongRatio(double ratio);
        IIsmPoint3D EndDirection { get; }
        IIsmPoint3D EndPoint { get; }
        bool Equals(IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance);
        bool IsClosed(double proportionalTolerance, double absoluteTolerance);
        bool HasStandardBoundaryStartPoint();
        bool HasStandardBoundaryDirection();
        bool HasStandardLocationStartPoint();
        IIsmCurve3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurve3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        bool IsPlanar(double tolerance);
        bool IsRegionLinear(int index);
        double LimitedRatio(IIsmPoint3D point);
        double Length { get; }
        IIsmCurve3D Offset(IIsmPoint3D distance);
        IIsmPoint3D PointAlongLength(double distance);
        IIsmPoint3D PointAlongRatio(double ratio);
        double Ratio(IIsmPoint3D point);
        int RegionCount { get; }
        IIsmCurve3D Reversed();
        IIsmCurve3D Scaled(double scaleFactor);
        int StandardBoundaryStartPointIndex();
        IIsmPoint3D StartDirection { get; }
        IIsmPoint3D StartPoint { get; }
        IIsmPolyline3D ToControlPointPolyline();
        IIsmPolyline3D ToDefaultPolyline();
        IIsmPolyline3D ToPolyline(double maxError);
    }

    public interface IIsmCurveChain2D : IIsmCurve2D
    {
        IIsmCurve2D Curve(int index);
        int CurveCount { get; }
        IIsmCurveChain2D MirroredAboutYAxis();
        IIsmCurveChain2D Offset(IIsmPoint2D distance);
        IIsmCurveChain2D Rotated(double angle);
        IIsmCurveChain2D RotatedAbout(IIsmPoint2D center, double angle);
    }

    public interface IIsmCurveChain3D : IIsmCurve3D
    {
        IIsmCurve3D Curve(int index);
        int CurveCount { get; }
        IIsmCurveChain3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurveChain3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurveChain3D Offset(IIsmPoint3D distance);
        IIsmCurveChain3D Reversed();
        IIsmCurveChain3D Scaled(double scaleFactor);
    }

    public interface IIsmCurveForceMemberLoad : IIsmForceMemberLoad
    {
        IIsmCurve3D Location { get; set; }
        IIsmPoint3D Force0 { get; set; }
        IIsmPoint3D Force1 { get; set; }
        IIsmPoint3D Moment0 { get; set; }
        IIsmPoint3D Moment1 { get; set; }
        bool IsUniformForceAndMoment();
        void SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment);
    }

    public interface IIsmCurveMember : IIsmSpanningMember
    {
        IIsmShearStudZone AddShearStudZone();
        bool AlignNodes();
        double? AutoLength { get; }
        double? AutoVolume { get; }
        double? AutoWeight { get; }
        IsmCurveMemberAxialBehavior? AxialBehavior { get; set; }
        double? CalculateLength();
        double? CalculateVolume();
        double? CalculateWeight();
        double? Camber { get; set; }
        bool CopyShadowShearStudZones(int studCount);
        bool CopyCompatibleShadowSystemKind();
        bool CopyShadowId(double tolerance);
        bool CopyShadowMirrorAndAdjustAll();
        bool CopyShadowPlacementPointAndAdjustLocation();
        bool ForceOrientationPerpendicularToLocation();
        bool? IsEndNode(IIsmNode node, double tolerance);
        bool? IsInteriorNode(IIsmNode node, double tolerance);
        bool? IsStartNode(IIsmNode node, double tolerance);
        IIsmNode FirstNode { get; }
        IIsmCoordinateSystem3D CoordinateSystemAtStart();
        IIsmNode LastNode { get; }
        IIsmCurve3D Location { get; set; }
        IIsmCurveMemberMaterial Material { get; set; }
        bool? MirrorShapeAboutYAxis { get; set; }
        IList<IIsmNode> NodesInOrder { get; }
        IIsmPoint3D Orientation { get; set; }
        IsmSectionPlacementPoint? PlacementPoint { get; set; }
        bool? RAxisRotationFixity1 { get; set; }
        bool? RAxisRotationFixity2 { get; set; }
        bool? RAxisTranslationFixity1 { get; set; }
        bool? RAxisTranslationFixity2 { get; set; }
        double? ReactionForceAtEnd { get; set; }
        double? ReactionForceAtStart { get; set; }
        IsmLimitState? ReactionLimitState { get; set; }
        double? ReactionMomentAtEnd { get; set; }
        double? ReactionMomentAtStart { get; set; }
        bool ReverseLocationAndAdjustAll();
        bool? SAxisRotationFixity1 { get; set; }
        bool? SAxisRotationFixity2 { get; set; }
        bool? SAxisTranslationFixity1 { get; set; }
        bool? SAxisTranslationFixity2 { get; set; }
        IIsmSection Section { get; set; }
        bool SetPlacementPointAndAdjustLocation(IsmSectionPlacementPoint placementPoint);
        bool SetUseBasedOnLocation();
        IList<IIsmShearStudZone> ShearStudZones { get; }
        IList<IIsmShearStudZone> ShearStudZonesInOrder { get; }
        IList<string> SteelConnectionTagAtEnd { get; set; }
        IList<string> SteelConnectionTagAtStart { get; set; }
        IsmCurveMemberSystemKind? SystemKind { get; set; }
        bool? TAxisRotationFixity1 { get; set; }
        bool? TAxisRotationFixity2 { get; set; }
        bool? TAxisTranslationFixity1 { get; set; }
        bool? TAxisTranslationFixity2 { get; set; }
        int? TotalShearStudCount { get; }
        IsmCurveMemberUse? Use { get; set; }
    }

    public interface IIsmCurveMemberMaterial : IIsmMaterial
    {
        IList<IIsmCurveMember> UsedByCurveMembers { get; }
    }

    public interface IIsmCurveSupport : IIsmSupportMember
    {
        IIsmPoint3D TAxis { get; set; }
        IIsmCurve3D Location { get; set; }
        IsmFixityDirection? RAxisTranslationDirection { get; set; }
        IsmFixityDirection? SAxisTranslationDirection { get; set; }
        IsmFixityDirection? TAxisTranslationDirection { get; set; }
        IsmFixityDirection EffectiveRAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveSAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveTAxisTranslationDirection { get; }
        double? RAxisTranslationStiffness { get; set; }
        double? SAxisTranslationStiffness { get; set; }
        double? TAxisTranslationStiffness { get; set; }
        double? RAxisRotationStiffness { get; set; }
        bool? RAxisTranslationFixed { get; set; }
        bool? SAxisTranslationFixed { get; set; }
        bool? TAxisTranslationFixed { get; set; }
        bool? RAxisRotationFixed { get; set; }
        bool? RAxisTranslationFullyFixed { get; set; }
        bool? SAxisTranslationFullyFixed { get; set; }
        bool? TAxisTranslationFullyFixed { get; set; }
        bool? RAxisRotationFullyFixed { get; set; }
        bool CopyShadowId(double tolerance);
    }

    public interface IIsmCustomData
    {
        Guid ApplicationId { get; }
        string ApplicationName { get; set; }
        IDictionary<string, string> Data { get; set; }
        string DataId { get; }
        string DataName { get; set; }
    }

    public interface IIsmCustomGrid : IIsmGrid
    {
        bool CopyGridLineShadowIds(double tolerance);
        IIsmCustomGridLine AddCustomGridLine(string id);
        IList<IIsmCustomGridLine> CustomGridLines { get; }
        IList<IIsmCustomGridLine> GetCustomGridLinesInAxisGroup(string axisGroup);
        IList<string> AxisGroups { get; set; }
    }

    public interface IIsmCustomGridLine : IIsmGridLine
    {
        bool CopyShadowId(double tolerance);
        IIsmCustomGrid Grid { get; }
        IIsmCurve3D Location { get; set; }
        string AxisGroup { get; set; }
    }

    public interface IIsmCustomParallelRebar : IIsmParallelRebar
    {
        IList<IIsmPoint2D> BarPositions { get; set; }
    }

    public interface IIsmCustomPerpendicularRebar : IIsmPerpendicularRebar
    {
        IIsmCurve3D BarShape { get; set; }
        IIsmCurve2D PlanarBarShape { get; set; }
    }

    public interface IIsmCustomSection : IIsmConstantSection
    {
        IIsmShape2D Shape { get; set; }
    }

    public interface IIsmCustomSteelDeck : IIsmSteelDeck, IIsmSurfaceMemberMaterial
    {
        double? OverlapWidth { get; set; }
        IIsmCurve2D Profile { get; set; }
        double? Thickness { get; set; }
    }

    public partial interface IIsmCylinder3D : IIsmGeometric3D
    {
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        double Radius { get; }
    }

    public interface IIsmDesignHistoryRevision
    {
        int MajorVersion { get; }
        int MinorVersion { get; }
        string Author { get; }
        string Description { get; }
        string RepositoryPath { get; }
    }

    public interface IIsmDiamondTieRebar : IIsmPerpendicularRebar
    {
        double? Depth { get; set; }
        double? Width { get; set; }
    }

    public interface IIsmEllipticalArc2D : IIsmCurve2D
    {
        IIsmPoint2D Center { get; }
        IIsmEllipticalArc2D MirroredAboutYAxis();
        IIsmEllipticalArc2D Offset(IIsmPoint2D distance);
        double XAxisRadius { get; }
        double YAxisRadius { get; }
        IIsmEllipticalArc2D Rotated(double angle);
        IIsmEllipticalArc2D RotatedAbout(IIsmPoint2D center, double angle);
        double StartAngle { get; }
        double SweepAngle { get; }
    }

    public interface IIsmEllipticalArc3D : IIsmCurve3D
    {
        IIsmPoint3D Center { get; }
        IIsmEllipticalArc3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmEllipticalArc3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmEllipticalArc3D Offset(IIsmPoint3D distance);
        double RAxisRadius { get; }
        double SAxisRadius { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IIsmEllipticalArc3D Reversed();
        IIsmEllipticalArc3D Scaled(double scaleFactor);
        double StartAngle { get; }
        double SweepAngle { get; }
    }

    public partial interface IIsmEllipticalCylinder3D : IIsmGeometric3D
    {
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        double RAxisRadius { get; }
        double SAxisRadius { get; }
    }

    public interface IIsmFeature : IIsmSubObject
    {
        IIsmSpanningMember Member { get; }
        int? Priority { get; set; }
    }

    public interface IIsmFeatureAddition : IIsmFeature
    {
        bool CopyShadowId(double proportionalTolerance, double absoluteTolerance);
        IIsmVolume3D Geometry { get; set; }
        IIsmFeatureMaterial Material { get; set; }
        IsmFeatureAdditionUse? Use { get; set; }
    }

    public interface IIsmFeatureMaterial : IIsmMaterial
    {
        IList<IIsmFeatureAddition> UsedByFeatures { get; }
    }

    public interface IIsmFeatureSubtraction : IIsmFeature
    {
        bool CopyShadowId(double proportionalTolerance, double absoluteTolerance);
        IIsmSpace3D Geometry { get; set; }
        IsmFeatureSubtractionUse? Use { get; set; }
    }

    public interface IIsmFixedParametricSection : IIsmConstantSection
    {
        void GetBentPlateDimensions(out double width, out double thickness, out double angle, out double radius);
        void GetRoundedCDimensions(out double depth, out double width, out double thickness, out double cornerRadius);
        void GetRoundedLippedCDimensions(out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius);
        void GetRoundedLippedZDimensions(out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius);
        void GetRoundedHollowRectangleDimensions(out double depth, out double width, out double thickness, out double cornerRadius);
        void GetRoundedZDimensions(out double depth, out double flangeWidth, out double thickness, out double cornerRadius);
        void GetCShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetDoubleLShapeDimensions(out double depth, out double width, out double thickness, out double spacing);
        void GetHollowCircleDimensions(out double outerDiameter, out double thickness);
        void GetHollowRectangleDimensions(out double height, out double width, out double thickness);
        void GetIShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetLShapeDimensions(out double depth, out double width, out double thickness);
        void GetSchifflerizedLDimensions(out double legLength, out double thickness);
        void GetSolidCircleDimensions(out double diameter);
        void GetSolidRectangleDimensions(out double height, out double width);
        void GetTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double webThicknessTop, out double webThicknessBottom);
        void GetDoubleTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThickness);
        void GetDoubleTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThicknessTop, out double webThicknessBottom);
        IsmParametricShapeKind? ParametricShapeKind();
    }

    public interface IIsmForceMemberLoad : IIsmMemberLoad
    {
        bool? UseProjectedScale { get; set; }
        bool CopyShadowId(double tolerance);
    }

    public interface IIsmGeometric
    {
        bool Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance);
    }

    public interface IIsmGeometric2D : IIsmGeometric
    {
    }

    public interface IIsmGeometric3D : IIsmGeometric
    {
    }

    public interface IIsmGeometryApi
    {
        IIsmAxesOrientation3D NewAxesOrientation3D(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        IIsmAxesOrientation3D NewAxesOrientation3D(double rX, double rY, double rZ, double sX, double sY, double sZ);
        IIsmSurface2D NewCircle2D(IIsmPoint2D center, double radius);
        IIsmSurface2D NewCircle2D(double centerX, double centerY, double radius);
        IIsmCircularArc2D NewCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle);
        IIsmCircularArc2D NewCircularArc2D(IIsmPoint2D center, double radius, double startAngle, double sweepAngle);
        IIsmCircularArc3D NewCircularArc3D(IIsmPoint3D center, double radius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle);
        IIsmEllipticalArc2D NewEllipticalArc2D(IIsmPoint2D center, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle);
        IIsmEllipticalArc2D NewEllipticalArc2D(double centerX, double centerY, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle);
        IIsmEllipticalArc3D NewEllipticalArc3D(IIsmPoint3D center, double rAxisRadius, double sAxisRadius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle);
        IIsmBsplineCurve3D NewBsplineCurve3D(IList<IIsmPoint3D> controlPoints, IList<double> weights, IList<double> knots, int order, bool isClosed);
        IIsmBsplineCurve3D NewBsplineCurve3D(IList<IIsmPoint3D> controlPoints);
        IIsmPolyline2D NewClosedPolyline2D(IIsmPoint2D[] points);
        IIsmPolyline2D NewClosedPolyline2D(double[] x, double[] y);
        IIsmPolyline3D NewClosedPolyline3D(IIsmPoint3D[] points);
        IIsmPolyline3D NewClosedPolyline3D(double[] x, double[] y, double[] z);
        IIsmCoordinateSystem3D NewCoordinateSystem3D(IIsmPoint3D origin, IIsmAxesOrientation3D axes);
        IIsmCurveChain2D NewCurveChain2D(IIsmCurve2D[] curves);
        IIsmCurveChain3D NewCurveChain3D(IIsmCurve3D[] curves);
        IIsmHalfPlaneSpace3D NewHalfPlaneSpace3D(IIsmPoint3D referencePoint, IIsmPoint3D normalVector);
        IIsmLineSegment2D NewLineSegment2D(IIsmPoint2D point0, IIsmPoint2D point1);
        IIsmLineSegment2D NewLineSegment2D(double x0, double y0, double x1, double y1);
        IIsmLineSegment3D NewLineSegment3D(IIsmPoint3D point0, IIsmPoint3D point1);
        IIsmLineSegment3D NewLineSegment3D(double x0, double y0, double z0, double x1, double y1, double z1);
        IIsmMultiSurface2D NewMultiSurface2D(IIsmSurface2D[] surfaces);
        IIsmPoint2D NewPoint2D(double x, double y);
        IIsmPoint3D NewPoint3D(double x, double y, double z);
        IIsmSurface2D NewPolygon2D(IIsmPoint2D[] points);
        IIsmSurface2D NewPolygon2D(double[] x, double[] y);
        IIsmPolyline2D NewPolyline2D(IIsmPoint2D[] points);
        IIsmPolyline2D NewPolyline2D(double[] x, double[] y);
        IIsmPolyline3D NewPolyline3D(IIsmPoint3D[] points);
        IIsmPolyline3D NewPolyline3D(double[] x, double[] y, double[] z);
        IIsmSolidExtrusion3D NewSolidExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmSurface2D baseSurface, double thickness, IsmExtrusionPlacement placement);
        IIsmSurface2D NewSurface2D(IIsmCurve2D outerPerimeter, IIsmCurve2D[] holes);
        IIsmSurface2D NewSurface2D(IIsmCurve2D outerPerimeter);
        IIsmVolumeExtrusion3D NewVolumeExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmShape2D baseShape, double thickness, IsmExtrusionPlacement placement);
        IIsmPlane3D NewPlane3D(IIsmPoint3D originPoint, IIsmPoint3D normalVector);
        IIsmCylinder3D NewCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double radius);
        IIsmEllipticalCylinder3D NewEllipticalCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double rAxisRadius, double sAxisRadius);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmCurve3D boundary);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary1, IIsmCurve3D boundary2);
    }

    public interface IIsmGrid : IIsmObject
    {
        bool CopyShadowPlanGridOriginZ();
        IList<IIsmGridLine> GridLines { get; }
        bool IsPlanGrid { get; }
        IIsmPoint3D Origin { get; set; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        IList<IIsmStory> UsedByStories { get; }
        IIsmPoint3D TAxis { get; }
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGridLines);
    }

    public interface IIsmGridLine : IIsmSubObject
    {
        IIsmCurve3D Curve { get; }
        bool? EndBubble { get; set; }
        IIsmGrid Grid { get; }
        IsmGridLineKind GridLineKind { get; }
        bool? StartBubble { get; set; }
        bool? IsMajor { get; set; }
        double? EndBubbleOffset { get; set; }
        double? StartBubbleOffset { get; set; }
    }

    public interface IIsmGridParallelRebar : IIsmParallelRebar
    {
        int? BarsPerLayer { get; set; }
        double? Depth { get; set; }
        int? LayerCount { get; set; }
        double? Width { get; set; }
    }

    public interface IIsmHalfPlaneSpace3D : IIsmSpace3D
    {
        IIsmHalfPlaneSpace3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmHalfPlaneSpace3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmHalfPlaneSpace3D Offset(IIsmPoint3D distance);
        IIsmPoint3D ReferencePoint { get; }
        IIsmPoint3D UnitNormalVector { get; }
    }

    public interface IIsmLappedTopRectangleTieRebar : IIsmPerpendicularRebar
    {
        double? Depth { get; set; }
        double? Width { get; set; }
    }

    public interface IIsmLayerParallelRebar : IIsmParallelRebar
    {
        int? BarCount { get; set; }
        double? Width { get; set; }
    }

    public interface IIsmLineSegment2D : IIsmCurve2D
    {
        IIsmPoint2D ClosestLinePoint(IIsmPoint2D point);
        IIsmPoint2D ClosestSegmentPoint(IIsmPoint2D point);
        double DistanceFromLine(IIsmPoint2D point);
        double DistanceFromSegment(IIsmPoint2D point);
        double LimitedRatio(IIsmPoint2D point);
        IIsmLineSegment2D MirroredAboutYAxis();
        IIsmLineSegment2D Offset(IIsmPoint2D distance);
        IIsmLineSegment2D Portion(double startRatio, double endRatio);
        double Ratio(IIsmPoint2D point);
        IIsmLineSegment2D Rotated(double angle);
        IIsmLineSegment2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmLineSegment2D SnappedToLine(IIsmLineSegment2D line);
        IIsmPoint2D UnitVector();
        IIsmPoint2D Vector();
    }

    public interface IIsmLineSegment3D : IIsmCurve3D
    {
        bool AnyDirectionEquals(IIsmLineSegment3D other, double proportionalTolerance, double absoluteTolerance);
        IIsmPoint3D ClosestLinePoint(IIsmPoint3D point);
        IIsmPoint3D ClosestSegmentPoint(IIsmPoint3D point);
        double DistanceFromLine(IIsmPoint3D point);
        double DistanceFromSegment(IIsmPoint3D point);
        IIsmLineSegment3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmLineSegment3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmLineSegment3D Offset(IIsmPoint3D distance);
        IIsmLineSegment3D Portion(double startRatio, double endRatio);
        IIsmLineSegment3D Reversed();
        IIsmLineSegment3D Scaled(double scaleFactor);
        IIsmLineSegment3D SnappedToLine(IIsmLineSegment3D line);
        IIsmPoint3D UnitVector();
        IIsmPoint3D Vector();
    }

    public interface IIsmLoad : IIsmSubObject
    {
        bool IsStaticLoad();
        IIsmLoadCase LoadCase { get; }
    }

    public interface IIsmLoadCase : IIsmObject
    {
        IIsmCurveForceMemberLoad AddCurveForce(IIsmSpanningMember member, string id);
        IIsmPointForceMemberLoad AddPointForce(IIsmSpanningMember member, string id);
        IIsmPointReaction AddPointReaction(IIsmMember member, string id);
        IIsmSurfaceForceMemberLoad AddSurfaceForce(IIsmSurfaceMember member, string id);
        IsmAnalysisKind? AnalysisKind { get; set; }
        bool CopyCompatibleShadowLoadCause();
        bool? IncludesSelfWeightLoads { get; set; }
        IsmLoadCause? LoadCause { get; set; }
        IList<IIsmLoad> Loads { get; }
        IList<IIsmPointReaction> PointReactions { get; }
        IList<IIsmReaction> Reactions { get; }
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeLoads, bool includeReactions);
    }

    public interface IIsmMasonry : IIsmCurveMemberMaterial, IIsmFeatureMaterial, IIsmSurfaceMemberMaterial
    {
    }

    public partial interface IIsmMaterial : IIsmObject
    {
        bool CopyShadowIdByName();
        bool IsCurveMemberMaterial { get; }
        bool IsSurfaceMemberMaterial { get; }
    }

    public interface IIsmMember : IIsmObject
    {
        bool IsNodeConnectedTo(IIsmMember member);
        bool IsSpanningMember();
        bool IsSupportMember();
        IList<IIsmNode> Nodes { get; }
        IList<IIsmMember> NodeConnectedMembers { get; }
        IList<IIsmPointReaction> PointReactions { get; }
        IList<IIsmReaction> Reactions { get; }
        IList<IIsmStory> StoriesTouched();
        IList<IIsmStory> StoriesTouchedOrOn();
        IIsmStory Story { get; set; }
        bool TouchesOrOnStory(IIsmStory story);
        bool TouchesStory(IIsmStory story);
    }

    public interface IIsmMemberLoad : IIsmLoad
    {
        IIsmSpanningMember Member { get; }
    }

    public interface IIsmModel
    {
        IIsmAluminum AddAluminum(string id);
        IIsmBuiltUpSection AddBuiltUpSection(string id);
        IIsmCartesianGrid AddCartesianGrid(string id);
        IIsmCompositeDeck AddCompositeDeck(string id);
        IIsmConcrete AddConcrete(string id);
        IIsmCurveMember AddCurveMember(string id);
        IIsmCurveSupport AddCurveSupport(string id);
        IIsmCustomSection AddCustomSection(string id);
        IIsmCustomSteelDeck AddCustomSteelDeck(string id);
        IIsmLoadCase AddLoadCase(string id);
        IIsmMasonry AddMasonry(string id);
        IList<IIsmNode> AddMissingNodes(double connectivityTolerance, double nodeMergingTolerance);
        IIsmNode AddNode(string id);
        IIsmObject AddObject(IsmObjectType ismType, string id);
        IIsmOtherMaterial AddOtherMaterial(string id);
        IIsmParallelChordSteelJoist AddParallelChordSteelJoist(string id);
        IIsmParametricSection AddParametricSection(string id, IsmParametricShapeKind shapeKind);
        IIsmPointSupport AddPointSupport(string id);
        IIsmProxy AddProxy(string id);
        IIsmRadialGrid AddRadialGrid(string id);
        IIsmRebarCage AddRebarCage(string id);
        IIsmRebarMaterial AddRebarMaterial(string id);
        IIsmTableSection AddShadowTableSection(string sectionName);
        IIsmTableSteelDeck AddShadowTableSteelDeck(string profile, double thickness);
        IIsmTableSteelJoist AddShadowTableSteelJoist(string joistName, IsmSteelJoistBearing bearing);
        IIsmSineWaveSteelDeck AddSineWaveSteelDeck(string id);
        IIsmSjiParallelChordJoistGirder AddSjiParallelChordJoistGirder(string id);
        IIsmStandardSteelDeck AddStandardSteelDeck(string id);
        IIsmSteel AddSteel(string id);
        IIsmStory AddStory(string id);
        IIsmSurfaceMember AddSurfaceMember(string id);
        IIsmTableSection AddTableSection(string standardsOrganization, string sectionName);
        IIsmTableSection AddTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName);
        IIsmTableSteelDeck AddTableSteelDeck(string organization, string revision, string profile, double thickness);
        IIsmTableSteelDeck AddTableSteelDeck(string organization, string profile, double thickness);
        IIsmTableSteelJoist AddTableSteelJoist(string organization, string revision, string joistName, IsmSteelJoistBearing bearing);
        IIsmTableSteelJoist AddTableSteelJoist(string organization, string joistName, IsmSteelJoistBearing bearing);
        IIsmTimber AddTimber(string id);
        IIsmVaryingSection AddVaryingSection(string id);
        void AlignNodes(IList<IIsmNode> moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers);
        IList<string> AvailableTableSectionStandardsOrganizations();
        IList<string> AvailableTableSections(string standardsOrganization, string revision, string manufacturer);
        IList<string> AvailableTableSteelDeckOrganizations();
        IList<string> AvailableTableSteelDeckRevisions(string organization);
        IList<string> AvailableTableSteelDeckProfiles(string organization, string revision);
        IList<double> AvailableTableSteelDeckThicknesses(string organization, string revision, string profile);
        IList<string> AvailableTableSteelJoistOrganizations();
        IList<string> AvailableTableSteelJoistRevisions(string organization);
        IList<string> AvailableTableSteelJoists(string organization, string revision);
        void ClearAllCustomProperties();
        void ClearShadowModel();
        string DifferencesFrom(IIsmModel otherModel);
        bool EquivalentTo(IIsmModel otherModel);
        IIsmAluminum FindAluminum(string id);
        IIsmAreaSurfaceRebar FindAreaSurfaceRebar(string id);
        IIsmBuiltUpSection FindBuiltUpSection(string id);
        IIsmBuiltUpSectionComponent FindBuiltUpSectionComponent(string id);
        IIsmCartesianGrid FindCartesianGrid(string id);
        IIsmCartesianGridLine FindCartesianGridLine(string id);
        IIsmCircleParallelRebar FindCircleParallelRebar(string id);
        IIsmCircleTieRebar FindCircleTieRebar(string id);
        IIsmCircularGridLine FindCircularGridLine(string id);
        IIsmCompositeDeck FindCompositeDeck(string id);
        IIsmConcentratedSurfaceRebar FindConcentratedSurfaceRebar(string id);
        IIsmConcrete FindConcrete(string id);
        IIsmCurveForceMemberLoad FindCurveForceMemberLoad(string id);
        IIsmCurveMember FindCurveMember(string id);
        IIsmCurveSupport FindCurveSupport(string id);
        IIsmCustomParallelRebar FindCustomParallelRebar(string id);
        IIsmCustomPerpendicularRebar FindCustomPerpendicularRebar(string id);
        void RemoveAllObjectsOfType(IsmObjectType ismType);
        void RemoveBadNodes(double connectivityTolerance, double nodeMemberSeparationFactor);
        void RemoveNodes();
        void RemoveObject(IIsmObject ismObject);
        void RemoveUnusedAluminums();
        void RemoveUnusedBuiltUpSections();
        void RemoveUnusedConcretes();
        void RemoveUnusedCustomSections();
        void RemoveUnusedCustomSteelDecks();
        void RemoveUnusedLoadCases();
        void RemoveUnusedMasonries();
        void RemoveUnusedMaterials();
        void RemoveUnusedNodes();
        void RemoveUnusedOtherMaterials();
        void RemoveUnusedParametricSections();
        void RemoveUnusedRebarMaterials();
        void RemoveUnusedSections();
        void RemoveUnusedSteelDecks();
        void RemoveUnusedCompositeDecks();
        void RemoveUnusedSteelJoists();
        void RemoveUnusedSteels();
        void RemoveUnusedStories();
        void RemoveUnusedTableSections();
        void RemoveUnusedTableSteelDecks();
        void RemoveUnusedTableSteelJoists();
        void RemoveUnusedTimbers();
        void RemoveUnusedVaryingSections();
        IIsmModel ShadowModel { get; set; }
        IList<IIsmStandardsError> StandardsCheck(IEnumerable<string> skipChecks);
        void ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        void ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        IIsmSubStructure ActiveSubStructure { get; set; }
        IIsmSubStructure AddSubStructure(string id);
        IIsmSubStructure FindSubStructure(string id);
        IList<IIsmSubStructure> GetSubStructures();
        IList<IIsmSubStructure> GetTopLevelSubStructures();
        IIsmCustomGrid AddCustomGrid(string id);
        IIsmCustomGrid FindCustomGrid(string id);
        IList<IIsmCustomGrid> GetCustomGrids();
        IIsmCustomGridLine FindCustomGridLine(string id);
        IList<IIsmCustomGridLine> GetCustomGridLines();
        bool UpdateModel();
        IIsmCustomSection FindCustomSection(string id);
        IIsmCustomSteelDeck FindCustomSteelDeck(string id);
        IIsmDiamondTieRebar FindDiamondTieRebar(string id);
        IIsmFeatureAddition FindFeatureAddition(string id);
        IIsmFeatureSubtraction FindFeatureSubtraction(string id);
        IIsmGridParallelRebar FindGridParallelRebar(string id);
        IIsmLappedTopRectangleTieRebar FindLappedTopRectangleTieRebar(string id);
        IIsmLayerParallelRebar FindLayerParallelRebar(string id);
        IIsmLoadCase FindLoadCase(string id);
        IIsmMasonry FindMasonry(string id);
        IIsmNode FindNode(string id);
        IIsmObject FindObject(string id);
        IIsmOpenUTieRebar FindOpenUTieRebar(string id);
        IIsmOtherMaterial FindOtherMaterial(string id);
        IIsmParallelChordSteelJoist FindParallelChordSteelJoist(string id);
        IIsmParametricSection FindParametricSection(string id);
        IIsmPointForceMemberLoad FindPointForceMemberLoad(string id);
        IIsmPointReaction FindPointReaction(string id);
        IIsmPointSupport FindPointSupport(string id);
        IIsmProxy FindProxy(string id);
        IIsmRadialGrid FindRadialGrid(string id);
        IIsmRadialGridLine FindRadialGridLine(string id);
        IIsmRebarCage FindRebarCage(string id);
        IIsmRebarMaterial FindRebarMaterial(string id);
        IIsmRectangleParallelRebar FindRectangleParallelRebar(string id);
        IIsmRectangleTieRebar FindRectangleTieRebar(string id);
        IIsmShearStudZone FindShearStudZone(string id);
        IIsmSineWaveSteelDeck FindSineWaveSteelDeck(string id);
        IIsmSingleRebar FindSingleRebar(string id);
        IIsmSjiParallelChordJoistGirder FindSjiParallelChordJoistGirder(string id);
        IIsmSpiralTieRebar FindSpiralTieRebar(string id);
        IIsmStandardSteelDeck FindStandardSteelDeck(string id);
        IIsmSteel FindSteel(string id);
        IIsmStory FindStory(string id);
        IIsmStraightPerpendicularRebar FindStraightPerpendicularRebar(string id);
        IIsmSurfaceForceMemberLoad FindSurfaceForceMemberLoad(string id);
        IIsmSurfaceMember FindSurfaceMember(string id);
        IIsmSurfaceMemberModifier FindSurfaceMemberModifier(string id);
        IIsmSurfaceMemberOpening FindSurfaceMemberOpening(string id);
        IIsmTableSection FindTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName);
        IIsmTableSection FindTableSection(string id);
        IIsmTableSteelDeck FindTableSteelDeck(string id);
        IIsmTableSteelJoist FindTableSteelJoist(string id);
        IIsmTimber FindTimber(string id);
        IIsmVaryingSection FindVaryingSection(string id);
        IIsmVaryingSectionSegment FindVaryingSectionSegment(string id);
        IList<IIsmNode> FixNodes(double connectivityTolerance, double nodeMergingTolerance, double nodeMemberSeparationFactor);
        IList<IIsmAluminum> GetAluminums();
        IList<IIsmAreaSurfaceRebar> GetAreaSurfaceRebars();
        IList<IIsmBuiltUpSectionComponent> GetBuiltUpSectionComponents();
        IList<IIsmBuiltUpSection> GetBuiltUpSections();
        IList<IIsmCartesianGrid> GetCartesianGrids();
        IList<IIsmCartesianGridLine> GetCartesianGridLines();
        IList<IIsmCircleParallelRebar> GetCircleParallelRebars();
        IList<IIsmCircleTieRebar> GetCircleTieRebars();
        IList<IIsmCircularGridLine> GetCircularGridLines();
        IList<IIsmCompositeDeck> GetCompositeDecks();
        IList<IIsmConcentratedSurfaceRebar> GetConcentratedSurfaceRebars();
        IList<IIsmConcrete> GetConcretes();
        IList<IIsmCurveForceMemberLoad> GetCurveForceMemberLoads();
        IList<IIsmCurveMember> GetCurveMembers();
        IList<IIsmCurveSupport> GetCurveSupports();
        IList<IIsmCustomParallelRebar> GetCustomParallelRebars();
        IList<IIsmCustomPerpendicularRebar> GetCustomPerpendicularRebars();
        IList<IIsmCustomSection> GetCustomSections();
        IList<IIsmCustomSteelDeck> GetCustomSteelDecks();
        IList<IIsmDiamondTieRebar> GetDiamondTieRebars();
        IList<IIsmFeatureAddition> GetFeatureAdditions();
        IList<IIsmFeatureSubtraction> GetFeatureSubtractions();
        IList<IIsmGridParallelRebar> GetGridParallelRebars();
        IList<IIsmLappedTopRectangleTieRebar> GetLappedTopRectangleTieRebars();
        IList<IIsmLayerParallelRebar> GetLayerParallelRebars();
        IList<IIsmLoadCase> GetLoadCases();
        IList<IIsmMasonry> GetMasonries();
        IList<IIsmNode> GetNodes();
        IList<IIsmObject> GetObjects();
        IList<IIsmObject> GetObjects(IsmObjectType? ismType);
        IList<IIsmOpenUTieRebar> GetOpenUTieRebars();
        IList<IIsmOtherMaterial> GetOtherMaterials();
        IList<IIsmParallelChordSteelJoist> GetParallelChordSteelJoists();
        IList<IIsmParametricSection> GetParametricSections();
        IList<IIsmPointForceMemberLoad> GetPointForceMemberLoads();
        IList<IIsmPointReaction> GetPointReactions();
        IList<IIsmPointSupport> GetPointSupports();
        IList<IIsmProxy> GetProxies();
        IList<IIsmRadialGrid> GetRadialGrids();
        IList<IIsmRadialGridLine> GetRadialGridLines();
        IList<IIsmRebarCage> GetRebarCages();
        IList<IIsmRebarMaterial> GetRebarMaterials();
        IList<IIsmRectangleParallelRebar> GetRectangleParallelRebars();
        IList<IIsmRectangleTieRebar> GetRectangleTieRebars();
        IList<IIsmSingleRebar> GetSingleRebars();
        string GetStandardTableSectionName(string standardsOrganization, string revision, string manufacturer, string sectionName);
        IList<IIsmShearStudZone> GetShearStudZones();
        IList<IIsmSteel> GetSteels();
        IList<IIsmSineWaveSteelDeck> GetSineWaveSteelDecks();
        IList<IIsmSjiParallelChordJoistGirder> GetSjiParallelChordJoistGirders();
        IList<IIsmSpiralTieRebar> GetSpiralTieRebars();
        IList<IIsmStandardSteelDeck> GetStandardSteelDecks();
        IList<IIsmStraightPerpendicularRebar> GetStraightPerpendicularRebars();
        IList<IIsmStory> GetStories();
        IList<IIsmSurfaceForceMemberLoad> GetSurfaceForceMemberLoads();
        IList<IIsmSurfaceMemberModifier> GetSurfaceMemberModifiers();
        IList<IIsmSurfaceMemberOpening> GetSurfaceMemberOpenings();
        IList<IIsmSurfaceMember> GetSurfaceMembers();
        IList<IIsmTableSection> GetTableSections();
        IList<IIsmTableSteelDeck> GetTableSteelDecks();
        IList<IIsmTableSteelJoist> GetTableSteelJoists();
        IList<IIsmTimber> GetTimbers();
        IList<IIsmVaryingSectionSegment> GetVaryingSectionSegments();
        IList<IIsmVaryingSection> GetVaryingSections();
        bool IsShadowTableSectionSupported(string sectionName);
        bool IsShadowTableSteelDeckSupported(string profile, double thickness);
        bool IsShadowTableSteelJoistSupported(string joistName, IsmSteelJoistBearing bearing);
        bool IsTableSectionSupported(string standardsOrganization, string sectionName);
        bool IsTableSectionSupported(string standardsOrganization, string revision, string manufacturer, string sectionName);
        bool IsTableSteelDeckSupported(ref string organization, ref string revision, ref string profile, ref double thickness);
        bool IsTableSteelDeckSupported(ref string organization, ref string profile, ref double thickness);
        bool IsTableSteelJoistSupported(ref string organization, ref string revision, ref string joistName);
        bool IsTableSteelJoistSupported(ref string organization, ref string joistName);
        void LoadShadowModel(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
        void MakeSectionsShadowModelCompatible(double distanceTolerance, double thicknessTolerance, double angleTolerance);
        void MergeNearbyNodes(IList<IIsmNode> mergeableNodes, double tolerance);
        void MoveNodesIntoSimplifiedPlanes(IList<IIsmNode> moveableNodes, double planeTolerance, double nodeMergingTolerance);
    }

    public interface IIsmModelFilter
    {
        void Initialize(string initializer);
        void FilterModel(IIsmApi ismApi, IIsmModel ismModel);
        IList<IsmObjectType> GetPreFilterTypeList();
    }

    public interface IIsmMultiSurface2D : IIsmShape2D
    {
    }

    public interface IIsmNode : IIsmObject
    {
        bool AddMember(IIsmMember member);
        void AddMembers(IList<IIsmMember> members);
        bool CopyShadowId(double tolerance);
        IIsmPoint3D Location { get; set; }
        IList<IIsmMember> Members { get; set; }
        bool RemoveMember(IIsmMember member);
        IList<IIsmStory> StoriesTouched();
        bool TouchesStory(IIsmStory story);
    }

    public interface IIsmObject : IIsmPropertyHolder
    {
        object Command(string command, object[] parameters);
        bool SupportsCommand(string command);
        IIsmModel Model { get; }
        IsmObjectType IsmType { get; }
        string Id { get; }
        string Name { get; set; }
        IIsmObject ShadowObject { get; }
        void RemoveFromModel();
        string ShortId { get; }
        bool IsSubObject { get; }
        bool IsValid { get; }
        string ErrorReportingTag(bool longTag);
        bool EquivalentTo(IIsmObject otherObject);
        string DifferencesFrom(IIsmObject otherObject);
        IList<IIsmStandardsError> StandardsCheck(IEnumerable<string> skipChecks);
        void AssignToSubStructure(IIsmSubStructure subStructure);
        IList<IIsmSubStructure> AssignedToSubStructures { get; }
        void RemoveFromSubStructure(IIsmSubStructure subStructure);
        bool CopyShadowProperty(string propertyName);
        bool CopyAllShadowProperties();
    }

    public interface IIsmOpenUTieRebar : IIsmPerpendicularRebar
    {
        double? Depth { get; set; }
        double? Width { get; set; }
    }

    public interface IIsmOtherMaterial : IIsmCurveMemberMaterial, IIsmFeatureMaterial, IIsmSurfaceMemberMaterial
    {
    }

    public interface IIsmParallelChordSteelJoist : IIsmParametricSteelJoist
    {
        double? Depth { get; set; }
        global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing? Bearing { get; set; }
        bool CopyShadowId(double depthTolerance);
    }

    public interface IIsmParallelRebar : IIsmRebar
    {
        int? BarCount { get; }
        IList<IIsmPoint2D> BarPositions { get; }
        bool CopyShadowDimensions(double tolerance);
        bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance);
        IList<double> EndHookDirections { get; set; }
        IIsmRebarHookAxes EndHookGlobalAxes { get; }
        IIsmRebarHookAxes EndHookLocalAxes { get; }
        bool FlipLayoutPath();
        bool FlipTAxis();
        IIsmCurve3D LayoutPath { get; set; }
        void PutInStandardForm();
        void SetEndHookDirectionsInward();
        void SetEndHookDirectionsOutward();
        void SetStartHookDirectionsInward();
        void SetStartHookDirectionsOutward();
        void SetUniformEndHookDirection(double direction);
        void SetUniformStartHookDirection(double direction);
        IList<double> StartHookDirections { get; set; }
        IIsmRebarHookAxes StartHookGlobalAxes { get; }
        IIsmRebarHookAxes StartHookLocalAxes { get; }
        IIsmPoint3D TAxis { get; set; }
        int? AutoBarCount { get; }
        double? AutoDetailedLength { get; }
        double? AutoLayoutLength { get; }
        double? AutoGroupBarWeight { get; }
        int? CalculateBarCount();
        double? CalculateDetailedLength();
        double? CalculateLayoutLength();
        double? CalculateGroupBarWeight();
    }

    public interface IIsmParametricSection : IIsmFixedParametricSection
    {
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance, double angleTolerance);
        void SetBentPlateDimensions(double width, double thickness, double angle, double radius);
        void SetCShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        void SetRoundedCDimensions(double depth, double width, double thickness, double cornerRadius);
        void SetRoundedLippedCDimensions(double depth, double width, double lipLength, double thickness, double cornerRadius);
        void SetRoundedLippedZDimensions(double depth, double flangeWidth, double lipLength, double thickness, double cornerRadius);
        void SetRoundedHollowRectangleDimensions(double depth, double width, double thickness, double cornerRadius);
        void SetRoundedZDimensions(double depth, double flangeWidth, double thickness, double cornerRadius);
        void SetDoubleLShapeDimensions(double depth, double width, double thickness, double spacing);
        void SetHollowCircleDimensions(double outerDiameter, double thickness);
        void SetHollowRectangleDimensions(double height, double width, double thickness);
        void SetIShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        void SetLShapeDimensions(double depth, double width, double thickness);
        void SetSchifflerizedLDimensions(double legLength, double thickness);
        void SetSolidCircleDimensions(double diameter);
        void SetSolidRectangleDimensions(double height, double width);
        void SetTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        void SetTShapeDimensionsTapered(double depth, double flangeThickness, double flangeWidth, double webThicknessTop, double webThicknessBottom);
        void SetDoubleTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double span, double webThickness);
        void SetDoubleTShapeDimensionsTapered(double depth, double flangeThickness, double flangeWidth, double span, double webThicknessTop, double webThicknessBottom);
    }

    public interface IIsmParametricSteelDeck : IIsmSteelDeck, IIsmSurfaceMemberMaterial
    {
        bool GetSineWaveDeckDimensions(out double depth, out double waveLength);
        bool GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth);
    }

    public interface IIsmParametricSteelJoist : IIsmSteelJoist
    {
        bool GetParallelChord(out double depth, out IsmSteelJoistBearing bearing);
        bool GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out IsmLimitState loadKind, out IsmSteelJoistBearing bearing);
    }

    public interface IIsmPerpendicularRebar : IIsmRebar
    {
        double? ActualSpacing { get; }
        IIsmCurve3D BarShape { get; }
        bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance);
        bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance);
        double? EndHookDirection { get; set; }
        IIsmRebarHookAxes EndHookGlobalAxes { get; }
        IIsmRebarHookAxes EndHookLocalAxes { get; }
        bool FlipLayoutPath();
        bool FlipSAxis();
        bool HasPerpendicularLayout();
        bool HasSkewLayout();
        IIsmCurve3D LayoutPath { get; set; }
        IIsmCurve2D PlanarBarShape { get; }
        void PutInStandardForm();
        IIsmPoint3D SAxis { get; }
        void SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis);
        int? SpaceCount { get; }
        double? Spacing { get; set; }
        double? StartHookDirection { get; set; }
        IIsmRebarHookAxes StartHookGlobalAxes { get; }
        IIsmRebarHookAxes StartHookLocalAxes { get; }
        IIsmPoint3D TAxis { get; }
        int? AutoBarCount { get; }
        double? AutoDetailedLength { get; }
        double? AutoLayoutLength { get; }
        double? AutoGroupBarWeight { get; }
        int? CalculateBarCount();
        double? CalculateDetailedLength();
        double? CalculateLayoutLength();
        double? CalculateGroupBarWeight();
    }

    public partial interface IIsmPlane3D : IIsmGeometric3D
    {
        IIsmPoint3D OriginPoint { get; }
        IIsmPoint3D NormalVector { get; }
    }

    public interface IIsmPoint2D : IIsmGeometric2D
    {
        double CrossProduct(IIsmPoint2D other);
        double Distance(IIsmPoint2D other);
        double DotProduct(IIsmPoint2D other);
        bool Equals(IIsmPoint2D other, double proportionalTolerance, double absoluteTolerance);
        bool Equals(IIsmPoint2D other);
        double Magnitude();
        IIsmPoint2D Minus(IIsmPoint2D other);
        IIsmPoint2D MirroredAboutYAxis();
        IIsmPoint2D Offset(IIsmPoint2D distance);
        IIsmPoint2D Plus(IIsmPoint2D other);
        IIsmPoint2D Rotated(double angle);
        IIsmPoint2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmPoint2D Times(double scaleFactor);
        IIsmPoint2D UnitVector();
        double X { get; }
        double Y { get; }
    }

    public interface IIsmPoint3D : IIsmGeometric3D
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
        bool Equals(IIsmPoint3D other);
        bool Equals(IIsmPoint3D other, double proportionalTolerance, double absoluteTolerance);
        double Magnitude();
        IIsmPoint3D CrossProduct(IIsmPoint3D other);
        double DotProduct(IIsmPoint3D other);
        double Distance(IIsmPoint3D other);
        IIsmPoint3D Offset(IIsmPoint3D distance);
        IIsmPoint3D Plus(IIsmPoint3D other);
        IIsmPoint3D Minus(IIsmPoint3D other);
        IIsmPoint3D Times(double scaleFactor);
        IIsmPoint3D UnitVector();
        bool HasStandardRAxisDirection();
        bool HasStandardTAxisDirection();
        IIsmPoint3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmPoint3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmPoint3D InLocalVectorCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmPoint3D InGlobalVectorCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public interface IIsmPointForceMemberLoad : IIsmForceMemberLoad
    {
        IIsmPoint3D Force { get; set; }
        bool? IsNodalLoad { get; set; }
        IIsmPoint3D Location { get; set; }
        IIsmPoint3D Moment { get; set; }
    }

    public interface IIsmPointReaction : IIsmReaction
    {
        IIsmPoint3D Force { get; set; }
        IIsmPoint3D Location { get; set; }
        IIsmPoint3D Moment { get; set; }
        bool CopyShadowId(double tolerance);
    }

    public partial interface IIsmPointSupport : IIsmSupportMember
    {
        IsmFixityDirection EffectiveRAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveSAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveTAxisTranslationDirection { get; }
        IIsmPoint3D Location { get; set; }
        IIsmPoint3D RAxis { get; }
        bool? RAxisRotationFixed { get; set; }
        bool? RAxisRotationFullyFixed { get; set; }
        double? RAxisRotationStiffness { get; set; }
        IsmFixityDirection? RAxisTranslationDirection { get; set; }
        bool? RAxisTranslationFixed { get; set; }
        bool? RAxisTranslationFullyFixed { get; set; }
        double? RAxisTranslationStiffness { get; set; }
        IIsmPoint3D SAxis { get; }
        bool? SAxisRotationFixed { get; set; }
        bool? SAxisRotationFullyFixed { get; set; }
        double? SAxisRotationStiffness { get; set; }
        IsmFixityDirection? SAxisTranslationDirection { get; set; }
        bool? SAxisTranslationFixed { get; set; }
        bool? SAxisTranslationFullyFixed { get; set; }
        double? SAxisTranslationStiffness { get; set; }
        void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        IIsmPoint3D TAxis { get; }
        bool? TAxisRotationFixed { get; set; }
        bool? TAxisRotationFullyFixed { get; set; }
        double? TAxisRotationStiffness { get; set; }
        IsmFixityDirection? TAxisTranslationDirection { get; set; }
        bool? TAxisTranslationFixed { get; set; }
        bool? TAxisTranslationFullyFixed { get; set; }
        double? TAxisTranslationStiffness { get; set; }
    }

    public interface IIsmPolyline2D : IIsmCurve2D
    {
        IIsmPolyline2D MirroredAboutYAxis();
        IIsmPolyline2D Offset(IIsmPoint2D distance);
        IIsmPoint2D Point(int index);
        int PointCount { get; }
        IIsmPolyline2D Rotated(double angle);
        IIsmPolyline2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmLineSegment2D Segment(int index);
        int SegmentCount { get; }
    }

    public interface IIsmPolyline3D : IIsmCurve3D
    {
        IIsmPolyline3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmPolyline3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmPolyline3D Offset(IIsmPoint3D distance);
        IIsmPoint3D Point(int index);
        int PointCount { get; }
        IIsmPolyline3D Reversed();
        IIsmPolyline3D Scaled(double scaleFactor);
        IIsmLineSegment3D Segment(int index);
        int SegmentCount { get; }
    }

    public interface IIsmProjectWiseApi
    {
        bool IsIntegrationAvailable();
        bool OpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly);
        bool SaveRepositoryDialog(string fileName, ref string localFilePath);
        bool IsProjectWiseDocument(string localFilePath, out bool isOpen, out bool isOutToMe);
        bool GetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker);
        IList<string> GetAllOpenDocuments();
        bool OpenDocument(ref string localFilePath, bool readOnly);
        bool CloseDocument(string localFilePath, bool freeDocument);
    }

    public interface IIsmPropertyHolder
    {
        void ClearAllCustomProperties();
        void ClearCustomPropertiesExcept(IList<string> propertiesToKeep);
        void ClearCustomProperty(string propertyName);
        void ClearProperty(string propertyName);
        IList<string> DefinedCustomProperties();
        IList<string> DefinedProperties();
        string GetCustomProperty(string propertyName);
        object GetProperty(string propertyName);
        IIsmPropertyInfo GetPropertyInfo(string propertyName);
        object GetPropertyOrDefault(string propertyName, object defaultValue);
        string GetUserValueString(string propertyName);
        bool IsPropertyDefined(string propertyName);
        bool IsPropertySupported(string propertyName);
        void SetCustomProperty(string propertyName, string value);
        void SetProperty(string propertyName, object value);
        void SetUserValueString(string propertyName, string userValue);
        IList<string> SupportedProperties();
    }

    public partial interface IIsmPropertyInfo
    {
        bool IsClearable { get; }
        bool IsGeometricListProperty { get; }
        bool IsGeometricProperty { get; }
        bool IsListProperty { get; }
        bool IsNullableValueType { get; }
        bool IsReferenceListProperty { get; }
        bool IsReferenceProperty { get; }
        bool IsWritable { get; }
        Type ListItemValueType { get; }
        string Name { get; }
        Type NullableValueType { get; }
        Type PropertyValueType { get; }
        string UserUnits { get; }
    }

    public interface IIsmProxy : IIsmObject
    {
        string ProxyType { get; set; }
        IList<IIsmGeometric3D> Geometry { get; set; }
        void SetGeometry(IIsmGeometric3D geometry);
    }

    public interface IIsmRadialGrid : IIsmGrid
    {
        IIsmCircularGridLine AddCircularGridLine(string id);
        IIsmRadialGridLine AddRadialGridLine(string id);
        IList<IIsmCircularGridLine> CircularGridLines { get; }
        IList<IIsmCircularGridLine> CircularGridLinesInOrder { get; }
        bool CopyGridLineShadowIds(double angleTolerance, double radiusTolerance);
        double? MaximumAngle { get; }
        double? MaximumRadius { get; }
        double? MinimumAngle { get; }
        double? MinimumRadius { get; }
        IList<IIsmRadialGridLine> RadialGridLines { get; }
        IList<IIsmRadialGridLine> RadialGridLinesInOrder { get; }
    }

    public interface IIsmRadialGridLine : IIsmGridLine
    {
        double? Angle { get; set; }
        bool CopyShadowId(double tolerance);
        double? EffectiveMaximumRadius { get; }
        double? EffectiveMinimumRadius { get; }
        IIsmRadialGrid Grid { get; }
        IIsmLineSegment3D Line { get; }
        double? MaximumRadius { get; set; }
        double? MinimumRadius { get; set; }
    }

    public interface IIsmReaction : IIsmSubObject
    {
        IIsmLoadCase LoadCase { get; }
        IIsmMember Member { get; }
    }

    public interface IIsmRebar : IIsmSubObject
    {
        bool AddMember(IIsmSpanningMember member);
        IIsmRebarCage Cage { get; set; }
        IList<double> CustomBendRadii { get; set; }
        double? CustomEndHookExtension { get; set; }
        double? CustomEndHookRadius { get; set; }
        double? CustomStartHookExtension { get; set; }
        double? CustomStartHookRadius { get; set; }
        IsmRebarHook? EndHook { get; set; }
        IIsmRebarMaterial Material { get; set; }
        IList<IIsmSpanningMember> Members { get; }
        bool RemoveMember(IIsmSpanningMember member);
        IsmRebarHook? StartHook { get; set; }
        IsmRebarUse? Use { get; set; }
    }

    public interface IIsmRebarArrangement
    {
    }

    public interface IIsmRebarCage : IIsmObject
    {
        IList<IIsmRebar> Bars { get; }
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeBars);
    }

    public interface IIsmRebarCircularArrangement
    {
    }

    public interface IIsmRebarCrossTieInfo
    {
    }

    public interface IIsmRebarCrossTieInfoList
    {
    }

    public interface IIsmRebarHookAxes
    {
        IIsmPoint3D BarDirection { get; }
        IIsmPoint3D HookDirection(double angle);
        IIsmPoint3D HookDirection_0Degrees { get; }
        IIsmPoint3D HookDirection_90Degrees { get; }
    }

    public interface IIsmRebarLayer
    {
    }

    public interface IIsmRebarLayerArrangement
    {
    }

    public interface IIsmRebarLayerList
    {
    }

    public interface IIsmRebarMaterial : IIsmObject
    {
        double? Area { get; set; }
        IsmRebarCoating? Coating { get; set; }
        IsmRebarDetailingCode? DetailingCode { get; set; }
        double? Diameter { get; set; }
        bool CopyShadowId(double areaTolerance, double diameterTolerance, double stressTolerance);
        IList<IIsmRebar> UsedByBars { get; }
        IsmRebarSurface? Surface { get; set; }
        double? YieldStress { get; set; }
    }

    public interface IIsmRebarPointArrangement
    {
    }

    public interface IIsmRebarPointSettings
    {
    }

    public interface IIsmRebarPolygonalArrangement
    {
    }

    public interface IIsmRebarPolygonalArrangementPoint
    {
    }

    public interface IIsmRebarPolygonalArrangementPointList
    {
    }

    public interface IIsmRebarPolylineArrangement
    {
    }

    public interface IIsmRebarSingleArrangement
    {
    }

    public interface IIsmRectangleParallelRebar : IIsmParallelRebar
    {
        double? Depth { get; set; }
        double? Width { get; set; }
        int? CornerBarCount { get; set; }
        int? LeftBarCount { get; set; }
        int? RightBarCount { get; set; }
        int? TopBarCount { get; set; }
        int? BottomBarCount { get; set; }
    }

    public interface IIsmRectangleTieRebar : IIsmPerpendicularRebar
    {
        double? Depth { get; set; }
        double? Width { get; set; }
    }

    public partial interface IIsmSection : IIsmObject
    {
        IList<IIsmCurveMember> UsedByCurveMembers { get; }
    }

    public interface IIsmSectionProperties
    {
        double? AngleXtoU { get; }
        double? Area { get; }
        double? ShearArea_X { get; }
        double? ShearArea_Y { get; }
        double? TanAngleXtoU { get; }
        double? MomentOfInertia_XX { get; }
        double? MomentOfInertia_YY { get; }
        double? ProductOfInertia_XY { get; }
        double? WarpingConstant { get; }
        double? PolarMomentOfInertia { get; }
        double? PolarMomentOfInertia_ShearCenter { get; }
        double? PolarRadiusOfGyration { get; }
        double? StiffnessTorsionConstant { get; }
        double? ShearCenter_X { get; }
        double? ShearCenter_Y { get; }
        double? RadiusOfGyration_XX { get; }
        double? RadiusOfGyration_YY { get; }
        double? SectionModulus_XX_MaxY { get; }
        double? SectionModulus_XX_MinY { get; }
        double? SectionModulus_YY_MaxX { get; }
        double? SectionModulus_YY_MinX { get; }
        double? SectionModulus_XX_Max { get; }
        double? SectionModulus_XX_Min { get; }
        double? SectionModulus_YY_Max { get; }
        double? SectionModulus_YY_Min { get; }
        double? MomentOfInertia_UU { get; }
        double? MomentOfInertia_VV { get; }
        double? RadiusOfGyration_UU { get; }
        double? RadiusOfGyration_VV { get; }
        double? SectionModulus_UU_MaxV { get; }
        double? SectionModulus_UU_MinV { get; }
        double? SectionModulus_VV_MaxU { get; }
        double? SectionModulus_VV_MinU { get; }
        double? SectionModulus_UU_Max { get; }
        double? SectionModulus_UU_Min { get; }
        double? SectionModulus_VV_Max { get; }
        double? SectionModulus_VV_Min { get; }
        double? PolarSectionModulus { get; }
        double? MaxU_FromCentroid { get; }
        double? MinU_FromCentroid { get; }
        double? MaxV_FromCentroid { get; }
        double? MinV_FromCentroid { get; }
        double? PlasticCentroid_X { get; }
        double? PlasticCentroid_Y { get; }
        double? PlasticSectionModulus_UU { get; }
        double? PlasticSectionModulus_VV { get; }
        double? PlasticSectionModulus_XX { get; }
        double? PlasticSectionModulus_YY { get; }
        double? ExternalPerimeter { get; }
        double? InternalPerimeter { get; }
        double? PolarRadiusOfGyration_ShearCenter { get; }
        double? StressTorsionConstant { get; }
    }

    public interface IIsmSession
    {
    }

    public interface IIsmShape2D : IIsmGeometric2D
    {
        bool Equals(IIsmShape2D other, double proportionalTolerance, double absoluteTolerance);
        IIsmShape2D MirroredAboutYAxis();
        IIsmShape2D Offset(IIsmPoint2D distance);
        IIsmShape2D Rotated(double angle);
        IIsmShape2D RotatedAbout(IIsmPoint2D center, double angle);
        IsmShape2DType ShapeType { get; }
        IIsmSurface2D Surface(int index);
        int SurfaceCount { get; }
        double Area { get; }
        IIsmShape2D Union(IIsmShape2D otherShape);
        IIsmShape2D Intersection(IIsmShape2D otherShape);
        IIsmShape2D Subtract(IIsmShape2D otherShape);
    }

    public interface IIsmShearStudZone : IIsmSubObject
    {
        int Index { get; }
        IIsmCurveMember Member { get; }
        int? StudCount { get; set; }
        double? StudDiameter { get; set; }
        double? StudLength { get; set; }
        double? StudTensileStrength { get; set; }
        double? ZoneLength { get; set; }
    }

    public interface IIsmSineWaveSteelDeck : IIsmParametricSteelDeck
    {
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance);
        double? Depth { get; set; }
        double? Thickness { get; set; }
        double? WaveLength { get; set; }
    }

    public interface IIsmSingleRebar : IIsmParallelRebar
    {
        double? StartHookDirection { get; set; }
        double? EndHookDirection { get; set; }
    }

    public interface IIsmSjiParallelChordJoistGirder : IIsmParametricSteelJoist
    {
        IsmSteelJoistBearing? Bearing { get; set; }
        bool CopyShadowId(double depthTolerance, double loadTolerance);
        double? Depth { get; set; }
        IsmLimitState? LoadKind { get; set; }
        double? PointLoad { get; set; }
        bool SetStandardSjiName();
        int? Spaces { get; set; }
    }

    public interface IIsmSolid3D : IIsmVolume3D
    {
        IIsmSolid3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSolid3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSolid3D Offset(IIsmPoint3D distance);
    }

    public interface IIsmSolidExtrusion3D : IIsmSolid3D
    {
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        IIsmSurface2D BaseSurface { get; }
        double Thickness { get; }
        IsmExtrusionPlacement Placement { get; }
        IIsmSolidExtrusion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSolidExtrusion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSolidExtrusion3D Offset(IIsmPoint3D distance);
    }

    public interface IIsmSpace3D : IIsmGeometric3D
    {
        IIsmSpace3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpace3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpace3D Intersection(IIsmSpace3D other);
        IIsmSpace3D Difference(IIsmSpace3D other);
        IIsmSpace3D Offset(IIsmPoint3D distance);
        IIsmSpace3D Union(IIsmSpace3D other);
        IsmSpace3DType SpaceType { get; }
    }

    public interface IIsmSpaceDifference3D : IIsmSpace3D
    {
        IIsmSpaceDifference3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceDifference3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpace3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmSpaceDifference3D Offset(IIsmPoint3D distance);
    }

    public interface IIsmSpaceIntersection3D : IIsmSpace3D
    {
        IIsmSpaceIntersection3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceIntersection3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpace3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmSpaceIntersection3D Offset(IIsmPoint3D distance);
    }

    public interface IIsmSpaceUnion3D : IIsmSpace3D
    {
        IIsmSpaceUnion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceUnion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpace3D FirstOperand { get; }
        IIsmSpaceUnion3D Offset(IIsmPoint3D distance);
        IIsmSpace3D SecondOperand { get; }
    }

    public interface IIsmSpanningMember : IIsmMember
    {
        IIsmAreaSurfaceRebar AddAreaSurfaceRebar(string id);
        IIsmCircleParallelRebar AddCircleParallelRebar(string id);
        IIsmCircleTieRebar AddCircleTieRebar(string id);
        IIsmConcentratedSurfaceRebar AddConcentratedSurfaceRebar(string id);
        IIsmCustomParallelRebar AddCustomParallelRebar(string id);
        IIsmCustomPerpendicularRebar AddCustomPerpendicularRebar(string id);
        IIsmDiamondTieRebar AddDiamondTieRebar(string id);
        IIsmFeatureAddition AddFeatureAddition(string id);
        IIsmFeatureSubtraction AddFeatureSubtraction(string id);
        IIsmGridParallelRebar AddGridParallelRebar(string id);
        IIsmLappedTopRectangleTieRebar AddLappedTopRectangleTieRebar(string id);
        IIsmLayerParallelRebar AddLayerParallelRebar(string id);
        IIsmOpenUTieRebar AddOpenUTieRebar(string id);
        IIsmRectangleParallelRebar AddRectangleParallelRebar(string id);
        IIsmRectangleTieRebar AddRectangleTieRebar(string id);
        IIsmSingleRebar AddSingleRebar(string id);
        IIsmSpiralTieRebar AddSpiralTieRebar(string id);
        IIsmStraightPerpendicularRebar AddStraightPerpendicularRebar(string id);
        IList<IIsmFeature> Features { get; }
        IsmLoadResistance? LoadResistance { get; set; }
        IList<IIsmMemberLoad> Loads { get; }
        IList<IIsmRebar> Rebars { get; }
        IList<IIsmSupportMember> RepresentedBySupports { get; }
    }

    public interface IIsmSpiralTieRebar : IIsmPerpendicularRebar
    {
        double? Diameter { get; set; }
    }

    public interface IIsmStandardSteelDeck : IIsmParametricSteelDeck
    {
        double? BottomHorizontalWidth { get; set; }
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance);
        double? Depth { get; set; }
        double? DiagonalWidth { get; set; }
        double? Thickness { get; set; }
        double? TopHorizontalWidth { get; set; }
    }

    public interface IIsmStandardsError
    {
        IIsmObject ErrorObject { get; }
        string ErrorName { get; }
        string ErrorDetails { get; }
        string Summary { get; }
    }

    public interface IIsmSteel : IIsmCurveMemberMaterial, IIsmFeatureMaterial, IIsmSurfaceMemberMaterial
    {
        double? ElasticModulus { get; set; }
        double? PoissonsRatio { get; set; }
        double? TensileStrength { get; set; }
        double? ThermalExpansionCoefficient { get; set; }
        double? YieldStress { get; set; }
    }

    public partial interface IIsmSteelDeck : IIsmMaterial
    {
        double? Thickness { get; }
        double? CoverageWidth { get; }
        IsmSteelDeckKind? DeckKind { get; }
        double? Depth { get; }
        double? OverlapWidth { get; }
        IIsmCurve2D Profile { get; }
        double? SheetWidth { get; }
        IList<IIsmCompositeDeck> UsedByCompositeDecks { get; }
    }

    public interface IIsmSteelJoist : IIsmSection
    {
        IsmSteelJoistBearing? Bearing { get; }
        bool GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList<IIsmLineSegment2D> web);
        IsmSteelJoistKind? JoistKind { get; }
    }

    public interface IIsmStory : IIsmObject
    {
        bool AddGrid(IIsmGrid grid);
        bool CopyShadowIdByName();
        IList<IIsmGrid> Grids { get; set; }
        IList<IIsmMember> MembersOn { get; }
        double? ReferenceElevation { get; set; }
        bool RemoveGrid(IIsmGrid grid);
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGrids, bool includeMembersOn);
    }

    public interface IIsmStraightPerpendicularRebar : IIsmPerpendicularRebar
    {
        double? Length { get; set; }
    }

    public interface IIsmSubObject : IIsmObject
    {
    }

    public interface IIsmSubStructure : IIsmObject
    {
        void AssignObject(IIsmObject ismObject);
        bool IsObjectAssigned(IIsmObject ismObject, bool includeChildren);
        void RemoveObject(IIsmObject ismObject);
        IList<IIsmObject> Objects { get; set; }
        IList<IIsmObject> GetObjects(IsmObjectType? ismType);
        bool CopyShadowIdByName();
        void ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        void ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
    }

    public interface IIsmSupportMember : IIsmMember
    {
        IList<IIsmSpanningMember> RepresentedMembers { get; set; }
        bool AddRepresentedMember(IIsmSpanningMember member);
        bool RemoveRepresentedMember(IIsmSpanningMember member);
    }

    public interface IIsmSurface2D : IIsmShape2D
    {
        bool Equals(IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance);
        int HoleCount { get; }
        IIsmCurve2D HolePerimeter(int index);
        IIsmSurface2D MirroredAboutYAxis();
        IIsmSurface2D Offset(IIsmPoint2D distance);
        IIsmCurve2D Perimeter { get; }
        IIsmSurface2D Rotated(double angle);
        IIsmSurface2D RotatedAbout(IIsmPoint2D center, double angle);
        IsmSurface2DType SurfaceType { get; }
    }

    public interface IIsmSurface3D : IIsmGeometric3D
    {
        IsmSurface3DType SurfaceType { get; }
        IIsmPoint3D ClosestPoint(IIsmPoint3D point);
        IIsmPoint3D NormalVectorAt(IIsmPoint3D point);
        IIsmSurface3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSurface3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        bool IsCurveOnSurface(IIsmCurve3D curve, double tolerance);
        bool IsPointOnSurface(IIsmPoint3D point, double tolerance);
        IIsmSurface3D Offset(IIsmPoint3D distance);
        bool IsPlanar { get; }
    }

    public interface IIsmSurfaceForceMemberLoad : IIsmForceMemberLoad
    {
        IIsmPoint3D Force(int index);
        IIsmPoint3D Force0 { get; set; }
        IIsmPoint3D Force1 { get; set; }
        IIsmPoint3D Force2 { get; set; }
        bool IsUniformForceAndMoment();
        IIsmCurve3D Location { get; set; }
        IIsmPoint3D Moment(int index);
        IIsmPoint3D Moment0 { get; set; }
        IIsmPoint3D Moment1 { get; set; }
        IIsmPoint3D Moment2 { get; set; }
        IIsmPoint3D ReferencePoint(int index);
        IIsmPoint3D ReferencePoint0 { get; set; }
        IIsmPoint3D ReferencePoint1 { get; set; }
        IIsmPoint3D ReferencePoint2 { get; set; }
        void SetForce(int index, IIsmPoint3D force);
        void SetMoment(int index, IIsmPoint3D moment);
        void SetReferencePoint(int index, IIsmPoint3D referencePoint);
        void SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment);
        bool SetReferencePointsAndAdjustLoads(IIsmPoint3D newPoint0, IIsmPoint3D newPoint1, IIsmPoint3D newPoint2);
        bool CopyCompatibleShadowReferencePointsAndAdjustAll();
    }

    public partial interface IIsmSurfaceMember : IIsmSpanningMember
    {
        IIsmSurfaceMemberModifier AddModifier(string id);
        IIsmSurfaceMemberOpening AddOpening(string id);
        bool AlignNodes();
        IList<IIsmSurfaceMemberRegion> AllRegions { get; }
        double? AutoArea { get; }
        double? AutoVolume { get; }
        double? AutoWeight { get; }
        double? CalculateArea();
        double? CalculateVolume();
        double? CalculateWeight();
        bool CopyCompatibleShadowSystemKind();
        bool CopyShadowBoundaryOrientationAndAdjustAll();
        bool CopyShadowId(double tolerance);
        bool CopyShadowPlacementSurfaceAndAdjustAll();
        IList<IIsmNode> CornerNodes(double tolerance);
        bool HasUniformMaterial { get; }
        bool IsBaseSurfacePlanar();
        IList<IIsmSurfaceMemberModifier> Modifiers { get; }
        IList<IIsmSurfaceMemberOpening> Openings { get; }
        void PutInStandardForm();
        void ReverseOrientation();
        bool SetPlacementSurfaceAndAdjustAll(IsmPlacementSurface placementSurface);
        void SetUniformMaterial(IIsmSurfaceMemberMaterial material);
        bool SetUseBasedOnBoundary();
        IsmSurfaceMemberSystemKind? SystemKind { get; set; }
        IsmSurfaceMemberUse? Use { get; set; }
        bool? IsCornerNode(IIsmNode node, double tolerance);
        bool? IsEdgeNode(IIsmNode node, double cornerTolerance, double edgeTolerance);
        bool? IsInteriorNode(IIsmNode node, double cornerTolerance, double edgeTolerance);
    }

    public interface IIsmSurfaceMemberMaterial : IIsmMaterial
    {
        IList<IIsmSurfaceMemberModifier> UsedBySurfaceMemberModifiers { get; }
        IList<IIsmSurfaceMember> UsedBySurfaceMembers { get; }
        bool IncludesThickness { get; }
    }

    public partial interface IIsmSurfaceMemberModifier : IIsmSubObject
    {
        bool CopyShadowId(double tolerance);
        bool CopyShadowIdByModificationPriority();
        bool CopyShadowPlacementSurfaceAndAdjustOffset();
        void ForceBoundaryToBeInSurfaceMemberSurface();
        int? ModificationPriority { get; set; }
        bool SetPlacementSurfaceAndAdjustOffset(IsmPlacementSurface placementSurface);
        IIsmSurfaceMember SurfaceMember { get; }
        IsmSurfaceMemberModifierUse? Use { get; set; }
    }

    public interface IIsmSurfaceMemberOpening : IIsmSubObject
    {
        IIsmCurve3D GetPlanarBoundary();
        void SetPlanarBoundary(IIsmCurve3D planarBoundary);
        IIsmTrimmedSurface3D Location { get; set; }
        bool CopyShadowId(double tolerance);
        bool CopyShadowBoundaryPointOrder();
        void ForceBoundaryToBeInSurfaceMemberSurface();
        IIsmSurfaceMember SurfaceMember { get; }
    }

    public partial interface IIsmSurfaceMemberRegion
    {
        IsmSurfaceMemberBendingBehavior? BendingBehavior { get; set; }
        IIsmCurve3D GetPlanarBoundary();
        void SetPlanarBoundary(IIsmCurve3D planarBoundary);
        bool IsPlanar { get; }
        IIsmTrimmedSurface3D Location { get; set; }
        bool CopyCompatibleShadowBendingBehavior();
        bool CopyShadowBoundaryPointOrderAndAdjustAll();
        bool HasSolidMaterial { get; }
        IIsmSurfaceMemberMaterial Material { get; set; }
        double? Offset { get; set; }
        IsmPlacementSurface? PlacementSurface { get; set; }
        IIsmPoint3D RAxisOrientation { get; set; }
        double? Thickness { get; set; }
    }

    public interface IIsmSurfaceRebar : IIsmRebar
    {
        IIsmPoint3D BarDirection { get; set; }
        double? BarSpacing { get; set; }
        double? EndHookDirection { get; set; }
        void FlipBarDirection();
        IIsmRebarHookAxes HookGlobalAxes { get; }
        IIsmRebarHookAxes HookLocalAxes { get; }
        void PutInStandardForm();
        double? StartHookDirection { get; set; }
    }

    public interface IIsmTableSection : IIsmFixedParametricSection
    {
        bool IsProxySection { get; }
        string Manufacturer { get; }
        string Revision { get; }
        string SectionName { get; }
        string StandardsOrganization { get; }
    }

    public interface IIsmTableSteelDeck : IIsmParametricSteelDeck
    {
        string ProfileName { get; }
        bool IsProxyDeck { get; }
        string Organization { get; }
        string Revision { get; }
    }

    public interface IIsmTableSteelJoist : IIsmParametricSteelJoist
    {
        bool IsProxyJoist { get; }
        string JoistName { get; }
        double? MassPerLength { get; }
        string Organization { get; }
        string Revision { get; }
    }

    public partial interface IIsmTestResult
    {
        string Actual { get; }
        IList<IIsmTestResult> Children { get; }
        string Comparison { get; }
        string Expected { get; }
        bool Failed { get; }
        int FailedTestCount { get; }
        string GenerateXmlReport(string testName);
        bool IsBranch { get; }
        bool IsLeaf { get; }
        string Name { get; }
        IIsmTestResult Parent { get; }
        bool Passed { get; }
        int PassedTestCount { get; }
        void RemovePassedTests();
        void Remove();
        void RemoveTestsViaWildCard(string pathExpression);
        void RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression);
        void RemoveTestsViaRegex(string pathExpression);
        void RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression);
        string SummaryText { get; }
        string Tolerance { get; }
    }

    public interface IIsmTimber : IIsmCurveMemberMaterial, IIsmFeatureMaterial, IIsmSurfaceMemberMaterial
    {
    }

    public interface IIsmTrimmedSurface3D : IIsmGeometric3D
    {
        IIsmSurface3D Surface { get; }
        IIsmCurve3D[] Boundaries { get; }
        IIsmTrimmedSurface3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmTrimmedSurface3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmTrimmedSurface3D CreateOpeningLocation(IIsmCurve3D openingBoundary, IIsmPoint3D projectionDirection);
        IIsmTrimmedSurface3D CreateOpeningLocation(IIsmCurve3D openingBoundary);
    }

    public interface IIsmUnitConverter
    {
    }

    public interface IIsmUpdateApplicationInfo
    {
        IList<IIsmObject> AddedObjects { get; }
        IList<IIsmObject> ModifiedObjects { get; }
        IIsmModel OriginalModel { get; }
        IList<IIsmObject> RemovedObjects { get; }
        IIsmModel UpdatedModel { get; }
    }

    public interface IIsmVaryingSection : IIsmSection
    {
        IList<IIsmVaryingSectionSegment> Segments { get; }
        IList<IIsmVaryingSectionSegment> SegmentsInOrder { get; }
        IIsmVaryingSectionSegment AddSegment();
        bool CopyShadowId();
    }

    public interface IIsmVaryingSectionSegment : IIsmSubObject
    {
        IIsmConstantSection EndSection { get; set; }
        int Index { get; }
        IIsmConstantSection StartSection { get; set; }
        IsmTransition? Transition { get; set; }
        IIsmVaryingSection VaryingSection { get; }
    }

    public interface IIsmVolume3D : IIsmSpace3D
    {
        IIsmVolume3D Intersection(IIsmSpace3D other);
        IIsmVolume3D Difference(IIsmSpace3D other);
        IIsmVolume3D Offset(IIsmPoint3D distance);
        IIsmVolume3D Union(IIsmVolume3D other);
        IIsmVolume3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolume3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public interface IIsmVolumeDifference3D : IIsmVolume3D
    {
        IIsmVolume3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmVolumeDifference3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeDifference3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeDifference3D Offset(IIsmPoint3D distance);
    }

    public interface IIsmVolumeExtrusion3D : IIsmVolume3D
    {
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        IIsmShape2D BaseShape { get; }
        double Thickness { get; }
        IsmExtrusionPlacement Placement { get; }
        IIsmVolumeExtrusion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeExtrusion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeExtrusion3D Offset(IIsmPoint3D distance);
    }

    public interface IIsmVolumeIntersection3D : IIsmVolume3D
    {
        IIsmVolume3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmVolumeIntersection3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeIntersection3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeIntersection3D Offset(IIsmPoint3D distance);
    }

    public interface IIsmVolumeUnion3D : IIsmVolume3D
    {
        IIsmVolume3D FirstOperand { get; }
        IIsmVolume3D SecondOperand { get; }
        IIsmVolumeUnion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeUnion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeUnion3D Offset(IIsmPoint3D distance);
    }

    public enum IsmAnalysisKind
    {
        Unset = 0,
        Static = 200,
    }

    public enum IsmAngleUnit
    {
        Unset = 0,
        Degree = 10,
        Radian = 20,
        IAU_Radians = Radian,
        IAU_NotSet = Unset,
        IAU_Degrees = Degree,
        angle_uDegree = 24,
    }

    public enum IsmChangeMagnitude
    {
        Unset = 0,
        Major = 10,
        Minor = 20,
        IsmMajorChange = Major,
        IsmMinorChange = Minor,
    }

    public enum IsmConcreteCompressiveStrengthTest
    {
        Unset = 0,
        BritishStandardsCube = 10,
        StandardCylinder = 20,
    }

    public enum IsmConcretePropertyCalc
    {
        Unset = 0,
        PerCode = 10,
        Specified = 20,
    }

    public enum IsmCurve2DType
    {
        Unset = 0,
        CircularArc = 100,
        CurveChain = 200,
        EllipticalArc = 250,
        LineSegment = 300,
        Polyline = 400,
    }

    public enum IsmCurve3DType
    {
        Unset = 0,
        CircularArc = 20,
        CurveChain = 30,
        EllipticalArc = 40,
        LineSegment = 100,
        Polyline = 200,
        Bspline = 300,
        BsplineCurve = Bspline,
    }

    public enum IsmCurveMemberAxialBehavior
    {
        Unset = 0,
        CompressionOnly = 1,
        TensionOnly = 2,
        CompressionAndTension = 3,
    }

    public enum IsmCurveMemberSystemKind
    {
        Unset = 0,
        ConcreteUnspecified = 100,
        ConcreteCastInPlace = 200,
        ConcreteCastInPlacePostTensioned = 300,
        ConcreteCastInPlaceReinforced = 400,
        ConcretePrecast = 500,
        ConcretePrecastPostTensioned = 600,
        ConcretePrecastPreTensioned = 700,
        ConcretePrecastReinforced = 800,
        MasonryUnspecified = 900,
        SteelUnspecified = 1300,
        SteelBuiltUp = 1400,
        SteelCable = 1500,
        SteelCastellated = 1600,
        SteelCellular = 1700,
        SteelColdFormed = 1750,
        SteelJoist = 1800,
        SteelRod = 1900,
        SteelRolled = 2000,
        SteelTruss = 2100,
        TimberUnspecified = 2200,
        Unspecified = Unset,
    }

    public enum IsmCurveMemberUse
    {
        Unset = 0,
        Beam = 100,
        Column = 200,
        HorizontalBrace = 300,
        StripFooting = 400,
        Pedestal = 450,
        Pile = 500,
        VerticalBrace = 600,
        None = 601,
        VerticalColumn = 602,
        Load = 603,
        Brace = 604,
        SlopedColumn = 605,
        GenericTruss = 606,
        ConnectCurve = 607,
        AxialBrace = 608,
        AxialChord = 609,
        RigidEndZone = 610,
        Structural = 611,
        Upper = 612,
        AddedPile = 613,
        Other = 614,
        fromModel = 615,
        beam = 616,
        column = 617,
        pier = 618,
        pile = 619,
        bracing = 620,
        truss = 621,
        spring = 622,
        ConcentricBracing = 623,
        NonRestrainingBracing = 624,
        EccentricBracing = 625,
        NonRestrainingEccentricBracing = 626,
        Girder = Beam,
    }

    public enum IsmExtrusionPlacement
    {
        Unset = 0,
        Bottom = 10,
        Center = 20,
        Top = 30,
        ExtrusionPlacement_BorderedMiddle = 31,
        ExtrusionPlacement_TopBordered = 32,
    }

    public enum IsmFeatureAdditionUse
    {
        Unset = 0,
        BasePlate = 100,
        Connector = 200,
        EndPlate = 300,
        FlangeCover = 400,
        GussetPlate = 500,
        Haunch = 600,
        OpeningReinforcement = 700,
        ShearTab = 800,
        Splice = 900,
        WebDoubler = 1000,
        WebStiffener = 1100,
        Other = 10000,
        Concentric = 10001,
        Corbel = 10002,
        HalfStep = 10003,
        Nib = 10004,
        Overall = 10005,
        Overhang = 10006,
        ReturnFacade = 10007,
        Soffit = 10008,
        StartingFrom = 10009,
        Undefined = 10010,
    }

    public enum IsmFeatureSubtractionUse
    {
        Unset = 0,
        BoltHole = 100,
        Coping = 200,
        EndCut = 300,
        Opening = 400,
        Recess = 500,
        ReducedSection = 700,
        Other = 1000,
        Modifier = 1001,
        ISMSUBUSE_Recessed = 1002,
        LineGroove = 1003,
        ReturnRecess = 1004,
        Concentric = 1005,
        HalfStep = 1006,
        Nib = 1007,
        Overall = 1008,
        PocketRecess = 1009,
        StartingFrom = 1010,
        Undefined = 1011,
    }

    public enum IsmFixityDirection
    {
        Unset = 0,
        CompressionOnly = 1,
        TensionOnly = 2,
        CompressionAndTension = 3,
        ALL_DIRECTIONS = CompressionAndTension,
    }

    public enum IsmForceUnit
    {
        Unset = 0,
        Newton = 10,
        KiloNewton = 20,
        Pound = 30,
        Kip = 40,
        Kilogram = 50,
        MetricTon = 60,
        IFU_Newton = Newton,
        IFU_NotSet = Unset,
        IFU_KiloNewtons = KiloNewton,
        IFU_Kip = Kip,
        IFU_PoundForce = Pound,
        IFU_MetricTonForce = MetricTon,
        IFU_KilogramForce = Kilogram,
        force_uPound = 68,
        force_uNewton = 69,
        force_uKilonewton = 70,
    }

    public enum IsmGridLineKind
    {
        Unset = 0,
        Circular = 10,
        R = 20,
        Radial = 30,
        S = 40,
        Custom = 50,
        CircularGridLine = Circular,
        RadialGridLine = Radial,
        RGridLine = R,
        SGridLine = S,
        IsmCustomGridLineKind = Custom,
        CustomLine = Custom,
    }

    public enum IsmLengthUnit
    {
        Unset = 0,
        Millimeter = 10,
        Centimeter = 20,
        Meter = 30,
        Inch = 40,
        Foot = 50,
        Yard = 60,
        ILU_Meter = Meter,
        ILU_NotSet = Unset,
        ILU_Millimeter = Millimeter,
        ILU_Centimeter = Centimeter,
        ILU_Foot = Foot,
        ILU_Inch = Inch,
        ILU_Yard = Yard,
        length_uFeet = 68,
        length_uCentimeter = 69,
    }

    public enum IsmLimitState
    {
        Unset = 0,
        Service = 10,
        Ultimate = 20,
        Asd = 21,
    }

    public enum IsmLoadCause
    {
        Unset = 0,
        DeadUnspecified = 100,
        DeadStructure = 110,
        DeadSuperimposed = 120,
        DeadConstruction = 130,
        EarthPressureUnspecified = 200,
        EarthPressureService = 210,
        EarthPressureUltimate = 220,
        FloorUnspecified = 300,
        FloorConstruction = 310,
        FloorResidential = 320,
        FloorOffice = 330,
        FloorAssembly = 340,
        FloorStorage = 350,
        FloorRetail = 360,
        FluidUnspecified = 400,
        FluidContained = 410,
        FluidUncontained = 420,
        GroundWaterPressure = 500,
        Hydrodynamic = 610,
        Hydrostatic = 620,
        Ice = 700,
        ParkingUnspecified = 800,
        ParkingLight = 810,
        ParkingHeavy = 820,
        PostTensioning = 910,
        PostTensioningRestraint = 920,
        Hyperstatic = 920,
        RoofUnspecified = 1000,
        RoofAccess = 1010,
        RoofRain = 1020,
        RoofSnowUnspecified = 1030,
        RoofSnowUniform = 1040,
        RoofSnowDrift = 1050,
        SeismicUnspecified = 1100,
        SeismicService = 1110,
        SeismicUltimate = 1120,
        Settlement = 1200,
        Shrinkage = 1300,
        Thermal = 1400,
        WindUnspecified = 1500,
        WindService = 1510,
        WindUltimate = 1520,
        Other = 10000,
    }

    public enum IsmLoadResistance
    {
        Unset = 0,
        GravityOnly = 100,
        GravityAndLateral = 200,
        LateralOnly = 300,
        None = 400,
        NonStructural = 400,
    }

    public enum IsmMassUnit
    {
        Unset = 0,
        Kilogram = 10,
        Pound = 20,
        IMU_Kilogram = Kilogram,
        IMU_NotSet = Unset,
        IMU_PoundMass = Pound,
        mass_uLbm = 24,
        mass_uKilogram = 25,
    }

    public enum IsmObjectType
    {
        Unset = 0,
        Aluminum = 35,
        AreaSurfaceRebar = 50,
        BuiltUpSection = 100,
        BuiltUpSectionComponent = 200,
        CartesianGrid = 225,
        CartesianGridLine = 227,
        CircleParallelRebar = 231,
        CircleTieRebar = 233,
        CircularGridLine = 235,
        CompositeDeck = 240,
        ConcentratedSurfaceRebar = 250,
        Concrete = 300,
        CurveForceMemberLoad = 400,
        CurveMember = 700,
        CurveSupport = 740,
        CustomGrid = 760,
        CustomGridLine = 761,
        CustomParallelRebar = 800,
        CustomPerpendicularRebar = 820,
        CustomSection = 900,
        CustomSteelDeck = 940,
        DiamondTieRebar = 1000,
        FeatureAddition = 1060,
        FeatureSubtraction = 1065,
        GridParallelRebar = 1100,
        LappedTopRectangleTieRebar = 1160,
        LayerParallelRebar = 1170,
        LoadCase = 1200,
        Masonry = 1215,
        Node = 1235,
        OpenUTieRebar = 1270,
        OtherMaterial = 1280,
        ParallelChordSteelJoist = 1300,
        PointForceMemberLoad = 1400,
        PointReaction = 1460,
        PointSupport = 1475,
        Proxy = 1550,
        RadialGrid = 1600,
        RadialGridLine = 1602,
        RebarCage = 1810,
        RebarMaterial = 1830,
        RectangleParallelRebar = 1850,
        RectangleTieRebar = 1860,
        ShearStudZone = 2200,
        SineWaveSteelDeck = 2210,
        SingleRebar = 2220,
        SjiParallelChordJoistGirder = 2230,
        SpiralTieRebar = 2270,
        StandardSteelDeck = 2290,
        Steel = 2300,
        Story = 2400,
        StraightPerpendicularRebar = 2420,
        SubStructure = 2450,
        ParametricSection = 2500,
        SurfaceForceMemberLoad = 2600,
        SurfaceMember = 2700,
        SurfaceMemberModifier = 2800,
        SurfaceMemberOpening = 2900,
        TableSection = 3000,
        TableSteelDeck = 3010,
        TableSteelJoist = 3020,
        Timber = 3080,
        VaryingSection = 3100,
        VaryingSectionSegment = 3200,
        IsmSingleRebar = 3201,
        IsmVaryingSection = 3202,
        IsmVaryingSectionSegment = 3203,
        IsmPointReactionObject = 3204,
        IsmSjiParallelChordJoistGirder = 3205,
        StraightLineMemberLoad = 3206,
        AnalyticalLineMemberReference = 3207,
        LineMemberLoad = 3208,
        PointsLoad = 3209,
        LineMemberReaction = 3210,
        LineSectionFeature = 3211,
        LineSectionSupportFeature = 3212,
        RebarSet = 3213,
        RebarSetLocation = 3214,
        RebarSetAlignment = 3215,
        RebarSetBoundary = 3216,
        RebarSetBounded = 3217,
        RebarSetCircular = 3218,
        RebarSetFree = 3219,
        RebarSetRectangular = 3220,
        RebarSetSpiral = 3221,
        RebarShape = 3222,
        RebarShapeSegmentCircularArc = 3223,
        RebarShapeSegmentTangentPair = 3224,
        RebarSymbol = 3225,
        RebarShapeSegmentPolyArc = 3226,
        DeformedRebarLocation = 3227,
        DeformedRebarAlignmentPoint = 3228,
        DeformedRebarBoundary = 3229,
        DeformedRebarSet = 3230,
        DeformedRebarSymbol = 3231,
        AnalysisFee_CLmts = 3232,
        AnalysisFee_CMoments = 3233,
        AnalysisFee_CShear = 3234,
        AnalysisFee_Reactions = 3235,
        IsmTimberType = 3236,
        IsmCustomParallelRebar = 3237,
        IsmCustomPerpendicularRebar = 3238,
        ismBuiltUpSectionComponent = 3239,
        POINT_SUPPORT = 3240,
        ismCartesianGrid = 3241,
        ismCartesianGridLine = 3242,
        IsmSineWaveSteelDeck = 3243,
        IsmCustomGrid = 3244,
        IsmCustomGridLine = 3245,
        TABLE_SECTION = 3246,
        FIXED_PARAMETRIC_SECTION = 3247,
        CUSTOM_SECTION = 3248,
        BUILT_UP_SECTION = 3249,
        VARYING_SECTION = 3250,
        IsmSurfaceMemberModifier = 3251,
        Member = 3252,
        Load = 3253,
        MemberLoad = 3254,
        FatigueLoad = 3255,
        IsmCustomSection = 3256,
        IsmLoadCase = 3257,
        IsmPointReaction = 3258,
        IsmPointForceMemberLoad = 3259,
        IsmCurveForceMemberLoad = 3260,
        IsmSurfaceForceMemberLoad = 3261,
        StructuralModelConcrete = 3262,
        IsmStraightPerpendicularRebarType = 3263,
        NoObject = 3264,
        PointForce = 3265,
        CurveForce = 3266,
        IsmRadialGrid = 3267,
        IsmCartesianGrid = 3268,
    }

    public enum IsmParametricShapeKind
    {
        Unset = 0,
        BentPlate = 50,
        C = 100,
        DoubleL = 200,
        DoubleT = 210,
        HollowCircle = 300,
        HollowRectangle = 400,
        I = 500,
        L = 600,
        RoundedC = 610,
        RoundedLippedC = 640,
        RoundedLippedZ = 660,
        RoundedHollowRectangle = 670,
        RoundedZ = 675,
        SchifflerizedL = 680,
        SolidCircle = 700,
        SolidRectangle = 800,
        T = 900,
        Unknown = 10000,
    }

    public enum IsmPlacementSurface
    {
        Unset = 0,
        Bottom = 10,
        Center = 20,
        Top = 30,
        Middle = Center,
        Right = 32,
        TopSurface3D = 33,
        BottomSurface2D = 34,
        BottomSurface3D = 35,
        None = 36,
        Midplane = Center,
    }

    public enum IsmRebarCoating
    {
        Unset = 0,
        Epoxy = 10,
        Galvanized = 20,
        None = 30,
        Other = 1000,
    }

    public enum IsmRebarDetailingCode
    {
        Unset = 0,
        A23_3 = 100,
        Aci318 = 200,
        Aci318Metric = 300,
        AS3600 = 400,
        BS8110 = 500,
        CP65 = 600,
        EuroCode2 = 700,
        EuroCode2Malaysia = 800,
        EuroCode2Singapore = 900,
        EuroCode2UK = 1000,
        GB50010 = 1100,
        IS456 = 1200,
        Aci = Aci318,
        Cebfib = 1202,
    }

    public enum IsmRebarHook
    {
        Unset = 0,
        Anchor = 10,
        Hook90 = 20,
        Hook135 = 30,
        Hook180 = 40,
        LapSplice = 50,
        MechanicalSplice = 60,
        None = 70,
        OffsetLapSplice = 80,
        WeldedSplice = 90,
        Other = 1000,
        Lapped = 1001,
        OffsetLapped = 1002,
        Seismic = 1003,
        Standard = 1004,
        T = 1005,
        Wrap90Degrees = 1006,
        SeismicWrap90Degrees = 1007,
        Wrap135Degrees = 1008,
        Wrap180Degrees = 1009,
        Bend90Degrees = 1010,
        Bend135Degrees = 1011,
        Bend180Degrees = 1012,
        SeismicWrap135Degrees = 1013,
        Custom = 1014,
        Standard90 = Hook90,
        Standard135 = Hook135,
        OneEighty = Hook180,
        Seismic135 = 1015,
        Seismic90 = 1016,
        Minimum = 1017,
        Square = 1018,
    }

    public enum IsmRebarSurface
    {
        Unset = 0,
        Deformed = 10,
        Smooth = 20,
        Other = 1000,
        ISM_REBAR_SURFACE_PLAIN = 1001,
        ISM_REBAR_SURFACE_COATED = 1002,
    }

    public enum IsmRebarUse
    {
        Unset = 0,
        Primary = 10,
        SeismicTie = 20,
        Tie = 30,
        Slab = 31,
        ColumnTie = 32,
        Stirrup = 33,
        ISM_REBAR_USE_LONGITUDINAL = 34,
        ISM_REBAR_USE_SHEAR = 35,
        ISM_REBAR_USE_TORSION_SHEAR = 36,
    }

    public enum IsmSectionPlacementPoint
    {
        Unset = 0,
        LeftBottom = 1,
        MiddleBottom = 2,
        RightBottom = 3,
        LeftMiddle = 4,
        MiddleMiddle = 5,
        RightMiddle = 6,
        LeftTop = 7,
        MiddleTop = 8,
        RightTop = 9,
        CentroidCentroid = 10,
        Centroid = CentroidCentroid,
        CentroidBottom = 11,
        LeftCentroid = 12,
        RightCentroid = 13,
        CentroidTop = 14,
        ShearShear = 15,
        ShearCenter = ShearShear,
        ShearBottom = 16,
        LeftShear = 17,
        RightShear = 18,
        ShearTop = 19,
        TopLeft = LeftTop,
        TopMiddle = MiddleTop,
        TopRight = RightTop,
        BottomLeft = LeftBottom,
        BottomMiddle = MiddleBottom,
        BottomRight = RightBottom,
        LeftMiddleInside = 26,
        CenterLeft = 27,
        CenterMiddle = MiddleMiddle,
        CenterRight = 29,
        InsertionPoint = 30,
        RightMiddleInside = 31,
        MiddleCenter = MiddleMiddle,
        Gage = 33,
        GageBottom = 34,
        GageTop = 35,
        BottomCenter = MiddleBottom,
        TopCenter = MiddleTop,
        ShearCenterBottom = ShearBottom,
        ShearCenterTop = ShearTop,
        MiddleRight = RightMiddle,
        MiddleLeft = LeftMiddle,
        GageLeft = 42,
        GageRight = 43,
        ShearCenterLeft = LeftShear,
        ShearCenterRight = RightShear,
        FlangeCenterUFlange = 46,
        MiddlePolygon = 47,
        LowerLeft = LeftBottom,
        CentroidAll = CentroidCentroid,
        ShearCentre = ShearShear,
        CentroidAllZero = 48,
        OutsideAreaCentroid = 49,
        AssemblyBottom = 50,
        AssemblyTop = 51,
        Corner3 = 52,
        Corner4 = 53,
        Corner5 = 54,
        Corner9 = 55,
        BottomOutside = 56,
        BottomInside = 57,
        TopOutside = 58,
        TopInside = 59,
        LeftOutside = 60,
        RightOutside = 61,
        LeftInside = 62,
        RightInside = 63,
    }

    public enum IsmShape2DType
    {
        Unset = 0,
        MultiSurface = 100,
        Surface = 200,
    }

    public enum IsmSpace3DType
    {
        Unset = 0,
        HalfPlaneSpace = 100,
        SolidExtrusion = 200,
        SpaceDifference = 300,
        SpaceIntersection = 400,
        SpaceUnion = 600,
        VolumeDifference = 700,
        VolumeExtrusion = 800,
        VolumeIntersection = 900,
        VolumeUnion = 1000,
        IsmSolidExtrusion3D = 1001,
        SpaceDifference3D = 1002,
        SpaceUnion3D = 1003,
        space3DTypeHalfSpace = HalfPlaneSpace,
        space3DTypeSolidExtrusion = SolidExtrusion,
        space3DTypeExtrusion = VolumeExtrusion,
        space3DTypeSpaceDifference = SpaceDifference,
        space3DTypeSpaceIntersection = SpaceIntersection,
        space3DTypeSpaceUnion = SpaceUnion,
        space3DTypeVolumeDifference = VolumeDifference,
        space3DTypeVolumeIntersection = VolumeIntersection,
        space3DTypeVolumeUnion = VolumeUnion,
    }

    public enum IsmSteelDeckKind
    {
        Unset = 0,
        Custom = 100,
        SineWave = 200,
        Standard = 300,
        Unknown = 1000,
        eStandardDeck = Standard,
        eSineWaveDeck = SineWave,
        eInvalid = Unknown,
        Sine = SineWave,
        StandardDeck = Standard,
    }

    public enum IsmSteelJoistBearing
    {
        Unset = 0,
        Bottom = 10,
        Top = 20,
        Bearing = 21,
        SkewBearing = 22,
        UNKNOWN = Unset,
    }

    public enum IsmSteelJoistKind
    {
        Unset = 0,
        ParallelChord = 300,
        SjiGirderParallelChord = 400,
        Ogs = SjiGirderParallelChord,
        Parallel = ParallelChord,
        SJ_PARALLEL_CHORD = ParallelChord,
    }

    public enum IsmSurface2DType
    {
        Unset = 0,
        PerimeterSurface = 200,
    }

    public enum IsmSurface3DType
    {
        Unset = 0,
        Plane = 10,
        Cylinder = 20,
        EllipticalCylinder = 30,
    }

    public enum IsmSurfaceMemberBendingBehavior
    {
        Unset = 0,
        OneWay = 1,
        TwoWay = 7,
        TwoWayTwistFree = 3,
        LongitudinalMembraneAndOrthogonalShear = 8,
        OrthogonalMembraneAndLongitudinalShear = 9,
    }

    public enum IsmSurfaceMemberModifierUse
    {
        Unset = 0,
        ColumnCapital = 100,
    }

    public enum IsmSurfaceMemberSystemKind
    {
        Unset = 0,
        ConcreteUnspecified = 100,
        ConcreteCastInPlace = 200,
        ConcretePrecast = 300,
        MasonryUnspecified = 350,
        SteelUnspecified = 400,
        SteelDeck = 410,
        SteelDeckWithConcreteFill = 420,
        TimberUnspecified = 500,
    }

    public enum IsmSurfaceMemberUse
    {
        Unset = 0,
        Cladding = 100,
        Footing = 200,
        PileCap = 300,
        Slab = 400,
        Deprecated_SpreadFooting = 500,
        Wall = 600,
        FloorAndRoof = 601,
        Grillage = 602,
        Foundation = 603,
        None = 604,
        Load = 605,
        FloorSlab = 606,
        SurfaceMat = 607,
        Hole = 608,
        SwungSlabNormalToGrid = 609,
        ContinuousFooting = 610,
        IndividualFooting = 611,
        Mat = 612,
        Other = 613,
        Plate = 614,
        Undefined = 615,
        fromModel = 616,
        wall = 617,
        footing = 618,
        floor = 619,
        plank = 620,
        grid = 621,
        deck = 622,
    }

    public enum IsmTemperatureUnit
    {
        Unset = 0,
        Kelvin = 10,
        Rankine = 20,
        ITU_Celsius = Kelvin,
        ITU_NotSet = Unset,
        ITU_Rankine = Rankine,
        temp_uDegreeF = 24,
        temp_uDegreeC = 25,
    }

    public enum IsmTransition
    {
        Unset = 0,
        Linear = 10,
        ParabolicAtStart = 20,
        ParabolicAtEnd = 30,
        ParabolicAtBothEnds = 40,
    }

    public enum IsmUserUnits
    {
        Unset = 0,
        Imperial = 100,
        Metric = 200,
        SI = 300,
        IUU_Metric = Metric,
        IUU_English = Imperial,
        IUU_SSC = SI,
        IsmUserUnits_Standard = 304,
        MetricCm = 305,
        MetricM = 306,
        ImperialSileInch = 307,
        UserUnits_Imperial = Imperial,
        UserUnits_Metric = Metric,
        UserUnits_SI = SI,
        Si = SI,
        ISM_SI_UNITS = SI,
        ISM_SI_SKS_UNITS = Metric,
        ISM_UCS_UNITS = Imperial,
        Unknown = 315,
        user_uEnglish = 316,
        user_uMetric200 = 317,
        user_uMetric300 = 318,
    }

}
