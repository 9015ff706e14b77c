/*
 * Read-only INullableDouble over a table steel deck's Thickness, taken from the library object at
 * each access.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelDeck_Thickness : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck mOriginal;

        public CIIsmTableSteelDeck_Thickness(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                double? lValue = mOriginal.Thickness;
                // No value means an Exception, not a default; HasValue below is the test that does
                // not throw.
                if (lValue.HasValue)
                    return mOriginal.Thickness.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // The setter and Clear both throw "It's readonly", so this view never changes the
                // deck.
                throw new Exception("It's readonly");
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
            throw new Exception("It's readonly");
        }
    }

}
