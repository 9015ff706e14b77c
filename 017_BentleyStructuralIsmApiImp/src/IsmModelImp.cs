/*
 * Explicit implementations of the version 4.0 and 5.0 IIsmModel interfaces for IsmModel, each
 * forwarding to the class's own member of the same name. Interface-typed arguments, enum values
 * and returned object lists pass through SC helpers on the way in or out, while single returned
 * objects, bools and string or number lists come back exactly as the inner call gives them.
 * Because every member here is written with its interface-qualified name, a caller reaches it only
 * through a reference typed as that interface, so several interface versions can declare the same
 * method names with different return types on one class. Nothing here holds state of its own;
 * every effect, and any exception, comes from the forwarded call.
 */
using System;
using System.Collections.Generic;


namespace Bentley.Structural.Ism.ApiImp
{
    public partial class IsmModel : MarshalByRefObject, Api_3_0.IIsmModel, Api_4_0.IIsmModel, Api_5_0.IIsmModel
    {
        #region 4.0 Members

        /// <summary>
        /// The interface-qualified name keeps this from clashing with the class's own GetSteels,
        /// which it calls; the returned list goes through SC.Cast4 before it reaches a 4.0 caller,
        /// and the same pattern repeats for each Get method that follows.
        /// </summary>
        IList<Api_4_0.IIsmSteel> Api_4_0.IIsmModel.GetSteels()
        { return SC.Cast4(GetSteels()); }

        IList<Api_4_0.IIsmSineWaveSteelDeck> Api_4_0.IIsmModel.GetSineWaveSteelDecks()
        { return SC.Cast4(GetSineWaveSteelDecks()); }

        IList<Api_4_0.IIsmSjiParallelChordJoistGirder> Api_4_0.IIsmModel.GetSjiParallelChordJoistGirders()
        { return SC.Cast4(GetSjiParallelChordJoistGirders()); }

        IList<Api_4_0.IIsmSpiralTieRebar> Api_4_0.IIsmModel.GetSpiralTieRebars()
        { return SC.Cast4(GetSpiralTieRebars()); }

        IList<Api_4_0.IIsmStandardSteelDeck> Api_4_0.IIsmModel.GetStandardSteelDecks()
        { return SC.Cast4(GetStandardSteelDecks()); }

        IList<Api_4_0.IIsmStraightPerpendicularRebar> Api_4_0.IIsmModel.GetStraightPerpendicularRebars()
        { return SC.Cast4(GetStraightPerpendicularRebars()); }

        /// <summary>
        /// Like the other list getters, this does no filtering or copying of its own; whatever the
        /// inner GetStories returns, including an empty list, is what SC.Cast4 receives.
        /// </summary>
        IList<Api_4_0.IIsmStory> Api_4_0.IIsmModel.GetStories()
        { return SC.Cast4(GetStories()); }

        IList<Api_4_0.IIsmSurfaceForceMemberLoad> Api_4_0.IIsmModel.GetSurfaceForceMemberLoads()
        { return SC.Cast4(GetSurfaceForceMemberLoads()); }

        IList<Api_4_0.IIsmSurfaceMemberModifier> Api_4_0.IIsmModel.GetSurfaceMemberModifiers()
        { return SC.Cast4(GetSurfaceMemberModifiers()); }

        IList<Api_4_0.IIsmSurfaceMemberOpening> Api_4_0.IIsmModel.GetSurfaceMemberOpenings()
        { return SC.Cast4(GetSurfaceMemberOpenings()); }

        IList<Api_4_0.IIsmSurfaceMember> Api_4_0.IIsmModel.GetSurfaceMembers()
        { return SC.Cast4(GetSurfaceMembers()); }

        IList<Api_4_0.IIsmTableSection> Api_4_0.IIsmModel.GetTableSections()
        { return SC.Cast4(GetTableSections()); }

        IList<Api_4_0.IIsmTableSteelDeck> Api_4_0.IIsmModel.GetTableSteelDecks()
        { return SC.Cast4(GetTableSteelDecks()); }

