/*
 * Gives INullableDouble access to the nullable FirstLoadSpecifiedElasticModulus of an
 * IIsmConcrete. No copy is kept, so HasValue and Value always reflect the concrete's current
 * state.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_FirstLoadSpecifiedElasticModulus : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_FirstLoadSpecifiedElasticModulus(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.FirstLoadSpecifiedElasticModulus != null)
                {
                    return mOriginal.FirstLoadSpecifiedElasticModulus.Value;
                }
                {
                    // Value has no default for an unset modulus and throws a plain Exception
                    // instead.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Any double is stored unchanged; no range check happens here.
                mOriginal.FirstLoadSpecifiedElasticModulus = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.FirstLoadSpecifiedElasticModulus != null);
            }
        }

        public void Clear()
        {
            mOriginal.FirstLoadSpecifiedElasticModulus = null;
        }
    }

}
