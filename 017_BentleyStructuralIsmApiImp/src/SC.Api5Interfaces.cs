/*
 * Converts values between the Api5 interface and enum types and the implementation types, all
 * through static helpers on one shared class. Each interface-to-class overload, and each Cast5
 * overload going the other way, routes its argument through object and then casts it to the target
 * type, so the type check happens at run time. Enum overloads pass the value to the generic
 * CastEnum or CastNullableEnum helper, with the same Api5 enum given as both source and target.
 * The two UniversalCast methods only forward to internal helpers. No state is shared between the
 * methods, and they can be called in any order.
 */
using Api5 = Bentley.Structural.Ism.Api_5_0;
namespace Bentley.Structural.Ism.ApiImp
{
    internal static partial class SC
    {
        /// <summary>
        /// Returns whatever InternalUniversalCastOut4 returns for a single object, with no checks
        /// or changes of its own, so its behaviour on null or on an unexpected type is that
        /// helper's.
        /// </summary>
        public static object UniversalCastOut4(object value)
        {
            return InternalUniversalCastOut4(value);
        }

        /// <summary>
        /// Array form of the forwarding: the whole array goes to InternalUniversalCastIn4 in one
        /// call, and that helper's result is returned unchanged, whether it is the same array or a
        /// new one.
        /// </summary>
        public static object[] UniversalCastIn4(object[] value)
        {
            return InternalUniversalCastIn4(value);
        }

        /// <summary>
        /// Casting to object first means the compiler accepts the conversion however the two types
        /// are declared, and the check moves to run time. A null argument comes back as null, and
        /// an argument whose runtime type is not IsmAluminum throws InvalidCastException. Every
        /// interface-to-class overload below works the same way, and C# picks among them by the
        /// argument's declared Api5 interface type.
        /// </summary>
        public static IsmAluminum Cast(Api5.IIsmAluminum value)
        {
            return (IsmAluminum)(object)(value);
        }

        public static IsmAxesOrientation3D Cast(Api5.IIsmAxesOrientation3D value)
        {
            return (IsmAxesOrientation3D)(object)(value);
        }

        public static IsmCartesianGrid Cast(Api5.IIsmCartesianGrid value)
        {
            return (IsmCartesianGrid)(object)(value);
        }

        public static IsmCartesianGridLine Cast(Api5.IIsmCartesianGridLine value)
        {
            return (IsmCartesianGridLine)(object)(value);
        }

        public static IsmCircularArc2D Cast(Api5.IIsmCircularArc2D value)
        {
            return (IsmCircularArc2D)(object)(value);
        }

        public static IsmCircularArc3D Cast(Api5.IIsmCircularArc3D value)
        {
            return (IsmCircularArc3D)(object)(value);
        }

        public static IsmCircularGridLine Cast(Api5.IIsmCircularGridLine value)
        {
            return (IsmCircularGridLine)(object)(value);
        }

        public static IsmConcrete Cast(Api5.IIsmConcrete value)
        {
            return (IsmConcrete)(object)(value);
        }

        /// <summary>
        /// The this modifier makes this overload an extension method, so callers may write
        /// value.Cast() on an IIsmCoordinateSystem3D as well as SC.Cast(value). Overloads without
        /// this can only be called in the static form.
        /// </summary>
        public static IsmCoordinateSystem3D Cast(this Api5.IIsmCoordinateSystem3D value)
        {
            return (IsmCoordinateSystem3D)(object)(value);
        }

        public static IsmConstantSection Cast(Api5.IIsmConstantSection value)
        {
            return (IsmConstantSection)(object)(value);
        }

        /// <summary>
        /// Also an extension. If an argument's declared type converts implicitly to more than one
        /// of these interfaces, the call may not compile until the caller casts it to one
        /// interface.
        /// </summary>
        public static IsmCurve2D Cast(this Api5.IIsmCurve2D value)
        {
            return (IsmCurve2D)(object)(value);
        }

        /// <summary>
        /// Extension form for 3D curves. Like the others, it throws rather than returning null when
        /// the runtime type does not match.
        /// </summary>
        public static IsmCurve3D Cast(this Api5.IIsmCurve3D value)
        {
            return (IsmCurve3D)(object)(value);
        }

