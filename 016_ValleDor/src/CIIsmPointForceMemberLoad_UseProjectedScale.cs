/*
 * Turns the optional UseProjectedScale flag, read through the IIsmForceMemberLoad view of a
 * wrapped IIsmPointForceMemberLoad, into Value, HasValue and Clear.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPointForceMemberLoad_UseProjectedScale : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPointForceMemberLoad mOriginal;

        public CIIsmPointForceMemberLoad_UseProjectedScale(Bentley.Structural.Ism.Api_7_0.IIsmPointForceMemberLoad Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                // The flag has three states, and only the unset state fails this check and leads
                // to the throw.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmForceMemberLoad)mOriginal).UseProjectedScale.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmForceMemberLoad)mOriginal).UseProjectedScale.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            // Writing false records a present value; making HasValue false again needs Clear.
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmForceMemberLoad)mOriginal).UseProjectedScale = new System.Nullable<bool>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmForceMemberLoad)mOriginal).UseProjectedScale.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmForceMemberLoad)mOriginal).UseProjectedScale = null;
        }
    }
}
