/*
 * Exposes the ISM 7.0 library's static entry points and its property-name constants to COM clients
 * as instance members, and wraps an object array for the CalteRio namespace. IsmEntryPoint
 * forwards each version query, installation call and startup call straight to the library's static
 * IsmEntryPoint, adding only the wrapping of the returned API object. IsmPropName turns a fixed
 * set of property names into read-only string properties and passes through the library's own full
 * list of names. None of the three classes keeps state beyond CObject_Array's single array, so no
 * call order is required between their members.
 */
using System;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_7_0;
namespace ValleDor {
	/// <summary>
	/// A COM-creatable facade over the library's static IsmEntryPoint. The ProgId and the fixed
	/// Guid give COM clients a stable name and class id to create it by. AutoDual exposes every
	/// public member through a generated dual interface, so adding, removing or reordering members
	/// changes that interface's layout for early-bound clients.
	/// </summary>
	[System.Runtime.InteropServices.ProgId("IsmEntryPoint")]
	[System.Runtime.InteropServices.Guid("EE84EEBF-C90D-48AA-B497-154270976DC3")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class IsmEntryPoint {
		/// <summary>
		/// Read from the library's static ApiMajorVersion on every access. This class has no
		/// fields, so no value is cached here and nothing needs initializing first.
		/// </summary>
		public int ApiMajorVersion {
			get {
				return Bentley.Structural.Ism.Api_7_0.IsmEntryPoint.ApiMajorVersion;
			}
		}

		/// <summary>
		/// Like ApiMajorVersion, forwarded on each read from the library's static member with no
		/// caching.
		/// </summary>
		public int ApiMinorVersion {
			get {
				return Bentley.Structural.Ism.Api_7_0.IsmEntryPoint.ApiMinorVersion;
			}
		}

		/// <summary>
		/// Returns the library's bool unchanged. CheckIsmInstallation below forwards to a different
		/// library call and returns nothing, so only this method gives the caller a value to test.
		/// </summary>
		public bool IsIsmInstalled() {
			return Bentley.Structural.Ism.Api_7_0.IsmEntryPoint.IsIsmInstalled();
		}

		/// <summary>
		/// Forwards with no handling of its own, so any exception the library call throws
		/// propagates to the caller. Across COM, an exception surfaces as a failure HRESULT.
		/// </summary>
		public void CheckIsmInstallation() {
			Bentley.Structural.Ism.Api_7_0.IsmEntryPoint.CheckIsmInstallation();
		}

		/// <summary>
		/// Every call builds a new CIIsmApi around whatever the library returns. Two calls
		/// therefore give two distinct wrapper objects, even if the library hands back the same
		/// instance both times.
		/// </summary>
		public IIsmApi GetIsmApi() {
			Bentley.Structural.Ism.Api_7_0.IIsmApi returnVal = Bentley.Structural.Ism.Api_7_0.IsmEntryPoint.GetIsmApi();
			// The cast to object forces a plain reference comparison, bypassing any == operator
			// the type might define. A null result is returned as null rather than wrapped, so
			// callers must test the result before using it.
			if ((object)returnVal == null) {
				return null;
			}
			return new CIIsmApi(returnVal);
		}

		/// <summary>
		/// Passes applicationName through exactly as given, including null or an empty string. Any
		/// checking of the name is left to the library call.
		/// </summary>
		public void BackgroundStartup(string applicationName) {
			Bentley.Structural.Ism.Api_7_0.IsmEntryPoint.BackgroundStartup(applicationName);
		}

	}

	/// <summary>
	/// A COM-creatable holder of property-name constants. Each property returns a string literal
	/// spelled exactly like its own member name, so a COM client reads the names through ordinary
	/// property gets. The Guid and ProgId fix its COM identity, and AutoDual exposes every getter
	/// through a generated dual interface.
	/// </summary>
	[System.Runtime.InteropServices.Guid("F9ADC541-9DC9-4CFB-B933-C3ACF7422CE5")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[System.Runtime.InteropServices.ProgId("IsmPropName")]
	public class IsmPropName {
		/// <summary>
		/// Each getter returns a literal, and C# interns literals, so every read of the same
		/// property yields the same string instance. There is no backing field, so reads have no
		/// side effects and can be made in any order.
		/// </summary>
		public string ActuatorLength {
			get {
				return "ActuatorLength";
			}
		}

		public string ActuatorWeight {
			get {
				return "ActuatorWeight";
			}
		}

		public string AnalysisKind {
			get {
				return "AnalysisKind";
			}
		}

		public string Angle {
			get {
				return "Angle";
			}
		}

		public string Area {
			get {
				return "Area";
			}
		}

		public string AssignedToSubStructures {
			get {
				return "AssignedToSubStructures";
			}
		}

		public string AttachmentId {
			get {
				return "AttachmentId";
			}
		}

		public string AutoArea {
			get {
				return "AutoArea";
			}
		}

		/// <summary>
		/// The Auto-prefixed names are separate strings from their plain counterparts, for example
		/// AutoLength versus Length. Code that matches these names must compare whole strings,
		/// since a suffix test for "Length" would also match AutoLength, BarLength and others.
		/// </summary>
		public string AutoBarCount {
			get {
				return "AutoBarCount";
			}
		}

		public string AutoDetailedLength {
			get {
				return "AutoDetailedLength";
			}
		}

		public string AutoLayoutLength {
			get {
				return "AutoLayoutLength";
			}
		}

		public string AutoLength {
			get {
				return "AutoLength";
			}
		}

		public string AutoGroupBarWeight {
			get {
				return "AutoGroupBarWeight";
			}
		}

		public string AutoVolume {
			get {
				return "AutoVolume";
			}
		}

		public string AutoWeight {
			get {
				return "AutoWeight";
			}
		}

		public string AxialBehavior {
			get {
				return "AxialBehavior";
			}
		}

		/// <summary>
		/// AxisGroup and AxisGroups differ only by the trailing s, as do EndHookDirection and
		/// EndHookDirections. Picking the singular or plural member therefore selects a different
		/// string.
		/// </summary>
		public string AxisGroup {
			get {
				return "AxisGroup";
			}
		}

		public string AxisGroups {
			get {
				return "AxisGroups";
			}
		}

		public string BarCount {
			get {
				return "BarCount";
			}
		}

		public string BarDirection {
			get {
				return "BarDirection";
			}
		}

		public string BarLength {
			get {
				return "BarLength";
			}
		}

		public string BarPositions {
			get {
				return "BarPositions";
			}
		}

		public string Bars {
			get {
				return "Bars";
			}
		}

		public string BarShape {
			get {
				return "BarShape";
			}
		}

		public string BarSpacing {
			get {
				return "BarSpacing";
			}
		}

		public string BarsPerLayer {
			get {
				return "BarsPerLayer";
			}
		}

		public string Bearing {
			get {
				return "Bearing";
			}
		}

		public string BendingBehavior {
			get {
				return "BendingBehavior";
			}
		}

		public string BendType {
			get {
				return "BendType";
			}
		}

		public string BoltNutWeight {
			get {
				return "BoltNutWeight";
			}
		}

		public string BottomBarCount {
			get {
				return "BottomBarCount";
			}
		}

		public string BottomHorizontalWidth {
			get {
				return "BottomHorizontalWidth";
			}
		}

		public string Boundaries {
			get {
				return "Boundaries";
			}
		}

		public string BuiltUpSection {
			get {
				return "BuiltUpSection";
			}
		}

		public string Cage {
			get {
				return "Cage";
			}
		}

		public string Camber {
			get {
				return "Camber";
			}
		}

		public string CatalogName {
			get {
				return "CatalogName";
			}
		}

		public string CircularStiffness {
			get {
				return "CircularStiffness";
			}
		}

		public string Coating {
			get {
				return "Coating";
			}
		}

		public string Components {
			get {
				return "Components";
			}
		}

		public string ComponentWeight {
			get {
				return "ComponentWeight";
			}
		}

		public string CompressiveStrength {
			get {
				return "CompressiveStrength";
			}
		}

		public string CompressiveStrengthTest {
			get {
				return "CompressiveStrengthTest";
			}
		}

		public string Concrete {
			get {
				return "Concrete";
			}
		}

		public string ConsiderMemberOpenings {
			get {
				return "ConsiderMemberOpenings";
			}
		}

		public string Coordinate {
			get {
				return "Coordinate";
			}
		}

		public string CornerBarCount {
			get {
				return "CornerBarCount";
			}
		}

		public string CustomBendRadii {
			get {
				return "CustomBendRadii";
			}
		}

		public string CustomEndHookExtension {
			get {
				return "CustomEndHookExtension";
			}
		}

		public string CustomEndHookRadius {
			get {
				return "CustomEndHookRadius";
			}
		}

		public string CustomStartHookExtension {
			get {
				return "CustomStartHookExtension";
			}
		}

		public string CustomStartHookRadius {
			get {
				return "CustomStartHookRadius";
			}
		}

		public string CustomProperties {
			get {
				return "CustomProperties";
			}
		}

		public string Description {
			get {
				return "Description";
			}
		}

		public string DetailingCode {
			get {
				return "DetailingCode";
			}
		}

		public string DiagonalWidth {
			get {
				return "DiagonalWidth";
			}
		}

		public string Depth {
			get {
				return "Depth";
			}
		}

		public string DesignMethod {
			get {
				return "DesignMethod";
			}
		}

		public string Diameter {
			get {
				return "Diameter";
			}
		}

		public string Direction {
			get {
				return "Direction";
			}
		}

		public string ElasticModulus {
			get {
				return "ElasticModulus";
			}
		}

		public string ElasticModulusCalc {
			get {
				return "ElasticModulusCalc";
			}
		}

		public string EndAndSideCover {
			get {
				return "EndAndSideCover";
			}
		}

		/// <summary>
		/// Most Start names have an End counterpart elsewhere in the list, such as
		/// StartBranchingType with EndBranchingType and StartBubbleOffset with EndBubbleOffset.
		/// EndDiameter and EndNominalDiameter have no Start counterpart here. Each pair is declared
		/// in two separate places, so adding one side does not add the other.
		/// </summary>
		public string EndBranchingType {
			get {
				return "EndBranchingType";
			}
		}

		public string EndBubble {
			get {
				return "EndBubble";
			}
		}

		public string EndBubbleOffset {
			get {
				return "EndBubbleOffset";
			}
		}

		public string EndDiameter {
			get {
				return "EndDiameter";
			}
		}

		public string EndHook {
			get {
				return "EndHook";
			}
		}

		public string EndHookDirection {
			get {
				return "EndHookDirection";
			}
		}

		public string EndHookDirections {
			get {
				return "EndHookDirections";
			}
		}

		public string EndNominalDiameter {
			get {
				return "EndNominalDiameter";
			}
		}

		public string EndPoint {
			get {
				return "EndPoint";
			}
		}

		public string EndSection {
			get {
				return "EndSection";
			}
		}

		public string Features {
			get {
				return "Features";
			}
		}

		/// <summary>
		/// The three FirstLoad names have matching plain names in the list (CompressiveStrength,
		/// SpecifiedElasticModulus, SpecifiedTensileStrength). Each variant is its own distinct
		/// string.
		/// </summary>
		public string FirstLoadCompressiveStrength {
			get {
				return "FirstLoadCompressiveStrength";
			}
		}

		public string FirstLoadSpecifiedElasticModulus {
			get {
				return "FirstLoadSpecifiedElasticModulus";
			}
		}

		public string FirstLoadSpecifiedTensileStrength {
			get {
				return "FirstLoadSpecifiedTensileStrength";
			}
		}

		public string FlangeThickness {
			get {
				return "FlangeThickness";
			}
		}

		public string FlangeType {
			get {
				return "FlangeType";
			}
		}

		public string FlangeWidth {
			get {
				return "FlangeWidth";
			}
		}

		public string FlexibilityMethod {
			get {
				return "FlexibilityMethod";
			}
		}

		public string Force {
			get {
				return "Force";
			}
		}

		/// <summary>
		/// Force0, Force1 and Force2 carry their digit inside the literal itself; for example,
		/// Force1 returns the six characters "Force1". No index arithmetic builds these names.
		/// Moment0 to Moment2 and ReferencePoint0 to ReferencePoint2 follow the same pattern.
		/// </summary>
		public string Force0 {
			get {
				return "Force0";
			}
		}

		public string Force1 {
			get {
				return "Force1";
			}
		}

		public string Force2 {
			get {
				return "Force2";
			}
		}

		public string FrictionCoefficient {
			get {
				return "FrictionCoefficient";
			}
		}

		public string GapBackward {
			get {
				return "GapBackward";
			}
		}

		public string GapDown {
			get {
				return "GapDown";
			}
		}

		public string GapForward {
			get {
				return "GapForward";
			}
		}

		public string GapLeft {
			get {
				return "GapLeft";
			}
		}

		public string GapRight {
			get {
				return "GapRight";
			}
		}

		public string GapType {
			get {
				return "GapType";
			}
		}

		public string GapUp {
			get {
				return "GapUp";
			}
		}

		public string Grid {
			get {
				return "Grid";
			}
		}

		public string Grids {
			get {
				return "Grids";
			}
		}

		public string GridLineKind {
			get {
				return "GridLineKind";
			}
		}

		public string GridLines {
			get {
				return "GridLines";
			}
		}

		public string HangerCount {
			get {
				return "HangerCount";
			}
		}

		public string HasActuator {
			get {
				return "HasActuator";
			}
		}

		public string IncludesSelfWeightLoads {
			get {
				return "IncludesSelfWeightLoads";
			}
		}

		public string InPlaneStressIntensificationFactor {
			get {
				return "InPlaneStressIntensificationFactor";
			}
		}

		/// <summary>
		/// Id comes after InPlaneStressIntensificationFactor and Depth after DiagonalWidth, so the
		/// list is not strictly alphabetical. Under AutoDual the declaration order, not
		/// alphabetical order, fixes each member's slot in the dual interface. Moving a member to
		/// sort the list would shift the slots that early-bound clients rely on.
		/// </summary>
		public string Id {
			get {
				return "Id";
			}
		}

		public string Index {
			get {
				return "Index";
			}
		}

		public string IsConnectedToGround {
			get {
				return "IsConnectedToGround";
			}
		}

		public string IsDesigned {
			get {
				return "IsDesigned";
			}
		}

		public string IsMajor {
			get {
				return "IsMajor";
			}
		}

		public string IsNodalLoad {
			get {
				return "IsNodalLoad";
			}
		}

		public string IsRigid {
			get {
				return "IsRigid";
			}
		}

		public string JoistName {
			get {
				return "JoistName";
			}
		}

		public string JointStressIntensificationFactor {
			get {
				return "JointStressIntensificationFactor";
			}
		}

		public string JointType {
			get {
				return "JointType";
			}
		}

		public string LayerCount {
			get {
				return "LayerCount";
			}
		}

		public string LayoutBoundary {
			get {
				return "LayoutBoundary";
			}
		}

		public string LayoutDirection {
			get {
				return "LayoutDirection";
			}
		}

		public string LayoutPath {
			get {
				return "LayoutPath";
			}
		}

		public string LayoutPoint {
			get {
				return "LayoutPoint";
			}
		}

		public string LeftBarCount {
			get {
				return "LeftBarCount";
			}
		}

		public string Length {
			get {
				return "Length";
			}
		}

		public string LipLength {
			get {
				return "LipLength";
			}
		}

		public string LoadCase {
			get {
				return "LoadCase";
			}
		}

		public string LoadCause {
			get {
				return "LoadCause";
			}
		}

		public string LoadKind {
			get {
				return "LoadKind";
			}
		}

		public string LoadResistance {
			get {
				return "LoadResistance";
			}
		}

		/// <summary>
		/// IsReaction sits between LoadResistance and Load rather than with the other Is names. As
		/// with every member here, it can only be moved by also changing the interface layout.
		/// </summary>
		public string IsReaction {
			get {
				return "IsReaction";
			}
		}

		public string Load {
			get {
				return "Load";
			}
		}

		public string Loads {
			get {
				return "Loads";
			}
		}

		public string LoadVariationRatio {
			get {
				return "LoadVariationRatio";
			}
		}

		public string Location {
			get {
				return "Location";
			}
		}

		public string LongitudinalStiffness {
			get {
				return "LongitudinalStiffness";
			}
		}

		public string Manufacturer {
			get {
				return "Manufacturer";
			}
		}

		public string Material {
			get {
				return "Material";
			}
		}

		public string MaximumAngle {
			get {
				return "MaximumAngle";
			}
		}

		public string MaximumExtent {
			get {
				return "MaximumExtent";
			}
		}

		public string MaximumRadius {
			get {
				return "MaximumRadius";
			}
		}

		public string MaximumVerticalTravelRange {
			get {
				return "MaximumVerticalTravelRange";
			}
		}

		public string Member {
			get {
				return "Member";
			}
		}

		public string Members {
			get {
				return "Members";
			}
		}

		public string MembersOn {
			get {
				return "MembersOn";
			}
		}

		public string MinimumAngle {
			get {
				return "MinimumAngle";
			}
		}

		public string MinimumExtent {
			get {
				return "MinimumExtent";
			}
		}

		public string MinimumRadius {
			get {
				return "MinimumRadius";
			}
		}

		public string MirrorShapeAboutYAxis {
			get {
				return "MirrorShapeAboutYAxis";
			}
		}

		public string ModificationPriority {
			get {
				return "ModificationPriority";
			}
		}

		public string Modifiers {
			get {
				return "Modifiers";
			}
		}

		public string Moment {
			get {
				return "Moment";
			}
		}

		public string Moment0 {
			get {
				return "Moment0";
			}
		}

		public string Moment1 {
			get {
				return "Moment1";
			}
		}

		public string Moment2 {
			get {
				return "Moment2";
			}
		}

		public string MovementDistance {
			get {
				return "MovementDistance";
			}
		}

		public string Name {
			get {
				return "Name";
			}
		}

		public string Nodes {
			get {
				return "Nodes";
			}
		}

		public string NominalDiameter {
			get {
				return "NominalDiameter";
			}
		}

		public string Objects {
			get {
				return "Objects";
			}
		}

		public string Offset {
			get {
				return "Offset";
			}
		}

		public string OffsetAverage {
			get {
				return "OffsetAverage";
			}
		}

		public string OffsetJoint {
			get {
				return "OffsetJoint";
			}
		}

		public string OffsetMaximum {
			get {
				return "OffsetMaximum";
			}
		}

		public string Openings {
			get {
				return "Openings";
			}
		}

		public string Organization {
			get {
				return "Organization";
			}
		}

		public string Orientation {
			get {
				return "Orientation";
			}
		}

		public string Origin {
			get {
				return "Origin";
			}
		}

		public string OutPlaneStressIntensificationFactor {
			get {
				return "OutPlaneStressIntensificationFactor";
			}
		}

		public string OverlapWidth {
			get {
				return "OverlapWidth";
			}
		}

		public string ParametricShapeKind {
			get {
				return "ParametricShapeKind";
			}
		}

		public string PipingLine {
			get {
				return "PipingLine";
			}
		}

		public string PipeDiameter {
			get {
				return "PipeDiameter";
			}
		}

		public string Placement {
			get {
				return "Placement";
			}
		}

		public string PlacementPoint {
			get {
				return "PlacementPoint";
			}
		}

		public string PlacementSurface {
			get {
				return "PlacementSurface";
			}
		}

		public string PointLoad {
			get {
				return "PointLoad";
			}
		}

		public string PoissonsRatio {
			get {
				return "PoissonsRatio";
			}
		}

		public string Priority {
			get {
				return "Priority";
			}
		}

		public string Profile {
			get {
				return "Profile";
			}
		}

		public string ProfileName {
			get {
				return "ProfileName";
			}
		}

		public string ProxyType {
			get {
				return "ProxyType";
			}
		}

		public string PressureRating {
			get {
				return "PressureRating";
			}
		}

		public string RadialStiffness {
			get {
				return "RadialStiffness";
			}
		}

		public string Radius {
			get {
				return "Radius";
			}
		}

		/// <summary>
		/// RAxis, SAxis and TAxis each head a block of fixity, stiffness and translation-direction
		/// names. The three blocks repeat the same suffixes with only the leading letter changed.
		/// RAxisOrientation has no SAxis or TAxis counterpart.
		/// </summary>
		public string RAxis {
			get {
				return "RAxis";
			}
		}

		public string RAxisOrientation {
			get {
				return "RAxisOrientation";
			}
		}

		/// <summary>
		/// Each axis has four fixity names (RotationFixity1, RotationFixity2, TranslationFixity1,
		/// TranslationFixity2). Across R, S and T that gives twelve fixity strings.
		/// </summary>
		public string RAxisRotationFixity1 {
			get {
				return "RAxisRotationFixity1";
			}
		}

		public string RAxisRotationFixity2 {
			get {
				return "RAxisRotationFixity2";
			}
		}

		public string RAxisRotationStiffness {
			get {
				return "RAxisRotationStiffness";
			}
		}

		public string RAxisTranslationDirection {
			get {
				return "RAxisTranslationDirection";
			}
		}

		public string RAxisTranslationFixity1 {
			get {
				return "RAxisTranslationFixity1";
			}
		}

		public string RAxisTranslationFixity2 {
			get {
				return "RAxisTranslationFixity2";
			}
		}

		public string RAxisTranslationStiffness {
			get {
				return "RAxisTranslationStiffness";
			}
		}

		/// <summary>
		/// The At-end and At-start reaction names come as four strings: force and moment, each at
		/// end and at start. SteelConnectionTagAtEnd and SteelConnectionTagAtStart further down
		/// follow the same AtEnd/AtStart suffixing.
		/// </summary>
		public string ReactionForceAtEnd {
			get {
				return "ReactionForceAtEnd";
			}
		}

		public string ReactionForceAtStart {
			get {
				return "ReactionForceAtStart";
			}
		}

		public string ReactionLimitState {
			get {
				return "ReactionLimitState";
			}
		}

		public string ReactionMomentAtEnd {
			get {
				return "ReactionMomentAtEnd";
			}
		}

		public string ReactionMomentAtStart {
			get {
				return "ReactionMomentAtStart";
			}
		}

		public string Rebars {
			get {
				return "Rebars";
			}
		}

		public string ReferenceElevation {
			get {
				return "ReferenceElevation";
			}
		}

		public string ReferencePoint0 {
			get {
				return "ReferencePoint0";
			}
		}

		public string ReferencePoint1 {
			get {
				return "ReferencePoint1";
			}
		}

		public string ReferencePoint2 {
			get {
				return "ReferencePoint2";
			}
		}

		public string RepresentedMembers {
			get {
				return "RepresentedMembers";
			}
		}

		public string RepresentedBySupports {
			get {
				return "RepresentedBySupports";
			}
		}

		public string Revision {
			get {
				return "Revision";
			}
		}

		public string RightBarCount {
			get {
				return "RightBarCount";
			}
		}

		public string Rotation {
			get {
				return "Rotation";
			}
		}

		public string SAxis {
			get {
				return "SAxis";
			}
		}

		public string SAxisRotationFixity1 {
			get {
				return "SAxisRotationFixity1";
			}
		}

		public string SAxisRotationFixity2 {
			get {
				return "SAxisRotationFixity2";
			}
		}

		public string SAxisRotationStiffness {
			get {
				return "SAxisRotationStiffness";
			}
		}

		public string SAxisTranslationDirection {
			get {
				return "SAxisTranslationDirection";
			}
		}

		public string SAxisTranslationFixity1 {
			get {
				return "SAxisTranslationFixity1";
			}
		}

		public string SAxisTranslationFixity2 {
			get {
				return "SAxisTranslationFixity2";
			}
		}

		public string SAxisTranslationStiffness {
			get {
				return "SAxisTranslationStiffness";
			}
		}

		public string Segments {
			get {
				return "Segments";
			}
		}

		public string Section {
			get {
				return "Section";
			}
		}

		public string SectionName {
			get {
				return "SectionName";
			}
		}

		public string Series {
			get {
				return "Series";
			}
		}

		public string Shape {
			get {
				return "Shape";
			}
		}

		public string ShearStudZones {
			get {
				return "ShearStudZones";
			}
		}

		public string ShortId {
			get {
				return "ShortId";
			}
		}

		public string Spaces {
			get {
				return "Spaces";
			}
		}

		public string Spacing {
			get {
				return "Spacing";
			}
		}

		public string Span {
			get {
				return "Span";
			}
		}

		public string SpecifiedElasticModulus {
			get {
				return "SpecifiedElasticModulus";
			}
		}

		public string SpecifiedTensileStrength {
			get {
				return "SpecifiedTensileStrength";
			}
		}

		public string SpringFigure {
			get {
				return "SpringFigure";
			}
		}

		public string SpringSize {
			get {
				return "SpringSize";
			}
		}

		public string SpringType {
			get {
				return "SpringType";
			}
		}

		public string StaggerLength {
			get {
				return "StaggerLength";
			}
		}

		public string StandardsOrganization {
			get {
				return "StandardsOrganization";
			}
		}

		public string StartBranchingType {
			get {
				return "StartBranchingType";
			}
		}

		public string StartBubble {
			get {
				return "StartBubble";
			}
		}

		public string StartBubbleOffset {
			get {
				return "StartBubbleOffset";
			}
		}

		public string StartHook {
			get {
				return "StartHook";
			}
		}

		public string StartHookDirection {
			get {
				return "StartHookDirection";
			}
		}

		public string StartHookDirections {
			get {
				return "StartHookDirections";
			}
		}

		public string StartPoint {
			get {
				return "StartPoint";
			}
		}

		public string StartSection {
			get {
				return "StartSection";
			}
		}

		public string SteelConnectionTagAtEnd {
			get {
				return "SteelConnectionTagAtEnd";
			}
		}

		public string SteelConnectionTagAtStart {
			get {
				return "SteelConnectionTagAtStart";
			}
		}

		public string SteelDeck {
			get {
				return "SteelDeck";
			}
		}

		public string Stiffness {
			get {
				return "Stiffness";
			}
		}

		public string Story {
			get {
				return "Story";
			}
		}

		public string StressIntensificationFactor {
			get {
				return "StressIntensificationFactor";
			}
		}

		public string StudCount {
			get {
				return "StudCount";
			}
		}

		public string StudDiameter {
			get {
				return "StudDiameter";
			}
		}

		public string StudLength {
			get {
				return "StudLength";
			}
		}

		public string StudTensileStrength {
			get {
				return "StudTensileStrength";
			}
		}

		public string Surface {
			get {
				return "Surface";
			}
		}

		public string SurfaceMember {
			get {
				return "SurfaceMember";
			}
		}

		public string SurfaceOffset {
			get {
				return "SurfaceOffset";
			}
		}

		public string SyncId {
			get {
				return "SyncId";
			}
		}

		public string SystemKind {
			get {
				return "SystemKind";
			}
		}

		public string Tag {
			get {
				return "Tag";
			}
		}

		public string TAxis {
			get {
				return "TAxis";
			}
		}

		public string TAxisRotationFixity1 {
			get {
				return "TAxisRotationFixity1";
			}
		}

		public string TAxisRotationFixity2 {
			get {
				return "TAxisRotationFixity2";
			}
		}

		public string TAxisRotationStiffness {
			get {
				return "TAxisRotationStiffness";
			}
		}

		public string TAxisTranslationDirection {
			get {
				return "TAxisTranslationDirection";
			}
		}

		public string TAxisTranslationFixity1 {
			get {
				return "TAxisTranslationFixity1";
			}
		}

		public string TAxisTranslationFixity2 {
			get {
				return "TAxisTranslationFixity2";
			}
		}

		public string TAxisTranslationStiffness {
			get {
				return "TAxisTranslationStiffness";
			}
		}

		public string TensileStrength {
			get {
				return "TensileStrength";
			}
		}

		public string TensileStrengthCalc {
			get {
				return "TensileStrengthCalc";
			}
		}

		public string ThermalExpansionCoefficient {
			get {
				return "ThermalExpansionCoefficient";
			}
		}

		public string Thickness {
			get {
				return "Thickness";
			}
		}

		public string TopBarCount {
			get {
				return "TopBarCount";
			}
		}

		public string TopHorizontalWidth {
			get {
				return "TopHorizontalWidth";
			}
		}

		public string Transition {
			get {
				return "Transition";
			}
		}

		public string UnitMass {
			get {
				return "UnitMass";
			}
		}

		public string UnitMassForLoads {
			get {
				return "UnitMassForLoads";
			}
		}

		public string Use {
			get {
				return "Use";
			}
		}

		/// <summary>
		/// Eleven UsedBy names follow, one per kind of referencing object.
		/// UsedByVaryingSectionSegmentsAtEnd and UsedByVaryingSectionSegmentsAtStart are two
		/// separate names rather than one.
		/// </summary>
		public string UsedByBars {
			get {
				return "UsedByBars";
			}
		}

		public string UsedByCompositeDecks {
			get {
				return "UsedByCompositeDecks";
			}
		}

		public string UsedByCurveMembers {
			get {
				return "UsedByCurveMembers";
			}
		}

		public string UsedByBuiltUpSectionComponents {
			get {
				return "UsedByBuiltUpSectionComponents";
			}
		}

		public string UsedByFeatures {
			get {
				return "UsedByFeatures";
			}
		}

		public string UsedByStories {
			get {
				return "UsedByStories";
			}
		}

		public string UsedByPipingMembers {
			get {
				return "UsedByPipingMembers";
			}
		}

		public string UsedByVaryingSectionSegmentsAtEnd {
			get {
				return "UsedByVaryingSectionSegmentsAtEnd";
			}
		}

		public string UsedByVaryingSectionSegmentsAtStart {
			get {
				return "UsedByVaryingSectionSegmentsAtStart";
			}
		}

		public string UsedBySurfaceMembers {
			get {
				return "UsedBySurfaceMembers";
			}
		}

		public string UsedBySurfaceMemberModifiers {
			get {
				return "UsedBySurfaceMemberModifiers";
			}
		}

		public string UseProjectedScale {
			get {
				return "UseProjectedScale";
			}
		}

		public string ValveType {
			get {
				return "ValveType";
			}
		}

		public string ValveWeight {
			get {
				return "ValveWeight";
			}
		}

		public string VaryingSection {
			get {
				return "VaryingSection";
			}
		}

		public string VesselDiameter {
			get {
				return "VesselDiameter";
			}
		}

		public string VesselDirection {
			get {
				return "VesselDirection";
			}
		}

		public string VStopType {
			get {
				return "VStopType";
			}
		}

		public string WallThickness {
			get {
				return "WallThickness";
			}
		}

		public string WaveLength {
			get {
				return "WaveLength";
			}
		}

		public string WebThickness {
			get {
				return "WebThickness";
			}
		}

		public string WebThicknessBottom {
			get {
				return "WebThicknessBottom";
			}
		}

		public string WebThicknessTop {
			get {
				return "WebThicknessTop";
			}
		}

		public string Weight {
			get {
				return "Weight";
			}
		}

		public string WeldSize {
			get {
				return "WeldSize";
			}
		}

		public string Width {
			get {
				return "Width";
			}
		}

		public string YieldStress {
			get {
				return "YieldStress";
			}
		}

		/// <summary>
		/// ZoneLength is the last constant. Any getter can be read on a freshly created instance
		/// with no setup, since the class has only its default constructor and no fields.
		/// </summary>
		public string ZoneLength {
			get {
				return "ZoneLength";
			}
		}

		/// <summary>
		/// Returns the library's own list of names, not one built from the getters above. A getter
		/// here with no matching library entry, or the reverse, would not show up as a mismatch. A
		/// null list passes through as null; otherwise the list is wrapped in a new CIList_string_.
		/// </summary>
		public CalteRio.IList_string_ GetAllPropertyNames() {
			System.Collections.Generic.IList<string> returnVal = Bentley.Structural.Ism.Api_7_0.IsmPropName.GetAllPropertyNames();
			if (returnVal == null) {
				return null;
			}
			return new CalteRio.CIList_string_(returnVal);
		}

	}

}
namespace CalteRio {
	/// <summary>
	/// Kept out of COM type export by ComVisible(false), so COM code can reach an instance only
	/// through an interface it implements, such as Object_Array.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CObject_Array : Object_Array {
		/// <summary>
		/// The single backing array. Both constructors set it and nothing replaces it afterwards,
		/// so Length stays fixed for the life of the wrapper.
		/// </summary>
		private Object[] mArray;

		/// <summary>
		/// Allocates a new array whose slots all start as null. A negative Length throws
		/// OverflowException, and zero gives an empty array on which every indexer access throws.
		/// </summary>
		public CObject_Array(int Length) {
			this.mArray = new Object[Length];
		}

		/// <summary>
		/// Stores the caller's array reference without copying it, so writes through the indexer
		/// show up in the caller's array and the reverse. A null argument is accepted here and
		/// fails only later, with NullReferenceException, on the first indexer or Length access.
		/// </summary>
		public CObject_Array(Object[] Array) {
			this.mArray = Array;
		}

		/// <summary>
		/// Indexes straight into the array with no bounds check of its own, so any index outside 0
		/// to Length - 1 throws IndexOutOfRangeException. For example, with Length 3, index 3 or -1
		/// throws.
		/// </summary>
		public object this[int Index] {
			get {
				return this.mArray[Index];
			}
			set {
				this.mArray[Index] = value;
			}
		}

		public int Length {
			get {
				return this.mArray.Length;
			}
		}

		/// <summary>
		/// Returns the backing array itself, not a copy. The caller and this wrapper share every
		/// later change, and a null array from the second constructor comes back as null.
		/// </summary>
		public Object[] GetInterface() {
			return (this.mArray);
		}

	}

}
