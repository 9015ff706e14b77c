/*
 * Presents the BarCount of a wrapped IIsmGridParallelRebar through WellaNor.INullableInt as
 * read-only. Each read goes straight to the wrapped object, so nothing is cached.
 */
using System;

namespace ZensaTia
{
    class CIIsmGridParallelRebar_BarCount : WellaNor.INullableInt
    {
        Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;

        public CIIsmGridParallelRebar_BarCount(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                // With BarCount unset, Value throws a plain Exception rather than returning 0, so
                // callers test HasValue first.
                if (mOriginal.BarCount.HasValue)
                {
                    return mOriginal.BarCount.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            // The setter and Clear both always throw, so BarCount can't be changed through this
            // wrapper.
            set
            {
                throw new Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.BarCount.HasValue;
            }
        }
        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
