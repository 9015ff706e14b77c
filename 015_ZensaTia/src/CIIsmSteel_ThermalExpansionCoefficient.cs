/*
 * Exposes the nullable thermal expansion coefficient of a wrapped steel material as an
 * INullableDouble. Every read, write and clear passes straight to the IIsmSteel, with no local
 * copy.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteel_ThermalExpansionCoefficient : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteel mOriginal; 
 
        public CIIsmSteel_ThermalExpansionCoefficient(Bentley.Structural.Ism.Api_5_0.IIsmSteel Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset coefficient throws on read rather than reading as zero, so callers check HasValue
   // before Value. Clear writes null back to the steel.
   if (mOriginal.ThermalExpansionCoefficient.HasValue)
   return mOriginal.ThermalExpansionCoefficient.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.ThermalExpansionCoefficient = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.ThermalExpansionCoefficient.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.ThermalExpansionCoefficient = null;
        }
    }
}
