/*
 * Three adapters each expose one optional property of a wrapped IIsmPipingTieLinkSupport
 * (LoadResistance, PipeDiameter, Stiffness) as Value, HasValue and Clear. Each adapter keeps only
 * the reference given to its constructor and reads or writes the wrapped object's nullable
 * property on every call, caching nothing. Two adapters built over the same object therefore see
 * each other's changes at once. Callers must test HasValue before reading Value, because the
 * getter throws when the property is empty. Setting Value stores a present value, and Clear is the
 * only way back to empty.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    /// <summary>
    /// LoadResistance is reached through the IIsmMember view of the wrapped support, and every
    /// member repeats that cast rather than storing it once.
    /// </summary>
    internal class CIIsmPipingTieLinkSupport_LoadResistance : INullableIsmLoadResistance
    {
        /// <summary>
        /// The constructor sets this once and nothing replaces it; it is not checked for null, so a
        /// null argument only fails when a member is first used.
        /// </summary>
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;

        public CIIsmPipingTieLinkSupport_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original)
        {
            mOriginal = Original;
        }

        public IsmLoadResistance Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance.Value;
                }
                else
                {
                    // An empty property lands here as a plain System.Exception rather than a
                    // default value, so reading Value without checking HasValue can abort the
                    // caller.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance = new System.Nullable<IsmLoadResistance>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmMember)mOriginal).LoadResistance = null;
        }
    }

    internal class CIIsmPipingTieLinkSupport_PipeDiameter : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;

        public CIIsmPipingTieLinkSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // PipeDiameter is read through IIsmPipingSupport, and it is read twice, so both
                // the check and the returned value come from the wrapped object at call time.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter = null;
        }
    }

    internal class CIIsmPipingTieLinkSupport_Stiffness : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mOriginal;

        public CIIsmPipingTieLinkSupport_Stiffness(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // Stiffness is read directly from IIsmPipingTieLinkSupport, with no cast.
                if (mOriginal.Stiffness.HasValue)
                {
                    return mOriginal.Stiffness.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // Assigning 0.0 still stores a present value, so HasValue is true afterwards; only
                // Clear makes it false again.
                mOriginal.Stiffness = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Stiffness.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.Stiffness = null;
        }
    }
}
