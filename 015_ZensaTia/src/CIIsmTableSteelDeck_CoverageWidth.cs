/*
 * Read-only nullable-double view of a table steel deck's CoverageWidth. HasValue reports whether
 * the library value is set, Value returns it or throws, and both writes throw.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmTableSteelDeck_CoverageWidth : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck mOriginal;

        public CIIsmTableSteelDeck_CoverageWidth(Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // The library property is read twice, once to test and once to return; when it is
                // unset an Exception is thrown rather than a default such as 0.
                double? lValue = mOriginal.CoverageWidth;
                if (lValue.HasValue)
                    return mOriginal.CoverageWidth.Value;
                else
                    throw new Exception("Doesn't have value");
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
                return mOriginal.CoverageWidth.HasValue;
            }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }

}
