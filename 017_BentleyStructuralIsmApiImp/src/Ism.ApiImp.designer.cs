namespace Bentley.Structural.Ism.ApiImp
{
    internal static partial class SC
    {
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook> Cast5(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook, global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarSurface> Cast5(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarSurface> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmRebarSurface, global::Bentley.Structural.Ism.Api_5_0.IsmRebarSurface>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse> Cast5(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse, global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint> Cast5(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint, global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind> Cast5(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind, global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing> Cast5(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing, global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind> Cast5(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind, global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistKind>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior> Cast5(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior, global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse> Cast5(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse, global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind> Cast5(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind, global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse> Cast5(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse, global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmTransition> Cast5(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmTransition> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmTransition, global::Bentley.Structural.Ism.Api_5_0.IsmTransition>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind, global::Bentley.Structural.Ism.Api_5_0.IsmAnalysisKind>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest, global::Bentley.Structural.Ism.Api_5_0.IsmConcreteCompressiveStrengthTest>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc, global::Bentley.Structural.Ism.Api_5_0.IsmConcretePropertyCalc>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior> Cast(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior, global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberAxialBehavior>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind> Cast(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind, global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse> Cast(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse, global::Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse, global::Bentley.Structural.Ism.Api_5_0.IsmFeatureAdditionUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse, global::Bentley.Structural.Ism.Api_5_0.IsmFeatureSubtractionUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmFixityDirection> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmFixityDirection> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmFixityDirection, global::Bentley.Structural.Ism.Api_5_0.IsmFixityDirection>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmLimitState> Cast(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmLimitState> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmLimitState, global::Bentley.Structural.Ism.Api_5_0.IsmLimitState>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmLoadCause> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmLoadCause> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmLoadCause, global::Bentley.Structural.Ism.Api_5_0.IsmLoadCause>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmLoadResistance> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmLoadResistance> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmLoadResistance, global::Bentley.Structural.Ism.Api_5_0.IsmLoadResistance>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmObjectType> Cast(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmObjectType> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmObjectType, global::Bentley.Structural.Ism.Api_5_0.IsmObjectType>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind, global::Bentley.Structural.Ism.Api_5_0.IsmParametricShapeKind>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface, global::Bentley.Structural.Ism.Api_5_0.IsmPlacementSurface>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarCoating> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarCoating> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmRebarCoating, global::Bentley.Structural.Ism.Api_5_0.IsmRebarCoating>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode, global::Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook, global::Bentley.Structural.Ism.Api_5_0.IsmRebarHook>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarSurface> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarSurface> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmRebarSurface, global::Bentley.Structural.Ism.Api_5_0.IsmRebarSurface>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse, global::Bentley.Structural.Ism.Api_5_0.IsmRebarUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint> Cast(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint, global::Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing> Cast(this global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing, global::Bentley.Structural.Ism.Api_5_0.IsmSteelJoistBearing>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior, global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberBendingBehavior>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse, global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberModifierUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind, global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberSystemKind>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse, global::Bentley.Structural.Ism.Api_5_0.IsmSurfaceMemberUse>(value);
        }
        
        public static global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmTransition> Cast(global::System.Nullable<global::Bentley.Structural.Ism.Api_5_0.IsmTransition> value)
        {
            return CastNullableEnum<global::Bentley.Structural.Ism.Api_5_0.IsmTransition, global::Bentley.Structural.Ism.Api_5_0.IsmTransition>(value);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmAluminum> Cast5(this global::System.Collections.Generic.List<IsmAluminum> list)
        {
            return CastList<IsmAluminum, global::Bentley.Structural.Ism.Api_5_0.IIsmAluminum>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar> Cast5(this global::System.Collections.Generic.List<IsmAreaSurfaceRebar> list)
        {
            return CastList<IsmAreaSurfaceRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection> Cast5(this global::System.Collections.Generic.List<IsmBuiltUpSection> list)
        {
            return CastList<IsmBuiltUpSection, global::Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent> Cast5(this global::System.Collections.Generic.List<IsmBuiltUpSectionComponent> list)
        {
            return CastList<IsmBuiltUpSectionComponent, global::Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid> Cast5(this global::System.Collections.Generic.List<IsmCartesianGrid> list)
        {
            return CastList<IsmCartesianGrid, global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine> Cast5(this global::System.Collections.Generic.List<IsmCartesianGridLine> list)
        {
            return CastList<IsmCartesianGridLine, global::Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar> Cast5(this global::System.Collections.Generic.List<IsmCircleParallelRebar> list)
        {
            return CastList<IsmCircleParallelRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar> Cast5(this global::System.Collections.Generic.List<IsmCircleTieRebar> list)
        {
            return CastList<IsmCircleTieRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine> Cast5(this global::System.Collections.Generic.List<IsmCircularGridLine> list)
        {
            return CastList<IsmCircularGridLine, global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck> Cast5(this global::System.Collections.Generic.List<IsmCompositeDeck> list)
        {
            return CastList<IsmCompositeDeck, global::Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar> Cast5(this global::System.Collections.Generic.List<IsmConcentratedSurfaceRebar> list)
        {
            return CastList<IsmConcentratedSurfaceRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmConcrete> Cast5(this global::System.Collections.Generic.List<IsmConcrete> list)
        {
            return CastList<IsmConcrete, global::Bentley.Structural.Ism.Api_5_0.IIsmConcrete>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad> Cast5(this global::System.Collections.Generic.List<IsmCurveForceMemberLoad> list)
        {
            return CastList<IsmCurveForceMemberLoad, global::Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember> Cast5(this global::System.Collections.Generic.List<IsmCurveMember> list)
        {
            return CastList<IsmCurveMember, global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport> Cast5(this global::System.Collections.Generic.List<IsmCurveSupport> list)
        {
            return CastList<IsmCurveSupport, global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCustomData> Cast5(global::System.Collections.Generic.List<IsmCustomData> list)
        {
            return CastList<IsmCustomData, global::Bentley.Structural.Ism.Api_5_0.IIsmCustomData>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid> Cast5(global::System.Collections.Generic.List<IsmCustomGrid> list)
        {
            return CastList<IsmCustomGrid, global::Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine> Cast5(global::System.Collections.Generic.List<IsmCustomGridLine> list)
        {
            return CastList<IsmCustomGridLine, global::Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar> Cast5(this global::System.Collections.Generic.List<IsmCustomParallelRebar> list)
        {
            return CastList<IsmCustomParallelRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmCustomParallelRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar> Cast5(this global::System.Collections.Generic.List<IsmCustomPerpendicularRebar> list)
        {
            return CastList<IsmCustomPerpendicularRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmCustomPerpendicularRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCustomSection> Cast5(this global::System.Collections.Generic.List<IsmCustomSection> list)
        {
            return CastList<IsmCustomSection, global::Bentley.Structural.Ism.Api_5_0.IIsmCustomSection>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck> Cast5(this global::System.Collections.Generic.List<IsmCustomSteelDeck> list)
        {
            return CastList<IsmCustomSteelDeck, global::Bentley.Structural.Ism.Api_5_0.IIsmCustomSteelDeck>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision> Cast5(global::System.Collections.Generic.List<IsmDesignHistoryRevision> list)
        {
            return CastList<IsmDesignHistoryRevision, global::Bentley.Structural.Ism.Api_5_0.IIsmDesignHistoryRevision>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar> Cast5(this global::System.Collections.Generic.List<IsmDiamondTieRebar> list)
        {
            return CastList<IsmDiamondTieRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmFeature> Cast5(global::System.Collections.Generic.List<IsmFeature> list)
        {
            return CastList<IsmFeature, global::Bentley.Structural.Ism.Api_5_0.IIsmFeature>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition> Cast5(this global::System.Collections.Generic.List<IsmFeatureAddition> list)
        {
            return CastList<IsmFeatureAddition, global::Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction> Cast5(this global::System.Collections.Generic.List<IsmFeatureSubtraction> list)
        {
            return CastList<IsmFeatureSubtraction, global::Bentley.Structural.Ism.Api_5_0.IIsmFeatureSubtraction>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D> Cast5(global::System.Collections.Generic.List<IsmGeometric3D> list)
        {
            return CastList<IsmGeometric3D, global::Bentley.Structural.Ism.Api_5_0.IIsmGeometric3D>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmGrid> Cast5(global::System.Collections.Generic.List<IsmGrid> list)
        {
            return CastList<IsmGrid, global::Bentley.Structural.Ism.Api_5_0.IIsmGrid>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmGridLine> Cast5(global::System.Collections.Generic.List<IsmGridLine> list)
        {
            return CastList<IsmGridLine, global::Bentley.Structural.Ism.Api_5_0.IIsmGridLine>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar> Cast5(this global::System.Collections.Generic.List<IsmGridParallelRebar> list)
        {
            return CastList<IsmGridParallelRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar> Cast5(this global::System.Collections.Generic.List<IsmLappedTopRectangleTieRebar> list)
        {
            return CastList<IsmLappedTopRectangleTieRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar> Cast5(this global::System.Collections.Generic.List<IsmLayerParallelRebar> list)
        {
            return CastList<IsmLayerParallelRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmLayerParallelRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D> Cast5(this global::System.Collections.Generic.List<IsmLineSegment2D> list)
        {
            return CastList<IsmLineSegment2D, global::Bentley.Structural.Ism.Api_5_0.IIsmLineSegment2D>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmLoad> Cast5(global::System.Collections.Generic.List<IsmLoad> list)
        {
            return CastList<IsmLoad, global::Bentley.Structural.Ism.Api_5_0.IIsmLoad>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmLoadCase> Cast5(this global::System.Collections.Generic.List<IsmLoadCase> list)
        {
            return CastList<IsmLoadCase, global::Bentley.Structural.Ism.Api_5_0.IIsmLoadCase>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmMasonry> Cast5(this global::System.Collections.Generic.List<IsmMasonry> list)
        {
            return CastList<IsmMasonry, global::Bentley.Structural.Ism.Api_5_0.IIsmMasonry>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmMember> Cast5(global::System.Collections.Generic.List<IsmMember> list)
        {
            return CastList<IsmMember, global::Bentley.Structural.Ism.Api_5_0.IIsmMember>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad> Cast5(global::System.Collections.Generic.List<IsmMemberLoad> list)
        {
            return CastList<IsmMemberLoad, global::Bentley.Structural.Ism.Api_5_0.IIsmMemberLoad>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmNode> Cast5(this global::System.Collections.Generic.List<IsmNode> list)
        {
            return CastList<IsmNode, global::Bentley.Structural.Ism.Api_5_0.IIsmNode>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmObject> Cast5(this global::System.Collections.Generic.List<IsmObject> list)
        {
            return CastList<IsmObject, global::Bentley.Structural.Ism.Api_5_0.IIsmObject>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar> Cast5(this global::System.Collections.Generic.List<IsmOpenUTieRebar> list)
        {
            return CastList<IsmOpenUTieRebar, global::Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial> Cast5(this global::System.Collections.Generic.List<IsmOtherMaterial> list)
        {
            return CastList<IsmOtherMaterial, global::Bentley.Structural.Ism.Api_5_0.IIsmOtherMaterial>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist> Cast5(this global::System.Collections.Generic.List<IsmParallelChordSteelJoist> list)
        {
            return CastList<IsmParallelChordSteelJoist, global::Bentley.Structural.Ism.Api_5_0.IIsmParallelChordSteelJoist>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmParametricSection> Cast5(this global::System.Collections.Generic.List<IsmParametricSection> list)
        {
            return CastList<IsmParametricSection, global::Bentley.Structural.Ism.Api_5_0.IIsmParametricSection>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmPoint2D> Cast5(global::System.Collections.Generic.List<IsmPoint2D> list)
        {
            return CastList<IsmPoint2D, global::Bentley.Structural.Ism.Api_5_0.IIsmPoint2D>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmPoint3D> Cast5(global::System.Collections.Generic.List<IsmPoint3D> list)
        {
            return CastList<IsmPoint3D, global::Bentley.Structural.Ism.Api_5_0.IIsmPoint3D>(list);
        }
        
        public static global::System.Collections.Generic.List<global::Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad> Cast5(this global::System.Collections.Generic.List<IsmPointForceMemberLoad> list)
        {
            return CastList<IsmPointForceMemberLoad, global::Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad>(list);
        }
    }
}
