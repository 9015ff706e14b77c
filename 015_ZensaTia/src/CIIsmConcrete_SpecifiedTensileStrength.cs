/*
 * Lets the nullable SpecifiedTensileStrength of an IIsmConcrete be used as an INullableDouble.
 * HasValue is a null test, Value unwraps or throws, and set and Clear write to the concrete
 * directly.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_SpecifiedTensileStrength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_SpecifiedTensileStrength(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.SpecifiedTensileStrength != null)
                {
                    return mOriginal.SpecifiedTensileStrength.Value;
                }
                {
                    // Reached only for a null SpecifiedTensileStrength; the message does not name
                    // the property.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Stores the double as a present value.
                mOriginal.SpecifiedTensileStrength = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.SpecifiedTensileStrength != null);
            }
        }

        public void Clear()
        {
            mOriginal.SpecifiedTensileStrength = null;
        }
    }

}
