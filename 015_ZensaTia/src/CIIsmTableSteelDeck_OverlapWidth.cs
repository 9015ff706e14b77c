/*
 * Exposes a table steel deck's OverlapWidth as a read-only INullableDouble that reads the library
 * object afresh on every call.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelDeck_OverlapWidth : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck mOriginal;

        public CIIsmTableSteelDeck_OverlapWidth(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                double? lValue = mOriginal.OverlapWidth;
                // An unset width throws an Exception rather than giving 0 or NaN, so check
                // HasValue before reading Value.
                if (lValue.HasValue)
                    return mOriginal.OverlapWidth.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // Writes are refused, and Clear below throws the same message.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.OverlapWidth.HasValue;
            }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }

}
