/*
 * Adapts the nullable MaximumExtent of a wrapped cartesian grid line to INullableDouble. Each
 * read, write and clear goes straight through to that grid line, and no copy of the value is kept
 * here.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCartesianGridLine_MaximumExtent : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        public CIIsmCartesianGridLine_MaximumExtent(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // Check HasValue first. Without a value the getter throws a plain Exception
                // instead of returning a default such as zero.
                if (mOriginal.MaximumExtent.HasValue) {
                    return mOriginal.MaximumExtent.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.MaximumExtent = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.MaximumExtent.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.MaximumExtent = null;
        }
    }
}
