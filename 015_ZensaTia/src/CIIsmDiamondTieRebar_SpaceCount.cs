/*
 * Offers a read-only INullableInt view of the SpaceCount of an IIsmDiamondTieRebar: HasValue and
 * Value read it, while setting it or calling Clear throws.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_SpaceCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_SpaceCount(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public int Value
        {
            get
            {
                // A count of 4 is returned as 4; a null count throws.
                var value = mOriginal.SpaceCount;
                if(value.HasValue){
                    return mOriginal.SpaceCount.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Writes are refused, so the count cannot be changed through this adapter.
                throw new Exception("It's readonly");
            }
        }

        public bool HasValue
        {
            get { return mOriginal.SpaceCount.HasValue; }
        }

        public void Clear()
        {
            throw new Exception("It's readonly");
        }
    }
}
