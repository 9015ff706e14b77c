/*
 * Wraps the nullable EndHookDirection of an IIsmLappedTopRectangleTieRebar as a
 * WellaNor.INullableDouble. The value is handled as a double, and every get, set and clear is
 * forwarded to the wrapped object.
 */
using System;

namespace ZensaTia
{
    class CIIsmLappedTopRectangleTieRebar_EndHookDirection : WellaNor.INullableDouble
    {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Reading an unset direction throws rather than returning 0, so test HasValue
                // first.
                if (mOriginal.EndHookDirection.HasValue)
                {
                    return mOriginal.EndHookDirection.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            // No range check is made here.
            set
            {
                mOriginal.EndHookDirection = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.EndHookDirection.HasValue;
            }
        }
        public void Clear()
        {
            mOriginal.EndHookDirection = null;
        }
    }
}