        public static IsmCurveChain3D Cast(Api5.IIsmCurveChain3D value)
        {
            return (IsmCurveChain3D)(object)(value);
        }

        /// <summary>
        /// Extension overload. Cast5 taking IsmCurveMemberMaterial further down is its inverse, so
        /// a value converted here can be converted back with value.Cast5().
        /// </summary>
        public static IsmCurveMemberMaterial Cast(this Api5.IIsmCurveMemberMaterial value)
        {
            return (IsmCurveMemberMaterial)(object)(value);
        }

        public static IsmCustomData Cast(Api5.IIsmCustomData value)
        {
            return (IsmCustomData)(object)(value);
        }

        public static IsmDesignHistoryRevision Cast(Api5.IIsmDesignHistoryRevision value)
        {
            return (IsmDesignHistoryRevision)(object)(value);
        }

        public static IsmFeatureMaterial Cast(Api5.IIsmFeatureMaterial value)
        {
            return (IsmFeatureMaterial)(object)(value);
        }

        /// <summary>
        /// The target is a general geometric type, so the runtime check passes for any object whose
        /// runtime type is IsmGeometric or derives from it.
        /// </summary>
        public static IsmGeometric Cast(Api5.IIsmGeometric value)
        {
            return (IsmGeometric)(object)(value);
        }

        public static IsmGeometric2D Cast(Api5.IIsmGeometric2D value)
        {
            return (IsmGeometric2D)(object)(value);
        }

        public static IsmGeometric3D Cast(Api5.IIsmGeometric3D value)
        {
            return (IsmGeometric3D)(object)(value);
        }

        public static IsmGrid Cast(Api5.IIsmGrid value)
        {
            return (IsmGrid)(object)(value);
        }

        public static IsmGridLine Cast(Api5.IIsmGridLine value)
        {
            return (IsmGridLine)(object)(value);
        }

        public static IsmLineSegment2D Cast(Api5.IIsmLineSegment2D value)
        {
            return (IsmLineSegment2D)(object)(value);
        }

        public static IsmLineSegment3D Cast(Api5.IIsmLineSegment3D value)
        {
            return (IsmLineSegment3D)(object)(value);
        }

        public static IsmLoadCase Cast(Api5.IIsmLoadCase value)
        {
            return (IsmLoadCase)(object)(value);
        }

        public static IsmMasonry Cast(Api5.IIsmMasonry value)
        {
            return (IsmMasonry)(object)(value);
        }

        public static IsmMember Cast(Api5.IIsmMember value)
        {
            return (IsmMember)(object)(value);
        }

        public static IsmModel Cast(Api5.IIsmModel value)
        {
            return (IsmModel)(object)(value);
        }

        public static IsmMultiSurface2D Cast(Api5.IIsmMultiSurface2D value)
        {
            return (IsmMultiSurface2D)(object)(value);
        }

        /// <summary>
        /// Extension overload, so node.Cast() works on any IIsmNode-typed expression.
        /// </summary>
        public static IsmNode Cast(this Api5.IIsmNode value)
        {
            return (IsmNode)(object)(value);
        }

        /// <summary>
        /// Most general target among these overloads. Callers holding a more specific Api5
        /// interface get a more specific overload by C# overload resolution, not this one.
        /// </summary>
        public static IsmObject Cast(Api5.IIsmObject value)
        {
            return (IsmObject)(object)(value);
        }

        public static IsmOtherMaterial Cast(Api5.IIsmOtherMaterial value)
        {
            return (IsmOtherMaterial)(object)(value);
        }

        public static IsmPoint2D Cast(Api5.IIsmPoint2D value)
        {
            return (IsmPoint2D)(object)(value);
        }

        public static IsmPoint3D Cast(this Api5.IIsmPoint3D value)
        {
            return (IsmPoint3D)(object)(value);
        }

        public static IsmPolyline2D Cast(Api5.IIsmPolyline2D value)
        {
            return (IsmPolyline2D)(object)(value);
        }

        public static IsmPolyline3D Cast(Api5.IIsmPolyline3D value)
        {
            return (IsmPolyline3D)(object)(value);
        }

        public static IsmRadialGrid Cast(Api5.IIsmRadialGrid value)
        {
            return (IsmRadialGrid)(object)(value);
        }

