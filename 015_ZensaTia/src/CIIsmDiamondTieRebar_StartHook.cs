/*
 * Adapts the optional StartHook of an IIsmDiamondTieRebar to INullableIsmRebarHook so hook values
 * can be queried, replaced or cleared through that interface.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_StartHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public IsmRebarHook Value
        {
            get
            {
                // This throws when no hook is stored, so HasValue should be checked before
                // reading.
                var value = mOriginal.StartHook;
                if(value.HasValue){
                    return mOriginal.StartHook.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // The given hook is stored as the new value, which makes HasValue true.
                mOriginal.StartHook = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.StartHook.HasValue; }
        }

        public void Clear()
        {
            mOriginal.StartHook = null;
        }
    }
}
