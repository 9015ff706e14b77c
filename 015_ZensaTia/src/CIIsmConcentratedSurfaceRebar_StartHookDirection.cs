/*
 * Lets callers treat the nullable StartHookDirection of an IIsmConcentratedSurfaceRebar as an
 * INullableDouble. HasValue mirrors a null test on that property, and Clear writes null back.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcentratedSurfaceRebar_StartHookDirection : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

        public CIIsmConcentratedSurfaceRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.StartHookDirection != null)
                {
                    // A set direction returns immediately, so the block below runs only for null.
                    return mOriginal.StartHookDirection.Value;
                }
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Writing the double makes it a present value on the rebar.
                mOriginal.StartHookDirection = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.StartHookDirection != null);
            }
        }

        public void Clear()
        {
            mOriginal.StartHookDirection = null;
        }
    }

}
