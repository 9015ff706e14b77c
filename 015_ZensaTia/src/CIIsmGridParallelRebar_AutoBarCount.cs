/*
 * Gives a read-only INullableInt view of the AutoBarCount of an IIsmGridParallelRebar: HasValue
 * and Value read the property, while setting it or calling Clear throws.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridParallelRebar_AutoBarCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;
        public CIIsmGridParallelRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public int Value
        {
            get
            {
                // A count of 12 returns 12; an unset count throws.
                var value = mOriginal.AutoBarCount;
                if(value.HasValue){
                    return mOriginal.AutoBarCount.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Assignment is refused with an Exception, and the wrapped object is left
                // untouched.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get { return mOriginal.AutoBarCount.HasValue; }
        }

        public void Clear()
        {
            // Clearing is refused as well, so the count stays as the rebar object holds it.
            throw new Exception("It's readonly");
        }
    }
}
