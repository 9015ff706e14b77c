/*
 * Adapts the nullable LayerCount of an IIsmGridParallelRebar to WellaNor.INullableInt, forwarding
 * get, set and clear to the wrapped object with no cached copy.
 */
using System;

namespace ZensaTia
{
    class CIIsmGridParallelRebar_LayerCount : WellaNor.INullableInt
    {
        Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;

        public CIIsmGridParallelRebar_LayerCount(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                if (mOriginal.LayerCount.HasValue)
                {
                    return mOriginal.LayerCount.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            // The int is passed on as is, with no range check here, so 0 or a negative count
            // reaches the wrapped object.
            set
            {
                mOriginal.LayerCount = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.LayerCount.HasValue;
            }
        }
        /// <summary>
        /// Clear stores null.
        /// </summary>
        public void Clear()
        {
            mOriginal.LayerCount = null;
        }
    }
}
