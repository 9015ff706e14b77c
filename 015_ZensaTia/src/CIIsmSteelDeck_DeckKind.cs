/*
 * Exposes the deck kind of a steel deck as a read-only nullable IsmSteelDeckKind for
 * ZensaTia.INullableIsmSteelDeckKind, reading straight from the wrapped deck.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmSteelDeck_DeckKind : ZensaTia.INullableIsmSteelDeckKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck mOriginal; 
 
        public CIIsmSteelDeck_DeckKind(Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck Original) {
            mOriginal = Original;
        }
 
        public global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind Value
        {

get{
   // An unset kind makes this getter throw rather than pick a default enum member, so test
   // HasValue first.
   if (mOriginal.DeckKind.HasValue)
   return (global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind)mOriginal.DeckKind.Value;
else
   throw new System.Exception("Doesn't have value");
}
// Writing Value and calling Clear both throw "It's readonly", so the kind can be inspected here
// but never changed.
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return mOriginal.DeckKind.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
