/*
 * Adapts the nullable CustomEndHookExtension of an IIsmLappedTopRectangleTieRebar to
 * WellaNor.INullableDouble. Every get, set and clear is forwarded to the wrapped object, which is
 * the class's only state.
 */
using System;

namespace ZensaTia
{
    class CIIsmLappedTopRectangleTieRebar_CustomEndHookExtension : WellaNor.INullableDouble
    {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // The getter throws while the value is unset. For example, after Value = 1.5 it
                // returns 1.5, and after Clear HasValue is false again.
                if (mOriginal.CustomEndHookExtension.HasValue)
                {
                    return mOriginal.CustomEndHookExtension.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            // No range check is made.
            set
            {
                mOriginal.CustomEndHookExtension = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.CustomEndHookExtension.HasValue;
            }
        }
        public void Clear()
        {
            mOriginal.CustomEndHookExtension = null;
        }
    }
}
