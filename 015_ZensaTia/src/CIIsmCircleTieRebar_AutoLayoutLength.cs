/*
 * Presents the AutoLayoutLength of a circle tie rebar as an INullableDouble that can be tested and
 * read but not set or cleared.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleTieRebar_AutoLayoutLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                // The getter throws when no length is present, so an empty length is never
                // reported as zero.
                if (mOriginal.AutoLayoutLength.HasValue) {
                    return mOriginal.AutoLayoutLength.Value;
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
                return mOriginal.AutoLayoutLength.HasValue;
            }
        }

        public  void Clear()
        {
            // Clear throws in the same way as the setter.
            throw new Exception("It's readonly");
        }
    }
}
