/*
 * Wraps the nullable Depth of an IIsmGridParallelRebar as a WellaNor.INullableDouble, passing
 * reads, writes and clears straight to the wrapped object.
 */
using System;

namespace ZensaTia
{
    class CIIsmGridParallelRebar_Depth : WellaNor.INullableDouble
    {
        Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;

        public CIIsmGridParallelRebar_Depth(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // An unset Depth makes this getter throw rather than return 0, so test HasValue
                // first.
                if (mOriginal.Depth.HasValue)
                {
                    return mOriginal.Depth.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Depth = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.Depth.HasValue;
            }
        }
        /// <summary>
        /// Assigning null here makes HasValue false.
        /// </summary>
        public void Clear()
        {
            mOriginal.Depth = null;
        }
    }
}