        public static IsmRadialGridLine Cast(Api5.IIsmRadialGridLine value)
        {
            return (IsmRadialGridLine)(object)(value);
        }

        public static IsmRebar Cast(Api5.IIsmRebar value)
        {
            return (IsmRebar)(object)(value);
        }

        public static IsmRebarCage Cast(Api5.IIsmRebarCage value)
        {
            return (IsmRebarCage)(object)(value);
        }

        public static IsmRebarMaterial Cast(Api5.IIsmRebarMaterial value)
        {
            return (IsmRebarMaterial)(object)(value);
        }

        /// <summary>
        /// Extension overload for sections. A null section gives null back, not an exception.
        /// </summary>
        public static IsmSection Cast(this Api5.IIsmSection value)
        {
            return (IsmSection)(object)(value);
        }

        public static IsmShape2D Cast(Api5.IIsmShape2D value)
        {
            return (IsmShape2D)(object)(value);
        }

        public static IsmSpace3D Cast(Api5.IIsmSpace3D value)
        {
            return (IsmSpace3D)(object)(value);
        }

        public static IsmSpanningMember Cast(Api5.IIsmSpanningMember value)
        {
            return (IsmSpanningMember)(object)(value);
        }

        public static IsmSteelDeck Cast(Api5.IIsmSteelDeck value)
        {
            return (IsmSteelDeck)(object)(value);
        }

        public static IsmStory Cast(Api5.IIsmStory value)
        {
            return (IsmStory)(object)(value);
        }

        public static IsmSubStructure Cast(Api5.IIsmSubStructure value)
        {
            return (IsmSubStructure)(object)(value);
        }

        public static IsmSupportMember Cast(Api5.IIsmSupportMember value)
        {
            return (IsmSupportMember)(object)(value);
        }

        public static IsmSurface2D Cast(Api5.IIsmSurface2D value)
        {
            return (IsmSurface2D)(object)(value);
        }

        public static IsmSurfaceMember Cast(Api5.IIsmSurfaceMember value)
        {
            return (IsmSurfaceMember)(object)(value);
        }

        public static IsmSurfaceMemberMaterial Cast(Api5.IIsmSurfaceMemberMaterial value)
        {
            return (IsmSurfaceMemberMaterial)(object)(value);
        }

        public static IsmSurfaceMemberRegion Cast(Api5.IIsmSurfaceMemberRegion value)
        {
            return (IsmSurfaceMemberRegion)(object)(value);
        }

        public static IsmSurfaceMemberModifier Cast(Api5.IIsmSurfaceMemberModifier value)
        {
            return (IsmSurfaceMemberModifier)(object)(value);
        }

        public static IsmSurfaceMemberOpening Cast(Api5.IIsmSurfaceMemberOpening value)
        {
            return (IsmSurfaceMemberOpening)(object)(value);
        }

        public static IsmTimber Cast(Api5.IIsmTimber value)
        {
            return (IsmTimber)(object)(value);
        }

        public static IsmVolume3D Cast(Api5.IIsmVolume3D value)
        {
            return (IsmVolume3D)(object)(value);
        }

        /// <summary>
        /// Overloads for 3D surface types. The IsmSurface3D result can be turned back into
        /// IIsmSurface3D with Cast5.
        /// </summary>
        public static IsmSurface3D Cast(Api5.IIsmSurface3D value)
        {
            return (IsmSurface3D)(object)(value);
        }

        public static IsmPlane3D Cast(Api5.IIsmPlane3D value)
        {
            return (IsmPlane3D)(object)(value);
        }

        public static IsmCylinder3D Cast(Api5.IIsmCylinder3D value)
        {
            return (IsmCylinder3D)(object)(value);
        }

        public static IsmEllipticalCylinder3D Cast(Api5.IIsmEllipticalCylinder3D value)
        {
            return (IsmEllipticalCylinder3D)(object)(value);
        }

        public static IsmTrimmedSurface3D Cast(Api5.IIsmTrimmedSurface3D value)
        {
            return (IsmTrimmedSurface3D)(object)(value);
        }

