/*
 * Wraps the nullable ElasticModulusCalc of an IIsmConcrete as an INullableIsmConcretePropertyCalc,
 * the same shape used for TensileStrengthCalc. Each call reads or writes the concrete directly.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_ElasticModulusCalc : INullableIsmConcretePropertyCalc
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_ElasticModulusCalc(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public IsmConcretePropertyCalc Value
        {
            get
            {
                if (mOriginal.ElasticModulusCalc != null)
                {
                    return mOriginal.ElasticModulusCalc.Value;
                }
                {
                    // An unset ElasticModulusCalc makes Value throw, so callers test HasValue
                    // before reading.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Setting any IsmConcretePropertyCalc makes HasValue true.
                mOriginal.ElasticModulusCalc = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.ElasticModulusCalc != null);
            }
        }

        public void Clear()
        {
            mOriginal.ElasticModulusCalc = null;
        }
    }

}
