using System;
using WellaNor;

namespace ZensaTia
{
    // The nullable-property wrappers (Value / HasValue / Clear over one nullable property of a
    // model object) that the wrapper classes create and that no file holds; written after the
    // ones in Bentley.Structural.Ism.Api.5.0.com.cs (an enum is the API's own, as in the
    // INullable interfaces).
    internal class CIIsmCircleTieRebar_CustomStartHookRadius : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_CustomStartHookRadius(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.CustomStartHookRadius.HasValue)
                    return mOriginal.CustomStartHookRadius.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.CustomStartHookRadius = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.CustomStartHookRadius.HasValue; }
        }
        public void Clear()
        {
            mOriginal.CustomStartHookRadius = null;
        }
    }

    internal class CIIsmCircleTieRebar_Diameter : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_Diameter(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.Diameter.HasValue)
                    return mOriginal.Diameter.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.Diameter = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.Diameter.HasValue; }
        }
        public void Clear()
        {
            mOriginal.Diameter = null;
        }
    }

    internal class CIIsmCircleTieRebar_EndHook : INullableIsmRebarHook
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_EndHook(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {
            get
            {
                if (mOriginal.EndHook.HasValue)
                    return mOriginal.EndHook.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.EndHook = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.EndHook.HasValue; }
        }
        public void Clear()
        {
            mOriginal.EndHook = null;
        }
    }

    internal class CIIsmCircleTieRebar_EndHookDirection : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_EndHookDirection(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.EndHookDirection.HasValue)
                    return mOriginal.EndHookDirection.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.EndHookDirection = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.EndHookDirection.HasValue; }
        }
        public void Clear()
        {
            mOriginal.EndHookDirection = null;
        }
    }

    internal class CIIsmCircleTieRebar_SpaceCount : INullableInt
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_SpaceCount(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                if (mOriginal.SpaceCount.HasValue)
                    return mOriginal.SpaceCount.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("SpaceCount is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.SpaceCount.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("SpaceCount is read-only");
        }
    }

    internal class CIIsmCircleTieRebar_Spacing : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_Spacing(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.Spacing.HasValue)
                    return mOriginal.Spacing.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.Spacing = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.Spacing.HasValue; }
        }
        public void Clear()
        {
            mOriginal.Spacing = null;
        }
    }

    internal class CIIsmCircleTieRebar_StartHook : INullableIsmRebarHook
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_StartHook(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmRebarHook Value
        {
            get
            {
                if (mOriginal.StartHook.HasValue)
                    return mOriginal.StartHook.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.StartHook = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.StartHook.HasValue; }
        }
        public void Clear()
        {
            mOriginal.StartHook = null;
        }
    }

    internal class CIIsmCircleTieRebar_StartHookDirection : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_StartHookDirection(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.StartHookDirection.HasValue)
                    return mOriginal.StartHookDirection.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.StartHookDirection = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.StartHookDirection.HasValue; }
        }
        public void Clear()
        {
            mOriginal.StartHookDirection = null;
        }
    }

    internal class CIIsmCircleTieRebar_Use : INullableIsmRebarUse
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_Use(global::Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmRebarUse Value
        {
            get
            {
                if (mOriginal.Use.HasValue)
                    return mOriginal.Use.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.Use = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.Use.HasValue; }
        }
        public void Clear()
        {
            mOriginal.Use = null;
        }
    }

    internal class CIIsmCircularGridLine_EffectiveMaximumAngle : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_EffectiveMaximumAngle(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.EffectiveMaximumAngle.HasValue)
                    return mOriginal.EffectiveMaximumAngle.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("EffectiveMaximumAngle is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.EffectiveMaximumAngle.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("EffectiveMaximumAngle is read-only");
        }
    }

    internal class CIIsmCircularGridLine_EffectiveMinimumAngle : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_EffectiveMinimumAngle(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.EffectiveMinimumAngle.HasValue)
                    return mOriginal.EffectiveMinimumAngle.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("EffectiveMinimumAngle is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.EffectiveMinimumAngle.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("EffectiveMinimumAngle is read-only");
        }
    }

    internal class CIIsmCircularGridLine_EndBubble : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_EndBubble(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.EndBubble.HasValue)
                    return mOriginal.EndBubble.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.EndBubble = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.EndBubble.HasValue; }
        }
        public void Clear()
        {
            mOriginal.EndBubble = null;
        }
    }

    internal class CIIsmCircularGridLine_EndBubbleOffset : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_EndBubbleOffset(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.EndBubbleOffset.HasValue)
                    return mOriginal.EndBubbleOffset.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.EndBubbleOffset = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.EndBubbleOffset.HasValue; }
        }
        public void Clear()
        {
            mOriginal.EndBubbleOffset = null;
        }
    }

    internal class CIIsmCircularGridLine_IsMajor : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_IsMajor(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.IsMajor.HasValue)
                    return mOriginal.IsMajor.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.IsMajor = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.IsMajor.HasValue; }
        }
        public void Clear()
        {
            mOriginal.IsMajor = null;
        }
    }

    internal class CIIsmCircularGridLine_MaximumAngle : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_MaximumAngle(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MaximumAngle.HasValue)
                    return mOriginal.MaximumAngle.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.MaximumAngle = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.MaximumAngle.HasValue; }
        }
        public void Clear()
        {
            mOriginal.MaximumAngle = null;
        }
    }

    internal class CIIsmCircularGridLine_MinimumAngle : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_MinimumAngle(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MinimumAngle.HasValue)
                    return mOriginal.MinimumAngle.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.MinimumAngle = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.MinimumAngle.HasValue; }
        }
        public void Clear()
        {
            mOriginal.MinimumAngle = null;
        }
    }

    internal class CIIsmCircularGridLine_Radius : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_Radius(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.Radius.HasValue)
                    return mOriginal.Radius.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.Radius = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.Radius.HasValue; }
        }
        public void Clear()
        {
            mOriginal.Radius = null;
        }
    }

    internal class CIIsmCircularGridLine_StartBubble : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_StartBubble(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.StartBubble.HasValue)
                    return mOriginal.StartBubble.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.StartBubble = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.StartBubble.HasValue; }
        }
        public void Clear()
        {
            mOriginal.StartBubble = null;
        }
    }

    internal class CIIsmCircularGridLine_StartBubbleOffset : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mOriginal;
        public CIIsmCircularGridLine_StartBubbleOffset(global::Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.StartBubbleOffset.HasValue)
                    return mOriginal.StartBubbleOffset.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.StartBubbleOffset = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.StartBubbleOffset.HasValue; }
        }
        public void Clear()
        {
            mOriginal.StartBubbleOffset = null;
        }
    }

    internal class CIIsmConcentratedSurfaceRebar_AutoDetailedLength : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;
        public CIIsmConcentratedSurfaceRebar_AutoDetailedLength(global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.AutoDetailedLength.HasValue)
                    return mOriginal.AutoDetailedLength.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("AutoDetailedLength is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.AutoDetailedLength.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("AutoDetailedLength is read-only");
        }
    }

    internal class CIIsmConcentratedSurfaceRebar_AutoGroupBarWeight : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;
        public CIIsmConcentratedSurfaceRebar_AutoGroupBarWeight(global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.AutoGroupBarWeight.HasValue)
                    return mOriginal.AutoGroupBarWeight.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("AutoGroupBarWeight is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.AutoGroupBarWeight.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("AutoGroupBarWeight is read-only");
        }
    }

    internal class CIIsmConcentratedSurfaceRebar_BarCount : INullableInt
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;
        public CIIsmConcentratedSurfaceRebar_BarCount(global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                if (mOriginal.BarCount.HasValue)
                    return mOriginal.BarCount.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.BarCount = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.BarCount.HasValue; }
        }
        public void Clear()
        {
            mOriginal.BarCount = null;
        }
    }

    internal class CIIsmConcentratedSurfaceRebar_BarLength : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;
        public CIIsmConcentratedSurfaceRebar_BarLength(global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.BarLength.HasValue)
                    return mOriginal.BarLength.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.BarLength = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.BarLength.HasValue; }
        }
        public void Clear()
        {
            mOriginal.BarLength = null;
        }
    }

    internal class CIIsmConcentratedSurfaceRebar_BarSpacing : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;
        public CIIsmConcentratedSurfaceRebar_BarSpacing(global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.BarSpacing.HasValue)
                    return mOriginal.BarSpacing.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.BarSpacing = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.BarSpacing.HasValue; }
        }
        public void Clear()
        {
            mOriginal.BarSpacing = null;
        }
    }

    internal class CIIsmConcentratedSurfaceRebar_CustomEndHookExtension : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;
        public CIIsmConcentratedSurfaceRebar_CustomEndHookExtension(global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.CustomEndHookExtension.HasValue)
                    return mOriginal.CustomEndHookExtension.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.CustomEndHookExtension = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.CustomEndHookExtension.HasValue; }
        }
        public void Clear()
        {
            mOriginal.CustomEndHookExtension = null;
        }
    }

    internal class CIIsmConcentratedSurfaceRebar_CustomEndHookRadius : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;
        public CIIsmConcentratedSurfaceRebar_CustomEndHookRadius(global::Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.CustomEndHookRadius.HasValue)
                    return mOriginal.CustomEndHookRadius.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.CustomEndHookRadius = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.CustomEndHookRadius.HasValue; }
        }
        public void Clear()
        {
            mOriginal.CustomEndHookRadius = null;
        }
    }

    internal class CIIsmCurveMember_MirrorShapeAboutYAxis : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_MirrorShapeAboutYAxis(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.MirrorShapeAboutYAxis.HasValue)
                    return mOriginal.MirrorShapeAboutYAxis.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.MirrorShapeAboutYAxis = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.MirrorShapeAboutYAxis.HasValue; }
        }
        public void Clear()
        {
            mOriginal.MirrorShapeAboutYAxis = null;
        }
    }

    internal class CIIsmCurveMember_PlacementPoint : INullableIsmSectionPlacementPoint
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_PlacementPoint(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmSectionPlacementPoint Value
        {
            get
            {
                if (mOriginal.PlacementPoint.HasValue)
                    return mOriginal.PlacementPoint.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.PlacementPoint = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.PlacementPoint.HasValue; }
        }
        public void Clear()
        {
            mOriginal.PlacementPoint = null;
        }
    }

    internal class CIIsmCurveMember_RAxisRotationFixity1 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_RAxisRotationFixity1(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.RAxisRotationFixity1.HasValue)
                    return mOriginal.RAxisRotationFixity1.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisRotationFixity1 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisRotationFixity1.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisRotationFixity1 = null;
        }
    }

    internal class CIIsmCurveMember_RAxisRotationFixity2 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_RAxisRotationFixity2(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.RAxisRotationFixity2.HasValue)
                    return mOriginal.RAxisRotationFixity2.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisRotationFixity2 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisRotationFixity2.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisRotationFixity2 = null;
        }
    }

    internal class CIIsmCurveMember_RAxisTranslationFixity1 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_RAxisTranslationFixity1(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.RAxisTranslationFixity1.HasValue)
                    return mOriginal.RAxisTranslationFixity1.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisTranslationFixity1 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisTranslationFixity1.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisTranslationFixity1 = null;
        }
    }

    internal class CIIsmCurveMember_RAxisTranslationFixity2 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_RAxisTranslationFixity2(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.RAxisTranslationFixity2.HasValue)
                    return mOriginal.RAxisTranslationFixity2.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisTranslationFixity2 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisTranslationFixity2.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisTranslationFixity2 = null;
        }
    }

    internal class CIIsmCurveMember_ReactionForceAtEnd : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_ReactionForceAtEnd(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.ReactionForceAtEnd.HasValue)
                    return mOriginal.ReactionForceAtEnd.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.ReactionForceAtEnd = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.ReactionForceAtEnd.HasValue; }
        }
        public void Clear()
        {
            mOriginal.ReactionForceAtEnd = null;
        }
    }

    internal class CIIsmCurveMember_ReactionForceAtStart : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_ReactionForceAtStart(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.ReactionForceAtStart.HasValue)
                    return mOriginal.ReactionForceAtStart.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.ReactionForceAtStart = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.ReactionForceAtStart.HasValue; }
        }
        public void Clear()
        {
            mOriginal.ReactionForceAtStart = null;
        }
    }

    internal class CIIsmCurveMember_ReactionLimitState : INullableIsmLimitState
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_ReactionLimitState(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmLimitState Value
        {
            get
            {
                if (mOriginal.ReactionLimitState.HasValue)
                    return mOriginal.ReactionLimitState.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.ReactionLimitState = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.ReactionLimitState.HasValue; }
        }
        public void Clear()
        {
            mOriginal.ReactionLimitState = null;
        }
    }

    internal class CIIsmCurveMember_ReactionMomentAtEnd : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_ReactionMomentAtEnd(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.ReactionMomentAtEnd.HasValue)
                    return mOriginal.ReactionMomentAtEnd.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.ReactionMomentAtEnd = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.ReactionMomentAtEnd.HasValue; }
        }
        public void Clear()
        {
            mOriginal.ReactionMomentAtEnd = null;
        }
    }

    internal class CIIsmCurveMember_ReactionMomentAtStart : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_ReactionMomentAtStart(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.ReactionMomentAtStart.HasValue)
                    return mOriginal.ReactionMomentAtStart.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.ReactionMomentAtStart = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.ReactionMomentAtStart.HasValue; }
        }
        public void Clear()
        {
            mOriginal.ReactionMomentAtStart = null;
        }
    }

    internal class CIIsmCurveMember_SAxisRotationFixity1 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_SAxisRotationFixity1(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.SAxisRotationFixity1.HasValue)
                    return mOriginal.SAxisRotationFixity1.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.SAxisRotationFixity1 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.SAxisRotationFixity1.HasValue; }
        }
        public void Clear()
        {
            mOriginal.SAxisRotationFixity1 = null;
        }
    }

    internal class CIIsmCurveMember_SAxisRotationFixity2 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_SAxisRotationFixity2(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.SAxisRotationFixity2.HasValue)
                    return mOriginal.SAxisRotationFixity2.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.SAxisRotationFixity2 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.SAxisRotationFixity2.HasValue; }
        }
        public void Clear()
        {
            mOriginal.SAxisRotationFixity2 = null;
        }
    }

    internal class CIIsmCurveMember_SAxisTranslationFixity1 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_SAxisTranslationFixity1(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.SAxisTranslationFixity1.HasValue)
                    return mOriginal.SAxisTranslationFixity1.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.SAxisTranslationFixity1 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.SAxisTranslationFixity1.HasValue; }
        }
        public void Clear()
        {
            mOriginal.SAxisTranslationFixity1 = null;
        }
    }

    internal class CIIsmCurveMember_SAxisTranslationFixity2 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_SAxisTranslationFixity2(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.SAxisTranslationFixity2.HasValue)
                    return mOriginal.SAxisTranslationFixity2.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.SAxisTranslationFixity2 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.SAxisTranslationFixity2.HasValue; }
        }
        public void Clear()
        {
            mOriginal.SAxisTranslationFixity2 = null;
        }
    }

    internal class CIIsmCurveMember_SystemKind : INullableIsmCurveMemberSystemKind
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_SystemKind(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmCurveMemberSystemKind Value
        {
            get
            {
                if (mOriginal.SystemKind.HasValue)
                    return mOriginal.SystemKind.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.SystemKind = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.SystemKind.HasValue; }
        }
        public void Clear()
        {
            mOriginal.SystemKind = null;
        }
    }

    internal class CIIsmCurveMember_TAxisRotationFixity1 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_TAxisRotationFixity1(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.TAxisRotationFixity1.HasValue)
                    return mOriginal.TAxisRotationFixity1.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.TAxisRotationFixity1 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.TAxisRotationFixity1.HasValue; }
        }
        public void Clear()
        {
            mOriginal.TAxisRotationFixity1 = null;
        }
    }

    internal class CIIsmCurveMember_TAxisRotationFixity2 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_TAxisRotationFixity2(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.TAxisRotationFixity2.HasValue)
                    return mOriginal.TAxisRotationFixity2.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.TAxisRotationFixity2 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.TAxisRotationFixity2.HasValue; }
        }
        public void Clear()
        {
            mOriginal.TAxisRotationFixity2 = null;
        }
    }

    internal class CIIsmCurveMember_TAxisTranslationFixity1 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_TAxisTranslationFixity1(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.TAxisTranslationFixity1.HasValue)
                    return mOriginal.TAxisTranslationFixity1.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.TAxisTranslationFixity1 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.TAxisTranslationFixity1.HasValue; }
        }
        public void Clear()
        {
            mOriginal.TAxisTranslationFixity1 = null;
        }
    }

    internal class CIIsmCurveMember_TAxisTranslationFixity2 : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_TAxisTranslationFixity2(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.TAxisTranslationFixity2.HasValue)
                    return mOriginal.TAxisTranslationFixity2.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.TAxisTranslationFixity2 = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.TAxisTranslationFixity2.HasValue; }
        }
        public void Clear()
        {
            mOriginal.TAxisTranslationFixity2 = null;
        }
    }

    internal class CIIsmCurveMember_TotalShearStudCount : INullableInt
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_TotalShearStudCount(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                if (mOriginal.TotalShearStudCount.HasValue)
                    return mOriginal.TotalShearStudCount.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("TotalShearStudCount is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.TotalShearStudCount.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("TotalShearStudCount is read-only");
        }
    }

    internal class CIIsmCurveMember_Use : INullableIsmCurveMemberUse
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;
        public CIIsmCurveMember_Use(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmCurveMemberUse Value
        {
            get
            {
                if (mOriginal.Use.HasValue)
                    return mOriginal.Use.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.Use = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.Use.HasValue; }
        }
        public void Clear()
        {
            mOriginal.Use = null;
        }
    }

    internal class CIIsmCurveSupport_RAxisRotationFixed : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_RAxisRotationFixed(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.RAxisRotationFixed.HasValue)
                    return mOriginal.RAxisRotationFixed.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisRotationFixed = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisRotationFixed.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisRotationFixed = null;
        }
    }

    internal class CIIsmCurveSupport_RAxisRotationFullyFixed : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_RAxisRotationFullyFixed(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.RAxisRotationFullyFixed.HasValue)
                    return mOriginal.RAxisRotationFullyFixed.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisRotationFullyFixed = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisRotationFullyFixed.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisRotationFullyFixed = null;
        }
    }

    internal class CIIsmCurveSupport_RAxisRotationStiffness : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_RAxisRotationStiffness(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.RAxisRotationStiffness.HasValue)
                    return mOriginal.RAxisRotationStiffness.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisRotationStiffness = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisRotationStiffness.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisRotationStiffness = null;
        }
    }

    internal class CIIsmCurveSupport_RAxisTranslationDirection : INullableIsmFixityDirection
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_RAxisTranslationDirection(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmFixityDirection Value
        {
            get
            {
                if (mOriginal.RAxisTranslationDirection.HasValue)
                    return mOriginal.RAxisTranslationDirection.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisTranslationDirection = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisTranslationDirection.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisTranslationDirection = null;
        }
    }

    internal class CIIsmCurveSupport_RAxisTranslationFixed : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_RAxisTranslationFixed(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.RAxisTranslationFixed.HasValue)
                    return mOriginal.RAxisTranslationFixed.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisTranslationFixed = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisTranslationFixed.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisTranslationFixed = null;
        }
    }

    internal class CIIsmCurveSupport_RAxisTranslationFullyFixed : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_RAxisTranslationFullyFixed(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.RAxisTranslationFullyFixed.HasValue)
                    return mOriginal.RAxisTranslationFullyFixed.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisTranslationFullyFixed = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisTranslationFullyFixed.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisTranslationFullyFixed = null;
        }
    }

    internal class CIIsmCurveSupport_RAxisTranslationStiffness : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_RAxisTranslationStiffness(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.RAxisTranslationStiffness.HasValue)
                    return mOriginal.RAxisTranslationStiffness.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.RAxisTranslationStiffness = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.RAxisTranslationStiffness.HasValue; }
        }
        public void Clear()
        {
            mOriginal.RAxisTranslationStiffness = null;
        }
    }

    internal class CIIsmCurveSupport_SAxisTranslationDirection : INullableIsmFixityDirection
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_SAxisTranslationDirection(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmFixityDirection Value
        {
            get
            {
                if (mOriginal.SAxisTranslationDirection.HasValue)
                    return mOriginal.SAxisTranslationDirection.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.SAxisTranslationDirection = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.SAxisTranslationDirection.HasValue; }
        }
        public void Clear()
        {
            mOriginal.SAxisTranslationDirection = null;
        }
    }

    internal class CIIsmCurveSupport_SAxisTranslationFixed : INullableBool
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport mOriginal;
        public CIIsmCurveSupport_SAxisTranslationFixed(global::Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport Original)
        {
            mOriginal = Original;
        }
        public bool Value
        {
            get
            {
                if (mOriginal.SAxisTranslationFixed.HasValue)
                    return mOriginal.SAxisTranslationFixed.Value;
                throw new Exception("Doesn't have value");
            }
            set { mOriginal.SAxisTranslationFixed = value; }
        }
        public bool HasValue
        {
            get { return mOriginal.SAxisTranslationFixed.HasValue; }
        }
        public void Clear()
        {
            mOriginal.SAxisTranslationFixed = null;
        }
    }

    internal class CIIsmSectionProperties_AngleXtoU : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_AngleXtoU(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.AngleXtoU.HasValue)
                    return mOriginal.AngleXtoU.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("AngleXtoU is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.AngleXtoU.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("AngleXtoU is read-only");
        }
    }

    internal class CIIsmSectionProperties_Area : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_Area(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.Area.HasValue)
                    return mOriginal.Area.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("Area is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.Area.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("Area is read-only");
        }
    }

    internal class CIIsmSectionProperties_ExternalPerimeter : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_ExternalPerimeter(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.ExternalPerimeter.HasValue)
                    return mOriginal.ExternalPerimeter.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("ExternalPerimeter is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.ExternalPerimeter.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("ExternalPerimeter is read-only");
        }
    }

    internal class CIIsmSectionProperties_InternalPerimeter : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_InternalPerimeter(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.InternalPerimeter.HasValue)
                    return mOriginal.InternalPerimeter.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("InternalPerimeter is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.InternalPerimeter.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("InternalPerimeter is read-only");
        }
    }

    internal class CIIsmSectionProperties_MaxU_FromCentroid : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_MaxU_FromCentroid(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MaxU_FromCentroid.HasValue)
                    return mOriginal.MaxU_FromCentroid.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("MaxU_FromCentroid is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.MaxU_FromCentroid.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("MaxU_FromCentroid is read-only");
        }
    }

    internal class CIIsmSectionProperties_MaxV_FromCentroid : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_MaxV_FromCentroid(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MaxV_FromCentroid.HasValue)
                    return mOriginal.MaxV_FromCentroid.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("MaxV_FromCentroid is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.MaxV_FromCentroid.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("MaxV_FromCentroid is read-only");
        }
    }

    internal class CIIsmSectionProperties_MinU_FromCentroid : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_MinU_FromCentroid(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MinU_FromCentroid.HasValue)
                    return mOriginal.MinU_FromCentroid.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("MinU_FromCentroid is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.MinU_FromCentroid.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("MinU_FromCentroid is read-only");
        }
    }

    internal class CIIsmSectionProperties_MinV_FromCentroid : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_MinV_FromCentroid(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MinV_FromCentroid.HasValue)
                    return mOriginal.MinV_FromCentroid.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("MinV_FromCentroid is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.MinV_FromCentroid.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("MinV_FromCentroid is read-only");
        }
    }

    internal class CIIsmSectionProperties_MomentOfInertia_UU : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_MomentOfInertia_UU(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MomentOfInertia_UU.HasValue)
                    return mOriginal.MomentOfInertia_UU.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("MomentOfInertia_UU is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.MomentOfInertia_UU.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("MomentOfInertia_UU is read-only");
        }
    }

    internal class CIIsmSectionProperties_MomentOfInertia_VV : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_MomentOfInertia_VV(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MomentOfInertia_VV.HasValue)
                    return mOriginal.MomentOfInertia_VV.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("MomentOfInertia_VV is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.MomentOfInertia_VV.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("MomentOfInertia_VV is read-only");
        }
    }

    internal class CIIsmSectionProperties_MomentOfInertia_XX : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_MomentOfInertia_XX(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MomentOfInertia_XX.HasValue)
                    return mOriginal.MomentOfInertia_XX.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("MomentOfInertia_XX is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.MomentOfInertia_XX.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("MomentOfInertia_XX is read-only");
        }
    }

    internal class CIIsmSectionProperties_MomentOfInertia_YY : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_MomentOfInertia_YY(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.MomentOfInertia_YY.HasValue)
                    return mOriginal.MomentOfInertia_YY.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("MomentOfInertia_YY is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.MomentOfInertia_YY.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("MomentOfInertia_YY is read-only");
        }
    }

    internal class CIIsmSectionProperties_PlasticCentroid_X : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PlasticCentroid_X(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PlasticCentroid_X.HasValue)
                    return mOriginal.PlasticCentroid_X.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PlasticCentroid_X is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PlasticCentroid_X.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PlasticCentroid_X is read-only");
        }
    }

    internal class CIIsmSectionProperties_PlasticCentroid_Y : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PlasticCentroid_Y(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PlasticCentroid_Y.HasValue)
                    return mOriginal.PlasticCentroid_Y.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PlasticCentroid_Y is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PlasticCentroid_Y.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PlasticCentroid_Y is read-only");
        }
    }

    internal class CIIsmSectionProperties_PlasticSectionModulus_UU : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PlasticSectionModulus_UU(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PlasticSectionModulus_UU.HasValue)
                    return mOriginal.PlasticSectionModulus_UU.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PlasticSectionModulus_UU is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PlasticSectionModulus_UU.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PlasticSectionModulus_UU is read-only");
        }
    }

    internal class CIIsmSectionProperties_PlasticSectionModulus_VV : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PlasticSectionModulus_VV(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PlasticSectionModulus_VV.HasValue)
                    return mOriginal.PlasticSectionModulus_VV.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PlasticSectionModulus_VV is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PlasticSectionModulus_VV.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PlasticSectionModulus_VV is read-only");
        }
    }

    internal class CIIsmSectionProperties_PlasticSectionModulus_XX : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PlasticSectionModulus_XX(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PlasticSectionModulus_XX.HasValue)
                    return mOriginal.PlasticSectionModulus_XX.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PlasticSectionModulus_XX is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PlasticSectionModulus_XX.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PlasticSectionModulus_XX is read-only");
        }
    }

    internal class CIIsmSectionProperties_PlasticSectionModulus_YY : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PlasticSectionModulus_YY(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PlasticSectionModulus_YY.HasValue)
                    return mOriginal.PlasticSectionModulus_YY.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PlasticSectionModulus_YY is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PlasticSectionModulus_YY.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PlasticSectionModulus_YY is read-only");
        }
    }

    internal class CIIsmSectionProperties_PolarMomentOfInertia : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PolarMomentOfInertia(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PolarMomentOfInertia.HasValue)
                    return mOriginal.PolarMomentOfInertia.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PolarMomentOfInertia is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PolarMomentOfInertia.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PolarMomentOfInertia is read-only");
        }
    }

    internal class CIIsmSectionProperties_PolarMomentOfInertia_ShearCenter : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PolarMomentOfInertia_ShearCenter(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PolarMomentOfInertia_ShearCenter.HasValue)
                    return mOriginal.PolarMomentOfInertia_ShearCenter.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PolarMomentOfInertia_ShearCenter is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PolarMomentOfInertia_ShearCenter.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PolarMomentOfInertia_ShearCenter is read-only");
        }
    }

    internal class CIIsmSectionProperties_PolarRadiusOfGyration : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PolarRadiusOfGyration(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PolarRadiusOfGyration.HasValue)
                    return mOriginal.PolarRadiusOfGyration.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PolarRadiusOfGyration is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PolarRadiusOfGyration.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PolarRadiusOfGyration is read-only");
        }
    }

    internal class CIIsmSectionProperties_PolarRadiusOfGyration_ShearCenter : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PolarRadiusOfGyration_ShearCenter(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PolarRadiusOfGyration_ShearCenter.HasValue)
                    return mOriginal.PolarRadiusOfGyration_ShearCenter.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PolarRadiusOfGyration_ShearCenter is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PolarRadiusOfGyration_ShearCenter.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PolarRadiusOfGyration_ShearCenter is read-only");
        }
    }

    internal class CIIsmSectionProperties_PolarSectionModulus : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_PolarSectionModulus(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.PolarSectionModulus.HasValue)
                    return mOriginal.PolarSectionModulus.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("PolarSectionModulus is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.PolarSectionModulus.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("PolarSectionModulus is read-only");
        }
    }

    internal class CIIsmSectionProperties_ProductOfInertia_XY : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_ProductOfInertia_XY(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.ProductOfInertia_XY.HasValue)
                    return mOriginal.ProductOfInertia_XY.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("ProductOfInertia_XY is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.ProductOfInertia_XY.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("ProductOfInertia_XY is read-only");
        }
    }

    internal class CIIsmSectionProperties_RadiusOfGyration_UU : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_RadiusOfGyration_UU(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.RadiusOfGyration_UU.HasValue)
                    return mOriginal.RadiusOfGyration_UU.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("RadiusOfGyration_UU is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.RadiusOfGyration_UU.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("RadiusOfGyration_UU is read-only");
        }
    }

    internal class CIIsmSectionProperties_RadiusOfGyration_VV : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_RadiusOfGyration_VV(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.RadiusOfGyration_VV.HasValue)
                    return mOriginal.RadiusOfGyration_VV.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("RadiusOfGyration_VV is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.RadiusOfGyration_VV.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("RadiusOfGyration_VV is read-only");
        }
    }

    internal class CIIsmSectionProperties_RadiusOfGyration_XX : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_RadiusOfGyration_XX(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.RadiusOfGyration_XX.HasValue)
                    return mOriginal.RadiusOfGyration_XX.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("RadiusOfGyration_XX is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.RadiusOfGyration_XX.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("RadiusOfGyration_XX is read-only");
        }
    }

    internal class CIIsmSectionProperties_RadiusOfGyration_YY : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_RadiusOfGyration_YY(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.RadiusOfGyration_YY.HasValue)
                    return mOriginal.RadiusOfGyration_YY.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("RadiusOfGyration_YY is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.RadiusOfGyration_YY.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("RadiusOfGyration_YY is read-only");
        }
    }

    internal class CIIsmSectionProperties_SectionModulus_UU_Max : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_UU_Max(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.SectionModulus_UU_Max.HasValue)
                    return mOriginal.SectionModulus_UU_Max.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("SectionModulus_UU_Max is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.SectionModulus_UU_Max.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("SectionModulus_UU_Max is read-only");
        }
    }

    internal class CIIsmSectionProperties_SectionModulus_UU_MaxV : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_UU_MaxV(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.SectionModulus_UU_MaxV.HasValue)
                    return mOriginal.SectionModulus_UU_MaxV.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("SectionModulus_UU_MaxV is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.SectionModulus_UU_MaxV.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("SectionModulus_UU_MaxV is read-only");
        }
    }

    internal class CIIsmSectionProperties_SectionModulus_UU_Min : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_UU_Min(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.SectionModulus_UU_Min.HasValue)
                    return mOriginal.SectionModulus_UU_Min.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("SectionModulus_UU_Min is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.SectionModulus_UU_Min.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("SectionModulus_UU_Min is read-only");
        }
    }

    internal class CIIsmSectionProperties_SectionModulus_UU_MinV : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_UU_MinV(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.SectionModulus_UU_MinV.HasValue)
                    return mOriginal.SectionModulus_UU_MinV.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("SectionModulus_UU_MinV is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.SectionModulus_UU_MinV.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("SectionModulus_UU_MinV is read-only");
        }
    }

    internal class CIIsmSectionProperties_SectionModulus_VV_Max : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_VV_Max(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.SectionModulus_VV_Max.HasValue)
                    return mOriginal.SectionModulus_VV_Max.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("SectionModulus_VV_Max is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.SectionModulus_VV_Max.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("SectionModulus_VV_Max is read-only");
        }
    }

    internal class CIIsmSectionProperties_SectionModulus_VV_MaxU : INullableDouble
    {
        private global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties mOriginal;
        public CIIsmSectionProperties_SectionModulus_VV_MaxU(global::Bentley.Structural.Ism.Api_5_0.IIsmSectionProperties Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (mOriginal.SectionModulus_VV_MaxU.HasValue)
                    return mOriginal.SectionModulus_VV_MaxU.Value;
                throw new Exception("Doesn't have value");
            }
            set { throw new NotSupportedException("SectionModulus_VV_MaxU is read-only"); }
        }
        public bool HasValue
        {
            get { return mOriginal.SectionModulus_VV_MaxU.HasValue; }
        }
        public void Clear()
        {
            throw new NotSupportedException("SectionModulus_VV_MaxU is read-only");
        }
    }
}
