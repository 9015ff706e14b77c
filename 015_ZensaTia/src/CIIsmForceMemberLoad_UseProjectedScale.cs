/*
 * Exposes the nullable UseProjectedScale flag of an IIsmForceMemberLoad as an INullableBool and
 * forwards each read and write to that object.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmForceMemberLoad_UseProjectedScale : WellaNor.INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad mOriginal;
        public CIIsmForceMemberLoad_UseProjectedScale(Bentley.Structural.Ism.Api_5_0.IIsmForceMemberLoad Original)
        {
            this.mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                // Three states are kept apart here: true, false and unset, and the unset state
                // throws instead of reading as false.
                var value = mOriginal.UseProjectedScale;
                if(value.HasValue){
                    return mOriginal.UseProjectedScale.Value;
                }
                else
                {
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
            get { return mOriginal.UseProjectedScale.HasValue; }
        }

        public void Clear()
        {
            // Returns the flag to its unset state.
            mOriginal.UseProjectedScale = null;
        }
    }
}
