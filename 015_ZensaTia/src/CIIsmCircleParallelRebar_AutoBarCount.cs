/*
 * Gives read-only INullableInt access to the AutoBarCount of a circle parallel rebar. Value and
 * HasValue read the rebar, while the setter and Clear always throw.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_AutoBarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public int Value {
            get {
                if (mOriginal.AutoBarCount.HasValue) {
                    return mOriginal.AutoBarCount.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            // Writing is refused with a plain Exception, so code that fills INullableInt values
            // generically will fail on this wrapper.
            set {
                throw new Exception("It's readonly");
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.AutoBarCount.HasValue;
            }
        }

        public  void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
