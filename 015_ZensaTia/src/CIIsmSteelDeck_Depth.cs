/*
 * Exposes the depth of a steel deck as a read-only INullableDouble that reads straight from the
 * wrapped IIsmSteelDeck.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteelDeck_Depth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck mOriginal; 
 
        public CIIsmSteelDeck_Depth(Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset depth throws on read, so HasValue is checked first.
   if (mOriginal.Depth.HasValue)
   return mOriginal.Depth.Value;
else
   throw new System.Exception("Doesn't have value");
}
// The setter and Clear both throw "It's readonly". Unlike the standard steel deck depth wrapper,
// this one cannot write the depth.
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.Depth.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
