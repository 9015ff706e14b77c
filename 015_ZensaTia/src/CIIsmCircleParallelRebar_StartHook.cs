/*
 * Wraps the nullable StartHook of a circle parallel rebar behind INullableIsmRebarHook, so generic
 * code can test, read, set or clear it on that rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_StartHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public IsmRebarHook Value {
            get {
                // An unset start hook throws a plain Exception on read instead of falling back to
                // a default hook.
                if (mOriginal.StartHook.HasValue) {
                    return mOriginal.StartHook.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.StartHook = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.StartHook.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.StartHook = null;
        }
    }
}