        IList<Api_4_0.IIsmTableSteelJoist> Api_4_0.IIsmModel.GetTableSteelJoists()
        { return SC.Cast4(GetTableSteelJoists()); }

        IList<Api_4_0.IIsmTimber> Api_4_0.IIsmModel.GetTimbers()
        { return SC.Cast4(GetTimbers()); }

        IList<Api_4_0.IIsmVaryingSectionSegment> Api_4_0.IIsmModel.GetVaryingSectionSegments()
        { return SC.Cast4(GetVaryingSectionSegments()); }

        IList<Api_4_0.IIsmVaryingSection> Api_4_0.IIsmModel.GetVaryingSections()
        { return SC.Cast4(GetVaryingSections()); }

        /// <summary>
        /// String arguments and the bool result need no conversion, so the name is forwarded
        /// unchanged; compare the joist check below, where the bearing value is the only argument
        /// routed through SC.Cast.
        /// </summary>
        bool Api_4_0.IIsmModel.IsShadowTableSectionSupported(string sectionName)
        { return IsShadowTableSectionSupported(sectionName); }

        bool Api_4_0.IIsmModel.IsShadowTableSteelDeckSupported(string profile, double thickness)
        { return IsShadowTableSteelDeckSupported(profile, thickness); }

        /// <summary>
        /// The joist name is forwarded as given; only the 4.0 bearing value goes through SC.Cast,
        /// and the inner overload receives whatever that call returns.
        /// </summary>
        bool Api_4_0.IIsmModel.IsShadowTableSteelJoistSupported(string joistName, Api_4_0.IsmSteelJoistBearing bearing)
        { return IsShadowTableSteelJoistSupported(joistName, SC.Cast(bearing)); }

        /// <summary>
        /// Each IsTableSectionSupported overload forwards to the inner overload with the same
        /// parameter list, so the two-argument form never fills in revision or manufacturer on the
        /// caller's behalf.
        /// </summary>
        bool Api_4_0.IIsmModel.IsTableSectionSupported(string standardsOrganization, string sectionName)
        { return IsTableSectionSupported(standardsOrganization, sectionName); }

        bool Api_4_0.IIsmModel.IsTableSectionSupported(string standardsOrganization, string revision, string manufacturer, string sectionName)
        { return IsTableSectionSupported(standardsOrganization, revision, manufacturer, sectionName); }

        /// <summary>
        /// All four parameters are passed by ref straight through, so any value the inner check
        /// writes into organization, revision, profile or thickness lands in the caller's own
        /// variables, not in a copy.
        /// </summary>
        bool Api_4_0.IIsmModel.IsTableSteelDeckSupported(ref string organization, ref string revision, ref string profile, ref double thickness)
        { return IsTableSteelDeckSupported(ref organization, ref revision, ref profile, ref thickness); }

        /// <summary>
        /// Same by-ref forwarding as the four-argument form, minus the revision parameter; the
        /// caller's organization, profile and thickness variables can be rewritten by the inner
        /// call.
        /// </summary>
        bool Api_4_0.IIsmModel.IsTableSteelDeckSupported(ref string organization, ref string profile, ref double thickness)
        { return IsTableSteelDeckSupported(ref organization, ref profile, ref thickness); }

        /// <summary>
        /// The ref pass-through means the caller must supply assignable variables, and the inner
        /// check may change organization, revision or joistName before this returns.
        /// </summary>
        bool Api_4_0.IIsmModel.IsTableSteelJoistSupported(ref string organization, ref string revision, ref string joistName)
        { return IsTableSteelJoistSupported(ref organization, ref revision, ref joistName); }

        bool Api_4_0.IIsmModel.IsTableSteelJoistSupported(ref string organization, ref string joistName)
        { return IsTableSteelJoistSupported(ref organization, ref joistName); }

        /// <summary>
        /// The four strings are handed on unchanged; nothing here catches, so a failure while
        /// loading propagates to the 4.0 caller as thrown.
        /// </summary>
        void Api_4_0.IIsmModel.LoadShadowModel(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer)
        { LoadShadowModel(repositoryPath, filterDllPath, filterClassName, filterInitializer); }

