/*
 * Adapts the nullable Width of an IIsmGridParallelRebar to WellaNor.INullableDouble, with Value,
 * HasValue and Clear each acting straight on the wrapped object.
 */
using System;

namespace ZensaTia
{
    class CIIsmGridParallelRebar_Width : WellaNor.INullableDouble
    {
        Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;

        public CIIsmGridParallelRebar_Width(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Set to 0.3, Value returns 0.3; after Clear it throws, since HasValue turns
                // false.
                if (mOriginal.Width.HasValue)
                {
                    return mOriginal.Width.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            // No range check is made before passing the value on.
            set
            {
                mOriginal.Width = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.Width.HasValue;
            }
        }
        public void Clear()
        {
            mOriginal.Width = null;
        }
    }
}
