/*
 * Reads the nullable AutoDetailedLength of a circle tie rebar through INullableDouble, with no way
 * to change it: assignment and Clear throw.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleTieRebar_AutoDetailedLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_AutoDetailedLength(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // An empty value makes the getter throw a plain Exception. Callers test HasValue
                // before Value to avoid it.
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
