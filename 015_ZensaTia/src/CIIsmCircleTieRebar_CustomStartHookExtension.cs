/*
 * Adapts the nullable CustomStartHookExtension of a circle tie rebar to INullableDouble. The
 * getter unwraps it, the setter assigns it, and Clear stores null.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleTieRebar_CustomStartHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // The getter throws a plain Exception when no extension is set, so callers check
                // HasValue first.
                if (mOriginal.CustomStartHookExtension.HasValue) {
                    return mOriginal.CustomStartHookExtension.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.CustomStartHookExtension = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.CustomStartHookExtension.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.CustomStartHookExtension = null;
        }
    }
}
