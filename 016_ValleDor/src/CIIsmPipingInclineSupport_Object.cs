/*
 * Wraps each nullable field of a piping incline support in its own adapter class, so the field can
 * be passed around as a CalteRio.INullableDouble, a CalteRio.INullableBool, or one of the typed
 * nullable interfaces for gap type and load resistance. Every adapter keeps the same contract.
 * HasValue reports whether the wrapped property is non-null, and Value returns the unwrapped value
 * or throws System.Exception when it is null. The Value setter writes straight through, and Clear
 * sets the property back to null. No adapter copies or caches anything, so all adapters built on
 * one support read the same current state.
 */
using System;
using Bentley.Structural.Ism.Api_7_0;

namespace ValleDor
{
    internal class CIIsmPipingInclineSupport_ComponentWeight : CalteRio.INullableDouble
    {
        /// <summary>
        /// The support whose ComponentWeight this adapter reads and writes; it is assigned once in
        /// the constructor and never replaced, so the adapter stays bound to one support for its
        /// lifetime.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        /// <summary>
        /// No null check is made here; a null support only surfaces as a NullReferenceException on
        /// the first member access.
        /// </summary>
        public CIIsmPipingInclineSupport_ComponentWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // The property is read twice, once for this test and again for the ?? unwrap, so
                // the inner "Value Not Assigned" message only appears if the second read gives
                // null after the first did not. A stored 12.5 passes both reads and is returned as
                // 12.5.
                if (mOriginal.ComponentWeight != null)
                    return ((mOriginal.ComponentWeight ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // The plain double is widened to the nullable property, so assigning any double,
                // including 0, hands a non-null value to the support.
                mOriginal.ComponentWeight = value;
            }
        }
        public bool HasValue
        {
            get
            {
                // Check this before reading Value, since Value throws instead of returning a
                // default when the property is null.
                return mOriginal.ComponentWeight != null;
            }
        }
        public void Clear()
        {
            // This is the only way through this adapter to put the field back to null, which
            // HasValue then reports as false and which makes Value throw "Doesn't have value".
            mOriginal.ComponentWeight = null;
        }
    }
    internal class CIIsmPipingInclineSupport_FrictionCoefficient : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        public CIIsmPipingInclineSupport_FrictionCoefficient(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // A coefficient of 0.0 is a present value here; only null makes the getter throw,
                // so zero friction and unset friction stay distinguishable.
                if (mOriginal.FrictionCoefficient != null)
                    return ((mOriginal.FrictionCoefficient ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.FrictionCoefficient = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.FrictionCoefficient != null;
            }
        }
        public void Clear()
        {
            mOriginal.FrictionCoefficient = null;
        }
    }
    /// <summary>
    /// The backward-gap adapter and the forward-gap adapter below write separate properties, so
    /// setting or clearing one leaves the other as it was.
    /// </summary>
    internal class CIIsmPipingInclineSupport_GapBackward : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        public CIIsmPipingInclineSupport_GapBackward(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // The exception is the base System.Exception type, so a caller catching only a
                // narrower type such as InvalidOperationException will not stop it.
                if (mOriginal.GapBackward != null)
                    return ((mOriginal.GapBackward ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.GapBackward = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.GapBackward != null;
            }
        }
        public void Clear()
        {
            mOriginal.GapBackward = null;
        }
    }
    internal class CIIsmPipingInclineSupport_GapForward : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        public CIIsmPipingInclineSupport_GapForward(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                if (mOriginal.GapForward != null)
                    return ((mOriginal.GapForward ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.GapForward = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.GapForward != null;
            }
        }
        public void Clear()
        {
            mOriginal.GapForward = null;
        }
    }
    /// <summary>
    /// Same contract as the numeric adapters but typed to IsmPipingSupportGapType through
    /// INullableIsmPipingSupportGapType, so callers get that type itself rather than a double.
    /// </summary>
    internal class CIIsmPipingInclineSupport_GapType : INullableIsmPipingSupportGapType
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        public CIIsmPipingInclineSupport_GapType(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public IsmPipingSupportGapType Value
        {
            get
            {
                if (mOriginal.GapType != null)
                    return ((mOriginal.GapType ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.GapType = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.GapType != null;
            }
        }
        public void Clear()
        {
            // Clears only GapType; the forward and backward gap values are separate properties and
            // keep whatever they held.
            mOriginal.GapType = null;
        }
    }
    /// <summary>
    /// A stored false is still a value, so HasValue is true for both true and false and only null
    /// counts as unknown.
    /// </summary>
    internal class CIIsmPipingInclineSupport_IsConnectedToGround : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        public CIIsmPipingInclineSupport_IsConnectedToGround(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public bool Value
        {
            get
            {
                // With the property holding false, this test passes and Value returns false; only
                // null reaches the throw.
                if (mOriginal.IsConnectedToGround != null)
                    return ((mOriginal.IsConnectedToGround ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.IsConnectedToGround = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.IsConnectedToGround != null;
            }
        }
        public void Clear()
        {
            mOriginal.IsConnectedToGround = null;
        }
    }
    /// <summary>
    /// Load resistance follows the same read rule as the other adapters: read HasValue first, or be
    /// ready to catch System.Exception from Value.
    /// </summary>
    internal class CIIsmPipingInclineSupport_LoadResistance : INullableIsmLoadResistance
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        public CIIsmPipingInclineSupport_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public IsmLoadResistance Value
        {
            get
            {
                if (mOriginal.LoadResistance != null)
                    return ((mOriginal.LoadResistance ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.LoadResistance = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.LoadResistance != null;
            }
        }
        public void Clear()
        {
            mOriginal.LoadResistance = null;
        }
    }
    /// <summary>
    /// Same body as the guide-support PipeDiameter adapter, but its constructor takes an incline
    /// support, so the two classes cannot be built over each other's support type.
    /// </summary>
    internal class CIIsmPipingInclineSupport_PipeDiameter : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        public CIIsmPipingInclineSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                if (mOriginal.PipeDiameter != null)
                    return ((mOriginal.PipeDiameter ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.PipeDiameter = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.PipeDiameter != null;
            }
        }
        public void Clear()
        {
            mOriginal.PipeDiameter = null;
        }
    }
    internal class CIIsmPipingInclineSupport_Stiffness : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport mOriginal;
        public CIIsmPipingInclineSupport_Stiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingInclineSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // A stiffness of 0.0 passes this test and is returned; an unset stiffness throws
                // rather than reading as zero.
                if (mOriginal.Stiffness != null)
                    return ((mOriginal.Stiffness ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.Stiffness = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.Stiffness != null;
            }
        }
        public void Clear()
        {
            // After this call a new Value assignment is needed before Value can be read again
            // without throwing.
            mOriginal.Stiffness = null;
        }
    }
}
