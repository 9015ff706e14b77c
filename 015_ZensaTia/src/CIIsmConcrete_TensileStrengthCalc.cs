/*
 * Adapts the nullable TensileStrengthCalc of an IIsmConcrete to INullableIsmConcretePropertyCalc,
 * matching the ElasticModulusCalc wrapper but bound to another property. Each member works on the
 * concrete directly.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_TensileStrengthCalc : INullableIsmConcretePropertyCalc
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_TensileStrengthCalc(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public IsmConcretePropertyCalc Value
        {
            get
            {
                if (mOriginal.TensileStrengthCalc != null)
                {
                    return mOriginal.TensileStrengthCalc.Value;
                }
                {
                    // Thrown when TensileStrengthCalc is null, since there is no default
                    // IsmConcretePropertyCalc to return.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.TensileStrengthCalc = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.TensileStrengthCalc != null);
            }
        }

        public void Clear()
        {
            // Afterwards HasValue is false and Value throws until a new value is set.
            mOriginal.TensileStrengthCalc = null;
        }
    }

}