        /// <summary>
        /// Opposite direction from the Cast overloads above: the implementation type is cast
        /// through object to the Api5 interface. It throws InvalidCastException if the runtime
        /// object does not implement IIsmCurveMemberMaterial, and null passes through as null. The
        /// this modifier allows material.Cast5().
        /// </summary>
        public static Api5.IIsmCurveMemberMaterial Cast5(this IsmCurveMemberMaterial value)
        {
            return (Api5.IIsmCurveMemberMaterial)(object)(value);
        }

        /// <summary>
        /// Static-only inverse of the IIsmFeatureMaterial overload of Cast.
        /// </summary>
        public static Api5.IIsmFeatureMaterial Cast5(IsmFeatureMaterial value)
        {
            return (Api5.IIsmFeatureMaterial)(object)(value);
        }

        public static Api5.IIsmSurfaceMemberMaterial Cast5(IsmSurfaceMemberMaterial value)
        {
            return (Api5.IIsmSurfaceMemberMaterial)(object)(value);
        }

        /// <summary>
        /// Static-only inverse for surface member regions, with the same runtime-checked cast
        /// through object.
        /// </summary>
        public static Api5.IIsmSurfaceMemberRegion Cast5(IsmSurfaceMemberRegion value)
        {
            return (Api5.IIsmSurfaceMemberRegion)(object)(value);
        }

        /// <summary>
        /// Extension inverse of the IIsmSurface3D overload of Cast, so a surface can be converted
        /// with surface.Cast5().
        /// </summary>
        public static Api5.IIsmSurface3D Cast5(this IsmSurface3D value)
        {
            return (Api5.IIsmSurface3D)(object)(value);
        }

        /// <summary>
        /// From here on, both type arguments of CastEnum are the same Api5 enum, so the value goes
        /// in and comes out as one enum type. What CastEnum does with the value is decided inside
        /// that helper. For example, an IsmAngleUnit passed here comes back typed as IsmAngleUnit.
        /// </summary>
        public static Api5.IsmAngleUnit Cast5(Api5.IsmAngleUnit value)
        {
            return CastEnum<Api5.IsmAngleUnit, Api5.IsmAngleUnit>(value);
        }

        public static Api5.IsmCurve2DType Cast5(Api5.IsmCurve2DType value)
        {
            return CastEnum<Api5.IsmCurve2DType, Api5.IsmCurve2DType>(value);
        }

        public static Api5.IsmCurve3DType Cast5(Api5.IsmCurve3DType value)
        {
            return CastEnum<Api5.IsmCurve3DType, Api5.IsmCurve3DType>(value);
        }

        public static Api5.IsmExtrusionPlacement Cast5(Api5.IsmExtrusionPlacement value)
        {
            return CastEnum<Api5.IsmExtrusionPlacement, Api5.IsmExtrusionPlacement>(value);
        }

        /// <summary>
        /// Here only Cast5 takes a non-nullable IsmFixityDirection, and IsmSpace3DType just below
        /// is the same. Cast has no overload for either.
        /// </summary>
        public static Api5.IsmFixityDirection Cast5(Api5.IsmFixityDirection value)
        {
            return CastEnum<Api5.IsmFixityDirection, Api5.IsmFixityDirection>(value);
        }

        public static Api5.IsmForceUnit Cast5(Api5.IsmForceUnit value)
        {
            return CastEnum<Api5.IsmForceUnit, Api5.IsmForceUnit>(value);
        }

        public static Api5.IsmGridLineKind Cast5(Api5.IsmGridLineKind value)
        {
            return CastEnum<Api5.IsmGridLineKind, Api5.IsmGridLineKind>(value);
        }

        public static Api5.IsmLengthUnit Cast5(Api5.IsmLengthUnit value)
        {
            return CastEnum<Api5.IsmLengthUnit, Api5.IsmLengthUnit>(value);
        }

        public static Api5.IsmMassUnit Cast5(Api5.IsmMassUnit value)
        {
            return CastEnum<Api5.IsmMassUnit, Api5.IsmMassUnit>(value);
        }

        public static Api5.IsmObjectType Cast5(Api5.IsmObjectType value)
        {
            return CastEnum<Api5.IsmObjectType, Api5.IsmObjectType>(value);
        }

