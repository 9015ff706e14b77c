/*
 * Adapts the nullable BarCount of a circle parallel rebar to INullableInt. Reading, assignment and
 * clearing are all passed through to that rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_BarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_BarCount(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public int Value {
            get {
                // With no count set, the getter throws instead of returning 0, so an empty count
                // stays distinct from zero bars.
                if (mOriginal.BarCount.HasValue) {
                    return mOriginal.BarCount.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.BarCount = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.BarCount.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.BarCount = null;
        }
    }
}
