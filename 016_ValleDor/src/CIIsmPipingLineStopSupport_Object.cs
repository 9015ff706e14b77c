/*
 * Wraps each nullable field of a piping line stop support in its own adapter class, typed through
 * CalteRio.INullableDouble, CalteRio.INullableBool or the typed nullable interfaces for gap type
 * and load resistance. The adapters share no state with each other beyond the support they were
 * built on. Each adapter holds a reference to that support and forwards every read, write and
 * clear straight to the matching property. Reading Value on an unset field throws
 * System.Exception, so the safe order is HasValue first, then Value. Writing Value or calling
 * Clear needs no prior check.
 */
using System;
using Bentley.Structural.Ism.Api_7_0;

namespace ValleDor
{
    internal class CIIsmPipingLineStopSupport_ComponentWeight : CalteRio.INullableDouble
    {
        /// <summary>
        /// Reference to the line stop support given to the constructor; every member of this
        /// adapter reads or writes ComponentWeight on it directly.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mOriginal;
        public CIIsmPipingLineStopSupport_ComponentWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // Returns, for example, 3.2 when ComponentWeight holds 3.2; a null property goes
                // to the else branch and throws "Doesn't have value" instead of returning 0.
                if (mOriginal.ComponentWeight != null)
                    return ((mOriginal.ComponentWeight ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                mOriginal.ComponentWeight = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.ComponentWeight != null;
            }
        }
        public void Clear()
        {
            mOriginal.ComponentWeight = null;
        }
    }
    /// <summary>
    /// Same body as the incline support's GapBackward adapter, but the constructor takes a line
    /// stop support, which is why each support kind has its own class.
    /// </summary>
    internal class CIIsmPipingLineStopSupport_GapBackward : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mOriginal;
        public CIIsmPipingLineStopSupport_GapBackward(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                if (mOriginal.GapBackward != null)
                    return ((mOriginal.GapBackward ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // The adapter buffers nothing, so the new gap goes to the support in this one
                // assignment.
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
    internal class CIIsmPipingLineStopSupport_GapForward : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mOriginal;
        public CIIsmPipingLineStopSupport_GapForward(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport Original) { mOriginal = Original; }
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
                // A gap of 0.0 counts as set; HasValue is false only when GapForward is null.
                return mOriginal.GapForward != null;
            }
        }
        public void Clear()
        {
            mOriginal.GapForward = null;
        }
    }
    /// <summary>
    /// Typed counterpart of the double adapters: Value is an IsmPipingSupportGapType, with the same
    /// throw-on-null reading rule.
    /// </summary>
    internal class CIIsmPipingLineStopSupport_GapType : INullableIsmPipingSupportGapType
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mOriginal;
        public CIIsmPipingLineStopSupport_GapType(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport Original) { mOriginal = Original; }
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
            // Clears only GapType; the forward and backward gap values stay as they were.
            mOriginal.GapType = null;
        }
    }
    internal class CIIsmPipingLineStopSupport_IsConnectedToGround : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mOriginal;
        public CIIsmPipingLineStopSupport_IsConnectedToGround(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport Original) { mOriginal = Original; }
        public bool Value
        {
            get
            {
                // Both true and false pass this null test, so a support explicitly marked as not
                // connected returns false rather than throwing.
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
            // Returns the flag to the unknown state, which is distinct from false: afterwards
            // HasValue is false and Value throws.
            mOriginal.IsConnectedToGround = null;
        }
    }
    internal class CIIsmPipingLineStopSupport_LoadResistance : INullableIsmLoadResistance
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mOriginal;
        public CIIsmPipingLineStopSupport_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport Original) { mOriginal = Original; }
        public IsmLoadResistance Value
        {
            get
            {
                // Code that wants a fallback for an unset load resistance has to test HasValue
                // first or catch the base Exception type thrown here.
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
    internal class CIIsmPipingLineStopSupport_PipeDiameter : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mOriginal;
        public CIIsmPipingLineStopSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // A null diameter reaches the throw; any stored number, including 0.0, is returned
                // unchanged.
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
    internal class CIIsmPipingLineStopSupport_Stiffness : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport mOriginal;
        public CIIsmPipingLineStopSupport_Stiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingLineStopSupport Original) { mOriginal = Original; }
        public double Value
        {
            get
            {
                // Stiffness is read a second time for the ?? unwrap; "Value Not Assigned" can only
                // appear if that second read is null although the first was not.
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
            mOriginal.Stiffness = null;
        }
    }
}
