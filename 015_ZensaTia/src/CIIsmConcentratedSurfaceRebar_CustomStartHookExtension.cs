/*
 * Exposes the nullable CustomStartHookExtension of a wrapped IIsmConcentratedSurfaceRebar through
 * INullableDouble. Reads and writes go straight through to that object, so no value is cached
 * here. Callers should check HasValue before reading Value.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcentratedSurfaceRebar_CustomStartHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

        public CIIsmConcentratedSurfaceRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.CustomStartHookExtension != null)
                {
                    return mOriginal.CustomStartHookExtension.Value;
                }
                {
                    // Reached only when the property is null, because the branch above returns;
                    // reading Value while HasValue is false throws a plain Exception.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookExtension = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.CustomStartHookExtension != null);
            }
        }

        public void Clear()
        {
            mOriginal.CustomStartHookExtension = null;
        }
    }

}
