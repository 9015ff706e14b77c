/*
 * Adapts the nullable EndHook of a circle parallel rebar, an IsmRebarHook value, to
 * INullableIsmRebarHook. Reads, writes and clears pass through to the rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_EndHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public IsmRebarHook Value {
            get {
                // Without a hook value the getter throws, so an absent hook is never mistaken for
                // any particular IsmRebarHook value.
                if (mOriginal.EndHook.HasValue) {
                    return mOriginal.EndHook.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.EndHook = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.EndHook.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.EndHook = null;
        }
    }
}
