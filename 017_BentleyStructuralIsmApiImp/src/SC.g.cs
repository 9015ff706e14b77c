using System.Collections;
using System.Collections.Generic;

namespace Bentley.Structural.Ism.ApiImp
{
internal static partial class SC
    {

    // cast list to list
    public static List<Api_3_0.IIsmRebar> Cast3(List<IsmRebar> list) { return CastList <IsmRebar, Api_3_0.IIsmRebar>          (list); }
    public static List<Api_3_0.IIsmRebarCage> Cast3(List<IsmRebarCage> list) { return CastList <IsmRebarCage, Api_3_0.IIsmRebarCage>          (list); }
    public static List<Api_3_0.IIsmRebarMaterial> Cast3(List<IsmRebarMaterial> list) { return CastList <IsmRebarMaterial, Api_3_0.IIsmRebarMaterial>          (list); }
    public static List<Api_3_0.IIsmRectangleParallelRebar> Cast3(List<IsmRectangleParallelRebar> list) { return CastList <IsmRectangleParallelRebar, Api_3_0.IIsmRectangleParallelRebar>          (list); }
    public static List<Api_3_0.IIsmRectangleTieRebar> Cast3(List<IsmRectangleTieRebar> list) { return CastList <IsmRectangleTieRebar, Api_3_0.IIsmRectangleTieRebar>          (list); }
    public static List<Api_3_0.IIsmShearStudZone> Cast3(this List<IsmShearStudZone> list) { return CastList <IsmShearStudZone, Api_3_0.IIsmShearStudZone>          (list); }
    public static List<Api_3_0.IIsmSineWaveSteelDeck> Cast3(List<IsmSineWaveSteelDeck> list) { return CastList <IsmSineWaveSteelDeck, Api_3_0.IIsmSineWaveSteelDeck>          (list); }
    public static List<Api_3_0.IIsmSingleRebar> Cast3(List<IsmSingleRebar> list) { return CastList <IsmSingleRebar, Api_3_0.IIsmSingleRebar>          (list); }
    public static List<Api_3_0.IIsmSjiParallelChordJoistGirder> Cast3(List<IsmSjiParallelChordJoistGirder> list) { return CastList <IsmSjiParallelChordJoistGirder, Api_3_0.IIsmSjiParallelChordJoistGirder>          (list); }
    public static List<Api_3_0.IIsmSpanningMember> Cast3(List<IsmSpanningMember> list) { return CastList <IsmSpanningMember, Api_3_0.IIsmSpanningMember>          (list); }
    public static List<Api_3_0.IIsmSpiralTieRebar> Cast3(List<IsmSpiralTieRebar> list) { return CastList <IsmSpiralTieRebar, Api_3_0.IIsmSpiralTieRebar>          (list); }
    public static List<Api_3_0.IIsmStandardsError> Cast3(List<IsmStandardsError> list) { return CastList <IsmStandardsError, Api_3_0.IIsmStandardsError>          (list); }
    public static List<Api_3_0.IIsmStandardSteelDeck> Cast3(List<IsmStandardSteelDeck> list) { return CastList <IsmStandardSteelDeck, Api_3_0.IIsmStandardSteelDeck>          (list); }
    public static List<Api_3_0.IIsmStraightPerpendicularRebar> Cast3(List<IsmStraightPerpendicularRebar> list) { return CastList <IsmStraightPerpendicularRebar, Api_3_0.IIsmStraightPerpendicularRebar>          (list); }
    public static List<Api_3_0.IIsmSteel> Cast3(List<IsmSteel> list) { return CastList <IsmSteel, Api_3_0.IIsmSteel>          (list); }
    public static List<Api_3_0.IIsmStory> Cast3(List<IsmStory> list) { return CastList <IsmStory, Api_3_0.IIsmStory>          (list); }
    public static List<Api_3_0.IIsmSupportMember> Cast3(List<IsmSupportMember> list) { return CastList <IsmSupportMember, Api_3_0.IIsmSupportMember>          (list); }
    public static List<Api_3_0.IIsmSurfaceForceMemberLoad> Cast3(List<IsmSurfaceForceMemberLoad> list) { return CastList <IsmSurfaceForceMemberLoad, Api_3_0.IIsmSurfaceForceMemberLoad>          (list); }
    public static List<Api_3_0.IIsmSurfaceMember> Cast3(this List<IsmSurfaceMember> list) { return CastList <IsmSurfaceMember, Api_3_0.IIsmSurfaceMember>          (list); }
    public static List<Api_3_0.IIsmSurfaceMemberModifier> Cast3(this List<IsmSurfaceMemberModifier> list) { return CastList <IsmSurfaceMemberModifier, Api_3_0.IIsmSurfaceMemberModifier>          (list); }
    public static List<Api_3_0.IIsmSurfaceMemberRegion> Cast3(List<IsmSurfaceMemberRegion> list) { return CastList <IsmSurfaceMemberRegion, Api_3_0.IIsmSurfaceMemberRegion>          (list); }
    public static List<Api_3_0.IIsmSurfaceMemberOpening> Cast3(List<IsmSurfaceMemberOpening> list) { return CastList <IsmSurfaceMemberOpening, Api_3_0.IIsmSurfaceMemberOpening>          (list); }
    public static List<Api_3_0.IIsmTableSection> Cast3(List<IsmTableSection> list) { return CastList <IsmTableSection, Api_3_0.IIsmTableSection>          (list); }
    public static List<Api_3_0.IIsmTableSteelDeck> Cast3(List<IsmTableSteelDeck> list) { return CastList <IsmTableSteelDeck, Api_3_0.IIsmTableSteelDeck>          (list); }
    public static List<Api_3_0.IIsmTableSteelJoist> Cast3(List<IsmTableSteelJoist> list) { return CastList <IsmTableSteelJoist, Api_3_0.IIsmTableSteelJoist>          (list); }
    public static List<Api_3_0.IIsmTimber> Cast3(List<IsmTimber> list) { return CastList <IsmTimber, Api_3_0.IIsmTimber>          (list); }
    public static List<Api_3_0.IIsmVaryingSection> Cast3(List<IsmVaryingSection> list) { return CastList <IsmVaryingSection, Api_3_0.IIsmVaryingSection>          (list); }
    public static List<Api_3_0.IIsmVaryingSectionSegment> Cast3(List<IsmVaryingSectionSegment> list) { return CastList <IsmVaryingSectionSegment, Api_3_0.IIsmVaryingSectionSegment>          (list); }

