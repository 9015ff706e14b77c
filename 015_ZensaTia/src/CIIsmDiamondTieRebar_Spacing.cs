/*
 * Lets INullableDouble callers test, read, set and clear the nullable Spacing of an
 * IIsmDiamondTieRebar, with each call going straight to that object.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_Spacing : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_Spacing(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // Unset spacing throws instead of returning 0, which keeps an absent spacing
                // distinct from a zero spacing.
                var value = mOriginal.Spacing;
                if(value.HasValue){
                    return mOriginal.Spacing.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Spacing = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.Spacing.HasValue; }
        }

        public void Clear()
        {
            // Resets Spacing to null, so HasValue is false afterwards.
            mOriginal.Spacing = null;
        }
    }
}
