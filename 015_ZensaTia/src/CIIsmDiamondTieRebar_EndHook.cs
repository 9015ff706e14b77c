/*
 * Wraps the optional EndHook of an IIsmDiamondTieRebar as an INullableIsmRebarHook and passes
 * IsmRebarHook values to and from that object unchanged.
 */
using System;

namespace ZensaTia
{
    internal class CIIsmDiamondTieRebar_EndHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar mOriginal;
        public CIIsmDiamondTieRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmDiamondTieRebar Original)
        {
            this.mOriginal = Original;
        }

        public IsmRebarHook Value
        {
            get
            {
                // Returns the stored hook when one is set; otherwise an Exception is thrown
                // instead of a default hook.
                var value = mOriginal.EndHook;
                if(value.HasValue){
                    return mOriginal.EndHook.Value;
                }
                else
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.EndHook = value;
            }
        }

        public bool HasValue
        {
            get { return mOriginal.EndHook.HasValue; }
        }

        public void Clear()
        {
            // Removes the hook by setting the property to null, after which HasValue reads false.
            mOriginal.EndHook = null;
        }
    }
}