    public static List<IsmGeometric3D> Cast(IList<Api_3_0.IIsmGeometric3D> list) { return CastList<Api_3_0.IIsmGeometric3D, IsmGeometric3D>         (list); }
    public static List<IsmGrid        > Cast(IList<Api_3_0.IIsmGrid        > list) { return CastList<Api_3_0.IIsmGrid        , IsmGrid        >         (list); }
    public static List<IsmMember      > Cast(IList<Api_3_0.IIsmMember      > list) { return CastList<Api_3_0.IIsmMember      , IsmMember      >         (list); }
    public static List<IsmNode        > Cast(IList<Api_3_0.IIsmNode        > list) { return CastList<Api_3_0.IIsmNode        , IsmNode        >         (list); }
    public static List<IsmPoint2D     > Cast(IList<Api_3_0.IIsmPoint2D     > list) { return CastList<Api_3_0.IIsmPoint2D     , IsmPoint2D     >         (list); }
    public static List<IsmSpanningMember> Cast(IList<Api_3_0.IIsmSpanningMember> list) { return CastList<Api_3_0.IIsmSpanningMember, IsmSpanningMember>         (list); }
    public static List<IsmSupportMember> Cast(IList<Api_3_0.IIsmSupportMember> list) { return CastList<Api_3_0.IIsmSupportMember, IsmSupportMember>         (list); }

	public static List<Api_5_0.IsmObjectType> Cast(IList<Api_3_0.IsmObjectType> list) { return CastList<Api_3_0.IsmObjectType, Api_5_0.IsmObjectType>         (list); }

