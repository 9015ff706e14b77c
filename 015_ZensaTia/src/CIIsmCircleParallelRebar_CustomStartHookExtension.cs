/*
 * Maps the nullable CustomStartHookExtension of a circle parallel rebar onto INullableDouble. The
 * getter unwraps it, the setter assigns it, and Clear sets it to null.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleParallelRebar_CustomStartHookExtension : INullableDouble
    {
        /// <summary>
        /// Every member dereferences this reference, so it must be non-null for the wrapper to be
        /// usable.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar mOriginal;
        public CIIsmCircleParallelRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // With no value, the getter throws rather than yielding zero.
                if (mOriginal.CustomStartHookExtension.HasValue) {
                    return mOriginal.CustomStartHookExtension.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.CustomStartHookExtension = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.CustomStartHookExtension.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.CustomStartHookExtension = null;
        }
    }
}