        void Api_4_0.IIsmModel.MakeSectionsShadowModelCompatible(double distanceTolerance, double thicknessTolerance, double angleTolerance)
        { MakeSectionsShadowModelCompatible(distanceTolerance, thicknessTolerance, angleTolerance); }

        /// <summary>
        /// The caller's node list goes through SC.Cast before merging, while the tolerance value is
        /// passed on unchanged.
        /// </summary>
        void Api_4_0.IIsmModel.MergeNearbyNodes(IList<Api_4_0.IIsmNode> mergeableNodes, double tolerance)
        { MergeNearbyNodes(SC.Cast(mergeableNodes), tolerance); }

        /// <summary>
        /// Both tolerances are forwarded in the same order they arrive; only the node list is
        /// routed through SC.Cast.
        /// </summary>
        void Api_4_0.IIsmModel.MoveNodesIntoSimplifiedPlanes(IList<Api_4_0.IIsmNode> moveableNodes, double planeTolerance, double nodeMergingTolerance)
        { MoveNodesIntoSimplifiedPlanes(SC.Cast(moveableNodes), planeTolerance, nodeMergingTolerance); }

        /// <summary>
        /// The 4.0 object-type value is passed through SC.Cast so that the inner
        /// RemoveAllObjectsOfType receives the value that call produces.
        /// </summary>
        void Api_4_0.IIsmModel.RemoveAllObjectsOfType(Api_4_0.IsmObjectType ismType)
        { RemoveAllObjectsOfType(SC.Cast(ismType)); }

        /// <summary>
        /// The 4.0 signature carries only the two numeric settings, so the inner RemoveBadNodes is
        /// always called with false for its last two arguments; a 4.0 caller has no way to set
        /// them.
        /// </summary>
        void Api_4_0.IIsmModel.RemoveBadNodes(double connectivityTolerance, double nodeMemberSeparationFactor)
        { RemoveBadNodes(connectivityTolerance, nodeMemberSeparationFactor, false, false); }

        void Api_4_0.IIsmModel.RemoveNodes()
        { RemoveNodes(); }

        /// <summary>
        /// The object to remove goes through SC.Cast first; whatever the inner RemoveObject does
        /// with an object that is absent from the model is what the caller sees.
        /// </summary>
        void Api_4_0.IIsmModel.RemoveObject(Api_4_0.IIsmObject ismObject)
        { RemoveObject(SC.Cast(ismObject)); }

        /// <summary>
        /// This and every RemoveUnused member down to RemoveUnusedVaryingSections take no arguments
        /// and return nothing, so each simply calls the matching inner method and any pruning
        /// happens entirely there.
        /// </summary>
        void Api_4_0.IIsmModel.RemoveUnusedAluminums()
        { RemoveUnusedAluminums(); }

        void Api_4_0.IIsmModel.RemoveUnusedBuiltUpSections()
        { RemoveUnusedBuiltUpSections(); }

        void Api_4_0.IIsmModel.RemoveUnusedConcretes()
        { RemoveUnusedConcretes(); }

        void Api_4_0.IIsmModel.RemoveUnusedCustomSections()
        { RemoveUnusedCustomSections(); }

        void Api_4_0.IIsmModel.RemoveUnusedCustomSteelDecks()
        { RemoveUnusedCustomSteelDecks(); }

        void Api_4_0.IIsmModel.RemoveUnusedLoadCases()
        { RemoveUnusedLoadCases(); }

        void Api_4_0.IIsmModel.RemoveUnusedMasonries()
        { RemoveUnusedMasonries(); }

        void Api_4_0.IIsmModel.RemoveUnusedMaterials()
        { RemoveUnusedMaterials(); }

        void Api_4_0.IIsmModel.RemoveUnusedNodes()
        { RemoveUnusedNodes(); }

