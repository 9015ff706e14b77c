/*
 * Presents the optional Use of an IIsmDiamondTieRebar as an INullableIsmRebarUse and forwards each
 * read, write and clear to that object.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_Use : INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public IsmRebarUse Value
        {
            get
            {
                // An IsmRebarUse is returned only when the property holds one; an unset Use
                // throws.
                var value = mOriginal.Use;
                if(value.HasValue){
                    return mOriginal.Use.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Use = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.Use.HasValue; }
        }

        public void Clear()
        {
            // Clearing stores null, and HasValue then returns false until Use is set again.
            mOriginal.Use = null;
        }
    }
}
