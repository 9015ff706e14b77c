/*
 * Exposes the nullable StartBubble flag of an IIsmGridLine through INullableBool, with each call
 * acting directly on the wrapped grid line.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridLine_StartBubble : WellaNor.INullableBool
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridLine mOriginal;
        public CIIsmGridLine_StartBubble(Bentley.Structural.Ism.Api_5_0.IIsmGridLine Original)
        {
            this.mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                // Throws when no flag is set, so a missing flag is not mistaken for false.
                var value = mOriginal.StartBubble;
                if(value.HasValue){
                    return mOriginal.StartBubble.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.StartBubble = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.StartBubble.HasValue; }
        }

        public void Clear()
        {
            // Leaves StartBubble unset; later reads throw until a new value is assigned.
            mOriginal.StartBubble = null;
        }
    }
}
