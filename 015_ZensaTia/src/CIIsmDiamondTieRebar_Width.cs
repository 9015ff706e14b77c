/*
 * Adapts the nullable Width of an IIsmDiamondTieRebar to INullableDouble and keeps no separate
 * copy of the value.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_Width : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_Width(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // A stored 0.3 reads back as 0.3; with no width the getter throws rather than
                // returning a default.
                var value = mOriginal.Width;
                if(value.HasValue){
                    return mOriginal.Width.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Assigning a value makes the width present, so HasValue is true afterwards.
                mOriginal.Width = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.Width.HasValue; }
        }

        public void Clear()
        {
            mOriginal.Width = null;
        }
    }
}
