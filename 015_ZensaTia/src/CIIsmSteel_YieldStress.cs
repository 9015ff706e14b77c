/*
 * Exposes the nullable yield stress of a wrapped steel material as an INullableDouble. Each member
 * acts directly on the IIsmSteel.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteel_YieldStress : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteel mOriginal; 
 
        public CIIsmSteel_YieldStress(Bentley.Structural.Ism.Api_5_0.IIsmSteel Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset yield stress makes the getter throw instead of returning zero, so test HasValue
   // first. Clear stores null on the steel.
   if (mOriginal.YieldStress.HasValue)
   return mOriginal.YieldStress.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.YieldStress = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.YieldStress.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.YieldStress = null;
        }
    }
}