    public static List<Api_3_0.IsmObjectType> Cast3(List<Api_5_0.IsmObjectType> list) { return CastList<Api_5_0.IsmObjectType, Api_3_0.IsmObjectType>         (list); }

    // cast array to array
    public static IsmCurve2D[         ] Cast(Api_3_0.IIsmCurve2D[         ] array) { return CastArray <Api_3_0.IIsmCurve2D         , IsmCurve2D         > (array); }
    public static IsmCurve3D[         ] Cast(Api_3_0.IIsmCurve3D[         ] array) { return CastArray <Api_3_0.IIsmCurve3D         , IsmCurve3D         > (array); }
    public static IsmPoint2D[         ] Cast(Api_3_0.IIsmPoint2D[         ] array) { return CastArray <Api_3_0.IIsmPoint2D         , IsmPoint2D         > (array); }
    public static IsmPoint3D[         ] Cast(Api_3_0.IIsmPoint3D[         ] array) { return CastArray <Api_3_0.IIsmPoint3D         , IsmPoint3D         > (array); }
    public static IsmSurface2D[       ] Cast(Api_3_0.IIsmSurface2D[       ] array) { return CastArray <Api_3_0.IIsmSurface2D       , IsmSurface2D       > (array); }

    public static Api_3_0.IIsmCurve2D[         ] Cast3(IsmCurve2D[         ] array) { return CastArray <IsmCurve2D         , Api_3_0.IIsmCurve2D         > (array); }
    public static Api_3_0.IIsmCurve3D[         ] Cast3(IsmCurve3D[         ] array) { return CastArray <IsmCurve3D         , Api_3_0.IIsmCurve3D         > (array); }
    public static Api_3_0.IIsmPoint2D[         ] Cast3(IsmPoint2D[         ] array) { return CastArray <IsmPoint2D         , Api_3_0.IIsmPoint2D         > (array); }
    public static Api_3_0.IIsmPoint3D[         ] Cast3(IsmPoint3D[         ] array) { return CastArray <IsmPoint3D         , Api_3_0.IIsmPoint3D         > (array); }

    // cast universal
    public static object UniversalCastIn3(object value) { return InternalUniversalCastIn3(value); }
    public static object UniversalCastOut3(object value) { return InternalUniversalCastOut3(value); }

    public static object[] UniversalCastIn3(object[] value) { return InternalUniversalCastIn3(value); }

    // cast generated
    public static IsmAluminum Cast(Api_4_0.IIsmAluminum value)
        {
        return (IsmAluminum) value;
        }

    public static IsmAxesOrientation3D Cast(Api_4_0.IIsmAxesOrientation3D value)
        {
        return (IsmAxesOrientation3D) value;
        }

    public static IsmCartesianGrid Cast(Api_4_0.IIsmCartesianGrid value)
        {
        return (IsmCartesianGrid) value;
        }

    public static IsmCartesianGridLine Cast(Api_4_0.IIsmCartesianGridLine value)
        {
        return (IsmCartesianGridLine) value;
        }

    public static IsmCircularArc2D Cast(Api_4_0.IIsmCircularArc2D value)
        {
        return (IsmCircularArc2D) value;
        }

    public static IsmCircularArc3D Cast(Api_4_0.IIsmCircularArc3D value)
        {
        return (IsmCircularArc3D) value;
        }

    public static IsmCircularGridLine Cast(Api_4_0.IIsmCircularGridLine value)
        {
        return (IsmCircularGridLine) value;
        }

    public static IsmConcrete Cast(Api_4_0.IIsmConcrete value)
        {
        return (IsmConcrete) value;
        }

    public static IsmCoordinateSystem3D Cast(this Api_4_0.IIsmCoordinateSystem3D value)
        {
        return (IsmCoordinateSystem3D) value;
        }

    public static IsmConstantSection Cast(Api_4_0.IIsmConstantSection value)
        {
        return (IsmConstantSection) value;
        }

