using System;
using System.Collections.Generic;
using A = Bentley.Structural.Ism.Api_7_0;

// The ISM 7.0 interfaces as the COM wrapper of 7.0 (016) calls them: each interface of 016's COM surface with
// the managed types its wrappers hand on (a list interface is IList<>, a nullable interface a nullable value,
// an array interface an array), and the enums with 016's numbers. Its entry point and property names are
// 014's files built for 7.0.
namespace Bentley.Structural.Ism.Api_7_0
{
    public partial interface IIsmAluminum : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
    }

    public partial interface IIsmApi
    {
        IIsmGeometryApi GeometryApi { get; }
        IIsmProjectWiseApi ProjectWiseApi { get; }
        IIsmPropertyComparisonApi PropertyComparisonApi { get; }
        void SetApiUnits(IsmLengthUnit lengthUnit, IsmForceUnit forceUnit, IsmMassUnit massUnit, IsmAngleUnit angleUnit, IsmTemperatureUnit temperatureUnit);
        void GetApiUnits(out IsmLengthUnit lengthUnit, out IsmForceUnit forceUnit, out IsmMassUnit massUnit, out IsmAngleUnit angleUnit, out IsmTemperatureUnit temperatureUnit);
        void SetUserUnits(IsmUserUnits userUnits);
        void SetApplicationName(string applicationName);
        IIsmCustomData NewCustomData(Guid applicationId, string dataId);
        void SetCustomData(string repositoryPath, IIsmCustomData customData);
        IIsmCustomData GetCustomData(string repositoryPath, Guid applicationId, string dataId);
        IList<IIsmCustomData> GetCustomDataIds(string repositoryPath);
        IList<IIsmDesignHistoryRevision> GetDesignHistory(string ismRepositoryPath);
        void MergeDesignHistoryRevisions(IIsmDesignHistoryRevision startRevision, IIsmDesignHistoryRevision endRevision, string description);
        void RecoverDesignHistoryRevision(IIsmDesignHistoryRevision revision, string description);
        void UndoDesignHistoryRevisionsBackTo(IIsmDesignHistoryRevision revision);
        IIsmModel CreateModel();
        IIsmModel ReadRepository(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
        IIsmModel ReadRepositoryWithoutUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
        IIsmModel ReadRepositoryWithUi(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        IIsmModel ReadRepository(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
        IIsmModel ReadRepositoryWithoutUi(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
        IIsmModel ReadRepositoryWithUi(IIsmDesignHistoryRevision revision, string filterDllPath, string filterClassName, string filterInitializer);
        void CreateRepository(string repositoryPath, IIsmModel model, string historyLogMessage);
        void CreateRepositoryWithoutUi(string repositoryPath, IIsmModel model, string historyLogMessage);
        bool CreateRepositoryWithUi(string repositoryPath, IIsmModel model, string applicationModelId);
        bool UpdateRepository(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        bool UpdateRepositoryWithUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        void UpdateRepositoryWithoutUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, IsmChangeMagnitude magnitude, string historyLogMessage);
        void LiteralUpdateRepository(string repositoryPath, IIsmModel appModel, IsmChangeMagnitude magnitude, string historyLogMessage);
        IIsmUpdateApplicationInfo UpdateApplication(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        IIsmUpdateApplicationInfo UpdateApplicationWithUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer, string applicationModelId);
        IIsmUpdateApplicationInfo UpdateApplicationWithoutUi(string repositoryPath, IIsmModel appModel, string filterDllPath, string filterClassName, string filterInitializer);
        void CompareModels(IIsmModel baseModel, IIsmModel revisedModel, string caption);
        void DisplayModel(IIsmModel model, string caption);
        void DisplayRepository(string ismRepositoryPath, string caption);
        void ShowRevisionHistory(string ismRepositoryPath, out bool latestVersionChanged);
        void CompareRepositories(string baseRepositoryPath, string revisedRepositoryPath, string caption);
        IIsmModel ReadFsr(string fsrPath);
        void WriteFsr(IIsmModel model, string fsrPath);
        void DisplayFsr(string fsrPath, string caption);
        void CompareFsrs(string baseFsrPath, string revisedFsrPath, string caption);
        void PublishDgnDbIModelWithUI(string ismRepositoryPath);
        void PublishDgnDbIModel(string ismRepositoryPath, string iModelPath, IList<string> documentsToEmbed, bool publishToPersonalShare, bool publishToProjectShare);
        void PublishDgnIModelWithUI(string ismRepositoryPath);
        void PublishDgnIModel(string ismRepositoryPath, string iModelPath, bool allowPrint, bool allowExport, string password, DateTime? expiry);
        void WriteIfc(IIsmModel model, string ifcPath);
        IIsmModel ImportIfc(string ifcPath, IList<string> tableSectionStandards);
        IIsmModel ImportIfcWithUI(string ifcPath);
        void SetCurrentProjectWiseProject(string projectId);
        string GetAssociatedProjectWiseProject(string repositoryPath);
        void SetAssociatedProjectWiseProject(string repositoryPath, string projectId);
        IList<IsmObjectType> GetAllTypes();
        IList<IIsmPropertyInfo> GetPropertyInfoForType(IsmObjectType ismType);
        string GenerateShortId(string id);
        void BuildCaches();
        void ClearCaches();
        string ImplementationVersion();
        object Command(string command, object[] parameters);
        bool SupportsCommand(string command);
        void Test_FilterModel(IIsmModel model, string dllPath, string filterClassName, string filterInitializer);
        IIsmTestResult Test_CompareModels(string testName, IIsmModel expectedModel, IIsmModel actualModel);
    }

    public partial interface IIsmAreaSurfaceRebar : IIsmSurfaceRebar
    {
        IIsmCurve3D LayoutBoundary { get; set; }
        double? EndAndSideCover { get; }
        bool? ConsiderMemberOpenings { get; }
        int? AutoBarCount { get; }
        double? AutoGroupBarWeight { get; }
        bool CopyShadowLayoutBoundary(double rTolerance, double sTolerance, double tTolerance);
        int? CalculateBarCount();
        double? CalculateGroupBarWeight();
        void ReverseLayoutBoundary();
    }

    public partial interface IIsmAxesOrientation3D : IIsmGeometric3D
    {
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IIsmPoint3D ToLocalVector(IIsmPoint3D globalVector);
        IIsmPoint3D ToGlobalVector(IIsmPoint3D localVector);
        IIsmAxesOrientation3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmAxesOrientation3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        bool Equals(IIsmAxesOrientation3D other, double vectorTolerance);
    }

    public partial interface IIsmBsplineCurve3D : IIsmCurve3D
    {
        IList<IIsmPoint3D> ControlPoints { get; }
        IList<double> Weights { get; }
        IList<double> Knots { get; }
        int Order { get; }
        bool Closed { get; }
        IIsmBsplineCurve3D Offset(IIsmPoint3D distance);
        IIsmBsplineCurve3D Scaled(double scaleFactor);
        IIsmBsplineCurve3D Reversed();
        IIsmBsplineCurve3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmBsplineCurve3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmBuiltUpSection : IIsmConstantSection
    {
        IList<IIsmBuiltUpSectionComponent> Components { get; }
        IList<IIsmBuiltUpSectionComponent> ComponentsInIndexOrder { get; }
        IIsmBuiltUpSectionComponent AddComponent();
        void RebuildShape();
    }

    public partial interface IIsmBuiltUpSectionComponent : IIsmSubObject
    {
        int Index { get; }
        IIsmBuiltUpSection BuiltUpSection { get; }
        IsmSectionPlacementPoint? PlacementPoint { get; }
        double? Rotation { get; }
        bool? MirrorShapeAboutYAxis { get; }
        IIsmPoint2D Offset { get; set; }
        IIsmConstantSection Section { get; set; }
    }

    public partial interface IIsmCartesianGrid : IIsmGrid
    {
        bool IsOrthogonal { get; }
        bool IsSkew { get; }
        double? MinimumRGridCoordinate { get; }
        double? MaximumRGridCoordinate { get; }
        double? MinimumSGridCoordinate { get; }
        double? MaximumSGridCoordinate { get; }
        IList<IIsmCartesianGridLine> RGridLines { get; }
        IList<IIsmCartesianGridLine> RGridLinesInOrder { get; }
        IList<IIsmCartesianGridLine> SGridLines { get; }
        IList<IIsmCartesianGridLine> SGridLinesInOrder { get; }
        bool CopyGridLineShadowIds(double tolerance);
        IIsmCartesianGridLine AddRGridLine(string id);
        IIsmCartesianGridLine AddSGridLine(string id);
    }

    public partial interface IIsmCartesianGridLine : IIsmGridLine
    {
        double? Coordinate { get; }
        IIsmCartesianGrid Grid { get; }
        bool IsRGridLine { get; }
        bool IsSGridLine { get; }
        IIsmLineSegment3D Line { get; }
        double? EffectiveMaximumExtent { get; }
        double? EffectiveMinimumExtent { get; }
        double? MaximumExtent { get; }
        double? MinimumExtent { get; }
        bool CopyShadowId(double tolerance);
    }

    public partial interface IIsmCircleParallelRebar : IIsmParallelRebar
    {
        double? Diameter { get; }
        int? BarCount { get; }
    }

    public partial interface IIsmCircleTieRebar : IIsmPerpendicularRebar
    {
        double? Diameter { get; }
    }

    public partial interface IIsmCircularArc2D : IIsmCurve2D
    {
        IIsmPoint2D Center { get; }
        double Radius { get; }
        double StartAngle { get; }
        double SweepAngle { get; }
        IIsmCircularArc2D Offset(IIsmPoint2D distance);
        IIsmCircularArc2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmCircularArc2D Rotated(double angle);
        IIsmCircularArc2D MirroredAboutYAxis();
    }

    public partial interface IIsmCircularArc3D : IIsmCurve3D
    {
        IIsmPoint3D Center { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        double Radius { get; }
        double StartAngle { get; }
        double SweepAngle { get; }
        IIsmCircularArc3D Offset(IIsmPoint3D distance);
        IIsmCircularArc3D Scaled(double scaleFactor);
        IIsmCircularArc3D Reversed();
        IIsmCircularArc3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCircularArc3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCircularArc3D Normalized();
    }

    public partial interface IIsmCircularGridLine : IIsmGridLine
    {
        IIsmCircularArc3D Arc { get; }
        double? EffectiveMaximumAngle { get; }
        double? EffectiveMinimumAngle { get; }
        IIsmRadialGrid Grid { get; }
        double? MaximumAngle { get; }
        double? MinimumAngle { get; }
        double? Radius { get; }
        bool CopyShadowId(double tolerance);
    }

    public partial interface IIsmCompositeDeck : IIsmSurfaceMemberMaterial
    {
        IIsmConcrete Concrete { get; set; }
        IIsmSteelDeck SteelDeck { get; set; }
        bool CopyShadowId();
    }

    public partial interface IIsmConcentratedSurfaceRebar : IIsmSurfaceRebar
    {
        IIsmPoint3D LayoutPoint { get; set; }
        IIsmPoint3D LayoutDirection { get; set; }
        double? BarLength { get; }
        double? StaggerLength { get; }
        int? BarCount { get; }
        double? AutoDetailedLength { get; }
        double? AutoGroupBarWeight { get; }
        bool CopyShadowLayoutPoint(double rAxisTolerance, double sAxisTolerance, double tAxisTolerance);
        double? CalculateDetailedLength();
        double? CalculateGroupBarWeight();
        void FlipLayoutDirection();
    }

    public partial interface IIsmConcrete : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial
    {
        IsmConcreteCompressiveStrengthTest? CompressiveStrengthTest { get; }
        double? CompressiveStrength { get; }
        IsmConcretePropertyCalc? TensileStrengthCalc { get; }
        double? SpecifiedTensileStrength { get; }
        IsmConcretePropertyCalc? ElasticModulusCalc { get; }
        double? SpecifiedElasticModulus { get; }
        double? FirstLoadCompressiveStrength { get; }
        double? FirstLoadSpecifiedElasticModulus { get; }
        double? FirstLoadSpecifiedTensileStrength { get; }
        double? PoissonsRatio { get; }
        double? ThermalExpansionCoefficient { get; }
        double? UnitMass { get; }
        double? UnitMassForLoads { get; }
        IList<IIsmCompositeDeck> UsedByCompositeDecks { get; }
    }

    public partial interface IIsmConstantSection : IIsmSection
    {
        IIsmSectionProperties SectionProperties { get; }
        IIsmSectionProperties MirroredSectionProperties { get; }
        IIsmShape2D Shape { get; }
        IIsmShape2D MirroredShape { get; }
        IList<IIsmBuiltUpSectionComponent> UsedByBuiltUpSectionComponents { get; }
        IList<IIsmVaryingSectionSegment> UsedByVaryingSectionSegmentsAtStart { get; }
        IList<IIsmVaryingSectionSegment> UsedByVaryingSectionSegmentsAtEnd { get; }
        IIsmPoint2D PlacementPointLocation(IsmSectionPlacementPoint placementPoint);
        IIsmPoint2D MirroredPlacementPointLocation(IsmSectionPlacementPoint placementPoint);
    }

    public partial interface IIsmCoordinateSystem3D : IIsmGeometric3D
    {
        IIsmAxesOrientation3D Axes { get; }
        IIsmPoint3D Origin { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IIsmPoint3D ToLocalCoordinates(IIsmPoint3D globalValue);
        IIsmPoint3D ToGlobalCoordinates(IIsmPoint3D localValue);
        IIsmPoint3D ToLocalVector(IIsmPoint3D globalValue);
        IIsmPoint3D ToGlobalVector(IIsmPoint3D localValue);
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
        IIsmCoordinateSystem3D Inverted();
        bool Equals(IIsmCoordinateSystem3D other, double proportionalTolerance, double absoluteTolerance);
    }

    public partial interface IIsmCurve2D : IIsmGeometric2D
    {
        IsmCurve2DType CurveType { get; }
        IIsmPoint2D StartPoint { get; }
        IIsmPoint2D EndPoint { get; }
        IIsmPoint2D StartDirection { get; }
        IIsmPoint2D EndDirection { get; }
        double Length { get; }
        IIsmPoint2D PointAlongLength(double distance);
        IIsmPoint2D PointAlongRatio(double ratio);
        IIsmPoint2D DirectionAlongLength(double distance);
        IIsmPoint2D DirectionAlongRatio(double ratio);
        IIsmCurve2D Offset(IIsmPoint2D distance);
        IIsmCurve2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmCurve2D Rotated(double angle);
        IIsmCurve2D MirroredAboutYAxis();
        IIsmPolyline2D ToPolyline(double maxError);
        bool IsClosed(double proportionalTolerance, double absoluteTolerance);
        bool Equals(IIsmCurve2D other, double proportionalTolerance, double absoluteTolerance);
    }

    public partial interface IIsmCurve3D : IIsmGeometric3D
    {
        IsmCurve3DType CurveType { get; }
        IIsmPoint3D StartPoint { get; }
        IIsmPoint3D EndPoint { get; }
        IIsmPoint3D StartDirection { get; }
        IIsmPoint3D EndDirection { get; }
        double Length { get; }
        int ControlPointCount { get; }
        int RegionCount { get; }
        IIsmPoint3D PointAlongLength(double distance);
        IIsmPoint3D PointAlongRatio(double ratio);
        IIsmPoint3D DirectionAlongLength(double distance);
        IIsmPoint3D DirectionAlongRatio(double ratio);
        IIsmPoint3D ClosestPoint(IIsmPoint3D point);
        double Ratio(IIsmPoint3D point);
        double LimitedRatio(IIsmPoint3D point);
        IIsmPoint3D ControlPoint(int index);
        IIsmPolyline3D ToControlPointPolyline();
        IList<IIsmPoint3D> ControlPoints();
        IIsmPolyline3D ToPolyline(double maxError);
        IIsmPolyline3D ToDefaultPolyline();
        bool HasStandardLocationStartPoint();
        bool HasStandardBoundaryStartPoint();
        int StandardBoundaryStartPointIndex();
        bool HasStandardBoundaryDirection();
        bool IsRegionLinear(int index);
        bool IsClosed(double proportionalTolerance, double absoluteTolerance);
        bool IsPlanar(double tolerance);
        IIsmCurve3D Offset(IIsmPoint3D distance);
        IIsmCurve3D Reversed();
        IIsmCurve3D Scaled(double scaleFactor);
        IIsmCurve3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurve3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        bool Equals(IIsmCurve3D other, double proportionalTolerance, double absoluteTolerance);
    }

    public partial interface IIsmCurveChain2D : IIsmCurve2D
    {
        int CurveCount { get; }
        IIsmCurve2D Curve(int index);
        IIsmCurveChain2D Offset(IIsmPoint2D distance);
        IIsmCurveChain2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmCurveChain2D Rotated(double angle);
        IIsmCurveChain2D MirroredAboutYAxis();
    }

    public partial interface IIsmCurveChain3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmCurve3D Curve(int index);
        IIsmCurveChain3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurveChain3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmCurveChain3D Offset(IIsmPoint3D distance);
        IIsmCurveChain3D Reversed();
        IIsmCurveChain3D Scaled(double scaleFactor);
        int CurveCount { get; }
    }

    public partial interface IIsmCurveForceMemberLoad : IIsmForceMemberLoad, IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        bool IsUniformForceAndMoment();
        void SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment);
        IIsmPoint3D Force0 { get; set; }
        IIsmPoint3D Force1 { get; set; }
        IIsmCurve3D Location { get; set; }
        IIsmPoint3D Moment0 { get; set; }
        IIsmPoint3D Moment1 { get; set; }
    }

    public partial interface IIsmCurveMember : IIsmSpanningMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        bool? IsEndNode(IIsmNode node, double tolerance);
        bool? IsInteriorNode(IIsmNode node, double tolerance);
        bool? IsStartNode(IIsmNode node, double tolerance);
        bool AlignNodes();
        bool CopyCompatibleShadowSystemKind();
        bool CopyShadowId(double tolerance);
        bool CopyShadowMirrorAndAdjustAll();
        bool CopyShadowPlacementPointAndAdjustLocation();
        bool CopyShadowShearStudZones(int studCount);
        bool ForceOrientationPerpendicularToLocation();
        bool ReverseLocationAndAdjustAll();
        bool SetPlacementPointAndAdjustLocation(IsmSectionPlacementPoint placementPoint);
        bool SetUseBasedOnLocation();
        IIsmCoordinateSystem3D CoordinateSystemAtStart();
        IIsmShearStudZone AddShearStudZone();
        double? CalculateLength();
        double? CalculateVolume();
        double? CalculateWeight();
        bool? MirrorShapeAboutYAxis { get; }
        double? Camber { get; }
        double? ReactionForceAtEnd { get; }
        double? ReactionForceAtStart { get; }
        double? ReactionMomentAtEnd { get; }
        double? ReactionMomentAtStart { get; }
        int? TotalShearStudCount { get; }
        double? AutoLength { get; }
        double? AutoVolume { get; }
        double? AutoWeight { get; }
        IIsmCurveMemberMaterial Material { get; set; }
        IIsmCurve3D Location { get; set; }
        IIsmNode FirstNode { get; }
        IIsmNode LastNode { get; }
        IIsmPoint3D Orientation { get; set; }
        IIsmSection Section { get; set; }
        IList<IIsmShearStudZone> ShearStudZones { get; }
        IList<IIsmShearStudZone> ShearStudZonesInOrder { get; }
        IList<IIsmNode> NodesInOrder { get; }
        bool? RAxisRotationFixity1 { get; }
        bool? RAxisTranslationFixity1 { get; }
        bool? RAxisRotationFixity2 { get; }
        bool? RAxisTranslationFixity2 { get; }
        bool? SAxisRotationFixity1 { get; }
        bool? SAxisTranslationFixity1 { get; }
        bool? SAxisRotationFixity2 { get; }
        bool? SAxisTranslationFixity2 { get; }
        bool? TAxisRotationFixity1 { get; }
        bool? TAxisTranslationFixity1 { get; }
        bool? TAxisRotationFixity2 { get; }
        bool? TAxisTranslationFixity2 { get; }
        IList<string> SteelConnectionTagAtEnd { get; set; }
        IList<string> SteelConnectionTagAtStart { get; set; }
        IsmCurveMemberAxialBehavior? AxialBehavior { get; }
        IsmLimitState? ReactionLimitState { get; }
        IsmCurveMemberSystemKind? SystemKind { get; }
        IsmCurveMemberUse? Use { get; }
        IsmSectionPlacementPoint? PlacementPoint { get; }
    }

    public partial interface IIsmCurveMemberMaterial : IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmCurveMember> UsedByCurveMembers { get; }
    }

    public partial interface IIsmCurveSupport : IIsmSupportMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        bool CopyShadowId(double tolerance);
        IsmFixityDirection EffectiveRAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveSAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveTAxisTranslationDirection { get; }
        double? RAxisRotationStiffness { get; }
        double? RAxisTranslationStiffness { get; }
        double? SAxisTranslationStiffness { get; }
        double? TAxisTranslationStiffness { get; }
        bool? RAxisTranslationFullyFixed { get; }
        bool? SAxisTranslationFullyFixed { get; }
        bool? TAxisTranslationFullyFixed { get; }
        bool? RAxisRotationFixed { get; }
        bool? RAxisRotationFullyFixed { get; }
        bool? RAxisTranslationFixed { get; }
        bool? SAxisTranslationFixed { get; }
        bool? TAxisTranslationFixed { get; }
        IIsmCurve3D Location { get; set; }
        IIsmPoint3D TAxis { get; set; }
        IsmFixityDirection? RAxisTranslationDirection { get; }
        IsmFixityDirection? SAxisTranslationDirection { get; }
        IsmFixityDirection? TAxisTranslationDirection { get; }
    }

    public partial interface IIsmCustomData
    {
        IDictionary<string, string> Data { get; set; }
        string ApplicationName { get; set; }
        Guid ApplicationId { get; }
        string DataId { get; }
        string DataName { get; set; }
    }

    public partial interface IIsmCustomGrid : IIsmGrid, IIsmObject, IIsmPropertyHolder
    {
        bool CopyGridLineShadowIds(double tolerance);
        IIsmCustomGridLine AddCustomGridLine(string id);
        IList<IIsmCustomGridLine> GetCustomGridLinesInAxisGroup(string axisGroup);
        IList<string> AxisGroups { get; set; }
        IList<IIsmCustomGridLine> CustomGridLines { get; }
    }

    public partial interface IIsmCustomGridLine : IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        bool CopyShadowId(double tolerance);
        string AxisGroup { get; set; }
        IIsmCurve3D Location { get; set; }
        IIsmCustomGrid Grid { get; }
    }

    public partial interface IIsmCustomParallelRebar : IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmPoint2D> BarPositions { get; set; }
    }

    public partial interface IIsmCustomPerpendicularRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IIsmCurve3D BarShape { get; set; }
        IIsmCurve2D PlanarBarShape { get; set; }
    }

    public partial interface IIsmCustomSection : IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        IIsmShape2D Shape { get; set; }
    }

    public partial interface IIsmCustomSteelDeck : IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        double? OverlapWidth { get; }
        double? Thickness { get; }
        IIsmCurve2D Profile { get; set; }
    }

    public partial interface IIsmCylinder3D : IIsmSurface3D, IIsmGeometric3D, IIsmGeometric
    {
        double Radius { get; }
        IIsmCoordinateSystem3D CoordinateSystem { get; }
    }

    public partial interface IIsmDesignHistoryRevision
    {
        int MajorVersion { get; }
        int MinorVersion { get; }
        string Author { get; }
        string Description { get; }
        string RepositoryPath { get; }
    }

    public partial interface IIsmDiamondTieRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        double? Depth { get; }
        double? Width { get; }
    }

    public partial interface IIsmEllipticalArc2D : IIsmCurve2D, IIsmGeometric2D, IIsmGeometric
    {
        IIsmEllipticalArc2D MirroredAboutYAxis();
        IIsmEllipticalArc2D Offset(IIsmPoint2D distance);
        IIsmEllipticalArc2D Rotated(double angle);
        IIsmEllipticalArc2D RotatedAbout(IIsmPoint2D center, double angle);
        double StartAngle { get; }
        double SweepAngle { get; }
        double XAxisRadius { get; }
        double YAxisRadius { get; }
        IIsmPoint2D Center { get; }
    }

    public partial interface IIsmEllipticalArc3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmEllipticalArc3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmEllipticalArc3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmEllipticalArc3D Offset(IIsmPoint3D distance);
        IIsmEllipticalArc3D Reversed();
        IIsmEllipticalArc3D Scaled(double scaleFactor);
        double RAxisRadius { get; }
        double SAxisRadius { get; }
        double StartAngle { get; }
        double SweepAngle { get; }
        IIsmPoint3D Center { get; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
    }

    public partial interface IIsmEllipticalCylinder3D : IIsmSurface3D, IIsmGeometric3D, IIsmGeometric
    {
        double RAxisRadius { get; }
        double SAxisRadius { get; }
        IIsmCoordinateSystem3D CoordinateSystem { get; }
    }

    public partial interface IIsmFeature : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        int? Priority { get; }
        IIsmSpanningMember Member { get; }
    }

    public partial interface IIsmFeatureAddition : IIsmFeature, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        bool CopyShadowId(double proportionalTolerance, double absoluteTolerance);
        IIsmFeatureMaterial Material { get; set; }
        IIsmVolume3D Location { get; set; }
        IsmFeatureAdditionUse? Use { get; }
    }

    public partial interface IIsmFeatureMaterial : IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmFeatureAddition> UsedByFeatures { get; }
    }

    public partial interface IIsmFeatureSubtraction : IIsmFeature, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        bool CopyShadowId(double proportionalTolerance, double absoluteTolerance);
        IIsmSpace3D Location { get; set; }
        IsmFeatureSubtractionUse? Use { get; }
    }

    public partial interface IIsmFixedParametricSection : IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        void GetBentPlateDimensions(out double width, out double thickness, out double angle, out double radius);
        void GetCShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetDoubleLShapeDimensions(out double depth, out double width, out double thickness, out double spacing);
        void GetDoubleTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThickness);
        void GetDoubleTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double span, out double webThicknessTop, out double webThicknessBottom);
        void GetHollowCircleDimensions(out double outerDiameter, out double thickness);
        void GetHollowRectangleDimensions(out double height, out double width, out double thickness);
        void GetIShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetLShapeDimensions(out double depth, out double width, out double thickness);
        void GetRoundedCDimensions(out double depth, out double width, out double thickness, out double cornerRadius);
        void GetRoundedHollowRectangleDimensions(out double depth, out double width, out double thickness, out double cornerRadius);
        void GetRoundedLippedCDimensions(out double depth, out double width, out double lipLength, out double thickness, out double cornerRadius);
        void GetRoundedLippedZDimensions(out double depth, out double flangeWidth, out double lipLength, out double thickness, out double cornerRadius);
        void GetRoundedZDimensions(out double depth, out double flangeWidth, out double thickness, out double cornerRadius);
        void GetSchifflerizedLDimensions(out double legLength, out double thickness);
        void GetSolidCircleDimensions(out double diameter);
        void GetSolidRectangleDimensions(out double height, out double width);
        void GetTShapeDimensions(out double depth, out double flangeThickness, out double flangeWidth, out double webThickness);
        void GetTShapeDimensionsTapered(out double depth, out double flangeThickness, out double flangeWidth, out double webThicknessTop, out double webThicknessBottom);
        IsmParametricShapeKind? ParametricShapeKind();
    }

    public partial interface IIsmForceMemberLoad : IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        bool CopyShadowId(double tolerance);
        bool? UseProjectedScale { get; set; }
    }

    public partial interface IIsmGeometric
    {
        bool Equals(IIsmGeometric other, double proportionalTolerance, double absoluteTolerance);
    }

    public partial interface IIsmGeometric2D : IIsmGeometric
    {
    }

    public partial interface IIsmGeometric3D : IIsmGeometric
    {
    }

    public partial interface IIsmGeometryApi
    {
        IIsmAxesOrientation3D NewAxesOrientation3D(double rX, double rY, double rZ, double sX, double sY, double sZ);
        IIsmAxesOrientation3D NewAxesOrientation3D(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        IIsmBsplineCurve3D NewBsplineCurve3D(IList<IIsmPoint3D> controlPoints);
        IIsmBsplineCurve3D NewBsplineCurve3D(IList<IIsmPoint3D> controlPoints, IList<double> weights, IList<double> knots, int order, bool isClosed);
        IIsmCircularArc2D NewCircularArc2D(double centerX, double centerY, double radius, double startAngle, double sweepAngle);
        IIsmCircularArc2D NewCircularArc2D(IIsmPoint2D center, double radius, double startAngle, double sweepAngle);
        IIsmCircularArc3D NewCircularArc3D(IIsmPoint3D center, double radius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle);
        IIsmCoordinateSystem3D NewCoordinateSystem3D(IIsmPoint3D origin, IIsmAxesOrientation3D axes);
        IIsmCurveChain2D NewCurveChain2D(IIsmCurve2D[] curves);
        IIsmCurveChain3D NewCurveChain3D(IIsmCurve3D[] curves);
        IIsmCylinder3D NewCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double radius);
        IIsmEllipticalArc2D NewEllipticalArc2D(double centerX, double centerY, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle);
        IIsmEllipticalArc2D NewEllipticalArc2D(IIsmPoint2D center, double xAxisRadius, double yAxisRadius, double startAngle, double sweepAngle);
        IIsmEllipticalArc3D NewEllipticalArc3D(IIsmPoint3D center, double rAxisRadius, double sAxisRadius, IIsmPoint3D rAxis, IIsmPoint3D tAxis, double startAngle, double sweepAngle);
        IIsmEllipticalCylinder3D NewEllipticalCylinder3D(IIsmCoordinateSystem3D coordinateSystem, double rAxisRadius, double sAxisRadius);
        IIsmHalfPlaneSpace3D NewHalfPlaneSpace3D(IIsmPoint3D referencePoint, IIsmPoint3D normalVector);
        IIsmLineSegment2D NewLineSegment2D(double x0, double y0, double x1, double y1);
        IIsmLineSegment2D NewLineSegment2D(IIsmPoint2D point0, IIsmPoint2D point1);
        IIsmLineSegment3D NewLineSegment3D(double x0, double y0, double z0, double x1, double y1, double z1);
        IIsmLineSegment3D NewLineSegment3D(IIsmPoint3D point0, IIsmPoint3D point1);
        IIsmMultiSurface2D NewMultiSurface2D(IIsmSurface2D[] surfaces);
        IIsmPlane3D NewPlane3D(IIsmPoint3D originPoint, IIsmPoint3D normalVector);
        IIsmPoint2D NewPoint2D(double x, double y);
        IIsmPoint3D NewPoint3D(double x, double y, double z);
        IIsmPolyline2D NewClosedPolyline2D(double[] x, double[] y);
        IIsmPolyline2D NewClosedPolyline2D(IIsmPoint2D[] points);
        IIsmPolyline2D NewPolyline2D(double[] x, double[] y);
        IIsmPolyline2D NewPolyline2D(IIsmPoint2D[] points);
        IIsmPolyline3D NewClosedPolyline3D(double[] x, double[] y, double[] z);
        IIsmPolyline3D NewClosedPolyline3D(IIsmPoint3D[] points);
        IIsmPolyline3D NewPolyline3D(double[] x, double[] y, double[] z);
        IIsmPolyline3D NewPolyline3D(IIsmPoint3D[] points);
        IIsmSolidExtrusion3D NewSolidExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmSurface2D baseSurface, double thickness, IsmExtrusionPlacement placement);
        IIsmSurface2D NewCircle2D(double centerX, double centerY, double radius);
        IIsmSurface2D NewCircle2D(IIsmPoint2D center, double radius);
        IIsmSurface2D NewPolygon2D(double[] x, double[] y);
        IIsmSurface2D NewPolygon2D(IIsmPoint2D[] points);
        IIsmSurface2D NewSurface2D(IIsmCurve2D outerPerimeter);
        IIsmSurface2D NewSurface2D(IIsmCurve2D outerPerimeter, IIsmCurve2D[] holes);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmCurve3D boundary);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary);
        IIsmTrimmedSurface3D NewTrimmedSurface3D(IIsmSurface3D surface, IIsmCurve3D boundary1, IIsmCurve3D boundary2);
        IIsmVolumeExtrusion3D NewVolumeExtrusion3D(IIsmCoordinateSystem3D coordinateSystem, IIsmShape2D baseShape, double thickness, IsmExtrusionPlacement placement);
    }

    public partial interface IIsmGrid : IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmGridLine> GridLines { get; }
        bool IsPlanGrid { get; }
        IIsmPoint3D Origin { get; set; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IList<IIsmStory> UsedByStories { get; }
        bool CopyShadowPlanGridOriginZ();
        void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGridLines);
    }

    public partial interface IIsmGridLine : IIsmSubObject, IIsmPropertyHolder
    {
        IIsmCurve3D Curve { get; }
        bool? EndBubble { get; }
        IIsmGrid Grid { get; }
        IsmGridLineKind GridLineKind { get; }
        bool? StartBubble { get; }
        bool? IsMajor { get; }
        double? StartBubbleOffset { get; }
        double? EndBubbleOffset { get; }
    }

    public partial interface IIsmGridParallelRebar : IIsmParallelRebar
    {
        double? Depth { get; }
        double? Width { get; }
        int? LayerCount { get; }
        int? BarsPerLayer { get; }
    }

    public partial interface IIsmHalfPlaneSpace3D : IIsmSpace3D
    {
        IIsmPoint3D ReferencePoint { get; }
        IIsmPoint3D UnitNormalVector { get; }
        IIsmHalfPlaneSpace3D Offset(IIsmPoint3D distance);
        IIsmHalfPlaneSpace3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmHalfPlaneSpace3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmLappedTopRectangleTieRebar : IIsmPerpendicularRebar
    {
        double? Depth { get; }
        double? Width { get; }
    }

    public partial interface IIsmLayerParallelRebar : IIsmParallelRebar
    {
        int? BarCount { get; }
        double? Width { get; }
    }

    public partial interface IIsmLineSegment2D : IIsmCurve2D
    {
        IIsmPoint2D Vector();
        IIsmPoint2D UnitVector();
        IIsmLineSegment2D Offset(IIsmPoint2D distance);
        IIsmLineSegment2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmLineSegment2D Rotated(double angle);
        IIsmLineSegment2D MirroredAboutYAxis();
        IIsmPoint2D ClosestLinePoint(IIsmPoint2D point);
        IIsmPoint2D ClosestSegmentPoint(IIsmPoint2D point);
        double DistanceFromLine(IIsmPoint2D point);
        double DistanceFromSegment(IIsmPoint2D point);
        IIsmLineSegment2D SnappedToLine(IIsmLineSegment2D line);
        IIsmLineSegment2D Portion(double startRatio, double endRatio);
        double Ratio(IIsmPoint2D point);
        double LimitedRatio(IIsmPoint2D point);
    }

    public partial interface IIsmLineSegment3D : IIsmCurve3D
    {
        IIsmPoint3D Vector();
        IIsmPoint3D UnitVector();
        IIsmPoint3D ClosestLinePoint(IIsmPoint3D point);
        IIsmPoint3D ClosestSegmentPoint(IIsmPoint3D point);
        IIsmLineSegment3D Portion(double startRatio, double endRatio);
        double DistanceFromLine(IIsmPoint3D point);
        double DistanceFromSegment(IIsmPoint3D point);
        IIsmLineSegment3D SnappedToLine(IIsmLineSegment3D line);
        IIsmLineSegment3D Offset(IIsmPoint3D distance);
        IIsmLineSegment3D Scaled(double scaleFactor);
        IIsmLineSegment3D Reversed();
        IIsmLineSegment3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmLineSegment3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        bool AnyDirectionEquals(IIsmLineSegment3D other, double proportionalTolerance, double absoluteTolerance);
    }

    public partial interface IIsmLoad : IIsmSubObject
    {
        IIsmLoadCase LoadCase { get; }
        bool IsReaction { get; set; }
        bool IsStaticLoad();
    }

    public partial interface IIsmLoadCase : IIsmObject
    {
        string Description { get; set; }
        IsmLoadCause? LoadCause { get; }
        IsmAnalysisKind? AnalysisKind { get; }
        bool? IncludesSelfWeightLoads { get; }
        IList<IIsmLoad> Loads { get; }
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeLoads);
        IIsmPointForceMemberLoad AddPointForce(IIsmMember member, string id);
        IIsmCurveForceMemberLoad AddCurveForce(IIsmMember member, string id);
        IIsmSurfaceForceMemberLoad AddSurfaceForce(IIsmSurfaceMember member, string id);
        bool CopyCompatibleShadowLoadCause();
    }

    public partial interface IIsmMasonry : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial, IIsmMaterial
    {
    }

    public partial interface IIsmMaterial : IIsmObject, IIsmPropertyHolder
    {
        bool IsCurveMemberMaterial { get; }
        bool IsSurfaceMemberMaterial { get; }
        bool IsFeatureMaterial { get; }
        bool IsPipingMemberMaterial { get; }
        bool CopyShadowIdByName();
    }

    public partial interface IIsmMember : IIsmObject
    {
        IList<IIsmNode> Nodes { get; }
        IList<IIsmMember> NodeConnectedMembers { get; }
        IList<IIsmMemberLoad> Loads { get; }
        IsmLoadResistance? LoadResistance { get; set; }
        IIsmStory Story { get; set; }
        bool IsNodeConnectedTo(IIsmMember member);
        bool TouchesStory(IIsmStory story);
        bool TouchesOrOnStory(IIsmStory story);
        IList<IIsmStory> StoriesTouched();
        IList<IIsmStory> StoriesTouchedOrOn();
    }

    public partial interface IIsmMemberLoad : IIsmLoad
    {
        IIsmMember Member { get; }
    }

    public partial interface IIsmModel
    {
        IIsmModel ShadowModel { get; set; }
        IIsmSubStructure ActiveSubStructure { get; set; }
        IList<IIsmParallelChordSteelJoist> GetParallelChordSteelJoists();
        IIsmSjiParallelChordJoistGirder AddSjiParallelChordJoistGirder(string id);
        IIsmSjiParallelChordJoistGirder FindSjiParallelChordJoistGirder(string id);
        IList<IIsmSjiParallelChordJoistGirder> GetSjiParallelChordJoistGirders();
        IList<string> AvailableTableSteelJoistOrganizations();
        IList<string> AvailableTableSteelJoistRevisions(string organization);
        IList<string> AvailableTableSteelJoists(string organization, string revision);
        bool IsTableSteelJoistSupported(ref string organization, ref string revision, ref string joistName);
        bool IsTableSteelJoistSupported(ref string organization, ref string joistName);
        IIsmTableSteelJoist AddTableSteelJoist(string organization, string revision, string joistName, IsmSteelJoistBearing bearing);
        IIsmTableSteelJoist AddTableSteelJoist(string organization, string joistName, IsmSteelJoistBearing bearing);
        bool IsShadowTableSteelJoistSupported(string joistName, IsmSteelJoistBearing bearing);
        IIsmTableSteelJoist AddShadowTableSteelJoist(string joistName, IsmSteelJoistBearing bearing);
        IIsmTableSteelJoist FindTableSteelJoist(string id);
        IList<IIsmTableSteelJoist> GetTableSteelJoists();
        IIsmAreaSurfaceRebar FindAreaSurfaceRebar(string id);
        IList<IIsmAreaSurfaceRebar> GetAreaSurfaceRebars();
        IIsmConcentratedSurfaceRebar FindConcentratedSurfaceRebar(string id);
        IList<IIsmConcentratedSurfaceRebar> GetConcentratedSurfaceRebars();
        IIsmCircleParallelRebar FindCircleParallelRebar(string id);
        IList<IIsmCircleParallelRebar> GetCircleParallelRebars();
        IIsmGridParallelRebar FindGridParallelRebar(string id);
        IList<IIsmGridParallelRebar> GetGridParallelRebars();
        IIsmLayerParallelRebar FindLayerParallelRebar(string id);
        IList<IIsmLayerParallelRebar> GetLayerParallelRebars();
        IIsmRectangleParallelRebar FindRectangleParallelRebar(string id);
        IList<IIsmRectangleParallelRebar> GetRectangleParallelRebars();
        IIsmCustomParallelRebar FindCustomParallelRebar(string id);
        IList<IIsmCustomParallelRebar> GetCustomParallelRebars();
        IIsmSingleRebar FindSingleRebar(string id);
        IList<IIsmSingleRebar> GetSingleRebars();
        IIsmSpiralTieRebar FindSpiralTieRebar(string id);
        IList<IIsmSpiralTieRebar> GetSpiralTieRebars();
        IIsmCircleTieRebar FindCircleTieRebar(string id);
        IList<IIsmCircleTieRebar> GetCircleTieRebars();
        IIsmRectangleTieRebar FindRectangleTieRebar(string id);
        IList<IIsmRectangleTieRebar> GetRectangleTieRebars();
        IIsmLappedTopRectangleTieRebar FindLappedTopRectangleTieRebar(string id);
        IList<IIsmLappedTopRectangleTieRebar> GetLappedTopRectangleTieRebars();
        IIsmDiamondTieRebar FindDiamondTieRebar(string id);
        IList<IIsmDiamondTieRebar> GetDiamondTieRebars();
        IIsmStraightPerpendicularRebar FindStraightPerpendicularRebar(string id);
        IList<IIsmStraightPerpendicularRebar> GetStraightPerpendicularRebars();
        IIsmOpenUTieRebar FindOpenUTieRebar(string id);
        IList<IIsmOpenUTieRebar> GetOpenUTieRebars();
        IIsmCustomPerpendicularRebar FindCustomPerpendicularRebar(string id);
        IList<IIsmCustomPerpendicularRebar> GetCustomPerpendicularRebars();
        IIsmNode AddNode(string id);
        IIsmNode FindNode(string id);
        IList<IIsmNode> GetNodes();
        IIsmPipingNode AddPipingNode(string id);
        IIsmPipingNode FindPipingNode(string id);
        IList<IIsmPipingNode> GetPipingNodes();
        IIsmPointSupport AddPointSupport(string id);
        IIsmPointSupport FindPointSupport(string id);
        IList<IIsmPointSupport> GetPointSupports();
        IIsmCurveSupport AddCurveSupport(string id);
        IIsmCurveSupport FindCurveSupport(string id);
        IList<IIsmCurveSupport> GetCurveSupports();
        IIsmFeatureAddition FindFeatureAddition(string id);
        IList<IIsmFeatureAddition> GetFeatureAdditions();
        IIsmFeatureSubtraction FindFeatureSubtraction(string id);
        IList<IIsmFeatureSubtraction> GetFeatureSubtractions();
        IIsmSubStructure AddSubStructure(string id);
        IIsmSubStructure FindSubStructure(string id);
        IList<IIsmSubStructure> GetSubStructures();
        IList<IIsmSubStructure> GetTopLevelSubStructures();
        IIsmPipingLine AddPipingLine(string id);
        IIsmPipingLine FindPipingLine(string id);
        IList<IIsmPipingLine> GetPipingLines();
        IIsmPipingMember FindPipingMember(string id);
        IList<IIsmPipingMember> GetPipingMembers();
        IList<IIsmBuiltUpSection> GetBuiltUpSections();
        IIsmBuiltUpSectionComponent FindBuiltUpSectionComponent(string id);
        IList<IIsmBuiltUpSectionComponent> GetBuiltUpSectionComponents();
        IIsmVaryingSection AddVaryingSection(string id);
        IIsmVaryingSection FindVaryingSection(string id);
        IList<IIsmVaryingSection> GetVaryingSections();
        IIsmVaryingSectionSegment FindVaryingSectionSegment(string id);
        IList<IIsmVaryingSectionSegment> GetVaryingSectionSegments();
        void MakeSectionsShadowModelCompatible(double distanceTolerance, double thicknessTolerance, double angleTolerance);
        IIsmStory AddStory(string id);
        IIsmStory FindStory(string id);
        IList<IIsmStory> GetStories();
        IIsmCurveMember AddCurveMember(string id);
        IIsmCurveMember FindCurveMember(string id);
        IList<IIsmCurveMember> GetCurveMembers();
        IIsmSurfaceMember AddSurfaceMember(string id);
        IIsmSurfaceMember FindSurfaceMember(string id);
        IList<IIsmSurfaceMember> GetSurfaceMembers();
        IIsmSurfaceMemberOpening FindSurfaceMemberOpening(string id);
        IList<IIsmSurfaceMemberOpening> GetSurfaceMemberOpenings();
        IIsmSurfaceMemberModifier FindSurfaceMemberModifier(string id);
        IList<IIsmSurfaceMemberModifier> GetSurfaceMemberModifiers();
        IIsmLoadCase AddLoadCase(string id);
        IIsmLoadCase FindLoadCase(string id);
        IList<IIsmLoadCase> GetLoadCases();
        IIsmPointForceMemberLoad FindPointForceMemberLoad(string id);
        IList<IIsmPointForceMemberLoad> GetPointForceMemberLoads();
        IIsmCurveForceMemberLoad FindCurveForceMemberLoad(string id);
        IList<IIsmCurveForceMemberLoad> GetCurveForceMemberLoads();
        IIsmSurfaceForceMemberLoad FindSurfaceForceMemberLoad(string id);
        IList<IIsmSurfaceForceMemberLoad> GetSurfaceForceMemberLoads();
        IIsmProxy AddProxy(string id);
        IIsmProxy FindProxy(string id);
        IList<IIsmProxy> GetProxies();
        IIsmRebarMaterial AddRebarMaterial(string id);
        IIsmRebarMaterial FindRebarMaterial(string id);
        IList<IIsmRebarMaterial> GetRebarMaterials();
        IIsmRebarCage AddRebarCage(string id);
        IIsmRebarCage FindRebarCage(string id);
        IList<IIsmRebarCage> GetRebarCages();
        IIsmCartesianGrid AddCartesianGrid(string id);
        IIsmCartesianGrid FindCartesianGrid(string id);
        IList<IIsmCartesianGrid> GetCartesianGrids();
        IIsmCartesianGridLine FindCartesianGridLine(string id);
        IList<IIsmCartesianGridLine> GetCartesianGridLines();
        IIsmRadialGrid AddRadialGrid(string id);
        IIsmRadialGrid FindRadialGrid(string id);
        IList<IIsmRadialGrid> GetRadialGrids();
        IIsmRadialGridLine FindRadialGridLine(string id);
        IList<IIsmRadialGridLine> GetRadialGridLines();
        IIsmCircularGridLine FindCircularGridLine(string id);
        IList<IIsmCircularGridLine> GetCircularGridLines();
        IIsmCustomGrid AddCustomGrid(string id);
        IIsmCustomGrid FindCustomGrid(string id);
        IList<IIsmCustomGrid> GetCustomGrids();
        IIsmCustomGridLine FindCustomGridLine(string id);
        IList<IIsmCustomGridLine> GetCustomGridLines();
        IIsmShearStudZone FindShearStudZone(string id);
        IList<IIsmShearStudZone> GetShearStudZones();
        IIsmCompositeDeck AddCompositeDeck(string id);
        IIsmCompositeDeck FindCompositeDeck(string id);
        IList<IIsmCompositeDeck> GetCompositeDecks();
        IIsmSineWaveSteelDeck AddSineWaveSteelDeck(string id);
        IIsmSineWaveSteelDeck FindSineWaveSteelDeck(string id);
        IList<IIsmSineWaveSteelDeck> GetSineWaveSteelDecks();
        IIsmStandardSteelDeck AddStandardSteelDeck(string id);
        IIsmStandardSteelDeck FindStandardSteelDeck(string id);
        IList<IIsmStandardSteelDeck> GetStandardSteelDecks();
        IIsmCustomSteelDeck AddCustomSteelDeck(string id);
        IIsmCustomSteelDeck FindCustomSteelDeck(string id);
        IList<IIsmCustomSteelDeck> GetCustomSteelDecks();
        IList<string> AvailableTableSteelDeckOrganizations();
        IList<string> AvailableTableSteelDeckRevisions(string organization);
        IList<string> AvailableTableSteelDeckProfiles(string organization, string revision);
        IList<double> AvailableTableSteelDeckThicknesses(string organization, string revision, string profile);
        bool IsTableSteelDeckSupported(ref string organization, ref string revision, ref string profile, ref double thickness);
        bool IsTableSteelDeckSupported(ref string organization, ref string profile, ref double thickness);
        IIsmTableSteelDeck AddTableSteelDeck(string organization, string revision, string profile, double thickness);
        IIsmTableSteelDeck AddTableSteelDeck(string organization, string profile, double thickness);
        bool IsShadowTableSteelDeckSupported(string profile, double thickness);
        IIsmTableSteelDeck AddShadowTableSteelDeck(string profile, double thickness);
        IIsmTableSteelDeck FindTableSteelDeck(string id);
        IList<IIsmTableSteelDeck> GetTableSteelDecks();
        IIsmParallelChordSteelJoist AddParallelChordSteelJoist(string id);
        IIsmParallelChordSteelJoist FindParallelChordSteelJoist(string id);
        bool EquivalentTo(IIsmModel otherModel);
        string DifferencesFrom(IIsmModel otherModel);
        IList<IIsmStandardsError> StandardsCheck(IEnumerable<string> skipChecks);
        void LoadShadowModel(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
        void ClearShadowModel();
        void ClearAllCustomProperties();
        IList<IIsmObject> GetObjects(IsmObjectType? ismType);
        IIsmObject AddObject(IsmObjectType ismType, string id);
        void RemoveObject(IIsmObject ismObject);
        void RemoveAllObjectsOfType(IsmObjectType ismType);
        IIsmObject FindObject(string id);
        IList<IIsmObject> GetObjects();
        void RemoveNodes();
        IList<IIsmNode> FixNodes(double connectivityTolerance, double nodeMergingTolerance, double nodeMemberSeparationFactor);
        IList<IIsmNode> AddMissingNodes(double connectivityTolerance, double nodeMergingTolerance);
        void RemoveBadNodes(double connectivityTolerance, double nodeMemberSeparationFactor);
        void MoveNodesIntoSimplifiedPlanes(IList<IIsmNode> moveableNodes, double planeTolerance, double nodeMergingTolerance);
        void AlignNodes(IList<IIsmNode> moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers);
        void MergeNearbyNodes(IList<IIsmNode> mergeableNodes, double tolerance);
        void ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        void ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        bool UpdateModel();
        void RemoveUnusedAluminums();
        void RemoveUnusedConcretes();
        void RemoveUnusedMasonries();
        void RemoveUnusedOtherMaterials();
        void RemoveUnusedSteels();
        void RemoveUnusedTimbers();
        void RemoveUnusedMaterials();
        void RemoveUnusedNodes();
        void RemoveUnusedStories();
        void RemoveUnusedLoadCases();
        void RemoveUnusedTableSections();
        void RemoveUnusedParametricSections();
        void RemoveUnusedCustomSections();
        void RemoveUnusedVaryingSections();
        void RemoveUnusedBuiltUpSections();
        void RemoveUnusedSections();
        void RemoveUnusedRebarMaterials();
        void RemoveUnusedTableSteelDecks();
        void RemoveUnusedCustomSteelDecks();
        void RemoveUnusedSteelDecks();
        void RemoveUnusedCompositeDecks();
        void RemoveUnusedTableSteelJoists();
        void RemoveUnusedSteelJoists();
        IIsmAluminum AddAluminum(string id);
        IIsmAluminum FindAluminum(string id);
        IList<IIsmAluminum> GetAluminums();
        IIsmConcrete AddConcrete(string id);
        IIsmConcrete FindConcrete(string id);
        IList<IIsmConcrete> GetConcretes();
        IIsmMasonry AddMasonry(string id);
        IIsmMasonry FindMasonry(string id);
        IList<IIsmMasonry> GetMasonries();
        IIsmSteel AddSteel(string id);
        IIsmSteel FindSteel(string id);
        IList<IIsmSteel> GetSteels();
        IIsmTimber AddTimber(string id);
        IIsmTimber FindTimber(string id);
        IList<IIsmTimber> GetTimbers();
        IIsmOtherMaterial AddOtherMaterial(string id);
        IIsmOtherMaterial FindOtherMaterial(string id);
        IList<IIsmOtherMaterial> GetOtherMaterials();
        IIsmParametricSection AddParametricSection(string id, IsmParametricShapeKind shapeKind);
        IIsmParametricSection FindParametricSection(string id);
        IList<IIsmParametricSection> GetParametricSections();
        IList<string> AvailableTableSectionStandardsOrganizations();
        IList<string> AvailableTableSections(string standardsOrganization, string revision, string manufacturer);
        string GetStandardTableSectionName(string standardsOrganization, string revision, string manufacturer, string sectionName);
        bool IsTableSectionSupported(string standardsOrganization, string revision, string manufacturer, string sectionName);
        bool IsTableSectionSupported(string standardsOrganization, string sectionName);
        IIsmTableSection AddTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName);
        IIsmTableSection AddTableSection(string standardsOrganization, string sectionName);
        bool IsShadowTableSectionSupported(string sectionName);
        IIsmTableSection AddShadowTableSection(string sectionName);
        IIsmTableSection FindTableSection(string id);
        IIsmTableSection FindTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName);
        IList<IIsmTableSection> GetTableSections();
        IIsmCustomSection AddCustomSection(string id);
        IIsmCustomSection FindCustomSection(string id);
        IList<IIsmCustomSection> GetCustomSections();
        IIsmBuiltUpSection AddBuiltUpSection(string id);
        IIsmBuiltUpSection FindBuiltUpSection(string id);
    }

    public partial interface IIsmModelFilter
    {
        void Initialize(string initializer);
        void FilterModel(IIsmApi ismApi, IIsmModel ismModel);
        IList<IsmObjectType> GetPreFilterTypeList();
    }

    public partial interface IIsmMultiSurface2D : IIsmShape2D
    {
    }

    public partial interface IIsmNode : IIsmObject, IIsmPropertyHolder
    {
        IIsmPoint3D Location { get; set; }
        IList<IIsmMember> Members { get; set; }
        bool CopyShadowId(double tolerance);
        bool AddMember(IIsmMember member);
        void AddMembers(IList<IIsmMember> members);
        bool RemoveMember(IIsmMember member);
        bool TouchesStory(IIsmStory story);
        IList<IIsmStory> StoriesTouched();
    }

    public partial interface IIsmObject : IIsmPropertyHolder
    {
        string Id { get; }
        string ShortId { get; }
        bool IsValid { get; }
        IIsmModel Model { get; }
        IsmObjectType IsmType { get; }
        string Name { get; set; }
        bool IsSubObject { get; }
        IIsmObject ShadowObject { get; }
        IList<IIsmSubStructure> AssignedToSubStructures { get; }
        void RemoveFromModel();
        string ErrorReportingTag(bool longTag);
        bool CopyShadowProperty(string propertyName);
        bool CopyAllShadowProperties();
        bool SupportsCommand(string command);
        object Command(string command, object[] parameters);
        bool EquivalentTo(IIsmObject otherObject);
        string DifferencesFrom(IIsmObject otherObject);
        IList<IIsmStandardsError> StandardsCheck(IEnumerable<string> skipChecks);
        void AssignToSubStructure(IIsmSubStructure subStructure);
        void RemoveFromSubStructure(IIsmSubStructure subStructure);
    }

    public partial interface IIsmOpenUTieRebar : IIsmPerpendicularRebar
    {
        double? Depth { get; }
        double? Width { get; }
    }

    public partial interface IIsmOtherMaterial : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial
    {
    }

    public partial interface IIsmParallelChordSteelJoist : IIsmParametricSteelJoist
    {
        double? Depth { get; }
        IsmSteelJoistBearing? Bearing { get; }
        bool CopyShadowId(double depthTolerance);
    }

    public partial interface IIsmParallelRebar : IIsmRebar
    {
        IList<IIsmPoint2D> BarPositions { get; }
        IIsmCurve3D LayoutPath { get; set; }
        IIsmPoint3D TAxis { get; set; }
        int? BarCount { get; }
        IList<double> StartHookDirections { get; set; }
        IList<double> EndHookDirections { get; set; }
        IIsmRebarHookAxes StartHookLocalAxes { get; }
        IIsmRebarHookAxes EndHookLocalAxes { get; }
        IIsmRebarHookAxes StartHookGlobalAxes { get; }
        IIsmRebarHookAxes EndHookGlobalAxes { get; }
        int? AutoBarCount { get; }
        double? AutoDetailedLength { get; }
        double? AutoLayoutLength { get; }
        double? AutoGroupBarWeight { get; }
        void PutInStandardForm();
        bool FlipLayoutPath();
        bool FlipTAxis();
        void SetStartHookDirectionsInward();
        void SetStartHookDirectionsOutward();
        void SetEndHookDirectionsInward();
        void SetEndHookDirectionsOutward();
        void SetUniformStartHookDirection(double direction);
        void SetUniformEndHookDirection(double direction);
        int? CalculateBarCount();
        double? CalculateDetailedLength();
        double? CalculateLayoutLength();
        double? CalculateGroupBarWeight();
        bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance);
        bool CopyShadowDimensions(double tolerance);
    }

    public partial interface IIsmParametricSection : IIsmFixedParametricSection
    {
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance, double angleTolerance);
        void SetBentPlateDimensions(double width, double thickness, double angle, double radius);
        void SetRoundedCDimensions(double depth, double width, double thickness, double cornerRadius);
        void SetRoundedLippedCDimensions(double depth, double width, double lipLength, double thickness, double cornerRadius);
        void SetRoundedLippedZDimensions(double depth, double flangeWidth, double lipLength, double thickness, double cornerRadius);
        void SetRoundedHollowRectangleDimensions(double depth, double width, double thickness, double cornerRadius);
        void SetRoundedZDimensions(double depth, double flangeWidth, double thickness, double cornerRadius);
        void SetIShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        void SetTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        void SetTShapeDimensionsTapered(double depth, double flangeThickness, double flangeWidth, double webThicknessTop, double webThicknessBottom);
        void SetDoubleTShapeDimensions(double depth, double flangeThickness, double flangeWidth, double span, double webThickness);
        void SetDoubleTShapeDimensionsTapered(double depth, double flangeThickness, double flangeWidth, double span, double webThicknessTop, double webThicknessBottom);
        void SetLShapeDimensions(double depth, double width, double thickness);
        void SetSchifflerizedLDimensions(double legLength, double thickness);
        void SetDoubleLShapeDimensions(double depth, double width, double thickness, double spacing);
        void SetCShapeDimensions(double depth, double flangeThickness, double flangeWidth, double webThickness);
        void SetHollowCircleDimensions(double outerDiameter, double thickness);
        void SetSolidCircleDimensions(double diameter);
        void SetHollowRectangleDimensions(double height, double width, double thickness);
        void SetSolidRectangleDimensions(double height, double width);
    }

    public partial interface IIsmParametricSteelDeck : IIsmSteelDeck
    {
        bool GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth);
        bool GetSineWaveDeckDimensions(out double depth, out double waveLength);
    }

    public partial interface IIsmParametricSteelJoist : IIsmSteelJoist
    {
        bool GetParallelChord(out double depth, out IsmSteelJoistBearing bearing);
        bool GetSjiGirderParallelChord(out double depth, out int spaces, out double pointLoad, out IsmLimitState loadKind, out IsmSteelJoistBearing bearing);
    }

    public partial interface IIsmPerimeterSurface2D : IIsmSurface2D
    {
    }

    public partial interface IIsmPerpendicularRebar : IIsmRebar
    {
        IIsmCurve3D BarShape { get; }
        IIsmCurve2D PlanarBarShape { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IIsmCurve3D LayoutPath { get; set; }
        double? Spacing { get; }
        double? ActualSpacing { get; }
        int? SpaceCount { get; }
        double? StartHookDirection { get; }
        double? EndHookDirection { get; }
        IIsmRebarHookAxes StartHookLocalAxes { get; }
        IIsmRebarHookAxes StartHookGlobalAxes { get; }
        IIsmRebarHookAxes EndHookLocalAxes { get; }
        IIsmRebarHookAxes EndHookGlobalAxes { get; }
        int? AutoBarCount { get; }
        double? AutoDetailedLength { get; }
        double? AutoLayoutLength { get; }
        double? AutoGroupBarWeight { get; }
        void SetSAxisTAxis(IIsmPoint3D sAxis, IIsmPoint3D tAxis);
        bool HasSkewLayout();
        bool HasPerpendicularLayout();
        int? CalculateBarCount();
        double? CalculateDetailedLength();
        double? CalculateLayoutLength();
        double? CalculateGroupBarWeight();
        void PutInStandardForm();
        bool FlipLayoutPath();
        bool FlipSAxis();
        bool CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance);
        bool CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance);
    }

    public partial interface IIsmPipingAnchorSupport : IIsmPipingSupport
    {
        IsmFixityDirection? RAxisTranslationDirection { get; }
        IsmFixityDirection? SAxisTranslationDirection { get; }
        IsmFixityDirection? TAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveRAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveSAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveTAxisTranslationDirection { get; }
        double? RAxisTranslationStiffness { get; }
        double? SAxisTranslationStiffness { get; }
        double? TAxisTranslationStiffness { get; }
        double? RAxisRotationStiffness { get; }
        double? SAxisRotationStiffness { get; }
        double? TAxisRotationStiffness { get; }
        bool? RAxisTranslationFixed { get; }
        bool? SAxisTranslationFixed { get; }
        bool? TAxisTranslationFixed { get; }
        bool? RAxisRotationFixed { get; }
        bool? SAxisRotationFixed { get; }
        bool? TAxisRotationFixed { get; }
        bool? RAxisTranslationFullyFixed { get; }
        bool? SAxisTranslationFullyFixed { get; }
        bool? TAxisTranslationFullyFixed { get; }
        bool? RAxisRotationFullyFixed { get; }
        bool? SAxisRotationFullyFixed { get; }
        bool? TAxisRotationFullyFixed { get; }
    }

    public partial interface IIsmPipingBendComponent : IIsmPipingComponent
    {
        IIsmCircularArc3D Location { get; set; }
        IsmPipingBendType? BendType { get; }
    }

    public partial interface IIsmPipingComponent : IIsmPipingMember
    {
        bool? IsRigid { get; set; }
        IIsmGeometric3D Location { get; set; }
        double? Diameter { get; set; }
        double? NominalDiameter { get; set; }
        double? WallThickness { get; set; }
        IList<IIsmNode> NodesInOrder { get; }
        IIsmPoint3D Orientation { get; set; }
    }

    public partial interface IIsmPipingConstantSupport : IIsmPipingSupport
    {
        IsmPipingSpringSupportDesignMethod? DesignMethod { get; set; }
        double? MaximumVerticalTravelRange { get; set; }
        double? MovementDistance { get; set; }
        double? Load { get; set; }
        string CatalogName { get; set; }
        IsmPipingSupportHangerType? SpringType { get; set; }
        bool? IsDesigned { get; set; }
        int? HangerCount { get; set; }
    }

    public partial interface IIsmPipingDamperSupport : IIsmPipingSupport
    {
        double? Stiffness { get; set; }
        IIsmPoint3D Direction { get; set; }
    }

    public partial interface IIsmPipingFlangeComponent : IIsmPipingComponent
    {
        string Tag { get; set; }
        IIsmPoint3D Location { get; set; }
        IsmPipingFlangeType? FlangeType { get; set; }
        string PressureRating { get; set; }
        double? Weight { get; set; }
        double? BoltNutWeight { get; set; }
        string Series { get; set; }
        IIsmPoint3D Direction { get; set; }
        IsmPipingFlangePlacement? Placement { get; set; }
        IsmPipingJointType? JointType { get; set; }
        double? JointStressIntensificationFactor { get; set; }
        double? OffsetJoint { get; set; }
        double? OffsetAverage { get; set; }
        double? OffsetMaximum { get; set; }
    }

    public partial interface IIsmPipingFlexibleJointComponent : IIsmPipingComponent
    {
        IIsmLineSegment3D Location { get; set; }
    }

    public partial interface IIsmPipingGuideSupport : IIsmPipingSupport
    {
        double? Stiffness { get; set; }
        double? GapUp { get; set; }
        double? GapDown { get; set; }
        double? GapLeft { get; set; }
        double? GapRight { get; set; }
        double? FrictionCoefficient { get; set; }
        IsmPipingSupportGapType? GapType { get; set; }
    }

    public partial interface IIsmPipingInclineSupport : IIsmPipingSupport
    {
        double? Stiffness { get; set; }
        double? GapForward { get; set; }
        double? GapBackward { get; set; }
        IsmPipingSupportGapType? GapType { get; set; }
        double? FrictionCoefficient { get; set; }
        IIsmPoint3D Direction { get; set; }
    }

    public partial interface IIsmPipingLine : IIsmObject
    {
        string Tag { get; set; }
        IList<IIsmPipingMember> Members { get; }
        IIsmPipingFlangeComponent AddFlangeComponent(string id);
        IIsmPipingFlexibleJointComponent AddFlexibleJointComponent(string id);
        IIsmPipingValveComponent AddValveComponent(string id);
        IIsmPipingRunComponent AddRunComponent(string id);
        IIsmPipingBendComponent AddBendComponent(string id);
        IIsmPipingReducerComponent AddReducerComponent(string id);
        IIsmPipingNozzleComponent AddNozzleComponent(string id);
        IIsmPipingSpringSupport AddSpringSupport(string id);
        IIsmPipingConstantSupport AddConstantSupport(string id);
        IIsmPipingVStopSupport AddVStopSupport(string id);
        IIsmPipingInclineSupport AddInclineSupport(string id);
        IIsmPipingLineStopSupport AddLineStopSupport(string id);
        IIsmPipingGuideSupport AddGuideSupport(string id);
        IIsmPipingRotationSupport AddRotationSupport(string id);
        IIsmPipingDamperSupport AddDamperSupport(string id);
        IIsmPipingTieLinkSupport AddTieLinkSupport(string id);
        IIsmPipingAnchorSupport AddAnchorSupport(string id);
    }

    public partial interface IIsmPipingLineStopSupport : IIsmPipingSupport
    {
        double? Stiffness { get; set; }
        double? GapForward { get; set; }
        double? GapBackward { get; set; }
        IsmPipingSupportGapType? GapType { get; set; }
    }

    public partial interface IIsmPipingMember : IIsmMember
    {
        IIsmPipingLine PipingLine { get; set; }
        IIsmPipingMemberMaterial Material { get; set; }
    }

    public partial interface IIsmPipingMemberMaterial : IIsmMaterial
    {
        IList<IIsmPipingMember> UsedByPipingMembers { get; }
    }

    public partial interface IIsmPipingNode : IIsmNode
    {
        IsmPipingJointType? JointType { get; set; }
        double? WeldSize { get; set; }
        double? OffsetJoint { get; set; }
        double? OffsetAverage { get; set; }
        double? OffsetMaximum { get; set; }
        double? StressIntensificationFactor { get; set; }
        double? InPlaneStressIntensificationFactor { get; set; }
        double? OutPlaneStressIntensificationFactor { get; set; }
    }

    public partial interface IIsmPipingNozzleComponent : IIsmPipingComponent
    {
        IIsmLineSegment3D Location { get; set; }
        IsmPipingNozzleFlexibilityType? FlexibilityMethod { get; set; }
        IIsmPoint3D VesselDirection { get; set; }
        double? VesselDiameter { get; set; }
        double? RadialStiffness { get; set; }
        double? CircularStiffness { get; set; }
        double? LongitudinalStiffness { get; set; }
    }

    public partial interface IIsmPipingReducerComponent : IIsmPipingComponent
    {
        IIsmLineSegment3D Location { get; set; }
        double? EndDiameter { get; set; }
        double? EndNominalDiameter { get; set; }
    }

    public partial interface IIsmPipingRotationSupport : IIsmPipingSupport
    {
        double? Stiffness { get; set; }
        IIsmPoint3D Direction { get; set; }
    }

    public partial interface IIsmPipingRunComponent : IIsmPipingComponent
    {
        IIsmLineSegment3D Location { get; set; }
        IsmPipingBranchingType? StartBranchingType { get; set; }
        IsmPipingBranchingType? EndBranchingType { get; set; }
    }

    public partial interface IIsmPipingSpringSupport : IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        IsmPipingSpringSupportDesignMethod? DesignMethod { get; set; }
        double? MaximumVerticalTravelRange { get; set; }
        double? MovementDistance { get; set; }
        double? Load { get; set; }
        double? LoadVariationRatio { get; set; }
        double? Stiffness { get; set; }
        string CatalogName { get; set; }
        IsmPipingSupportHangerType? SpringType { get; set; }
        bool? IsDesigned { get; set; }
        int? HangerCount { get; set; }
        string SpringSize { get; set; }
        string SpringFigure { get; set; }
    }

    public partial interface IIsmPipingSupport : IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        string Tag { get; set; }
        string AttachmentId { get; set; }
        double? ComponentWeight { get; set; }
        bool? IsConnectedToGround { get; set; }
        IIsmPoint3D StartPoint { get; set; }
        IIsmPoint3D EndPoint { get; set; }
        IList<IIsmNode> NodesInOrder { get; }
        double? PipeDiameter { get; set; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        bool CopyShadowId(double tolerance);
    }

    public partial interface IIsmPipingTieLinkSupport : IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        new double? Stiffness { get; set; }
        double? GapForward { get; set; }
        double? GapBackward { get; set; }
        IsmPipingSupportGapType? GapType { get; set; }
        double? FrictionCoefficient { get; set; }
    }

    public partial interface IIsmPipingVStopSupport : IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        IsmPipingVStopSupportType? VStopType { get; set; }
        double? GapUp { get; set; }
        double? GapDown { get; set; }
        IsmPipingSupportGapType? GapType { get; set; }
        double? FrictionCoefficient { get; set; }
    }

    public partial interface IIsmPipingValveComponent : IIsmPipingComponent, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        string Tag { get; set; }
        IsmPipingValveType? ValveType { get; set; }
        IIsmLineSegment3D Location { get; set; }
        double? ValveWeight { get; set; }
        bool? HasActuator { get; set; }
        double? ActuatorWeight { get; set; }
        double? ActuatorLength { get; set; }
        string PressureRating { get; set; }
    }

    public partial interface IIsmPlane3D : IIsmSurface3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmPoint3D OriginPoint { get; }
        IIsmPoint3D NormalVector { get; }
    }

    public partial interface IIsmPoint2D : IIsmGeometric2D, IIsmGeometric
    {
        double X { get; }
        double Y { get; }
        double DotProduct(IIsmPoint2D other);
        double CrossProduct(IIsmPoint2D other);
        double Distance(IIsmPoint2D other);
        IIsmPoint2D Plus(IIsmPoint2D other);
        IIsmPoint2D Minus(IIsmPoint2D other);
        IIsmPoint2D Times(double scaleFactor);
        double Magnitude();
        IIsmPoint2D UnitVector();
        IIsmPoint2D Offset(IIsmPoint2D distance);
        IIsmPoint2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmPoint2D Rotated(double angle);
        IIsmPoint2D MirroredAboutYAxis();
        bool Equals(IIsmPoint2D other);
        bool Equals(IIsmPoint2D other, double proportionalTolerance, double absoluteTolerance);
    }

    public partial interface IIsmPoint3D : IIsmGeometric3D, IIsmGeometric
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

    public partial interface IIsmPointForceMemberLoad : IIsmForceMemberLoad, IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IIsmPoint3D Force { get; set; }
        IIsmPoint3D Moment { get; set; }
        IIsmPoint3D Location { get; set; }
        bool? IsNodalLoad { get; set; }
    }

    public partial interface IIsmPointSupport : IIsmSupportMember, IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        IIsmPoint3D Location { get; set; }
        IIsmPoint3D RAxis { get; }
        IIsmPoint3D SAxis { get; }
        IIsmPoint3D TAxis { get; }
        IsmFixityDirection? RAxisTranslationDirection { get; }
        IsmFixityDirection? SAxisTranslationDirection { get; }
        IsmFixityDirection? TAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveRAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveSAxisTranslationDirection { get; }
        IsmFixityDirection EffectiveTAxisTranslationDirection { get; }
        double? RAxisTranslationStiffness { get; }
        double? SAxisTranslationStiffness { get; }
        double? TAxisTranslationStiffness { get; }
        double? RAxisRotationStiffness { get; }
        double? SAxisRotationStiffness { get; }
        double? TAxisRotationStiffness { get; }
        bool? RAxisTranslationFixed { get; }
        bool? SAxisTranslationFixed { get; }
        bool? TAxisTranslationFixed { get; }
        bool? RAxisRotationFixed { get; set; }
        bool? SAxisRotationFixed { get; }
        bool? TAxisRotationFixed { get; }
        bool? RAxisTranslationFullyFixed { get; }
        bool? SAxisTranslationFullyFixed { get; }
        bool? TAxisTranslationFullyFixed { get; }
        bool? RAxisRotationFullyFixed { get; set; }
        bool? SAxisRotationFullyFixed { get; }
        bool? TAxisRotationFullyFixed { get; }
        void SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis);
        bool CopyShadowId(double tolerance);
    }

    public partial interface IIsmPolyline2D : IIsmCurve2D, IIsmGeometric2D, IIsmGeometric
    {
        int PointCount { get; }
        int SegmentCount { get; }
        IIsmPoint2D Point(int index);
        IIsmPolyline2D Offset(IIsmPoint2D distance);
        IIsmPolyline2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmPolyline2D Rotated(double angle);
        IIsmPolyline2D MirroredAboutYAxis();
        IIsmLineSegment2D Segment(int index);
    }

    public partial interface IIsmPolyline3D : IIsmCurve3D, IIsmGeometric3D, IIsmGeometric
    {
        int PointCount { get; }
        int SegmentCount { get; }
        IIsmPoint3D Point(int index);
        IIsmLineSegment3D Segment(int index);
        IIsmPolyline3D Offset(IIsmPoint3D distance);
        IIsmPolyline3D Scaled(double scaleFactor);
        IIsmPolyline3D Reversed();
        IIsmPolyline3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmPolyline3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmProjectWiseApi
    {
        bool IsIntegrationAvailable();
        bool OpenRepositoryDialog(out string localFilePath, out string documentTitle, ref bool readOnly);
        bool SaveRepositoryDialog(string fileName, ref string localFilePath);
        bool IsProjectWiseDocument(string localFilePath, out bool isOpen, out bool isCheckedOutToMe);
        bool GetDocumentProperties(string localFilePath, out string documentTitle, out string documentMoniker);
        IList<string> GetAllOpenDocuments();
        bool OpenDocument(ref string localFilePath, bool readOnly);
        bool CloseDocument(string localFilePath, bool freeDocument);
    }

    public partial interface IIsmPropertyComparisonApi
    {
        void SetTolerance(IsmObjectType ismType, string propertyName, double? value);
        double GetTolerance(IsmObjectType ismType, string propertyName);
        void SetEnabled(IsmObjectType ismType, string propertyName, bool? isEnabled);
        bool GetEnabled(IsmObjectType ismType, string propertyName);
        void ResetSettings();
        void LoadSettings(string fileName);
        void SaveSettings(string fileName);
    }

    public partial interface IIsmPropertyHolder
    {
        object GetProperty(string propertyName);
        object GetPropertyOrDefault(string propertyName, object defaultValue);
        void SetProperty(string propertyName, object value);
        bool IsPropertySupported(string propertyName);
        bool IsPropertyDefined(string propertyName);
        void ClearProperty(string propertyName);
        IIsmPropertyInfo GetPropertyInfo(string propertyName);
        IList<string> SupportedProperties();
        IList<string> DefinedProperties();
        string GetUserValueString(string propertyName);
        void SetUserValueString(string propertyName, string userValue);
        string GetCustomProperty(string propertyName);
        void SetCustomProperty(string propertyName, string value);
        void ClearCustomProperty(string propertyName);
        void ClearAllCustomProperties();
        IList<string> DefinedCustomProperties();
        void ClearCustomPropertiesExcept(IList<string> propertiesToKeep);
    }

    public partial interface IIsmPropertyInfo
    {
        string Name { get; }
        bool IsWritable { get; }
        bool IsCustomProperty { get; }
        bool IsClearable { get; }
        bool IsGeometricProperty { get; }
        bool IsGeometricListProperty { get; }
        bool IsListProperty { get; }
        bool IsReferenceProperty { get; }
        bool IsReferenceListProperty { get; }
        bool IsNullableValueType { get; }
        Type NullableValueType { get; }
        Type PropertyValueType { get; }
        Type ListItemValueType { get; }
        string UserUnits { get; }
    }

    public partial interface IIsmProxy : IIsmObject, IIsmPropertyHolder
    {
        string ProxyType { get; set; }
        IList<IIsmGeometric3D> Location { get; set; }
        void SetLocation(IIsmGeometric3D geometry);
    }

    public partial interface IIsmRadialGrid : IIsmGrid, IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmCircularGridLine> CircularGridLines { get; }
        IList<IIsmCircularGridLine> CircularGridLinesInOrder { get; }
        double? MaximumAngle { get; }
        double? MaximumRadius { get; }
        double? MinimumAngle { get; }
        double? MinimumRadius { get; }
        IList<IIsmRadialGridLine> RadialGridLines { get; }
        IList<IIsmRadialGridLine> RadialGridLinesInOrder { get; }
        bool CopyGridLineShadowIds(double angleTolerance, double radiusTolerance);
        IIsmRadialGridLine AddRadialGridLine(string id);
        IIsmCircularGridLine AddCircularGridLine(string id);
    }

    public partial interface IIsmRadialGridLine : IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        double? Angle { get; }
        IIsmRadialGrid Grid { get; }
        double? EffectiveMaximumRadius { get; }
        double? EffectiveMinimumRadius { get; }
        IIsmLineSegment3D Line { get; }
        double? MaximumRadius { get; }
        double? MinimumRadius { get; }
        bool CopyShadowId(double tolerance);
    }

    public partial interface IIsmRebar : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IList<double> CustomBendRadii { get; set; }
        double? CustomStartHookRadius { get; }
        double? CustomEndHookRadius { get; }
        double? CustomStartHookExtension { get; }
        double? CustomEndHookExtension { get; }
        IIsmRebarMaterial Material { get; set; }
        IsmRebarUse? Use { get; }
        IIsmRebarCage Cage { get; set; }
        IList<IIsmSpanningMember> Members { get; }
        IsmRebarHook? StartHook { get; }
        IsmRebarHook? EndHook { get; }
        bool AddMember(IIsmSpanningMember member);
        bool RemoveMember(IIsmSpanningMember member);
    }

    public partial interface IIsmRebarCage : IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmRebar> Bars { get; }
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeBars);
    }

    public partial interface IIsmRebarHookAxes
    {
        IIsmPoint3D BarDirection { get; }
        IIsmPoint3D HookDirection_0Degrees { get; }
        IIsmPoint3D HookDirection_90Degrees { get; }
        IIsmPoint3D HookDirection(double angle);
    }

    public partial interface IIsmRebarMaterial : IIsmObject, IIsmPropertyHolder
    {
        double? Area { get; }
        double? Diameter { get; }
        double? YieldStress { get; }
        IsmRebarCoating? Coating { get; }
        IsmRebarSurface? Surface { get; }
        IList<IIsmRebar> UsedByBars { get; }
        IsmRebarDetailingCode? DetailingCode { get; }
        bool CopyShadowId(double areaTolerance, double diameterTolerance, double stressTolerance);
    }

    public partial interface IIsmRectangleParallelRebar : IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        double? Depth { get; }
        double? Width { get; }
        int? CornerBarCount { get; }
        int? LeftBarCount { get; }
        int? RightBarCount { get; }
        int? TopBarCount { get; }
        int? BottomBarCount { get; }
    }

    public partial interface IIsmRectangleTieRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        double? Depth { get; }
        double? Width { get; }
    }

    public partial interface IIsmSection : IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmCurveMember> UsedByCurveMembers { get; }
        bool IncludesMaterial { get; }
    }

    public partial interface IIsmSectionProperties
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

    public partial interface IIsmShape2D : IIsmGeometric2D, IIsmGeometric
    {
        IsmShape2DType ShapeType { get; }
        int SurfaceCount { get; }
        double Area { get; }
        IIsmShape2D Union(IIsmShape2D otherShape);
        IIsmShape2D Intersection(IIsmShape2D otherShape);
        IIsmShape2D Subtract(IIsmShape2D otherShape);
        IIsmSurface2D Surface(int index);
        IIsmShape2D Offset(IIsmPoint2D distance);
        IIsmShape2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmShape2D Rotated(double angle);
        IIsmShape2D MirroredAboutYAxis();
        bool Equals(IIsmShape2D other, double proportionalTolerance, double absoluteTolerance);
    }

    public partial interface IIsmShearStudZone : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        int Index { get; }
        IIsmCurveMember Member { get; }
        int? StudCount { get; }
        double? StudDiameter { get; }
        double? StudLength { get; }
        double? StudTensileStrength { get; }
        double? ZoneLength { get; }
    }

    public partial interface IIsmSineWaveSteelDeck : IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        double? Depth { get; }
        double? Thickness { get; }
        double? WaveLength { get; }
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance);
    }

    public partial interface IIsmSingleRebar : IIsmParallelRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        double? StartHookDirection { get; }
        double? EndHookDirection { get; }
    }

    public partial interface IIsmSjiParallelChordJoistGirder : IIsmParametricSteelJoist, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        double? Depth { get; }
        int? Spaces { get; }
        double? PointLoad { get; }
        IsmLimitState? LoadKind { get; }
        IsmSteelJoistBearing? Bearing { get; }
        bool SetStandardSjiName();
        bool CopyShadowId(double depthTolerance, double loadTolerance);
    }

    public partial interface IIsmSolid3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmSolid3D Offset(IIsmPoint3D distance);
        IIsmSolid3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSolid3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmSolidExtrusion3D : IIsmSolid3D, IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        IIsmSurface2D BaseSurface { get; }
        double Thickness { get; }
        IsmExtrusionPlacement Placement { get; }
        IIsmSolidExtrusion3D Offset(IIsmPoint3D distance);
        IIsmSolidExtrusion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSolidExtrusion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmSpace3D : IIsmGeometric3D, IIsmGeometric
    {
        IsmSpace3DType SpaceType { get; }
        IIsmSpace3D Intersection(IIsmSpace3D other);
        IIsmSpace3D Difference(IIsmSpace3D other);
        IIsmSpace3D Union(IIsmSpace3D other);
        IIsmSpace3D Offset(IIsmPoint3D distance);
        IIsmSpace3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpace3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmSpaceDifference3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmSpace3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmSpaceDifference3D Offset(IIsmPoint3D distance);
        IIsmSpaceDifference3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceDifference3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmSpaceIntersection3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmSpace3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmSpaceIntersection3D Offset(IIsmPoint3D distance);
        IIsmSpaceIntersection3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceIntersection3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmSpaceUnion3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmSpace3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmSpaceUnion3D Offset(IIsmPoint3D distance);
        IIsmSpaceUnion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSpaceUnion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmSpanningMember : IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmSupportMember> RepresentedBySupports { get; }
        IList<IIsmRebar> Rebars { get; }
        IList<IIsmFeature> Features { get; }
        IIsmAreaSurfaceRebar AddAreaSurfaceRebar(string id);
        IIsmConcentratedSurfaceRebar AddConcentratedSurfaceRebar(string id);
        IIsmSpiralTieRebar AddSpiralTieRebar(string id);
        IIsmCircleTieRebar AddCircleTieRebar(string id);
        IIsmRectangleTieRebar AddRectangleTieRebar(string id);
        IIsmLappedTopRectangleTieRebar AddLappedTopRectangleTieRebar(string id);
        IIsmDiamondTieRebar AddDiamondTieRebar(string id);
        IIsmOpenUTieRebar AddOpenUTieRebar(string id);
        IIsmStraightPerpendicularRebar AddStraightPerpendicularRebar(string id);
        IIsmCustomPerpendicularRebar AddCustomPerpendicularRebar(string id);
        IIsmCircleParallelRebar AddCircleParallelRebar(string id);
        IIsmGridParallelRebar AddGridParallelRebar(string id);
        IIsmLayerParallelRebar AddLayerParallelRebar(string id);
        IIsmRectangleParallelRebar AddRectangleParallelRebar(string id);
        IIsmCustomParallelRebar AddCustomParallelRebar(string id);
        IIsmSingleRebar AddSingleRebar(string id);
        IIsmFeatureAddition AddFeatureAddition(string id);
        IIsmFeatureSubtraction AddFeatureSubtraction(string id);
    }

    public partial interface IIsmSpiralTieRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        double? Diameter { get; }
    }

    public partial interface IIsmStandardSteelDeck : IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        double? BottomHorizontalWidth { get; }
        double? Depth { get; }
        double? DiagonalWidth { get; }
        double? Thickness { get; }
        double? TopHorizontalWidth { get; }
        bool CopyShadowId(double distanceTolerance, double thicknessTolerance);
    }

    public partial interface IIsmStandardsError
    {
        IIsmObject ErrorObject { get; }
        string ErrorName { get; }
        string ErrorDetails { get; }
        string Summary { get; }
    }

    public partial interface IIsmSteel : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        double? YieldStress { get; }
        double? TensileStrength { get; }
        double? ElasticModulus { get; }
        double? PoissonsRatio { get; }
        double? ThermalExpansionCoefficient { get; }
    }

    public partial interface IIsmSteelDeck : IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        double? CoverageWidth { get; }
        IIsmCurve2D Profile { get; }
        double? OverlapWidth { get; }
        double? SheetWidth { get; }
        IsmSteelDeckKind? DeckKind { get; }
        double? Thickness { get; }
        double? Depth { get; }
        IList<IIsmCompositeDeck> UsedByCompositeDecks { get; }
    }

    public partial interface IIsmSteelJoist : IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        IsmSteelJoistBearing? Bearing { get; }
        IsmSteelJoistKind? JoistKind { get; }
        bool GetProfile(double spanLength, out IIsmCurve2D topChord, out IIsmCurve2D bottomChord, out IList<IIsmLineSegment2D> web);
    }

    public partial interface IIsmStory : IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmGrid> Grids { get; set; }
        double? ReferenceElevation { get; }
        IList<IIsmMember> MembersOn { get; }
        bool CopyShadowIdByName();
        bool AddGrid(IIsmGrid grid);
        bool RemoveGrid(IIsmGrid grid);
        void AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGrids, bool includeMembersOn);
    }

    public partial interface IIsmStraightPerpendicularRebar : IIsmPerpendicularRebar, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        double? Length { get; }
    }

    public partial interface IIsmSubObject : IIsmObject, IIsmPropertyHolder
    {
    }

    public partial interface IIsmSubStructure : IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmObject> Objects { get; set; }
        IList<IIsmObject> GetObjects(IsmObjectType? ismType);
        void AssignObject(IIsmObject ismObject);
        void RemoveObject(IIsmObject ismObject);
        bool IsObjectAssigned(IIsmObject ismObject, bool includeChildren);
        bool CopyShadowIdByName();
        void ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        void ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
    }

    public partial interface IIsmSupportMember : IIsmMember, IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmSpanningMember> RepresentedMembers { get; set; }
        bool AddRepresentedMember(IIsmSpanningMember member);
        bool RemoveRepresentedMember(IIsmSpanningMember member);
    }

    public partial interface IIsmSurface2D : IIsmShape2D, IIsmGeometric2D, IIsmGeometric
    {
        IsmSurface2DType SurfaceType { get; }
        IIsmCurve2D Perimeter { get; }
        int HoleCount { get; }
        IIsmCurve2D HolePerimeter(int index);
        IIsmSurface2D Offset(IIsmPoint2D distance);
        IIsmSurface2D RotatedAbout(IIsmPoint2D center, double angle);
        IIsmSurface2D Rotated(double angle);
        IIsmSurface2D MirroredAboutYAxis();
        bool Equals(IIsmSurface2D other, double proportionalTolerance, double absoluteTolerance);
    }

    public partial interface IIsmSurface3D : IIsmGeometric3D, IIsmGeometric
    {
        IsmSurface3DType SurfaceType { get; }
        bool IsPlanar { get; }
        IIsmPoint3D ClosestPoint(IIsmPoint3D point);
        IIsmPoint3D NormalVectorAt(IIsmPoint3D point);
        bool IsPointOnSurface(IIsmPoint3D point, double tolerance);
        bool IsCurveOnSurface(IIsmCurve3D curve, double tolerance);
        IIsmSurface3D Offset(IIsmPoint3D distance);
        IIsmSurface3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmSurface3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmSurfaceForceMemberLoad : IIsmForceMemberLoad, IIsmMemberLoad, IIsmLoad, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IIsmPoint3D Force0 { get; set; }
        IIsmPoint3D Force1 { get; set; }
        IIsmPoint3D Force2 { get; set; }
        IIsmPoint3D Moment0 { get; set; }
        IIsmPoint3D Moment1 { get; set; }
        IIsmPoint3D Moment2 { get; set; }
        IIsmPoint3D ReferencePoint0 { get; set; }
        IIsmPoint3D ReferencePoint1 { get; set; }
        IIsmPoint3D ReferencePoint2 { get; set; }
        IIsmCurve3D Location { get; set; }
        IIsmPoint3D Force(int index);
        void SetForce(int index, IIsmPoint3D force);
        void SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment);
        bool IsUniformForceAndMoment();
        IIsmPoint3D Moment(int index);
        void SetMoment(int index, IIsmPoint3D moment);
        IIsmPoint3D ReferencePoint(int index);
        void SetReferencePoint(int index, IIsmPoint3D referencePoint);
        bool SetReferencePointsAndAdjustLoads(IIsmPoint3D newPoint0, IIsmPoint3D newPoint1, IIsmPoint3D newPoint2);
        bool CopyCompatibleShadowReferencePointsAndAdjustAll();
    }

    public partial interface IIsmSurfaceMember : IIsmSpanningMember, IIsmMember, IIsmObject, IIsmSurfaceMemberRegion, IIsmPropertyHolder
    {
        IsmSurfaceMemberUse? Use { get; }
        IsmSurfaceMemberSystemKind? SystemKind { get; }
        IList<IIsmSurfaceMemberModifier> Modifiers { get; }
        IList<IIsmSurfaceMemberOpening> Openings { get; }
        IList<IIsmSurfaceMemberRegion> AllRegions { get; }
        bool HasUniformMaterial { get; }
        double? AutoArea { get; }
        double? AutoVolume { get; }
        double? AutoWeight { get; }
        bool IsBaseSurfacePlanar();
        IIsmSurfaceMemberModifier AddModifier(string id);
        IIsmSurfaceMemberOpening AddOpening(string id);
        void SetUniformMaterial(IIsmSurfaceMemberMaterial material);
        bool SetUseBasedOnBoundary();
        bool? IsCornerNode(IIsmNode node, double tolerance);
        bool? IsEdgeNode(IIsmNode node, double cornerTolerance, double edgeTolerance);
        bool? IsInteriorNode(IIsmNode node, double cornerTolerance, double edgeTolerance);
        IList<IIsmNode> CornerNodes(double tolerance);
        bool AlignNodes();
        double? CalculateArea();
        double? CalculateVolume();
        double? CalculateWeight();
        bool CopyCompatibleShadowSystemKind();
        bool SetPlacementSurfaceAndAdjustAll(IsmPlacementSurface placementSurface);
        bool CopyShadowPlacementSurfaceAndAdjustAll();
        bool CopyShadowBoundaryOrientationAndAdjustAll();
        bool CopyShadowId(double tolerance);
        void ReverseOrientation();
        void PutInStandardForm();
    }

    public partial interface IIsmSurfaceMemberMaterial : IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmSurfaceMember> UsedBySurfaceMembers { get; }
        IList<IIsmSurfaceMemberModifier> UsedBySurfaceMemberModifiers { get; }
        bool IncludesThickness { get; }
    }

    public partial interface IIsmSurfaceMemberModifier : IIsmSubObject, IIsmObject, IIsmSurfaceMemberRegion, IIsmPropertyHolder
    {
        IsmSurfaceMemberModifierUse? Use { get; }
        IIsmSurfaceMember SurfaceMember { get; }
        int? ModificationPriority { get; }
        bool CopyShadowId(double tolerance);
        bool CopyShadowIdByModificationPriority();
        bool SetPlacementSurfaceAndAdjustOffset(IsmPlacementSurface placementSurface);
        bool CopyShadowPlacementSurfaceAndAdjustOffset();
        void ForceBoundaryToBeInSurfaceMemberSurface();
    }

    public partial interface IIsmSurfaceMemberOpening : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IIsmSurfaceMember SurfaceMember { get; }
        IIsmTrimmedSurface3D Location { get; set; }
        bool CopyShadowId(double tolerance);
        bool CopyShadowBoundaryPointOrder();
        IIsmCurve3D GetPlanarBoundary();
        void SetPlanarBoundary(IIsmCurve3D planarBoundary);
        void ForceBoundaryToBeInSurfaceMemberSurface();
    }

    public partial interface IIsmSurfaceMemberRegion : IIsmPropertyHolder
    {
        IIsmTrimmedSurface3D Location { get; set; }
        IsmPlacementSurface? PlacementSurface { get; }
        IsmSurfaceMemberBendingBehavior? BendingBehavior { get; }
        double? Thickness { get; }
        double? SurfaceOffset { get; }
        IIsmPoint3D RAxisOrientation { get; set; }
        IIsmSurfaceMemberMaterial Material { get; set; }
        bool IsPlanar { get; }
        bool HasSolidMaterial { get; }
        IIsmCurve3D GetPlanarBoundary();
        void SetPlanarBoundary(IIsmCurve3D planarBoundary);
        bool CopyShadowBoundaryPointOrderAndAdjustAll();
        bool CopyCompatibleShadowBendingBehavior();
    }

    public partial interface IIsmSurfaceRebar : IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        IIsmPoint3D BarDirection { get; set; }
        double? BarSpacing { get; }
        double? StartHookDirection { get; }
        IIsmRebarHookAxes HookLocalAxes { get; }
        IIsmRebarHookAxes HookGlobalAxes { get; }
        double? EndHookDirection { get; }
        void PutInStandardForm();
        void FlipBarDirection();
    }

    public partial interface IIsmTableSection : IIsmFixedParametricSection, IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        bool IsProxySection { get; }
        string StandardsOrganization { get; }
        string Revision { get; }
        string Manufacturer { get; }
        string SectionName { get; }
    }

    public partial interface IIsmTableSteelDeck : IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        bool IsProxyDeck { get; }
        string Organization { get; }
        string Revision { get; }
        string ProfileName { get; }
    }

    public partial interface IIsmTableSteelJoist : IIsmParametricSteelJoist, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        bool IsProxyJoist { get; }
        string Organization { get; }
        string Revision { get; }
        string JoistName { get; }
        double? MassPerLength { get; }
    }

    public partial interface IIsmTestResult
    {
        string Name { get; }
        string Path { get; }
        string Comparison { get; }
        int PassedTestCount { get; }
        int FailedTestCount { get; }
        IIsmTestResult Parent { get; }
        IList<IIsmTestResult> Children { get; }
        bool Passed { get; }
        bool Failed { get; }
        string Expected { get; }
        string Actual { get; }
        string Tolerance { get; }
        bool IsBranch { get; }
        bool IsLeaf { get; }
        string SummaryText { get; }
        void Remove();
        void RemovePassedTests();
        void RemoveTestsViaWildCard(string pathExpression);
        void RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression);
        void RemoveTestsViaRegex(string pathExpression);
        void RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression);
        string GenerateXmlReport(string testName);
    }

    public partial interface IIsmTimber : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmPipingMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
    }

    public partial interface IIsmTrimmedSurface3D : IIsmGeometric3D, IIsmGeometric
    {
        IIsmSurface3D Surface { get; }
        IIsmCurve3D[] Boundaries { get; }
        IIsmTrimmedSurface3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmTrimmedSurface3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmTrimmedSurface3D CreateOpeningLocation(IIsmCurve3D openingBoundary);
        IIsmTrimmedSurface3D CreateOpeningLocation(IIsmCurve3D openingBoundary, IIsmPoint3D projectionDirection);
    }

    public partial interface IIsmUpdateApplicationInfo
    {
        IIsmModel OriginalModel { get; }
        IIsmModel UpdatedModel { get; }
        IList<IIsmObject> AddedObjects { get; }
        IList<IIsmObject> RemovedObjects { get; }
        IList<IIsmObject> ModifiedObjects { get; }
    }

    public partial interface IIsmVaryingSection : IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        IList<IIsmVaryingSectionSegment> Segments { get; }
        IList<IIsmVaryingSectionSegment> SegmentsInOrder { get; }
        IIsmVaryingSectionSegment AddSegment();
        bool CopyShadowId();
    }

    public partial interface IIsmVaryingSectionSegment : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        int Index { get; }
        IIsmVaryingSection VaryingSection { get; }
        IsmTransition? Transition { get; }
        IIsmConstantSection StartSection { get; set; }
        IIsmConstantSection EndSection { get; set; }
    }

    public partial interface IIsmVolume3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmVolume3D Intersection(IIsmSpace3D other);
        IIsmVolume3D Difference(IIsmSpace3D other);
        IIsmVolume3D Union(IIsmVolume3D other);
        IIsmVolume3D Offset(IIsmPoint3D distance);
        IIsmVolume3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolume3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmVolumeDifference3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmVolume3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmVolumeDifference3D Offset(IIsmPoint3D distance);
        IIsmVolumeDifference3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeDifference3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmVolumeExtrusion3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmCoordinateSystem3D CoordinateSystem { get; }
        IIsmShape2D BaseShape { get; }
        double Thickness { get; }
        IsmExtrusionPlacement Placement { get; }
        IIsmVolumeExtrusion3D Offset(IIsmPoint3D distance);
        IIsmVolumeExtrusion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeExtrusion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmVolumeIntersection3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmVolume3D FirstOperand { get; }
        IIsmSpace3D SecondOperand { get; }
        IIsmVolumeIntersection3D Offset(IIsmPoint3D distance);
        IIsmVolumeIntersection3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeIntersection3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }

    public partial interface IIsmVolumeUnion3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        IIsmVolume3D FirstOperand { get; }
        IIsmVolume3D SecondOperand { get; }
        IIsmVolumeUnion3D Offset(IIsmPoint3D distance);
        IIsmVolumeUnion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        IIsmVolumeUnion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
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
    }

    public enum IsmChangeMagnitude
    {
        Unset = 0,
        Major = 10,
        Minor = 20,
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
    }

    public enum IsmExtrusionPlacement
    {
        Unset = 0,
        Bottom = 10,
        Center = 20,
        Top = 30,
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
    }

    public enum IsmFixityDirection
    {
        Unset = 0,
        CompressionOnly = 1,
        TensionOnly = 2,
        CompressionAndTension = 3,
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
    }

    public enum IsmGridLineKind
    {
        Unset = 0,
        Circular = 10,
        R = 20,
        Radial = 30,
        S = 40,
        Custom = 50,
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
    }

    public enum IsmLimitState
    {
        Unset = 0,
        Service = 10,
        Ultimate = 20,
    }

    public enum IsmLoadCause
    {
        Unset = 0,
        Blast = 50,
        DeadUnspecified = 100,
        DeadStructure = 110,
        DeadSuperimposed = 120,
        DeadConstruction = 130,
        EarthPressureUnspecified = 200,
        EarthPressureService = 210,
        EarthPressureUltimate = 220,
        Equipment = 250,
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
        MechanicalVibration = 740,
        Notional = 750,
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
        TimeHistory = 1450,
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
        PipingAnchorSupport = 1302,
        PipingBendComponent = 1305,
        PipingConstantSupport = 1310,
        PipingDamperSupport = 1320,
        PipingFlangeComponent = 1323,
        PipingFlexibleJointComponent = 1325,
        PipingGuideSupport = 1330,
        PipingInclineSupport = 1335,
        PipingLine = 1340,
        PipingLineStopSupport = 1345,
        PipingNode = 1346,
        PipingNozzleComponent = 1347,
        PipingReducerComponent = 1350,
        PipingRotationSupport = 1355,
        PipingRunComponent = 1360,
        PipingSpringSupport = 1365,
        PipingTieLinkSupport = 1375,
        PipingValveComponent = 1380,
        PipingVStopSupport = 1385,
        PointForceMemberLoad = 1400,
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

    public enum IsmPipingBendType
    {
        Unset = 0,
        Elbow = 10,
        Close = 20,
        Wide = 30,
    }

    public enum IsmPipingBranchingType
    {
        Unset = 0,
        Welding = 10,
        Reinforced = 20,
        Unreinforced = 30,
        Extruded = 40,
        Contour = 50,
        Fitting = 60,
        Other = 70,
    }

    public enum IsmPipingFlangePlacement
    {
        Unset = 0,
        Bottom = 1,
        Center = 2,
        Top = 3,
    }

    public enum IsmPipingFlangeType
    {
        Unset = 0,
        SlipOn = 10,
        WeldNeck = 20,
        LapJoint = 30,
        Blind = 40,
        Socket = 50,
        NonStandard = 60,
    }

    public enum IsmPipingJointType
    {
        Unset = 0,
        UserDefined = 10,
        ButtWeld = 20,
        SlipOn = 30,
        SocketWeld = 40,
        LapJoint = 50,
        ThreadedJoint = 60,
        WeldNeck = 70,
        ButtWeldTransition = 80,
        SocketWeldNoUndercut = 90,
        AsmeButtAsWelded = 100,
        AsmeFlushButtWelded = 110,
        AsmeAsWeldedButtWeldNb4250Transition = 120,
        AsmeFlushButtWeldNb4250Transition = 130,
        AsmeAsWeldedButtWeld13Transition = 140,
        AsmeFlushButtWeld13Transition = 150,
        AsmeSocketOrFilletWeld = 160,
        AsmeAnsiB162530TaperedTransition = 170,
        Iso14692SpigotSocket = 180,
        Iso14692Threaded = 190,
        Iso14692Flange = 200,
        Iso14692Laminated = 210,
        HdpeButtFusion = 220,
    }

    public enum IsmPipingNozzleFlexibilityType
    {
        Unset = 0,
        Asme = 20,
        Api650 = 40,
        Wrc297 = 60,
        Bijlaard = 80,
        Spherical = 100,
        User = 120,
    }

    public enum IsmPipingSpringSupportDesignMethod
    {
        Unset = 0,
        HotLoad = 10,
        ColdLoad = 20,
    }

    public enum IsmPipingSupportGapType
    {
        Unset = 0,
        Weightless = 10,
        AsBuilt = 20,
    }

    public enum IsmPipingSupportHangerType
    {
        Unset = 0,
        Hanger = 10,
        Can = 20,
    }

    public enum IsmPipingVStopSupportType
    {
        Unset = 0,
        Bidirectional = 10,
        RodHanger = 20,
        Shoe = 30,
    }

    public enum IsmPipingValveType
    {
        Unset = 0,
        GateFlanged = 200,
        GlobeFlanged = 400,
        SwingCheckFlanged = 600,
        TiltingDiskCheckFlanged = 800,
        BallSideEntryFlanged = 1000,
        GateButtweld = 1200,
        GlobeButtweld = 1400,
        SwingCheckButtweld = 1600,
        TiltingDiskCheckButtweld = 1800,
        NonStandard = 2000,
    }

    public enum IsmPlacementSurface
    {
        Unset = 0,
        Bottom = 10,
        Center = 20,
        Top = 30,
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
    }

    public enum IsmRebarSurface
    {
        Unset = 0,
        Deformed = 10,
        Smooth = 20,
        Other = 1000,
    }

    public enum IsmRebarUse
    {
        Unset = 0,
        Primary = 10,
        SeismicTie = 20,
        Tie = 30,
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
        Centroid = 10,
        CentroidBottom = 11,
        LeftCentroid = 12,
        RightCentroid = 13,
        CentroidTop = 14,
        ShearShear = 15,
        ShearCenter = 15,
        ShearBottom = 16,
        LeftShear = 17,
        RightShear = 18,
        ShearTop = 19,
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
    }

    public enum IsmSteelDeckKind
    {
        Unset = 0,
        Custom = 100,
        SineWave = 200,
        Standard = 300,
        Unknown = 1000,
    }

    public enum IsmSteelJoistBearing
    {
        Unset = 0,
        Bottom = 10,
        Top = 20,
    }

    public enum IsmSteelJoistKind
    {
        Unset = 0,
        ParallelChord = 300,
        SjiGirderParallelChord = 400,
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
    }

    public enum IsmTemperatureUnit
    {
        Unset = 0,
        Kelvin = 10,
        Rankine = 20,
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
    }

}
