/*
 * Presents the nullable IsMajor flag of an IIsmGridLine as an INullableBool and passes every
 * member to that object.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridLine_IsMajor : WellaNor.INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridLine mOriginal;
        public CIIsmGridLine_IsMajor(Bentley.Structural.Ism.Api_5_0.IIsmGridLine Original)
        {
            this.mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                // Returns true or false when the flag is set; a null flag throws instead of
                // falling back to a default.
                var value = mOriginal.IsMajor;
                if(value.HasValue){
                    return mOriginal.IsMajor.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.IsMajor = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.IsMajor.HasValue; }
        }

        public void Clear()
        {
            // Sets IsMajor back to null, so neither true nor false is reported.
            mOriginal.IsMajor = null;
        }
    }
}
