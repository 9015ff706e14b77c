/*
 * Wraps the optional Use of an IIsmFeatureAddition as an INullableIsmFeatureAdditionUse and stores
 * and reads IsmFeatureAdditionUse values on that object only.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmFeatureAddition_Use : INullableIsmFeatureAdditionUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition mOriginal;
        public CIIsmFeatureAddition_Use(Bentley.Structural.Ism.Api_5_0.IIsmFeatureAddition Original)
        {
            this.mOriginal = Original;
        }

        public IsmFeatureAdditionUse Value
        {
            get
            {
                // Returns the stored use when present; otherwise it throws, so test HasValue first
                // to avoid the exception.
                var value = mOriginal.Use;
                if(value.HasValue){
                    return mOriginal.Use.Value;
                }
                else
                {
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
            get { return mOriginal.Use.HasValue; }
        }

        public void Clear()
        {
            // After Clear, HasValue reports false.
            mOriginal.Use = null;
        }
    }
}
