/*
 * Exposes the nullable MinimumExtent of one cartesian grid line as an INullableDouble. The field
 * is the only state, and every member reads or writes that grid line directly.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCartesianGridLine_MinimumExtent : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine mOriginal;
        public CIIsmCartesianGridLine_MinimumExtent(Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // An empty extent makes the getter throw a plain Exception, so callers should test
                // HasValue before reading Value.
                if (mOriginal.MinimumExtent.HasValue) {
                    return mOriginal.MinimumExtent.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            set {
                mOriginal.MinimumExtent = value;
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.MinimumExtent.HasValue;
            }
        }

        public  void Clear()
        {
            mOriginal.MinimumExtent = null;
        }
    }
}