    public static IsmCurve2D Cast(this Api_4_0.IIsmCurve2D value)
        {
        return (IsmCurve2D) value;
        }
    public static IsmCurve3D Cast(this Api_4_0.IIsmCurve3D value)
        {
        return (IsmCurve3D) value;
        }
    public static IsmCurveChain3D Cast(Api_4_0.IIsmCurveChain3D value)
        {
        return (IsmCurveChain3D) value;
        }
    public static IsmCurveMemberMaterial Cast(this Api_4_0.IIsmCurveMemberMaterial value)
        {
        return (IsmCurveMemberMaterial) value;
        }
    public static IsmCustomData Cast(Api_4_0.IIsmCustomData value)
        {
        return (IsmCustomData) value;
        }
    public static IsmDesignHistoryRevision Cast(Api_4_0.IIsmDesignHistoryRevision value)
        {
        return (IsmDesignHistoryRevision) value;
        }
    public static IsmFeatureMaterial Cast(Api_4_0.IIsmFeatureMaterial value)
        {
        return (IsmFeatureMaterial) value;
        }
    public static IsmGeometric Cast(Api_4_0.IIsmGeometric value)
        {
        return (IsmGeometric) value;
        }
    public static IsmGeometric2D Cast(Api_4_0.IIsmGeometric2D value)
        {
        return (IsmGeometric2D) value;
        }
    public static IsmGeometric3D Cast(Api_4_0.IIsmGeometric3D value)
        {
        return (IsmGeometric3D) value;
        }
    public static IsmGrid Cast(Api_4_0.IIsmGrid value)
        {
        return (IsmGrid) value;
        }
    public static IsmGridLine Cast(Api_4_0.IIsmGridLine value)
        {
        return (IsmGridLine) value;
        }
    public static IsmLineSegment2D Cast(Api_4_0.IIsmLineSegment2D value)
        {
        return (IsmLineSegment2D) value;
        }
    public static IsmLineSegment3D Cast(Api_4_0.IIsmLineSegment3D value)
        {
        return (IsmLineSegment3D) value;
        }
    public static IsmLoadCase Cast(Api_4_0.IIsmLoadCase value)
        {
        return (IsmLoadCase) value;
        }
    public static IsmMasonry Cast(Api_4_0.IIsmMasonry value)
        {
        return (IsmMasonry) value;
        }
    public static IsmMember Cast(Api_4_0.IIsmMember value)
        {
        return (IsmMember) value;
        }
    public static IsmModel Cast(Api_4_0.IIsmModel value)
        {
        return (IsmModel) value;
        }
    public static IsmMultiSurface2D Cast(Api_4_0.IIsmMultiSurface2D value)
        {
        return (IsmMultiSurface2D) value;
        }
    public static IsmNode Cast(this Api_4_0.IIsmNode value)
        {
        return (IsmNode) value;
        }
    public static IsmObject Cast(Api_4_0.IIsmObject value)
        {
        return (IsmObject) value;
        }
    public static IsmOtherMaterial Cast(Api_4_0.IIsmOtherMaterial value)
        {
        return (IsmOtherMaterial) value;
        }
    public static IsmPoint2D Cast(Api_4_0.IIsmPoint2D value)
        {
        return (IsmPoint2D) value;
        }
    public static IsmPoint3D Cast(this Api_4_0.IIsmPoint3D value)
        {
        return (IsmPoint3D) value;
        }
    public static IsmPolyline2D Cast(Api_4_0.IIsmPolyline2D value)
        {
        return (IsmPolyline2D) value;
        }
    public static IsmPolyline3D Cast(Api_4_0.IIsmPolyline3D value)
        {
        return (IsmPolyline3D) value;
        }
    public static IsmRadialGrid Cast(Api_4_0.IIsmRadialGrid value)
        {
        return (IsmRadialGrid) value;
        }
    public static IsmRadialGridLine Cast(Api_4_0.IIsmRadialGridLine value)
        {
        return (IsmRadialGridLine) value;
        }
    public static IsmRebar Cast(Api_4_0.IIsmRebar value)
        {
        return (IsmRebar) value;
        }
    public static IsmRebarCage Cast(Api_4_0.IIsmRebarCage value)
        {
        return (IsmRebarCage) value;
        }
    public static IsmRebarMaterial Cast(Api_4_0.IIsmRebarMaterial value)
        {
        return (IsmRebarMaterial) value;
        }
    public static IsmSection Cast(this Api_4_0.IIsmSection value)
        {
        return (IsmSection) value;
        }
    public static IsmShape2D Cast(Api_4_0.IIsmShape2D value)
        {
        return (IsmShape2D) value;
        }
    public static IsmSpace3D Cast(Api_4_0.IIsmSpace3D value)
        {
        return (IsmSpace3D) value;
        }
    public static IsmSpanningMember Cast(Api_4_0.IIsmSpanningMember value)
        {
        return (IsmSpanningMember) value;
        }
    public static IsmSteelDeck Cast(Api_4_0.IIsmSteelDeck value)
        {
        return (IsmSteelDeck) value;
        }
    public static IsmStory Cast(Api_4_0.IIsmStory value)
        {
        return (IsmStory) value;
        }
    public static IsmSubStructure Cast(Api_4_0.IIsmSubStructure value)
        {
        return (IsmSubStructure) value;
        }
    public static IsmSupportMember Cast(Api_4_0.IIsmSupportMember value)
        {
        return (IsmSupportMember) value;
        }
    public static IsmSurface2D Cast(Api_4_0.IIsmSurface2D value)
        {
        return (IsmSurface2D) value;
        }
    public static IsmSurfaceMember Cast(Api_4_0.IIsmSurfaceMember value)
        {
        return (IsmSurfaceMember) value;
        }
    public static IsmSurfaceMemberMaterial Cast(Api_4_0.IIsmSurfaceMemberMaterial value)
        {
        return (IsmSurfaceMemberMaterial) value;
        }
    public static IsmSurfaceMemberRegion Cast(Api_4_0.IIsmSurfaceMemberRegion value)
        {
        return (IsmSurfaceMemberRegion) value;
        }
    public static IsmSurfaceMemberModifier Cast(Api_4_0.IIsmSurfaceMemberModifier value)
        {
        return (IsmSurfaceMemberModifier) value;
        }
    public static IsmSurfaceMemberOpening Cast(Api_4_0.IIsmSurfaceMemberOpening value)
        {
        return (IsmSurfaceMemberOpening) value;
        }
    public static IsmTimber Cast(Api_4_0.IIsmTimber value)
        {
        return (IsmTimber) value;
        }
    public static IsmVolume3D Cast(Api_4_0.IIsmVolume3D value)
        {
        return (IsmVolume3D) value;
        }
    public static IsmSurface3D Cast(Api_4_0.IIsmSurface3D value)
        {
        return (IsmSurface3D) value;
        }
    public static IsmPlane3D Cast(Api_4_0.IIsmPlane3D value)
        {
        return (IsmPlane3D) value;
        }
    public static IsmCylinder3D Cast(Api_4_0.IIsmCylinder3D value)
        {
        return (IsmCylinder3D) value;
        }
    public static IsmEllipticalCylinder3D Cast(Api_4_0.IIsmEllipticalCylinder3D value)
        {
        return (IsmEllipticalCylinder3D) value;
        }
    public static IsmTrimmedSurface3D Cast(Api_4_0.IIsmTrimmedSurface3D value)
        {
        return (IsmTrimmedSurface3D) value;
        }

