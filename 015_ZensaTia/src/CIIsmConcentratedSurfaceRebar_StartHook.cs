/*
 * Maps the nullable StartHook of an IIsmConcentratedSurfaceRebar onto INullableIsmRebarHook.
 * Reads, writes and clears act on the rebar directly, so the wrapper never holds a stale value.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcentratedSurfaceRebar_StartHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

        public CIIsmConcentratedSurfaceRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public IsmRebarHook Value
        {
            get
            {
                if (mOriginal.StartHook != null)
                {
                    return mOriginal.StartHook.Value;
                }
                {
                    // Reached only when StartHook is null, because a set value returns above; the
                    // message matches the one the sibling wrappers use.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.StartHook = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.StartHook != null);
            }
        }

        public void Clear()
        {
            mOriginal.StartHook = null;
        }
    }

}
