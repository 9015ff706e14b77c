/*
 * Read-only nullable-double view of a table steel deck's Depth; HasValue mirrors the library's
 * nullable, and any write is refused.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelDeck_Depth : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck mOriginal;

        public CIIsmTableSteelDeck_Depth(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                double? lValue = mOriginal.Depth;
                // With no value the getter throws, so callers test HasValue first; Clear and the
                // setter always throw "It's readonly".
                if (lValue.HasValue)
                    return mOriginal.Depth.Value;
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
                return mOriginal.Depth.HasValue;
            }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }

}
