/*
 * Presents the SpaceCount of an IIsmLappedTopRectangleTieRebar as a read-only
 * WellaNor.INullableInt. It queries the wrapped object on each read, so no stale copy is kept.
 */
using System;

namespace ZensaTia
{
    class CIIsmLappedTopRectangleTieRebar_SpaceCount : WellaNor.INullableInt
    {
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mOriginal;

        public CIIsmLappedTopRectangleTieRebar_SpaceCount(Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar Original)
        {
            mOriginal = Original;
        }
        public int Value
        {
            get
            {
                // An unset count makes this getter throw instead of returning 0, so check HasValue
                // first.
                if (mOriginal.SpaceCount.HasValue)
                {
                    return mOriginal.SpaceCount.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            // This setter and Clear always throw, so the count can't be changed here.
            set
            {
                throw new Exception("It's readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return mOriginal.SpaceCount.HasValue;
            }
        }
        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
