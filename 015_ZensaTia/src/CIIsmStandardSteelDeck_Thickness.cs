/*
 * Exposes the nullable thickness of a standard steel deck as an INullableDouble. Every member
 * works directly on the wrapped deck.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmStandardSteelDeck_Thickness : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck mOriginal; 
 
        public CIIsmStandardSteelDeck_Thickness(Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset thickness throws on read, so test HasValue first. Unlike CIIsmSteelDeck_Thickness,
   // this wrapper lets the thickness be written and cleared to null.
   if (mOriginal.Thickness.HasValue)
   return mOriginal.Thickness.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.Thickness = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.Thickness.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.Thickness = null;
        }
    }
}