        public static Api5.IsmSectionPlacementPoint Cast5(Api5.IsmSectionPlacementPoint value)
        {
            return CastEnum<Api5.IsmSectionPlacementPoint, Api5.IsmSectionPlacementPoint>(value);
        }

        public static Api5.IsmSpace3DType Cast5(Api5.IsmSpace3DType value)
        {
            return CastEnum<Api5.IsmSpace3DType, Api5.IsmSpace3DType>(value);
        }

        /// <summary>
        /// Extension overload. IsmSteelJoistBearing also has an extension Cast below, and both call
        /// CastEnum with the same type arguments, so value.Cast5() and value.Cast() give the same
        /// result.
        /// </summary>
        public static Api5.IsmSteelJoistBearing Cast5(this Api5.IsmSteelJoistBearing value)
        {
            return CastEnum<Api5.IsmSteelJoistBearing, Api5.IsmSteelJoistBearing>(value);
        }

        /// <summary>
        /// For a non-nullable IsmLimitState, value.Cast5() binds here, because the exact parameter
        /// type wins over the nullable overload further down.
        /// </summary>
        public static Api5.IsmLimitState Cast5(this Api5.IsmLimitState value)
        {
            return CastEnum<Api5.IsmLimitState, Api5.IsmLimitState>(value);
        }

        public static Api5.IsmShape2DType Cast5(Api5.IsmShape2DType value)
        {
            return CastEnum<Api5.IsmShape2DType, Api5.IsmShape2DType>(value);
        }

        public static Api5.IsmSurface2DType Cast5(Api5.IsmSurface2DType value)
        {
            return CastEnum<Api5.IsmSurface2DType, Api5.IsmSurface2DType>(value);
        }

        public static Api5.IsmTemperatureUnit Cast5(Api5.IsmTemperatureUnit value)
        {
            return CastEnum<Api5.IsmTemperatureUnit, Api5.IsmTemperatureUnit>(value);
        }

        /// <summary>
        /// These Cast overloads repeat most Cast5 enum overloads with the same helper call, so for
        /// those enums Cast and Cast5 return the same value. Only Cast takes IsmChangeMagnitude,
        /// IsmParametricShapeKind, IsmPlacementSurface and IsmUserUnits as non-nullable values.
        /// </summary>
        public static Api5.IsmAngleUnit Cast(Api5.IsmAngleUnit value)
        {
            return CastEnum<Api5.IsmAngleUnit, Api5.IsmAngleUnit>(value);
        }

        /// <summary>
        /// No Cast5 overload takes IsmChangeMagnitude, so this is the only conversion here for that
        /// enum.
        /// </summary>
        public static Api5.IsmChangeMagnitude Cast(Api5.IsmChangeMagnitude value)
        {
            return CastEnum<Api5.IsmChangeMagnitude, Api5.IsmChangeMagnitude>(value);
        }

        public static Api5.IsmCurve2DType Cast(Api5.IsmCurve2DType value)
        {
            return CastEnum<Api5.IsmCurve2DType, Api5.IsmCurve2DType>(value);
        }

        public static Api5.IsmCurve3DType Cast(Api5.IsmCurve3DType value)
        {
            return CastEnum<Api5.IsmCurve3DType, Api5.IsmCurve3DType>(value);
        }

        public static Api5.IsmExtrusionPlacement Cast(Api5.IsmExtrusionPlacement value)
        {
            return CastEnum<Api5.IsmExtrusionPlacement, Api5.IsmExtrusionPlacement>(value);
        }

        public static Api5.IsmForceUnit Cast(Api5.IsmForceUnit value)
        {
            return CastEnum<Api5.IsmForceUnit, Api5.IsmForceUnit>(value);
        }

        public static Api5.IsmGridLineKind Cast(Api5.IsmGridLineKind value)
        {
            return CastEnum<Api5.IsmGridLineKind, Api5.IsmGridLineKind>(value);
        }

        public static Api5.IsmLengthUnit Cast(Api5.IsmLengthUnit value)
        {
            return CastEnum<Api5.IsmLengthUnit, Api5.IsmLengthUnit>(value);
        }

        /// <summary>
        /// Not an extension, unlike the Cast5 overload for the same enum, so value.Cast() on an
        /// IsmLimitState does not bind here and must be called as SC.Cast(value).
        /// </summary>
        public static Api5.IsmLimitState Cast(Api5.IsmLimitState value)
        {
            return CastEnum<Api5.IsmLimitState, Api5.IsmLimitState>(value);
        }

