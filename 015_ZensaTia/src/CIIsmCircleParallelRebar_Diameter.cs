/*
 * Exposes the nullable Diameter of a circle parallel rebar as an INullableDouble. Reads, writes
 * and clears go directly to the rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_Diameter : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_Diameter(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // The getter throws on an unset diameter instead of returning zero, so test
                // HasValue first.
                if (mOriginal.Diameter.HasValue) {
                    return mOriginal.Diameter.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                // No check for zero or negative diameters is made here.
                mOriginal.Diameter = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.Diameter.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.Diameter = null;
        }
    }
}
