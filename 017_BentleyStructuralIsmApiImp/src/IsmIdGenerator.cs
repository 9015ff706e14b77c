using System;
using Bentley.Structural.Ism.Api_5_0;
using System.Globalization;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Class IsmIdGenerator.
    /// </summary>
    static class IsmIdGenerator
    {
        /// <summary>
        /// Generates a new regular id.
        /// </summary>
        /// <returns>System.String.</returns>
        public static String GenerateRegularId()
        {
            // The "D" format gives 32 hex digits in hyphenated groups with no braces, so these ids
            // never start with '{' like the composite keys built below.
            return Guid.NewGuid().ToString("D");
        }

        /// <summary>
        /// Determines whether the specified IsmObjectType has generated id.
        /// </summary>
        /// <param name="ismType">Type of the ism.</param>
        /// <returns><c>true</c> if the specified IsmObjectType has generated id; otherwise, <c>false</c>.</returns>
        public static bool HasGeneratedId(IsmObjectType ismType)
        {
            // Only these types get ids derived from their references by CalculateSubObjectId.
            // Every other type returns false.
            switch (ismType)
            {
                case IsmObjectType.SurfaceMemberModifier:
                case IsmObjectType.SurfaceMemberOpening:
                case IsmObjectType.CartesianGridLine:
                case IsmObjectType.CircularGridLine:
                case IsmObjectType.CustomGridLine:
                case IsmObjectType.RadialGridLine:
                case IsmObjectType.ShearStudZone:
                case IsmObjectType.StraightLineMemberLoad:
                case IsmObjectType.AnalyticalLineMemberReference:
                case IsmObjectType.LineMemberLoad:
                case IsmObjectType.PointsLoad:
                case IsmObjectType.LineMemberReaction:
                case IsmObjectType.LineSectionFeature:
                case IsmObjectType.LineSectionSupportFeature:
                case IsmObjectType.RebarSet:
                case IsmObjectType.RebarSetLocation:
                case IsmObjectType.RebarSetAlignment:
                case IsmObjectType.RebarSetBoundary:
                case IsmObjectType.RebarSetBounded:
                case IsmObjectType.RebarSetCircular:
                case IsmObjectType.RebarSetFree:
                case IsmObjectType.RebarSetRectangular:
                case IsmObjectType.RebarSetSpiral:
                case IsmObjectType.RebarShape:
                case IsmObjectType.RebarShapeSegmentCircularArc:
                case IsmObjectType.RebarShapeSegmentTangentPair:
                case IsmObjectType.RebarSymbol:
                case IsmObjectType.RebarShapeSegmentPolyArc:
                case IsmObjectType.DeformedRebarLocation:
                case IsmObjectType.DeformedRebarAlignmentPoint:
                case IsmObjectType.DeformedRebarBoundary:
                case IsmObjectType.DeformedRebarSet:
                case IsmObjectType.DeformedRebarSymbol:
                case IsmObjectType.BuiltUpSectionComponent:
                case IsmObjectType.AnalysisFee_CLmts:
                case IsmObjectType.AnalysisFee_CMoments:
                case IsmObjectType.AnalysisFee_CShear:
                case IsmObjectType.AnalysisFee_Reactions:
                case IsmObjectType.VaryingSectionSegment:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Calculates the sub object id.
        /// </summary>
        /// <param name="ismType">Type of the ism.</param>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateSubObjectId(IsmObjectType ismType, Object[] references)
        {
            // Every type listed in HasGeneratedId must have a case here, apart from the four
            // AnalysisFee types and PointsLoad, which have no schema class to create and reach the
            // internal error below. The loads, reaction, features and rebars that the load case and
            // spanning member add take their id from the first reference as well.
            switch (ismType)
            {
                case IsmObjectType.SurfaceMemberModifier: return CalculateSurfaceMemberModifierId(references);
                case IsmObjectType.SurfaceMemberOpening: return CalculateSurfaceMemberOpeningId(references);
                case IsmObjectType.CartesianGridLine: return CalculateCartesianGridLineId(references);
                case IsmObjectType.CircularGridLine: return CalculateCircularGridLineId(references);
                case IsmObjectType.CustomGridLine: return CalculateCustomGridLineId(references);
                case IsmObjectType.RadialGridLine: return CalculateRadialGridLineId(references);
                case IsmObjectType.ShearStudZone: return CalculateShearStudZoneId(references);
                case IsmObjectType.StraightLineMemberLoad: 
                case IsmObjectType.AnalyticalLineMemberReference:
                case IsmObjectType.LineMemberLoad:
                case IsmObjectType.PointForceMemberLoad:
                case IsmObjectType.CurveForceMemberLoad:
                case IsmObjectType.SurfaceForceMemberLoad:
                    // The member-load types share one id rule. Callers must supply distinct
                    // reference strings if the ids must differ.
                    return CalculateMemberLoadId(references);
                case IsmObjectType.LineMemberReaction:
                case IsmObjectType.PointReaction:
                    return CalculateReactionId(references);
                case IsmObjectType.LineSectionFeature:
                case IsmObjectType.LineSectionSupportFeature: 
                case IsmObjectType.FeatureAddition:
                case IsmObjectType.FeatureSubtraction:
                    return CalculateFeatureId(references);
                case IsmObjectType.RebarSet:
                case IsmObjectType.RebarSetLocation:
                case IsmObjectType.RebarSetAlignment:
                case IsmObjectType.RebarSetBoundary:
                case IsmObjectType.RebarSetBounded:
                case IsmObjectType.RebarSetCircular:
                case IsmObjectType.RebarSetFree:
                case IsmObjectType.RebarSetRectangular:
                case IsmObjectType.RebarSetSpiral:
                case IsmObjectType.RebarShape:
                case IsmObjectType.RebarShapeSegmentCircularArc:
                case IsmObjectType.RebarShapeSegmentTangentPair:
                case IsmObjectType.RebarSymbol:
                case IsmObjectType.RebarShapeSegmentPolyArc:
                case IsmObjectType.DeformedRebarLocation:
                case IsmObjectType.DeformedRebarAlignmentPoint:
                case IsmObjectType.DeformedRebarBoundary:
                case IsmObjectType.DeformedRebarSet:
                case IsmObjectType.DeformedRebarSymbol:
                case IsmObjectType.AreaSurfaceRebar:
                case IsmObjectType.ConcentratedSurfaceRebar:
                case IsmObjectType.CustomPerpendicularRebar:
                case IsmObjectType.CircleTieRebar:
                case IsmObjectType.SpiralTieRebar:
                case IsmObjectType.RectangleTieRebar:
                case IsmObjectType.LappedTopRectangleTieRebar:
                case IsmObjectType.DiamondTieRebar:
                case IsmObjectType.OpenUTieRebar:
                case IsmObjectType.StraightPerpendicularRebar:
                case IsmObjectType.CustomParallelRebar:
                case IsmObjectType.CircleParallelRebar:
                case IsmObjectType.GridParallelRebar:
                case IsmObjectType.LayerParallelRebar:
                case IsmObjectType.RectangleParallelRebar:
                case IsmObjectType.SingleRebar:
                    return CalculateRebarId(references);
                case IsmObjectType.BuiltUpSectionComponent: return CalculateBuiltUpSectionComponentId(references);
                case IsmObjectType.VaryingSectionSegment: return CalculateVaryingSectionSegmentId(references);
            }
            // ThrowInternalError is expected to throw, so the return below only satisfies the
            // compiler.
            IsmExceptionHelper.ThrowInternalError("Unknown ismType (\"" + ismType + "\" in IsmIdGenerator.GenerateId");
            return null;
        }

        /// <summary>
        /// Calculates the surface member modifier id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateSurfaceMemberModifierId(Object[] references)
        {
            // The id is the caller's first reference string, returned as is. A null there gives a
            // null id, and a non-string throws InvalidCastException.
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the surface member opening id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateSurfaceMemberOpeningId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the cartesian grid line id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateCartesianGridLineId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the circular grid line id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateCircularGridLineId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the radial grid line id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateRadialGridLineId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the custom grid line id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateCustomGridLineId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the member load id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateMemberLoadId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the feature id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateFeatureId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the reaction id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateReactionId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// All rebar and deformed rebar types take their id straight from the first reference
        /// string.
        /// </summary>
        public static String CalculateRebarId(Object[] references)
        {
            String groupId = (String)references[0];
            return groupId;
        }

        /// <summary>
        /// Calculates the ism table section id.
        /// </summary>
        /// <param name="standardsOrganization">The standards organization.</param>
        /// <param name="revision">The revision.</param>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <param name="sectionName">Name of the section.</param>
        /// <returns>IsmTableSectionId.</returns>
        public static String CalculateTableSectionId(String standardsOrganization, String revision, String manufacturer, String sectionName)
        {
            // Parts are joined unescaped, so a part holding '{' or '}' shifts the braces.
            // Different parts can then give the same key, for example manufacturer "a}{b" with
            // name "c" against manufacturer "a" with name "b}{c".
            return ("{TS}" + "{" + standardsOrganization + "}{" + revision + "}{" + manufacturer + "}{" + sectionName + "}");
        }

        /// <summary>
        /// Calculates the built up section component id.
        /// </summary>
        /// <param name="builtUpSection">The built up section.</param>
        /// <param name="index">The index.</param>
        /// <returns>System.String.</returns>
        public static String CalculateBuiltUpSectionComponentId (IsmBuiltUpSection builtUpSection, int index)
        {
            // The invariant culture keeps the index free of culture-specific formatting, so an
            // index of 3 gives "{BUSC}{<section id>}{3}" on any machine. Negative indexes keep
            // their minus sign.
            return ("{BUSC}" + "{" + builtUpSection.Id + "}{" + index.ToString (CultureInfo.InvariantCulture) + "}");
        }

        /// <summary>
        /// Expects the section at index 0 and the int index at index 1. An array shorter than that
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static String CalculateBuiltUpSectionComponentId(Object [] references)
        {
            IsmBuiltUpSection builtUpSection = (IsmBuiltUpSection)references[0];
            // Unboxing needs a boxed int exactly. A boxed long or short throws
            // InvalidCastException.
            int index = (int)references[1];

            return CalculateBuiltUpSectionComponentId(builtUpSection, index);
        }

        /// <summary>
        /// Calculates the varying section segment id.
        /// </summary>
        /// <param name="varyingSection">The varying section.</param>
        /// <param name="index">The index.</param>
        /// <returns>System.String.</returns>
        public static String CalculateVaryingSectionSegmentId(IsmVaryingSection varyingSection, int index)
        {
            return ("{VSSS}" + "{" + varyingSection.Id + "}{" + index.ToString (CultureInfo.InvariantCulture) + "}");
        }

        /// <summary>
        /// Calculates the varying section segment id.
        /// </summary>
        /// <param name="references">The references.</param>
        /// <returns>System.String.</returns>
        public static String CalculateVaryingSectionSegmentId(Object[] references)
        {
            // Same layout as the built-up overload: the section at 0 and a boxed int at 1.
            IsmVaryingSection varyingSection = (IsmVaryingSection)references[0];
            int index = (int)references[1];

            return CalculateVaryingSectionSegmentId(varyingSection, index);
        }

        /// <summary>
        /// Calculates the shear stud zone id.
        /// </summary>
        /// <param name="curveMember">The curve member.</param>
        /// <param name="index">The index.</param>
        /// <returns>System.String.</returns>
        public static String CalculateShearStudZoneId(IsmCurveMember curveMember, int index)
        {
            return ("{SSZ}" + "{" + curveMember.Id + "}{" + index.ToString (CultureInfo.InvariantCulture) + "}");
        }

        /// <summary>
        /// Same layout: the curve member at 0 and a boxed int at 1.
        /// </summary>
        public static String CalculateShearStudZoneId(Object[] references)
        {
            IsmCurveMember curveMember = (IsmCurveMember)references[0];
            int index = (int)references[1];

            return CalculateShearStudZoneId(curveMember, index);
        }

        public static String CalculateTableSteelDeckId(String organization, String revision,
            String profileName, String thicknessId)
        {
            // The thickness part must come last, because GetTableSteelDeckThicknessId reads
            // whatever follows the final '{'.
            return "{TSD}{" + organization + "}{" +
                revision + "}{" + profileName + "}{" + thicknessId + "}";
        }

        public static String GetTableSteelDeckThicknessId(String tableSteelDeckId)
        {
            // Assumes the id ends with "{thickness}" and the thickness itself holds no '{'. For
            // "{TSD}{A}{1}{P}{0.9}" the last '{' sits before "0.9}", the substring after it is
            // "0.9}", and dropping the final character gives "0.9". An id with no '{' gives
            // lastPos -1, so the whole string minus its last character comes back.
            int lastPos = tableSteelDeckId.LastIndexOf('{');
            String firstPart = tableSteelDeckId.Substring(lastPos + 1);
            // Throws when nothing follows the last '{', since the length would be -1.
            String result = firstPart.Substring(0, firstPart.Length - 1);
            return result;
        }

         public static String CalculateTableSteelJoistId(String organization, String revision,
            String joistName, IsmSteelJoistBearing bearing)
        {
            // "G" writes the enum member name, or the number when the value is not a defined
            // member, so renaming a member changes every key built from it.
            return "{TSJ}{" + organization + "}{" +
                revision + "}{" + joistName + "}{" + bearing.ToString("G") + "}";
        }
    }
}