        public static Api5.IsmMassUnit Cast(Api5.IsmMassUnit value)
        {
            return CastEnum<Api5.IsmMassUnit, Api5.IsmMassUnit>(value);
        }

        public static Api5.IsmObjectType Cast(Api5.IsmObjectType value)
        {
            return CastEnum<Api5.IsmObjectType, Api5.IsmObjectType>(value);
        }

        /// <summary>
        /// Non-nullable IsmParametricShapeKind is taken only by Cast. The nullable form is taken
        /// only by Cast5 further down.
        /// </summary>
        public static Api5.IsmParametricShapeKind Cast(Api5.IsmParametricShapeKind value)
        {
            return CastEnum<Api5.IsmParametricShapeKind, Api5.IsmParametricShapeKind>(value);
        }

        public static Api5.IsmPlacementSurface Cast(Api5.IsmPlacementSurface value)
        {
            return CastEnum<Api5.IsmPlacementSurface, Api5.IsmPlacementSurface>(value);
        }

        /// <summary>
        /// Extension overload, so placementPoint.Cast() is valid, as is placementPoint.Cast5()
        /// through the static-only Cast5 overload when called as SC.Cast5.
        /// </summary>
        public static Api5.IsmSectionPlacementPoint Cast(this Api5.IsmSectionPlacementPoint value)
        {
            return CastEnum<Api5.IsmSectionPlacementPoint, Api5.IsmSectionPlacementPoint>(value);
        }

        public static Api5.IsmShape2DType Cast(Api5.IsmShape2DType value)
        {
            return CastEnum<Api5.IsmShape2DType, Api5.IsmShape2DType>(value);
        }

        public static Api5.IsmSteelJoistBearing Cast(this Api5.IsmSteelJoistBearing value)
        {
            return CastEnum<Api5.IsmSteelJoistBearing, Api5.IsmSteelJoistBearing>(value);
        }

        public static Api5.IsmSurface2DType Cast(Api5.IsmSurface2DType value)
        {
            return CastEnum<Api5.IsmSurface2DType, Api5.IsmSurface2DType>(value);
        }

        /// <summary>
        /// The only overload here for IsmUserUnits, and there is no nullable form.
        /// </summary>
        public static Api5.IsmUserUnits Cast(Api5.IsmUserUnits value)
        {
            return CastEnum<Api5.IsmUserUnits, Api5.IsmUserUnits>(value);
        }

        public static Api5.IsmTemperatureUnit Cast(Api5.IsmTemperatureUnit value)
        {
            return CastEnum<Api5.IsmTemperatureUnit, Api5.IsmTemperatureUnit>(value);
        }

        /// <summary>
        /// The nullable overloads keep the absent case: they pass the whole nullable value to
        /// CastNullableEnum, so the helper, not this method, decides what a null input yields.
        /// IsmAnalysisKind has no non-nullable overload, so a plain value passed here is lifted to
        /// a nullable by C#, and the result is typed as nullable even when a value was supplied.
        /// </summary>
        public static Api5.IsmAnalysisKind? Cast5(Api5.IsmAnalysisKind? value)
        {
            return CastNullableEnum<Api5.IsmAnalysisKind, Api5.IsmAnalysisKind>(value);
        }

        public static Api5.IsmConcreteCompressiveStrengthTest? Cast5(Api5.IsmConcreteCompressiveStrengthTest? value)
        {
            return CastNullableEnum<Api5.IsmConcreteCompressiveStrengthTest, Api5.IsmConcreteCompressiveStrengthTest>(value);
        }

        public static Api5.IsmConcretePropertyCalc? Cast5(Api5.IsmConcretePropertyCalc? value)
        {
            return CastNullableEnum<Api5.IsmConcretePropertyCalc, Api5.IsmConcretePropertyCalc>(value);
        }

