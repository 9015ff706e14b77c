/*
 * Wraps the AutoGroupBarWeight of a circle tie rebar as a read-only INullableDouble. It queries
 * the rebar on each access and caches nothing.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleTieRebar_AutoGroupBarWeight : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.AutoGroupBarWeight.HasValue) {
                    return mOriginal.AutoGroupBarWeight.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            // Any assignment, zero included, is rejected with an Exception, and the rebar is left
            // as it was.
            set {
                throw new Exception("It's readonly");
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.AutoGroupBarWeight.HasValue;
            }
        }

        public  void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
