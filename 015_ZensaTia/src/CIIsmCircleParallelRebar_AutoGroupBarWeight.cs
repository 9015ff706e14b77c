/*
 * Exposes the AutoGroupBarWeight of a circle parallel rebar as an INullableDouble that can only be
 * read. HasValue and the getter forward to the rebar, and the other members throw.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_AutoGroupBarWeight : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_AutoGroupBarWeight(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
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
            // Assigning any number, zero included, throws, and nothing reaches the rebar.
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
