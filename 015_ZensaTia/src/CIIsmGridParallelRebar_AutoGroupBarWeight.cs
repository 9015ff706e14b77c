/*
 * Exposes the AutoGroupBarWeight of an IIsmGridParallelRebar as a read-only INullableDouble: the
 * value can be tested and read, but every write or clear throws.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridParallelRebar_AutoGroupBarWeight : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;
        public CIIsmGridParallelRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // A stored 7.5 reads back as 7.5; an unset weight throws.
                var value = mOriginal.AutoGroupBarWeight;
                if(value.HasValue){
                    return mOriginal.AutoGroupBarWeight.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Rejects assignment with an Exception and leaves the weight unchanged.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get { return mOriginal.AutoGroupBarWeight.HasValue; }
        }

        public void Clear()
        {
            // Throws instead of setting the weight to null.
            throw new Exception("It's readonly");
        }
    }
}
