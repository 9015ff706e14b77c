/*
 * Wraps the nullable StartBubbleOffset of an IIsmGridLine as an INullableDouble so it can be
 * tested, read, set and cleared in one place.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmGridLine_StartBubbleOffset : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmGridLine mOriginal;
        public CIIsmGridLine_StartBubbleOffset(Bentley.Structural.Ism.Api_5_0.IIsmGridLine Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // With 1.25 stored this returns 1.25; with null it throws an Exception.
                var value = mOriginal.StartBubbleOffset;
                if(value.HasValue){
                    return mOriginal.StartBubbleOffset.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Writes the new offset straight to the grid line.
                mOriginal.StartBubbleOffset = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.StartBubbleOffset.HasValue; }
        }

        public void Clear()
        {
            // Stores null, so HasValue is false afterwards.
            mOriginal.StartBubbleOffset = null;
        }
    }
}
