/*
 * Exposes the nullable Priority of an IIsmFeatureAddition through INullableInt so callers can
 * check, read, set and clear it; every call is forwarded to the wrapped object.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmFeatureAddition_Priority : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition mOriginal;
        public CIIsmFeatureAddition_Priority(Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition Original)
        {
            this.mOriginal = Original;
        }

        public int Value
        {
            get
            {
                // An unset priority throws instead of reading as 0.
                var value = mOriginal.Priority;
                if(value.HasValue){
                    return mOriginal.Priority.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Priority = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.Priority.HasValue; }
        }

        public void Clear()
        {
            // Setting the priority to null removes it, so a later read of Value throws.
            mOriginal.Priority = null;
        }
    }
}
