/*
 * Exposes the AutoBarCount of an IIsmLappedTopRectangleTieRebar through WellaNor.INullableInt for
 * reading only. Every get goes straight to the wrapped object.
 */
using System;

namespace ZensaTia
{
    class CIIsmLappedTopRectangleTieRebar_AutoBarCount : WellaNor.INullableInt
    {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                // When the count is unset, the getter throws instead of returning 0, so test
                // HasValue first.
                if (mOriginal.AutoBarCount.HasValue)
                {
                    return mOriginal.AutoBarCount.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            // Writes are refused: this setter and Clear each throw on every call.
            set
            {
                throw new Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.AutoBarCount.HasValue;
            }
        }
        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
