/*
 * Converts nullable enum values and lists between the Api_3_0-qualified types and the unqualified
 * types of the same names, as overloads of two names on the partial class SC. Cast3 turns an
 * unqualified value into its Api_3_0 counterpart, and Cast goes the other way for enums. Each enum
 * overload passes its argument to CastNullableEnum, and each list overload passes its argument to
 * CastList, with the source type as the first generic argument and the target type as the second.
 * The methods here have no fields and no logic of their own beyond choosing those type arguments,
 * so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
  {
  //--------------------------------------------------------------------------------------**//**
  // Conversion of types implemented by the same object.
  // @bsiclass
  //+---------------+---------------+---------------+---------------+---------------+------*/
  internal static partial class SC
    {
    /// <summary>
    /// Overload resolution picks among the Cast3 methods only by the compile-time type of the
    /// single argument, so a Nullable&lt;IsmSteelDeckKind&gt; binds here and comes back typed as
    /// Nullable&lt;Api_3_0.IsmSteelDeckKind&gt;. Because the parameter carries the this modifier,
    /// callers may also write value.Cast3().
    /// </summary>
    public static Nullable<Api_3_0.IsmSteelDeckKind> Cast3 (this Nullable<IsmSteelDeckKind> value)
      {
      // The first type argument is the enum being read and the second is the enum being produced,
      // matching the parameter and return types. The helper's result is returned as is, so any
      // handling of a null input or an unmatched value comes from CastNullableEnum alone.
      return CastNullableEnum<IsmSteelDeckKind, Api_3_0.IsmSteelDeckKind> (value);
      }

    /// <summary>
    /// This overload pairs with the Cast overload that takes
    /// Nullable&lt;Api_3_0.IsmSteelJoistBearing&gt;. Together they let a joist bearing value be
    /// passed to Api_3_0 and read back through the same helper with the type arguments swapped.
    /// </summary>
    public static Nullable<Api_3_0.IsmSteelJoistBearing> Cast3 (this Nullable<IsmSteelJoistBearing> value)
      {
      return CastNullableEnum<IsmSteelJoistBearing, Api_3_0.IsmSteelJoistBearing> (value);
      }

    /// <summary>
    /// This is an extension form like the two above, so a nullable joist kind can be converted
    /// inline with kind.Cast3().
    /// </summary>
    public static Nullable<Api_3_0.IsmSteelJoistKind> Cast3 (this Nullable<IsmSteelJoistKind> value)
      {
      return CastNullableEnum<IsmSteelJoistKind, Api_3_0.IsmSteelJoistKind> (value);
      }

    /// <summary>
    /// Unlike the overloads above, this one has no this modifier, so it must be called as
    /// SC.Cast3(value), or as Cast3(value) inside SC. Adding or removing the modifier changes which
    /// call sites compile.
    /// </summary>
    public static Nullable<Api_3_0.IsmSurfaceMemberBendingBehavior> Cast3 (Nullable<IsmSurfaceMemberBendingBehavior> value)
      {
      return CastNullableEnum<IsmSurfaceMemberBendingBehavior, Api_3_0.IsmSurfaceMemberBendingBehavior> (value);
      }

    public static Nullable<Api_3_0.IsmSurfaceMemberModifierUse> Cast3 (Nullable<IsmSurfaceMemberModifierUse> value)
      {
      return CastNullableEnum<IsmSurfaceMemberModifierUse, Api_3_0.IsmSurfaceMemberModifierUse> (value);
      }

    public static Nullable<Api_3_0.IsmSurfaceMemberSystemKind> Cast3 (Nullable<IsmSurfaceMemberSystemKind> value)
      {
      return CastNullableEnum<IsmSurfaceMemberSystemKind, Api_3_0.IsmSurfaceMemberSystemKind> (value);
      }

    /// <summary>
    /// This overload pairs with the Cast overload taking
    /// Nullable&lt;Api_3_0.IsmSurfaceMemberUse&gt; further down, as do the bending behavior,
    /// modifier use and system kind overloads just above it.
    /// </summary>
    public static Nullable<Api_3_0.IsmSurfaceMemberUse> Cast3 (Nullable<IsmSurfaceMemberUse> value)
      {
      return CastNullableEnum<IsmSurfaceMemberUse, Api_3_0.IsmSurfaceMemberUse> (value);
      }

    /// <summary>
    /// This is the last enum overload of Cast3. Its inverse is the Cast overload taking
    /// Nullable&lt;Api_3_0.IsmTransition&gt; at the end of the enum section.
    /// </summary>
    public static Nullable<Api_3_0.IsmTransition> Cast3 (Nullable<IsmTransition> value)
      {
      return CastNullableEnum<IsmTransition, Api_3_0.IsmTransition> (value);
      }

    /// <summary>
    /// Cast overloads run the opposite way. The parameter is the Api_3_0-qualified enum and the
    /// result is the unqualified one, so the type arguments to CastNullableEnum are reversed and
    /// list Api_3_0 first.
    /// </summary>
    public static Nullable<IsmAnalysisKind> Cast (Nullable<Api_3_0.IsmAnalysisKind> value)
      {
      // If the order of these type arguments is swapped, the helper is asked for the wrong
      // direction, and the call no longer lines up with this method's return type.
      return CastNullableEnum<Api_3_0.IsmAnalysisKind, IsmAnalysisKind> (value);
      }

    public static Nullable<IsmConcreteCompressiveStrengthTest> Cast (Nullable<Api_3_0.IsmConcreteCompressiveStrengthTest> value)
      {
      return CastNullableEnum<Api_3_0.IsmConcreteCompressiveStrengthTest, IsmConcreteCompressiveStrengthTest> (value);
      }

    public static Nullable<IsmConcretePropertyCalc> Cast (Nullable<Api_3_0.IsmConcretePropertyCalc> value)
      {
      return CastNullableEnum<Api_3_0.IsmConcretePropertyCalc, IsmConcretePropertyCalc> (value);
      }

    /// <summary>
    /// This is an extension form, so a Nullable&lt;Api_3_0.IsmCurveMemberAxialBehavior&gt; can call
    /// .Cast() directly. The curve member system kind and use overloads below follow the same form.
    /// </summary>
    public static Nullable<IsmCurveMemberAxialBehavior> Cast (this Nullable<Api_3_0.IsmCurveMemberAxialBehavior> value)
      {
      return CastNullableEnum<Api_3_0.IsmCurveMemberAxialBehavior, IsmCurveMemberAxialBehavior> (value);
      }

    public static Nullable<IsmCurveMemberSystemKind> Cast (this Nullable<Api_3_0.IsmCurveMemberSystemKind> value)
      {
      return CastNullableEnum<Api_3_0.IsmCurveMemberSystemKind, IsmCurveMemberSystemKind> (value);
      }

    public static Nullable<IsmCurveMemberUse> Cast (this Nullable<Api_3_0.IsmCurveMemberUse> value)
      {
      return CastNullableEnum<Api_3_0.IsmCurveMemberUse, IsmCurveMemberUse> (value);
      }

    /// <summary>
    /// This is not an extension method. Addition and subtraction uses get separate overloads
    /// because each enum is its own type, and one nullable enum does not convert to another
    /// implicitly.
    /// </summary>
    public static Nullable<IsmFeatureAdditionUse> Cast (Nullable<Api_3_0.IsmFeatureAdditionUse> value)
      {
      return CastNullableEnum<Api_3_0.IsmFeatureAdditionUse, IsmFeatureAdditionUse> (value);
      }

    public static Nullable<IsmFeatureSubtractionUse> Cast (Nullable<Api_3_0.IsmFeatureSubtractionUse> value)
      {
      return CastNullableEnum<Api_3_0.IsmFeatureSubtractionUse, IsmFeatureSubtractionUse> (value);
      }

    public static Nullable<IsmFixityDirection> Cast (Nullable<Api_3_0.IsmFixityDirection> value)
      {
      return CastNullableEnum<Api_3_0.IsmFixityDirection, IsmFixityDirection> (value);
      }

    /// <summary>
    /// The this modifier lets limit state values be converted inline with value.Cast(), unlike the
    /// load cause and load resistance overloads that follow.
    /// </summary>
    public static Nullable<IsmLimitState> Cast (this Nullable<Api_3_0.IsmLimitState> value)
      {
      return CastNullableEnum<Api_3_0.IsmLimitState, IsmLimitState> (value);
      }

    public static Nullable<IsmLoadCause> Cast (Nullable<Api_3_0.IsmLoadCause> value)
      {
      return CastNullableEnum<Api_3_0.IsmLoadCause, IsmLoadCause> (value);
      }

    public static Nullable<IsmLoadResistance> Cast (Nullable<Api_3_0.IsmLoadResistance> value)
      {
      return CastNullableEnum<Api_3_0.IsmLoadResistance, IsmLoadResistance> (value);
      }

    /// <summary>
    /// Object type values go through the same generic helper as the other enums. Nothing in this
    /// method treats any object type value as a special case.
    /// </summary>
    public static Nullable<IsmObjectType> Cast (Nullable<Api_3_0.IsmObjectType> value)
      {
      return CastNullableEnum<Api_3_0.IsmObjectType, IsmObjectType> (value);
      }

    public static Nullable<IsmParametricShapeKind> Cast (Nullable<Api_3_0.IsmParametricShapeKind> value)
      {
      return CastNullableEnum<Api_3_0.IsmParametricShapeKind, IsmParametricShapeKind> (value);
      }

    public static Nullable<IsmPlacementSurface> Cast (Nullable<Api_3_0.IsmPlacementSurface> value)
      {
      return CastNullableEnum<Api_3_0.IsmPlacementSurface, IsmPlacementSurface> (value);
      }

    public static Nullable<IsmRebarCoating> Cast (Nullable<Api_3_0.IsmRebarCoating> value)
      {
      return CastNullableEnum<Api_3_0.IsmRebarCoating, IsmRebarCoating> (value);
      }

    public static Nullable<IsmRebarDetailingCode> Cast (Nullable<Api_3_0.IsmRebarDetailingCode> value)
      {
      return CastNullableEnum<Api_3_0.IsmRebarDetailingCode, IsmRebarDetailingCode> (value);
      }

    public static Nullable<IsmRebarHook> Cast (Nullable<Api_3_0.IsmRebarHook> value)
      {
      return CastNullableEnum<Api_3_0.IsmRebarHook, IsmRebarHook> (value);
      }

    public static Nullable<IsmRebarSurface> Cast (Nullable<Api_3_0.IsmRebarSurface> value)
      {
      return CastNullableEnum<Api_3_0.IsmRebarSurface, IsmRebarSurface> (value);
      }

    public static Nullable<IsmRebarUse> Cast (Nullable<Api_3_0.IsmRebarUse> value)
      {
      return CastNullableEnum<Api_3_0.IsmRebarUse, IsmRebarUse> (value);
      }

    /// <summary>
    /// This is an extension form for section placement points. The conversion itself is still
    /// decided entirely inside CastNullableEnum.
    /// </summary>
    public static Nullable<IsmSectionPlacementPoint> Cast (this Nullable<Api_3_0.IsmSectionPlacementPoint> value)
      {
      return CastNullableEnum<Api_3_0.IsmSectionPlacementPoint, IsmSectionPlacementPoint> (value);
      }

    /// <summary>
    /// This is the inverse of the Cast3 overload taking Nullable&lt;IsmSteelJoistBearing&gt;. Both
    /// methods use the this modifier, so a value can be converted out and back in with chained
    /// calls.
    /// </summary>
    public static Nullable<IsmSteelJoistBearing> Cast (this Nullable<Api_3_0.IsmSteelJoistBearing> value)
      {
      return CastNullableEnum<Api_3_0.IsmSteelJoistBearing, IsmSteelJoistBearing> (value);
      }

    /// <summary>
    /// The four surface member overloads from here on are the inverses of the matching Cast3
    /// overloads. Like those, they are not extension methods.
    /// </summary>
    public static Nullable<IsmSurfaceMemberBendingBehavior> Cast (Nullable<Api_3_0.IsmSurfaceMemberBendingBehavior> value)
      {
      return CastNullableEnum<Api_3_0.IsmSurfaceMemberBendingBehavior, IsmSurfaceMemberBendingBehavior> (value);
      }

    public static Nullable<IsmSurfaceMemberModifierUse> Cast (Nullable<Api_3_0.IsmSurfaceMemberModifierUse> value)
      {
      return CastNullableEnum<Api_3_0.IsmSurfaceMemberModifierUse, IsmSurfaceMemberModifierUse> (value);
      }

    public static Nullable<IsmSurfaceMemberSystemKind> Cast (Nullable<Api_3_0.IsmSurfaceMemberSystemKind> value)
      {
      return CastNullableEnum<Api_3_0.IsmSurfaceMemberSystemKind, IsmSurfaceMemberSystemKind> (value);
      }

    public static Nullable<IsmSurfaceMemberUse> Cast (Nullable<Api_3_0.IsmSurfaceMemberUse> value)
      {
      return CastNullableEnum<Api_3_0.IsmSurfaceMemberUse, IsmSurfaceMemberUse> (value);
      }

    /// <summary>
    /// This is the inverse of the Cast3 overload for transitions. It uses the same helper with the
    /// generic arguments in the opposite order.
    /// </summary>
    public static Nullable<IsmTransition> Cast (Nullable<Api_3_0.IsmTransition> value)
      {
      return CastNullableEnum<Api_3_0.IsmTransition, IsmTransition> (value);
      }

    public static List<Api_3_0.IIsmAluminum> Cast3 (System.Collections.Generic.List<IsmAluminum> list)
      {
      // CastList takes the element types in the same source-then-target order as CastNullableEnum.
      // Whatever the helper returns for a null or empty list is passed straight back to the
      // caller.
      return CastList<IsmAluminum, Api_3_0.IIsmAluminum> (list);
      }

    public static List<Api_3_0.IIsmAreaSurfaceRebar> Cast3 (System.Collections.Generic.List<IsmAreaSurfaceRebar> list)
      {
      return CastList<IsmAreaSurfaceRebar, Api_3_0.IIsmAreaSurfaceRebar> (list);
      }

    public static List<Api_3_0.IIsmBuiltUpSection> Cast3 (System.Collections.Generic.List<IsmBuiltUpSection> list)
      {
      return CastList<IsmBuiltUpSection, Api_3_0.IIsmBuiltUpSection> (list);
      }

    public static List<Api_3_0.IIsmBuiltUpSectionComponent> Cast3 (System.Collections.Generic.List<IsmBuiltUpSectionComponent> list)
      {
      return CastList<IsmBuiltUpSectionComponent, Api_3_0.IIsmBuiltUpSectionComponent> (list);
      }

    public static List<Api_3_0.IIsmCartesianGrid> Cast3 (System.Collections.Generic.List<IsmCartesianGrid> list)
      {
      return CastList<IsmCartesianGrid, Api_3_0.IIsmCartesianGrid> (list);
      }

    public static List<Api_3_0.IIsmCartesianGridLine> Cast3 (System.Collections.Generic.List<IsmCartesianGridLine> list)
      {
      return CastList<IsmCartesianGridLine, Api_3_0.IIsmCartesianGridLine> (list);
      }

    /// <summary>
    /// Each rebar shape has its own overload, and the right one is chosen by the declared element
    /// type of the list passed in.
    /// </summary>
    public static List<Api_3_0.IIsmCircleParallelRebar> Cast3 (System.Collections.Generic.List<IsmCircleParallelRebar> list)
      {
      return CastList<IsmCircleParallelRebar, Api_3_0.IIsmCircleParallelRebar> (list);
      }

    public static List<Api_3_0.IIsmCircleTieRebar> Cast3 (System.Collections.Generic.List<IsmCircleTieRebar> list)
      {
      return CastList<IsmCircleTieRebar, Api_3_0.IIsmCircleTieRebar> (list);
      }

    public static List<Api_3_0.IIsmCircularGridLine> Cast3 (System.Collections.Generic.List<IsmCircularGridLine> list)
      {
      return CastList<IsmCircularGridLine, Api_3_0.IIsmCircularGridLine> (list);
      }

    /// <summary>
    /// This is the first list overload with the this modifier, so a deck list can be converted with
    /// decks.Cast3(). The custom steel deck overload below has to be called statically.
    /// </summary>
    public static List<Api_3_0.IIsmCompositeDeck> Cast3 (this System.Collections.Generic.List<IsmCompositeDeck> list)
      {
      return CastList<IsmCompositeDeck, Api_3_0.IIsmCompositeDeck> (list);
      }

    public static List<Api_3_0.IIsmConcentratedSurfaceRebar> Cast3 (System.Collections.Generic.List<IsmConcentratedSurfaceRebar> list)
      {
      return CastList<IsmConcentratedSurfaceRebar, Api_3_0.IIsmConcentratedSurfaceRebar> (list);
      }

    public static List<Api_3_0.IIsmConcrete> Cast3 (System.Collections.Generic.List<IsmConcrete> list)
      {
      return CastList<IsmConcrete, Api_3_0.IIsmConcrete> (list);
      }

    public static List<Api_3_0.IIsmCurveForceMemberLoad> Cast3 (System.Collections.Generic.List<IsmCurveForceMemberLoad> list)
      {
      return CastList<IsmCurveForceMemberLoad, Api_3_0.IIsmCurveForceMemberLoad> (list);
      }

    public static List<Api_3_0.IIsmCurveMember> Cast3 (System.Collections.Generic.List<IsmCurveMember> list)
      {
      return CastList<IsmCurveMember, Api_3_0.IIsmCurveMember> (list);
      }

    public static List<Api_3_0.IIsmCurveSupport> Cast3 (System.Collections.Generic.List<IsmCurveSupport> list)
      {
      return CastList<IsmCurveSupport, Api_3_0.IIsmCurveSupport> (list);
      }

    public static List<Api_3_0.IIsmCustomData> Cast3 (System.Collections.Generic.List<IsmCustomData> list)
      {
      return CastList<IsmCustomData, Api_3_0.IIsmCustomData> (list);
      }

    public static List<Api_3_0.IIsmCustomParallelRebar> Cast3 (System.Collections.Generic.List<IsmCustomParallelRebar> list)
      {
      return CastList<IsmCustomParallelRebar, Api_3_0.IIsmCustomParallelRebar> (list);
      }

    public static List<Api_3_0.IIsmCustomPerpendicularRebar> Cast3 (System.Collections.Generic.List<IsmCustomPerpendicularRebar> list)
      {
      return CastList<IsmCustomPerpendicularRebar, Api_3_0.IIsmCustomPerpendicularRebar> (list);
      }

    public static List<Api_3_0.IIsmCustomSection> Cast3 (System.Collections.Generic.List<IsmCustomSection> list)
      {
      return CastList<IsmCustomSection, Api_3_0.IIsmCustomSection> (list);
      }

    public static List<Api_3_0.IIsmCustomSteelDeck> Cast3 (System.Collections.Generic.List<IsmCustomSteelDeck> list)
      {
      return CastList<IsmCustomSteelDeck, Api_3_0.IIsmCustomSteelDeck> (list);
      }

    public static List<Api_3_0.IIsmDesignHistoryRevision> Cast3 (System.Collections.Generic.List<IsmDesignHistoryRevision> list)
      {
      return CastList<IsmDesignHistoryRevision, Api_3_0.IIsmDesignHistoryRevision> (list);
      }

    public static List<Api_3_0.IIsmDiamondTieRebar> Cast3 (System.Collections.Generic.List<IsmDiamondTieRebar> list)
      {
      return CastList<IsmDiamondTieRebar, Api_3_0.IIsmDiamondTieRebar> (list);
      }

    /// <summary>
    /// List&lt;T&gt; is not covariant, so a List&lt;IsmFeatureAddition&gt; binds to the
    /// IIsmFeatureAddition overload and never to this one. A caller who wants a list of
    /// Api_3_0.IIsmFeature has to pass a List&lt;IsmFeature&gt;.
    /// </summary>
    public static List<Api_3_0.IIsmFeature> Cast3 (System.Collections.Generic.List<IsmFeature> list)
      {
      return CastList<IsmFeature, Api_3_0.IIsmFeature> (list);
      }

    public static List<Api_3_0.IIsmFeatureAddition> Cast3 (System.Collections.Generic.List<IsmFeatureAddition> list)
      {
      return CastList<IsmFeatureAddition, Api_3_0.IIsmFeatureAddition> (list);
      }

    public static List<Api_3_0.IIsmFeatureSubtraction> Cast3 (System.Collections.Generic.List<IsmFeatureSubtraction> list)
      {
      return CastList<IsmFeatureSubtraction, Api_3_0.IIsmFeatureSubtraction> (list);
      }

    public static List<Api_3_0.IIsmGeometric3D> Cast3 (System.Collections.Generic.List<IsmGeometric3D> list)
      {
      return CastList<IsmGeometric3D, Api_3_0.IIsmGeometric3D> (list);
      }

    /// <summary>
    /// Grid lists and grid line lists are separate overloads. In the same way, the cartesian and
    /// radial grid overloads do not accept a general grid list.
    /// </summary>
    public static List<Api_3_0.IIsmGrid> Cast3 (System.Collections.Generic.List<IsmGrid> list)
      {
      return CastList<IsmGrid, Api_3_0.IIsmGrid> (list);
      }

    public static List<Api_3_0.IIsmGridLine> Cast3 (System.Collections.Generic.List<IsmGridLine> list)
      {
      return CastList<IsmGridLine, Api_3_0.IIsmGridLine> (list);
      }

    public static List<Api_3_0.IIsmGridParallelRebar> Cast3 (System.Collections.Generic.List<IsmGridParallelRebar> list)
      {
      return CastList<IsmGridParallelRebar, Api_3_0.IIsmGridParallelRebar> (list);
      }

    public static List<Api_3_0.IIsmLappedTopRectangleTieRebar> Cast3 (System.Collections.Generic.List<IsmLappedTopRectangleTieRebar> list)
      {
      return CastList<IsmLappedTopRectangleTieRebar, Api_3_0.IIsmLappedTopRectangleTieRebar> (list);
      }

    public static List<Api_3_0.IIsmLayerParallelRebar> Cast3 (System.Collections.Generic.List<IsmLayerParallelRebar> list)
      {
      return CastList<IsmLayerParallelRebar, Api_3_0.IIsmLayerParallelRebar> (list);
      }

    /// <summary>
    /// This is an extension form, so a list of 2D line segments can be converted inline with
    /// segments.Cast3().
    /// </summary>
    public static List<Api_3_0.IIsmLineSegment2D> Cast3 (this System.Collections.Generic.List<IsmLineSegment2D> list)
      {
      return CastList<IsmLineSegment2D, Api_3_0.IIsmLineSegment2D> (list);
      }

    public static List<Api_3_0.IIsmLoad> Cast3 (System.Collections.Generic.List<IsmLoad> list)
      {
      return CastList<IsmLoad, Api_3_0.IIsmLoad> (list);
      }

    public static List<Api_3_0.IIsmLoadCase> Cast3 (System.Collections.Generic.List<IsmLoadCase> list)
      {
      return CastList<IsmLoadCase, Api_3_0.IIsmLoadCase> (list);
      }

    public static List<Api_3_0.IIsmMasonry> Cast3 (System.Collections.Generic.List<IsmMasonry> list)
      {
      return CastList<IsmMasonry, Api_3_0.IIsmMasonry> (list);
      }

    /// <summary>
    /// A List&lt;IsmCurveMember&gt; does not bind here, for the same non-covariance reason. It uses
    /// its own curve member overload instead.
    /// </summary>
    public static List<Api_3_0.IIsmMember> Cast3 (System.Collections.Generic.List<IsmMember> list)
      {
      return CastList<IsmMember, Api_3_0.IIsmMember> (list);
      }

    public static List<Api_3_0.IIsmMemberLoad> Cast3 (System.Collections.Generic.List<IsmMemberLoad> list)
      {
      return CastList<IsmMemberLoad, Api_3_0.IIsmMemberLoad> (list);
      }

    /// <summary>
    /// This is an extension form, so a node list can be converted with nodes.Cast3(). The
    /// neighbouring object and rebar overloads are static only.
    /// </summary>
    public static List<Api_3_0.IIsmNode> Cast3 (this System.Collections.Generic.List<IsmNode> list)
      {
      return CastList<IsmNode, Api_3_0.IIsmNode> (list);
      }

    /// <summary>
    /// This is the most general element type among the list overloads. Only a list declared as
    /// List&lt;IsmObject&gt; selects it.
    /// </summary>
    public static List<Api_3_0.IIsmObject> Cast3 (System.Collections.Generic.List<IsmObject> list)
      {
      return CastList<IsmObject, Api_3_0.IIsmObject> (list);
      }

    public static List<Api_3_0.IIsmOpenUTieRebar> Cast3 (System.Collections.Generic.List<IsmOpenUTieRebar> list)
      {
      return CastList<IsmOpenUTieRebar, Api_3_0.IIsmOpenUTieRebar> (list);
      }

    public static List<Api_3_0.IIsmOtherMaterial> Cast3 (System.Collections.Generic.List<IsmOtherMaterial> list)
      {
      return CastList<IsmOtherMaterial, Api_3_0.IIsmOtherMaterial> (list);
      }

    public static List<Api_3_0.IIsmParallelChordSteelJoist> Cast3 (System.Collections.Generic.List<IsmParallelChordSteelJoist> list)
      {
      return CastList<IsmParallelChordSteelJoist, Api_3_0.IIsmParallelChordSteelJoist> (list);
      }

    public static List<Api_3_0.IIsmParametricSection> Cast3 (System.Collections.Generic.List<IsmParametricSection> list)
      {
      return CastList<IsmParametricSection, Api_3_0.IIsmParametricSection> (list);
      }

    /// <summary>
    /// The 2D and 3D point overloads differ only in element type. Passing a list of one kind never
    /// reaches the other overload.
    /// </summary>
    public static List<Api_3_0.IIsmPoint2D> Cast3 (System.Collections.Generic.List<IsmPoint2D> list)
      {
      return CastList<IsmPoint2D, Api_3_0.IIsmPoint2D> (list);
      }

    public static List<Api_3_0.IIsmPoint3D> Cast3 (System.Collections.Generic.List<IsmPoint3D> list)
      {
      return CastList<IsmPoint3D, Api_3_0.IIsmPoint3D> (list);
      }

    public static List<Api_3_0.IIsmPointForceMemberLoad> Cast3 (System.Collections.Generic.List<IsmPointForceMemberLoad> list)
      {
      return CastList<IsmPointForceMemberLoad, Api_3_0.IIsmPointForceMemberLoad> (list);
      }

    /// <summary>
    /// Point reactions have their own overload. A List&lt;IsmPointReaction&gt; therefore produces
    /// Api_3_0.IIsmPointReaction elements rather than the general reaction interface at the end of
    /// the file.
    /// </summary>
    public static List<Api_3_0.IIsmPointReaction> Cast3 (System.Collections.Generic.List<IsmPointReaction> list)
      {
      return CastList<IsmPointReaction, Api_3_0.IIsmPointReaction> (list);
      }

    public static List<Api_3_0.IIsmPointSupport> Cast3 (System.Collections.Generic.List<IsmPointSupport> list)
      {
      return CastList<IsmPointSupport, Api_3_0.IIsmPointSupport> (list);
      }

    public static List<Api_3_0.IIsmPropertyInfo> Cast3 (System.Collections.Generic.List<IsmPropertyInfo> list)
      {
      return CastList<IsmPropertyInfo, Api_3_0.IIsmPropertyInfo> (list);
      }

    public static List<Api_3_0.IIsmProxy> Cast3 (System.Collections.Generic.List<IsmProxy> list)
      {
      return CastList<IsmProxy, Api_3_0.IIsmProxy> (list);
      }

    public static List<Api_3_0.IIsmRadialGrid> Cast3 (System.Collections.Generic.List<IsmRadialGrid> list)
      {
      return CastList<IsmRadialGrid, Api_3_0.IIsmRadialGrid> (list);
      }

    public static List<Api_3_0.IIsmRadialGridLine> Cast3 (System.Collections.Generic.List<IsmRadialGridLine> list)
      {
      return CastList<IsmRadialGridLine, Api_3_0.IIsmRadialGridLine> (list);
      }

    /// <summary>
    /// This is the last list overload. As with every list overload here, the element type of the
    /// parameter must be the first CastList type argument, and the Api_3_0 interface of the return
    /// type must be the second.
    /// </summary>
    public static List<Api_3_0.IIsmReaction> Cast3 (System.Collections.Generic.List<IsmReaction> list)
      {
      return CastList<IsmReaction, Api_3_0.IIsmReaction> (list);
      }

    }
  }
