/*
 * Adapts the nullable Depth of an IIsmDiamondTieRebar to INullableDouble so callers can test,
 * read, write or clear it through one contract.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_Depth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_Depth(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // Reading an unset Depth throws rather than returning a default, so HasValue
                // should guard this call.
                var value = mOriginal.Depth;
                if(value.HasValue){
                    return mOriginal.Depth.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Depth = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.Depth.HasValue; }
        }

        public void Clear()
        {
            // Clearing stores null, not 0.
            mOriginal.Depth = null;
        }
    }
}
