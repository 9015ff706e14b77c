/*
 * Wraps the nullable EndHook of an IIsmConcentratedSurfaceRebar as an INullableIsmRebarHook,
 * forwarding get, set, HasValue and Clear to the rebar itself.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcentratedSurfaceRebar_EndHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

        public CIIsmConcentratedSurfaceRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public IsmRebarHook Value
        {
            get
            {
                if (mOriginal.EndHook != null)
                {
                    return mOriginal.EndHook.Value;
                }
                {
                    // The rebar's EndHook is null here, and Value has no default to fall back on,
                    // so callers must test HasValue first.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.EndHook = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.EndHook != null);
            }
        }

        public void Clear()
        {
            mOriginal.EndHook = null;
        }
    }

}
