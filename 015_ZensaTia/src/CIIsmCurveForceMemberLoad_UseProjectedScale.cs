/*
 * Presents the nullable boolean UseProjectedScale of an IIsmCurveForceMemberLoad as an
 * INullableBool, so the flag has three states: true, false or unset. Each member acts on the load
 * directly.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmCurveForceMemberLoad_UseProjectedScale : INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad mOriginal;

        public CIIsmCurveForceMemberLoad_UseProjectedScale(Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                if (mOriginal.UseProjectedScale != null)
                {
                    return mOriginal.UseProjectedScale.Value;
                }
                {
                    // Unset is not read as false; Value throws, so callers must check HasValue.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.UseProjectedScale = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.UseProjectedScale != null);
            }
        }

        public void Clear()
        {
            // Clearing returns the flag to unset rather than to false.
            mOriginal.UseProjectedScale = null;
        }
    }

}
