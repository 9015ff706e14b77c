/*
 * Fulfils the version 3.0 and 4.0 model interfaces through explicit interface implementations,
 * each of which hands the call to the class's own member of the same name. Interface-typed and
 * enum-typed arguments go through SC.Cast before the call. List results from the 3.0 getters come
 * back through SC.Cast3, and the 4.0 AddMissingNodes result comes back through SC.Cast4. These
 * members declare no fields and keep no state, so every read or change reaches the class's own
 * methods, and a caller holding the object as either interface works on the same model. Because
 * the class derives from MarshalByRefObject, code in another application domain can reach these
 * members through a proxy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.Geometry;

using Bentley.Structural.Ism.Api_3_0;
using Bentley.Structural.Ism.Api_4_0;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp {
    /// <summary>
    /// <para>
    /// The IsmModel class is the heart of the ApiImp.
    /// </para>
    /// </summary>
    public partial class IsmModel :
        MarshalByRefObject,
        Api_3_0.IIsmModel,
        Api_4_0.IIsmModel,
        Api_5_0.IIsmModel {

        #region 3_0 API
        /// <summary>
        /// Each member in this region is an explicit interface implementation. It can be reached
        /// only through an Api_3_0.IIsmModel reference, so it can share a name with a public class
        /// member whose return type differs.
        /// </summary>
        IList<Api_3_0.IIsmConcrete>
            Api_3_0.IIsmModel.GetConcretes() {
            // Explicit implementations can't be called by simple name, so GetConcretes here binds
            // to the class's own method and does not recurse. That result is handed to SC.Cast3,
            // and SC.Cast3's value is what the 3.0 caller receives.
            return SC.Cast3(GetConcretes());
        }

        /// <summary>
        /// The remaining 3.0 getters follow the same two steps: call the class getter, then return
        /// what SC.Cast3 makes of its result.
        /// </summary>
        IList<Api_3_0.IIsmCurveForceMemberLoad>
            Api_3_0.IIsmModel.GetCurveForceMemberLoads() {
            // Renaming or removing the class's GetCurveForceMemberLoads breaks this line at
            // compile time, because the explicit member can't stand in for it.
            return SC.Cast3(GetCurveForceMemberLoads());
        }

        IList<Api_3_0.IIsmCurveMember>
            Api_3_0.IIsmModel.GetCurveMembers() {
            return SC.Cast3(GetCurveMembers());
        }

        IList<Api_3_0.IIsmCurveSupport>
            Api_3_0.IIsmModel.GetCurveSupports() {
            return SC.Cast3(GetCurveSupports());
        }

        /// <summary>
        /// The parallel and perpendicular rebar getters are separate interface members, and each
        /// forwards only to its own class method.
        /// </summary>
        IList<Api_3_0.IIsmCustomParallelRebar>
            Api_3_0.IIsmModel.GetCustomParallelRebars() {
            // Any work the class getter does, such as building a new list on each call, runs once
            // per call through this interface as well.
            return SC.Cast3(GetCustomParallelRebars());
        }

        IList<Api_3_0.IIsmCustomPerpendicularRebar>
            Api_3_0.IIsmModel.GetCustomPerpendicularRebars() {
            return SC.Cast3(GetCustomPerpendicularRebars());
        }

        IList<Api_3_0.IIsmCustomSection>
            Api_3_0.IIsmModel.GetCustomSections() {
            return SC.Cast3(GetCustomSections());
        }

        IList<Api_3_0.IIsmCustomSteelDeck>
            Api_3_0.IIsmModel.GetCustomSteelDecks() {
            return SC.Cast3(GetCustomSteelDecks());
        }

        IList<Api_3_0.IIsmDiamondTieRebar>
            Api_3_0.IIsmModel.GetDiamondTieRebars() {
            return SC.Cast3(GetDiamondTieRebars());
        }

        IList<Api_3_0.IIsmFeatureAddition>
            Api_3_0.IIsmModel.GetFeatureAdditions() {
            return SC.Cast3(GetFeatureAdditions());
        }

        IList<Api_3_0.IIsmFeatureSubtraction>
            Api_3_0.IIsmModel.GetFeatureSubtractions() {
            return SC.Cast3(GetFeatureSubtractions());
        }

        IList<Api_3_0.IIsmGridParallelRebar>
            Api_3_0.IIsmModel.GetGridParallelRebars() {
            return SC.Cast3(GetGridParallelRebars());
        }

        IList<Api_3_0.IIsmLappedTopRectangleTieRebar>
            Api_3_0.IIsmModel.GetLappedTopRectangleTieRebars() {
            return SC.Cast3(GetLappedTopRectangleTieRebars());
        }

        IList<Api_3_0.IIsmLayerParallelRebar>
            Api_3_0.IIsmModel.GetLayerParallelRebars() {
            return SC.Cast3(GetLayerParallelRebars());
        }

        IList<Api_3_0.IIsmLoadCase>
            Api_3_0.IIsmModel.GetLoadCases() {
            return SC.Cast3(GetLoadCases());
        }

        IList<Api_3_0.IIsmMasonry>
            Api_3_0.IIsmModel.GetMasonries() {
            return SC.Cast3(GetMasonries());
        }

        IList<Api_3_0.IIsmNode>
            Api_3_0.IIsmModel.GetNodes() {
            return SC.Cast3(GetNodes());
        }

        /// <summary>
        /// The two 3.0 GetObjects members are told apart only by parameter count, and each forwards
        /// to the class overload with the matching count.
        /// </summary>
        IList<Api_3_0.IIsmObject>
            Api_3_0.IIsmModel.GetObjects() {
            // With no argument, the parameterless class GetObjects runs, not the filtered overload
            // below.
            return SC.Cast3(GetObjects());
        }

        /// <summary>
        /// The filter is a nullable 3.0 enum, so a caller may pass null. What a null filter returns
        /// is decided by the class overload, not here.
        /// </summary>
        IList<Api_3_0.IIsmObject>
            Api_3_0.IIsmModel.GetObjects(
                 Api_3_0.IsmObjectType? ismType
                ) {
            // The nullable value goes through SC.Cast first. The type of SC.Cast's result then
            // selects which class GetObjects overload the compiler binds to, and SC.Cast3 converts
            // the returned list.
            return SC.Cast3(GetObjects(SC.Cast(ismType)));
        }

        IList<Api_3_0.IIsmOpenUTieRebar>
            Api_3_0.IIsmModel.GetOpenUTieRebars() {
            return SC.Cast3(GetOpenUTieRebars());
        }

        IList<Api_3_0.IIsmOtherMaterial>
            Api_3_0.IIsmModel.GetOtherMaterials() {
            return SC.Cast3(GetOtherMaterials());
        }

        IList<Api_3_0.IIsmParallelChordSteelJoist>
            Api_3_0.IIsmModel.GetParallelChordSteelJoists() {
            return SC.Cast3(GetParallelChordSteelJoists());
        }

        IList<Api_3_0.IIsmParametricSection>
            Api_3_0.IIsmModel.GetParametricSections() {
            return SC.Cast3(GetParametricSections());
        }

        IList<Api_3_0.IIsmPointForceMemberLoad>
            Api_3_0.IIsmModel.GetPointForceMemberLoads() {
            return SC.Cast3(GetPointForceMemberLoads());
        }

        IList<Api_3_0.IIsmPointReaction>
            Api_3_0.IIsmModel.GetPointReactions() {
            return SC.Cast3(GetPointReactions());
        }

        IList<Api_3_0.IIsmPointSupport>
            Api_3_0.IIsmModel.GetPointSupports() {
            return SC.Cast3(GetPointSupports());
        }

        IList<Api_3_0.IIsmProxy>
            Api_3_0.IIsmModel.GetProxies() {
            return SC.Cast3(GetProxies());
        }

        IList<Api_3_0.IIsmRadialGrid>
            Api_3_0.IIsmModel.GetRadialGrids() {
            return SC.Cast3(GetRadialGrids());
        }

        IList<Api_3_0.IIsmRadialGridLine>
            Api_3_0.IIsmModel.GetRadialGridLines() {
            return SC.Cast3(GetRadialGridLines());
        }

        IList<Api_3_0.IIsmRebarCage>
            Api_3_0.IIsmModel.GetRebarCages() {
            return SC.Cast3(GetRebarCages());
        }

        IList<Api_3_0.IIsmRebarMaterial>
            Api_3_0.IIsmModel.GetRebarMaterials() {
            return SC.Cast3(GetRebarMaterials());
        }

        IList<Api_3_0.IIsmRectangleParallelRebar>
            Api_3_0.IIsmModel.GetRectangleParallelRebars() {
            return SC.Cast3(GetRectangleParallelRebars());
        }

        IList<Api_3_0.IIsmRectangleTieRebar>
            Api_3_0.IIsmModel.GetRectangleTieRebars() {
            return SC.Cast3(GetRectangleTieRebars());
        }

        IList<Api_3_0.IIsmSingleRebar>
            Api_3_0.IIsmModel.GetSingleRebars() {
            return SC.Cast3(GetSingleRebars());
        }

        /// <summary>
        /// This member returns a plain string, so neither SC.Cast nor SC.Cast3 is involved.
        /// </summary>
        string
            Api_3_0.IIsmModel.GetStandardTableSectionName(
                string standardsOrganization,
                string revision,
                string manufacturer,
                string sectionName
                ) {
            // The four strings are passed on unchanged and in the same order. Swapping two of them
            // would still compile, since all four are strings.
            return GetStandardTableSectionName(
                standardsOrganization,
                revision,
                manufacturer,
                sectionName
                );
        }

        /// <summary>
        /// The getters from here to the end of the list are not in strict alphabetical order; their
        /// order in the file has no effect on behaviour.
        /// </summary>
        IList<Api_3_0.IIsmShearStudZone>
            Api_3_0.IIsmModel.GetShearStudZones() {
            return SC.Cast3(GetShearStudZones());
        }

        IList<Api_3_0.IIsmSteel>
            Api_3_0.IIsmModel.GetSteels() {
            return SC.Cast3(GetSteels());
        }

        IList<Api_3_0.IIsmSineWaveSteelDeck>
            Api_3_0.IIsmModel.GetSineWaveSteelDecks() {
            return SC.Cast3(GetSineWaveSteelDecks());
        }

        IList<Api_3_0.IIsmSjiParallelChordJoistGirder>
            Api_3_0.IIsmModel.GetSjiParallelChordJoistGirders() {
            return SC.Cast3(GetSjiParallelChordJoistGirders());
        }

        IList<Api_3_0.IIsmSpiralTieRebar>
            Api_3_0.IIsmModel.GetSpiralTieRebars() {
            return SC.Cast3(GetSpiralTieRebars());
        }

        IList<Api_3_0.IIsmStandardSteelDeck>
            Api_3_0.IIsmModel.GetStandardSteelDecks() {
            return SC.Cast3(GetStandardSteelDecks());
        }

        IList<Api_3_0.IIsmStraightPerpendicularRebar>
            Api_3_0.IIsmModel.GetStraightPerpendicularRebars() {
            return SC.Cast3(GetStraightPerpendicularRebars());
        }

        IList<Api_3_0.IIsmStory>
            Api_3_0.IIsmModel.GetStories() {
            return SC.Cast3(GetStories());
        }

        IList<Api_3_0.IIsmSurfaceForceMemberLoad>
            Api_3_0.IIsmModel.GetSurfaceForceMemberLoads() {
            return SC.Cast3(GetSurfaceForceMemberLoads());
        }

        IList<Api_3_0.IIsmSurfaceMemberModifier>
            Api_3_0.IIsmModel.GetSurfaceMemberModifiers() {
            return SC.Cast3(GetSurfaceMemberModifiers());
        }

        IList<Api_3_0.IIsmSurfaceMemberOpening>
            Api_3_0.IIsmModel.GetSurfaceMemberOpenings() {
            return SC.Cast3(GetSurfaceMemberOpenings());
        }

        IList<Api_3_0.IIsmSurfaceMember>
            Api_3_0.IIsmModel.GetSurfaceMembers() {
            return SC.Cast3(GetSurfaceMembers());
        }

        IList<Api_3_0.IIsmTableSection>
            Api_3_0.IIsmModel.GetTableSections() {
            return SC.Cast3(GetTableSections());
        }

        IList<Api_3_0.IIsmTableSteelDeck>
            Api_3_0.IIsmModel.GetTableSteelDecks() {
            return SC.Cast3(GetTableSteelDecks());
        }

        IList<Api_3_0.IIsmTableSteelJoist>
            Api_3_0.IIsmModel.GetTableSteelJoists() {
            return SC.Cast3(GetTableSteelJoists());
        }

        IList<Api_3_0.IIsmTimber>
            Api_3_0.IIsmModel.GetTimbers() {
            return SC.Cast3(GetTimbers());
        }

        IList<Api_3_0.IIsmVaryingSectionSegment>
            Api_3_0.IIsmModel.GetVaryingSectionSegments() {
            return SC.Cast3(GetVaryingSectionSegments());
        }

        IList<Api_3_0.IIsmVaryingSection>
            Api_3_0.IIsmModel.GetVaryingSections() {
            return SC.Cast3(GetVaryingSections());
        }

        /// <summary>
        /// The Is…Supported members return the class method's bool as is, with no conversion.
        /// </summary>
        bool
            Api_3_0.IIsmModel.IsShadowTableSectionSupported(
                 string sectionName
                ) {
            // The section name goes through untouched, so matching rules such as case sensitivity
            // are whatever the class method applies.
            return IsShadowTableSectionSupported(
                 sectionName
                );
        }

        /// <summary>
        /// The deck is identified by its profile and a double thickness. The thickness is forwarded
        /// exactly, so any tolerance in the comparison belongs to the class method.
        /// </summary>
        bool
            Api_3_0.IIsmModel.IsShadowTableSteelDeckSupported(
                 string profile, double thickness
                ) {
            return IsShadowTableSteelDeckSupported(
                 profile, thickness
                );
        }

        /// <summary>
        /// The bearing is a 3.0 enum, so it needs a conversion the string argument does not.
        /// </summary>
        bool
            Api_3_0.IIsmModel.IsShadowTableSteelJoistSupported(
                 string joistName, Api_3_0.IsmSteelJoistBearing bearing
                ) {
            // Only the bearing goes through SC.Cast; the joist name passes straight through.
            return IsShadowTableSteelJoistSupported(
                 joistName, SC.Cast(bearing)
                );
        }

        /// <summary>
        /// This overload takes only organization and section name. The four-argument overload below
        /// adds revision and manufacturer, and each forwards to its own class counterpart.
        /// </summary>
        bool
            Api_3_0.IIsmModel.IsTableSectionSupported(
                 string standardsOrganization, string sectionName
                ) {
            return IsTableSectionSupported(
                 standardsOrganization, sectionName
                );
        }

        bool
            Api_3_0.IIsmModel.IsTableSectionSupported(
                 string standardsOrganization, string revision, string manufacturer, string sectionName
                ) {
            // All four strings keep their positions in the call, so the class overload sees them
            // exactly as the 3.0 caller supplied them.
            return IsTableSectionSupported(
                 standardsOrganization, revision, manufacturer, sectionName
                );
        }

        /// <summary>
        /// These parameters are passed by ref. Any value the class method writes to them goes
        /// straight into the caller's variables, with no copy in between.
        /// </summary>
        bool
            Api_3_0.IIsmModel.IsTableSteelDeckSupported(
                ref string organization,  ref string revision,  ref string profile,  ref double thickness
                ) {
            // Every argument uses ref, so the caller's variables are aliased through both calls.
            // That is why no local copies appear here.
            return IsTableSteelDeckSupported(
                ref organization,  ref revision,  ref profile,  ref thickness
                );
        }

        /// <summary>
        /// This overload leaves out revision. Only organization, profile and thickness can be read
        /// or rewritten by the class method.
        /// </summary>
        bool
            Api_3_0.IIsmModel.IsTableSteelDeckSupported(
                ref string organization,  ref string profile,  ref double thickness
                ) {
            return IsTableSteelDeckSupported(
                ref organization,  ref profile,  ref thickness
                );
        }

        /// <summary>
        /// The joist checks use the same ref passing as the deck checks, so organization, revision
        /// and joist name may come back changed.
        /// </summary>
        bool
            Api_3_0.IIsmModel.IsTableSteelJoistSupported(
                ref string organization,  ref string revision,  ref string joistName
                ) {
            return IsTableSteelJoistSupported(
                ref organization,  ref revision,  ref joistName
                );
        }

        /// <summary>
        /// This two-argument form has no revision, so the class's two-argument overload decides how
        /// the joist is looked up.
        /// </summary>
        bool
            Api_3_0.IIsmModel.IsTableSteelJoistSupported(
                ref string organization,  ref string joistName
                ) {
            return IsTableSteelJoistSupported(
                ref organization,  ref joistName
                );
        }

        /// <summary>
        /// Paths, class name and initializer string are forwarded as given. Loading, and any
        /// failure to find the files, happens in the class method.
        /// </summary>
        void
            Api_3_0.IIsmModel.LoadShadowModel(
                 string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer
                ) {
            LoadShadowModel(
                 repositoryPath, filterDllPath, filterClassName, filterInitializer
                );
        }

        /// <summary>
        /// The three tolerances are forwarded unchanged. Any rule on their range, such as rejecting
        /// negatives or zero, is applied by the class method, if at all.
        /// </summary>
        void
            Api_3_0.IIsmModel.MakeSectionsShadowModelCompatible(
                 double distanceTolerance, double thicknessTolerance, double angleTolerance
                ) {
            MakeSectionsShadowModelCompatible(
                 distanceTolerance, thicknessTolerance, angleTolerance
                );
        }

        /// <summary>
        /// The 3.0 node list can't be passed directly, so it goes through SC.Cast; the tolerance is
        /// a plain double.
        /// </summary>
        void
            Api_3_0.IIsmModel.MergeNearbyNodes(
                 IList<Api_3_0.IIsmNode> mergeableNodes, double tolerance
                ) {
            // Only the nodes in the converted list are offered for merging, and the tolerance
            // reaches the class method unchanged.
            MergeNearbyNodes(
                 SC.Cast(mergeableNodes), tolerance
                );
        }

        /// <summary>
        /// The same list conversion is used here. The plane tolerance and node-merging tolerance
        /// keep their order in the call.
        /// </summary>
        void
            Api_3_0.IIsmModel.MoveNodesIntoSimplifiedPlanes(
                 IList<Api_3_0.IIsmNode> moveableNodes, double planeTolerance, double nodeMergingTolerance
                ) {
            MoveNodesIntoSimplifiedPlanes(
                 SC.Cast(moveableNodes), planeTolerance, nodeMergingTolerance
                );
        }

        /// <summary>
        /// Removing by type needs the 3.0 enum converted, so the class method receives an enum of
        /// its own type.
        /// </summary>
        void
            Api_3_0.IIsmModel.RemoveAllObjectsOfType(
                 Api_3_0.IsmObjectType ismType
                ) {
            RemoveAllObjectsOfType(
                 SC.Cast(ismType)
                );
        }

        /// <summary>
        /// The 3.0 signature has two parameters, while the class method takes four.
        /// </summary>
        void
            Api_3_0.IIsmModel.RemoveBadNodes(
                 double connectivityTolerance, double nodeMemberSeparationFactor
                ) {
            // The two trailing arguments are fixed to false, so a 3.0 caller always gets this
            // fixed setting and can't choose the other one.
            RemoveBadNodes(
                 connectivityTolerance, nodeMemberSeparationFactor, false, false
                );
        }

        /// <summary>
        /// RemoveNodes takes no arguments at either level, so the call is passed on without change.
        /// </summary>
        void
            Api_3_0.IIsmModel.RemoveNodes(
                ) {
            RemoveNodes(
                );
        }

        /// <summary>
        /// A single 3.0 object is converted by SC.Cast before removal, so the class method receives
        /// its own object type.
        /// </summary>
        void
            Api_3_0.IIsmModel.RemoveObject(
                 Api_3_0.IIsmObject ismObject
                ) {
            RemoveObject(
                 SC.Cast(ismObject)
                );
        }

        /// <summary>
        /// The RemoveUnused… members from here on take nothing and return nothing; each calls the
        /// class method of the same name.
        /// </summary>
        void
            Api_3_0.IIsmModel.RemoveUnusedAluminums(
                ) {
            // What counts as unused is decided by the class method. This wrapper adds no filtering
            // of its own.
            RemoveUnusedAluminums(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedBuiltUpSections(
                ) {
            RemoveUnusedBuiltUpSections(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedConcretes(
                ) {
            RemoveUnusedConcretes(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedCustomSections(
                ) {
            RemoveUnusedCustomSections(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedCustomSteelDecks(
                ) {
            RemoveUnusedCustomSteelDecks(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedLoadCases(
                ) {
            RemoveUnusedLoadCases(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedMasonries(
                ) {
            RemoveUnusedMasonries(
                );
        }

        /// <summary>
        /// This member and the type-specific RemoveUnused… members are separate calls. Nothing here
        /// chains one to another.
        /// </summary>
        void
            Api_3_0.IIsmModel.RemoveUnusedMaterials(
                ) {
            RemoveUnusedMaterials(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedNodes(
                ) {
            // Node clean-up is only a forward, so calling it before or after the material and
            // section clean-ups is up to the caller.
            RemoveUnusedNodes(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedOtherMaterials(
                ) {
            RemoveUnusedOtherMaterials(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedParametricSections(
                ) {
            RemoveUnusedParametricSections(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedRebarMaterials(
                ) {
            RemoveUnusedRebarMaterials(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedSections(
                ) {
            // The section family has a general RemoveUnusedSections and type-specific ones (table,
            // custom, parametric, varying, built-up), each forwarding separately.
            RemoveUnusedSections(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedSteelDecks(
                ) {
            RemoveUnusedSteelDecks(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedSteelJoists(
                ) {
            RemoveUnusedSteelJoists(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedSteels(
                ) {
            RemoveUnusedSteels(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedStories(
                ) {
            RemoveUnusedStories(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedTableSections(
                ) {
            RemoveUnusedTableSections(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedTableSteelDecks(
                ) {
            RemoveUnusedTableSteelDecks(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedTableSteelJoists(
                ) {
            RemoveUnusedTableSteelJoists(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedTimbers(
                ) {
            RemoveUnusedTimbers(
                );
        }

        void
            Api_3_0.IIsmModel.RemoveUnusedVaryingSections(
                ) {
            RemoveUnusedVaryingSections(
                );
        }

        /// <summary>
        /// The 3.0 ShadowModel property reads and writes the class's own ShadowModel.
        /// </summary>
        Api_3_0.IIsmModel
            Api_3_0.IIsmModel.ShadowModel {
            get {
                // The getter returns the class property with no SC call, which compiles only
                // because its type converts implicitly to Api_3_0.IIsmModel.
                return ShadowModel;
            }
            set {
                // The setter does need SC.Cast, because a 3.0 model reference can't be assigned to
                // the class property's type directly.
                ShadowModel =
                    SC.Cast(value);
            }
        }

        /// <summary>
        /// The skip list is passed through as the same enumerable. The class method may enumerate
        /// it as it chooses.
        /// </summary>
        IList<Api_3_0.IIsmStandardsError>
            Api_3_0.IIsmModel.StandardsCheck(
                 IEnumerable<string> skipChecks
                ) {
            // The class method's errors are wrapped by SC.Cast3 before they are returned as 3.0
            // standards errors.
            return SC.Cast3(StandardsCheck(
                 skipChecks
                ));
        }

        /// <summary>
        /// ToGlobalCoordinates and ToLocalCoordinates take the same 3.0 coordinate-system type and
        /// differ only in which class method they reach.
        /// </summary>
        void
            Api_3_0.IIsmModel.ToGlobalCoordinates(
                 Api_3_0.IIsmCoordinateSystem3D localCoordinateSystem
                ) {
            // The coordinate system goes through SC.Cast because the class method takes its own
            // coordinate-system type.
            ToGlobalCoordinates(
                 SC.Cast(localCoordinateSystem)
                );
        }

        void
            Api_3_0.IIsmModel.ToLocalCoordinates(
                 Api_3_0.IIsmCoordinateSystem3D localCoordinateSystem
                ) {
            ToLocalCoordinates(
                 SC.Cast(localCoordinateSystem)
                );
        }
        #endregion
        #region 4_0 API
        /// <summary>
        /// The 4.0 Add… members return the class method's result with no SC call. This compiles
        /// only because each class return type converts implicitly to the matching 4.0 interface.
        /// </summary>
        Api_4_0.IIsmAluminum
            Api_4_0.IIsmModel.AddAluminum(
                 string id
                ) {
            // The id string is forwarded unchanged. Handling of an empty, null or duplicate id is
            // left to the class method.
            return AddAluminum(
                 id
                );
        }

        Api_4_0.IIsmBuiltUpSection
            Api_4_0.IIsmModel.AddBuiltUpSection(
                 string id
                ) {
            return AddBuiltUpSection(
                 id
                );
        }

        Api_4_0.IIsmCartesianGrid
            Api_4_0.IIsmModel.AddCartesianGrid(
                 string id
                ) {
            return AddCartesianGrid(
                 id
                );
        }

        Api_4_0.IIsmCompositeDeck
            Api_4_0.IIsmModel.AddCompositeDeck(
                 string id
                ) {
            return AddCompositeDeck(
                 id
                );
        }

        Api_4_0.IIsmConcrete
            Api_4_0.IIsmModel.AddConcrete(
                 string id
                ) {
            return AddConcrete(
                 id
                );
        }

        Api_4_0.IIsmCurveMember
            Api_4_0.IIsmModel.AddCurveMember(
                 string id
                ) {
            return AddCurveMember(
                 id
                );
        }

        Api_4_0.IIsmCurveSupport
            Api_4_0.IIsmModel.AddCurveSupport(
                 string id
                ) {
            return AddCurveSupport(
                 id
                );
        }

        Api_4_0.IIsmCustomSection
            Api_4_0.IIsmModel.AddCustomSection(
                 string id
                ) {
            return AddCustomSection(
                 id
                );
        }

        Api_4_0.IIsmCustomSteelDeck
            Api_4_0.IIsmModel.AddCustomSteelDeck(
                 string id
                ) {
            return AddCustomSteelDeck(
                 id
                );
        }

        Api_4_0.IIsmLoadCase
            Api_4_0.IIsmModel.AddLoadCase(
                 string id
                ) {
            return AddLoadCase(
                 id
                );
        }

        Api_4_0.IIsmMasonry
            Api_4_0.IIsmModel.AddMasonry(
                 string id
                ) {
            return AddMasonry(
                 id
                );
        }

        /// <summary>
        /// AddMissingNodes is the one 4.0 member here whose list result needs SC.Cast4.
        /// </summary>
        IList<Api_4_0.IIsmNode>
            Api_4_0.IIsmModel.AddMissingNodes(
                 double connectivityTolerance, double nodeMergingTolerance
                ) {
            // As with RemoveBadNodes, the two extra class parameters are fixed to false. The
            // returned node list is then converted for the 4.0 caller.
            return SC.Cast4(AddMissingNodes(
                     connectivityTolerance, nodeMergingTolerance, false, false
                ));
        }

        Api_4_0.IIsmNode
            Api_4_0.IIsmModel.AddNode(
                 string id
                ) {
            return AddNode(
                 id
                );
        }

        /// <summary>
        /// AddObject converts only the type enum with SC.Cast; the id passes straight through.
        /// </summary>
        Api_4_0.IIsmObject
            Api_4_0.IIsmModel.AddObject(
                     Api_4_0.IsmObjectType ismType, string id
                ) {
            return AddObject(
                     SC.Cast(ismType), id
                );
        }

        Api_4_0.IIsmOtherMaterial
            Api_4_0.IIsmModel.AddOtherMaterial(
                 string id
                ) {
            return AddOtherMaterial(
                 id
                );
        }

        Api_4_0.IIsmParallelChordSteelJoist
            Api_4_0.IIsmModel.AddParallelChordSteelJoist(
                 string id
                ) {
            return AddParallelChordSteelJoist(
                 id
                );
        }

        /// <summary>
        /// Parametric sections also need a shape kind, which is converted by SC.Cast like the other
        /// 4.0 enums.
        /// </summary>
        Api_4_0.IIsmParametricSection
            Api_4_0.IIsmModel.AddParametricSection(
                     string id, Api_4_0.IsmParametricShapeKind shapeKind
                ) {
            return AddParametricSection(
                     id, SC.Cast(shapeKind)
                );
        }

        Api_4_0.IIsmPointSupport
            Api_4_0.IIsmModel.AddPointSupport(
                 string id
                ) {
            return AddPointSupport(
                 id
                );
        }

        Api_4_0.IIsmProxy
            Api_4_0.IIsmModel.AddProxy(
                 string id
                ) {
            return AddProxy(
                 id
                );
        }

        Api_4_0.IIsmRadialGrid
            Api_4_0.IIsmModel.AddRadialGrid(
                 string id
                ) {
            return AddRadialGrid(
                 id
                );
        }

        Api_4_0.IIsmRebarCage
            Api_4_0.IIsmModel.AddRebarCage(
                 string id
                ) {
            return AddRebarCage(
                 id
                );
        }

        Api_4_0.IIsmRebarMaterial
            Api_4_0.IIsmModel.AddRebarMaterial(
                 string id
                ) {
            return AddRebarMaterial(
                 id
                );
        }

        /// <summary>
        /// Shadow table sections are added by section name alone, with no organization, revision or
        /// manufacturer, unlike AddTableSection.
        /// </summary>
        Api_4_0.IIsmTableSection
            Api_4_0.IIsmModel.AddShadowTableSection(
                 string sectionName
                ) {
            return AddShadowTableSection(
                 sectionName
                );
        }

        Api_4_0.IIsmTableSteelDeck
            Api_4_0.IIsmModel.AddShadowTableSteelDeck(
                 string profile, double thickness
                ) {
            // The deck is given by profile and thickness, the same pair the 3.0
            // IsShadowTableSteelDeckSupported check takes.
            return AddShadowTableSteelDeck(
                 profile, thickness
                );
        }

        Api_4_0.IIsmTableSteelJoist
            Api_4_0.IIsmModel.AddShadowTableSteelJoist(
                     string joistName, Api_4_0.IsmSteelJoistBearing bearing
                ) {
            // Only the bearing needs SC.Cast. The result converts implicitly to the 4.0 table
            // steel joist interface.
            return AddShadowTableSteelJoist(
                     joistName, SC.Cast(bearing)
                );
        }

        Api_4_0.IIsmSineWaveSteelDeck
            Api_4_0.IIsmModel.AddSineWaveSteelDeck(
                 string id
                ) {
            return AddSineWaveSteelDeck(
                 id
                );
        }

        Api_4_0.IIsmSjiParallelChordJoistGirder
            Api_4_0.IIsmModel.AddSjiParallelChordJoistGirder(
                 string id
                ) {
            return AddSjiParallelChordJoistGirder(
                 id
                );
        }

        Api_4_0.IIsmStandardSteelDeck
            Api_4_0.IIsmModel.AddStandardSteelDeck(
                 string id
                ) {
            return AddStandardSteelDeck(
                 id
                );
        }

        Api_4_0.IIsmSteel
            Api_4_0.IIsmModel.AddSteel(
                 string id
                ) {
            return AddSteel(
                 id
                );
        }

        Api_4_0.IIsmStory
            Api_4_0.IIsmModel.AddStory(
                 string id
                ) {
            return AddStory(
                 id
                );
        }

        Api_4_0.IIsmSurfaceMember
            Api_4_0.IIsmModel.AddSurfaceMember(
                 string id
                ) {
            return AddSurfaceMember(
                 id
                );
        }

        /// <summary>
        /// The two AddTableSection overloads differ in whether revision and manufacturer are given,
        /// and each forwards to the class overload with the same parameter count.
        /// </summary>
        Api_4_0.IIsmTableSection
            Api_4_0.IIsmModel.AddTableSection(
                 string standardsOrganization, string sectionName
                ) {
            return AddTableSection(
                 standardsOrganization, sectionName
                );
        }

        Api_4_0.IIsmTableSection
            Api_4_0.IIsmModel.AddTableSection(
                     string standardsOrganization, string revision, string manufacturer, string sectionName
                ) {
            // All four strings keep their order, so the class overload receives them as the 4.0
            // caller supplied them.
            return AddTableSection(
                     standardsOrganization, revision, manufacturer, sectionName
                );
        }

        Api_4_0.IIsmTableSteelDeck
            Api_4_0.IIsmModel.AddTableSteelDeck(
                     string organization, string revision, string profile, double thickness
                ) {
            // Unlike the 3.0 IsTableSteelDeckSupported, these arguments are passed by value, so
            // the caller's variables are never rewritten.
            return AddTableSteelDeck(
                     organization, revision, profile, thickness
                );
        }

        Api_4_0.IIsmTableSteelDeck
            Api_4_0.IIsmModel.AddTableSteelDeck(
                     string organization, string profile, double thickness
                ) {
            // The three-argument form omits revision, mirroring the three-argument supported check
            // in the 3.0 region.
            return AddTableSteelDeck(
                     organization, profile, thickness
                );
        }
        #endregion
    }
}
