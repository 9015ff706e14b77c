/*
 * Wraps the nullable StartHookDirection of an IIsmDiamondTieRebar as an INullableDouble. Reads and
 * writes act on that object directly, so the object and this adapter always agree.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_StartHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // A present value comes back unchanged; a null direction raises an Exception.
                var value = mOriginal.StartHookDirection;
                if(value.HasValue){
                    return mOriginal.StartHookDirection.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.StartHookDirection = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.StartHookDirection.HasValue; }
        }

        public void Clear()
        {
            // Sets the direction to null, so the next read of Value throws.
            mOriginal.StartHookDirection = null;
        }
    }
}
