/*
 * Exposes the nullable Use of an IIsmGridParallelRebar as an INullableIsmRebarUse, forwarding each
 * read, write and clear of the IsmRebarUse value to the wrapped object.
 */
using System;

namespace ZensaTia
{
    class CIIsmGridParallelRebar_Use : INullableIsmRebarUse
    {
        Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;

        public CIIsmGridParallelRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            mOriginal = Original;
        }
        public IsmRebarUse Value
        {
            get
            {
                // Reading Value while Use is unset throws, so callers test HasValue first. Clear
                // puts the property back into that unset state.
                if (mOriginal.Use.HasValue)
                {
                    return mOriginal.Use.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Use = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.Use.HasValue;
            }
        }
        public void Clear()
        {
            mOriginal.Use = null;
        }
    }
}
