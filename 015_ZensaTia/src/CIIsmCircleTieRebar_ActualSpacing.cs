/*
 * Provides read-only INullableDouble access to the ActualSpacing of a circle tie rebar. HasValue
 * and the getter query the rebar, while the setter and Clear throw.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    internal class CIIsmCircleTieRebar_ActualSpacing : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar mOriginal;
        public CIIsmCircleTieRebar_ActualSpacing(Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value {
            get {
                if (mOriginal.ActualSpacing.HasValue) {
                    return mOriginal.ActualSpacing.Value;
                } else {
                    throw new Exception("Doesn't have value");
                }
            }
            // Both write paths throw the same plain Exception, so nothing is ever written to the
            // tie rebar.
            set {
                throw new Exception("It's readonly");
            }
        }

        public  bool HasValue {
            get {
                return mOriginal.ActualSpacing.HasValue;
            }
        }

        public  void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
