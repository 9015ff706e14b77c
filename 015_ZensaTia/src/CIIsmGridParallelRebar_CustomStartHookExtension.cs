/*
 * Exposes the nullable CustomStartHookExtension of an IIsmGridParallelRebar as a
 * WellaNor.INullableDouble. Each member reads or writes the wrapped object directly, so changes
 * made through other references show up at once.
 */
using System;

namespace ZensaTia
{
    class CIIsmGridParallelRebar_CustomStartHookExtension : WellaNor.INullableDouble
    {
        Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;

        public CIIsmGridParallelRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Set to 2.5, Value returns 2.5; after Clear, HasValue is false and this getter
                // throws instead of returning 0.
                if (mOriginal.CustomStartHookExtension.HasValue)
                {
                    return mOriginal.CustomStartHookExtension.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookExtension = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.CustomStartHookExtension.HasValue;
            }
        }
        public void Clear()
        {
            mOriginal.CustomStartHookExtension = null;
        }
    }
}