        void Api_4_0.IIsmModel.RemoveUnusedOtherMaterials()
        { RemoveUnusedOtherMaterials(); }

        void Api_4_0.IIsmModel.RemoveUnusedParametricSections()
        { RemoveUnusedParametricSections(); }

        void Api_4_0.IIsmModel.RemoveUnusedRebarMaterials()
        { RemoveUnusedRebarMaterials(); }

        void Api_4_0.IIsmModel.RemoveUnusedSections()
        { RemoveUnusedSections(); }

        void Api_4_0.IIsmModel.RemoveUnusedSteelDecks()
        { RemoveUnusedSteelDecks(); }

        void Api_4_0.IIsmModel.RemoveUnusedCompositeDecks()
        { RemoveUnusedCompositeDecks(); }

        void Api_4_0.IIsmModel.RemoveUnusedSteelJoists()
        { RemoveUnusedSteelJoists(); }

        void Api_4_0.IIsmModel.RemoveUnusedSteels()
        { RemoveUnusedSteels(); }

        void Api_4_0.IIsmModel.RemoveUnusedStories()
        { RemoveUnusedStories(); }

        void Api_4_0.IIsmModel.RemoveUnusedTableSections()
        { RemoveUnusedTableSections(); }

        void Api_4_0.IIsmModel.RemoveUnusedTableSteelDecks()
        { RemoveUnusedTableSteelDecks(); }

        void Api_4_0.IIsmModel.RemoveUnusedTableSteelJoists()
        { RemoveUnusedTableSteelJoists(); }

        void Api_4_0.IIsmModel.RemoveUnusedTimbers()
        { RemoveUnusedTimbers(); }

        void Api_4_0.IIsmModel.RemoveUnusedVaryingSections()
        { RemoveUnusedVaryingSections(); }

        /// <summary>
        /// Reads and writes are not symmetric: the getter returns the inner ShadowModel with no
        /// conversion, which compiles only because its type converts implicitly to the 4.0
        /// interface, whereas the setter sends the incoming value through SC.Cast before storing
        /// it.
        /// </summary>
        Api_4_0.IIsmModel Api_4_0.IIsmModel.ShadowModel
        {
            get { return ShadowModel; }
            set { ShadowModel = SC.Cast(value); }
        }

        /// <summary>
        /// The skipChecks sequence is forwarded as given, so the inner StandardsCheck sees the
        /// caller's own enumerable; only the error list on the way back goes through SC.Cast4.
        /// </summary>
        IList<Api_4_0.IIsmStandardsError> Api_4_0.IIsmModel.StandardsCheck(IEnumerable<string> skipChecks)
        { return SC.Cast4(StandardsCheck(skipChecks)); }

        /// <summary>
        /// The coordinate system goes through SC.Cast, and the inner ToGlobalCoordinates receives
        /// the converted value.
        /// </summary>
        void Api_4_0.IIsmModel.ToGlobalCoordinates(Api_4_0.IIsmCoordinateSystem3D localCoordinateSystem)
        { ToGlobalCoordinates(SC.Cast(localCoordinateSystem)); }

        /// <summary>
        /// Mirrors ToGlobalCoordinates: the same SC.Cast conversion on the coordinate system, then
        /// a call to the inner ToLocalCoordinates.
        /// </summary>
        void Api_4_0.IIsmModel.ToLocalCoordinates(Api_4_0.IIsmCoordinateSystem3D localCoordinateSystem)
        { ToLocalCoordinates(SC.Cast(localCoordinateSystem)); }

        /// <summary>
        /// Follows the ShadowModel pattern: the getter returns the inner value directly and the
        /// setter converts the assigned sub-structure through SC.Cast before storing it.
        /// </summary>
        Api_4_0.IIsmSubStructure Api_4_0.IIsmModel.ActiveSubStructure
        {
            get { return ActiveSubStructure; }
            set { ActiveSubStructure = SC.Cast(value); }
        }

