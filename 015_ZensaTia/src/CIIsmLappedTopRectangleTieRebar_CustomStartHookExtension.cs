/*
 * Wraps the nullable CustomStartHookExtension of an IIsmLappedTopRectangleTieRebar as a
 * WellaNor.INullableDouble. Each member acts directly on the wrapped object, so changes made
 * through other references are seen at once.
 */
using System;

namespace ZensaTia
{
    class CIIsmLappedTopRectangleTieRebar_CustomStartHookExtension : WellaNor.INullableDouble
    {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Reading while the value is unset throws rather than returning 0, so check
                // HasValue first.
                if (mOriginal.CustomStartHookExtension.HasValue)
                {
                    return mOriginal.CustomStartHookExtension.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            // The double goes through without a range check.
            set
            {
                mOriginal.CustomStartHookExtension = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.CustomStartHookExtension.HasValue;
            }
        }
        public void Clear()
        {
            mOriginal.CustomStartHookExtension = null;
        }
    }
}
