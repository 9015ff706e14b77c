/*
 * Converts values between the Api_4_0 and Api_5_0 type families. It does this by giving a set of
 * enum types, their nullable forms and two list element types each a thin overload that forwards
 * to SC's generic helpers CastEnum, CastNullableEnum and CastList. Enum overloads named Cast4 take
 * an Api_5_0 value and return the Api_4_0 enum of the same name, and overloads named Cast go the
 * other way. Each body only supplies the source and target type arguments, so how a value is
 * actually mapped is decided inside those helpers. Callers pick a conversion by the static type of
 * the argument through ordinary overload resolution, and some overloads can also be called in
 * extension form.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Bentley.Structural.Ism.ApiImp { 
    #region Enums
    internal static partial class SC {
        /// <summary>
        /// The generic arguments are written explicitly as source type first and target type
        /// second, mirroring this method's parameter and return types. The Cast overload for the
        /// Api_4_0 IsmShape2DType further down lists the same two types in the opposite order.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmShape2DType Cast4(Bentley.Structural.Ism.Api_5_0.IsmShape2DType value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_5_0.IsmShape2DType, Bentley.Structural.Ism.Api_4_0.IsmShape2DType>(value); }
        
        /// <summary>
        /// Together with the Cast overload for the Api_4_0 IsmSurface2DType further down, this
        /// gives a conversion in each direction. Whether a value comes back unchanged after going
        /// both ways depends entirely on how CastEnum maps it.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmSurface2DType Cast4(Bentley.Structural.Ism.Api_5_0.IsmSurface2DType value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_5_0.IsmSurface2DType, Bentley.Structural.Ism.Api_4_0.IsmSurface2DType>(value); }
        
        /// <summary>
        /// All Cast4 overloads share one name and differ only in parameter type, so the compiler
        /// selects this one purely because the argument's static type is the Api_5_0
        /// IsmTemperatureUnit. Nothing is checked at run time to choose it.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmTemperatureUnit Cast4(Bentley.Structural.Ism.Api_5_0.IsmTemperatureUnit value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_5_0.IsmTemperatureUnit, Bentley.Structural.Ism.Api_4_0.IsmTemperatureUnit>(value); }
        
        /// <summary>
        /// Because the parameter is marked with this, the call can be written value.Cast4() on an
        /// Api_5_0 IsmSurface3DType wherever SC is accessible and its namespace is in scope. The
        /// neighbouring Cast4 overloads without this work only in the SC.Cast4(value) form.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmSurface3DType Cast4(this Bentley.Structural.Ism.Api_5_0.IsmSurface3DType value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_5_0.IsmSurface3DType, Bentley.Structural.Ism.Api_4_0.IsmSurface3DType>(value); }
        
        /// <summary>
        /// Cast overloads run the opposite way from Cast4: they take an Api_4_0 enum and return the
        /// Api_5_0 enum of the same name. The method name alone therefore tells the reader which
        /// API family the result belongs to.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmAngleUnit Cast(Bentley.Structural.Ism.Api_4_0.IsmAngleUnit value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmAngleUnit, Bentley.Structural.Ism.Api_5_0.IsmAngleUnit>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmChangeMagnitude Cast(Bentley.Structural.Ism.Api_4_0.IsmChangeMagnitude value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmChangeMagnitude, Bentley.Structural.Ism.Api_5_0.IsmChangeMagnitude>(value); }
        
        /// <summary>
        /// Curve types for two and three dimensions get separate overloads because they are
        /// distinct enum types. An IsmCurve2DType argument can never bind to the IsmCurve3DType
        /// overload, since C# has no implicit conversion between different enum types.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmCurve2DType Cast(Bentley.Structural.Ism.Api_4_0.IsmCurve2DType value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmCurve2DType, Bentley.Structural.Ism.Api_5_0.IsmCurve2DType>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmCurve3DType Cast(Bentley.Structural.Ism.Api_4_0.IsmCurve3DType value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmCurve3DType, Bentley.Structural.Ism.Api_5_0.IsmCurve3DType>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmExtrusionPlacement Cast(Bentley.Structural.Ism.Api_4_0.IsmExtrusionPlacement value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmExtrusionPlacement, Bentley.Structural.Ism.Api_5_0.IsmExtrusionPlacement>(value); }
        
        /// <summary>
        /// The unit enums for angle, force, length, mass and temperature each get their own
        /// forwarding overload. A value keeps its unit kind, because the target type is fixed by
        /// the overload the argument binds to.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmForceUnit Cast(Bentley.Structural.Ism.Api_4_0.IsmForceUnit value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmForceUnit, Bentley.Structural.Ism.Api_5_0.IsmForceUnit>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmGridLineKind Cast(Bentley.Structural.Ism.Api_4_0.IsmGridLineKind value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmGridLineKind, Bentley.Structural.Ism.Api_5_0.IsmGridLineKind>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmLengthUnit Cast(Bentley.Structural.Ism.Api_4_0.IsmLengthUnit value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmLengthUnit, Bentley.Structural.Ism.Api_5_0.IsmLengthUnit>(value); }
        
        /// <summary>
        /// A nullable Cast overload for IsmLimitState appears in the nullable group below. For an
        /// argument typed IsmLimitState, the compiler prefers this overload because an identity
        /// conversion is better than the implicit conversion to IsmLimitState?, so the result is a
        /// plain enum. An argument typed IsmLimitState? can only bind to the nullable overload and
        /// yields a nullable result.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmLimitState Cast(Bentley.Structural.Ism.Api_4_0.IsmLimitState value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmLimitState, Bentley.Structural.Ism.Api_5_0.IsmLimitState>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmMassUnit Cast(Bentley.Structural.Ism.Api_4_0.IsmMassUnit value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmMassUnit, Bentley.Structural.Ism.Api_5_0.IsmMassUnit>(value); }
        
        /// <summary>
        /// The same pairing as for limit state applies here. A plain IsmObjectType variable binds
        /// to this overload and returns a non-nullable Api_5_0 value, while an IsmObjectType?
        /// variable binds to the nullable Cast overload further down.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmObjectType Cast(Bentley.Structural.Ism.Api_4_0.IsmObjectType value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmObjectType, Bentley.Structural.Ism.Api_5_0.IsmObjectType>(value); }
        
        /// <summary>
        /// A plain IsmParametricShapeKind argument binds to this overload rather than to the
        /// nullable Cast overload below, by the identity-conversion preference. Only a value
        /// already typed IsmParametricShapeKind? reaches the nullable form.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind Cast(Bentley.Structural.Ism.Api_4_0.IsmParametricShapeKind value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmParametricShapeKind, Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind>(value); }
        
        /// <summary>
        /// This overload and the nullable Cast overload for IsmPlacementSurface coexist without
        /// ambiguity. For any argument, at most one of them has an identity conversion, and that
        /// one wins.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface Cast(Bentley.Structural.Ism.Api_4_0.IsmPlacementSurface value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmPlacementSurface, Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface>(value); }
        
        /// <summary>
        /// This is an extension form, so value.Cast() works on a plain Api_4_0
        /// IsmSectionPlacementPoint. The nullable overload is also an extension, but C# does not
        /// apply nullable conversions to an extension receiver, so a plain receiver always lands
        /// here. A nullable receiver can only land on the nullable overload.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint Cast(this Bentley.Structural.Ism.Api_4_0.IsmSectionPlacementPoint value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmSectionPlacementPoint, Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmShape2DType Cast(Bentley.Structural.Ism.Api_4_0.IsmShape2DType value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmShape2DType, Bentley.Structural.Ism.Api_5_0.IsmShape2DType>(value); }
        
        /// <summary>
        /// This overload is not marked with this, while the nullable Cast overload for
        /// IsmSteelJoistBearing is. A plain value therefore has to use SC.Cast(value), because the
        /// extension overload does not accept a non-nullable receiver.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing Cast(Bentley.Structural.Ism.Api_4_0.IsmSteelJoistBearing value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmSteelJoistBearing, Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmSurface2DType Cast(Bentley.Structural.Ism.Api_4_0.IsmSurface2DType value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmSurface2DType, Bentley.Structural.Ism.Api_5_0.IsmSurface2DType>(value); }
        
        /// <summary>
        /// The user-units enum is converted like the other enums, by forwarding to CastEnum with
        /// the two type arguments in source-then-target order.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmUserUnits Cast(Bentley.Structural.Ism.Api_4_0.IsmUserUnits value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmUserUnits, Bentley.Structural.Ism.Api_5_0.IsmUserUnits>(value); }
        
        /// <summary>
        /// This is the reverse of the Cast4 overload for IsmTemperatureUnit near the top. Between
        /// them, the two directions cover both families for this enum.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmTemperatureUnit Cast(Bentley.Structural.Ism.Api_4_0.IsmTemperatureUnit value)
        { return SC.CastEnum<Bentley.Structural.Ism.Api_4_0.IsmTemperatureUnit, Bentley.Structural.Ism.Api_5_0.IsmTemperatureUnit>(value); }
        
        // Nullable.
        public static Bentley.Structural.Ism.Api_4_0.IsmAnalysisKind? Cast4(Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind, Bentley.Structural.Ism.Api_4_0.IsmAnalysisKind>(value); }
        
        /// <summary>
        /// Nullable overloads pass the underlying enum types, not the nullable ones, as type
        /// arguments to CastNullableEnum. The ? appears only in the parameter and return types, so
        /// callers hand over the nullable value as it is, and what happens to an absent value is
        /// left to that helper.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmConcreteCompressiveStrengthTest? Cast4(Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest, Bentley.Structural.Ism.Api_4_0.IsmConcreteCompressiveStrengthTest>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmConcretePropertyCalc? Cast4(Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc, Bentley.Structural.Ism.Api_4_0.IsmConcretePropertyCalc>(value); }
        
        /// <summary>
        /// As an extension, this overload only matches a receiver already typed
        /// IsmCurveMemberAxialBehavior?. A plain enum value must be passed as SC.Cast4(value) or
        /// cast to the nullable type first, since the receiver of an extension call gets no
        /// nullable conversion.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmCurveMemberAxialBehavior? Cast4(this Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior, Bentley.Structural.Ism.Api_4_0.IsmCurveMemberAxialBehavior>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmCurveMemberSystemKind? Cast4(this Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind, Bentley.Structural.Ism.Api_4_0.IsmCurveMemberSystemKind>(value); }
        
        /// <summary>
        /// Same receiver rule as the neighbouring extensions: value.Cast4() compiles only when
        /// value is IsmCurveMemberUse?. In the static form SC.Cast4(value), a plain enum argument
        /// is accepted through the implicit nullable conversion.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmCurveMemberUse? Cast4(this Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse, Bentley.Structural.Ism.Api_4_0.IsmCurveMemberUse>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmFeatureAdditionUse? Cast4(Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse, Bentley.Structural.Ism.Api_4_0.IsmFeatureAdditionUse>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmFeatureSubtractionUse? Cast4(Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse, Bentley.Structural.Ism.Api_4_0.IsmFeatureSubtractionUse>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmFixityDirection? Cast4(Bentley.Structural.Ism.Api_5_0.IsmFixityDirection? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmFixityDirection, Bentley.Structural.Ism.Api_4_0.IsmFixityDirection>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmLimitState? Cast4(this Bentley.Structural.Ism.Api_5_0.IsmLimitState? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmLimitState, Bentley.Structural.Ism.Api_4_0.IsmLimitState>(value); }
        
        /// <summary>
        /// When the caller has a plain Api_5_0 IsmLoadCause, SC.Cast4(value) binds here through the
        /// implicit conversion to IsmLoadCause?, so the result is nullable. Code that needs a plain
        /// Api_4_0 value must then unwrap it with .Value or a cast.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmLoadCause? Cast4(Bentley.Structural.Ism.Api_5_0.IsmLoadCause? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmLoadCause, Bentley.Structural.Ism.Api_4_0.IsmLoadCause>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmLoadResistance? Cast4(Bentley.Structural.Ism.Api_5_0.IsmLoadResistance? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmLoadResistance, Bentley.Structural.Ism.Api_4_0.IsmLoadResistance>(value); }
        
        /// <summary>
        /// This converts the nullable parametric shape kind toward Api_4_0. It pairs with the
        /// nullable Cast overload for IsmParametricShapeKind? in the next group, which goes the
        /// other way.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmParametricShapeKind? Cast4(Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind, Bentley.Structural.Ism.Api_4_0.IsmParametricShapeKind>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmPlacementSurface? Cast4(Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface, Bentley.Structural.Ism.Api_4_0.IsmPlacementSurface>(value); }
        
        /// <summary>
        /// The four rebar-related nullable enums (coating, detailing code, hook, surface) and rebar
        /// use each get separate overloads. A value of one cannot be routed through another's
        /// conversion, because C# does not implicitly convert between enum types.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmRebarCoating? Cast4(Bentley.Structural.Ism.Api_5_0.IsmRebarCoating? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmRebarCoating, Bentley.Structural.Ism.Api_4_0.IsmRebarCoating>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmRebarDetailingCode? Cast4(Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode, Bentley.Structural.Ism.Api_4_0.IsmRebarDetailingCode>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmRebarHook? Cast4(Bentley.Structural.Ism.Api_5_0.IsmRebarHook? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmRebarHook, Bentley.Structural.Ism.Api_4_0.IsmRebarHook>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmRebarSurface? Cast4(Bentley.Structural.Ism.Api_5_0.IsmRebarSurface? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmRebarSurface, Bentley.Structural.Ism.Api_4_0.IsmRebarSurface>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmRebarUse? Cast4(Bentley.Structural.Ism.Api_5_0.IsmRebarUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmRebarUse, Bentley.Structural.Ism.Api_4_0.IsmRebarUse>(value); }
        
        /// <summary>
        /// The extension form value.Cast4() needs a receiver typed IsmSectionPlacementPoint?. It
        /// yields an Api_4_0 IsmSectionPlacementPoint?, mirroring the extension Cast overloads for
        /// this enum in the other direction.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmSectionPlacementPoint? Cast4(this Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint, Bentley.Structural.Ism.Api_4_0.IsmSectionPlacementPoint>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmSteelDeckKind? Cast4(this Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind, Bentley.Structural.Ism.Api_4_0.IsmSteelDeckKind>(value); }
        
        /// <summary>
        /// Both directions for IsmSteelJoistBearing? are extensions. An Api_5_0 nullable value can
        /// use value.Cast4() and an Api_4_0 nullable value can use value.Cast(), and the receiver's
        /// static type decides which one is called.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmSteelJoistBearing? Cast4(this Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing, Bentley.Structural.Ism.Api_4_0.IsmSteelJoistBearing>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmSteelJoistKind? Cast4(this Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind, Bentley.Structural.Ism.Api_4_0.IsmSteelJoistKind>(value); }
        
        /// <summary>
        /// The surface-member nullable enums for bending behaviour, modifier use, system kind and
        /// use are converted one overload per type. Adding a new nullable enum needs its own pair
        /// of overloads here, because overload resolution needs an exact parameter type to find a
        /// match.
        /// </summary>
        public static Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberBendingBehavior? Cast4(Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior, Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberBendingBehavior>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberModifierUse? Cast4(Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse, Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberModifierUse>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberSystemKind? Cast4(Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind, Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberSystemKind>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberUse? Cast4(Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse, Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberUse>(value); }
        
        public static Bentley.Structural.Ism.Api_4_0.IsmTransition? Cast4(Bentley.Structural.Ism.Api_5_0.IsmTransition? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_5_0.IsmTransition, Bentley.Structural.Ism.Api_4_0.IsmTransition>(value); }
        
        /// <summary>
        /// From here on, nullable overloads go from Api_4_0 to Api_5_0. Their type arguments to
        /// CastNullableEnum are the Api_4_0 enum first and the Api_5_0 enum second.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind? Cast(Bentley.Structural.Ism.Api_4_0.IsmAnalysisKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmAnalysisKind, Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest? Cast(Bentley.Structural.Ism.Api_4_0.IsmConcreteCompressiveStrengthTest? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmConcreteCompressiveStrengthTest, Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc? Cast(Bentley.Structural.Ism.Api_4_0.IsmConcretePropertyCalc? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmConcretePropertyCalc, Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc>(value); }
        
        /// <summary>
        /// This is an extension on IsmCurveMemberAxialBehavior?. With a receiver of that type,
        /// value.Cast() returns the Api_5_0 nullable enum, while a plain enum receiver is not
        /// accepted in extension form.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior? Cast(this Bentley.Structural.Ism.Api_4_0.IsmCurveMemberAxialBehavior? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmCurveMemberAxialBehavior, Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind? Cast(this Bentley.Structural.Ism.Api_4_0.IsmCurveMemberSystemKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmCurveMemberSystemKind, Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse? Cast(this Bentley.Structural.Ism.Api_4_0.IsmCurveMemberUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmCurveMemberUse, Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse? Cast(Bentley.Structural.Ism.Api_4_0.IsmFeatureAdditionUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmFeatureAdditionUse, Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse? Cast(Bentley.Structural.Ism.Api_4_0.IsmFeatureSubtractionUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmFeatureSubtractionUse, Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmFixityDirection? Cast(Bentley.Structural.Ism.Api_4_0.IsmFixityDirection? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmFixityDirection, Bentley.Structural.Ism.Api_5_0.IsmFixityDirection>(value); }
        
        /// <summary>
        /// Both directions for IsmLimitState? are extensions, so value.Cast() on an Api_4_0
        /// nullable value and value.Cast4() on an Api_5_0 nullable value are both valid. A plain
        /// Api_4_0 IsmLimitState passed to SC.Cast binds to the non-nullable overload instead, not
        /// to this one.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmLimitState? Cast(this Bentley.Structural.Ism.Api_4_0.IsmLimitState? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmLimitState, Bentley.Structural.Ism.Api_5_0.IsmLimitState>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmLoadCause? Cast(Bentley.Structural.Ism.Api_4_0.IsmLoadCause? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmLoadCause, Bentley.Structural.Ism.Api_5_0.IsmLoadCause>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmLoadResistance? Cast(Bentley.Structural.Ism.Api_4_0.IsmLoadResistance? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmLoadResistance, Bentley.Structural.Ism.Api_5_0.IsmLoadResistance>(value); }
        
        /// <summary>
        /// This is reached only with a value already typed IsmObjectType?. A plain IsmObjectType
        /// prefers the non-nullable Cast overload and gets a non-nullable result.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmObjectType? Cast(Bentley.Structural.Ism.Api_4_0.IsmObjectType? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmObjectType, Bentley.Structural.Ism.Api_5_0.IsmObjectType>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind? Cast(Bentley.Structural.Ism.Api_4_0.IsmParametricShapeKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmParametricShapeKind, Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind>(value); }
        
        /// <summary>
        /// Pairs with the non-nullable Cast overload for IsmPlacementSurface and with the Cast4
        /// overload for IsmPlacementSurface? in the other direction. Keep them in step when an enum
        /// changes.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface? Cast(Bentley.Structural.Ism.Api_4_0.IsmPlacementSurface? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmPlacementSurface, Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmRebarCoating? Cast(Bentley.Structural.Ism.Api_4_0.IsmRebarCoating? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmRebarCoating, Bentley.Structural.Ism.Api_5_0.IsmRebarCoating>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode? Cast(Bentley.Structural.Ism.Api_4_0.IsmRebarDetailingCode? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmRebarDetailingCode, Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmRebarHook? Cast(Bentley.Structural.Ism.Api_4_0.IsmRebarHook? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmRebarHook, Bentley.Structural.Ism.Api_5_0.IsmRebarHook>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmRebarSurface? Cast(Bentley.Structural.Ism.Api_4_0.IsmRebarSurface? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmRebarSurface, Bentley.Structural.Ism.Api_5_0.IsmRebarSurface>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmRebarUse? Cast(Bentley.Structural.Ism.Api_4_0.IsmRebarUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmRebarUse, Bentley.Structural.Ism.Api_5_0.IsmRebarUse>(value); }
        
        /// <summary>
        /// This is an extension that matches only nullable receivers. For example, an
        /// IsmSectionPlacementPoint? variable p makes p.Cast() bind here, while a plain
        /// IsmSectionPlacementPoint variable q makes q.Cast() bind to the non-nullable extension
        /// earlier in the file.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint? Cast(this Bentley.Structural.Ism.Api_4_0.IsmSectionPlacementPoint? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmSectionPlacementPoint, Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint>(value); }
        
        /// <summary>
        /// This is the only extension form for IsmSteelJoistBearing in this direction in the file.
        /// A non-nullable value cannot reach it as a receiver and uses the static non-nullable Cast
        /// overload instead.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing? Cast(this Bentley.Structural.Ism.Api_4_0.IsmSteelJoistBearing? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmSteelJoistBearing, Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior? Cast(Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberBendingBehavior? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberBendingBehavior, Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse? Cast(Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberModifierUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberModifierUse, Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind? Cast(Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberSystemKind? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberSystemKind, Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind>(value); }
        
        public static Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse? Cast(Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberUse? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmSurfaceMemberUse, Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse>(value); }
        
        /// <summary>
        /// This is the reverse of the Cast4 overload for IsmTransition?. The two directions should
        /// list the same pair of enum types, swapped.
        /// </summary>
        public static Bentley.Structural.Ism.Api_5_0.IsmTransition? Cast(Bentley.Structural.Ism.Api_4_0.IsmTransition? value)
        { return SC.CastNullableEnum<Bentley.Structural.Ism.Api_4_0.IsmTransition, Bentley.Structural.Ism.Api_5_0.IsmTransition>(value); }
    }
    #endregion Enums

    internal static partial class SC {
        /// <summary>
        /// This returns a list typed by the Api_4_0 interface. List&lt;T&gt; is invariant, so a
        /// List&lt;IsmAluminum&gt; cannot be used where a List&lt;IIsmAluminum&gt; is expected
        /// without a conversion like this. A list whose element type differs from IsmAluminum, even
        /// a derived one, will not bind to this overload.
        /// </summary>
        public static System.Collections.Generic.List<Bentley.Structural.Ism.Api_4_0.IIsmAluminum> Cast4(System.Collections.Generic.List<IsmAluminum> list)
        { return SC.CastList<IsmAluminum, Bentley.Structural.Ism.Api_4_0.IIsmAluminum>(list); }
        
        /// <summary>
        /// The area surface rebar list is converted the same way. The element type must be exactly
        /// IsmAreaSurfaceRebar for overload resolution to pick this method, and how null lists or
        /// elements are treated is decided by CastList.
        /// </summary>
        public static System.Collections.Generic.List<Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar> Cast4(System.Collections.Generic.List<IsmAreaSurfaceRebar> list)
        { return SC.CastList<IsmAreaSurfaceRebar, Bentley.Structural.Ism.Api_4_0.IIsmAreaSurfaceRebar>(list); }
    }
}
