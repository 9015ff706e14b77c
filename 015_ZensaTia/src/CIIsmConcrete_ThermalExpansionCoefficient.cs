/*
 * Exposes the nullable ThermalExpansionCoefficient of an IIsmConcrete as an INullableDouble. Every
 * member forwards to the wrapped concrete, so several wrappers over one concrete stay in step.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_ThermalExpansionCoefficient : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_ThermalExpansionCoefficient(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.ThermalExpansionCoefficient != null)
                {
                    return mOriginal.ThermalExpansionCoefficient.Value;
                }
                {
                    // Only a null coefficient gets here, because a set value returns above;
                    // callers check HasValue first.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Small values such as 1e-5 are stored exactly as given.
                mOriginal.ThermalExpansionCoefficient = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.ThermalExpansionCoefficient != null);
            }
        }

        public void Clear()
        {
            mOriginal.ThermalExpansionCoefficient = null;
        }
    }

}
