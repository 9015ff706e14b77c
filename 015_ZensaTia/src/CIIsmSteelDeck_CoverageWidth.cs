/*
 * Exposes the coverage width of a steel deck as a read-only INullableDouble that reads straight
 * from the wrapped IIsmSteelDeck.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteelDeck_CoverageWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck mOriginal; 
 
        public CIIsmSteelDeck_CoverageWidth(Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset width throws on read, so check HasValue first.
   if (mOriginal.CoverageWidth.HasValue)
   return mOriginal.CoverageWidth.Value;
else
   throw new System.Exception("Doesn't have value");
}
// Both this setter and Clear throw "It's readonly", so callers can only read the coverage width
// through this wrapper.
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.CoverageWidth.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
