/*
 * Exposes the coverage width of a standard steel deck, read through its IIsmSteelDeck interface,
 * as a read-only INullableDouble.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmStandardSteelDeck_CoverageWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck mOriginal; 
 
        public CIIsmStandardSteelDeck_CoverageWidth(Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // Reading Value when the width is unset throws a System.Exception, so callers check HasValue
   // first.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).CoverageWidth.HasValue)
   return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).CoverageWidth.Value;
else
   throw new System.Exception("Doesn't have value");
}
// The setter and Clear both throw "It's readonly", so this wrapper can only report the coverage
// width and never change or empty it.
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).CoverageWidth.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
