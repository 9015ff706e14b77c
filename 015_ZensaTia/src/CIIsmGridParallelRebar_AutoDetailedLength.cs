/*
 * Offers read-only INullableDouble access to the AutoDetailedLength of an IIsmGridParallelRebar;
 * only HasValue and the Value getter touch the wrapped object.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridParallelRebar_AutoDetailedLength : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;
        public CIIsmGridParallelRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // Returns the stored length when present; a null length throws rather than reading
                // as 0.
                var value = mOriginal.AutoDetailedLength;
                if(value.HasValue){
                    return mOriginal.AutoDetailedLength.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Setting throws, so the length cannot be written through this adapter.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get { return mOriginal.AutoDetailedLength.HasValue; }
        }

        public void Clear()
        {
            // Clear also throws and does not set the property to null.
            throw new Exception("It's readonly");
        }
    }
}
