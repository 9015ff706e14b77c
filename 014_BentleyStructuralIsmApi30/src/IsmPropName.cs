using System;
using System.Collections.Generic;
using System.Reflection;

#if API_7_0
namespace Bentley.Structural.Ism.Api_7_0
#elif API_5_0
namespace Bentley.Structural.Ism.Api_5_0
#elif API_4_0
namespace Bentley.Structural.Ism.Api_4_0
#else
namespace Bentley.Structural.Ism.Api_3_0
#endif
{
    /// <summary>
    /// Each constant's value equals its field name. GetAllPropertyNames returns field names, so
    /// this equality is what makes its output usable as property names.
    /// </summary>
    public static class IsmPropName
    {
        /// <summary>
        /// New names must be public const String to be listed by GetAllPropertyNames. A static
        /// readonly field is not a literal and is skipped.
        /// </summary>
        public const String AnalysisKind = "AnalysisKind";
        public const String Angle = "Angle";
        public const String Area = "Area";
        public const String AxialBehavior = "AxialBehavior";
        public const String BarCount = "BarCount";
        public const String BarDirection = "BarDirection";
        public const String BarLength = "BarLength";
        public const String BarPositions = "BarPositions";
        public const String Bars = "Bars";
        public const String BarShape = "BarShape";
        public const String BarSpacing = "BarSpacing";
        public const String BarsPerLayer = "BarsPerLayer";
        public const String Bearing = "Bearing";
        public const String BendingBehavior = "BendingBehavior";
        public const String BottomBarCount = "BottomBarCount";
        public const String BottomHorizontalWidth = "BottomHorizontalWidth";
        public const String Boundary = "Boundary";
        public const String BuiltUpSection = "BuiltUpSection";
        public const String Cage = "Cage";
        public const String Camber = "Camber";
        public const String Coating = "Coating";
        public const String Components = "Components";
        public const String CompressiveStrength = "CompressiveStrength";
        public const String CompressiveStrengthTest = "CompressiveStrengthTest";
        public const String Concrete = "Concrete";
        public const String ConsiderMemberOpenings = "ConsiderMemberOpenings";
        public const String Coordinate = "Coordinate";
        public const String CornerBarCount = "CornerBarCount";
        public const String CustomBendRadii = "CustomBendRadii";
        public const String CustomEndHookExtension = "CustomEndHookExtension";
        public const String CustomEndHookRadius = "CustomEndHookRadius";
        public const String CustomStartHookExtension = "CustomStartHookExtension";
        public const String CustomStartHookRadius = "CustomStartHookRadius";
        public const String DetailingCode = "DetailingCode";
        public const String DiagonalWidth = "DiagonalWidth";
        public const String Depth = "Depth";
        public const String Diameter = "Diameter";
        public const String ElasticModulus = "ElasticModulus";
        public const String ElasticModulusCalc = "ElasticModulusCalc";
        public const String EndAndSideCover = "EndAndSideCover";
        public const String EndBubble = "EndBubble";
        public const String EndHook = "EndHook";
        public const String EndHookDirection = "EndHookDirection";
        public const String EndHookDirections = "EndHookDirections";
        public const String EndSection = "EndSection";
        public const String Features = "Features";
        public const String FirstLoadCompressiveStrength = "FirstLoadCompressiveStrength";
        public const String FirstLoadSpecifiedElasticModulus = "FirstLoadSpecifiedElasticModulus";
        public const String FirstLoadSpecifiedTensileStrength = "FirstLoadSpecifiedTensileStrength";
        public const String FlangeThickness = "FlangeThickness";
        public const String FlangeWidth = "FlangeWidth";
        public const String Force = "Force";
        public const String Force0 = "Force0";
        public const String Force1 = "Force1";
        public const String Force2 = "Force2";
        public const String Geometry = "Geometry";
        public const String Grid = "Grid";
        public const String Grids = "Grids";
        public const String GridLineKind = "GridLineKind";
        public const String GridLines = "GridLines";
        public const String IncludesSelfWeightLoads = "IncludesSelfWeightLoads";
        public const String Id = "Id";
        public const String Index = "Index";
        public const String IsNodalLoad = "IsNodalLoad";
        public const String JoistName = "JoistName";
        public const String LayerCount = "LayerCount";
        public const String LayoutBoundary = "LayoutBoundary";
        public const String LayoutDirection = "LayoutDirection";
        public const String LayoutPath = "LayoutPath";
        /// <summary>
        /// Available in release Feb 2008 or greater
        /// </summary>
        public const String LayoutPoint = "LayoutPoint";
        public const String LeftBarCount = "LeftBarCount";
        public const String Length = "Length";
        public const String LipLength = "LipLength";
        public const String LoadCase = "LoadCase";
        /// <summary>
        /// Available in release Aug 2008 or greater
        /// </summary>
        public const String LoadCause = "LoadCause";
        public const String LoadKind = "LoadKind";
        public const String LoadResistance = "LoadResistance";
        public const String Loads = "Loads";
        public const String Location = "Location";
        public const String Manufacturer = "Manufacturer";
        public const String Material = "Material";
        public const String MaximumAngle = "MaximumAngle";
        public const String MaximumExtent = "MaximumExtent";
        public const String MaximumRadius = "MaximumRadius";
        public const String Member = "Member";
        public const String Members = "Members";
        /// <summary>
        /// Available in release February 2010 or greater
        /// </summary>
        public const String MembersOn = "MembersOn";
        public const String MinimumAngle = "MinimumAngle";
        public const String MinimumExtent = "MinimumExtent";
        public const String MinimumRadius = "MinimumRadius";
        public const String MirrorShapeAboutYAxis = "MirrorShapeAboutYAxis";
        public const String ModificationPriority = "ModificationPriority";
        public const String Modifiers = "Modifiers";
        public const String Moment = "Moment";
        public const String Moment0 = "Moment0";
        public const String Moment1 = "Moment1";
        public const String Moment2 = "Moment2";
        public const String Name = "Name";
        public const String Nodes = "Nodes";
        public const String Offset = "Offset";
        public const String Openings = "Openings";
        public const String Organization = "Organization";
        public const String Orientation = "Orientation";
        public const String Origin = "Origin";
        public const String OverlapWidth = "OverlapWidth";
        public const String ParametricShapeKind = "ParametricShapeKind";
        public const String PlacementPoint = "PlacementPoint";
        public const String PlacementSurface = "PlacementSurface";
        public const String PointLoad = "PointLoad";
        public const String PoissonsRatio = "PoissonsRatio";
        public const String Priority = "Priority";
        public const String Profile = "Profile";
        public const String ProfileName = "ProfileName";
        public const String ProxyType = "ProxyType";
        public const String Radius = "Radius";
        public const String RAxis = "RAxis";
        public const String RAxisOrientation = "RAxisOrientation";
        public const String RAxisRotationFixity1 = "RAxisRotationFixity1";
        public const String RAxisRotationFixity2 = "RAxisRotationFixity2";
        public const String RAxisRotationStiffness = "RAxisRotationStiffness";
        public const String RAxisTranslationDirection = "RAxisTranslationDirection";
        public const String RAxisTranslationFixity1 = "RAxisTranslationFixity1";
        public const String RAxisTranslationFixity2 = "RAxisTranslationFixity2";
        public const String RAxisTranslationStiffness = "RAxisTranslationStiffness";
        public const String ReactionForceAtEnd = "ReactionForceAtEnd";
        public const String ReactionForceAtStart = "ReactionForceAtStart";
        /// <summary>
        /// Available subsequent to May 2007 release
        /// </summary>
        public const String ReactionLimitState = "ReactionLimitState";
        public const String ReactionMomentAtEnd = "ReactionMomentAtEnd";
        public const String ReactionMomentAtStart = "ReactionMomentAtStart";
        public const String Reactions = "Reactions";
        public const String Rebars = "Rebars";
        public const String ReferenceElevation = "ReferenceElevation";
        public const String ReferencePoint0 = "ReferencePoint0";
        public const String ReferencePoint1 = "ReferencePoint1";
        public const String ReferencePoint2 = "ReferencePoint2";
        public const String RepresentedMembers = "RepresentedMembers";
        public const String RepresentedBySupports = "RepresentedBySupports";
        public const String Revision = "Revision";
        public const String RightBarCount = "RightBarCount";
        public const String Rotation = "Rotation";
        public const String SAxis = "SAxis";
        public const String SAxisRotationFixity1 = "SAxisRotationFixity1";
        public const String SAxisRotationFixity2 = "SAxisRotationFixity2";
        public const String SAxisRotationStiffness = "SAxisRotationStiffness";
        public const String SAxisTranslationDirection = "SAxisTranslationDirection";
        public const String SAxisTranslationFixity1 = "SAxisTranslationFixity1";
        public const String SAxisTranslationFixity2 = "SAxisTranslationFixity2";
        public const String SAxisTranslationStiffness = "SAxisTranslationStiffness";
        public const String Segments = "Segments";
        public const String Section = "Section";
        public const String SectionName = "SectionName";
        public const String Shape = "Shape";
        public const String ShearStudZones = "ShearStudZones";
        public const String ShortId = "ShortId";
        public const String Spaces = "Spaces";
        public const String Spacing = "Spacing";
        public const String SpecifiedElasticModulus = "SpecifiedElasticModulus";
        public const String SpecifiedTensileStrength = "SpecifiedTensileStrength";
        public const String StaggerLength = "StaggerLength";
        public const String StandardsOrganization = "StandardsOrganization";
        public const String StartBubble = "StartBubble";
        public const String StartHook = "StartHook";
        public const String StartHookDirection = "StartHookDirection";
        public const String StartHookDirections = "StartHookDirections";
        public const String StartSection = "StartSection";
        public const String SteelConnectionTagAtEnd = "SteelConnectionTagAtEnd";
        public const String SteelConnectionTagAtStart = "SteelConnectionTagAtStart";
        public const String SteelDeck = "SteelDeck";
        public const String Story = "Story";
        public const String StudCount = "StudCount";
        public const String StudDiameter = "StudDiameter";
        public const String StudLength = "StudLength";
        public const String StudTensileStrength = "StudTensileStrength";
        public const String Surface = "Surface";
        public const String SurfaceMember = "SurfaceMember";
        public const String SystemKind = "SystemKind";
        public const String TAxis = "TAxis";
        public const String TAxisRotationFixity1 = "TAxisRotationFixity1";
        public const String TAxisRotationFixity2 = "TAxisRotationFixity2";
        public const String TAxisRotationStiffness = "TAxisRotationStiffness";
        public const String TAxisTranslationDirection = "TAxisTranslationDirection";
        public const String TAxisTranslationFixity1 = "TAxisTranslationFixity1";
        public const String TAxisTranslationFixity2 = "TAxisTranslationFixity2";
        public const String TAxisTranslationStiffness = "TAxisTranslationStiffness";
        public const String TensileStrength = "TensileStrength";
        public const String TensileStrengthCalc = "TensileStrengthCalc";
        public const String ThermalExpansionCoefficient = "ThermalExpansionCoefficient";
        public const String Thickness = "Thickness";
        public const String TopBarCount = "TopBarCount";
        public const String TopHorizontalWidth = "TopHorizontalWidth";
        public const String Transition = "Transition";
        public const String UnitMass = "UnitMass";
        public const String UnitMassForLoads = "UnitMassForLoads";
        public const String Use = "Use";
        public const String UsedByBars = "UsedByBars";
        public const String UsedByCompositeDecks = "UsedByCompositeDecks";
        public const String UsedByCurveMembers = "UsedByCurveMembers";
        public const String UsedByBuiltUpSectionComponents = "UsedByBuiltUpSectionComponents";
        public const String UsedByFeatures = "UsedByFeatures";
        public const String UsedByStories = "UsedByStories";
        public const String UsedByVaryingSectionSegmentsAtEnd = "UsedByVaryingSectionSegmentsAtEnd";
        public const String UsedByVaryingSectionSegmentsAtStart = "UsedByVaryingSectionSegmentsAtStart";
        public const String UsedBySurfaceMembers = "UsedBySurfaceMembers";
        public const String UsedBySurfaceMemberModifiers = "UsedBySurfaceMemberModifiers";
        public const String UseProjectedScale = "UseProjectedScale";
        public const String VaryingSection = "VaryingSection";
        public const String WaveLength = "WaveLength";
        public const String WebThickness = "WebThickness";
        public const String Width = "Width";
        public const String YieldStress = "YieldStress";
        public const String ZoneLength = "ZoneLength";

        /// <summary>
        /// Builds a fresh list by reflection on every call, so callers may modify it freely.
        /// </summary>
        public static IList<String> GetAllPropertyNames()
        {
            Type type = typeof(IsmPropName);

            // Find all public static string variables
            BindingFlags flags = BindingFlags.Static|BindingFlags.Public|BindingFlags.DeclaredOnly;
            // Reflection does not guarantee that fields come back in declaration order, so callers
            // should not rely on the order.
            FieldInfo[] fields = type.GetFields(flags);

            // fields.Length is only an upper bound, because non-string or non-literal fields are
            // skipped.
            List<String> list = new List<String>(fields.Length);

            Type stringType = typeof(String);
            foreach (FieldInfo   info in   fields)
            {
                // IsLiteral is true only for const fields.
                if (info.IsLiteral && info.FieldType.Equals(stringType))
                {
                    // Adds the field name, not its value. The two match only because of the naming
                    // convention above.
                    list.Add(info.Name);
                }
            }

            return list;
        }
    }
}
