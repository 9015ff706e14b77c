/*
 * Adapts the nullable CustomStartHookRadius of an IIsmConcentratedSurfaceRebar to INullableDouble.
 * Each member acts on the wrapped rebar at call time, so edits made through either the rebar or
 * this wrapper are seen by both.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcentratedSurfaceRebar_CustomStartHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

        /// <summary>
        /// There is no null check here; a null Original fails only later, when a member touches
        /// mOriginal.
        /// </summary>
        public CIIsmConcentratedSurfaceRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.CustomStartHookRadius != null)
                {
                    return mOriginal.CustomStartHookRadius.Value;
                }
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookRadius = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.CustomStartHookRadius != null);
            }
        }

        public void Clear()
        {
            // Writing null is how the value becomes unset; after this, HasValue returns false.
            mOriginal.CustomStartHookRadius = null;
        }
    }

}
