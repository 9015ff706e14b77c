/*
 * Read-only nullable view of a table steel deck's DeckKind, converting the library
 * IsmSteelDeckKind enum to this namespace's enum of the same name. Setting Value and calling Clear
 * both throw.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelDeck_DeckKind : INullableIsmSteelDeckKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck mOriginal;

        public CIIsmTableSteelDeck_DeckKind(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck Original)
        {
            mOriginal = Original;
        }

        public IsmSteelDeckKind Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmSteelDeckKind? lValue = mOriginal.DeckKind;
                // The cast keeps the underlying number, so both enums must number their members
                // alike; an unset kind throws instead of returning a default.
                if (lValue.HasValue)
                    return (IsmSteelDeckKind)mOriginal.DeckKind.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                throw new Exception("It's readonly");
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
            throw new Exception("It's readonly");
        }
    }

}
