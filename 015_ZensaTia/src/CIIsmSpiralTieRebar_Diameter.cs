/*
 * Exposes the nullable diameter of a wrapped spiral tie rebar as an INullableDouble. Every read,
 * write and clear goes directly to that rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSpiralTieRebar_Diameter : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal; 
 
        public CIIsmSpiralTieRebar_Diameter(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset diameter makes the getter throw a System.Exception, so HasValue is the guard to test
   // first. Clear writes null back to the rebar rather than a zero.
   if (mOriginal.Diameter.HasValue)
   return mOriginal.Diameter.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.Diameter = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.Diameter.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.Diameter = null;
        }
    }
}
