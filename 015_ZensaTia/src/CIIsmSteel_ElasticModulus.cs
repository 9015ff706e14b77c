/*
 * Exposes the nullable elastic modulus of a wrapped steel material as an INullableDouble. Reads,
 * writes and clears act directly on that IIsmSteel.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteel_ElasticModulus : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteel mOriginal; 
 
        public CIIsmSteel_ElasticModulus(Bentley.Structural.Ism.Api_5_0.IIsmSteel Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset modulus throws a System.Exception on read rather than giving zero, so callers test
   // HasValue first. Clear writes null back.
   if (mOriginal.ElasticModulus.HasValue)
   return mOriginal.ElasticModulus.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.ElasticModulus = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.ElasticModulus.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.ElasticModulus = null;
        }
    }
}