        /// <summary>
        /// The new sub-structure is returned without conversion, relying on an implicit conversion
        /// from the inner return type to the 4.0 interface.
        /// </summary>
        Api_4_0.IIsmSubStructure Api_4_0.IIsmModel.AddSubStructure(string id)
        { return AddSubStructure(id); }

        Api_4_0.IIsmSubStructure Api_4_0.IIsmModel.FindSubStructure(string id)
        { return FindSubStructure(id); }

        IList<Api_4_0.IIsmSubStructure> Api_4_0.IIsmModel.GetSubStructures()
        { return SC.Cast4(GetSubStructures()); }

        /// <summary>
        /// The list from GetTopLevelSubStructures goes through the same SC.Cast4 conversion as
        /// GetSubStructures; any difference between the two lists comes from the inner methods.
        /// </summary>
        IList<Api_4_0.IIsmSubStructure> Api_4_0.IIsmModel.GetTopLevelSubStructures()
        { return SC.Cast4(GetTopLevelSubStructures()); }

        #endregion

        #region 5.0 Members

        /// <summary>
        /// The 5.0 Add members pass the id through unchanged and return the created object with no
        /// SC call, so any check on empty or duplicate ids is done by the inner Add method.
        /// </summary>
        Api_5_0.IIsmAluminum Api_5_0.IIsmModel.AddAluminum(string id)
        { return AddAluminum(id); }

        Api_5_0.IIsmBuiltUpSection Api_5_0.IIsmModel.AddBuiltUpSection(string id)
        { return AddBuiltUpSection(id); }

        Api_5_0.IIsmCartesianGrid Api_5_0.IIsmModel.AddCartesianGrid(string id)
        { return AddCartesianGrid(id); }

        Api_5_0.IIsmCompositeDeck Api_5_0.IIsmModel.AddCompositeDeck(string id)
        { return AddCompositeDeck(id); }

        Api_5_0.IIsmConcrete Api_5_0.IIsmModel.AddConcrete(string id)
        { return AddConcrete(id); }

        Api_5_0.IIsmCurveMember Api_5_0.IIsmModel.AddCurveMember(string id)
        { return AddCurveMember(id); }

        Api_5_0.IIsmCurveSupport Api_5_0.IIsmModel.AddCurveSupport(string id)
        { return AddCurveSupport(id); }

        Api_5_0.IIsmCustomSection Api_5_0.IIsmModel.AddCustomSection(string id)
        { return AddCustomSection(id); }

        Api_5_0.IIsmCustomSteelDeck Api_5_0.IIsmModel.AddCustomSteelDeck(string id)
        { return AddCustomSteelDeck(id); }

        Api_5_0.IIsmLoadCase Api_5_0.IIsmModel.AddLoadCase(string id)
        { return AddLoadCase(id); }

        Api_5_0.IIsmMasonry Api_5_0.IIsmModel.AddMasonry(string id)
        { return AddMasonry(id); }

        /// <summary>
        /// The 5.0 signature exposes only the two tolerances, so the inner AddMissingNodes is
        /// always called with false for its last two arguments, and the node list it returns goes
        /// through SC.Cast5 for the 5.0 element type.
        /// </summary>
        IList<Api_5_0.IIsmNode> Api_5_0.IIsmModel.AddMissingNodes(double connectivityTolerance, double nodeMergingTolerance)
        { return SC.Cast5(AddMissingNodes(connectivityTolerance, nodeMergingTolerance, false, false)); }

        Api_5_0.IIsmNode Api_5_0.IIsmModel.AddNode(string id)
        { return AddNode(id); }

        /// <summary>
        /// Only the type value is converted through SC.Cast; the id and the returned object pass
        /// through untouched.
        /// </summary>
        Api_5_0.IIsmObject Api_5_0.IIsmModel.AddObject(Api_5_0.IsmObjectType ismType, string id)
        { return AddObject(SC.Cast(ismType), id); }

        Api_5_0.IIsmOtherMaterial Api_5_0.IIsmModel.AddOtherMaterial(string id)
        { return AddOtherMaterial(id); }

