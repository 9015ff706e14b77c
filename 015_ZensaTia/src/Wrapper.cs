/*
 * Adapts single nullable properties of ISM API 5.0 radial grid lines, rebars, rebar materials and
 * rectangle parallel rebars to small nullable-value interfaces. Each class keeps the one API
 * object passed to its constructor and forwards Value, HasValue and Clear to one property of that
 * object. Nothing is cached, so every read goes straight to the property. The Value getter throws
 * a plain System.Exception when the property is null, so callers should test HasValue first. Most
 * setters and Clear write through. The wrappers for the rectangle parallel rebar's AutoBarCount,
 * AutoDetailedLength, AutoGroupBarWeight, AutoLayoutLength and BarCount throw on both.
 */
using System;
using WellaNor;

namespace ZensaTia
{
   /// <summary>
   /// Exposes the radial grid line's IsMajor flag as an INullableBool. The wrapper holds only the
   /// reference it is given, so two wrappers built over the same grid line see each other's writes.
   /// </summary>
   internal class CIIsmRadialGridLine_IsMajor : INullableBool
    {
        /// <summary>
        /// Set once by the constructor and never reassigned. A null argument is not rejected here,
        /// so the first use of Value, HasValue or Clear then fails with a NullReferenceException.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_IsMajor(Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) { this.mOriginal = Original; }
        public bool Value
        {
            get
            {
                // The nullable is copied into a local only to test it. The return statement reads
                // IsMajor from the wrapped object a second time instead of using the local.
                bool? value = mOriginal.IsMajor;
                if(value.HasValue) {
                    return mOriginal.IsMajor.Value;
                }
                else {
                    // A missing value raises a plain System.Exception, not the
                    // InvalidOperationException that Nullable<T>.Value throws. A catch written for
                    // the latter will not see it, so check HasValue before reading.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The bool is converted implicitly to bool?, so assigning false stores false
                // rather than clearing the flag. Only Clear writes null.
                mOriginal.IsMajor = value;
            }
        }
        /// <summary>
        /// Evaluated on every call against the live property, so it also reflects changes made
        /// directly on the grid line after this wrapper was built.
        /// </summary>
        public bool HasValue { get { return mOriginal.IsMajor.HasValue; } }
        /// <summary>
        /// Clear is the only member here that can return the property to the unset state.
        /// Afterwards HasValue is false and the getter throws.
        /// </summary>
        public void Clear() { mOriginal.IsMajor = null; }
    }
   /// <summary>
   /// Forwards the grid line's MaximumRadius as an INullableDouble. For example, if the wrapped
   /// property holds the value as given, after Value = 12.5 HasValue reports true and Value returns
   /// 12.5.
   /// </summary>
   internal class CIIsmRadialGridLine_MaximumRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_MaximumRadius(Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.MaximumRadius;
                if(value.HasValue) {
                    // Reads MaximumRadius again from the wrapped object rather than returning the
                    // tested local.
                    return mOriginal.MaximumRadius.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // No range check is made. Negative numbers, NaN or a value below the grid line's
                // MinimumRadius all go to the wrapped object unchanged.
                mOriginal.MaximumRadius = value;
            }
        }
        public bool HasValue { get { return mOriginal.MaximumRadius.HasValue; } }
        public void Clear() { mOriginal.MaximumRadius = null; }
    }
   /// <summary>
   /// Forwards MinimumRadius. It is independent of the MaximumRadius wrapper: each class touches
   /// only its own property, so clearing one leaves the other as it was.
   /// </summary>
   internal class CIIsmRadialGridLine_MinimumRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_MinimumRadius(Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.MinimumRadius;
                if(value.HasValue) {
                    return mOriginal.MinimumRadius.Value;
                }
                else {
                    // Same exception type and message as every other getter in this file, so the
                    // text alone does not tell which property was empty.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.MinimumRadius = value;
            }
        }
        public bool HasValue { get { return mOriginal.MinimumRadius.HasValue; } }
        public void Clear() { mOriginal.MinimumRadius = null; }
    }
   /// <summary>
   /// Forwards the grid line's StartBubble flag as an INullableBool. It follows the same read,
   /// write and clear pattern as the IsMajor wrapper.
   /// </summary>
   internal class CIIsmRadialGridLine_StartBubble : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_StartBubble(Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) { this.mOriginal = Original; }
        public bool Value
        {
            get
            {
                bool? value = mOriginal.StartBubble;
                if(value.HasValue) {
                    return mOriginal.StartBubble.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Writing true or false both leave HasValue true afterwards. Use Clear to remove
                // the setting.
                mOriginal.StartBubble = value;
            }
        }
        public bool HasValue { get { return mOriginal.StartBubble.HasValue; } }
        public void Clear() { mOriginal.StartBubble = null; }
    }
   /// <summary>
   /// Forwards StartBubbleOffset as an INullableDouble. This wrapper and the StartBubble wrapper
   /// each touch only their own property, so an offset can be set while the flag is unset.
   /// </summary>
   internal class CIIsmRadialGridLine_StartBubbleOffset : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_StartBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.StartBubbleOffset;
                if(value.HasValue) {
                    return mOriginal.StartBubbleOffset.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Zero is stored as an actual value, not treated as unset. After Value = 0,
                // HasValue is true and the getter returns 0.
                mOriginal.StartBubbleOffset = value;
            }
        }
        public bool HasValue { get { return mOriginal.StartBubbleOffset.HasValue; } }
        public void Clear() { mOriginal.StartBubbleOffset = null; }
    }
   /// <summary>
   /// Forwards a rebar's CustomEndHookExtension as an INullableDouble. It wraps IIsmRebar, while
   /// the similarly named class further down wraps IIsmRectangleParallelRebar.
   /// </summary>
   internal class CIIsmRebar_CustomEndHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebar mOriginal;
        public CIIsmRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.CustomEndHookExtension;
                if(value.HasValue) {
                    return mOriginal.CustomEndHookExtension.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomEndHookExtension = value;
            }
        }
        public bool HasValue { get { return mOriginal.CustomEndHookExtension.HasValue; } }
        public void Clear() { mOriginal.CustomEndHookExtension = null; }
    }
   /// <summary>
   /// Forwards a rebar's CustomEndHookRadius. Reads and writes go to the same IIsmRebar reference
   /// that the other rebar wrappers may also hold.
   /// </summary>
   internal class CIIsmRebar_CustomEndHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebar mOriginal;
        public CIIsmRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.CustomEndHookRadius;
                if(value.HasValue) {
                    return mOriginal.CustomEndHookRadius.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The double is passed through as is. This class performs no unit conversion and
                // no validation.
                mOriginal.CustomEndHookRadius = value;
            }
        }
        public bool HasValue { get { return mOriginal.CustomEndHookRadius.HasValue; } }
        public void Clear() { mOriginal.CustomEndHookRadius = null; }
    }
   /// <summary>
   /// Forwards a rebar's CustomStartHookExtension, the start-end counterpart of
   /// CustomEndHookExtension, with identical null handling.
   /// </summary>
   internal class CIIsmRebar_CustomStartHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebar mOriginal;
        public CIIsmRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.CustomStartHookExtension;
                if(value.HasValue) {
                    return mOriginal.CustomStartHookExtension.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookExtension = value;
            }
        }
        public bool HasValue { get { return mOriginal.CustomStartHookExtension.HasValue; } }
        public void Clear() { mOriginal.CustomStartHookExtension = null; }
    }
   /// <summary>
   /// Forwards a rebar's CustomStartHookRadius as an INullableDouble.
   /// </summary>
   internal class CIIsmRebar_CustomStartHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebar mOriginal;
        public CIIsmRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.CustomStartHookRadius;
                if(value.HasValue) {
                    return mOriginal.CustomStartHookRadius.Value;
                }
                else {
                    // When the radius is unset, reading Value throws. Callers that treat an unset
                    // value as a default must branch on HasValue themselves.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookRadius = value;
            }
        }
        public bool HasValue { get { return mOriginal.CustomStartHookRadius.HasValue; } }
        public void Clear() { mOriginal.CustomStartHookRadius = null; }
    }
   /// <summary>
   /// Forwards a rebar's EndHook enum as an INullableIsmRebarHook. The pattern is the same as the
   /// numeric wrappers, but the value type is an enum.
   /// </summary>
   internal class CIIsmRebar_EndHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebar mOriginal;
        public CIIsmRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmRebar Original) { this.mOriginal = Original; }
        public IsmRebarHook Value
        {
            get
            {
                // The local is typed with the fully qualified Bentley enum, while Value's declared
                // type IsmRebarHook is resolved through this file's using directives.
                Bentley.Structural.Ism.Api_5_0.IsmRebarHook? value = mOriginal.EndHook;
                if(value.HasValue) {
                    return mOriginal.EndHook.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The assignment converts the non-nullable enum to its nullable form, so any enum
                // value, including one outside its named members, is stored as present.
                mOriginal.EndHook = value;
            }
        }
        public bool HasValue { get { return mOriginal.EndHook.HasValue; } }
        public void Clear() { mOriginal.EndHook = null; }
    }
   /// <summary>
   /// Forwards a rebar's StartHook enum. It is independent of EndHook: setting or clearing one does
   /// not touch the other.
   /// </summary>
   internal class CIIsmRebar_StartHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebar mOriginal;
        public CIIsmRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmRebar Original) { this.mOriginal = Original; }
        public IsmRebarHook Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmRebarHook? value = mOriginal.StartHook;
                if(value.HasValue) {
                    return mOriginal.StartHook.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.StartHook = value;
            }
        }
        public bool HasValue { get { return mOriginal.StartHook.HasValue; } }
        public void Clear() { mOriginal.StartHook = null; }
    }
   /// <summary>
   /// Forwards a rebar's Use enum as an INullableIsmRebarUse, with the same throw-on-missing getter
   /// and write-through setter.
   /// </summary>
   internal class CIIsmRebar_Use : INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebar mOriginal;
        public CIIsmRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmRebar Original) { this.mOriginal = Original; }
        public IsmRebarUse Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmRebarUse? value = mOriginal.Use;
                if(value.HasValue) {
                    return mOriginal.Use.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Use = value;
            }
        }
        public bool HasValue { get { return mOriginal.Use.HasValue; } }
        /// <summary>
        /// Writing null here is the only way this wrapper can make Use unset again.
        /// </summary>
        public void Clear() { mOriginal.Use = null; }
    }
   /// <summary>
   /// Forwards a rebar material's Area as an INullableDouble. It wraps IIsmRebarMaterial rather
   /// than an individual rebar.
   /// </summary>
   internal class CIIsmRebarMaterial_Area : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial mOriginal;
        public CIIsmRebarMaterial_Area(Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.Area;
                if(value.HasValue) {
                    return mOriginal.Area.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Area is stored as given and is not derived from Diameter here. Setting one
                // through these wrappers does not update the other.
                mOriginal.Area = value;
            }
        }
        public bool HasValue { get { return mOriginal.Area.HasValue; } }
        public void Clear() { mOriginal.Area = null; }
    }
   /// <summary>
   /// Forwards a rebar material's Coating enum as an INullableIsmRebarCoating.
   /// </summary>
   internal class CIIsmRebarMaterial_Coating : INullableIsmRebarCoating
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial mOriginal;
        public CIIsmRebarMaterial_Coating(Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial Original) { this.mOriginal = Original; }
        public IsmRebarCoating Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmRebarCoating? value = mOriginal.Coating;
                if(value.HasValue) {
                    return mOriginal.Coating.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Coating = value;
            }
        }
        public bool HasValue { get { return mOriginal.Coating.HasValue; } }
        public void Clear() { mOriginal.Coating = null; }
    }
   /// <summary>
   /// Forwards a rebar material's DetailingCode enum as an INullableIsmRebarDetailingCode.
   /// </summary>
   internal class CIIsmRebarMaterial_DetailingCode : INullableIsmRebarDetailingCode
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial mOriginal;
        public CIIsmRebarMaterial_DetailingCode(Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial Original) { this.mOriginal = Original; }
        public IsmRebarDetailingCode Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmRebarDetailingCode? value = mOriginal.DetailingCode;
                if(value.HasValue) {
                    return mOriginal.DetailingCode.Value;
                }
                else {
                    // An unset detailing code raises a generic exception rather than returning a
                    // default enum member.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.DetailingCode = value;
            }
        }
        public bool HasValue { get { return mOriginal.DetailingCode.HasValue; } }
        public void Clear() { mOriginal.DetailingCode = null; }
    }
   /// <summary>
   /// Forwards a rebar material's Diameter as an INullableDouble, with no range check on writes.
   /// </summary>
   internal class CIIsmRebarMaterial_Diameter : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial mOriginal;
        public CIIsmRebarMaterial_Diameter(Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.Diameter;
                if(value.HasValue) {
                    return mOriginal.Diameter.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Diameter = value;
            }
        }
        public bool HasValue { get { return mOriginal.Diameter.HasValue; } }
        public void Clear() { mOriginal.Diameter = null; }
    }
   /// <summary>
   /// Forwards a rebar material's Surface enum as an INullableIsmRebarSurface.
   /// </summary>
   internal class CIIsmRebarMaterial_Surface : INullableIsmRebarSurface
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial mOriginal;
        public CIIsmRebarMaterial_Surface(Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial Original) { this.mOriginal = Original; }
        public IsmRebarSurface Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmRebarSurface? value = mOriginal.Surface;
                if(value.HasValue) {
                    return mOriginal.Surface.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Surface = value;
            }
        }
        public bool HasValue { get { return mOriginal.Surface.HasValue; } }
        public void Clear() { mOriginal.Surface = null; }
    }
   /// <summary>
   /// Forwards a rebar material's YieldStress as an INullableDouble. The wrapper adds no units; the
   /// number is whatever the wrapped property holds.
   /// </summary>
   internal class CIIsmRebarMaterial_YieldStress : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial mOriginal;
        public CIIsmRebarMaterial_YieldStress(Bentley.Structural.Ism.Api_5_0.IIsmRebarMaterial Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.YieldStress;
                if(value.HasValue) {
                    return mOriginal.YieldStress.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Negative values or NaN go through unchanged. Any constraint must come from the
                // wrapped object.
                mOriginal.YieldStress = value;
            }
        }
        public bool HasValue { get { return mOriginal.YieldStress.HasValue; } }
        public void Clear() { mOriginal.YieldStress = null; }
    }
   /// <summary>
   /// Read-only view of a rectangle parallel rebar's AutoBarCount as an INullableInt. Reading works
   /// like the other wrappers, but both mutation paths throw.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_AutoBarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public int Value
        {
            get
            {
                // int? is tested, then read again. If AutoBarCount is null, the getter throws
                // instead of returning 0.
                int? value = mOriginal.AutoBarCount;
                if(value.HasValue) {
                    return mOriginal.AutoBarCount.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Throws whatever value is assigned, and the assigned value is never forwarded.
                // The interface still requires a setter, so the restriction only shows at run
                // time.
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue { get { return mOriginal.AutoBarCount.HasValue; } }
        /// <summary>
        /// Clear also throws, so the unset state cannot be forced through this wrapper. HasValue
        /// and the getter keep working.
        /// </summary>
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
   /// <summary>
   /// Read-only view of AutoDetailedLength as an INullableDouble. Value set and Clear both throw
   /// "It's readonly".
   /// </summary>
   internal class CIIsmRectangleParallelRebar_AutoDetailedLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.AutoDetailedLength;
                if(value.HasValue) {
                    return mOriginal.AutoDetailedLength.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The wrapped property is never written from here, so an assignment that throws
                // leaves the rebar unchanged.
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue { get { return mOriginal.AutoDetailedLength.HasValue; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
   /// <summary>
   /// Read-only view of AutoGroupBarWeight. Only HasValue and the getter reach the wrapped object;
   /// the other two members throw.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_AutoGroupBarWeight : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.AutoGroupBarWeight;
                if(value.HasValue) {
                    return mOriginal.AutoGroupBarWeight.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue { get { return mOriginal.AutoGroupBarWeight.HasValue; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
   /// <summary>
   /// Read-only view of AutoLayoutLength, with the same throwing setter and Clear as the other
   /// read-only wrappers.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_AutoLayoutLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.AutoLayoutLength;
                if(value.HasValue) {
                    return mOriginal.AutoLayoutLength.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue { get { return mOriginal.AutoLayoutLength.HasValue; } }
        /// <summary>
        /// A caller that clears wrappers in bulk must skip this one, or catch the exception it
        /// throws.
        /// </summary>
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
   /// <summary>
   /// Read-only view of BarCount. In contrast, the BottomBarCount and CornerBarCount wrappers below
   /// write through to the same rebar.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_BarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_BarCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public int Value
        {
            get
            {
                int? value = mOriginal.BarCount;
                if(value.HasValue) {
                    return mOriginal.BarCount.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Unlike BottomBarCount, assigning BarCount through this wrapper is refused with
                // an exception.
                throw new System.Exception("It's readonly");
            }
        }
        public bool HasValue { get { return mOriginal.BarCount.HasValue; } }
        public void Clear() { throw new System.Exception("It's readonly"); }
    }
   /// <summary>
   /// Writable wrapper for BottomBarCount. Setting 0 stores a present value of 0, and Clear writes
   /// null.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_BottomBarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_BottomBarCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public int Value
        {
            get
            {
                int? value = mOriginal.BottomBarCount;
                if(value.HasValue) {
                    return mOriginal.BottomBarCount.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The int is forwarded without a check, so a negative count reaches the wrapped
                // object unchanged.
                mOriginal.BottomBarCount = value;
            }
        }
        public bool HasValue { get { return mOriginal.BottomBarCount.HasValue; } }
        public void Clear() { mOriginal.BottomBarCount = null; }
    }
   /// <summary>
   /// Writable wrapper for CornerBarCount, following the same pattern as BottomBarCount on the same
   /// rebar object.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_CornerBarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_CornerBarCount(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public int Value
        {
            get
            {
                int? value = mOriginal.CornerBarCount;
                if(value.HasValue) {
                    return mOriginal.CornerBarCount.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // CornerBarCount is set on its own. BarCount is not recomputed here and cannot be
                // set through its own wrapper.
                mOriginal.CornerBarCount = value;
            }
        }
        public bool HasValue { get { return mOriginal.CornerBarCount.HasValue; } }
        public void Clear() { mOriginal.CornerBarCount = null; }
    }
   /// <summary>
   /// Forwards CustomEndHookExtension of a rectangle parallel rebar. It behaves the same as the
   /// IIsmRebar version above but holds a different API interface.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_CustomEndHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.CustomEndHookExtension;
                if(value.HasValue) {
                    return mOriginal.CustomEndHookExtension.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomEndHookExtension = value;
            }
        }
        public bool HasValue { get { return mOriginal.CustomEndHookExtension.HasValue; } }
        /// <summary>
        /// Clearing writes null, so a later read of Value throws until a new value is assigned.
        /// </summary>
        public void Clear() { mOriginal.CustomEndHookExtension = null; }
    }
   /// <summary>
   /// Forwards CustomEndHookRadius of a rectangle parallel rebar as an INullableDouble.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_CustomEndHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.CustomEndHookRadius;
                if(value.HasValue) {
                    return mOriginal.CustomEndHookRadius.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomEndHookRadius = value;
            }
        }
        public bool HasValue { get { return mOriginal.CustomEndHookRadius.HasValue; } }
        public void Clear() { mOriginal.CustomEndHookRadius = null; }
    }
   /// <summary>
   /// Forwards CustomStartHookExtension of a rectangle parallel rebar. Reads go live to the wrapped
   /// object on each call.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_CustomStartHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.CustomStartHookExtension;
                if(value.HasValue) {
                    return mOriginal.CustomStartHookExtension.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookExtension = value;
            }
        }
        public bool HasValue { get { return mOriginal.CustomStartHookExtension.HasValue; } }
        public void Clear() { mOriginal.CustomStartHookExtension = null; }
    }
   /// <summary>
   /// Forwards CustomStartHookRadius of a rectangle parallel rebar, the last of the start/end hook
   /// pairs, with the same write-through setter.
   /// </summary>
   internal class CIIsmRectangleParallelRebar_CustomStartHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar mOriginal;
        public CIIsmRectangleParallelRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmRectangleParallelRebar Original) { this.mOriginal = Original; }
        public double Value
        {
            get
            {
                double? value = mOriginal.CustomStartHookRadius;
                if(value.HasValue) {
                    return mOriginal.CustomStartHookRadius.Value;
                }
                else {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookRadius = value;
            }
        }
        public bool HasValue { get { return mOriginal.CustomStartHookRadius.HasValue; } }
        /// <summary>
        /// After Clear, HasValue becomes false on its next call, because it reads the property
        /// directly.
        /// </summary>
        public void Clear() { mOriginal.CustomStartHookRadius = null; }
    }
}
