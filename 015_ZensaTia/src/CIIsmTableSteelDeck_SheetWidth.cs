/*
 * Read-only INullableDouble view of a table steel deck's SheetWidth; nothing is cached, so each
 * call sees the current library value.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelDeck_SheetWidth : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck mOriginal;

        public CIIsmTableSteelDeck_SheetWidth(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                double? lValue = mOriginal.SheetWidth;
                // SheetWidth is read a second time to return it; if it is null, the getter throws
                // instead.
                if (lValue.HasValue)
                    return mOriginal.SheetWidth.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // Setting Value and calling Clear both throw, so this view cannot change the deck.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.SheetWidth.HasValue;
            }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }

}
