/*
 * Exposes the nullable depth of a standard steel deck as an INullableDouble. Reads, writes and
 * clears act directly on the wrapped deck.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmStandardSteelDeck_Depth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck mOriginal; 
 
        public CIIsmStandardSteelDeck_Depth(Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck Original) {
            mOriginal = Original;
        }
 
        public double Value
        {

get{
   // An unset depth throws rather than reading as zero, so check HasValue first. Unlike
   // CIIsmSteelDeck_Depth, this wrapper lets the depth be set and cleared.
   if (mOriginal.Depth.HasValue)
   return mOriginal.Depth.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{mOriginal.Depth = value;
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
            mOriginal.Depth = null;
        }
    }
}