        Api_5_0.IIsmParallelChordSteelJoist Api_5_0.IIsmModel.AddParallelChordSteelJoist(string id)
        { return AddParallelChordSteelJoist(id); }

        /// <summary>
        /// The id is forwarded as is and the shape kind goes through SC.Cast, matching how the
        /// other enum arguments in this file are handled.
        /// </summary>
        Api_5_0.IIsmParametricSection Api_5_0.IIsmModel.AddParametricSection(string id, Api_5_0.IsmParametricShapeKind shapeKind)
        { return AddParametricSection(id, SC.Cast(shapeKind)); }

        Api_5_0.IIsmPointSupport Api_5_0.IIsmModel.AddPointSupport(string id)
        { return AddPointSupport(id); }

        Api_5_0.IIsmProxy Api_5_0.IIsmModel.AddProxy(string id)
        { return AddProxy(id); }

        Api_5_0.IIsmRadialGrid Api_5_0.IIsmModel.AddRadialGrid(string id)
        { return AddRadialGrid(id); }

        Api_5_0.IIsmRebarCage Api_5_0.IIsmModel.AddRebarCage(string id)
        { return AddRebarCage(id); }

        Api_5_0.IIsmRebarMaterial Api_5_0.IIsmModel.AddRebarMaterial(string id)
        { return AddRebarMaterial(id); }

        /// <summary>
        /// The shadow-table Add members take descriptive values such as a section name or a profile
        /// and thickness rather than an id, and forward them unchanged.
        /// </summary>
        Api_5_0.IIsmTableSection Api_5_0.IIsmModel.AddShadowTableSection(string sectionName)
        { return AddShadowTableSection(sectionName); }

        Api_5_0.IIsmTableSteelDeck Api_5_0.IIsmModel.AddShadowTableSteelDeck(string profile, double thickness)
        { return AddShadowTableSteelDeck(profile, thickness); }

        /// <summary>
        /// As with the 4.0 joist support check, the bearing is the only argument routed through
        /// SC.Cast.
        /// </summary>
        Api_5_0.IIsmTableSteelJoist Api_5_0.IIsmModel.AddShadowTableSteelJoist(string joistName, Api_5_0.IsmSteelJoistBearing bearing)
        { return AddShadowTableSteelJoist(joistName, SC.Cast(bearing)); }

        Api_5_0.IIsmSineWaveSteelDeck Api_5_0.IIsmModel.AddSineWaveSteelDeck(string id)
        { return AddSineWaveSteelDeck(id); }

        Api_5_0.IIsmSjiParallelChordJoistGirder Api_5_0.IIsmModel.AddSjiParallelChordJoistGirder(string id)
        { return AddSjiParallelChordJoistGirder(id); }

        Api_5_0.IIsmStandardSteelDeck Api_5_0.IIsmModel.AddStandardSteelDeck(string id)
        { return AddStandardSteelDeck(id); }

        Api_5_0.IIsmSteel Api_5_0.IIsmModel.AddSteel(string id)
        { return AddSteel(id); }

        Api_5_0.IIsmStory Api_5_0.IIsmModel.AddStory(string id)
        { return AddStory(id); }

        Api_5_0.IIsmSurfaceMember Api_5_0.IIsmModel.AddSurfaceMember(string id)
        { return AddSurfaceMember(id); }

        Api_5_0.IIsmTableSection Api_5_0.IIsmModel.AddTableSection(string standardsOrganization, string sectionName)
        { return AddTableSection(standardsOrganization, sectionName); }

        /// <summary>
        /// Each AddTableSection overload forwards to the inner overload with the same parameters;
        /// the two-argument form supplies no revision or manufacturer of its own.
        /// </summary>
        Api_5_0.IIsmTableSection Api_5_0.IIsmModel.AddTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName)
        { return AddTableSection(standardsOrganization, revision, manufacturer, sectionName); }

        Api_5_0.IIsmTableSteelDeck Api_5_0.IIsmModel.AddTableSteelDeck(string organization, string revision, string profile, double thickness)
        { return AddTableSteelDeck(organization, revision, profile, thickness); }

