/*
 * Adapts nullable properties of a point-force member load, a point support, a radial grid and a
 * radial grid line to small objects that expose Value, HasValue and Clear. Each class holds one
 * wrapped interface reference and forwards every call to one named property on it. It keeps no
 * state of its own, so every read reflects the wrapped object's current value. Callers should test
 * HasValue before reading Value, because reading an empty property throws. The wrappers for radial
 * grid extents and radial grid line effective radii refuse writes: their setter and Clear throw,
 * while HasValue and the getter still forward.
 */
using System;

using Bentley.Structural.Ism.Api_5_0;
using WellaNor;
using RenvaLia;


namespace ZensaTia
{
    /// <summary>
    /// Wraps the load's nullable UseProjectedScale flag as an INullableBool. Every member reads or
    /// writes that one property on the stored object, and nothing is cached here.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointForceMemberLoadNandP.cs")] 
    internal class CIIsmPointForceMemberLoad_UseProjectedScale : INullableBool
    {
        /// <summary>
        /// Set once by the constructor and never reassigned. It is the wrapper's only state, so its
        /// behaviour is entirely that of the referenced load.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad mOriginal;
        /// <summary>
        /// There is no null check, so a null Original is accepted here and fails with a
        /// NullReferenceException only when Value, HasValue or Clear is first used.
        /// </summary>
        public CIIsmPointForceMemberLoad_UseProjectedScale (Bentley.Structural.Ism.Api_5_0.IIsmPointForceMemberLoad Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // HasValue is tested first because unwrapping an empty nullable would throw
                // InvalidOperationException. This turns that case into a plain Exception with its
                // own message. The property is read twice, once for the test and once for the
                // value.
                if (mOriginal.UseProjectedScale.HasValue) 
                    return mOriginal.UseProjectedScale.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // A bool always converts to a non-null nullable, so this assignment can only fill the
            // property. Only Clear writes null.
            set { mOriginal.UseProjectedScale = value;}
        }
        /// <summary>
        /// Reports the wrapped property's state on each call. Checking it before Value is how
        /// callers avoid the "Doesn't have value" exception.
        /// </summary>
        public bool HasValue{
        get {
                return mOriginal.UseProjectedScale.HasValue;
            }
        }
        public void Clear()
        {
            // Writing null is the only way this wrapper returns the property to empty. Afterwards
            // HasValue reports whatever the load returns, which is false if it keeps the null.
            mOriginal.UseProjectedScale = null;
        }
    }

    /// <summary>
    /// Forwards the point support's RAxisRotationFixed flag. Any number of wrappers may share one
    /// IIsmPointSupport, and because none of them caches, a write through one is seen by every
    /// later read through another or directly on the support.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_RAxisRotationFixed : INullableBool
    {
        /// <summary>
        /// Holds a reference to the support, not a copy of the flag, so changes made elsewhere to
        /// the same support show up here.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_RAxisRotationFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // For example, if RAxisRotationFixed holds true, the test passes and true is
                // returned. If it holds null, the else branch throws before any unwrap is tried.
                if (mOriginal.RAxisRotationFixed.HasValue) 
                    return mOriginal.RAxisRotationFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Setting false stores a present false value, which is different from the empty state
            // that Clear produces.
            set { mOriginal.RAxisRotationFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.RAxisRotationFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Null leaves the flag unspecified rather than false, so HasValue turns false while
            // Value starts throwing.
            mOriginal.RAxisRotationFixed = null;
        }
    }

