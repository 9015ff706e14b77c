using System;
using System.Runtime.InteropServices;
using CalteRio;

namespace ValleDor {
	/// <summary>
	/// Represents an ISM Model.
	/// This interface provides access for all of the active objects within
	/// a structural model. Methods also exist to interrogate objects in child 
	/// shadow models if one is assigned to this model.
	/// </summary>
	[ComVisible(true)]
	[Guid("98C3EA0F-9C6E-44F0-BE6F-A9A31F12EAFF")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public partial interface IIsmModel {

		/// <summary>
		/// A read-only shadow model that has objects with matching id's to objects on this model. 
		/// Its interface is identical to this one, but operations on this model will not succeed.
		/// </summary>
		[ComVisible(true)]
		IIsmModel ShadowModel {
			// Operations made through the shadow model do not succeed, so edit the parent model
			// instead.
			[ComVisible(true)]
			get;
			// Assigning a shadow model replaces the lookup target used by the shadow-aware methods
			// below.
			[ComVisible(true)]
			set;
		}

		/// <summary>
		/// The current/active substructure that is displayed in design modelers. Objects 
		/// belonging to this substructure and it's children will be displayed and available for graphical 
		/// manipulation in modelers.
		/// </summary>
		[ComVisible(true)]
		IIsmSubStructure ActiveSubStructure {
			// Changing this substructure changes which objects modelers display and let users
			// edit.
			[ComVisible(true)]
			get;
			[ComVisible(true)]
			set;
		}

		/// <summary>
		/// Managed access only; hidden from COM.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmModel GetInterface();
		[ComVisible(true)]
		IList_IIsmParallelChordSteelJoist_ GetParallelChordSteelJoists();
		/// <summary>
		/// Id-based add; a duplicate id is handled by the implementation rather than at this
		/// interface.
		/// </summary>
		[ComVisible(true)]
		IIsmSjiParallelChordJoistGirder AddSjiParallelChordJoistGirder(string id);
		/// <summary>
		/// Find methods look up by id; the result when nothing matches is decided by the
		/// implementation.
		/// </summary>
		[ComVisible(true)]
		IIsmSjiParallelChordJoistGirder FindSjiParallelChordJoistGirder(string id);
		/// <summary>
		/// Returns every object of this kind currently in the model.
		/// </summary>
		[ComVisible(true)]
		IList_IIsmSjiParallelChordJoistGirder_ GetSjiParallelChordJoistGirders();

		/// <summary>
		/// Returns a list of built in table steelJoist standards organizations available on this computer.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		CalteRio.IList_string_ AvailableTableSteelJoistOrganizations();

		/// <summary>
		/// Returns the revisions available in a standards organization.
		/// </summary>
		/// <param name="organization">1) Organization.</param>
		/// <returns></returns>
		[ComVisible(true)]
		CalteRio.IList_string_ AvailableTableSteelJoistRevisions(string organization);

		/// <summary>
		/// Returns a list of available table steelJoists in a standards organization/revison combination.
		/// </summary>
		/// <param name="organization">1) Standards organization. </param>
		/// <param name="revision">2) Revision.</param>
		/// <returns></returns>
		[ComVisible(true)]
		CalteRio.IList_string_ AvailableTableSteelJoists(string organization, string revision);

		/// <summary>
		/// Returns true if a table revision is supported by this simmax installation.
		/// If not a valid organization is provided, the first valid organization and 
		/// its revision is returned. similar for revision b/c revision is dependent on organization. 
		/// </summary>
		/// <param name="organization">1) Standards organization. </param>
		/// <param name="revision">2) revision.</param>
		/// <param name="joistName">3) Joist name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		bool IsTableSteelJoistSupported(ref string organization, ref string revision, ref string joistName);

		/// <summary>
		/// Returns true if a default table revision is supported by this simmax installation. If not a valid 
		/// organization is provided, the first valid organization is returned.
		/// </summary>
		/// <param name="organization">1. Standards organization.</param>
		/// <param name="joistName">2. Joist name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		bool IsTableSteelJoistSupported(ref string organization, ref string joistName);

		/// <summary>
		/// Adds a table Steel Joist to the model. After determining exactly which steelJoist is desired by evaluating 
		/// GetIsmTableOptionsWithProfiles(), add your selection to the model by calling this method with the correct enum value.
		/// </summary>
		/// <param name="organization">1) Standards organization.</param>
		/// <param name="revision">2) Revision.</param>
		/// <param name="joistName">3) joist name.</param>
		/// <param name="bearing">4) Bearing.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmTableSteelJoist AddTableSteelJoist(string organization, string revision, string joistName, IsmSteelJoistBearing bearing);

		/// <summary>
		/// Same as above except that an open file must have been saved at least once to determine a revision.
		/// An more complete version of RCAPI's FindTableSteelJoistByIsmOption().
		/// </summary>
		/// <param name="organization">1) Standards organization.</param>
		/// <param name="joistName">2) Joist name.</param>
		/// <param name="bearing">3) Bearing.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmTableSteelJoist AddTableSteelJoist(string organization, string joistName, IsmSteelJoistBearing bearing);

		/// <summary>
		/// Returns true if an ism widget with a certain id can be added to the shadow model. Shadow models
		/// are built upon parent models with identical table section standards library settings. This bahavior
		/// causes some id's to not be supported based on the potential that they could cause an inconsistency
		/// with the parent model at analysis time.
		/// </summary>
		/// <param name="joistName">1) Joist name.</param>
		/// <param name="bearing">2) Bearing.</param>
		/// <returns></returns>
		[ComVisible(true)]
		bool IsShadowTableSteelJoistSupported(string joistName, IsmSteelJoistBearing bearing);

		/// <summary>
		/// Adds the default shadow table Joist to the shadow model with the specified name. 
		/// The errors that could occur with this method are:
		///  
		/// ISM_E_ID_NOT_SUPPORTED_NET: Will occur that joistName is not a default table revision's joist name.
		/// ISM_E_ID_ALREADY_IN_USE: This shadow model's parent model's standards organization 
		/// is not the default.
		/// </summary>
		/// <param name="joistName">1) Joist name.</param>
		/// <param name="bearing">2) Bearing.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmTableSteelJoist AddShadowTableSteelJoist(string joistName, IsmSteelJoistBearing bearing);

		/// <summary>
		/// Attempts to find a ISM Widget table steelJoist in this model by interrogating
		/// the parametric or table steelJoist factory classes.
		/// </summary>
		/// <param name="id">1) Id.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmTableSteelJoist FindTableSteelJoist(string id);

		/// <summary>
		/// Retrieves a list of the all the table steelJoist widget in this model.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IList_IIsmTableSteelJoist_ GetTableSteelJoists();
		/// <summary>
		/// Rebar objects are found and listed by kind; this interface has no Add method for them.
		/// </summary>
		[ComVisible(true)]
		IIsmAreaSurfaceRebar FindAreaSurfaceRebar(string id);
		[ComVisible(true)]
		IList_IIsmAreaSurfaceRebar_ GetAreaSurfaceRebars();
		[ComVisible(true)]
		IIsmConcentratedSurfaceRebar FindConcentratedSurfaceRebar(string id);
		[ComVisible(true)]
		IList_IIsmConcentratedSurfaceRebar_ GetConcentratedSurfaceRebars();
		[ComVisible(true)]
		IIsmCircleParallelRebar FindCircleParallelRebar(string id);
		[ComVisible(true)]
		IList_IIsmCircleParallelRebar_ GetCircleParallelRebars();
		[ComVisible(true)]
		IIsmGridParallelRebar FindGridParallelRebar(string id);
		[ComVisible(true)]
		IList_IIsmGridParallelRebar_ GetGridParallelRebars();
		[ComVisible(true)]
		IIsmLayerParallelRebar FindLayerParallelRebar(string id);
		[ComVisible(true)]
		IList_IIsmLayerParallelRebar_ GetLayerParallelRebars();
		[ComVisible(true)]
		IIsmRectangleParallelRebar FindRectangleParallelRebar(string id);
		[ComVisible(true)]
		IList_IIsmRectangleParallelRebar_ GetRectangleParallelRebars();
		[ComVisible(true)]
		IIsmCustomParallelRebar FindCustomParallelRebar(string id);
		[ComVisible(true)]
		IList_IIsmCustomParallelRebar_ GetCustomParallelRebars();
		[ComVisible(true)]
		IIsmSingleRebar FindSingleRebar(string id);
		[ComVisible(true)]
		IList_IIsmSingleRebar_ GetSingleRebars();
		[ComVisible(true)]
		IIsmSpiralTieRebar FindSpiralTieRebar(string id);
		[ComVisible(true)]
		IList_IIsmSpiralTieRebar_ GetSpiralTieRebars();
		[ComVisible(true)]
		IIsmCircleTieRebar FindCircleTieRebar(string id);
		[ComVisible(true)]
		IList_IIsmCircleTieRebar_ GetCircleTieRebars();
		[ComVisible(true)]
		IIsmRectangleTieRebar FindRectangleTieRebar(string id);
		[ComVisible(true)]
		IList_IIsmRectangleTieRebar_ GetRectangleTieRebars();
		[ComVisible(true)]
		IIsmLappedTopRectangleTieRebar FindLappedTopRectangleTieRebar(string id);
		[ComVisible(true)]
		IList_IIsmLappedTopRectangleTieRebar_ GetLappedTopRectangleTieRebars();
		[ComVisible(true)]
		IIsmDiamondTieRebar FindDiamondTieRebar(string id);
		[ComVisible(true)]
		IList_IIsmDiamondTieRebar_ GetDiamondTieRebars();
		[ComVisible(true)]
		IIsmStraightPerpendicularRebar FindStraightPerpendicularRebar(string id);
		[ComVisible(true)]
		IList_IIsmStraightPerpendicularRebar_ GetStraightPerpendicularRebars();
		[ComVisible(true)]
		IIsmOpenUTieRebar FindOpenUTieRebar(string id);
		[ComVisible(true)]
		IList_IIsmOpenUTieRebar_ GetOpenUTieRebars();
		[ComVisible(true)]
		IIsmCustomPerpendicularRebar FindCustomPerpendicularRebar(string id);
		[ComVisible(true)]
		IList_IIsmCustomPerpendicularRebar_ GetCustomPerpendicularRebars();
		/// <summary>
		/// Nodes are shared by members at their endpoints. Add, find and list all go by id.
		/// </summary>
		[ComVisible(true)]
		IIsmNode AddNode(string id);
		[ComVisible(true)]
		IIsmNode FindNode(string id);
		[ComVisible(true)]
		IList_IIsmNode_ GetNodes();
		[ComVisible(true)]
		IIsmPipingNode AddPipingNode(string id);
		[ComVisible(true)]
		IIsmPipingNode FindPipingNode(string id);
		[ComVisible(true)]
		IList_IIsmPipingNode_ GetPipingNodes();
		/// <summary>
		/// Supports come in point and curve forms, each with its own add, find and list methods.
		/// </summary>
		[ComVisible(true)]
		IIsmPointSupport AddPointSupport(string id);
		[ComVisible(true)]
		IIsmPointSupport FindPointSupport(string id);
		[ComVisible(true)]
		IList_IIsmPointSupport_ GetPointSupports();
		[ComVisible(true)]
		IIsmCurveSupport AddCurveSupport(string id);
		[ComVisible(true)]
		IIsmCurveSupport FindCurveSupport(string id);
		[ComVisible(true)]
		IList_IIsmCurveSupport_ GetCurveSupports();
		/// <summary>
		/// Feature additions and subtractions can only be found and listed here, not added.
		/// </summary>
		[ComVisible(true)]
		IIsmFeatureAddition FindFeatureAddition(string id);
		[ComVisible(true)]
		IList_IIsmFeatureAddition_ GetFeatureAdditions();
		[ComVisible(true)]
		IIsmFeatureSubtraction FindFeatureSubtraction(string id);
		[ComVisible(true)]
		IList_IIsmFeatureSubtraction_ GetFeatureSubtractions();
		/// <summary>
		/// Substructure ids must be unique in the model.
		/// </summary>
		[ComVisible(true)]
		IIsmSubStructure AddSubStructure(string id);
		[ComVisible(true)]
		IIsmSubStructure FindSubStructure(string id);
		[ComVisible(true)]
		IList_IIsmSubStructure_ GetSubStructures();
		/// <summary>
		/// The top-level list is a subset of GetSubStructures, with no nested children.
		/// </summary>
		[ComVisible(true)]
		IList_IIsmSubStructure_ GetTopLevelSubStructures();
		[ComVisible(true)]
		IIsmPipingLine AddPipingLine(string id);
		[ComVisible(true)]
		IIsmPipingLine FindPipingLine(string id);
		[ComVisible(true)]
		IList_IIsmPipingLine_ GetPipingLines();
		[ComVisible(true)]
		IIsmPipingMember FindPipingMember(string id);
		[ComVisible(true)]
		IList_IIsmPipingMember_ GetPipingMembers();
		/// <summary>
		/// Built-up sections are listed here; AddBuiltUpSection and FindBuiltUpSection come at the
		/// end of the interface.
		/// </summary>
		[ComVisible(true)]
		IList_IIsmBuiltUpSection_ GetBuiltUpSections();
		[ComVisible(true)]
		IIsmBuiltUpSectionComponent FindBuiltUpSectionComponent(string id);
		[ComVisible(true)]
		IList_IIsmBuiltUpSectionComponent_ GetBuiltUpSectionComponents();
		[ComVisible(true)]
		IIsmVaryingSection AddVaryingSection(string id);
		[ComVisible(true)]
		IIsmVaryingSection FindVaryingSection(string id);
		[ComVisible(true)]
		IList_IIsmVaryingSection_ GetVaryingSections();
		[ComVisible(true)]
		IIsmVaryingSectionSegment FindVaryingSectionSegment(string id);
		[ComVisible(true)]
		IList_IIsmVaryingSectionSegment_ GetVaryingSectionSegments();
		/// <summary>
		/// The three tolerances set how much distance, thickness and angle may differ for sections
		/// to be made shadow-compatible.
		/// </summary>
		[ComVisible(true)]
		void MakeSectionsShadowModelCompatible(double distanceTolerance, double thicknessTolerance, double angleTolerance);
		/// <summary>
		/// Members and grids reference stories, so RemoveUnusedStories only takes out stories that
		/// nothing references.
		/// </summary>
		[ComVisible(true)]
		IIsmStory AddStory(string id);
		[ComVisible(true)]
		IIsmStory FindStory(string id);
		[ComVisible(true)]
		IList_IIsmStory_ GetStories();
		/// <summary>
		/// Curve and surface members are each added, found and listed by id.
		/// </summary>
		[ComVisible(true)]
		IIsmCurveMember AddCurveMember(string id);
		[ComVisible(true)]
		IIsmCurveMember FindCurveMember(string id);
		[ComVisible(true)]
		IList_IIsmCurveMember_ GetCurveMembers();
		[ComVisible(true)]
		IIsmSurfaceMember AddSurfaceMember(string id);
		[ComVisible(true)]
		IIsmSurfaceMember FindSurfaceMember(string id);
		[ComVisible(true)]
		IList_IIsmSurfaceMember_ GetSurfaceMembers();
		/// <summary>
		/// Openings and modifiers can only be found and listed here.
		/// </summary>
		[ComVisible(true)]
		IIsmSurfaceMemberOpening FindSurfaceMemberOpening(string id);
		[ComVisible(true)]
		IList_IIsmSurfaceMemberOpening_ GetSurfaceMemberOpenings();
		[ComVisible(true)]
		IIsmSurfaceMemberModifier FindSurfaceMemberModifier(string id);
		[ComVisible(true)]
		IList_IIsmSurfaceMemberModifier_ GetSurfaceMemberModifiers();
		/// <summary>
		/// Loads are created through the returned load case, not through the model.
		/// </summary>
		[ComVisible(true)]
		IIsmLoadCase AddLoadCase(string id);
		[ComVisible(true)]
		IIsmLoadCase FindLoadCase(string id);
		[ComVisible(true)]
		IList_IIsmLoadCase_ GetLoadCases();
		/// <summary>
		/// Every member load can be found model-wide by id, whichever case owns it.
		/// </summary>
		[ComVisible(true)]
		IIsmPointForceMemberLoad FindPointForceMemberLoad(string id);
		[ComVisible(true)]
		IList_IIsmPointForceMemberLoad_ GetPointForceMemberLoads();
		[ComVisible(true)]
		IIsmCurveForceMemberLoad FindCurveForceMemberLoad(string id);
		[ComVisible(true)]
		IList_IIsmCurveForceMemberLoad_ GetCurveForceMemberLoads();
		[ComVisible(true)]
		IIsmSurfaceForceMemberLoad FindSurfaceForceMemberLoad(string id);
		[ComVisible(true)]
		IList_IIsmSurfaceForceMemberLoad_ GetSurfaceForceMemberLoads();
		[ComVisible(true)]
		IIsmProxy AddProxy(string id);
		[ComVisible(true)]
		IIsmProxy FindProxy(string id);
		[ComVisible(true)]
		IList_IIsmProxy_ GetProxies();
		[ComVisible(true)]
		IIsmRebarMaterial AddRebarMaterial(string id);
		[ComVisible(true)]
		IIsmRebarMaterial FindRebarMaterial(string id);
		[ComVisible(true)]
		IList_IIsmRebarMaterial_ GetRebarMaterials();
		[ComVisible(true)]
		IIsmRebarCage AddRebarCage(string id);
		[ComVisible(true)]
		IIsmRebarCage FindRebarCage(string id);
		[ComVisible(true)]
		IList_IIsmRebarCage_ GetRebarCages();
		/// <summary>
		/// Each grid kind has its own add method, and its grid lines can be found and listed
		/// model-wide.
		/// </summary>
		[ComVisible(true)]
		IIsmCartesianGrid AddCartesianGrid(string id);
		[ComVisible(true)]
		IIsmCartesianGrid FindCartesianGrid(string id);
		[ComVisible(true)]
		IList_IIsmCartesianGrid_ GetCartesianGrids();
		[ComVisible(true)]
		IIsmCartesianGridLine FindCartesianGridLine(string id);
		[ComVisible(true)]
		IList_IIsmCartesianGridLine_ GetCartesianGridLines();
		[ComVisible(true)]
		IIsmRadialGrid AddRadialGrid(string id);
		[ComVisible(true)]
		IIsmRadialGrid FindRadialGrid(string id);
		[ComVisible(true)]
		IList_IIsmRadialGrid_ GetRadialGrids();
		[ComVisible(true)]
		IIsmRadialGridLine FindRadialGridLine(string id);
		[ComVisible(true)]
		IList_IIsmRadialGridLine_ GetRadialGridLines();
		[ComVisible(true)]
		IIsmCircularGridLine FindCircularGridLine(string id);
		[ComVisible(true)]
		IList_IIsmCircularGridLine_ GetCircularGridLines();
		[ComVisible(true)]
		IIsmCustomGrid AddCustomGrid(string id);
		[ComVisible(true)]
		IIsmCustomGrid FindCustomGrid(string id);
		[ComVisible(true)]
		IList_IIsmCustomGrid_ GetCustomGrids();
		[ComVisible(true)]
		IIsmCustomGridLine FindCustomGridLine(string id);
		[ComVisible(true)]
		IList_IIsmCustomGridLine_ GetCustomGridLines();
		[ComVisible(true)]
		IIsmShearStudZone FindShearStudZone(string id);
		[ComVisible(true)]
		IList_IIsmShearStudZone_ GetShearStudZones();
		/// <summary>
		/// Decks and joists follow the same pattern of add, find and list by id.
		/// </summary>
		[ComVisible(true)]
		IIsmCompositeDeck AddCompositeDeck(string id);
		[ComVisible(true)]
		IIsmCompositeDeck FindCompositeDeck(string id);
		[ComVisible(true)]
		IList_IIsmCompositeDeck_ GetCompositeDecks();
		[ComVisible(true)]
		IIsmSineWaveSteelDeck AddSineWaveSteelDeck(string id);
		[ComVisible(true)]
		IIsmSineWaveSteelDeck FindSineWaveSteelDeck(string id);
		[ComVisible(true)]
		IList_IIsmSineWaveSteelDeck_ GetSineWaveSteelDecks();
		[ComVisible(true)]
		IIsmStandardSteelDeck AddStandardSteelDeck(string id);
		[ComVisible(true)]
		IIsmStandardSteelDeck FindStandardSteelDeck(string id);
		[ComVisible(true)]
		IList_IIsmStandardSteelDeck_ GetStandardSteelDecks();
		[ComVisible(true)]
		IIsmCustomSteelDeck AddCustomSteelDeck(string id);
		[ComVisible(true)]
		IIsmCustomSteelDeck FindCustomSteelDeck(string id);
		[ComVisible(true)]
		IList_IIsmCustomSteelDeck_ GetCustomSteelDecks();
		/// <summary>
		/// The table steel deck methods mirror the joist ones, with a thickness value added to each
		/// query.
		/// </summary>
		[ComVisible(true)]
		CalteRio.IList_string_ AvailableTableSteelDeckOrganizations();
		[ComVisible(true)]
		CalteRio.IList_string_ AvailableTableSteelDeckRevisions(string organization);
		[ComVisible(true)]
		CalteRio.IList_string_ AvailableTableSteelDeckProfiles(string organization, string revision);
		[ComVisible(true)]
		CalteRio.IList_double_ AvailableTableSteelDeckThicknesses(string organization, string revision, string profile);
		/// <summary>
		/// The ref parameters, including thickness, may be rewritten to the first valid choice.
		/// Read them back after the call.
		/// </summary>
		[ComVisible(true)]
		bool IsTableSteelDeckSupported(ref string organization, ref string revision, ref string profile, ref double thickness);
		[ComVisible(true)]
		bool IsTableSteelDeckSupported(ref string organization, ref string profile, ref double thickness);
		[ComVisible(true)]
		IIsmTableSteelDeck AddTableSteelDeck(string organization, string revision, string profile, double thickness);
		[ComVisible(true)]
		IIsmTableSteelDeck AddTableSteelDeck(string organization, string profile, double thickness);
		/// <summary>
		/// Check this before AddShadowTableSteelDeck, because the parent model's tables limit what
		/// the shadow accepts.
		/// </summary>
		[ComVisible(true)]
		bool IsShadowTableSteelDeckSupported(string profile, double thickness);
		[ComVisible(true)]
		IIsmTableSteelDeck AddShadowTableSteelDeck(string profile, double thickness);
		[ComVisible(true)]
		IIsmTableSteelDeck FindTableSteelDeck(string id);
		[ComVisible(true)]
		IList_IIsmTableSteelDeck_ GetTableSteelDecks();
		[ComVisible(true)]
		IIsmParallelChordSteelJoist AddParallelChordSteelJoist(string id);
		[ComVisible(true)]
		IIsmParallelChordSteelJoist FindParallelChordSteelJoist(string id);
		/// <summary>
		/// EquivalentTo gives only true or false, while DifferencesFrom returns text describing the
		/// differences.
		/// </summary>
		[ComVisible(true)]
		bool EquivalentTo(IIsmModel otherModel);
		[ComVisible(true)]
		string DifferencesFrom(IIsmModel otherModel);
		/// <summary>
		/// The check names in skipChecks are left out of the standards check; the result is a list
		/// of errors.
		/// </summary>
		[ComVisible(true)]
		IList_IIsmStandardsError_ StandardsCheck(CalteRio.IEnumerable_string_ skipChecks);
		/// <summary>
		/// The filter class is loaded from a DLL path by class name and initialised with
		/// filterInitializer before it filters the shadow model.
		/// </summary>
		[ComVisible(true)]
		void LoadShadowModel(string repositoryPath, string filterDllPath, string filterClassName, string filterInitializer);
		/// <summary>
		/// Clearing the shadow model also makes the shadow-aware lookups return nothing from it.
		/// </summary>
		[ComVisible(true)]
		void ClearShadowModel();
		[ComVisible(true)]
		void ClearAllCustomProperties();
		/// <summary>
		/// Passing a null type returns objects of every type.
		/// </summary>
		[ComVisible(true)]
		IList_IIsmObject_ GetObjects(INullableIsmObjectType ismType);
		[ComVisible(true)]
		IIsmObject AddObject(IsmObjectType ismType, string id);
		/// <summary>
		/// Removal can leave unused nodes or materials behind, which the RemoveUnused methods below
		/// clean up.
		/// </summary>
		[ComVisible(true)]
		void RemoveObject(IIsmObject ismObject);
		[ComVisible(true)]
		void RemoveAllObjectsOfType(IsmObjectType ismType);
		[ComVisible(true)]
		IIsmObject FindObject(string id);
		[ComVisible(true)]
		IList_IIsmObject_ GetObjects();
		/// <summary>
		/// RemoveNodes drops every node, while RemoveUnusedNodes keeps the nodes that members still
		/// share.
		/// </summary>
		[ComVisible(true)]
		void RemoveNodes();
		/// <summary>
		/// connectivityTolerance decides which ends count as touching, and nodeMergingTolerance
		/// which nodes merge. Returns the affected nodes.
		/// </summary>
		[ComVisible(true)]
		IList_IIsmNode_ FixNodes(double connectivityTolerance, double nodeMergingTolerance, double nodeMemberSeparationFactor);
		[ComVisible(true)]
		IList_IIsmNode_ AddMissingNodes(double connectivityTolerance, double nodeMergingTolerance);
		[ComVisible(true)]
		void RemoveBadNodes(double connectivityTolerance, double nodeMemberSeparationFactor);
		/// <summary>
		/// Only nodes in the given moveableNodes list are moved.
		/// </summary>
		[ComVisible(true)]
		void MoveNodesIntoSimplifiedPlanes(IList_IIsmNode_ moveableNodes, double planeTolerance, double nodeMergingTolerance);
		[ComVisible(true)]
		void AlignNodes(IList_IIsmNode_ moveableNodes, bool considerCurveMembers, bool considerSurfaceMembers);
		[ComVisible(true)]
		void MergeNearbyNodes(IList_IIsmNode_ mergeableNodes, double tolerance);
		/// <summary>
		/// Converts the whole model in place, unlike the line and half-space methods, which return
		/// copies.
		/// </summary>
		[ComVisible(true)]
		void ToGlobalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
		[ComVisible(true)]
		void ToLocalCoordinates(IIsmCoordinateSystem3D localCoordinateSystem);
		/// <summary>
		/// The bool result reports whether the update succeeded.
		/// </summary>
		[ComVisible(true)]
		bool UpdateModel();
		[ComVisible(true)]
		void RemoveUnusedAluminums();
		[ComVisible(true)]
		void RemoveUnusedConcretes();
		[ComVisible(true)]
		void RemoveUnusedMasonries();
		[ComVisible(true)]
		void RemoveUnusedOtherMaterials();
		[ComVisible(true)]
		void RemoveUnusedSteels();
		[ComVisible(true)]
		void RemoveUnusedTimbers();
		/// <summary>
		/// Covers every material kind, so the per-kind calls above are not needed as well.
		/// </summary>
		[ComVisible(true)]
		void RemoveUnusedMaterials();
		[ComVisible(true)]
		void RemoveUnusedNodes();
		[ComVisible(true)]
		void RemoveUnusedStories();
		[ComVisible(true)]
		void RemoveUnusedLoadCases();
		[ComVisible(true)]
		void RemoveUnusedTableSections();
		[ComVisible(true)]
		void RemoveUnusedParametricSections();
		[ComVisible(true)]
		void RemoveUnusedCustomSections();
		[ComVisible(true)]
		void RemoveUnusedVaryingSections();
		[ComVisible(true)]
		void RemoveUnusedBuiltUpSections();
		/// <summary>
		/// Covers every section kind, as the per-kind methods above do one at a time.
		/// </summary>
		[ComVisible(true)]
		void RemoveUnusedSections();
		[ComVisible(true)]
		void RemoveUnusedRebarMaterials();
		[ComVisible(true)]
		void RemoveUnusedTableSteelDecks();
		[ComVisible(true)]
		void RemoveUnusedCustomSteelDecks();
		/// <summary>
		/// Covers table and custom steel decks together.
		/// </summary>
		[ComVisible(true)]
		void RemoveUnusedSteelDecks();
		[ComVisible(true)]
		void RemoveUnusedCompositeDecks();
		[ComVisible(true)]
		void RemoveUnusedTableSteelJoists();
		/// <summary>
		/// Covers table steel joists and the other joist kinds together.
		/// </summary>
		[ComVisible(true)]
		void RemoveUnusedSteelJoists();
		/// <summary>
		/// Materials must be referenced by a member or feature to survive the RemoveUnused calls.
		/// </summary>
		[ComVisible(true)]
		IIsmAluminum AddAluminum(string id);
		[ComVisible(true)]
		IIsmAluminum FindAluminum(string id);
		[ComVisible(true)]
		IList_IIsmAluminum_ GetAluminums();
		[ComVisible(true)]
		IIsmConcrete AddConcrete(string id);
		[ComVisible(true)]
		IIsmConcrete FindConcrete(string id);
		[ComVisible(true)]
		IList_IIsmConcrete_ GetConcretes();
		[ComVisible(true)]
		IIsmMasonry AddMasonry(string id);
		[ComVisible(true)]
		IIsmMasonry FindMasonry(string id);
		[ComVisible(true)]
		IList_IIsmMasonry_ GetMasonries();
		[ComVisible(true)]
		IIsmSteel AddSteel(string id);
		[ComVisible(true)]
		IIsmSteel FindSteel(string id);
		[ComVisible(true)]
		IList_IIsmSteel_ GetSteels();
		[ComVisible(true)]
		IIsmTimber AddTimber(string id);
		[ComVisible(true)]
		IIsmTimber FindTimber(string id);
		[ComVisible(true)]
		IList_IIsmTimber_ GetTimbers();
		[ComVisible(true)]
		IIsmOtherMaterial AddOtherMaterial(string id);
		[ComVisible(true)]
		IIsmOtherMaterial FindOtherMaterial(string id);
		[ComVisible(true)]
		IList_IIsmOtherMaterial_ GetOtherMaterials();
		/// <summary>
		/// The shape kind is fixed when the section is created.
		/// </summary>
		[ComVisible(true)]
		IIsmParametricSection AddParametricSection(string id, IsmParametricShapeKind shapeKind);
		[ComVisible(true)]
		IIsmParametricSection FindParametricSection(string id);
		[ComVisible(true)]
		IList_IIsmParametricSection_ GetParametricSections();

		/// <summary>
		/// Returns a list of built in table section standards organizations available on this computer.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		CalteRio.IList_string_ AvailableTableSectionStandardsOrganizations();

		/// <summary>
		/// Returns a list of available table sections in a standards organization/revision/maufacturer
		/// a combinations.
		/// </summary>
		/// <param name="standardsOrganization"> 1) Standards organization.</param>
		/// <param name="revision"> 2) Revision.</param>
		/// <param name="manufacturer"> 3) Manufacturer.</param>
		/// <returns></returns>
		[ComVisible(true)]
		CalteRio.IList_string_ AvailableTableSections(string standardsOrganization, string revision, string manufacturer);

		/// <summary>
		/// Returns the standardized name of a table section based on organization,
		/// name, and modeler settings.
		/// </summary>
		/// <param name="standardsOrganization">1) Standards organization.</param>
		/// <param name="revision">  2) Revision.</param>
		/// <param name="manufacturer">  3) Manufacturer.</param>
		/// <param name="sectionName">  4) Section name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		string GetStandardTableSectionName(string standardsOrganization, string revision, string manufacturer, string sectionName);

		/// <summary>
		/// Returns true if an table section is supported by this simmax installation.
		/// </summary>
		/// <param name="standardsOrganization">1) Standards organization. </param>
		/// <param name="revision"> 2) Revision.</param>
		/// <param name="manufacturer"> 3) Manufacturer.</param>
		/// <param name="sectionName"> 4) Section name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		bool IsTableSectionSupported(string standardsOrganization, string revision, string manufacturer, string sectionName);

		/// <summary>
		/// Returns true if a default table section type is supported by this
		/// ISM SimMax library installation.
		/// </summary>
		/// <param name="standardsOrganization">1) Standards organization. </param>
		/// <param name="sectionName">2) Section name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		bool IsTableSectionSupported(string standardsOrganization, string sectionName);

		/// <summary>
		/// Determines if a table section can be added to this model (either any shadow, and
		/// for real models not using that standards library). Calling this method instead
		/// of addTableSection suppresses an error message dialog about this situation from
		/// displaying during Ism modeler execution.
		/// </summary>
		/// <param name="standardsOrganization">1) Standards organization.</param>
		/// <param name="revision">  2) Revision.</param>
		/// <param name="manufacturer">  3) Manufacturer.</param>
		/// <param name="sectionName">  4) Section name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmTableSection AddTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName);

		/// <summary>
		/// Adds the default table section to the model with a specified name. The errors that
		/// could occur with this method are:
		/// 
		/// ISM_E_ID_NOT_SUPPORTED_NET: Will occur that sectionName is not a default table revision's section name.
		///	ISM_E_ID_ALREADY_IN_USE: The shadow model's parent model's standards organization 
		/// is not the default.
		/// </summary>
		/// <param name="standardsOrganization">1) Standards organization.</param>
		/// <param name="sectionName">2) Section name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmTableSection AddTableSection(string standardsOrganization, string sectionName);

		/// <summary>
		/// Returns true if an ism widget with a certain id can be added to the shadow model. Shadow models
		/// are built upon parent models with identical table section standards library settings. This bahavior
		/// causes some id's to not be supported based on the potential that they could cause an inconsistency
		/// with the parent model at analysis time.
		/// </summary>
		/// <param name="sectionName"></param>
		/// <returns></returns>

    	[ComVisible(true)]
		bool IsShadowTableSectionSupported(string sectionName);

		/// <summary>
		/// Adds the default shadow table section to the shadow model with the specified name. 
		/// The errors that could occur with this method are:
		///  
		/// ISM_E_ID_NOT_SUPPORTED_NET: Will occur that sectionName is not a default table revision's section name.
		/// ISM_E_ID_ALREADY_IN_USE: This shadow model's parent model's standards organization 
		/// is not the default.
		/// </summary>
		/// <param name="sectionName">1) Section name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmTableSection AddShadowTableSection(string sectionName);

		/// <summary>
		///  Attempts to find a ISM Widget table section in this model by interrogating
		///	the table section factory class. This will also work for shadow model wrappers
		///	which will provide wrappers on extension widgets only if the model itself does not
		///	have a matching id.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>

		[ComVisible(true)]
		IIsmTableSection FindTableSection(string id);

		/// <summary>
		/// Attempts to find a ISM Widget table section in this model by interrogating
		/// the table section factory class. This will also work for shadow model wrappers
		/// which will provide wrappers on extension widgets only if the model itself does not
		/// have a matching id.
		/// </summary>
		/// <param name="standardsOrganization">1) Standards organization.</param>
		/// <param name="revision">  2) Revision.</param>
		/// <param name="manufacturer">  3) Manufaturer.</param>
		/// <param name="sectionName">4) Section name.</param>
		/// <returns></returns>
		[ComVisible(true)]
		IIsmTableSection FindTableSection(string standardsOrganization, string revision, string manufacturer, string sectionName);

		/// <summary>
		/// Retrieves a list of the all the table section widgets in this model.
		/// </summary>
		/// <returns></returns>
		[ComVisible(true)]
		IList_IIsmTableSection_ GetTableSections();
		/// <summary>
		/// Custom and built-up sections are added, found and listed by id.
		/// </summary>
		[ComVisible(true)]
		IIsmCustomSection AddCustomSection(string id);
		[ComVisible(true)]
		IIsmCustomSection FindCustomSection(string id);
		[ComVisible(true)]
		IList_IIsmCustomSection_ GetCustomSections();
		[ComVisible(true)]
		IIsmBuiltUpSection AddBuiltUpSection(string id);
		[ComVisible(true)]
		IIsmBuiltUpSection FindBuiltUpSection(string id);
	}
}