        Api_5_0.IIsmTableSteelDeck Api_5_0.IIsmModel.AddTableSteelDeck(string organization, string profile, double thickness)
        { return AddTableSteelDeck(organization, profile, thickness); }

        /// <summary>
        /// Organization, revision and joist name are forwarded unchanged, and only the bearing
        /// passes through SC.Cast before the inner AddTableSteelJoist runs.
        /// </summary>
        Api_5_0.IIsmTableSteelJoist Api_5_0.IIsmModel.AddTableSteelJoist(string organization, string revision, string joistName, Api_5_0.IsmSteelJoistBearing bearing)
        { return AddTableSteelJoist(organization, revision, joistName, SC.Cast(bearing)); }

        Api_5_0.IIsmTableSteelJoist Api_5_0.IIsmModel.AddTableSteelJoist(string organization, string joistName, Api_5_0.IsmSteelJoistBearing bearing)
        { return AddTableSteelJoist(organization, joistName, SC.Cast(bearing)); }

        Api_5_0.IIsmTimber Api_5_0.IIsmModel.AddTimber(string id)
        { return AddTimber(id); }

        Api_5_0.IIsmVaryingSection Api_5_0.IIsmModel.AddVaryingSection(string id)
        { return AddVaryingSection(id); }

        /// <summary>
        /// The two bool flags are forwarded as given, and only the list of movable nodes goes
        /// through SC.Cast.
        /// </summary>
        void Api_5_0.IIsmModel.AlignNodes(IList<Api_5_0.IIsmNode> moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers)
        { AlignNodes(SC.Cast(moveableNodes), considerCurveMembers, considerSurfaceMembers); }

        /// <summary>
        /// String lists need no element conversion, so the inner result is returned as is rather
        /// than through SC.Cast5; the same applies to each Available member below.
        /// </summary>
        IList<string> Api_5_0.IIsmModel.AvailableTableSectionStandardsOrganizations()
        { return AvailableTableSectionStandardsOrganizations(); }

        IList<string> Api_5_0.IIsmModel.AvailableTableSections(string standardsOrganization, string revision, string manufacturer)
        { return AvailableTableSections(standardsOrganization, revision, manufacturer); }

        IList<string> Api_5_0.IIsmModel.AvailableTableSteelDeckOrganizations()
        { return AvailableTableSteelDeckOrganizations(); }

        IList<string> Api_5_0.IIsmModel.AvailableTableSteelDeckRevisions(string organization)
        { return AvailableTableSteelDeckRevisions(organization); }
            
        IList<string> Api_5_0.IIsmModel.AvailableTableSteelDeckProfiles(string organization, string revision)
        { return AvailableTableSteelDeckProfiles(organization, revision); }
            
        /// <summary>
        /// The thickness list is returned directly as doubles; the three filter strings are
        /// forwarded in order and narrow nothing here.
        /// </summary>
        IList<double> Api_5_0.IIsmModel.AvailableTableSteelDeckThicknesses(string organization, string revision, string profile)
        { return AvailableTableSteelDeckThicknesses(organization, revision, profile); }
            
        IList<string> Api_5_0.IIsmModel.AvailableTableSteelJoistOrganizations()
        { return AvailableTableSteelJoistOrganizations(); }

        IList<string> Api_5_0.IIsmModel.AvailableTableSteelJoistRevisions(string organization)
        { return AvailableTableSteelJoistRevisions(organization); }
            
        IList<string> Api_5_0.IIsmModel.AvailableTableSteelJoists(string organization, string revision)
        { return AvailableTableSteelJoists(organization, revision); }

        /// <summary>
        /// With no arguments and no result, this adds nothing beyond calling the inner
        /// ClearAllCustomProperties.
        /// </summary>
        void Api_5_0.IIsmModel.ClearAllCustomProperties()
        { ClearAllCustomProperties(); }

        void Api_5_0.IIsmModel.ClearShadowModel()
        { ClearShadowModel(); }

