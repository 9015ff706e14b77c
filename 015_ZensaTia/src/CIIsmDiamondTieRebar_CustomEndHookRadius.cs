/*
 * Wraps the nullable CustomEndHookRadius of an IIsmDiamondTieRebar as an INullableDouble and reads
 * and writes straight through to that object. HasValue reports whether a value is present, Value
 * gets or sets the number, and Clear empties it.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_CustomEndHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // An absent radius throws instead of giving 0, so callers should test HasValue
                // first.
                var value = mOriginal.CustomEndHookRadius;
                if(value.HasValue){
                    return mOriginal.CustomEndHookRadius.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomEndHookRadius = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.CustomEndHookRadius.HasValue; }
        }

        public void Clear()
        {
            mOriginal.CustomEndHookRadius = null;
        }
    }
}
