/*
 * Exposes the optional ValveWeight of a wrapped IIsmPipingValveComponent as Value, HasValue and
 * Clear, working on the live property each time.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_ValveWeight : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_ValveWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.ValveWeight.HasValue)
                {
                    return mOriginal.ValveWeight.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // A weight of 0.0 is stored as present, so HasValue turns true; only Clear makes
                // it false.
                mOriginal.ValveWeight = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.ValveWeight.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.ValveWeight = null;
        }
    }
}
