/*
 * Gives INullableDouble access to the CustomStartHookRadius of a circle parallel rebar, with no
 * local copy. HasValue, Value and Clear all act on the rebar itself.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_CustomStartHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // An unset radius throws a plain Exception on read, so callers check HasValue
                // before Value.
                if (mOriginal.CustomStartHookRadius.HasValue) {
                    return mOriginal.CustomStartHookRadius.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                // The setter hands the number on as is, with no range check.
                mOriginal.CustomStartHookRadius = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.CustomStartHookRadius.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.CustomStartHookRadius = null;
        }
    }
}
