/*
 * Exposes the nullable IsNodalLoad flag of a wrapped IIsmPointForceMemberLoad as Value, HasValue
 * and Clear, reading and writing it directly.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPointForceMemberLoad_IsNodalLoad : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPointForceMemberLoad mOriginal;

        public CIIsmPointForceMemberLoad_IsNodalLoad(Bentley.Structural.Ism.Api_7_0.IIsmPointForceMemberLoad Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                if (mOriginal.IsNodalLoad.HasValue)
                {
                    return mOriginal.IsNodalLoad.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // Assigning false stores an explicit false, so HasValue is true afterwards, unlike
                // the empty state left by Clear.
                mOriginal.IsNodalLoad = new System.Nullable<bool>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.IsNodalLoad.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.IsNodalLoad = null;
        }
    }
}
