/*
 * Gives INullableDouble access to the nullable CustomStartHookRadius of an IIsmDiamondTieRebar and
 * passes each get, set and clear to that object.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_CustomStartHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // Only a present value is returned; an unset radius raises an Exception with the
                // message "Doesn't have value".
                var value = mOriginal.CustomStartHookRadius;
                if(value.HasValue){
                    return mOriginal.CustomStartHookRadius.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Assigning a double stores it in the nullable property and makes HasValue true.
                mOriginal.CustomStartHookRadius = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.CustomStartHookRadius.HasValue; }
        }

        public void Clear()
        {
            mOriginal.CustomStartHookRadius = null;
        }
    }
}
