/*
 * Exposes the nullable top horizontal width of a standard steel deck as an INullableDouble. Reads
 * and writes go straight to the property on IIsmStandardSteelDeck.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmStandardSteelDeck_TopHorizontalWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck mOriginal; 
 
        public CIIsmStandardSteelDeck_TopHorizontalWidth(Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset width makes the getter throw instead of giving zero, so HasValue is the guard to
   // use. Clear writes null back to the deck.
   if (mOriginal.TopHorizontalWidth.HasValue)
   return mOriginal.TopHorizontalWidth.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.TopHorizontalWidth = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.TopHorizontalWidth.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.TopHorizontalWidth = null;
        }
    }
}
