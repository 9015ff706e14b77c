/*
 * Presents the AutoLayoutLength of an IIsmLappedTopRectangleTieRebar as a WellaNor.INullableDouble
 * that can be read but not changed. Each read goes straight to the wrapped object.
 */
using System;

namespace ZensaTia
{
    class CIIsmLappedTopRectangleTieRebar_AutoLayoutLength : WellaNor.INullableDouble
    {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_AutoLayoutLength(Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // If the length is unset, this getter throws a plain Exception instead of
                // returning a default.
                if (mOriginal.AutoLayoutLength.HasValue)
                {
                    return mOriginal.AutoLayoutLength.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                throw new Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.AutoLayoutLength.HasValue;
            }
        }
        /// <summary>
        /// Clear always throws, matching the setter.
        /// </summary>
        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
