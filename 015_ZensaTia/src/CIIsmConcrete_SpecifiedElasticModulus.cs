/*
 * Wraps the nullable SpecifiedElasticModulus of an IIsmConcrete as an INullableDouble. It is
 * separate from the FirstLoadSpecifiedElasticModulus wrapper, which reads a different property of
 * the same concrete.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_SpecifiedElasticModulus : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_SpecifiedElasticModulus(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.SpecifiedElasticModulus != null)
                {
                    return mOriginal.SpecifiedElasticModulus.Value;
                }
                {
                    // Reading Value while the property is null throws; test HasValue first.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.SpecifiedElasticModulus = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.SpecifiedElasticModulus != null);
            }
        }

        public void Clear()
        {
            // Clearing writes null on the concrete itself, not just on this wrapper.
            mOriginal.SpecifiedElasticModulus = null;
        }
    }

}
