/*
 * Presents the nullable EndHookDirection of an IIsmConcentratedSurfaceRebar as an INullableDouble.
 * Value, HasValue and Clear all read or write that one property on the wrapped rebar, so the
 * wrapper holds no state besides the reference.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcentratedSurfaceRebar_EndHookDirection : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

        public CIIsmConcentratedSurfaceRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.EndHookDirection != null)
                {
                    return mOriginal.EndHookDirection.Value;
                }
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Any double, including zero, marks the direction as set; through this wrapper,
                // only Clear makes it unset again.
                mOriginal.EndHookDirection = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.EndHookDirection != null);
            }
        }

        public void Clear()
        {
            mOriginal.EndHookDirection = null;
        }
    }

}
