/*
 * Extends the IsmModel partial class with a text report of how this model differs from another, an
 * endless remoting lifetime, and explicit implementations of the Api_3_0.IIsmModel interface.
 * DifferencesFrom walks this model's objects, looks each one up by Id in the other model, and
 * appends a bracketed note for each count mismatch, missing match or non-equivalent pair. The
 * explicit interface members keep the 3.0 contract separate from the class's public surface. Each
 * one forwards to the same-named member of this class, passing arguments or results through
 * SC.Cast or SC.Cast3 where the 3.0 types appear.
 */
namespace Bentley.Structural.Ism.ApiImp
{
  using System;
  using System.Collections.Generic;

  using System.ServiceModel;
  using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
  using Api_4_0 = Bentley.Structural.Ism.Api_4_0;
  using Api_5_0 = Bentley.Structural.Ism.Api_5_0;

  public partial class IsmModel :
    MarshalByRefObject, Api_3_0.IIsmModel, Api_4_0.IIsmModel, Api_5_0.IIsmModel
  {
    /// <summary>
    /// Builds the report by concatenating bracketed fragments, so an empty return means nothing
    /// differed as seen from this model. The check runs one way only: objects that exist only in
    /// otherModel are never named, and show up only through the count note. For example, if this
    /// model holds 3 objects and otherModel holds the same 3 plus one extra, the result is
    /// "(ObjectCount is different 3 vs 4)" and nothing else.
    /// </summary>
    public string DifferencesFrom( IsmModel otherModel )
    {
      // A null argument yields a fixed message instead of an exception, so callers that treat a
      // non-empty string as "different" still see a mismatch.
      if (otherModel == null)
      {
        return"otherModel is null";
      }
      // Both object collections are fetched once up front; the loop below iterates only this
      // model's list and queries the other model by Id.
      var objects = GetObjects();
      var otherModelObjects = otherModel.GetObjects();
      var text = "";
      // A count mismatch is recorded but does not stop the comparison, so per-object notes follow
      // it in the same string.
      if (objects.Count != otherModelObjects.Count)
        text += "(ObjectCount is different " + objects.Count + " vs " + otherModelObjects.Count + ")";

      // Objects are paired purely by Id, so an object whose Id changed between models is reported
      // as missing rather than as changed.
      foreach (IsmObject anObject in objects)
      {
        // FindObject on the other model performs the lookup; a null result is taken to mean no
        // object with that Id exists there.
        var other = otherModel.FindObject(anObject.Id);
        // When there is no counterpart, the equivalence test is skipped via continue, because
        // there is nothing to compare against.
        if (other == null)
        {
          text += "(No matching object for " + anObject.IsmType + " Id= " + anObject.Id + ")";
            continue;
        }
        // For a paired object that is not equivalent, the object's own DifferencesFrom detail is
        // nested in parentheses. This lets the report show both which object differs and how it
        // differs.
        if (!anObject.EquivalentTo(other))
        {
          text += "(Objects Not Equvalent " + anObject.IsmType + " Id= " + anObject.Id + "(" + anObject.DifferencesFrom(other) +"))";
        }
      }
      // Fragments are appended in this model's object order, so the text for the same two models
      // depends on the order GetObjects returns.
      return text;
    }

    /// <summary>
    /// Overrides the MarshalByRefObject lease hook; returning null gives the instance no lease, so
    /// a remote proxy to it does not expire from lease timeout while the hosting application domain
    /// lives.
    /// </summary>
    public override object InitializeLifetimeService()
    {
      return null;
    }
    #region Api_3_0.IIsmModel
    /// <summary>
    /// Each Add member forwards the id unchanged and returns the concrete result typed as the
    /// matching Api_3_0 interface.
    /// </summary>
    Api_3_0.IIsmAluminum Api_3_0.IIsmModel.AddAluminum(string id) { return AddAluminum(id); }
    Api_3_0.IIsmBuiltUpSection Api_3_0.IIsmModel.AddBuiltUpSection(string id) { return AddBuiltUpSection(id); }
    Api_3_0.IIsmCartesianGrid Api_3_0.IIsmModel.AddCartesianGrid(string id) { return AddCartesianGrid(id); }
    Api_3_0.IIsmCompositeDeck Api_3_0.IIsmModel.AddCompositeDeck(string id) { return AddCompositeDeck(id); }
    Api_3_0.IIsmConcrete Api_3_0.IIsmModel.AddConcrete(string id) { return AddConcrete(id); }
    Api_3_0.IIsmCurveMember Api_3_0.IIsmModel.AddCurveMember(string id) { return AddCurveMember(id); }
    Api_3_0.IIsmCurveSupport Api_3_0.IIsmModel.AddCurveSupport(string id) { return AddCurveSupport(id); }
    Api_3_0.IIsmCustomSection Api_3_0.IIsmModel.AddCustomSection(string id) { return AddCustomSection(id); }
    Api_3_0.IIsmCustomSteelDeck Api_3_0.IIsmModel.AddCustomSteelDeck(string id) { return AddCustomSteelDeck(id); }
    Api_3_0.IIsmLoadCase Api_3_0.IIsmModel.AddLoadCase(string id) { return AddLoadCase(id); }
    Api_3_0.IIsmMasonry Api_3_0.IIsmModel.AddMasonry(string id) { return AddMasonry(id); }
    /// <summary>
    /// The 3.0 contract exposes only the two tolerances, so both trailing options of the underlying
    /// AddMissingNodes are fixed to false. The returned list goes through SC.Cast3 to match the 3.0
    /// element type.
    /// </summary>
    IList<Api_3_0.IIsmNode> Api_3_0.IIsmModel.AddMissingNodes(double connectivityTolerance, double nodeMergingTolerance) { return SC.Cast3(AddMissingNodes(connectivityTolerance,nodeMergingTolerance, false, false)); }
    Api_3_0.IIsmNode Api_3_0.IIsmModel.AddNode(string id) { return AddNode(id); }
    /// <summary>
    /// The object-type argument is a 3.0 enum and goes through SC.Cast before the call, while the
    /// id is passed as is.
    /// </summary>
    Api_3_0.IIsmObject Api_3_0.IIsmModel.AddObject(Api_3_0.IsmObjectType ismType, string id) { return AddObject(SC.Cast(ismType),id); }
    Api_3_0.IIsmOtherMaterial Api_3_0.IIsmModel.AddOtherMaterial(string id) { return AddOtherMaterial(id); }
    Api_3_0.IIsmParallelChordSteelJoist Api_3_0.IIsmModel.AddParallelChordSteelJoist(string id) { return AddParallelChordSteelJoist(id); }
    /// <summary>
    /// Only the shape kind needs SC.Cast; the id is forwarded unchanged, in the same order as the
    /// underlying overload.
    /// </summary>
    Api_3_0.IIsmParametricSection Api_3_0.IIsmModel.AddParametricSection(string id, Api_3_0.IsmParametricShapeKind shapeKind) { return AddParametricSection(id,SC.Cast(shapeKind)); }
    Api_3_0.IIsmPointSupport Api_3_0.IIsmModel.AddPointSupport(string id) { return AddPointSupport(id); }
    Api_3_0.IIsmProxy Api_3_0.IIsmModel.AddProxy(string id) { return AddProxy(id); }
    Api_3_0.IIsmRadialGrid Api_3_0.IIsmModel.AddRadialGrid(string id) { return AddRadialGrid(id); }
    Api_3_0.IIsmRebarCage Api_3_0.IIsmModel.AddRebarCage(string id) { return AddRebarCage(id); }
    Api_3_0.IIsmRebarMaterial Api_3_0.IIsmModel.AddRebarMaterial(string id) { return AddRebarMaterial(id); }
    /// <summary>
    /// Shadow variants are keyed by section name alone, with no organization argument, unlike
    /// AddTableSection below.
    /// </summary>
    Api_3_0.IIsmTableSection Api_3_0.IIsmModel.AddShadowTableSection(string sectionName) { return AddShadowTableSection(sectionName); }
    Api_3_0.IIsmTableSteelDeck Api_3_0.IIsmModel.AddShadowTableSteelDeck(string profile, double thickness) { return AddShadowTableSteelDeck(profile,thickness); }
    /// <summary>
    /// The bearing enum is the only argument routed through SC.Cast; the joist name is passed
    /// straight through.
    /// </summary>
    Api_3_0.IIsmTableSteelJoist Api_3_0.IIsmModel.AddShadowTableSteelJoist(string joistName, Api_3_0.IsmSteelJoistBearing bearing) { return AddShadowTableSteelJoist(joistName,SC.Cast(bearing)); }
    Api_3_0.IIsmSineWaveSteelDeck Api_3_0.IIsmModel.AddSineWaveSteelDeck(string id) { return AddSineWaveSteelDeck(id); }
    Api_3_0.IIsmSjiParallelChordJoistGirder Api_3_0.IIsmModel.AddSjiParallelChordJoistGirder(string id) { return AddSjiParallelChordJoistGirder(id); }
    Api_3_0.IIsmStandardSteelDeck Api_3_0.IIsmModel.AddStandardSteelDeck(string id) { return AddStandardSteelDeck(id); }
    Api_3_0.IIsmSteel Api_3_0.IIsmModel.AddSteel(string id) { return AddSteel(id); }
    Api_3_0.IIsmStory Api_3_0.IIsmModel.AddStory(string id) { return AddStory(id); }
    Api_3_0.IIsmSurfaceMember Api_3_0.IIsmModel.AddSurfaceMember(string id) { return AddSurfaceMember(id); }
    /// <summary>
    /// Both AddTableSection overloads forward their arguments positionally. Callers must keep the
    /// organization, revision, manufacturer and name order the underlying overloads take.
    /// </summary>
    Api_3_0.IIsmTableSection Api_3_0.IIsmModel.AddTableSection(string standardsOrganization, string sectionName) { return AddTableSection(standardsOrganization,sectionName); }
    Api_3_0.IIsmTableSection Api_3_0.IIsmModel.AddTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName) { return AddTableSection(standardsOrganization,revision,manufacturer,sectionName); }
    Api_3_0.IIsmTableSteelDeck Api_3_0.IIsmModel.AddTableSteelDeck(string organization, string revision, string profile, double thickness) { return AddTableSteelDeck(organization,revision,profile,thickness); }
    Api_3_0.IIsmTableSteelDeck Api_3_0.IIsmModel.AddTableSteelDeck(string organization, string profile, double thickness) { return AddTableSteelDeck(organization,profile,thickness); }
    /// <summary>
    /// Both AddTableSteelJoist overloads route the bearing through SC.Cast; they differ only in
    /// whether a revision string is supplied.
    /// </summary>
    Api_3_0.IIsmTableSteelJoist Api_3_0.IIsmModel.AddTableSteelJoist(string organization, string revision, string joistName, Api_3_0.IsmSteelJoistBearing bearing) { return AddTableSteelJoist(organization,revision,joistName,SC.Cast(bearing)); }
    Api_3_0.IIsmTableSteelJoist Api_3_0.IIsmModel.AddTableSteelJoist(string organization, string joistName, Api_3_0.IsmSteelJoistBearing bearing) { return AddTableSteelJoist(organization,joistName,SC.Cast(bearing)); }
    Api_3_0.IIsmTimber Api_3_0.IIsmModel.AddTimber(string id) { return AddTimber(id); }
    Api_3_0.IIsmVaryingSection Api_3_0.IIsmModel.AddVaryingSection(string id) { return AddVaryingSection(id); }
    /// <summary>
    /// The node list is a list of 3.0 node interfaces and goes through SC.Cast before AlignNodes;
    /// the two boolean flags pass straight through.
    /// </summary>
    void Api_3_0.IIsmModel.AlignNodes(IList<Api_3_0.IIsmNode> moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers) { AlignNodes(SC.Cast(moveableNodes),considerCurveMembers,considerSurfaceMembers); }
    /// <summary>
    /// The Available queries return the underlying lists directly because their element types are
    /// plain String or Double, with no 3.0 interface to match.
    /// </summary>
    IList<String> Api_3_0.IIsmModel.AvailableTableSectionStandardsOrganizations() { return AvailableTableSectionStandardsOrganizations(); }
    /// <summary>
    /// The organization, revision and manufacturer arguments are forwarded in order to narrow the
    /// available section names.
    /// </summary>
    IList<String> Api_3_0.IIsmModel.AvailableTableSections(string standardsOrganization, string revision, string manufacturer) { return AvailableTableSections(standardsOrganization,revision,manufacturer); }
    IList<String> Api_3_0.IIsmModel.AvailableTableSteelDeckOrganizations() { return AvailableTableSteelDeckOrganizations(); }
    IList<String> Api_3_0.IIsmModel.AvailableTableSteelDeckRevisions(string organization) { return AvailableTableSteelDeckRevisions(organization); }
    IList<String> Api_3_0.IIsmModel.AvailableTableSteelDeckProfiles(string organization, string revision) { return AvailableTableSteelDeckProfiles(organization,revision); }
    IList<Double> Api_3_0.IIsmModel.AvailableTableSteelDeckThicknesses(string organization, string revision, string profile) { return AvailableTableSteelDeckThicknesses(organization,revision,profile); }
    IList<String> Api_3_0.IIsmModel.AvailableTableSteelJoistOrganizations() { return AvailableTableSteelJoistOrganizations(); }
    IList<String> Api_3_0.IIsmModel.AvailableTableSteelJoistRevisions(string organization) { return AvailableTableSteelJoistRevisions(organization); }
    IList<String> Api_3_0.IIsmModel.AvailableTableSteelJoists(string organization, string revision) { return AvailableTableSteelJoists(organization,revision); }
    /// <summary>
    /// ClearAllCustomProperties and ClearShadowModel take no arguments and forward directly.
    /// </summary>
    void Api_3_0.IIsmModel.ClearAllCustomProperties() { ClearAllCustomProperties(); }
    void Api_3_0.IIsmModel.ClearShadowModel() { ClearShadowModel(); }
    /// <summary>
    /// The 3.0 model argument goes through SC.Cast so the IsmModel overload above, with its null
    /// and per-object checks, produces the text.
    /// </summary>
    string Api_3_0.IIsmModel.DifferencesFrom(Api_3_0.IIsmModel otherModel) { return DifferencesFrom(SC.Cast(otherModel)); }
    /// <summary>
    /// Equivalence uses the same SC.Cast on the argument before delegating to this class's
    /// EquivalentTo.
    /// </summary>
    bool Api_3_0.IIsmModel.EquivalentTo(Api_3_0.IIsmModel otherModel) { return EquivalentTo(SC.Cast(otherModel)); }
    /// <summary>
    /// Each Find member forwards the id and returns the concrete result typed as the 3.0 interface.
    /// </summary>
    Api_3_0.IIsmAluminum Api_3_0.IIsmModel.FindAluminum(string id) { return FindAluminum(id); }
    Api_3_0.IIsmAreaSurfaceRebar Api_3_0.IIsmModel.FindAreaSurfaceRebar(string id) { return FindAreaSurfaceRebar(id); }
    Api_3_0.IIsmBuiltUpSection Api_3_0.IIsmModel.FindBuiltUpSection(string id) { return FindBuiltUpSection(id); }
    Api_3_0.IIsmBuiltUpSectionComponent Api_3_0.IIsmModel.FindBuiltUpSectionComponent(string id) { return FindBuiltUpSectionComponent(id); }
    Api_3_0.IIsmCartesianGrid Api_3_0.IIsmModel.FindCartesianGrid(string id) { return FindCartesianGrid(id); }
    Api_3_0.IIsmCartesianGridLine Api_3_0.IIsmModel.FindCartesianGridLine(string id) { return FindCartesianGridLine(id); }
    Api_3_0.IIsmCircleParallelRebar Api_3_0.IIsmModel.FindCircleParallelRebar(string id) { return FindCircleParallelRebar(id); }
    Api_3_0.IIsmCircleTieRebar Api_3_0.IIsmModel.FindCircleTieRebar(string id) { return FindCircleTieRebar(id); }
    Api_3_0.IIsmCircularGridLine Api_3_0.IIsmModel.FindCircularGridLine(string id) { return FindCircularGridLine(id); }
    Api_3_0.IIsmCompositeDeck Api_3_0.IIsmModel.FindCompositeDeck(string id) { return FindCompositeDeck(id); }
    Api_3_0.IIsmConcentratedSurfaceRebar Api_3_0.IIsmModel.FindConcentratedSurfaceRebar(string id) { return FindConcentratedSurfaceRebar(id); }
    Api_3_0.IIsmConcrete Api_3_0.IIsmModel.FindConcrete(string id) { return FindConcrete(id); }
    Api_3_0.IIsmCurveForceMemberLoad Api_3_0.IIsmModel.FindCurveForceMemberLoad(string id) { return FindCurveForceMemberLoad(id); }
    Api_3_0.IIsmCurveMember Api_3_0.IIsmModel.FindCurveMember(string id) { return FindCurveMember(id); }
    Api_3_0.IIsmCurveSupport Api_3_0.IIsmModel.FindCurveSupport(string id) { return FindCurveSupport(id); }
    Api_3_0.IIsmCustomParallelRebar Api_3_0.IIsmModel.FindCustomParallelRebar(string id) { return FindCustomParallelRebar(id); }
    Api_3_0.IIsmCustomPerpendicularRebar Api_3_0.IIsmModel.FindCustomPerpendicularRebar(string id) { return FindCustomPerpendicularRebar(id); }
    Api_3_0.IIsmCustomSection Api_3_0.IIsmModel.FindCustomSection(string id) { return FindCustomSection(id); }
    Api_3_0.IIsmCustomSteelDeck Api_3_0.IIsmModel.FindCustomSteelDeck(string id) { return FindCustomSteelDeck(id); }
    Api_3_0.IIsmDiamondTieRebar Api_3_0.IIsmModel.FindDiamondTieRebar(string id) { return FindDiamondTieRebar(id); }
    Api_3_0.IIsmFeatureAddition Api_3_0.IIsmModel.FindFeatureAddition(string id) { return FindFeatureAddition(id); }
    Api_3_0.IIsmFeatureSubtraction Api_3_0.IIsmModel.FindFeatureSubtraction(string id) { return FindFeatureSubtraction(id); }
    Api_3_0.IIsmGridParallelRebar Api_3_0.IIsmModel.FindGridParallelRebar(string id) { return FindGridParallelRebar(id); }
    Api_3_0.IIsmLappedTopRectangleTieRebar Api_3_0.IIsmModel.FindLappedTopRectangleTieRebar(string id) { return FindLappedTopRectangleTieRebar(id); }
    Api_3_0.IIsmLayerParallelRebar Api_3_0.IIsmModel.FindLayerParallelRebar(string id) { return FindLayerParallelRebar(id); }
    Api_3_0.IIsmLoadCase Api_3_0.IIsmModel.FindLoadCase(string id) { return FindLoadCase(id); }
    Api_3_0.IIsmMasonry Api_3_0.IIsmModel.FindMasonry(string id) { return FindMasonry(id); }
    Api_3_0.IIsmNode Api_3_0.IIsmModel.FindNode(string id) { return FindNode(id); }
    /// <summary>
    /// FindObject here is the interface form of the same lookup DifferencesFrom uses to pair
    /// objects by Id.
    /// </summary>
    Api_3_0.IIsmObject Api_3_0.IIsmModel.FindObject(string id) { return FindObject(id); }
    Api_3_0.IIsmOpenUTieRebar Api_3_0.IIsmModel.FindOpenUTieRebar(string id) { return FindOpenUTieRebar(id); }
    Api_3_0.IIsmOtherMaterial Api_3_0.IIsmModel.FindOtherMaterial(string id) { return FindOtherMaterial(id); }
    Api_3_0.IIsmParallelChordSteelJoist Api_3_0.IIsmModel.FindParallelChordSteelJoist(string id) { return FindParallelChordSteelJoist(id); }
    Api_3_0.IIsmParametricSection Api_3_0.IIsmModel.FindParametricSection(string id) { return FindParametricSection(id); }
    Api_3_0.IIsmPointForceMemberLoad Api_3_0.IIsmModel.FindPointForceMemberLoad(string id) { return FindPointForceMemberLoad(id); }
    Api_3_0.IIsmPointReaction Api_3_0.IIsmModel.FindPointReaction(string id) { return FindPointReaction(id); }
    Api_3_0.IIsmPointSupport Api_3_0.IIsmModel.FindPointSupport(string id) { return FindPointSupport(id); }
    Api_3_0.IIsmProxy Api_3_0.IIsmModel.FindProxy(string id) { return FindProxy(id); }
    Api_3_0.IIsmRadialGrid Api_3_0.IIsmModel.FindRadialGrid(string id) { return FindRadialGrid(id); }
    Api_3_0.IIsmRadialGridLine Api_3_0.IIsmModel.FindRadialGridLine(string id) { return FindRadialGridLine(id); }
    Api_3_0.IIsmRebarCage Api_3_0.IIsmModel.FindRebarCage(string id) { return FindRebarCage(id); }
    Api_3_0.IIsmRebarMaterial Api_3_0.IIsmModel.FindRebarMaterial(string id) { return FindRebarMaterial(id); }
    Api_3_0.IIsmRectangleParallelRebar Api_3_0.IIsmModel.FindRectangleParallelRebar(string id) { return FindRectangleParallelRebar(id); }
    Api_3_0.IIsmRectangleTieRebar Api_3_0.IIsmModel.FindRectangleTieRebar(string id) { return FindRectangleTieRebar(id); }
    Api_3_0.IIsmShearStudZone Api_3_0.IIsmModel.FindShearStudZone(string id) { return FindShearStudZone(id); }
    Api_3_0.IIsmSineWaveSteelDeck Api_3_0.IIsmModel.FindSineWaveSteelDeck(string id) { return FindSineWaveSteelDeck(id); }
    Api_3_0.IIsmSingleRebar Api_3_0.IIsmModel.FindSingleRebar(string id) { return FindSingleRebar(id); }
    Api_3_0.IIsmSjiParallelChordJoistGirder Api_3_0.IIsmModel.FindSjiParallelChordJoistGirder(string id) { return FindSjiParallelChordJoistGirder(id); }
    Api_3_0.IIsmSpiralTieRebar Api_3_0.IIsmModel.FindSpiralTieRebar(string id) { return FindSpiralTieRebar(id); }
    Api_3_0.IIsmStandardSteelDeck Api_3_0.IIsmModel.FindStandardSteelDeck(string id) { return FindStandardSteelDeck(id); }
    Api_3_0.IIsmSteel Api_3_0.IIsmModel.FindSteel(string id) { return FindSteel(id); }
    Api_3_0.IIsmStory Api_3_0.IIsmModel.FindStory(string id) { return FindStory(id); }
    Api_3_0.IIsmStraightPerpendicularRebar Api_3_0.IIsmModel.FindStraightPerpendicularRebar(string id) { return FindStraightPerpendicularRebar(id); }
    Api_3_0.IIsmSurfaceForceMemberLoad Api_3_0.IIsmModel.FindSurfaceForceMemberLoad(string id) { return FindSurfaceForceMemberLoad(id); }
    Api_3_0.IIsmSurfaceMember Api_3_0.IIsmModel.FindSurfaceMember(string id) { return FindSurfaceMember(id); }
    Api_3_0.IIsmSurfaceMemberModifier Api_3_0.IIsmModel.FindSurfaceMemberModifier(string id) { return FindSurfaceMemberModifier(id); }
    Api_3_0.IIsmSurfaceMemberOpening Api_3_0.IIsmModel.FindSurfaceMemberOpening(string id) { return FindSurfaceMemberOpening(id); }
    /// <summary>
    /// This FindTableSection overload looks up by the four catalogue keys rather than by id; the
    /// next line is the id-based overload.
    /// </summary>
    Api_3_0.IIsmTableSection Api_3_0.IIsmModel.FindTableSection(string standardsOrganization,string revision,string manufacturer, string sectionName) { return FindTableSection(standardsOrganization,revision,manufacturer,sectionName); }
    Api_3_0.IIsmTableSection Api_3_0.IIsmModel.FindTableSection(string id) { return FindTableSection(id); }
    Api_3_0.IIsmTableSteelDeck Api_3_0.IIsmModel.FindTableSteelDeck(string id) { return FindTableSteelDeck(id); }
    Api_3_0.IIsmTableSteelJoist Api_3_0.IIsmModel.FindTableSteelJoist(string id) { return FindTableSteelJoist(id); }
    Api_3_0.IIsmTimber Api_3_0.IIsmModel.FindTimber(string id) { return FindTimber(id); }
    Api_3_0.IIsmVaryingSection Api_3_0.IIsmModel.FindVaryingSection(string id) { return FindVaryingSection(id); }
    Api_3_0.IIsmVaryingSectionSegment Api_3_0.IIsmModel.FindVaryingSectionSegment(string id) { return FindVaryingSectionSegment(id); }
    /// <summary>
    /// As with AddMissingNodes, the 3.0 contract cannot set the two trailing options, so FixNodes
    /// always receives false for both. The three numeric tolerances and factor are forwarded
    /// unchanged.
    /// </summary>
    IList<Api_3_0.IIsmNode> Api_3_0.IIsmModel.FixNodes(double connectivityTolerance, double nodeMergingTolerance, double nodeMemberSeparationFactor) { return SC.Cast3(FixNodes(connectivityTolerance,nodeMergingTolerance,nodeMemberSeparationFactor, false, false)); }
    /// <summary>
    /// Each Get member returns the underlying collection passed through SC.Cast3 so its element
    /// type is the 3.0 interface.
    /// </summary>
    IList<Api_3_0.IIsmAluminum> Api_3_0.IIsmModel.GetAluminums() { return SC.Cast3(GetAluminums()); }
    IList<Api_3_0.IIsmAreaSurfaceRebar> Api_3_0.IIsmModel.GetAreaSurfaceRebars() { return SC.Cast3(GetAreaSurfaceRebars()); }
    IList<Api_3_0.IIsmBuiltUpSectionComponent> Api_3_0.IIsmModel.GetBuiltUpSectionComponents() { return SC.Cast3(GetBuiltUpSectionComponents()); }
    IList<Api_3_0.IIsmBuiltUpSection> Api_3_0.IIsmModel.GetBuiltUpSections() { return SC.Cast3(GetBuiltUpSections()); }
    IList<Api_3_0.IIsmCartesianGrid> Api_3_0.IIsmModel.GetCartesianGrids() { return SC.Cast3(GetCartesianGrids()); }
    IList<Api_3_0.IIsmCartesianGridLine> Api_3_0.IIsmModel.GetCartesianGridLines() { return SC.Cast3(GetCartesianGridLines()); }
    IList<Api_3_0.IIsmCircleParallelRebar> Api_3_0.IIsmModel.GetCircleParallelRebars() { return SC.Cast3(GetCircleParallelRebars()); }
    IList<Api_3_0.IIsmCircleTieRebar> Api_3_0.IIsmModel.GetCircleTieRebars() { return SC.Cast3(GetCircleTieRebars()); }
    IList<Api_3_0.IIsmCircularGridLine> Api_3_0.IIsmModel.GetCircularGridLines() { return SC.Cast3(GetCircularGridLines()); }
    IList<Api_3_0.IIsmCompositeDeck> Api_3_0.IIsmModel.GetCompositeDecks() { return SC.Cast3(GetCompositeDecks()); }
    /// <summary>
    /// The region ends here; each 3.0 collection accessor follows the same SC.Cast3 forwarding
    /// shape.
    /// </summary>
    IList<Api_3_0.IIsmConcentratedSurfaceRebar> Api_3_0.IIsmModel.GetConcentratedSurfaceRebars() { return SC.Cast3(GetConcentratedSurfaceRebars()); }
    #endregion

  }

}
