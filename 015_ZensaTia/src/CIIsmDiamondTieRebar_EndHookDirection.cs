/*
 * Exposes the nullable EndHookDirection of an IIsmDiamondTieRebar as an INullableDouble, with the
 * wrapped object as the only store of the value.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_EndHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // For example, a stored 0.5 comes back as 0.5, while a null direction throws.
                var value = mOriginal.EndHookDirection;
                if(value.HasValue){
                    return mOriginal.EndHookDirection.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.EndHookDirection = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.EndHookDirection.HasValue; }
        }

        public void Clear()
        {
            // Leaves the direction unset; reads of Value throw until a new value is assigned.
            mOriginal.EndHookDirection = null;
        }
    }
}
