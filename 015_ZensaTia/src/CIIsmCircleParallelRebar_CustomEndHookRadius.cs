/*
 * Lets callers read, assign and clear the nullable CustomEndHookRadius of a circle parallel rebar
 * through INullableDouble. Each call is forwarded to the wrapped rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_CustomEndHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // Reading an empty radius throws, so guard reads with HasValue.
                if (mOriginal.CustomEndHookRadius.HasValue) {
                    return mOriginal.CustomEndHookRadius.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                // Any double is passed on unchecked. This wrapper does no range test on the
                // radius.
                mOriginal.CustomEndHookRadius = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.CustomEndHookRadius.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.CustomEndHookRadius = null;
        }
    }
}
