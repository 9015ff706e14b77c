/*
 * Exposes the nullable RAxisRotationFullyFixed flag of a wrapped IIsmPointSupport as Value,
 * HasValue and Clear, reading the live property each time.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPointSupport_RAxisRotationFullyFixed : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPointSupport mOriginal;

        public CIIsmPointSupport_RAxisRotationFullyFixed(Bentley.Structural.Ism.Api_7_0.IIsmPointSupport Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                if (mOriginal.RAxisRotationFullyFixed.HasValue)
                {
                    return mOriginal.RAxisRotationFullyFixed.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // Only RAxisRotationFullyFixed is written here; RAxisRotationFixed is a separate
                // property that this adapter never touches.
                mOriginal.RAxisRotationFullyFixed = new System.Nullable<bool>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.RAxisRotationFullyFixed.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.RAxisRotationFullyFixed = null;
        }
    }
}
