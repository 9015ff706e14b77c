/*
 * Wraps the CustomEndHookExtension of a circle parallel rebar as an INullableDouble, so callers
 * can read, set or clear that nullable length. The rebar reference is the only state.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_CustomEndHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // Each getter call reads the rebar's property twice, once to test it and once to
                // fetch it, and throws a plain Exception when it is empty.
                if (mOriginal.CustomEndHookExtension.HasValue) {
                    return mOriginal.CustomEndHookExtension.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.CustomEndHookExtension = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.CustomEndHookExtension.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.CustomEndHookExtension = null;
        }
    }
}
