/*
 * Gives INullableDouble access to the nullable StaggerLength of an IIsmConcentratedSurfaceRebar,
 * and every call goes straight to the wrapped rebar.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcentratedSurfaceRebar_StaggerLength : INullableDouble
    {
        /// <summary>
        /// This is the only state, set once by the constructor, so wrappers over the same rebar see
        /// each other's changes.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar mOriginal;

        public CIIsmConcentratedSurfaceRebar_StaggerLength(Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.StaggerLength != null)
                {
                    return mOriginal.StaggerLength.Value;
                }
                {
                    // Thrown when StaggerLength is null; test HasValue first.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.StaggerLength = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.StaggerLength != null);
            }
        }

        public void Clear()
        {
            mOriginal.StaggerLength = null;
        }
    }

}