    public static Api_4_0.IIsmCurveMemberMaterial Cast4(this IsmCurveMemberMaterial value)
        {
        return (Api_4_0.IIsmCurveMemberMaterial) value;
        }
    public static Api_4_0.IIsmFeatureMaterial Cast4(IsmFeatureMaterial value)
        {
        return (Api_4_0.IIsmFeatureMaterial) value;
        }
    public static Api_4_0.IIsmSurfaceMemberMaterial Cast4(IsmSurfaceMemberMaterial value)
        {
        return (Api_4_0.IIsmSurfaceMemberMaterial) value;
        }
    public static Api_4_0.IIsmSurfaceMemberRegion Cast4(IsmSurfaceMemberRegion value)
        {
        return (Api_4_0.IIsmSurfaceMemberRegion) value;
        }
    public static Api_4_0.IIsmSurface3D Cast4(this IsmSurface3D value)
        {
        return (Api_4_0.IIsmSurface3D) value;
        }
    public static Api_4_0.IsmAngleUnit Cast4(Api_5_0.IsmAngleUnit value)
        {
        return CastEnum <Api_5_0.IsmAngleUnit , Api_4_0.IsmAngleUnit > (value);
        }
    public static Api_4_0.IsmCurve2DType Cast4(Api_5_0.IsmCurve2DType value)
        {
        return CastEnum <Api_5_0.IsmCurve2DType , Api_4_0.IsmCurve2DType > (value);
        }
    public static Api_4_0.IsmCurve3DType Cast4(Api_5_0.IsmCurve3DType value)
        {
        return CastEnum <Api_5_0.IsmCurve3DType , Api_4_0.IsmCurve3DType > (value);
        }
    public static Api_4_0.IsmExtrusionPlacement Cast4(Api_5_0.IsmExtrusionPlacement value)
        {
        return CastEnum <Api_5_0.IsmExtrusionPlacement , Api_4_0.IsmExtrusionPlacement > (value);
        }
    public static Api_4_0.IsmFixityDirection Cast4(Api_5_0.IsmFixityDirection value)
        {
        return CastEnum <Api_5_0.IsmFixityDirection , Api_4_0.IsmFixityDirection > (value);
        }
    public static Api_4_0.IsmForceUnit Cast4(Api_5_0.IsmForceUnit value)
        {
        return CastEnum <Api_5_0.IsmForceUnit , Api_4_0.IsmForceUnit > (value);
        }
    public static Api_4_0.IsmGridLineKind Cast4(Api_5_0.IsmGridLineKind value)
        {
        return CastEnum <Api_5_0.IsmGridLineKind , Api_4_0.IsmGridLineKind > (value);
        }
    public static Api_4_0.IsmLengthUnit Cast4(Api_5_0.IsmLengthUnit value)
        {
        return CastEnum <Api_5_0.IsmLengthUnit , Api_4_0.IsmLengthUnit > (value);
        }
    public static Api_4_0.IsmMassUnit Cast4(Api_5_0.IsmMassUnit value)
        {
        return CastEnum <Api_5_0.IsmMassUnit , Api_4_0.IsmMassUnit > (value);
        }
    public static Api_4_0.IsmObjectType Cast4(Api_5_0.IsmObjectType value)
        {
        return CastEnum <Api_5_0.IsmObjectType , Api_4_0.IsmObjectType > (value);
        }
    public static Api_4_0.IsmSectionPlacementPoint Cast4(Api_5_0.IsmSectionPlacementPoint value)
        {
        return CastEnum <Api_5_0.IsmSectionPlacementPoint , Api_4_0.IsmSectionPlacementPoint > (value);
        }
    public static Api_4_0.IsmSpace3DType Cast4(Api_5_0.IsmSpace3DType value)
        {
        return CastEnum <Api_5_0.IsmSpace3DType , Api_4_0.IsmSpace3DType > (value);
        }
    public static Api_4_0.IsmSteelJoistBearing Cast4(this Api_5_0.IsmSteelJoistBearing value)
        {
        return CastEnum <Api_5_0.IsmSteelJoistBearing , Api_4_0.IsmSteelJoistBearing > (value);
        }
    public static Api_4_0.IsmLimitState Cast4(this Api_5_0.IsmLimitState value)
        {
        return CastEnum <Api_5_0.IsmLimitState , Api_4_0.IsmLimitState > (value);
        }


    } // SC

} // Bentley.Structural.Ism.ApiImp
