/*
 * Exposes the AutoBarCount of a circle tie rebar as a read-only INullableInt. HasValue and the
 * getter forward to the rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleTieRebar_AutoBarCount : INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_AutoBarCount(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public int Value {
            get {
                // An unset count throws instead of reading as 0.
                if (mOriginal.AutoBarCount.HasValue) {
                    return mOriginal.AutoBarCount.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                // Assignment and Clear both throw, so generic writers must not target this
                // wrapper.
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
