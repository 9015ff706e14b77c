/*
 * Presents the nullable Use of a circle parallel rebar, of type IsmRebarUse, as an
 * INullableIsmRebarUse. It reads, writes and clears that value on the rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_Use : INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public IsmRebarUse Value {
            get {
                // Reading with no Use set throws, so callers test HasValue before Value.
                if (mOriginal.Use.HasValue) {
                    return mOriginal.Use.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.Use = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.Use.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.Use = null;
        }
    }
}
