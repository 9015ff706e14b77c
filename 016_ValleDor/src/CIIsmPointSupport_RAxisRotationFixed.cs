/*
 * Adapts the nullable RAxisRotationFixed flag of a wrapped IIsmPointSupport to Value, HasValue and
 * Clear, passing each access straight through.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPointSupport_RAxisRotationFixed : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPointSupport mOriginal;

        public CIIsmPointSupport_RAxisRotationFixed(Bentley.Structural.Ism.Api_7_0.IIsmPointSupport Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                if (mOriginal.RAxisRotationFixed.HasValue)
                {
                    return mOriginal.RAxisRotationFixed.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // Assigning false stores an explicit false, so HasValue becomes true; only Clear
                // restores the unset state.
                mOriginal.RAxisRotationFixed = new System.Nullable<bool>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.RAxisRotationFixed.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.RAxisRotationFixed = null;
        }
    }
}
