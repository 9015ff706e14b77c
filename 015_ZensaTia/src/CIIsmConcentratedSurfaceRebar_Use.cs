/*
 * Wraps the nullable Use of an IIsmConcentratedSurfaceRebar as an INullableIsmRebarUse. Each read,
 * write and clear passes to the rebar, so this object keeps nothing but the reference.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcentratedSurfaceRebar_Use : INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

        public CIIsmConcentratedSurfaceRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public IsmRebarUse Value
        {
            get
            {
                if (mOriginal.Use != null)
                {
                    return mOriginal.Use.Value;
                }
                {
                    // With no value there is nothing to return, so Value throws instead; check
                    // HasValue first.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Use = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.Use != null);
            }
        }

        public void Clear()
        {
            mOriginal.Use = null;
        }
    }

}
