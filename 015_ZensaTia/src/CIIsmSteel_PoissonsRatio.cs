/*
 * Exposes the nullable Poisson's ratio of a wrapped steel material as an INullableDouble. Every
 * member goes straight to the IIsmSteel.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteel_PoissonsRatio : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteel mOriginal; 
 
        public CIIsmSteel_PoissonsRatio(Bentley.Structural.Ism.Api_5_0.IIsmSteel Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset ratio makes this getter throw instead of returning zero, so HasValue is the guard to
   // check. Clear stores null on the steel.
   if (mOriginal.PoissonsRatio.HasValue)
   return mOriginal.PoissonsRatio.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.PoissonsRatio = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.PoissonsRatio.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.PoissonsRatio = null;
        }
    }
}
