/*
 * Converts values between the api3 interfaces and enums and the types of this assembly and api5,
 * with one static overload per type pair. Interface overloads are plain runtime casts of the same
 * object, so no new object is built. Enum overloads hand the value to CastEnum or CastNullableEnum
 * with the source and target enum as type arguments, and those helpers decide how members map. The
 * method name carries the direction: every Cast returns a type from this assembly or api5, and
 * every Cast3 returns an api3 type. C# picks the overload from the argument's compile-time type,
 * not the object's runtime type, and no fields are declared here, so calls need no set order.
 */
using api3 = Bentley.Structural.Ism.Api_3_0;
using api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// A class devoted to methods that safely cast interface pointers.
    /// </summary>
    internal static partial class SC
    {
        // v3 -> v5
        public static IsmAluminum       Cast(api3.IIsmAluminum             value) { return (IsmAluminum)value; }
        /// <summary>
        /// Like every overload in this block, the body is an explicit cast rather than the as
        /// operator. A null argument comes back as null, and an object whose runtime type is not
        /// the target throws InvalidCastException instead of yielding null, so callers unsure of
        /// the runtime type should test it with is first.
        /// </summary>
        public static IsmAxesOrientation3D Cast(api3.IIsmAxesOrientation3D value) { return (IsmAxesOrientation3D)value; }
        public static IsmCartesianGrid  Cast(api3.IIsmCartesianGrid        value) { return (IsmCartesianGrid)value; }
        /// <summary>
        /// The overload is chosen at compile time. A grid line held in a variable typed
        /// api3.IIsmCartesianGridLine binds here and returns IsmCartesianGridLine, while the same
        /// object held as api3.IIsmGridLine binds to the IIsmGridLine overload below and returns
        /// the broader IsmGridLine.
        /// </summary>
        public static IsmCartesianGridLine Cast(api3.IIsmCartesianGridLine value) { return (IsmCartesianGridLine)value; }
        public static IsmCircularArc2D  Cast(api3.IIsmCircularArc2D        value) { return (IsmCircularArc2D)value; }
        public static IsmCircularArc3D  Cast(api3.IIsmCircularArc3D        value) { return (IsmCircularArc3D)value; }
        public static IsmCircularGridLine Cast(api3.IIsmCircularGridLine value) { return (IsmCircularGridLine)value; }
        public static IsmConcrete       Cast(api3.IIsmConcrete             value) { return (IsmConcrete)value; }
        public static IsmCoordinateSystem3D Cast(api3.IIsmCoordinateSystem3D value) { return (IsmCoordinateSystem3D)value; }
        public static IsmConstantSection Cast(api3.IIsmConstantSection     value) { return (IsmConstantSection)value; }
        /// <summary>
        /// The this modifier lets a value typed api3.IIsmCurve2D be converted with curve.Cast(). It
        /// is an ordinary static call either way, so the result and the null and
        /// InvalidCastException rules match SC.Cast(curve).
        /// </summary>
        public static IsmCurve2D        Cast(this api3.IIsmCurve2D              value) { return (IsmCurve2D)value; }
        public static IsmCurve3D        Cast(this api3.IIsmCurve3D              value) { return (IsmCurve3D)value; }
        public static IsmCurveChain3D   Cast(api3.IIsmCurveChain3D         value) { return (IsmCurveChain3D)value; }
        /// <summary>
        /// Also an extension method, so material.Cast() works on the api3 interface. The Cast3
        /// overload for IsmCurveMemberMaterial further down casts the same object back to this
        /// interface.
        /// </summary>
        public static IsmCurveMemberMaterial Cast(this api3.IIsmCurveMemberMaterial value) { return (IsmCurveMemberMaterial)value; }
        public static IsmCustomData     Cast(api3.IIsmCustomData           value) { return (IsmCustomData)value; }
        public static IsmDesignHistoryRevision Cast(api3.IIsmDesignHistoryRevision value) { return (IsmDesignHistoryRevision)value; }
        public static IsmFeatureMaterial    Cast(api3.IIsmFeatureMaterial          value) { return (IsmFeatureMaterial)value; }
        public static IsmGeometric      Cast(api3.IIsmGeometric             value) { return (IsmGeometric)value; }
        public static IsmGeometric2D        Cast(api3.IIsmGeometric2D          value) { return (IsmGeometric2D)value; }
        public static IsmGeometric3D        Cast(api3.IIsmGeometric3D          value) { return (IsmGeometric3D)value; }
        public static IsmGrid           Cast(api3.IIsmGrid                 value) { return (IsmGrid)value; }
        public static IsmGridLine       Cast(api3.IIsmGridLine             value) { return (IsmGridLine)value; }
        public static IsmLineSegment2D  Cast(api3.IIsmLineSegment2D        value) { return (IsmLineSegment2D)value; }
        public static IsmLineSegment3D  Cast(api3.IIsmLineSegment3D        value) { return (IsmLineSegment3D)value; }
        public static IsmLoadCase       Cast(api3.IIsmLoadCase             value) { return (IsmLoadCase)value; }
        public static IsmMasonry        Cast(api3.IIsmMasonry              value) { return (IsmMasonry)value; }
        public static IsmMember         Cast(api3.IIsmMember               value) { return (IsmMember)value; }
        public static IsmModel          Cast(api3.IIsmModel                value) { return (IsmModel)value; }
        public static IsmMultiSurface2D Cast(api3.IIsmMultiSurface2D       value) { return (IsmMultiSurface2D)value; }
        /// <summary>
        /// Because an extension call does not dereference its receiver, node.Cast() on a null node
        /// returns null here instead of throwing NullReferenceException.
        /// </summary>
        public static IsmNode           Cast(this api3.IIsmNode                 value) { return (IsmNode)value; }
        public static IsmObject         Cast(api3.IIsmObject               value) { return (IsmObject)value; }
        public static IsmOtherMaterial  Cast(api3.IIsmOtherMaterial        value) { return (IsmOtherMaterial)value; }
        public static IsmPoint2D        Cast(api3.IIsmPoint2D              value) { return (IsmPoint2D)value; }
        public static IsmPoint3D        Cast(this api3.IIsmPoint3D              value) { return (IsmPoint3D)value; }
        public static IsmPolyline2D     Cast(api3.IIsmPolyline2D           value) { return (IsmPolyline2D)value; }
        public static IsmPolyline3D     Cast(api3.IIsmPolyline3D           value) { return (IsmPolyline3D)value; }
        public static IsmRadialGrid     Cast(api3.IIsmRadialGrid           value) { return (IsmRadialGrid)value; }
        public static IsmRadialGridLine Cast(api3.IIsmRadialGridLine       value) { return (IsmRadialGridLine)value; }
        public static IsmRebar          Cast(api3.IIsmRebar                value) { return (IsmRebar)value; }
        public static IsmRebarCage      Cast(api3.IIsmRebarCage            value) { return (IsmRebarCage)value; }
        public static IsmRebarMaterial  Cast(api3.IIsmRebarMaterial        value) { return (IsmRebarMaterial)value; }
        public static IsmSection        Cast(this api3.IIsmSection              value) { return (IsmSection)value; }
        public static IsmShape2D        Cast(api3.IIsmShape2D              value) { return (IsmShape2D)value; }
        public static IsmSpace3D        Cast(api3.IIsmSpace3D              value) { return (IsmSpace3D)value; }
        public static IsmSpanningMember Cast(api3.IIsmSpanningMember       value) { return (IsmSpanningMember)value; }
        public static IsmSteelDeck      Cast(api3.IIsmSteelDeck            value) { return (IsmSteelDeck)value; }
        public static IsmStory          Cast(api3.IIsmStory                value) { return (IsmStory)value; }
        public static IsmSupportMember  Cast(api3.IIsmSupportMember        value) { return (IsmSupportMember)value; }
        public static IsmSurface2D      Cast(api3.IIsmSurface2D            value) { return (IsmSurface2D)value; }
        public static IsmSurfaceMember  Cast(api3.IIsmSurfaceMember        value) { return (IsmSurfaceMember)value; }
        public static IsmSurfaceMemberMaterial     Cast(api3.IIsmSurfaceMemberMaterial     value) { return (IsmSurfaceMemberMaterial)value; }
        public static IsmSurfaceMemberRegion       Cast(api3.IIsmSurfaceMemberRegion       value) { return (IsmSurfaceMemberRegion)value; }
        public static IsmSurfaceMemberModifier     Cast(api3.IIsmSurfaceMemberModifier     value) { return (IsmSurfaceMemberModifier)value; }
        public static IsmSurfaceMemberOpening      Cast(api3.IIsmSurfaceMemberOpening      value) { return (IsmSurfaceMemberOpening)value; }
        public static IsmTimber         Cast(api3.IIsmTimber               value) { return (IsmTimber)value; }
        public static IsmVolume3D       Cast(api3.IIsmVolume3D             value) { return (IsmVolume3D)value; }

        // v5 -> v3
        public static api3.IIsmCurveMemberMaterial Cast3(this IsmCurveMemberMaterial value) { return (api3.IIsmCurveMemberMaterial)value; }
        /// <summary>
        /// In this direction the cast goes from this assembly's type to the api3 interface: it
        /// succeeds for any object that implements that interface, returns null for null, and
        /// otherwise throws InvalidCastException. Only the curve-member material overload above
        /// carries this, so the other three must be called as SC.Cast3(value).
        /// </summary>
        public static api3.IIsmFeatureMaterial Cast3(IsmFeatureMaterial value) { return (api3.IIsmFeatureMaterial)value; }
        public static api3.IIsmSurfaceMemberMaterial Cast3(IsmSurfaceMemberMaterial value) { return (api3.IIsmSurfaceMemberMaterial)value; }
        public static api3.IIsmSurfaceMemberRegion Cast3(IsmSurfaceMemberRegion value) { return (api3.IIsmSurfaceMemberRegion)value; }

        // v5 -> v3
        public static api3.IsmAngleUnit                 Cast3(api5.IsmAngleUnit                 value) { return CastEnum<api5.IsmAngleUnit,                 api3.IsmAngleUnit>(value); }
        /// <summary>
        /// Each enum overload only fixes the pair of enum types. How a member maps across, and what
        /// happens to a value with no counterpart in the target enum, is decided entirely by
        /// CastEnum; the wrapper adds nothing else.
        /// </summary>
        public static api3.IsmCurve2DType               Cast3(api5.IsmCurve2DType               value) { return CastEnum<api5.IsmCurve2DType,               api3.IsmCurve2DType>(value); }
        public static api3.IsmCurve3DType               Cast3(api5.IsmCurve3DType               value) { return CastEnum<api5.IsmCurve3DType,               api3.IsmCurve3DType>(value); }
        public static api3.IsmExtrusionPlacement        Cast3(api5.IsmExtrusionPlacement        value) { return CastEnum<api5.IsmExtrusionPlacement,        api3.IsmExtrusionPlacement>(value); }
        /// <summary>
        /// A plain IsmFixityDirection binds here, while an IsmFixityDirection? binds to the
        /// nullable overload further down. For a non-nullable argument both apply, but the exact
        /// parameter type beats the conversion to a nullable type, so the caller gets a plain api3
        /// value rather than a nullable one.
        /// </summary>
        public static api3.IsmFixityDirection           Cast3(api5.IsmFixityDirection           value) { return CastEnum<api5.IsmFixityDirection,           api3.IsmFixityDirection>(value); }
        public static api3.IsmForceUnit                 Cast3(api5.IsmForceUnit                 value) { return CastEnum<api5.IsmForceUnit,                 api3.IsmForceUnit>(value); }
        public static api3.IsmGridLineKind              Cast3(api5.IsmGridLineKind              value) { return CastEnum<api5.IsmGridLineKind,              api3.IsmGridLineKind>(value); }
        public static api3.IsmLengthUnit                Cast3(api5.IsmLengthUnit                value) { return CastEnum<api5.IsmLengthUnit,                api3.IsmLengthUnit>(value); }
        public static api3.IsmMassUnit                  Cast3(api5.IsmMassUnit                  value) { return CastEnum<api5.IsmMassUnit,                  api3.IsmMassUnit>(value); }
        public static api3.IsmObjectType                Cast3(api5.IsmObjectType                value) { return CastEnum<api5.IsmObjectType,                api3.IsmObjectType>(value); }
        public static api3.IsmSectionPlacementPoint     Cast3(api5.IsmSectionPlacementPoint     value) { return CastEnum<api5.IsmSectionPlacementPoint,     api3.IsmSectionPlacementPoint>(value); }
        public static api3.IsmSpace3DType               Cast3(api5.IsmSpace3DType               value) { return CastEnum<api5.IsmSpace3DType,               api3.IsmSpace3DType>(value); }
        /// <summary>
        /// Extension form: bearing.Cast3() works on a non-nullable api5 value. The limit-state
        /// overload below is also an extension and has a nullable twin further down; the receiver's
        /// declared type decides which of the two is called.
        /// </summary>
        public static api3.IsmSteelJoistBearing         Cast3(this api5.IsmSteelJoistBearing         value) { return CastEnum<api5.IsmSteelJoistBearing,         api3.IsmSteelJoistBearing>(value); }
        public static api3.IsmLimitState                Cast3(this api5.IsmLimitState                value) { return CastEnum<api5.IsmLimitState,                api3.IsmLimitState>(value); }
        public static api3.IsmShape2DType               Cast3(api5.IsmShape2DType               value) { return CastEnum<api5.IsmShape2DType,               api3.IsmShape2DType>(value); }
        public static api3.IsmSurface2DType             Cast3(api5.IsmSurface2DType             value) { return CastEnum<api5.IsmSurface2DType,             api3.IsmSurface2DType>(value); }
        public static api3.IsmTemperatureUnit           Cast3(api5.IsmTemperatureUnit           value) { return CastEnum<api5.IsmTemperatureUnit,           api3.IsmTemperatureUnit>(value); }
        
        // v3 -> v5
        public static api5.IsmAngleUnit                 Cast(api3.IsmAngleUnit                  value) { return CastEnum<api3.IsmAngleUnit,                 api5.IsmAngleUnit>(value); }
        /// <summary>
        /// The v3 -&gt; v5 enum list does not mirror the v5 -&gt; v3 one, so finding a Cast for a
        /// type does not mean a Cast3 exists for it. IsmChangeMagnitude and IsmUserUnits, for
        /// instance, are converted here only toward api5.
        /// </summary>
        public static api5.IsmChangeMagnitude           Cast(api3.IsmChangeMagnitude            value) { return CastEnum<api3.IsmChangeMagnitude,           api5.IsmChangeMagnitude>(value); }
        public static api5.IsmCurve2DType               Cast(api3.IsmCurve2DType                value) { return CastEnum<api3.IsmCurve2DType,               api5.IsmCurve2DType>(value); }
        public static api5.IsmCurve3DType               Cast(api3.IsmCurve3DType                value) { return CastEnum<api3.IsmCurve3DType,               api5.IsmCurve3DType>(value); }
        public static api5.IsmExtrusionPlacement        Cast(api3.IsmExtrusionPlacement         value) { return CastEnum<api3.IsmExtrusionPlacement,        api5.IsmExtrusionPlacement>(value); }
        public static api5.IsmForceUnit                 Cast(api3.IsmForceUnit                  value) { return CastEnum<api3.IsmForceUnit,                 api5.IsmForceUnit>(value); }
        public static api5.IsmGridLineKind              Cast(api3.IsmGridLineKind               value) { return CastEnum<api3.IsmGridLineKind,              api5.IsmGridLineKind>(value); }
        public static api5.IsmLengthUnit                Cast(api3.IsmLengthUnit                 value) { return CastEnum<api3.IsmLengthUnit,                api5.IsmLengthUnit>(value); }
        /// <summary>
        /// Paired with the Cast3 overload for api5.IsmLimitState, this gives a round trip between
        /// the two enum versions; whether a value comes back unchanged depends on CastEnum in both
        /// directions.
        /// </summary>
        public static api5.IsmLimitState                Cast(api3.IsmLimitState                 value) { return CastEnum<api3.IsmLimitState,                api5.IsmLimitState>(value); }
        public static api5.IsmMassUnit                  Cast(api3.IsmMassUnit                   value) { return CastEnum<api3.IsmMassUnit,                  api5.IsmMassUnit>(value); }
        public static api5.IsmObjectType                Cast(api3.IsmObjectType                 value) { return CastEnum<api3.IsmObjectType,                api5.IsmObjectType>(value); }
        /// <summary>
        /// Toward api3 this enum has only the nullable Cast3 overload below. So SC.Cast3 on a plain
        /// api5.IsmParametricShapeKind lifts the argument to a nullable value, and the result comes
        /// back as api3.IsmParametricShapeKind? rather than a plain value; the placement surface
        /// enum behaves the same way.
        /// </summary>
        public static api5.IsmParametricShapeKind       Cast(api3.IsmParametricShapeKind        value) { return CastEnum<api3.IsmParametricShapeKind,       api5.IsmParametricShapeKind>(value); }
        public static api5.IsmPlacementSurface          Cast(api3.IsmPlacementSurface           value) { return CastEnum<api3.IsmPlacementSurface,          api5.IsmPlacementSurface>(value); }
        /// <summary>
        /// With this, point.Cast() works on a v3 placement point. Binding goes by the receiver's
        /// enum type, so it cannot pick one of the api5 to api3 Cast3 overloads, which take the
        /// api5 enum.
        /// </summary>
        public static api5.IsmSectionPlacementPoint     Cast(this api3.IsmSectionPlacementPoint      value) { return CastEnum<api3.IsmSectionPlacementPoint,     api5.IsmSectionPlacementPoint>(value); }
        public static api5.IsmShape2DType               Cast(api3.IsmShape2DType                value) { return CastEnum<api3.IsmShape2DType,               api5.IsmShape2DType>(value); }
        public static api5.IsmSteelJoistBearing         Cast(api3.IsmSteelJoistBearing          value) { return CastEnum<api3.IsmSteelJoistBearing,         api5.IsmSteelJoistBearing>(value); }
        public static api5.IsmSurface2DType             Cast(api3.IsmSurface2DType              value) { return CastEnum<api3.IsmSurface2DType,             api5.IsmSurface2DType>(value); }
        public static api5.IsmUserUnits                 Cast(api3.IsmUserUnits                  value) { return CastEnum<api3.IsmUserUnits,                 api5.IsmUserUnits>(value); }
        public static api5.IsmTemperatureUnit           Cast(api3.IsmTemperatureUnit            value) { return CastEnum<api3.IsmTemperatureUnit,           api5.IsmTemperatureUnit>(value); }

        // nullable v5 -> v3
        public static api3.IsmAnalysisKind?              Cast3(api5.IsmAnalysisKind?            value) { return CastNullableEnum<api5.IsmAnalysisKind,              api3.IsmAnalysisKind>(value); }
        /// <summary>
        /// Each nullable overload passes the underlying enum types, without the question mark, as
        /// type arguments to CastNullableEnum. Both the treatment of a null input and the mapping
        /// of members happen in that helper.
        /// </summary>
        public static api3.IsmConcreteCompressiveStrengthTest? Cast3(api5.IsmConcreteCompressiveStrengthTest? value) { return CastNullableEnum<api5.IsmConcreteCompressiveStrengthTest, api3.IsmConcreteCompressiveStrengthTest>(value); }        
        public static api3.IsmConcretePropertyCalc?      Cast3(api5.IsmConcretePropertyCalc?    value) { return CastNullableEnum<api5.IsmConcretePropertyCalc,      api3.IsmConcretePropertyCalc>(value); }
        /// <summary>
        /// Because the receiver is a nullable value type, behavior.Cast3() can be written on a
        /// variable holding null; the extension call is static and does not dereference it. A
        /// non-nullable receiver cannot use this extension form, since the implicit conversion to a
        /// nullable type is not applied to an extension receiver, so such a value needs
        /// SC.Cast3(value).
        /// </summary>
        public static api3.IsmCurveMemberAxialBehavior?  Cast3(this api5.IsmCurveMemberAxialBehavior?value) { return CastNullableEnum<api5.IsmCurveMemberAxialBehavior,  api3.IsmCurveMemberAxialBehavior>(value); }
        public static api3.IsmCurveMemberSystemKind?     Cast3(this api5.IsmCurveMemberSystemKind?   value) { return CastNullableEnum<api5.IsmCurveMemberSystemKind,     api3.IsmCurveMemberSystemKind>(value); }
        public static api3.IsmCurveMemberUse?            Cast3(this api5.IsmCurveMemberUse?          value) { return CastNullableEnum<api5.IsmCurveMemberUse,            api3.IsmCurveMemberUse>(value); }
        public static api3.IsmFeatureAdditionUse?        Cast3(api5.IsmFeatureAdditionUse?      value) { return CastNullableEnum<api5.IsmFeatureAdditionUse,        api3.IsmFeatureAdditionUse>(value); }
        public static api3.IsmFeatureSubtractionUse?     Cast3(api5.IsmFeatureSubtractionUse?   value) { return CastNullableEnum<api5.IsmFeatureSubtractionUse,     api3.IsmFeatureSubtractionUse>(value); }
        public static api3.IsmFixityDirection?           Cast3(api5.IsmFixityDirection?         value) { return CastNullableEnum<api5.IsmFixityDirection,           api3.IsmFixityDirection>(value); }
        /// <summary>
        /// For limit states both forms exist. A receiver typed api5.IsmLimitState binds to the
        /// non-nullable extension earlier and yields a plain api3 value. Only a receiver typed
        /// api5.IsmLimitState? reaches this overload, and it yields a nullable result.
        /// </summary>
        public static api3.IsmLimitState?                Cast3(this api5.IsmLimitState?              value) { return CastNullableEnum<api5.IsmLimitState,                api3.IsmLimitState>(value); }
        public static api3.IsmLoadCause?                 Cast3(api5.IsmLoadCause?               value) { return CastNullableEnum<api5.IsmLoadCause,                 api3.IsmLoadCause>(value); }
        public static api3.IsmLoadResistance?            Cast3(api5.IsmLoadResistance?          value) { return CastNullableEnum<api5.IsmLoadResistance,            api3.IsmLoadResistance>(value); }
        public static api3.IsmParametricShapeKind?       Cast3(api5.IsmParametricShapeKind?     value) { return CastNullableEnum<api5.IsmParametricShapeKind,       api3.IsmParametricShapeKind>(value); }
        public static api3.IsmPlacementSurface?          Cast3(api5.IsmPlacementSurface?        value) { return CastNullableEnum<api5.IsmPlacementSurface,          api3.IsmPlacementSurface>(value); }
        public static api3.IsmRebarCoating?              Cast3(api5.IsmRebarCoating?            value) { return CastNullableEnum<api5.IsmRebarCoating,              api3.IsmRebarCoating>(value); }
        public static api3.IsmRebarDetailingCode?        Cast3(api5.IsmRebarDetailingCode?      value) { return CastNullableEnum<api5.IsmRebarDetailingCode,        api3.IsmRebarDetailingCode>(value); }
        public static api3.IsmRebarHook?                 Cast3(api5.IsmRebarHook?               value) { return CastNullableEnum<api5.IsmRebarHook,                 api3.IsmRebarHook>(value); }
        public static api3.IsmRebarSurface?              Cast3(api5.IsmRebarSurface?            value) { return CastNullableEnum<api5.IsmRebarSurface,              api3.IsmRebarSurface>(value); }
        public static api3.IsmRebarUse?                  Cast3(api5.IsmRebarUse?                value) { return CastNullableEnum<api5.IsmRebarUse,                  api3.IsmRebarUse>(value); }
        /// <summary>
        /// Unlike limit states, the non-nullable Cast3 for placement points earlier is not an
        /// extension. So point.Cast3() compiles only when point is api5.IsmSectionPlacementPoint?,
        /// and a plain value must use SC.Cast3(point), which binds to the non-nullable overload.
        /// </summary>
        public static api3.IsmSectionPlacementPoint?     Cast3(this api5.IsmSectionPlacementPoint?   value) { return CastNullableEnum<api5.IsmSectionPlacementPoint,     api3.IsmSectionPlacementPoint>(value); }
    }
}
