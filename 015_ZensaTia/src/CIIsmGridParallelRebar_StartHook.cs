/*
 * Wraps the nullable StartHook of an IIsmGridParallelRebar as an INullableIsmRebarHook. The class
 * holds only the wrapped reference, so every read or write acts on live state.
 */
using System;

namespace ZensaTia
{
    class CIIsmGridParallelRebar_StartHook : INullableIsmRebarHook
    {
        Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar mOriginal;

        public CIIsmGridParallelRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmGridParallelRebar Original)
        {
            mOriginal = Original;
        }
        public IsmRebarHook Value
        {
            get
            {
                // An unset hook raises a plain Exception here instead of returning a default
                // IsmRebarHook, so test HasValue first.
                if (mOriginal.StartHook.HasValue)
                {
                    return mOriginal.StartHook.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.StartHook = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.StartHook.HasValue;
            }
        }
        public void Clear()
        {
            mOriginal.StartHook = null;
        }
    }
}