        /// <summary>
        /// Extension on the nullable type. For example, a variable declared as
        /// IsmCurveMemberAxialBehavior? can call behavior.Cast5() directly, while a non-nullable
        /// one must be lifted first or passed as SC.Cast5(value).
        /// </summary>
        public static Api5.IsmCurveMemberAxialBehavior? Cast5(this Api5.IsmCurveMemberAxialBehavior? value)
        {
            return CastNullableEnum<Api5.IsmCurveMemberAxialBehavior, Api5.IsmCurveMemberAxialBehavior>(value);
        }

        public static Api5.IsmCurveMemberSystemKind? Cast5(this Api5.IsmCurveMemberSystemKind? value)
        {
            return CastNullableEnum<Api5.IsmCurveMemberSystemKind, Api5.IsmCurveMemberSystemKind>(value);
        }

        public static Api5.IsmCurveMemberUse? Cast5(this Api5.IsmCurveMemberUse? value)
        {
            return CastNullableEnum<Api5.IsmCurveMemberUse, Api5.IsmCurveMemberUse>(value);
        }

        public static Api5.IsmFeatureAdditionUse? Cast5(Api5.IsmFeatureAdditionUse? value)
        {
            return CastNullableEnum<Api5.IsmFeatureAdditionUse, Api5.IsmFeatureAdditionUse>(value);
        }

        public static Api5.IsmFeatureSubtractionUse? Cast5(Api5.IsmFeatureSubtractionUse? value)
        {
            return CastNullableEnum<Api5.IsmFeatureSubtractionUse, Api5.IsmFeatureSubtractionUse>(value);
        }

        /// <summary>
        /// Sits beside the non-nullable IsmFixityDirection overload. C# picks that one for a plain
        /// value and this one for a nullable argument, so the return type follows the argument's
        /// nullability.
        /// </summary>
        public static Api5.IsmFixityDirection? Cast5(Api5.IsmFixityDirection? value)
        {
            return CastNullableEnum<Api5.IsmFixityDirection, Api5.IsmFixityDirection>(value);
        }

        /// <summary>
        /// Nullable extension beside the non-nullable one for IsmLimitState: value.Cast5() binds
        /// here only when the receiver is declared IsmLimitState?.
        /// </summary>
        public static Api5.IsmLimitState? Cast5(this Api5.IsmLimitState? value)
        {
            return CastNullableEnum<Api5.IsmLimitState, Api5.IsmLimitState>(value);
        }

        public static Api5.IsmLoadCause? Cast5(Api5.IsmLoadCause? value)
        {
            return CastNullableEnum<Api5.IsmLoadCause, Api5.IsmLoadCause>(value);
        }

        public static Api5.IsmLoadResistance? Cast5(Api5.IsmLoadResistance? value)
        {
            return CastNullableEnum<Api5.IsmLoadResistance, Api5.IsmLoadResistance>(value);
        }

        /// <summary>
        /// The nullable form of IsmParametricShapeKind goes through Cast5 and CastNullableEnum,
        /// while the plain form goes through Cast and CastEnum, so callers must use the method name
        /// that matches the nullability they hold.
        /// </summary>
        public static Api5.IsmParametricShapeKind? Cast5(Api5.IsmParametricShapeKind? value)
        {
            return CastNullableEnum<Api5.IsmParametricShapeKind, Api5.IsmParametricShapeKind>(value);
        }

        /// <summary>
        /// Same split as the shape kind: nullable IsmPlacementSurface uses Cast5 here, and
        /// non-nullable IsmPlacementSurface uses Cast.
        /// </summary>
        public static Api5.IsmPlacementSurface? Cast5(Api5.IsmPlacementSurface? value)
        {
            return CastNullableEnum<Api5.IsmPlacementSurface, Api5.IsmPlacementSurface>(value);
        }

        public static Api5.IsmRebarCoating? Cast5(Api5.IsmRebarCoating? value)
        {
            return CastNullableEnum<Api5.IsmRebarCoating, Api5.IsmRebarCoating>(value);
        }

        /// <summary>
        /// Last of the nullable overloads. It calls the helper with the same enum type on both
        /// sides, as the other nullable overloads do.
        /// </summary>
        public static Api5.IsmRebarDetailingCode? Cast5(Api5.IsmRebarDetailingCode? value)
        {
            return CastNullableEnum<Api5.IsmRebarDetailingCode, Api5.IsmRebarDetailingCode>(value);
        }
    }
}
