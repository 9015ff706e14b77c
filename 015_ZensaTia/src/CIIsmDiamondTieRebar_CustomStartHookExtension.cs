/*
 * Presents the optional CustomStartHookExtension of an IIsmDiamondTieRebar as an INullableDouble.
 * No state is kept apart from the wrapped object, so edits made elsewhere on that object show up
 * here at once.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_CustomStartHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // With a stored 1.5 this returns 1.5; with null it throws.
                var value = mOriginal.CustomStartHookExtension;
                if(value.HasValue){
                    return mOriginal.CustomStartHookExtension.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookExtension = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.CustomStartHookExtension.HasValue; }
        }

        public void Clear()
        {
            // Sets the property to null, after which HasValue is false.
            mOriginal.CustomStartHookExtension = null;
        }
    }
}
