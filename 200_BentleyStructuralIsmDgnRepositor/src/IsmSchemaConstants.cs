/*
 * Supplies the ISM schema name, its version numbers and the string names it uses for classes,
 * paired class names, properties and geometry type tags, each through a static read-only property.
 * Callers read a property instead of typing a literal, so a name only ever has to change here.
 * Every getter returns a fixed string or number and keeps no state. The one exception is
 * ObjectProperties, which builds a three-item list the first time it is read and then returns that
 * same list on every later read.
 */
using System.Collections.Generic;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    /// <summary>
    /// Class that provides a single place to store the constant name and
    /// values for the ISM schema. These are stored as class properties.
    /// NOTE: Could not use const fields because the initialization of
    /// fields, like string name concatenation, is not supported for native
    /// interop.
    /// </summary>
    internal class IsmSchemaConstants
    {
        /// <summary>
        /// Name of the ism schema.
        /// </summary>
        public static string SchemaName { get { return "IntegratedStructuralModel"; } }

        /// <summary>
        /// Major Version of the ISM schema.
        /// </summary>
		public static int MajorVersion { get { return 5; } }

        /// <summary>
        /// Minor Version of the ISM schema.
        /// </summary>
		public static int MinorVersion { get { return 0; } }

        /// <summary>
        /// From here to VaryingSectionSegment, each getter returns its own property name with "Ism"
        /// in front. For example, Aluminum gives "IsmAluminum" and CurveMember gives
        /// "IsmCurveMember". A new entry in this group should keep that pattern so it lines up with
        /// the names already in use.
        /// </summary>
        public static string Aluminum { get { return "IsmAluminum"; } }
		public static string AreaSurfaceRebar { get { return "IsmAreaSurfaceRebar"; } }
		public static string BuiltUpSection { get { return "IsmBuiltUpSection"; } }
		public static string CartesianGrid { get { return "IsmCartesianGrid"; } }
		public static string CartesianGridLine { get { return "IsmCartesianGridLine"; } }
		public static string CircleParallelRebar { get { return "IsmCircleParallelRebar"; } }
		public static string CircleTieRebar { get { return "IsmCircleTieRebar"; } }
		public static string CircularGridLine { get { return "IsmCircularGridLine"; } }
		public static string CompositeDeck { get { return "IsmCompositeDeck"; } }
		public static string ConcentratedSurfaceRebar { get { return "IsmConcentratedSurfaceRebar"; } }
		/// <summary>
		/// Concrete, Masonry, Steel, Timber and OtherMaterial are separate names from Material and
		/// RebarMaterial. Each one returns its own distinct string, so code that looks up a name
		/// must use the exact variant it needs.
		/// </summary>
		public static string Concrete { get { return "IsmConcrete"; } }
		public static string ConstantSection { get { return "IsmConstantSection"; } }
		public static string CurveForceMemberLoad { get { return "IsmCurveForceMemberLoad"; } }
		public static string CurveMember { get { return "IsmCurveMember"; } }
		public static string CurveSupport { get { return "IsmCurveSupport"; } }
		public static string CustomGrid { get { return "IsmCustomGrid"; } }
		public static string CustomGridLine { get { return "IsmCustomGridLine"; } }
		public static string CustomParallelRebar { get { return "IsmCustomParallelRebar"; } }
		public static string CustomPerpendicularRebar { get { return "IsmCustomPerpendicularRebar"; } }
		public static string CustomSection { get { return "IsmCustomSection"; } }
		public static string CustomSteelDeck { get { return "IsmCustomSteelDeck"; } }
		public static string DiamondTieRebar { get { return "IsmDiamondTieRebar"; } }
		public static string FeatureAddition { get { return "IsmFeatureAddition"; } }
		public static string FeatureSubtraction { get { return "IsmFeatureSubtraction"; } }
		/// <summary>
		/// Grid and GridLine are their own entries next to the Cartesian, Circular, Custom and
		/// Radial forms. "IsmGrid" and "IsmCartesianGrid" are different strings, and comparing one
		/// with the other will not match.
		/// </summary>
		public static string Grid { get { return "IsmGrid"; } }
		public static string GridLine { get { return "IsmGridLine"; } }
		public static string GridParallelRebar { get { return "IsmGridParallelRebar"; } }
		public static string LappedTopRectangleTieRebar { get { return "IsmLappedTopRectangleTieRebar"; } }
		public static string LayerParallelRebar { get { return "IsmLayerParallelRebar"; } }
		public static string LoadCase { get { return "IsmLoadCase"; } }
		public static string Masonry { get { return "IsmMasonry"; } }
		public static string Material { get { return "IsmMaterial"; } }
		/// <summary>
		/// Node keeps the same "Ism" prefix rule as the entries around it, giving "IsmNode".
		/// </summary>
		public static string Node { get { return "IsmNode"; } }
		public static string OpenUTieRebar { get { return "IsmOpenUTieRebar"; } }
		public static string OtherMaterial { get { return "IsmOtherMaterial"; } }
		public static string ParallelChordSteelJoist { get { return "IsmParallelChordSteelJoist"; } }
		public static string ParametricSection { get { return "IsmParametricSection"; } }
		public static string PointForceMemberLoad { get { return "IsmPointForceMemberLoad"; } }
		public static string PointReaction { get { return "IsmPointReaction"; } }
		public static string PointSupport { get { return "IsmPointSupport"; } }
		/// <summary>
		/// Proxy returns "IsmProxy" with the prefix. The ProxyType entry further down returns
		/// "ProxyType" without it, because it belongs to the unprefixed property group.
		/// </summary>
		public static string Proxy { get { return "IsmProxy"; } }
		public static string RadialGrid { get { return "IsmRadialGrid"; } }
		public static string RadialGridLine { get { return "IsmRadialGridLine"; } }
		/// <summary>
		/// Rebar gives "IsmRebar", and the shape-specific rebar names around it each give a longer,
		/// separate string. None of them is built from Rebar at run time; each is a complete
		/// literal.
		/// </summary>
		public static string Rebar { get { return "IsmRebar"; } }
		public static string RebarMaterial { get { return "IsmRebarMaterial"; } }
		public static string RectangleParallelRebar { get { return "IsmRectangleParallelRebar"; } }
		public static string RectangleTieRebar { get { return "IsmRectangleTieRebar"; } }
		public static string ShearStudZone { get { return "IsmShearStudZone"; } }
		public static string SineWaveSteelDeck { get { return "IsmSineWaveSteelDeck"; } }
		public static string SingleRebar { get { return "IsmSingleRebar"; } }
		public static string SjiParallelChordJoistGirder { get { return "IsmSjiParallelChordJoistGirder"; } }
		public static string SpiralTieRebar { get { return "IsmSpiralTieRebar"; } }
		public static string StandardSteelDeck { get { return "IsmStandardSteelDeck"; } }
		public static string Steel { get { return "IsmSteel"; } }
		public static string SteelDeck { get { return "IsmSteelDeck"; } }
		public static string SteelJoist { get { return "IsmSteelJoist"; } }
		public static string StraightPerpendicularRebar { get { return "IsmStraightPerpendicularRebar"; } }
		public static string SurfaceForceMemberLoad { get { return "IsmSurfaceForceMemberLoad"; } }
		public static string SurfaceMember { get { return "IsmSurfaceMember"; } }
		public static string SurfaceMemberModifier { get { return "IsmSurfaceMemberModifier"; } }
		public static string SurfaceMemberOpening { get { return "IsmSurfaceMemberOpening"; } }
		public static string TableSection { get { return "IsmTableSection"; } }
		public static string TableSteelDeck { get { return "IsmTableSteelDeck"; } }
		public static string TableSteelJoist { get { return "IsmTableSteelJoist"; } }
		public static string Timber { get { return "IsmTimber"; } }
		public static string VaryingSection { get { return "IsmVaryingSection"; } }
		public static string VaryingSectionSegment { get { return "IsmVaryingSectionSegment"; } }
		/// <summary>
		/// From here to VaryingSectionSegment_VaryingSection, each getter joins two names with an
		/// underscore and keeps the "Ism" prefix once at the front. For example,
		/// CurveMember_Material gives "IsmCurveMember_Material". The two parts are written out in
		/// full inside the literal and are not concatenated from the getters above.
		/// </summary>
		public static string CompositeDeck_SteelDeck { get { return "IsmCompositeDeck_SteelDeck"; } }
		public static string CurveMember_Material { get { return "IsmCurveMember_Material"; } }
		public static string CurveMember_Section { get { return "IsmCurveMember_Section"; } }
		/// <summary>
		/// Feature_Member and Load_LoadCase use Feature and Load as their first part. Neither of
		/// those has a getter of its own in the class-name group above.
		/// </summary>
		public static string Feature_Member { get { return "IsmFeature_Member"; } }
		public static string FeatureAddition_Material { get { return "IsmFeatureAddition_Material"; } }
		public static string GridLine_Grid { get { return "IsmGridLine_Grid"; } }
		public static string Load_LoadCase { get { return "IsmLoad_LoadCase"; } }
		public static string Reaction_LoadCase { get { return "IsmReaction_LoadCase"; } }
		public static string Rebar_Material { get { return "IsmRebar_Material"; } }
		/// <summary>
		/// Rebar_Members uses the plural Members, unlike the singular second part in the other
		/// paired names.
		/// </summary>
		public static string Rebar_Members { get { return "IsmRebar_Members"; } }
		public static string SurfaceMember_Material { get { return "IsmSurfaceMember_Material"; } }
		public static string SurfaceMemberModifier_Material { get { return "IsmSurfaceMemberModifier_Material"; } }
		public static string SurfaceMemberModifier_SurfaceMember { get { return "IsmSurfaceMemberModifier_SurfaceMember"; } }
		public static string SurfaceMemberOpening_SurfaceMember { get { return "IsmSurfaceMemberOpening_SurfaceMember"; } }
		/// <summary>
		/// The three VaryingSectionSegment pairs differ only by their final part. An exact string
		/// comparison is needed to tell them apart.
		/// </summary>
		public static string VaryingSectionSegment_EndSection { get { return "IsmVaryingSectionSegment_EndSection"; } }
		public static string VaryingSectionSegment_StartSection { get { return "IsmVaryingSectionSegment_StartSection"; } }
		public static string VaryingSectionSegment_VaryingSection { get { return "IsmVaryingSectionSegment_VaryingSection"; } }
		/// <summary>
		/// From here to Use, each getter returns exactly its property name with no prefix. For
		/// example, Angle gives "Angle" and SyncId gives "SyncId".
		/// </summary>
		public static string Angle { get { return "Angle"; } }
		public static string BarCount { get { return "BarCount"; } }
		public static string BarDirection { get { return "BarDirection"; } }
		public static string BarLength { get { return "BarLength"; } }
		public static string BarSpacing { get { return "BarSpacing"; } }
		public static string Bearing { get { return "Bearing"; } }
		public static string ConsiderMemberOpenings { get { return "ConsiderMemberOpenings"; } }
		public static string Coordinate { get { return "Coordinate"; } }
		/// <summary>
		/// The literal "CustomProperties" is written out again inside ObjectProperties below.
		/// Editing this getter does not change the list, so the two have to be edited together.
		/// </summary>
		public static string CustomProperties { get { return "CustomProperties"; } }
		public static string Depth { get { return "Depth"; } }
		public static string EndAndSideCover { get { return "EndAndSideCover"; } }
		public static string EndBubble { get { return "EndBubble"; } }
		public static string EndBubbleOffset { get { return "EndBubbleOffset"; } }
		public static string Force { get { return "Force"; } }
		/// <summary>
		/// Force0 to Force2, Moment0 to Moment2 and ReferencePoint0 to ReferencePoint2 are numbered
		/// series. Each member returns its own name, digit included, next to the undigited Force
		/// and Moment.
		/// </summary>
		public static string Force0 { get { return "Force0"; } }
		public static string Force1 { get { return "Force1"; } }
		public static string Force2 { get { return "Force2"; } }
		public static string Geometry { get { return "Geometry"; } }
		public static string GridLineKind { get { return "GridLineKind"; } }
		/// <summary>
		/// "Id" here and "Name" below also appear as separate literals in ObjectProperties. A
		/// rename has to be made in both places, or the list and these getters will disagree.
		/// </summary>
		public static string Id { get { return "Id"; } }
		public static string Index { get { return "Index"; } }
		public static string LayoutBoundary { get { return "LayoutBoundary"; } }
		public static string LayoutDirection { get { return "LayoutDirection"; } }
		public static string LayoutPath { get { return "LayoutPath"; } }
		public static string LayoutPoint { get { return "LayoutPoint"; } }
		public static string Location { get { return "Location"; } }
		public static string MaximumAngle { get { return "MaximumAngle"; } }
		public static string MaximumExtent { get { return "MaximumExtent"; } }
		public static string MaximumRadius { get { return "MaximumRadius"; } }
		public static string MinimumAngle { get { return "MinimumAngle"; } }
		public static string MinimumExtent { get { return "MinimumExtent"; } }
		public static string MinimumRadius { get { return "MinimumRadius"; } }
		public static string MirrorShapeAboutYAxis { get { return "MirrorShapeAboutYAxis"; } }
		public static string ModificationPriority { get { return "ModificationPriority"; } }
		public static string Moment { get { return "Moment"; } }
		public static string Moment0 { get { return "Moment0"; } }
		public static string Moment1 { get { return "Moment1"; } }
		public static string Moment2 { get { return "Moment2"; } }
		public static string Name { get { return "Name"; } }
		public static string Offset { get { return "Offset"; } }
		public static string Orientation { get { return "Orientation"; } }
		public static string Origin { get { return "Origin"; } }
		public static string OverlapWidth { get { return "OverlapWidth"; } }
		public static string PlacementPoint { get { return "PlacementPoint"; } }
		public static string PlacementSurface { get { return "PlacementSurface"; } }
		public static string Priority { get { return "Priority"; } }
		public static string Profile { get { return "Profile"; } }
		public static string ProxyType { get { return "ProxyType"; } }
		public static string Radius { get { return "Radius"; } }
		public static string RAxis { get { return "RAxis"; } }
		public static string RAxisOrientation { get { return "RAxisOrientation"; } }
		/// <summary>
		/// The RAxis fixity and stiffness names repeat, with S and T in place of R, for SAxis and
		/// TAxis below. Each axis has RotationFixity1, RotationFixity2, RotationStiffness,
		/// TranslationFixity1, TranslationFixity2 and TranslationStiffness.
		/// </summary>
		public static string RAxisRotationFixity1 { get { return "RAxisRotationFixity1"; } }
		public static string RAxisRotationFixity2 { get { return "RAxisRotationFixity2"; } }
		public static string RAxisRotationStiffness { get { return "RAxisRotationStiffness"; } }
		public static string RAxisTranslationFixity1 { get { return "RAxisTranslationFixity1"; } }
		public static string RAxisTranslationFixity2 { get { return "RAxisTranslationFixity2"; } }
		public static string RAxisTranslationStiffness { get { return "RAxisTranslationStiffness"; } }
		public static string ReferencePoint0 { get { return "ReferencePoint0"; } }
		public static string ReferencePoint1 { get { return "ReferencePoint1"; } }
		public static string ReferencePoint2 { get { return "ReferencePoint2"; } }
		public static string Rotation { get { return "Rotation"; } }
		public static string SAxis { get { return "SAxis"; } }
		/// <summary>
		/// This matches the RAxis group one for one, with SAxis as the prefix.
		/// </summary>
		public static string SAxisRotationFixity1 { get { return "SAxisRotationFixity1"; } }
		public static string SAxisRotationFixity2 { get { return "SAxisRotationFixity2"; } }
		public static string SAxisRotationStiffness { get { return "SAxisRotationStiffness"; } }
		public static string SAxisTranslationFixity1 { get { return "SAxisTranslationFixity1"; } }
		public static string SAxisTranslationFixity2 { get { return "SAxisTranslationFixity2"; } }
		public static string SAxisTranslationStiffness { get { return "SAxisTranslationStiffness"; } }
		public static string Shape { get { return "Shape"; } }
		public static string Spacing { get { return "Spacing"; } }
		public static string StaggerLength { get { return "StaggerLength"; } }
		public static string StartBubble { get { return "StartBubble"; } }
		public static string StartBubbleOffset { get { return "StartBubbleOffset"; } }
		public static string SyncId { get { return "SyncId"; } }
		public static string SystemKind { get { return "SystemKind"; } }
		public static string TAxis { get { return "TAxis"; } }
		/// <summary>
		/// This matches the RAxis group one for one, with TAxis as the prefix.
		/// </summary>
		public static string TAxisRotationFixity1 { get { return "TAxisRotationFixity1"; } }
		public static string TAxisRotationFixity2 { get { return "TAxisRotationFixity2"; } }
		public static string TAxisRotationStiffness { get { return "TAxisRotationStiffness"; } }
		public static string TAxisTranslationFixity1 { get { return "TAxisTranslationFixity1"; } }
		public static string TAxisTranslationFixity2 { get { return "TAxisTranslationFixity2"; } }
		public static string TAxisTranslationStiffness { get { return "TAxisTranslationStiffness"; } }
		/// <summary>
		/// ThicknessKey further down returns this same string, "Thickness". Comparing names from
		/// the two getters gives equal strings even though they sit in different groups.
		/// </summary>
		public static string Thickness { get { return "Thickness"; } }
		public static string Use { get { return "Use"; } }

        /// <summary>
		/// Defined information on the parts of an Ism Object.
		/// </summary>
        public static string GeometryTypeKey {  get { return "IsmGeometryType"; } }
		/// <summary>
		/// These key getters return plain strings without the "Ism" prefix, except GeometryTypeKey,
		/// which gives "IsmGeometryType".
		/// </summary>
		public static string PlacementKey { get { return "Placement"; } }
        /// <summary>
        /// RadiusKey returns lower-case "radius", while the Radius property name above returns
        /// "Radius". A case-sensitive comparison treats these as different strings.
        /// </summary>
        public static string RadiusKey { get { return "radius"; } }
        /// <summary>
        /// RAxisRadiusKey and SAxisRadiusKey start with an upper-case letter, unlike RadiusKey.
        /// </summary>
        public static string RAxisRadiusKey { get { return "RAxisRadius"; } }
        public static string SAxisRadiusKey { get { return "SAxisRadius"; } }
        public static string ThicknessKey { get { return "Thickness"; } }
        /// <summary>
        /// From here to the end of the group, the geometry tags carry the "Ism" prefix and usually
        /// end in "3D" or "2D". A property named without 2d maps to the 3D tag, so
        /// CircularArcGeometry gives "IsmCircularArc3D" and CircularArc2dGeometry gives
        /// "IsmCircularArc2D".
        /// </summary>
        public static string CircularArcGeometry { get { return "IsmCircularArc3D"; } }
		public static string CircularArc2dGeometry { get { return "IsmCircularArc2D"; } }
		/// <summary>
		/// CompatibilityCurveChainGeometry gives "IsmCompatibilityCurveChain", which has no 2D or
		/// 3D suffix.
		/// </summary>
		public static string CompatibilityCurveChainGeometry { get { return "IsmCompatibilityCurveChain"; } }
		public static string CoordinateSystemGeometry { get { return "IsmCoordinateSystem3D"; } }
		public static string CurveChainGeometry { get { return "IsmCurveChain3D"; } }
		public static string CurveChain2dGeometry { get { return "IsmCurveChain2D"; } }
		/// <summary>
		/// The word Surface is in the property name but not in the tag, so CylinderSurfaceGeometry
		/// gives "IsmCylinder3D". EllipticalCylinderSurfaceGeometry and PlaneSurfaceGeometry follow
		/// the same rule.
		/// </summary>
		public static string CylinderSurfaceGeometry { get { return "IsmCylinder3D"; } }
		public static string EllipticalArcGeometry { get { return "IsmEllipticalArc3D"; } }
		public static string EllipticalArc2dGeometry { get { return "IsmEllipticalArc2D"; } }
		public static string BsplineCurveGeometry { get { return "IsmBsplineCurve3D"; } }
		public static string EllipticalCylinderSurfaceGeometry { get { return "IsmEllipticalCylinder3D"; } }
		/// <summary>
		/// GeometryListGeometry gives "IsmGeometricListTag", which does not follow the property
		/// name or the 2D/3D suffix rule. Match it by this exact literal.
		/// </summary>
		public static string GeometryListGeometry { get { return "IsmGeometricListTag"; } }
		public static string HalfPlaneSpaceGeometry { get { return "IsmHalfPlaneSpace3D"; } }
		public static string LineSegmentGeometry { get { return "IsmLineSegment3D"; } }
		public static string LineSegment2dGeometry { get { return "IsmLineSegment2D"; } }
		public static string MultiSurface2dGeometry { get { return "IsmMultiSurface2D"; } }
		public static string PerimeterSurface2dGeometry { get { return "IsmPerimeterSurface2D"; } }
		public static string PlaneSurfaceGeometry { get { return "IsmPlane3D"; } }
		public static string PointGeometry { get { return "IsmPoint3D"; } }
		public static string Point2dGeometry { get { return "IsmPoint2D"; } }
		public static string PolylineGeometry { get { return "IsmPolyline3D"; } }
		public static string Polyline2dGeometry { get { return "IsmPolyline2D"; } }
		/// <summary>
		/// The Space and Volume forms of Difference, Intersection and Union are six separate tags,
		/// and each ends in "3D".
		/// </summary>
		public static string SolidExtrusionGeometry { get { return "IsmSolidExtrusion3D"; } }
		public static string SpaceDifferenceGeometry { get { return "IsmSpaceDifference3D"; } }
		public static string SpaceIntersectionGeometry { get { return "IsmSpaceIntersection3D"; } }
		public static string SpaceUnionGeometry { get { return "IsmSpaceUnion3D"; } }
		public static string TrimmedSurfaceGeometry { get { return "IsmTrimmedSurface3D"; } }
		public static string VolumeDifferenceGeometry { get { return "IsmVolumeDifference3D"; } }
		public static string VolumeExtrusionGeometry { get { return "IsmVolumeExtrusion3D"; } }
		public static string VolumeIntersectionGeometry { get { return "IsmVolumeIntersection3D"; } }
		public static string VolumeUnionGeometry { get { return "IsmVolumeUnion3D"; } }

		/// <summary>
		/// Returns an IList of the names of properties that constitute
		/// a basic ism object.
		/// </summary>
		public static IList<string> ObjectProperties
		{
			// The list is built lazily, so nothing is allocated until the first read. Every read
			// after that returns the same object.
			get
			{
				// The null check means the list is built only when the backing field is still
				// null. This is true on the first read and stays true until the field is assigned.
				if (null == s_objectProperties)
					{
					// The list is created at the exact size of the three names added below.
					s_objectProperties = new List<string>(3);		// avoid lot of reallocations by telling list size up front
					string customProperties;
					string name;
					string id;
					// Each assignment expression evaluates to the literal it assigns, and Add
					// receives that value. The names end up in the order Id, Name,
					// CustomProperties, at indexes 0, 1 and 2.
					s_objectProperties.Add (id = "Id");
					s_objectProperties.Add (name = "Name");
					s_objectProperties.Add (customProperties = "CustomProperties");
					}

				// Callers get the shared List<string> itself as an IList<string>, not a copy. A
				// caller that adds to or removes from it changes what every later reader sees.
				return s_objectProperties;
			}
		}
		/// <summary>
		/// This is the backing field for ObjectProperties. It is null until the first read and then
		/// holds the list, and nothing in this class resets it.
		/// </summary>
		private static IList<string> s_objectProperties;
    }
}
