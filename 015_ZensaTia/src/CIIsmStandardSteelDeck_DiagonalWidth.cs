/*
 * Exposes the nullable diagonal width of a standard steel deck as an INullableDouble. Each member
 * works directly on the wrapped IIsmStandardSteelDeck.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmStandardSteelDeck_DiagonalWidth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck mOriginal; 
 
        public CIIsmStandardSteelDeck_DiagonalWidth(Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // When the width is unset, the getter throws a System.Exception instead of returning zero, so
   // callers test HasValue first. Clear stores null on the deck.
   if (mOriginal.DiagonalWidth.HasValue)
   return mOriginal.DiagonalWidth.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.DiagonalWidth = value;
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.DiagonalWidth.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.DiagonalWidth = null;
        }
    }
}
