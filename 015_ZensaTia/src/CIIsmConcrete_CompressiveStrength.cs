/*
 * Exposes the nullable CompressiveStrength of an IIsmConcrete through INullableDouble, following
 * the same pattern as the rebar wrappers. Changes go straight to the wrapped concrete.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_CompressiveStrength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        /// <summary>
        /// The concrete is kept by reference and not validated, so a null Original surfaces as an
        /// error on first use.
        /// </summary>
        public CIIsmConcrete_CompressiveStrength(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.CompressiveStrength != null)
                {
                    return mOriginal.CompressiveStrength.Value;
                }
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CompressiveStrength = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.CompressiveStrength != null);
            }
        }

        public void Clear()
        {
            mOriginal.CompressiveStrength = null;
        }
    }

}
