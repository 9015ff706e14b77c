/*
 * Exposes a fixed set of name strings to COM clients, one read-only property per name, and keeps
 * no state, so any instance gives the same answers. Each property getter returns a string literal
 * identical to its own member name. GetAllPropertyNames is the only member that reaches outside
 * the class. It asks the Bentley ISM API's class of the same name for its name list and returns
 * that list wrapped in the WellaNor list type, or null when the API returns null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
   /// <summary>
   /// The ProgId lets COM clients create this class by the string "IsmPropName", for example
   /// through CreateObject in a script host, without knowing the .NET namespace or type name.
   /// </summary>
   [ProgId("IsmPropName")]   
   [Guid("14058579-1AB4-4561-B6A5-F42C881BA5ED")]
   [ClassInterface(ClassInterfaceType.AutoDual)]
   public class IsmPropName
   {        
        
          /// <summary>
          /// The names are instance properties rather than const or static fields because COM
          /// interop exposes only instance members on the class interface, so a const would be
          /// invisible to COM callers. Each getter returns an interned C# string literal and
          /// allocates nothing.
          /// </summary>
          public System.String AnalysisKind { get { return "AnalysisKind"; } }
          /// <summary>
          /// Every value equals its member name, so a C# nameof on the property gives the same
          /// string. When adding an entry, keep the literal and the member name identical so this
          /// one-to-one mapping holds for callers.
          /// </summary>
          public System.String Angle { get { return "Angle"; } }
          public System.String Area { get { return "Area"; } }
          public System.String AssignedToSubStructures { get { return "AssignedToSubStructures"; } }
          /// <summary>
          /// Auto-prefixed names are separate literals from the plain ones, for example AutoArea
          /// versus Area and AutoLength versus Length. The class keeps no link between such pairs,
          /// and each getter returns only its own text.
          /// </summary>
          public System.String AutoArea { get { return "AutoArea"; } }
          public System.String AutoBarCount { get { return "AutoBarCount"; } }
          public System.String AutoDetailedLength { get { return "AutoDetailedLength"; } }
          public System.String AutoLayoutLength { get { return "AutoLayoutLength"; } }
          public System.String AutoLength { get { return "AutoLength"; } }
          /// <summary>
          /// The order here is not strictly alphabetical: AutoGroupBarWeight follows AutoLength,
          /// and Depth and Id also sit out of sequence further down. Because order sets the
          /// AutoDual slot layout, earlier slots stay in place only if new members go after every
          /// existing one, including GetAllPropertyNames.
          /// </summary>
          public System.String AutoGroupBarWeight { get { return "AutoGroupBarWeight"; } }
          public System.String AutoVolume { get { return "AutoVolume"; } }
          public System.String AutoWeight { get { return "AutoWeight"; } }
          public System.String AxialBehavior { get { return "AxialBehavior"; } }
          /// <summary>
          /// Singular and plural forms, such as AxisGroup and AxisGroups or Grid and Grids, are
          /// distinct strings. Use the exact one the consumer of the name expects, because nothing
          /// here maps one to the other.
          /// </summary>
          public System.String AxisGroup { get { return "AxisGroup"; } }
          public System.String AxisGroups { get { return "AxisGroups"; } }
          public System.String BarCount { get { return "BarCount"; } }
          public System.String BarDirection { get { return "BarDirection"; } }
          public System.String BarLength { get { return "BarLength"; } }
          public System.String BarPositions { get { return "BarPositions"; } }
          public System.String Bars { get { return "Bars"; } }
          public System.String BarShape { get { return "BarShape"; } }
          public System.String BarSpacing { get { return "BarSpacing"; } }
          public System.String BarsPerLayer { get { return "BarsPerLayer"; } }
          public System.String Bearing { get { return "Bearing"; } }
          public System.String BendingBehavior { get { return "BendingBehavior"; } }
          public System.String BottomBarCount { get { return "BottomBarCount"; } }
          public System.String BottomHorizontalWidth { get { return "BottomHorizontalWidth"; } }
          public System.String Boundaries { get { return "Boundaries"; } }
          public System.String BuiltUpSection { get { return "BuiltUpSection"; } }
          public System.String Cage { get { return "Cage"; } }
          public System.String Camber { get { return "Camber"; } }
          public System.String Coating { get { return "Coating"; } }
          public System.String Components { get { return "Components"; } }
          public System.String CompressiveStrength { get { return "CompressiveStrength"; } }
          public System.String CompressiveStrengthTest { get { return "CompressiveStrengthTest"; } }
          public System.String Concrete { get { return "Concrete"; } }
          public System.String ConsiderMemberOpenings { get { return "ConsiderMemberOpenings"; } }
          public System.String Coordinate { get { return "Coordinate"; } }
          public System.String CornerBarCount { get { return "CornerBarCount"; } }
          public System.String CustomBendRadii { get { return "CustomBendRadii"; } }
          public System.String CustomEndHookExtension { get { return "CustomEndHookExtension"; } }
          public System.String CustomEndHookRadius { get { return "CustomEndHookRadius"; } }
          public System.String CustomStartHookExtension { get { return "CustomStartHookExtension"; } }
          public System.String CustomStartHookRadius { get { return "CustomStartHookRadius"; } }
          public System.String DetailingCode { get { return "DetailingCode"; } }
          public System.String DiagonalWidth { get { return "DiagonalWidth"; } }
          public System.String Depth { get { return "Depth"; } }
          public System.String Diameter { get { return "Diameter"; } }
          public System.String ElasticModulus { get { return "ElasticModulus"; } }
          public System.String ElasticModulusCalc { get { return "ElasticModulusCalc"; } }
          public System.String EndAndSideCover { get { return "EndAndSideCover"; } }
          public System.String EndBubble { get { return "EndBubble"; } }
          public System.String EndBubbleOffset { get { return "EndBubbleOffset"; } }
          public System.String EndHook { get { return "EndHook"; } }
          public System.String EndHookDirection { get { return "EndHookDirection"; } }
          public System.String EndHookDirections { get { return "EndHookDirections"; } }
          public System.String EndSection { get { return "EndSection"; } }
          public System.String Features { get { return "Features"; } }
          public System.String FirstLoadCompressiveStrength { get { return "FirstLoadCompressiveStrength"; } }
          public System.String FirstLoadSpecifiedElasticModulus { get { return "FirstLoadSpecifiedElasticModulus"; } }
          public System.String FirstLoadSpecifiedTensileStrength { get { return "FirstLoadSpecifiedTensileStrength"; } }
          public System.String FlangeThickness { get { return "FlangeThickness"; } }
          public System.String FlangeWidth { get { return "FlangeWidth"; } }
          public System.String Force { get { return "Force"; } }
          /// <summary>
          /// Force, Force0, Force1 and Force2 are four independent names, and the digit is part of
          /// the text. A caller building names by index must match them exactly: "Force" + 1 gives
          /// "Force1", which exists here, while "Force" + 3 has no matching property.
          /// </summary>
          public System.String Force0 { get { return "Force0"; } }
          public System.String Force1 { get { return "Force1"; } }
          public System.String Force2 { get { return "Force2"; } }
          public System.String Geometry { get { return "Geometry"; } }
          public System.String Grid { get { return "Grid"; } }
          public System.String Grids { get { return "Grids"; } }
          public System.String GridLineKind { get { return "GridLineKind"; } }
          public System.String GridLines { get { return "GridLines"; } }
          public System.String IncludesSelfWeightLoads { get { return "IncludesSelfWeightLoads"; } }
          /// <summary>
          /// Id, ShortId and SyncId are three unrelated literals. They share no prefix handling, so
          /// a search for "Id" only matches the first unless the caller matches by suffix.
          /// </summary>
          public System.String Id { get { return "Id"; } }
          public System.String Index { get { return "Index"; } }
          public System.String IsMajor { get { return "IsMajor"; } }
          public System.String IsNodalLoad { get { return "IsNodalLoad"; } }
          public System.String JoistName { get { return "JoistName"; } }
          public System.String LayerCount { get { return "LayerCount"; } }
          public System.String LayoutBoundary { get { return "LayoutBoundary"; } }
          public System.String LayoutDirection { get { return "LayoutDirection"; } }
          public System.String LayoutPath { get { return "LayoutPath"; } }
          public System.String LayoutPoint { get { return "LayoutPoint"; } }
          public System.String LeftBarCount { get { return "LeftBarCount"; } }
          public System.String Length { get { return "Length"; } }
          public System.String LipLength { get { return "LipLength"; } }
          public System.String LoadCase { get { return "LoadCase"; } }
          public System.String LoadCause { get { return "LoadCause"; } }
          public System.String LoadKind { get { return "LoadKind"; } }
          public System.String LoadResistance { get { return "LoadResistance"; } }
          public System.String Loads { get { return "Loads"; } }
          public System.String Location { get { return "Location"; } }
          public System.String Manufacturer { get { return "Manufacturer"; } }
          public System.String Material { get { return "Material"; } }
          public System.String MaximumAngle { get { return "MaximumAngle"; } }
          public System.String MaximumExtent { get { return "MaximumExtent"; } }
          public System.String MaximumRadius { get { return "MaximumRadius"; } }
          public System.String Member { get { return "Member"; } }
          public System.String Members { get { return "Members"; } }
          public System.String MembersOn { get { return "MembersOn"; } }
          public System.String MinimumAngle { get { return "MinimumAngle"; } }
          public System.String MinimumExtent { get { return "MinimumExtent"; } }
          public System.String MinimumRadius { get { return "MinimumRadius"; } }
          public System.String MirrorShapeAboutYAxis { get { return "MirrorShapeAboutYAxis"; } }
          public System.String ModificationPriority { get { return "ModificationPriority"; } }
          public System.String Modifiers { get { return "Modifiers"; } }
          /// <summary>
          /// Moment0 to Moment2 follow the same zero-based digit pattern as Force0 to Force2,
          /// alongside a plain Moment entry.
          /// </summary>
          public System.String Moment { get { return "Moment"; } }
          public System.String Moment0 { get { return "Moment0"; } }
          public System.String Moment1 { get { return "Moment1"; } }
          public System.String Moment2 { get { return "Moment2"; } }
          public System.String Name { get { return "Name"; } }
          public System.String Nodes { get { return "Nodes"; } }
          public System.String Objects { get { return "Objects"; } }
          public System.String Offset { get { return "Offset"; } }
          public System.String Openings { get { return "Openings"; } }
          public System.String Organization { get { return "Organization"; } }
          public System.String Orientation { get { return "Orientation"; } }
          public System.String Origin { get { return "Origin"; } }
          public System.String OverlapWidth { get { return "OverlapWidth"; } }
          public System.String ParametricShapeKind { get { return "ParametricShapeKind"; } }
          public System.String PlacementPoint { get { return "PlacementPoint"; } }
          public System.String PlacementSurface { get { return "PlacementSurface"; } }
          public System.String PointLoad { get { return "PointLoad"; } }
          public System.String PoissonsRatio { get { return "PoissonsRatio"; } }
          public System.String Priority { get { return "Priority"; } }
          public System.String Profile { get { return "Profile"; } }
          public System.String ProfileName { get { return "ProfileName"; } }
          public System.String ProxyType { get { return "ProxyType"; } }
          public System.String Radius { get { return "Radius"; } }
          /// <summary>
          /// The RAxis, SAxis and TAxis families share the suffixes RotationFixity1,
          /// RotationFixity2, RotationStiffness, TranslationDirection, TranslationFixity1,
          /// TranslationFixity2 and TranslationStiffness. Only the RAxis family also has an
          /// Orientation entry, so "SAxisOrientation" or "TAxisOrientation" built from a pattern
          /// has no property here.
          /// </summary>
          public System.String RAxis { get { return "RAxis"; } }
          public System.String RAxisOrientation { get { return "RAxisOrientation"; } }
          /// <summary>
          /// Fixity names are numbered 1 and 2, whereas Force, Moment and ReferencePoint start at
          /// 0. A name built by index therefore needs a different base per family:
          /// "RAxisRotationFixity" + 0 does not exist, while "ReferencePoint" + 0 does.
          /// </summary>
          public System.String RAxisRotationFixity1 { get { return "RAxisRotationFixity1"; } }
          public System.String RAxisRotationFixity2 { get { return "RAxisRotationFixity2"; } }
          public System.String RAxisRotationStiffness { get { return "RAxisRotationStiffness"; } }
          public System.String RAxisTranslationDirection { get { return "RAxisTranslationDirection"; } }
          public System.String RAxisTranslationFixity1 { get { return "RAxisTranslationFixity1"; } }
          public System.String RAxisTranslationFixity2 { get { return "RAxisTranslationFixity2"; } }
          public System.String RAxisTranslationStiffness { get { return "RAxisTranslationStiffness"; } }
          /// <summary>
          /// The Reaction entries come in AtStart and AtEnd pairs for force and moment, listed End
          /// before Start. ReactionLimitState and Reactions have no such pairing.
          /// </summary>
          public System.String ReactionForceAtEnd { get { return "ReactionForceAtEnd"; } }
          public System.String ReactionForceAtStart { get { return "ReactionForceAtStart"; } }
          public System.String ReactionLimitState { get { return "ReactionLimitState"; } }
          public System.String ReactionMomentAtEnd { get { return "ReactionMomentAtEnd"; } }
          public System.String ReactionMomentAtStart { get { return "ReactionMomentAtStart"; } }
          public System.String Reactions { get { return "Reactions"; } }
          public System.String Rebars { get { return "Rebars"; } }
          public System.String ReferenceElevation { get { return "ReferenceElevation"; } }
          /// <summary>
          /// ReferencePoint0, ReferencePoint1 and ReferencePoint2 are the only reference-point
          /// names, with no unsuffixed ReferencePoint entry, unlike Force and Moment.
          /// </summary>
          public System.String ReferencePoint0 { get { return "ReferencePoint0"; } }
          public System.String ReferencePoint1 { get { return "ReferencePoint1"; } }
          public System.String ReferencePoint2 { get { return "ReferencePoint2"; } }
          public System.String RepresentedMembers { get { return "RepresentedMembers"; } }
          public System.String RepresentedBySupports { get { return "RepresentedBySupports"; } }
          public System.String Revision { get { return "Revision"; } }
          public System.String RightBarCount { get { return "RightBarCount"; } }
          public System.String Rotation { get { return "Rotation"; } }
          public System.String SAxis { get { return "SAxis"; } }
          public System.String SAxisRotationFixity1 { get { return "SAxisRotationFixity1"; } }
          public System.String SAxisRotationFixity2 { get { return "SAxisRotationFixity2"; } }
          public System.String SAxisRotationStiffness { get { return "SAxisRotationStiffness"; } }
          public System.String SAxisTranslationDirection { get { return "SAxisTranslationDirection"; } }
          public System.String SAxisTranslationFixity1 { get { return "SAxisTranslationFixity1"; } }
          public System.String SAxisTranslationFixity2 { get { return "SAxisTranslationFixity2"; } }
          public System.String SAxisTranslationStiffness { get { return "SAxisTranslationStiffness"; } }
          public System.String Segments { get { return "Segments"; } }
          public System.String Section { get { return "Section"; } }
          public System.String SectionName { get { return "SectionName"; } }
          public System.String Shape { get { return "Shape"; } }
          public System.String ShearStudZones { get { return "ShearStudZones"; } }
          public System.String ShortId { get { return "ShortId"; } }
          public System.String Spaces { get { return "Spaces"; } }
          public System.String Spacing { get { return "Spacing"; } }
          public System.String Span { get { return "Span"; } }
          public System.String SpecifiedElasticModulus { get { return "SpecifiedElasticModulus"; } }
          public System.String SpecifiedTensileStrength { get { return "SpecifiedTensileStrength"; } }
          public System.String StaggerLength { get { return "StaggerLength"; } }
          public System.String StandardsOrganization { get { return "StandardsOrganization"; } }
          public System.String StartBubble { get { return "StartBubble"; } }
          public System.String StartBubbleOffset { get { return "StartBubbleOffset"; } }
          public System.String StartHook { get { return "StartHook"; } }
          public System.String StartHookDirection { get { return "StartHookDirection"; } }
          public System.String StartHookDirections { get { return "StartHookDirections"; } }
          public System.String StartSection { get { return "StartSection"; } }
          /// <summary>
          /// As with the Reaction entries, the SteelConnectionTag names are a start and end pair
          /// whose only difference is the AtEnd or AtStart suffix.
          /// </summary>
          public System.String SteelConnectionTagAtEnd { get { return "SteelConnectionTagAtEnd"; } }
          public System.String SteelConnectionTagAtStart { get { return "SteelConnectionTagAtStart"; } }
          public System.String SteelDeck { get { return "SteelDeck"; } }
          public System.String Story { get { return "Story"; } }
          public System.String StudCount { get { return "StudCount"; } }
          public System.String StudDiameter { get { return "StudDiameter"; } }
          public System.String StudLength { get { return "StudLength"; } }
          public System.String StudTensileStrength { get { return "StudTensileStrength"; } }
          public System.String Surface { get { return "Surface"; } }
          public System.String SurfaceMember { get { return "SurfaceMember"; } }
          public System.String SyncId { get { return "SyncId"; } }
          public System.String SystemKind { get { return "SystemKind"; } }
          public System.String TAxis { get { return "TAxis"; } }
          public System.String TAxisRotationFixity1 { get { return "TAxisRotationFixity1"; } }
          public System.String TAxisRotationFixity2 { get { return "TAxisRotationFixity2"; } }
          public System.String TAxisRotationStiffness { get { return "TAxisRotationStiffness"; } }
          public System.String TAxisTranslationDirection { get { return "TAxisTranslationDirection"; } }
          public System.String TAxisTranslationFixity1 { get { return "TAxisTranslationFixity1"; } }
          public System.String TAxisTranslationFixity2 { get { return "TAxisTranslationFixity2"; } }
          public System.String TAxisTranslationStiffness { get { return "TAxisTranslationStiffness"; } }
          public System.String TensileStrength { get { return "TensileStrength"; } }
          public System.String TensileStrengthCalc { get { return "TensileStrengthCalc"; } }
          public System.String ThermalExpansionCoefficient { get { return "ThermalExpansionCoefficient"; } }
          public System.String Thickness { get { return "Thickness"; } }
          public System.String TopBarCount { get { return "TopBarCount"; } }
          public System.String TopHorizontalWidth { get { return "TopHorizontalWidth"; } }
          public System.String Transition { get { return "Transition"; } }
          public System.String UnitMass { get { return "UnitMass"; } }
          public System.String UnitMassForLoads { get { return "UnitMassForLoads"; } }
          public System.String Use { get { return "Use"; } }
          /// <summary>
          /// The UsedBy names form a group of independent literals. The two VaryingSectionSegments
          /// entries split by AtEnd and AtStart, and there are two separate SurfaceMember entries,
          /// one with a Modifiers suffix.
          /// </summary>
          public System.String UsedByBars { get { return "UsedByBars"; } }
          public System.String UsedByCompositeDecks { get { return "UsedByCompositeDecks"; } }
          public System.String UsedByCurveMembers { get { return "UsedByCurveMembers"; } }
          public System.String UsedByBuiltUpSectionComponents { get { return "UsedByBuiltUpSectionComponents"; } }
          public System.String UsedByFeatures { get { return "UsedByFeatures"; } }
          public System.String UsedByStories { get { return "UsedByStories"; } }
          public System.String UsedByVaryingSectionSegmentsAtEnd { get { return "UsedByVaryingSectionSegmentsAtEnd"; } }
          public System.String UsedByVaryingSectionSegmentsAtStart { get { return "UsedByVaryingSectionSegmentsAtStart"; } }
          public System.String UsedBySurfaceMembers { get { return "UsedBySurfaceMembers"; } }
          public System.String UsedBySurfaceMemberModifiers { get { return "UsedBySurfaceMemberModifiers"; } }
          public System.String UseProjectedScale { get { return "UseProjectedScale"; } }
          public System.String VaryingSection { get { return "VaryingSection"; } }
          public System.String WaveLength { get { return "WaveLength"; } }
          public System.String WebThickness { get { return "WebThickness"; } }
          public System.String WebThicknessBottom { get { return "WebThicknessBottom"; } }
          public System.String WebThicknessTop { get { return "WebThicknessTop"; } }
          public System.String Width { get { return "Width"; } }
          public System.String YieldStress { get { return "YieldStress"; } }
          /// <summary>
          /// The property list above is maintained by hand and is not derived from the API list
          /// that GetAllPropertyNames returns. Nothing in this class checks that the two hold the
          /// same names.
          /// </summary>
          public System.String ZoneLength { get { return "ZoneLength"; } }
   
   /// <summary>
   /// Retrieves the full list of property names
   /// </summary>
   /// <returns>List of property names</returns>
   public IList_string_ GetAllPropertyNames()
   {
      // The call is fully qualified because an unqualified IsmPropName inside this class binds to
      // ZensaTia.IsmPropName itself, which has only this instance method. The qualified form
      // reaches the Bentley API's static method, which returns a generic IList<string>.
      IList<string> listString = Bentley.Structural.Ism.Api_5_0.IsmPropName.GetAllPropertyNames();
      // A null from the API is passed through as null. A COM caller receives it as a null object
      // (Nothing in VB-style hosts) rather than as an empty list, so it must test for null before
      // iterating.
      if (listString == null)
         return null;
      // Generic interfaces such as IList<string> cannot be exposed through COM interop. The list
      // is therefore wrapped in a CIList_string_ and returned as the non-generic IList_string_
      // type, and each call builds a new wrapper.
      return new CIList_string_(listString);
   }
   }
}
