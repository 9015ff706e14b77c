/*
 * Exposes the in-memory model through the 5.0 model interface by forwarding each interface member
 * to the class's own method of the same name, passing the arguments through in order.
 * Single-object finders return the class result directly. List getters run the result through the
 * Cast5 extension to produce the declared list type. A few members also convert arguments on the
 * way in: the object-type filter, the joist bearing and the node lists use Cast. The class holds
 * no state of its own here, so what every member returns, and any effect it has, is whatever the
 * matching class method does.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using IIsmModel_3_0 = Bentley.Structural.Ism.Api_3_0.IIsmModel;
using IIsmModel_4_0 = Bentley.Structural.Ism.Api_4_0.IIsmModel;
using IIsmModel_5_0 = Bentley.Structural.Ism.Api_5_0.IIsmModel;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// An in-memory representation of an .ism model.
    /// </summary>
    public partial class IsmModel : MarshalByRefObject, 
                                    IIsmModel_3_0, 
                                    IIsmModel_4_0,
                                    IIsmModel_5_0
    {
        #region IIsmModel_5_0 Members

        /// <summary>
        /// The unqualified call below binds to the class's own FindCustomSection and not back to
        /// this member, because C# does not let an explicit interface member be called by its
        /// simple name; the class result is returned as the interface type the 5.0 signature
        /// declares.
        /// </summary>
        IIsmCustomSection IIsmModel_5_0.FindCustomSection(string id)
        {
            return FindCustomSection(id);
        }

        /// <summary>
        /// Like every single-object finder in this region, this passes the id unchanged and returns
        /// the class method's result with no conversion call.
        /// </summary>
        IIsmCustomSteelDeck IIsmModel_5_0.FindCustomSteelDeck(string id)
        {
            return FindCustomSteelDeck(id);
        }

        IIsmDiamondTieRebar IIsmModel_5_0.FindDiamondTieRebar(string id)
        {
            return FindDiamondTieRebar(id);
        }

        IIsmFeatureAddition IIsmModel_5_0.FindFeatureAddition(string id)
        {
            return FindFeatureAddition(id);
        }

        IIsmFeatureSubtraction IIsmModel_5_0.FindFeatureSubtraction(string id)
        {
            return FindFeatureSubtraction(id);
        }

        IIsmGridParallelRebar IIsmModel_5_0.FindGridParallelRebar(string id)
        {
            return FindGridParallelRebar(id);
        }

        IIsmLappedTopRectangleTieRebar IIsmModel_5_0.FindLappedTopRectangleTieRebar(string id)
        {
            return FindLappedTopRectangleTieRebar(id);
        }

        IIsmLayerParallelRebar IIsmModel_5_0.FindLayerParallelRebar(string id)
        {
            return FindLayerParallelRebar(id);
        }

        /// <summary>
        /// The id is handed over as given, so matching rules such as case, and the result when
        /// nothing matches, belong to the class's FindLoadCase.
        /// </summary>
        IIsmLoadCase IIsmModel_5_0.FindLoadCase(string id)
        {
            return FindLoadCase(id);
        }

        IIsmMasonry IIsmModel_5_0.FindMasonry(string id)
        {
            return FindMasonry(id);
        }

        /// <summary>
        /// The node found here is the same kind of object that FixNodes returns and that
        /// MergeNearbyNodes and MoveNodesIntoSimplifiedPlanes accept, so a caller can mix these
        /// calls through the 5.0 interface.
        /// </summary>
        IIsmNode IIsmModel_5_0.FindNode(string id)
        {
            return FindNode(id);
        }

        /// <summary>
        /// Unlike the typed finders, this returns the base object interface, so the caller must
        /// check the concrete type of the result before using members that only a specific kind
        /// has.
        /// </summary>
        IIsmObject IIsmModel_5_0.FindObject(string id)
        {
            return FindObject(id);
        }

        IIsmOpenUTieRebar IIsmModel_5_0.FindOpenUTieRebar(string id)
        {
            return FindOpenUTieRebar(id);
        }

        IIsmOtherMaterial IIsmModel_5_0.FindOtherMaterial(string id)
        {
            return FindOtherMaterial(id);
        }

        IIsmParallelChordSteelJoist IIsmModel_5_0.FindParallelChordSteelJoist(string id)
        {
            return FindParallelChordSteelJoist(id);
        }

        IIsmParametricSection IIsmModel_5_0.FindParametricSection(string id)
        {
            return FindParametricSection(id);
        }

        IIsmPointForceMemberLoad IIsmModel_5_0.FindPointForceMemberLoad(string id)
        {
            return FindPointForceMemberLoad(id);
        }

        IIsmPointReaction IIsmModel_5_0.FindPointReaction(string id)
        {
            return FindPointReaction(id);
        }

        IIsmPointSupport IIsmModel_5_0.FindPointSupport(string id)
        {
            return FindPointSupport(id);
        }

        /// <summary>
        /// The proxy lookup has the same one-string shape as the other finders, and the id passes
        /// straight through.
        /// </summary>
        IIsmProxy IIsmModel_5_0.FindProxy(string id)
        {
            return FindProxy(id);
        }

        IIsmRadialGrid IIsmModel_5_0.FindRadialGrid(string id)
        {
            return FindRadialGrid(id);
        }

        IIsmRadialGridLine IIsmModel_5_0.FindRadialGridLine(string id)
        {
            return FindRadialGridLine(id);
        }

        IIsmRebarCage IIsmModel_5_0.FindRebarCage(string id)
        {
            return FindRebarCage(id);
        }

        IIsmRebarMaterial IIsmModel_5_0.FindRebarMaterial(string id)
        {
            return FindRebarMaterial(id);
        }

        IIsmRectangleParallelRebar IIsmModel_5_0.FindRectangleParallelRebar(string id)
        {
            return FindRectangleParallelRebar(id);
        }

        IIsmRectangleTieRebar IIsmModel_5_0.FindRectangleTieRebar(string id)
        {
            return FindRectangleTieRebar(id);
        }

        IIsmShearStudZone IIsmModel_5_0.FindShearStudZone(string id)
        {
            return FindShearStudZone(id);
        }

        IIsmSineWaveSteelDeck IIsmModel_5_0.FindSineWaveSteelDeck(string id)
        {
            return FindSineWaveSteelDeck(id);
        }

        IIsmSingleRebar IIsmModel_5_0.FindSingleRebar(string id)
        {
            return FindSingleRebar(id);
        }

        IIsmSjiParallelChordJoistGirder IIsmModel_5_0.FindSjiParallelChordJoistGirder(string id)
        {
            return FindSjiParallelChordJoistGirder(id);
        }

        IIsmSpiralTieRebar IIsmModel_5_0.FindSpiralTieRebar(string id)
        {
            return FindSpiralTieRebar(id);
        }

        IIsmStandardSteelDeck IIsmModel_5_0.FindStandardSteelDeck(string id)
        {
            return FindStandardSteelDeck(id);
        }

        IIsmSteel IIsmModel_5_0.FindSteel(string id)
        {
            return FindSteel(id);
        }

        IIsmStory IIsmModel_5_0.FindStory(string id)
        {
            return FindStory(id);
        }

        IIsmStraightPerpendicularRebar IIsmModel_5_0.FindStraightPerpendicularRebar(string id)
        {
            return FindStraightPerpendicularRebar(id);
        }

        IIsmSurfaceForceMemberLoad IIsmModel_5_0.FindSurfaceForceMemberLoad(string id)
        {
            return FindSurfaceForceMemberLoad(id);
        }

        IIsmSurfaceMember IIsmModel_5_0.FindSurfaceMember(string id)
        {
            return FindSurfaceMember(id);
        }

        IIsmSurfaceMemberModifier IIsmModel_5_0.FindSurfaceMemberModifier(string id)
        {
            return FindSurfaceMemberModifier(id);
        }

        IIsmSurfaceMemberOpening IIsmModel_5_0.FindSurfaceMemberOpening(string id)
        {
            return FindSurfaceMemberOpening(id);
        }

        /// <summary>
        /// This overload looks a table section up by four catalog strings instead of an id;
        /// overload resolution picks the four-argument class method, and the strings must stay in
        /// this order because swapping any two of them still compiles.
        /// </summary>
        IIsmTableSection IIsmModel_5_0.FindTableSection(string standardsOrganization, string revision,
                                                        string manufacturer, string sectionName)
        {
            return FindTableSection(standardsOrganization, revision, manufacturer, sectionName);
        }

        /// <summary>
        /// The id overload sits beside the four-string one, and the argument count alone picks
        /// which class method runs.
        /// </summary>
        IIsmTableSection IIsmModel_5_0.FindTableSection(string id)
        {
            return FindTableSection(id);
        }

        IIsmTableSteelDeck IIsmModel_5_0.FindTableSteelDeck(string id)
        {
            return FindTableSteelDeck(id);
        }

        IIsmTableSteelJoist IIsmModel_5_0.FindTableSteelJoist(string id)
        {
            return FindTableSteelJoist(id);
        }

        IIsmTimber IIsmModel_5_0.FindTimber(string id)
        {
            return FindTimber(id);
        }

        IIsmVaryingSection IIsmModel_5_0.FindVaryingSection(string id)
        {
            return FindVaryingSection(id);
        }

        IIsmVaryingSectionSegment IIsmModel_5_0.FindVaryingSectionSegment(string id)
        {
            return FindVaryingSectionSegment(id);
        }

        /// <summary>
        /// The three tolerances are forwarded in order, and two further boolean arguments are
        /// always passed as false, so callers using the 5.0 interface cannot choose those options.
        /// The resulting node list then goes through Cast5 to match the declared return type.
        /// </summary>
        IList<IIsmNode> IIsmModel_5_0.FixNodes(double connectivityTolerance,
                                               double nodeMergingTolerance,
                                               double nodeMemberSeparationFactor)
        {
            return FixNodes(connectivityTolerance, nodeMergingTolerance, nodeMemberSeparationFactor,
                            false, false).Cast5();
        }

        /// <summary>
        /// IList&lt;T&gt; is invariant in T, so a list whose element type differs from the declared
        /// interface cannot be returned as it is; Cast5 turns the class result into the IList type
        /// the 5.0 signature declares. Each getter below follows this same pattern.
        /// </summary>
        IList<IIsmAluminum> IIsmModel_5_0.GetAluminums()
        {
            return GetAluminums().Cast5();
        }

        IList<IIsmAreaSurfaceRebar> IIsmModel_5_0.GetAreaSurfaceRebars()
        {
            return GetAreaSurfaceRebars().Cast5();
        }

        IList<IIsmBuiltUpSectionComponent> IIsmModel_5_0.GetBuiltUpSectionComponents()
        {
            return GetBuiltUpSectionComponents().Cast5();
        }

        IList<IIsmBuiltUpSection> IIsmModel_5_0.GetBuiltUpSections()
        {
            return GetBuiltUpSections().Cast5();
        }

        IList<IIsmCartesianGrid> IIsmModel_5_0.GetCartesianGrids()
        {
            return GetCartesianGrids().Cast5();
        }

        IList<IIsmCartesianGridLine> IIsmModel_5_0.GetCartesianGridLines()
        {
            return GetCartesianGridLines().Cast5();
        }

        IList<IIsmCircleParallelRebar> IIsmModel_5_0.GetCircleParallelRebars()
        {
            return GetCircleParallelRebars().Cast5();
        }

        IList<IIsmCircleTieRebar> IIsmModel_5_0.GetCircleTieRebars()
        {
            return GetCircleTieRebars().Cast5();
        }

        IList<IIsmCircularGridLine> IIsmModel_5_0.GetCircularGridLines()
        {
            return GetCircularGridLines().Cast5();
        }

        /// <summary>
        /// Composite decks come back through the same Cast5 step as the other getters, with no
        /// filtering added here.
        /// </summary>
        IList<IIsmCompositeDeck> IIsmModel_5_0.GetCompositeDecks()
        {
            return GetCompositeDecks().Cast5();
        }

        IList<IIsmConcentratedSurfaceRebar> IIsmModel_5_0.GetConcentratedSurfaceRebars()
        {
            return GetConcentratedSurfaceRebars().Cast5();
        }

        IList<IIsmConcrete> IIsmModel_5_0.GetConcretes()
        {
            return GetConcretes().Cast5();
        }

        IList<IIsmCurveForceMemberLoad> IIsmModel_5_0.GetCurveForceMemberLoads()
        {
            return GetCurveForceMemberLoads().Cast5();
        }

        IList<IIsmCurveMember> IIsmModel_5_0.GetCurveMembers()
        {
            return GetCurveMembers().Cast5();
        }

        IList<IIsmCurveSupport> IIsmModel_5_0.GetCurveSupports()
        {
            return GetCurveSupports().Cast5();
        }

        IList<IIsmCustomParallelRebar> IIsmModel_5_0.GetCustomParallelRebars()
        {
            return GetCustomParallelRebars().Cast5();
        }

        IList<IIsmCustomPerpendicularRebar> IIsmModel_5_0.GetCustomPerpendicularRebars()
        {
            return GetCustomPerpendicularRebars().Cast5();
        }

        IList<IIsmCustomSection> IIsmModel_5_0.GetCustomSections()
        {
            return GetCustomSections().Cast5();
        }

        IList<IIsmCustomSteelDeck> IIsmModel_5_0.GetCustomSteelDecks()
        {
            return GetCustomSteelDecks().Cast5();
        }

        IList<IIsmDiamondTieRebar> IIsmModel_5_0.GetDiamondTieRebars()
        {
            return GetDiamondTieRebars().Cast5();
        }

        IList<IIsmFeatureAddition> IIsmModel_5_0.GetFeatureAdditions()
        {
            return GetFeatureAdditions().Cast5();
        }

        IList<IIsmFeatureSubtraction> IIsmModel_5_0.GetFeatureSubtractions()
        {
            return GetFeatureSubtractions().Cast5();
        }

        IList<IIsmGridParallelRebar> IIsmModel_5_0.GetGridParallelRebars()
        {
            return GetGridParallelRebars().Cast5();
        }

        IList<IIsmLappedTopRectangleTieRebar> IIsmModel_5_0.GetLappedTopRectangleTieRebars()
        {
            return GetLappedTopRectangleTieRebars().Cast5();
        }

        IList<IIsmLayerParallelRebar> IIsmModel_5_0.GetLayerParallelRebars()
        {
            return GetLayerParallelRebars().Cast5();
        }

        IList<IIsmLoadCase> IIsmModel_5_0.GetLoadCases()
        {
            return GetLoadCases().Cast5();
        }

        IList<IIsmMasonry> IIsmModel_5_0.GetMasonries()
        {
            return GetMasonries().Cast5();
        }

        /// <summary>
        /// Nodes are listed through the same conversion as the other getters, so the elements are
        /// the ones the class's GetNodes returns.
        /// </summary>
        IList<IIsmNode> IIsmModel_5_0.GetNodes()
        {
            return GetNodes().Cast5();
        }

        /// <summary>
        /// The parameterless GetObjects lists objects of every kind that the class's GetObjects
        /// returns, typed only as the base object interface.
        /// </summary>
        IList<IIsmObject> IIsmModel_5_0.GetObjects()
        {
            return GetObjects().Cast5();
        }

        /// <summary>
        /// Here both ends are converted: the nullable 5.0 object-type filter goes through Cast to
        /// become the class method's parameter type, and the result goes through Cast5. What a null
        /// filter means is decided by Cast and the class's GetObjects.
        /// </summary>
        IList<IIsmObject> IIsmModel_5_0.GetObjects(IsmObjectType? ismType)
        {
            return GetObjects(ismType.Cast()).Cast5();
        }

        IList<IIsmOpenUTieRebar> IIsmModel_5_0.GetOpenUTieRebars()
        {
            return GetOpenUTieRebars().Cast5();
        }

        IList<IIsmOtherMaterial> IIsmModel_5_0.GetOtherMaterials()
        {
            return GetOtherMaterials().Cast5();
        }

        IList<IIsmParallelChordSteelJoist> IIsmModel_5_0.GetParallelChordSteelJoists()
        {
            return GetParallelChordSteelJoists().Cast5();
        }

        IList<IIsmParametricSection> IIsmModel_5_0.GetParametricSections()
        {
            return GetParametricSections().Cast5();
        }

        IList<IIsmPointForceMemberLoad> IIsmModel_5_0.GetPointForceMemberLoads()
        {
            return GetPointForceMemberLoads().Cast5();
        }

        IList<IIsmPointReaction> IIsmModel_5_0.GetPointReactions()
        {
            return GetPointReactions().Cast5();
        }

        IList<IIsmPointSupport> IIsmModel_5_0.GetPointSupports()
        {
            return GetPointSupports().Cast5();
        }

        IList<IIsmProxy> IIsmModel_5_0.GetProxies()
        {
            return GetProxies().Cast5();
        }

        IList<IIsmRadialGrid> IIsmModel_5_0.GetRadialGrids()
        {
            return GetRadialGrids().Cast5();
        }

        IList<IIsmRadialGridLine> IIsmModel_5_0.GetRadialGridLines()
        {
            return GetRadialGridLines().Cast5();
        }

        IList<IIsmRebarCage> IIsmModel_5_0.GetRebarCages()
        {
            return GetRebarCages().Cast5();
        }

        IList<IIsmRebarMaterial> IIsmModel_5_0.GetRebarMaterials()
        {
            return GetRebarMaterials().Cast5();
        }

        IList<IIsmRectangleParallelRebar> IIsmModel_5_0.GetRectangleParallelRebars()
        {
            return GetRectangleParallelRebars().Cast5();
        }

        IList<IIsmRectangleTieRebar> IIsmModel_5_0.GetRectangleTieRebars()
        {
            return GetRectangleTieRebars().Cast5();
        }

        IList<IIsmSingleRebar> IIsmModel_5_0.GetSingleRebars()
        {
            return GetSingleRebars().Cast5();
        }

        /// <summary>
        /// This returns a plain string, so no conversion is needed; the four catalog strings follow
        /// the same order as the four-argument FindTableSection.
        /// </summary>
        string IIsmModel_5_0.GetStandardTableSectionName(string standardsOrganization, string revision, string manufacturer,
                                                         string sectionName)
        {
            return GetStandardTableSectionName(standardsOrganization, revision, manufacturer, sectionName);
        }

        /// <summary>
        /// The getters in this region are not in strict alphabetical order, so search by name
        /// rather than position when adding a member.
        /// </summary>
        IList<IIsmShearStudZone> IIsmModel_5_0.GetShearStudZones()
        {
            return GetShearStudZones().Cast5();
        }

        IList<IIsmSteel> IIsmModel_5_0.GetSteels()
        {
            return GetSteels().Cast5();
        }

        IList<IIsmSineWaveSteelDeck> IIsmModel_5_0.GetSineWaveSteelDecks()
        {
            return GetSineWaveSteelDecks().Cast5();
        }

        IList<IIsmSjiParallelChordJoistGirder> IIsmModel_5_0.GetSjiParallelChordJoistGirders()
        {
            return GetSjiParallelChordJoistGirders().Cast5();
        }

        IList<IIsmSpiralTieRebar> IIsmModel_5_0.GetSpiralTieRebars()
        {
            return GetSpiralTieRebars().Cast5();
        }

        IList<IIsmStandardSteelDeck> IIsmModel_5_0.GetStandardSteelDecks()
        {
            return GetStandardSteelDecks().Cast5();
        }

        IList<IIsmStraightPerpendicularRebar> IIsmModel_5_0.GetStraightPerpendicularRebars()
        {
            return GetStraightPerpendicularRebars().Cast5();
        }

        IList<IIsmStory> IIsmModel_5_0.GetStories()
        {
            return GetStories().Cast5();
        }

        IList<IIsmSurfaceForceMemberLoad> IIsmModel_5_0.GetSurfaceForceMemberLoads()
        {
            return GetSurfaceForceMemberLoads().Cast5();
        }

        IList<IIsmSurfaceMemberModifier> IIsmModel_5_0.GetSurfaceMemberModifiers()
        {
            return GetSurfaceMemberModifiers().Cast5();
        }

        IList<IIsmSurfaceMemberOpening> IIsmModel_5_0.GetSurfaceMemberOpenings()
        {
            return GetSurfaceMemberOpenings().Cast5();
        }

        /// <summary>
        /// Surface members sit next to their modifiers and openings, and each of those three has
        /// its own finder and getter.
        /// </summary>
        IList<IIsmSurfaceMember> IIsmModel_5_0.GetSurfaceMembers()
        {
            return GetSurfaceMembers().Cast5();
        }

        IList<IIsmTableSection> IIsmModel_5_0.GetTableSections()
        {
            return GetTableSections().Cast5();
        }

        IList<IIsmTableSteelDeck> IIsmModel_5_0.GetTableSteelDecks()
        {
            return GetTableSteelDecks().Cast5();
        }

        IList<IIsmTableSteelJoist> IIsmModel_5_0.GetTableSteelJoists()
        {
            return GetTableSteelJoists().Cast5();
        }

        IList<IIsmTimber> IIsmModel_5_0.GetTimbers()
        {
            return GetTimbers().Cast5();
        }

        IList<IIsmVaryingSectionSegment> IIsmModel_5_0.GetVaryingSectionSegments()
        {
            return GetVaryingSectionSegments().Cast5();
        }

        /// <summary>
        /// This is the last list getter; varying sections and their segments are listed separately,
        /// just as they are found separately by id.
        /// </summary>
        IList<IIsmVaryingSection> IIsmModel_5_0.GetVaryingSections()
        {
            return GetVaryingSections().Cast5();
        }

        /// <summary>
        /// This query returns a bool unchanged from the class method, so whether a shadow table
        /// section is supported depends only on that method.
        /// </summary>
        bool IIsmModel_5_0.IsShadowTableSectionSupported(string sectionName)
        {
            return IsShadowTableSectionSupported(sectionName);
        }

        /// <summary>
        /// The profile and thickness pass by value, so nothing the class method does to them
        /// reaches the caller, unlike the ref overloads further down.
        /// </summary>
        bool IIsmModel_5_0.IsShadowTableSteelDeckSupported(string profile, double thickness)
        {
            return IsShadowTableSteelDeckSupported(profile, thickness);
        }

        /// <summary>
        /// The 5.0 bearing enum goes through Cast to become the type the class method expects, so
        /// the value the class sees depends on that conversion.
        /// </summary>
        bool IIsmModel_5_0.IsShadowTableSteelJoistSupported(string joistName, IsmSteelJoistBearing bearing)
        {
            return IsShadowTableSteelJoistSupported(joistName, bearing.Cast());
        }

        /// <summary>
        /// The two-string overload leaves out revision and manufacturer; the class's two-argument
        /// method handles that case, not this wrapper.
        /// </summary>
        bool IIsmModel_5_0.IsTableSectionSupported(string standardsOrganization, string sectionName)
        {
            return IsTableSectionSupported(standardsOrganization, sectionName);
        }

        /// <summary>
        /// The four strings are forwarded in the same order as FindTableSection and
        /// GetStandardTableSectionName, so keep them aligned if one signature changes.
        /// </summary>
        bool IIsmModel_5_0.IsTableSectionSupported(string standardsOrganization, string revision,
                                                   string manufacturer, string sectionName)
        {
            return IsTableSectionSupported(standardsOrganization, revision, manufacturer, sectionName);
        }

        /// <summary>
        /// Each argument is passed by ref, so any value the class method writes into organization,
        /// revision, profile or thickness is visible to the caller after the call, as well as the
        /// bool result. The caller must pass assigned variables, because ref needs definite
        /// assignment.
        /// </summary>
        bool IIsmModel_5_0.IsTableSteelDeckSupported(ref string organization,
                                                     ref string revision,
                                                     ref string profile, ref double thickness)
        {
            return IsTableSteelDeckSupported(ref organization, ref revision, ref profile, ref thickness);
        }

        /// <summary>
        /// This overload has no revision, but organization, profile and thickness are still ref, so
        /// they can be updated for the caller just as in the four-argument form.
        /// </summary>
        bool IIsmModel_5_0.IsTableSteelDeckSupported(ref string organization, ref string profile, ref double thickness)
        {
            return IsTableSteelDeckSupported(ref organization, ref profile, ref thickness);
        }

        /// <summary>
        /// The joist query passes organization, revision and joist name by ref, so the caller may
        /// see different strings afterwards if the class method assigns them.
        /// </summary>
        bool IIsmModel_5_0.IsTableSteelJoistSupported(ref string organization, ref string revision, ref string joistName)
        {
            return IsTableSteelJoistSupported(ref organization, ref revision, ref joistName);
        }

        /// <summary>
        /// This is the two-argument joist form; the bool result and any ref updates come straight
        /// from the class method.
        /// </summary>
        bool IIsmModel_5_0.IsTableSteelJoistSupported(ref string organization, ref string joistName)
        {
            return IsTableSteelJoistSupported(ref organization, ref joistName);
        }

        /// <summary>
        /// The four path and name strings all share one type, so they are forwarded only by
        /// position. Reordering the parameters on either side would compile and pass the wrong
        /// values without any error.
        /// </summary>
        void IIsmModel_5_0.LoadShadowModel(string repositoryPath,
                                           string filterDllPath,
                                           string filterClassName,
                                           string filterInitializer)
        {
            LoadShadowModel(repositoryPath, filterDllPath, filterClassName, filterInitializer);
        }

        /// <summary>
        /// The distance, thickness and angle tolerances are all doubles and are forwarded by
        /// position, so the order must match the class method; their units and limits are those the
        /// class method applies.
        /// </summary>
        void IIsmModel_5_0.MakeSectionsShadowModelCompatible(
            double distanceTolerance,
            double thicknessTolerance,
            double angleTolerance)
        {
            MakeSectionsShadowModelCompatible(distanceTolerance, thicknessTolerance, angleTolerance);
        }

        /// <summary>
        /// The caller's 5.0 node list goes through Cast to become the class method's parameter type
        /// before merging; whether that produces a new list or a view of the caller's list is
        /// decided by Cast.
        /// </summary>
        void IIsmModel_5_0.MergeNearbyNodes(
            IList<IIsmNode> mergeableNodes,
            double tolerance)
        {
            MergeNearbyNodes(mergeableNodes.Cast(), tolerance);
        }

        /// <summary>
        /// As with MergeNearbyNodes, the node list goes through Cast, while the plane tolerance and
        /// the node-merging tolerance are forwarded in this order and are both doubles, so swapping
        /// them would not be caught when compiling.
        /// </summary>
        void IIsmModel_5_0.MoveNodesIntoSimplifiedPlanes(
            IList<IIsmNode> moveableNodes,
            double planeTolerance,
            double nodeMergingTolerance)
        {
            MoveNodesIntoSimplifiedPlanes(moveableNodes.Cast(), planeTolerance, nodeMergingTolerance);
        }

        #endregion
    }
}
