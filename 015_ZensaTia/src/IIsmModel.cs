/*
 * Declares the model contract that holds the structural objects. For most object kinds it offers
 * an Add call taking a string id, a Find call taking an id, and a Get call returning all of them
 * in a generated list wrapper. Beyond those triples it exposes a settable shadow model with load
 * and clear calls, and catalog queries for table sections, decks and joists. It also covers node
 * repair, coordinate transforms, model comparison, standards checks and a family of RemoveUnused
 * cleanup calls. Unlike the object interfaces alongside it, it inherits no other interface.
 */
using System;
using System.Runtime.InteropServices;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// The fixed Guid gives the interface a stable COM identity, so changing it breaks COM clients
    /// built against the current value.
    /// </summary>
    [Guid("4E21DC0A-4A94-4C5B-BD24-0F70EB82DF3A")]
    public interface IIsmModel
    {
        /// <summary>
        /// ShadowModel is typed as IIsmModel itself, so a shadow model exposes this same full
        /// contract and can be passed anywhere a model is expected.
        /// </summary>
        IIsmModel ShadowModel { get; set; }
        /// <summary>
        /// ActiveSubStructure is settable and typed as IIsmSubStructure, the same type that
        /// AddSubStructure, FindSubStructure and GetSubStructures return.
        /// </summary>
        IIsmSubStructure ActiveSubStructure { get; set; }
        /// <summary>
        /// ComVisible(false) hides this accessor from COM, so only .NET callers can reach the
        /// wrapped Api_5_0 model type it returns.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmModel GetInterface();
        /// <summary>
        /// Parallel-chord joists have their Get call here, while their Add and Find calls sit
        /// further down, separated from this one by the SJI girder calls.
        /// </summary>
        IList_IIsmParallelChordSteelJoist_ GetParallelChordSteelJoists();
        IIsmSjiParallelChordJoistGirder AddSjiParallelChordJoistGirder(string id);
        IIsmSjiParallelChordJoistGirder FindSjiParallelChordJoistGirder(string id);
        IList_IIsmSjiParallelChordJoistGirder_ GetSjiParallelChordJoistGirders();
        /// <summary>
        /// The table joist catalog is walked level by level: first organizations, then revisions
        /// for one organization, then joist names for an organization and revision pair.
        /// </summary>
        IList_string_ AvailableTableSteelJoistOrganizations();
        IList_string_ AvailableTableSteelJoistRevisions(string organization);
        IList_string_ AvailableTableSteelJoists(string organization, string revision);
        /// <summary>
        /// The strings are passed by ref, so the call can write values back into the caller's
        /// variables alongside the bool result; the second overload omits revision.
        /// </summary>
        bool IsTableSteelJoistSupported(ref string organization, ref string revision, ref string joistName);
        bool IsTableSteelJoistSupported(ref string organization, ref string joistName);
        /// <summary>
        /// These overloads mirror the two IsTableSteelJoistSupported overloads, but they take their
        /// strings by value and add an IsmSteelJoistBearing.
        /// </summary>
        IIsmTableSteelJoist AddTableSteelJoist(string organization, string revision, string joistName, IsmSteelJoistBearing bearing);
        IIsmTableSteelJoist AddTableSteelJoist(string organization, string joistName, IsmSteelJoistBearing bearing);
        /// <summary>
        /// The shadow variants take only a joist name and a bearing, with no organization or
        /// revision parameter.
        /// </summary>
        bool IsShadowTableSteelJoistSupported(string joistName, IsmSteelJoistBearing bearing);
        IIsmTableSteelJoist AddShadowTableSteelJoist(string joistName, IsmSteelJoistBearing bearing);
        IIsmTableSteelJoist FindTableSteelJoist(string id);
        IList_IIsmTableSteelJoist_ GetTableSteelJoists();
        /// <summary>
        /// Every rebar kind from here through GetCustomPerpendicularRebars has Find and Get calls
        /// but no Add call on the model.
        /// </summary>
        IIsmAreaSurfaceRebar FindAreaSurfaceRebar(string id);
        IList_IIsmAreaSurfaceRebar_ GetAreaSurfaceRebars();
        IIsmConcentratedSurfaceRebar FindConcentratedSurfaceRebar(string id);
        IList_IIsmConcentratedSurfaceRebar_ GetConcentratedSurfaceRebars();
        IIsmCircleParallelRebar FindCircleParallelRebar(string id);
        IList_IIsmCircleParallelRebar_ GetCircleParallelRebars();
        IIsmGridParallelRebar FindGridParallelRebar(string id);
        IList_IIsmGridParallelRebar_ GetGridParallelRebars();
        IIsmLayerParallelRebar FindLayerParallelRebar(string id);
        IList_IIsmLayerParallelRebar_ GetLayerParallelRebars();
        IIsmRectangleParallelRebar FindRectangleParallelRebar(string id);
        IList_IIsmRectangleParallelRebar_ GetRectangleParallelRebars();
        IIsmCustomParallelRebar FindCustomParallelRebar(string id);
        IList_IIsmCustomParallelRebar_ GetCustomParallelRebars();
        IIsmSingleRebar FindSingleRebar(string id);
        IList_IIsmSingleRebar_ GetSingleRebars();
        IIsmSpiralTieRebar FindSpiralTieRebar(string id);
        IList_IIsmSpiralTieRebar_ GetSpiralTieRebars();
        IIsmCircleTieRebar FindCircleTieRebar(string id);
        IList_IIsmCircleTieRebar_ GetCircleTieRebars();
        IIsmRectangleTieRebar FindRectangleTieRebar(string id);
        IList_IIsmRectangleTieRebar_ GetRectangleTieRebars();
        IIsmLappedTopRectangleTieRebar FindLappedTopRectangleTieRebar(string id);
        IList_IIsmLappedTopRectangleTieRebar_ GetLappedTopRectangleTieRebars();
        IIsmDiamondTieRebar FindDiamondTieRebar(string id);
        IList_IIsmDiamondTieRebar_ GetDiamondTieRebars();
        IIsmStraightPerpendicularRebar FindStraightPerpendicularRebar(string id);
        IList_IIsmStraightPerpendicularRebar_ GetStraightPerpendicularRebars();
        IIsmOpenUTieRebar FindOpenUTieRebar(string id);
        IList_IIsmOpenUTieRebar_ GetOpenUTieRebars();
        IIsmCustomPerpendicularRebar FindCustomPerpendicularRebar(string id);
        IList_IIsmCustomPerpendicularRebar_ GetCustomPerpendicularRebars();
        /// <summary>
        /// Nodes, point supports and curve supports each have the full Add, Find and Get triple
        /// keyed by a string id.
        /// </summary>
        IIsmNode AddNode(string id);
        IIsmNode FindNode(string id);
        IList_IIsmNode_ GetNodes();
        IIsmPointSupport AddPointSupport(string id);
        IIsmPointSupport FindPointSupport(string id);
        IList_IIsmPointSupport_ GetPointSupports();
        IIsmCurveSupport AddCurveSupport(string id);
        IIsmCurveSupport FindCurveSupport(string id);
        IList_IIsmCurveSupport_ GetCurveSupports();
        /// <summary>
        /// Point reactions have only Find and Get here; the call that creates them,
        /// AddPointReaction, is declared on IIsmLoadCase and takes a member and an id.
        /// </summary>
        IIsmPointReaction FindPointReaction(string id);
        IList_IIsmPointReaction_ GetPointReactions();
        IIsmFeatureAddition FindFeatureAddition(string id);
        IList_IIsmFeatureAddition_ GetFeatureAdditions();
        IIsmFeatureSubtraction FindFeatureSubtraction(string id);
        IList_IIsmFeatureSubtraction_ GetFeatureSubtractions();
        /// <summary>
        /// GetTopLevelSubStructures is a separate call from GetSubStructures, and both return the
        /// same list wrapper type.
        /// </summary>
        IIsmSubStructure AddSubStructure(string id);
        IIsmSubStructure FindSubStructure(string id);
        IList_IIsmSubStructure_ GetSubStructures();
        IList_IIsmSubStructure_ GetTopLevelSubStructures();
        /// <summary>
        /// Built-up sections have their Get call here and their Add and Find calls at the end of
        /// the interface; their components have only Find and Get.
        /// </summary>
        IList_IIsmBuiltUpSection_ GetBuiltUpSections();
        IIsmBuiltUpSectionComponent FindBuiltUpSectionComponent(string id);
        IList_IIsmBuiltUpSectionComponent_ GetBuiltUpSectionComponents();
        IIsmVaryingSection AddVaryingSection(string id);
        IIsmVaryingSection FindVaryingSection(string id);
        IList_IIsmVaryingSection_ GetVaryingSections();
        IIsmVaryingSectionSegment FindVaryingSectionSegment(string id);
        IList_IIsmVaryingSectionSegment_ GetVaryingSectionSegments();
        /// <summary>
        /// Takes three separate tolerances for distance, thickness and angle, in the same order as
        /// IIsmParametricSection.CopyShadowId.
        /// </summary>
        void MakeSectionsShadowModelCompatible(double distanceTolerance, double thicknessTolerance, double angleTolerance);
        IIsmStory AddStory(string id);
        IIsmStory FindStory(string id);
        IList_IIsmStory_ GetStories();
        IIsmCurveMember AddCurveMember(string id);
        IIsmCurveMember FindCurveMember(string id);
        IList_IIsmCurveMember_ GetCurveMembers();
        IIsmSurfaceMember AddSurfaceMember(string id);
        IIsmSurfaceMember FindSurfaceMember(string id);
        IList_IIsmSurfaceMember_ GetSurfaceMembers();
        IIsmSurfaceMemberOpening FindSurfaceMemberOpening(string id);
        IList_IIsmSurfaceMemberOpening_ GetSurfaceMemberOpenings();
        IIsmSurfaceMemberModifier FindSurfaceMemberModifier(string id);
        IList_IIsmSurfaceMemberModifier_ GetSurfaceMemberModifiers();
        /// <summary>
        /// The Add calls for member loads are declared on IIsmLoadCase, so the model offers only
        /// Find and Get for the three member load kinds below.
        /// </summary>
        IIsmLoadCase AddLoadCase(string id);
        IIsmLoadCase FindLoadCase(string id);
        IList_IIsmLoadCase_ GetLoadCases();
        IIsmPointForceMemberLoad FindPointForceMemberLoad(string id);
        IList_IIsmPointForceMemberLoad_ GetPointForceMemberLoads();
        IIsmCurveForceMemberLoad FindCurveForceMemberLoad(string id);
        IList_IIsmCurveForceMemberLoad_ GetCurveForceMemberLoads();
        IIsmSurfaceForceMemberLoad FindSurfaceForceMemberLoad(string id);
        IList_IIsmSurfaceForceMemberLoad_ GetSurfaceForceMemberLoads();
        IIsmProxy AddProxy(string id);
        IIsmProxy FindProxy(string id);
        IList_IIsmProxy_ GetProxies();
        IIsmRebarMaterial AddRebarMaterial(string id);
        IIsmRebarMaterial FindRebarMaterial(string id);
        IList_IIsmRebarMaterial_ GetRebarMaterials();
        IIsmRebarCage AddRebarCage(string id);
        IIsmRebarCage FindRebarCage(string id);
        IList_IIsmRebarCage_ GetRebarCages();
        IIsmCartesianGrid AddCartesianGrid(string id);
        IIsmCartesianGrid FindCartesianGrid(string id);
        IList_IIsmCartesianGrid_ GetCartesianGrids();
        IIsmCartesianGridLine FindCartesianGridLine(string id);
        IList_IIsmCartesianGridLine_ GetCartesianGridLines();
        IIsmRadialGrid AddRadialGrid(string id);
        IIsmRadialGrid FindRadialGrid(string id);
        IList_IIsmRadialGrid_ GetRadialGrids();
        IIsmRadialGridLine FindRadialGridLine(string id);
        IList_IIsmRadialGridLine_ GetRadialGridLines();
        IIsmCircularGridLine FindCircularGridLine(string id);
        IList_IIsmCircularGridLine_ GetCircularGridLines();
        IIsmCustomGrid AddCustomGrid(string id);
        IIsmCustomGrid FindCustomGrid(string id);
        IList_IIsmCustomGrid_ GetCustomGrids();
        IIsmCustomGridLine FindCustomGridLine(string id);
        IList_IIsmCustomGridLine_ GetCustomGridLines();
        IIsmShearStudZone FindShearStudZone(string id);
        IList_IIsmShearStudZone_ GetShearStudZones();
        IIsmCompositeDeck AddCompositeDeck(string id);
        IIsmCompositeDeck FindCompositeDeck(string id);
        IList_IIsmCompositeDeck_ GetCompositeDecks();
        IIsmSineWaveSteelDeck AddSineWaveSteelDeck(string id);
        IIsmSineWaveSteelDeck FindSineWaveSteelDeck(string id);
        IList_IIsmSineWaveSteelDeck_ GetSineWaveSteelDecks();
        IIsmStandardSteelDeck AddStandardSteelDeck(string id);
        IIsmStandardSteelDeck FindStandardSteelDeck(string id);
        IList_IIsmStandardSteelDeck_ GetStandardSteelDecks();
        IIsmCustomSteelDeck AddCustomSteelDeck(string id);
        IIsmCustomSteelDeck FindCustomSteelDeck(string id);
        IList_IIsmCustomSteelDeck_ GetCustomSteelDecks();
        /// <summary>
        /// The table deck catalog has a fourth level: thicknesses, returned as a list of doubles
        /// for a given organization, revision and profile.
        /// </summary>
        IList_string_ AvailableTableSteelDeckOrganizations();
        IList_string_ AvailableTableSteelDeckRevisions(string organization);
        IList_string_ AvailableTableSteelDeckProfiles(string organization, string revision);
        IList_double_ AvailableTableSteelDeckThicknesses(string organization, string revision, string profile);
        /// <summary>
        /// thickness is passed by ref together with the strings, so the call can write back a
        /// double as well as the names.
        /// </summary>
        bool IsTableSteelDeckSupported(ref string organization, ref string revision, ref string profile, ref double thickness);
        bool IsTableSteelDeckSupported(ref string organization, ref string profile, ref double thickness);
        IIsmTableSteelDeck AddTableSteelDeck(string organization, string revision, string profile, double thickness);
        IIsmTableSteelDeck AddTableSteelDeck(string organization, string profile, double thickness);
        bool IsShadowTableSteelDeckSupported(string profile, double thickness);
        IIsmTableSteelDeck AddShadowTableSteelDeck(string profile, double thickness);
        IIsmTableSteelDeck FindTableSteelDeck(string id);
        IList_IIsmTableSteelDeck_ GetTableSteelDecks();
        IIsmParallelChordSteelJoist AddParallelChordSteelJoist(string id);
        IIsmParallelChordSteelJoist FindParallelChordSteelJoist(string id);
        /// <summary>
        /// DifferencesFrom takes the same argument as EquivalentTo but returns a string instead of
        /// a bool.
        /// </summary>
        bool EquivalentTo(IIsmModel otherModel);
        string DifferencesFrom(IIsmModel otherModel);
        /// <summary>
        /// skipChecks is an enumerable of strings, and IIsmObject declares the same StandardsCheck
        /// signature for single objects.
        /// </summary>
        IList_IIsmStandardsError_ StandardsCheck(IEnumerable_string_ skipChecks);
        /// <summary>
        /// Takes a repository path and a filter DLL path, class name and initializer string; the
        /// initializer has the same type as the argument of IIsmModelFilter.Initialize.
        /// </summary>
        void LoadShadowModel(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
        void ClearShadowModel();
        void ClearAllCustomProperties();
        /// <summary>
        /// This overload takes a nullable object type wrapper, while the parameterless GetObjects
        /// further down takes nothing; AddObject and RemoveAllObjectsOfType take the plain
        /// IsmObjectType.
        /// </summary>
        IList_IIsmObject_ GetObjects(INullableIsmObjectType ismType);
        IIsmObject AddObject(IsmObjectType ismType, string id);
        void RemoveObject(IIsmObject ismObject);
        void RemoveAllObjectsOfType(IsmObjectType ismType);
        IIsmObject FindObject(string id);
        IList_IIsmObject_ GetObjects();
        void RemoveNodes();
        /// <summary>
        /// FixNodes takes all three of the connectivity, merging and separation-factor values.
        /// AddMissingNodes and RemoveBadNodes each take two of them, and FixNodes and
        /// AddMissingNodes both return a node list.
        /// </summary>
        IList_IIsmNode_ FixNodes(double connectivityTolerance, double nodeMergingTolerance, double nodeMemberSeparationFactor);
        IList_IIsmNode_ AddMissingNodes(double connectivityTolerance, double nodeMergingTolerance);
        void RemoveBadNodes(double connectivityTolerance, double nodeMemberSeparationFactor);
        /// <summary>
        /// The next three calls each take a caller-supplied node list as their first argument,
        /// rather than working only from model-wide settings.
        /// </summary>
        void MoveNodesIntoSimplifiedPlanes(IList_IIsmNode_ moveableNodes, double planeTolerance, double nodeMergingTolerance);
        void AlignNodes(IList_IIsmNode_ moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers);
        void MergeNearbyNodes(IList_IIsmNode_ mergeableNodes, double tolerance);
        /// <summary>
        /// Both transforms take an IIsmCoordinateSystem3D, so the same system instance can be
        /// passed to ToLocalCoordinates and back to ToGlobalCoordinates.
        /// </summary>
        void ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        void ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
        bool UpdateModel();
        /// <summary>
        /// The RemoveUnused calls take no arguments and return nothing; the broader ones, such as
        /// RemoveUnusedMaterials and RemoveUnusedSections, follow the specific kinds they cover by
        /// name.
        /// </summary>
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
        /// <summary>
        /// Each material kind gets its own Add, Find and Get triple keyed by a string id; masonry
        /// and other material return the IIsmMasonry and IIsmOtherMaterial interfaces.
        /// </summary>
        IIsmAluminum AddAluminum(string id);
        IIsmAluminum FindAluminum(string id);
        IList_IIsmAluminum_ GetAluminums();
        IIsmConcrete AddConcrete(string id);
        IIsmConcrete FindConcrete(string id);
        IList_IIsmConcrete_ GetConcretes();
        IIsmMasonry AddMasonry(string id);
        IIsmMasonry FindMasonry(string id);
        IList_IIsmMasonry_ GetMasonries();
        IIsmSteel AddSteel(string id);
        IIsmSteel FindSteel(string id);
        IList_IIsmSteel_ GetSteels();
        IIsmTimber AddTimber(string id);
        IIsmTimber FindTimber(string id);
        IList_IIsmTimber_ GetTimbers();
        IIsmOtherMaterial AddOtherMaterial(string id);
        IIsmOtherMaterial FindOtherMaterial(string id);
        IList_IIsmOtherMaterial_ GetOtherMaterials();
        /// <summary>
        /// Unlike the other Add calls, this one also takes an IsmParametricShapeKind; the dimension
        /// setters on IIsmParametricSection take only the measurements.
        /// </summary>
        IIsmParametricSection AddParametricSection(string id, IsmParametricShapeKind shapeKind);
        IIsmParametricSection FindParametricSection(string id);
        IList_IIsmParametricSection_ GetParametricSections();
        /// <summary>
        /// Table sections are addressed by standards organization, revision, manufacturer and
        /// section name; the two-string overloads drop revision and manufacturer.
        /// </summary>
        IList_string_ AvailableTableSectionStandardsOrganizations();
        IList_string_ AvailableTableSections(string standardsOrganization, string revision, string manufacturer);
        string GetStandardTableSectionName(string standardsOrganization, string revision, string manufacturer, string sectionName);
        bool IsTableSectionSupported(string standardsOrganization, string revision, string manufacturer, string sectionName);
        bool IsTableSectionSupported(string standardsOrganization, string sectionName);
        IIsmTableSection AddTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName);
        IIsmTableSection AddTableSection(string standardsOrganization, string sectionName);
        bool IsShadowTableSectionSupported(string sectionName);
        IIsmTableSection AddShadowTableSection(string sectionName);
        IIsmTableSection FindTableSection(string id);
        /// <summary>
        /// FindTableSection is overloaded to take either a single id or the same four strings used
        /// to add a table section.
        /// </summary>
        IIsmTableSection FindTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName);
        IList_IIsmTableSection_ GetTableSections();
        IIsmCustomSection AddCustomSection(string id);
        IIsmCustomSection FindCustomSection(string id);
        IList_IIsmCustomSection_ GetCustomSections();
        /// <summary>
        /// These Add and Find calls complete the built-up section group whose GetBuiltUpSections
        /// call is declared earlier.
        /// </summary>
        IIsmBuiltUpSection AddBuiltUpSection(string id);
        IIsmBuiltUpSection FindBuiltUpSection(string id);
    }
}
