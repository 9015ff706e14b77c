/*
 * Adapts the nullable BarsPerLayer of a wrapped IIsmGridParallelRebar to WellaNor.INullableInt,
 * passing every read, write and clear straight through with no cached copy.
 */
using System;

namespace ZensaTia
{
    class CIIsmGridParallelRebar_BarsPerLayer : WellaNor.INullableInt
    {
        Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;

        public CIIsmGridParallelRebar_BarsPerLayer(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                // An unset count throws instead of yielding a default, so test HasValue first.
                if (mOriginal.BarsPerLayer.HasValue)
                {
                    return mOriginal.BarsPerLayer.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.BarsPerLayer = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.BarsPerLayer.HasValue;
            }
        }
        /// <summary>
        /// Setting null makes HasValue false. For example, after Value = 4 and then Clear, reading
        /// Value throws.
        /// </summary>
        public void Clear()
        {
            mOriginal.BarsPerLayer = null;
        }
    }
}