        /// <summary>
        /// The other model is routed through SC.Cast before the comparison, and the inner method's
        /// string result is returned unchanged.
        /// </summary>
        string Api_5_0.IIsmModel.DifferencesFrom(Api_5_0.IIsmModel otherModel)
        { return DifferencesFrom(SC.Cast(otherModel)); }

        /// <summary>
        /// Uses the same SC.Cast conversion of the other model as DifferencesFrom, then returns the
        /// inner bool as given.
        /// </summary>
        bool Api_5_0.IIsmModel.EquivalentTo(Api_5_0.IIsmModel otherModel)
        { return EquivalentTo(SC.Cast(otherModel)); }

        /// <summary>
        /// Each Find member passes the id unchanged and returns the inner result with no
        /// conversion, so what a caller receives for an id that matches nothing is decided by the
        /// inner Find method.
        /// </summary>
        Api_5_0.IIsmAluminum Api_5_0.IIsmModel.FindAluminum(string id)
        { return FindAluminum(id); }

        Api_5_0.IIsmAreaSurfaceRebar Api_5_0.IIsmModel.FindAreaSurfaceRebar(string id)
        { return FindAreaSurfaceRebar(id); }

        Api_5_0.IIsmBuiltUpSection Api_5_0.IIsmModel.FindBuiltUpSection(string id)
        { return FindBuiltUpSection(id); }

        Api_5_0.IIsmBuiltUpSectionComponent Api_5_0.IIsmModel.FindBuiltUpSectionComponent(string id)
        { return FindBuiltUpSectionComponent(id); }

        Api_5_0.IIsmCartesianGrid Api_5_0.IIsmModel.FindCartesianGrid(string id)
        { return FindCartesianGrid(id); }

        Api_5_0.IIsmCartesianGridLine Api_5_0.IIsmModel.FindCartesianGridLine(string id)
        { return FindCartesianGridLine(id); }

        Api_5_0.IIsmCircleParallelRebar Api_5_0.IIsmModel.FindCircleParallelRebar(string id)
        { return FindCircleParallelRebar(id); }

        Api_5_0.IIsmCircleTieRebar Api_5_0.IIsmModel.FindCircleTieRebar(string id)
        { return FindCircleTieRebar(id); }

        Api_5_0.IIsmCircularGridLine Api_5_0.IIsmModel.FindCircularGridLine(string id)
        { return FindCircularGridLine(id); }

        Api_5_0.IIsmCompositeDeck Api_5_0.IIsmModel.FindCompositeDeck(string id)
        { return FindCompositeDeck(id); }

        Api_5_0.IIsmConcentratedSurfaceRebar Api_5_0.IIsmModel.FindConcentratedSurfaceRebar(string id)
        { return FindConcentratedSurfaceRebar(id); }

        Api_5_0.IIsmConcrete Api_5_0.IIsmModel.FindConcrete(string id)
        { return FindConcrete(id); }

        Api_5_0.IIsmCurveForceMemberLoad Api_5_0.IIsmModel.FindCurveForceMemberLoad(string id)
        { return FindCurveForceMemberLoad(id); }

        Api_5_0.IIsmCurveMember Api_5_0.IIsmModel.FindCurveMember(string id)
        { return FindCurveMember(id); }

        Api_5_0.IIsmCurveSupport Api_5_0.IIsmModel.FindCurveSupport(string id)
        { return FindCurveSupport(id); }

        Api_5_0.IIsmCustomParallelRebar Api_5_0.IIsmModel.FindCustomParallelRebar(string id)
        { return FindCustomParallelRebar(id); }

        /// <summary>
        /// Like the other Find members, this forwards the id and returns the inner result
        /// unchanged, relying on an implicit conversion to the 5.0 interface type.
        /// </summary>
        Api_5_0.IIsmCustomPerpendicularRebar Api_5_0.IIsmModel.FindCustomPerpendicularRebar(string id)
        { return FindCustomPerpendicularRebar(id); }

        #endregion
    }
}
