/*
 * Maps the nullable CustomEndHookExtension of a circle tie rebar onto INullableDouble. Every read,
 * assignment and clear goes straight to the wrapped tie rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleTieRebar_CustomEndHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // An empty extension makes the getter throw a plain Exception instead of returning
                // zero.
                if (mOriginal.CustomEndHookExtension.HasValue) {
                    return mOriginal.CustomEndHookExtension.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                // Values pass through with no range check.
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
