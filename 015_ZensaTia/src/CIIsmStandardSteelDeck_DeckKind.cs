/*
 * Exposes the deck kind of a standard steel deck as a read-only nullable IsmSteelDeckKind for
 * ZensaTia.INullableIsmSteelDeckKind. The value is read through the deck's IIsmSteelDeck
 * interface.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmStandardSteelDeck_DeckKind : ZensaTia.INullableIsmSteelDeckKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck mOriginal; 
 
        public CIIsmStandardSteelDeck_DeckKind(Bentley.Structural.Ism.Api_5_0.IIsmStandardSteelDeck Original) {
            mOriginal = Original;
        }
 
        public global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind Value
        {

get{
   // An unset kind throws on read instead of returning a default enum member, so test HasValue
   // first.
   if (((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).DeckKind.HasValue)
   return (global::Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind)((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).DeckKind.Value;
else
   throw new System.Exception("Doesn't have value");
}
// Writing Value or calling Clear throws "It's readonly". Through this wrapper the kind can be
// inspected but never assigned or removed.
set{throw new System.Exception("It's readonly");
}
}
 
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck)mOriginal).DeckKind.HasValue;
            }
        }

        public void Clear()
        {
            throw new System.Exception("It's readonly");
        }
    }
}
