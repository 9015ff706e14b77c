/*
 * Exposes an IIsmStandardSteelDeck's DeckKind, read through its IIsmSteelDeck view, as a nullable
 * ZensaTia.IsmSteelDeckKind; setting and clearing both throw.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmStandardSteelDeck_DeckKind : ZensaTia.INullableIsmSteelDeckKind
    {
        private IIsmStandardSteelDeck mOriginal; 
 
        public CIIsmStandardSteelDeck_DeckKind(IIsmStandardSteelDeck Original) {
            mOriginal = Original;
        }
 
        public ZensaTia.IsmSteelDeckKind Value
        {

get{
   if (((IIsmSteelDeck)mOriginal).DeckKind.HasValue)
   return (ZensaTia.IsmSteelDeckKind)((IIsmSteelDeck)mOriginal).DeckKind.Value;
else
   throw new System.Exception("Doesn't have value");
}
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return ((IIsmSteelDeck)mOriginal).DeckKind.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
