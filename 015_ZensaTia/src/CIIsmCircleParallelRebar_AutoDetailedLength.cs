/*
 * Reads the nullable AutoDetailedLength of a circle parallel rebar through INullableDouble. The
 * wrapper offers no write path, because both the setter and Clear throw.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_AutoDetailedLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // An absent length is reported by throwing rather than by a sentinel value, so
                // test HasValue before reading.
                if (mOriginal.AutoDetailedLength.HasValue) {
                    return mOriginal.AutoDetailedLength.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                throw new Exception("It's readonly");
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.AutoDetailedLength.HasValue;
            }
        }

        public  void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
