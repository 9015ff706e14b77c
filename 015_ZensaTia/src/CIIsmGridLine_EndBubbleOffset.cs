/*
 * Adapts the nullable EndBubbleOffset of an IIsmGridLine to INullableDouble so callers can check,
 * read, set or clear it through that interface.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridLine_EndBubbleOffset : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridLine mOriginal;
        public CIIsmGridLine_EndBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmGridLine Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // A stored 0.0 is a real value and is returned; only a null offset throws.
                var value = mOriginal.EndBubbleOffset;
                if(value.HasValue){
                    return mOriginal.EndBubbleOffset.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // The double is stored as given, which makes the offset present.
                mOriginal.EndBubbleOffset = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.EndBubbleOffset.HasValue; }
        }

        public void Clear()
        {
            // Clears the offset by storing null.
            mOriginal.EndBubbleOffset = null;
        }
    }
}
