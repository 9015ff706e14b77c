/*
 * Wraps the nullable EndBubble flag of an IIsmGridLine as an INullableBool; the grid line is the
 * only place the flag is stored.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridLine_EndBubble : WellaNor.INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridLine mOriginal;
        public CIIsmGridLine_EndBubble(Bentley.Structural.Ism.Api_5_0.IIsmGridLine Original)
        {
            this.mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                // An unset flag throws rather than being read as false.
                var value = mOriginal.EndBubble;
                if(value.HasValue){
                    return mOriginal.EndBubble.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Storing false still counts as a value, so HasValue becomes true.
                mOriginal.EndBubble = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.EndBubble.HasValue; }
        }

        public void Clear()
        {
            // Sets EndBubble to null, so HasValue turns false.
            mOriginal.EndBubble = null;
        }
    }
}