    /// <summary>
    /// Forwards RAxisRotationFullyFixed. This is a separate property from RAxisRotationFixed, and
    /// the wrapper does nothing to keep the two consistent.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_RAxisRotationFullyFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_RAxisRotationFullyFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Empty and present values are told apart only by HasValue. Either way, the call
                // throws a base Exception rather than returning a default.
                if (mOriginal.RAxisRotationFullyFixed.HasValue) 
                    return mOriginal.RAxisRotationFullyFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // The value is passed straight through with no check against the support's other
            // fixity flags.
            set { mOriginal.RAxisRotationFullyFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.RAxisRotationFullyFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Clears only this one flag; the other R-axis properties on the support are left as
            // they are.
            mOriginal.RAxisRotationFullyFixed = null;
        }
    }

    /// <summary>
    /// Exposes the point support's RAxisRotationStiffness as an INullableDouble, using the same
    /// forwarding pattern as the bool wrappers, with double in place of bool.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_RAxisRotationStiffness : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_RAxisRotationStiffness (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Trace: after Value = 1500.0, HasValue is true and this returns 1500.0 if the
                // support keeps it. After Clear, the test fails and the call throws.
                if (mOriginal.RAxisRotationStiffness.HasValue) 
                    return mOriginal.RAxisRotationStiffness.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // 0.0 assigned here is a present value, not an empty one. No range check is made, so
            // negative, infinite or NaN values are written as given.
            set { mOriginal.RAxisRotationStiffness = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.RAxisRotationStiffness.HasValue;
            }
        }
        public void Clear()
        {
            // This is the only way to mark the stiffness absent through this wrapper.
            mOriginal.RAxisRotationStiffness = null;
        }
    }

    /// <summary>
    /// Wraps RAxisTranslationDirection, whose element type is IsmFixityDirection, as an
    /// INullableIsmFixityDirection.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_RAxisTranslationDirection : INullableIsmFixityDirection
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_RAxisTranslationDirection (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public IsmFixityDirection Value{
            get {
                // The stored direction is returned unchanged. No mapping or validation happens on
                // the way out.
                if (mOriginal.RAxisTranslationDirection.HasValue) 
                    return mOriginal.RAxisTranslationDirection.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // The value is written as given with no range check, so whatever IsmFixityDirection
            // the caller supplies reaches the support.
            set { mOriginal.RAxisTranslationDirection = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.RAxisTranslationDirection.HasValue;
            }
        }
        public void Clear()
        {
            // After this, HasValue is false until a direction is written again.
            mOriginal.RAxisTranslationDirection = null;
        }
    }

    /// <summary>
    /// Forwards RAxisTranslationFixed. Its code matches the RAxisRotationFixed wrapper, differing
    /// only in which property of the support it targets.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_RAxisTranslationFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_RAxisTranslationFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Reads the nullable twice. If another writer clears the property between the test
                // and the unwrap, the unwrap itself throws InvalidOperationException instead of
                // the message below.
                if (mOriginal.RAxisTranslationFixed.HasValue) 
                    return mOriginal.RAxisTranslationFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Writes true or false. Neither choice touches the support's translation stiffness or
            // direction.
            set { mOriginal.RAxisTranslationFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.RAxisTranslationFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Empties only the translation flag.
            mOriginal.RAxisTranslationFixed = null;
        }
    }

    /// <summary>
    /// Forwards RAxisTranslationFullyFixed with the same read, write and clear rules as the other
    /// bool wrappers.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_RAxisTranslationFullyFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_RAxisTranslationFullyFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // If the flag is absent, reading here throws, so callers iterating over several
                // flags need a HasValue check on each one.
                if (mOriginal.RAxisTranslationFullyFixed.HasValue) 
                    return mOriginal.RAxisTranslationFullyFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Stored as given; any consistency with RAxisTranslationFixed is left to the support.
            set { mOriginal.RAxisTranslationFullyFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.RAxisTranslationFullyFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Resets the flag to unspecified rather than false.
            mOriginal.RAxisTranslationFullyFixed = null;
        }
    }

    /// <summary>
    /// Wraps RAxisTranslationStiffness as an INullableDouble.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_RAxisTranslationStiffness : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_RAxisTranslationStiffness (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Example: a stored 2.5E6 is returned as 2.5E6. A null stiffness throws "Doesn't
                // have value" instead of returning 0.
                if (mOriginal.RAxisTranslationStiffness.HasValue) 
                    return mOriginal.RAxisTranslationStiffness.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Any double is accepted, including 0.0, which counts as present.
            set { mOriginal.RAxisTranslationStiffness = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.RAxisTranslationStiffness.HasValue;
            }
        }
        public void Clear()
        {
            // Null is the empty marker, so after this call the getter throws until a new value is
            // set.
            mOriginal.RAxisTranslationStiffness = null;
        }
    }

    /// <summary>
    /// Starts the S-axis group. It wraps SAxisRotationFixed on the same pattern as the R-axis
    /// flags.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_SAxisRotationFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_SAxisRotationFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // The getter has no fallback: without a stored value the only outcome is the
                // Exception below.
                if (mOriginal.SAxisRotationFixed.HasValue) 
                    return mOriginal.SAxisRotationFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Setting a value through any wrapper over the same support shows up here on the next
            // read.
            set { mOriginal.SAxisRotationFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.SAxisRotationFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Marks S-axis rotation fixity as unspecified.
            mOriginal.SAxisRotationFixed = null;
        }
    }

    /// <summary>
    /// Forwards SAxisRotationFullyFixed, which is kept independently of SAxisRotationFixed.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_SAxisRotationFullyFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_SAxisRotationFullyFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Returns the stored flag only after confirming it is present.
                if (mOriginal.SAxisRotationFullyFixed.HasValue) 
                    return mOriginal.SAxisRotationFullyFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // A direct pass-through; the wrapper adds no validation.
            set { mOriginal.SAxisRotationFullyFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.SAxisRotationFullyFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Clears only this flag, not the S-axis rotation stiffness.
            mOriginal.SAxisRotationFullyFixed = null;
        }
    }

    /// <summary>
    /// Wraps SAxisRotationStiffness as an INullableDouble.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_SAxisRotationStiffness : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_SAxisRotationStiffness (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Each call asks the support again, so a value changed elsewhere since the last
                // read is returned as it is now.
                if (mOriginal.SAxisRotationStiffness.HasValue) 
                    return mOriginal.SAxisRotationStiffness.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Values are not clamped or rounded before they are written.
            set { mOriginal.SAxisRotationStiffness = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.SAxisRotationStiffness.HasValue;
            }
        }
        public void Clear()
        {
            // Afterwards HasValue reports false while the support keeps the null.
            mOriginal.SAxisRotationStiffness = null;
        }
    }

    /// <summary>
    /// Wraps SAxisTranslationDirection as an INullableIsmFixityDirection.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_SAxisTranslationDirection : INullableIsmFixityDirection
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_SAxisTranslationDirection (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public IsmFixityDirection Value{
            get {
                // The direction comes back exactly as the support holds it.
                if (mOriginal.SAxisTranslationDirection.HasValue) 
                    return mOriginal.SAxisTranslationDirection.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // There is no range check, so any IsmFixityDirection is written unchanged.
            set { mOriginal.SAxisTranslationDirection = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.SAxisTranslationDirection.HasValue;
            }
        }
        public void Clear()
        {
            // Leaves the S-axis direction unspecified.
            mOriginal.SAxisTranslationDirection = null;
        }
    }

    /// <summary>
    /// Forwards SAxisTranslationFixed.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_SAxisTranslationFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_SAxisTranslationFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Callers must check HasValue first; otherwise an unspecified flag raises a base
                // Exception.
                if (mOriginal.SAxisTranslationFixed.HasValue) 
                    return mOriginal.SAxisTranslationFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Assigning false stores a present false, which differs from clearing.
            set { mOriginal.SAxisTranslationFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.SAxisTranslationFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Null is how "not set" is represented for this flag.
            mOriginal.SAxisTranslationFixed = null;
        }
    }

    /// <summary>
    /// Forwards SAxisTranslationFullyFixed, independently of SAxisTranslationFixed.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_SAxisTranslationFullyFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_SAxisTranslationFullyFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Follows the same present-then-unwrap sequence as every getter in this file.
                if (mOriginal.SAxisTranslationFullyFixed.HasValue) 
                    return mOriginal.SAxisTranslationFullyFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // The flag is written with no check against the other S-axis translation properties.
            set { mOriginal.SAxisTranslationFullyFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.SAxisTranslationFullyFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Empties only this flag.
            mOriginal.SAxisTranslationFullyFixed = null;
        }
    }

    /// <summary>
    /// Wraps SAxisTranslationStiffness as an INullableDouble.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_SAxisTranslationStiffness : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_SAxisTranslationStiffness (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Trace: if the support holds 0.0, HasValue is true and 0.0 is returned. Only a
                // null makes this throw.
                if (mOriginal.SAxisTranslationStiffness.HasValue) 
                    return mOriginal.SAxisTranslationStiffness.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Written as given; no unit conversion happens here.
            set { mOriginal.SAxisTranslationStiffness = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.SAxisTranslationStiffness.HasValue;
            }
        }
        public void Clear()
        {
            // Clears the stiffness so later reads throw until it is set again.
            mOriginal.SAxisTranslationStiffness = null;
        }
    }

    /// <summary>
    /// Starts the T-axis group. It wraps TAxisRotationFixed on the same pattern as the R- and
    /// S-axis flags.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_TAxisRotationFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_TAxisRotationFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Returns the flag only when present; otherwise it throws.
                if (mOriginal.TAxisRotationFixed.HasValue) 
                    return mOriginal.TAxisRotationFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Stores the new flag directly on the support.
            set { mOriginal.TAxisRotationFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.TAxisRotationFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Returns the T-axis rotation flag to unspecified.
            mOriginal.TAxisRotationFixed = null;
        }
    }

    /// <summary>
    /// Forwards TAxisRotationFullyFixed.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_TAxisRotationFullyFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_TAxisRotationFullyFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // An absent flag throws rather than defaulting to false.
                if (mOriginal.TAxisRotationFullyFixed.HasValue) 
                    return mOriginal.TAxisRotationFullyFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Written as given and kept independently of TAxisRotationFixed.
            set { mOriginal.TAxisRotationFullyFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.TAxisRotationFullyFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Empties only this flag.
            mOriginal.TAxisRotationFullyFixed = null;
        }
    }

    /// <summary>
    /// Wraps TAxisRotationStiffness as an INullableDouble.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_TAxisRotationStiffness : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_TAxisRotationStiffness (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // The value is read fresh from the support on every call.
                if (mOriginal.TAxisRotationStiffness.HasValue) 
                    return mOriginal.TAxisRotationStiffness.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // No range check is made, so a negative stiffness is written as supplied.
            set { mOriginal.TAxisRotationStiffness = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.TAxisRotationStiffness.HasValue;
            }
        }
        public void Clear()
        {
            // Marks the stiffness absent.
            mOriginal.TAxisRotationStiffness = null;
        }
    }

    /// <summary>
    /// Wraps TAxisTranslationDirection as an INullableIsmFixityDirection.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_TAxisTranslationDirection : INullableIsmFixityDirection
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_TAxisTranslationDirection (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public IsmFixityDirection Value{
            get {
                // The stored direction is returned unchanged when present.
                if (mOriginal.TAxisTranslationDirection.HasValue) 
                    return mOriginal.TAxisTranslationDirection.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Passed through with no validation.
            set { mOriginal.TAxisTranslationDirection = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.TAxisTranslationDirection.HasValue;
            }
        }
        public void Clear()
        {
            // Leaves the T-axis direction unspecified.
            mOriginal.TAxisTranslationDirection = null;
        }
    }

    /// <summary>
    /// Forwards TAxisTranslationFixed.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_TAxisTranslationFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_TAxisTranslationFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Throws when the flag is absent, so check HasValue first.
                if (mOriginal.TAxisTranslationFixed.HasValue) 
                    return mOriginal.TAxisTranslationFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Stores true or false on the support.
            set { mOriginal.TAxisTranslationFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.TAxisTranslationFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Returns the flag to unspecified rather than false.
            mOriginal.TAxisTranslationFixed = null;
        }
    }

    /// <summary>
    /// Forwards TAxisTranslationFullyFixed.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_TAxisTranslationFullyFixed : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_TAxisTranslationFullyFixed (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Uses the same guarded read as the other flags.
                if (mOriginal.TAxisTranslationFullyFixed.HasValue) 
                    return mOriginal.TAxisTranslationFullyFixed.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Written as given; consistency with TAxisTranslationFixed is not enforced here.
            set { mOriginal.TAxisTranslationFullyFixed = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.TAxisTranslationFullyFixed.HasValue;
            }
        }
        public void Clear()
        {
            // Empties only this flag.
            mOriginal.TAxisTranslationFullyFixed = null;
        }
    }

    /// <summary>
    /// Wraps TAxisTranslationStiffness as an INullableDouble, the last of the point-support
    /// wrappers.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmPointSupportNandP.cs")] 
    internal class CIIsmPointSupport_TAxisTranslationStiffness : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mOriginal;
        public CIIsmPointSupport_TAxisTranslationStiffness (Bentley.Structural.Ism.Api_5_0.IIsmPointSupport Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Example: a stored 1.0E4 is returned as is, and a null throws.
                if (mOriginal.TAxisTranslationStiffness.HasValue) 
                    return mOriginal.TAxisTranslationStiffness.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // 0.0 counts as present once written; only Clear empties the property.
            set { mOriginal.TAxisTranslationStiffness = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.TAxisTranslationStiffness.HasValue;
            }
        }
        public void Clear()
        {
            // Clears the stiffness on the support.
            mOriginal.TAxisTranslationStiffness = null;
        }
    }

    /// <summary>
    /// A read-only view of the radial grid's MaximumAngle. Reads forward like the other wrappers,
    /// but both the setter and Clear refuse.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridNandP.cs")] 
    internal class CIIsmRadialGrid_MaximumAngle : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid mOriginal;
        public CIIsmRadialGrid_MaximumAngle (Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Reading still works normally, so HasValue and this getter report the grid's
                // current angle.
                if (mOriginal.MaximumAngle.HasValue) 
                    return mOriginal.MaximumAngle.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Writes are refused whatever the argument, so even assigning back the value just read
            // throws. The wrapped MaximumAngle is never touched here.
            set { throw new Exception("It's readonly");}
        }
        /// <summary>
        /// This can change only when the grid changes its own MaximumAngle, since this wrapper
        /// never writes it.
        /// </summary>
        public bool HasValue{
        get {
                return mOriginal.MaximumAngle.HasValue;
            }
        }
        public void Clear()
        {
            // Clear refuses too, with the same message as the setter. Both failures are the base
            // Exception type and differ only by message from the empty-read case.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// A read-only view of the grid's MaximumRadius.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridNandP.cs")] 
    internal class CIIsmRadialGrid_MaximumRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid mOriginal;
        public CIIsmRadialGrid_MaximumRadius (Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Present values are returned; an empty MaximumRadius throws "Doesn't have value".
                if (mOriginal.MaximumRadius.HasValue) 
                    return mOriginal.MaximumRadius.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Always throws, so this wrapper cannot change the grid's extent.
            set { throw new Exception("It's readonly");}
        }
        public bool HasValue{
        get {
                return mOriginal.MaximumRadius.HasValue;
            }
        }
        public void Clear()
        {
            // Clearing is refused as well; the property keeps whatever the grid holds.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// A read-only view of the grid's MinimumAngle.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridNandP.cs")] 
    internal class CIIsmRadialGrid_MinimumAngle : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid mOriginal;
        public CIIsmRadialGrid_MinimumAngle (Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Read on each call with no caching.
                if (mOriginal.MinimumAngle.HasValue) 
                    return mOriginal.MinimumAngle.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Setting always fails with "It's readonly".
            set { throw new Exception("It's readonly");}
        }
        public bool HasValue{
        get {
                return mOriginal.MinimumAngle.HasValue;
            }
        }
        public void Clear()
        {
            // Refuses to empty the property.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// A read-only view of the grid's MinimumRadius.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridNandP.cs")] 
    internal class CIIsmRadialGrid_MinimumRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid mOriginal;
        public CIIsmRadialGrid_MinimumRadius (Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Example: a grid holding 0.0 returns 0.0, and an empty one throws.
                if (mOriginal.MinimumRadius.HasValue) 
                    return mOriginal.MinimumRadius.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // No write ever reaches MinimumRadius through this wrapper.
            set { throw new Exception("It's readonly");}
        }
        public bool HasValue{
        get {
                return mOriginal.MinimumRadius.HasValue;
            }
        }
        public void Clear()
        {
            // Always throws, so HasValue stays as the grid reports it.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// Wraps the radial grid line's Angle. Unlike the grid's angle limits, this one is writable.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridLineNandP.cs")] 
    internal class CIIsmRadialGridLine_Angle : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_Angle (Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Returns the line's stored angle when present.
                if (mOriginal.Angle.HasValue) 
                    return mOriginal.Angle.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Any double is written as given; this wrapper does not check it against the grid's
            // minimum or maximum angle.
            set { mOriginal.Angle = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.Angle.HasValue;
            }
        }
        public void Clear()
        {
            // Null leaves the line's angle unspecified.
            mOriginal.Angle = null;
        }
    }

    /// <summary>
    /// A read-only view of the line's EffectiveMaximumRadius.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridLineNandP.cs")] 
    internal class CIIsmRadialGridLine_EffectiveMaximumRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_EffectiveMaximumRadius (Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Present values are returned, and absence throws like the writable wrappers.
                if (mOriginal.EffectiveMaximumRadius.HasValue) 
                    return mOriginal.EffectiveMaximumRadius.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Always throws, so the effective radius can be read but not set here.
            set { throw new Exception("It's readonly");}
        }
        public bool HasValue{
        get {
                return mOriginal.EffectiveMaximumRadius.HasValue;
            }
        }
        public void Clear()
        {
            // Clear also throws and leaves the property untouched.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// A read-only view of the line's EffectiveMinimumRadius.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridLineNandP.cs")] 
    internal class CIIsmRadialGridLine_EffectiveMinimumRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_EffectiveMinimumRadius (Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Read fresh each call from the line.
                if (mOriginal.EffectiveMinimumRadius.HasValue) 
                    return mOriginal.EffectiveMinimumRadius.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Writes are always refused.
            set { throw new Exception("It's readonly");}
        }
        public bool HasValue{
        get {
                return mOriginal.EffectiveMinimumRadius.HasValue;
            }
        }
        public void Clear()
        {
            // Clearing is always refused.
            throw new Exception("It's readonly");
        }
    }

    /// <summary>
    /// Wraps the line's EndBubble flag as an INullableBool.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridLineNandP.cs")] 
    internal class CIIsmRadialGridLine_EndBubble : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_EndBubble (Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) {
            mOriginal = Original;
        }
        public bool Value{
            get {
                // Throws for an unspecified flag rather than treating it as false.
                if (mOriginal.EndBubble.HasValue) 
                    return mOriginal.EndBubble.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Stores true or false, which is different from the empty state left by Clear.
            set { mOriginal.EndBubble = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.EndBubble.HasValue;
            }
        }
        public void Clear()
        {
            // Marks the end bubble as unspecified.
            mOriginal.EndBubble = null;
        }
    }

    /// <summary>
    /// Wraps the line's EndBubbleOffset as an INullableDouble.
    /// </summary>
    [SourceFile(@"Generate\NativeCom\IsmRadialGridLineNandP.cs")] 
    internal class CIIsmRadialGridLine_EndBubbleOffset : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine mOriginal;
        public CIIsmRadialGridLine_EndBubbleOffset (Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine Original) {
            mOriginal = Original;
        }
        public double Value{
            get {
                // Example: an offset of 0.0 is present and returned; only null throws.
                if (mOriginal.EndBubbleOffset.HasValue) 
                    return mOriginal.EndBubbleOffset.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            // Written without any check against EndBubble, so an offset can be set while the flag
            // is false or empty.
            set { mOriginal.EndBubbleOffset = value;}
        }
        public bool HasValue{
        get {
                return mOriginal.EndBubbleOffset.HasValue;
            }
        }
        public void Clear()
        {
            // Empties the offset; EndBubble itself is left unchanged.
            mOriginal.EndBubbleOffset = null;
        }
    }

}
