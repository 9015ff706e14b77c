/*
 * Adapts nullable properties of an IIsmAreaSurfaceRebar to the WellaNor nullable interfaces, with
 * one small class per property. Each class keeps the rebar object passed to its constructor and
 * forwards every call to it. Nothing is cached, so each read shows the object's current state.
 * Value returns a result only when the property holds a value and otherwise throws a plain
 * Exception, so callers check HasValue first. Writable properties are set through Value and reset
 * to null through Clear, while the auto-computed ones throw on both. Some properties are reached
 * through the IIsmRebar or IIsmSurfaceRebar view of the same object.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
namespace ZensaTia {
    /// <summary>
    /// Read-only view of AutoBarCount: reads pass through, while the setter and Clear always throw,
    /// so the count can be changed only on the rebar object itself.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_AutoBarCount : INullableInt {
    
        /// <summary>
        /// The wrapped rebar. Every member dereferences it, so a null passed to the constructor
        /// surfaces as a NullReferenceException on first use, not at construction.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        /// <summary>
        /// Stores the reference without checking or copying it, so the wrapper and any other holder
        /// of the rebar work on the same object.
        /// </summary>
        public CIIsmAreaSurfaceRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  int Value {
            get {
                // The property is read twice, once for the check and once for the value. For
                // example, a count of 12 passes the check and 12 is returned, while null takes the
                // else branch.
                if (this.mOriginal.AutoBarCount.HasValue) {
                    return this.mOriginal.AutoBarCount.Value;
                }else {
                    // This is a plain Exception, not the InvalidOperationException that
                    // Nullable.Value raises, so callers catching that specific type will not catch
                    // it.
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                // Any assignment throws, whatever the value, because the count is exposed here for
                // reading only.
                throw new Exception("It's readonly");
            }
        }
        
        public  bool HasValue {
            get {
                // Lets callers test for a value before touching Value, which throws when this is
                // false.
                return this.mOriginal.AutoBarCount.HasValue;
            }
        }
        
        public  void Clear() {
            // Clearing is refused in the same way as setting, so this wrapper cannot change the
            // HasValue state.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// Same read-only pattern as the count wrapper, applied to the double AutoGroupBarWeight.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_AutoGroupBarWeight : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // A weight of 0.0 still counts as a value: HasValue is true and 0.0 is returned.
                // Only null throws.
                if (this.mOriginal.AutoGroupBarWeight.HasValue) {
                    return this.mOriginal.AutoGroupBarWeight.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                // Rejects writes, as the count wrapper does.
                throw new Exception("It's readonly");
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.AutoGroupBarWeight.HasValue;
            }
        }
        
        public  void Clear() {
            // Throws instead of setting the weight to null.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// Writable wrapper for BarSpacing, which is read and written through the IIsmSurfaceRebar view
    /// of the rebar.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_BarSpacing : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_BarSpacing(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // The cast selects the BarSpacing declared on IIsmSurfaceRebar. If the object did
                // not implement that interface, the cast would throw InvalidCastException before
                // HasValue is checked.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).BarSpacing.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).BarSpacing.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            // The double is implicitly lifted to the property's nullable type and passed on as
            // given, with no range check here.
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).BarSpacing = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).BarSpacing.HasValue;
            }
        }
        
        /// <summary>
        /// Writes null through the same IIsmSurfaceRebar view that the reads use.
        /// </summary>
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).BarSpacing = null;
        }
    }

    /// <summary>
    /// Writable bool wrapper for ConsiderMemberOpenings, accessed directly on IIsmAreaSurfaceRebar
    /// without a cast.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_ConsiderMemberOpenings : INullableBool {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_ConsiderMemberOpenings(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  bool Value {
            get {
                // The property has three states: true, false or null. Only null makes Value throw,
                // so false must not be read as unset.
                if (this.mOriginal.ConsiderMemberOpenings.HasValue) {
                    return this.mOriginal.ConsiderMemberOpenings.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                // Setting false stores a value, which differs from Clear, which stores null.
                this.mOriginal.ConsiderMemberOpenings = value;
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.ConsiderMemberOpenings.HasValue;
            }
        }
        
        public  void Clear() {
            this.mOriginal.ConsiderMemberOpenings = null;
        }
    }

    /// <summary>
    /// Wrapper for the rebar's CustomEndHookExtension, reached through the IIsmRebar view. The
    /// other custom hook wrappers below follow the same pattern.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_CustomEndHookExtension : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // Reads through IIsmRebar rather than the area surface interface, and the check
                // and the read each perform the cast.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookExtension.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookExtension.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            // Forwards the double to IIsmRebar with no range check here, so a negative value
            // passes through as given.
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookExtension = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookExtension.HasValue;
            }
        }
        
        /// <summary>
        /// Writes null through the same IIsmRebar view that the reads use.
        /// </summary>
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookExtension = null;
        }
    }

    /// <summary>
    /// Same as the end hook extension wrapper, but for CustomEndHookRadius.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_CustomEndHookRadius : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookRadius.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookRadius.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            // The radius is not validated here: any double, including zero or a negative value, is
            // forwarded.
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookRadius = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookRadius.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomEndHookRadius = null;
        }
    }

    /// <summary>
    /// Start-side counterpart of the end hook extension wrapper, over CustomStartHookExtension.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_CustomStartHookExtension : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // Mirrors the end-side read: cast to IIsmRebar, check, then read.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookExtension.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookExtension.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookExtension = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookExtension.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookExtension = null;
        }
    }

    /// <summary>
    /// Start-side counterpart of the end hook radius wrapper, over CustomStartHookRadius.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_CustomStartHookRadius : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookRadius.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookRadius.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            // Forwards the double as given through IIsmRebar.
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookRadius = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookRadius.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).CustomStartHookRadius = null;
        }
    }

    /// <summary>
    /// Writable wrapper for EndAndSideCover, a member of IIsmAreaSurfaceRebar itself, so no cast is
    /// needed.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_EndAndSideCover : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_EndAndSideCover(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // A cover of 0.0 counts as a value. Only null reaches the throw below.
                if (this.mOriginal.EndAndSideCover.HasValue) {
                    return this.mOriginal.EndAndSideCover.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                this.mOriginal.EndAndSideCover = value;
            }
        }
        
        public  bool HasValue {
            get {
                return this.mOriginal.EndAndSideCover.HasValue;
            }
        }
        
        public  void Clear() {
            // Writes null to the cover directly on the area surface rebar.
            this.mOriginal.EndAndSideCover = null;
        }
    }

    /// <summary>
    /// Wraps the rebar's EndHook, an IsmRebarHook, which is read and written through the IIsmRebar
    /// view.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_EndHook : INullableIsmRebarHook {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  IsmRebarHook Value {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).EndHook.HasValue) {
                    // Returns the IsmRebarHook as stored, with no mapping to any other hook type
                    // here.
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).EndHook.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            // Assigning a hook here leaves CustomEndHookExtension and CustomEndHookRadius
            // untouched, since each has its own wrapper.
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).EndHook = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).EndHook.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).EndHook = null;
        }
    }

    /// <summary>
    /// Wraps EndHookDirection, a double reached through the IIsmSurfaceRebar view rather than the
    /// IIsmRebar view used for the hook itself.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_EndHookDirection : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                // The direction comes from IIsmSurfaceRebar while the matching EndHook comes from
                // IIsmRebar, so these two wrappers cast one object to different interfaces.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).EndHookDirection.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).EndHookDirection.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).EndHookDirection = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).EndHookDirection.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).EndHookDirection = null;
        }
    }

    /// <summary>
    /// Start-side counterpart of the end hook wrapper, over StartHook through IIsmRebar.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_StartHook : INullableIsmRebarHook {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  IsmRebarHook Value {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).StartHook.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).StartHook.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            // Setting the start hook does not touch the end hook, because the two are separate
            // properties on IIsmRebar.
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).StartHook = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).StartHook.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).StartHook = null;
        }
    }

    /// <summary>
    /// Start-side counterpart of the end hook direction wrapper, reached through IIsmSurfaceRebar.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_StartHookDirection : INullableDouble {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  double Value {
            get {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).StartHookDirection.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).StartHookDirection.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).StartHookDirection = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).StartHookDirection.HasValue;
            }
        }
        
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar)(this.mOriginal)).StartHookDirection = null;
        }
    }

    /// <summary>
    /// Wraps the rebar's Use, an IsmRebarUse, which is read and written through the IIsmRebar view.
    /// </summary>
    internal class CIIsmAreaSurfaceRebar_Use : INullableIsmRebarUse {
    
        private Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar mOriginal;
        
        public CIIsmAreaSurfaceRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar Original) {
        
            this.mOriginal = Original;
            
        }
        
        public  IsmRebarUse Value {
            get {
                // Returns the IsmRebarUse as stored, with no translation.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).Use.HasValue) {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).Use.Value;
                }else {
                    throw new Exception("Doesn\'t have value");
                }
            }
            set {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).Use = value;
            }
        }
        
        public  bool HasValue {
            get {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).Use.HasValue;
            }
        }
        
        /// <summary>
        /// Writes null to Use through IIsmRebar.
        /// </summary>
        public  void Clear() {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)(this.mOriginal)).Use = null;
        }
    }
}
