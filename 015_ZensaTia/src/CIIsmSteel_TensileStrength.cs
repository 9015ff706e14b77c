/*
 * Exposes the nullable tensile strength of a wrapped steel material as an INullableDouble. Reads,
 * writes and clears go directly to the IIsmSteel.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteel_TensileStrength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteel mOriginal; 
 
        public CIIsmSteel_TensileStrength(Bentley.Structural.Ism.Api_5_0.IIsmSteel Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // Reading an unset strength throws a System.Exception, so test HasValue first. Clear writes
   // null rather than zero to the steel.
   if (mOriginal.TensileStrength.HasValue)
   return mOriginal.TensileStrength.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.TensileStrength = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.TensileStrength.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.TensileStrength = null;
        }
    }
}
