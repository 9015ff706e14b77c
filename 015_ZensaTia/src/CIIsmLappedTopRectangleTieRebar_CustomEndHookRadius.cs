/*
 * Exposes the nullable CustomEndHookRadius of an IIsmLappedTopRectangleTieRebar as a
 * WellaNor.INullableDouble, reading and writing the wrapped object directly rather than keeping a
 * copy.
 */
using System;

namespace ZensaTia
{
    class CIIsmLappedTopRectangleTieRebar_CustomEndHookRadius : WellaNor.INullableDouble
    {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // A missing radius raises a plain Exception here, so callers test HasValue before
                // reading Value.
                if (mOriginal.CustomEndHookRadius.HasValue)
                {
                    return mOriginal.CustomEndHookRadius.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomEndHookRadius = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.CustomEndHookRadius.HasValue;
            }
        }
        /// <summary>
        /// Clear writes null, returning the property to the state in which HasValue is false.
        /// </summary>
        public void Clear()
        {
            mOriginal.CustomEndHookRadius = null;
        }
    }
}
