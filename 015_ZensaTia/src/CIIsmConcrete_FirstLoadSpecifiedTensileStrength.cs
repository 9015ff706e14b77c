/*
 * Adapts the nullable FirstLoadSpecifiedTensileStrength of an IIsmConcrete to INullableDouble.
 * Read, write, presence test and clear each go straight to that property, so the wrapper carries
 * only the concrete reference.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_FirstLoadSpecifiedTensileStrength : INullableDouble
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so the wrapper stays bound to one
        /// concrete for its whole lifetime.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_FirstLoadSpecifiedTensileStrength(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.FirstLoadSpecifiedTensileStrength != null)
                {
                    return mOriginal.FirstLoadSpecifiedTensileStrength.Value;
                }
                {
                    // Thrown when the property is null.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.FirstLoadSpecifiedTensileStrength = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.FirstLoadSpecifiedTensileStrength != null);
            }
        }

        public void Clear()
        {
            mOriginal.FirstLoadSpecifiedTensileStrength = null;
        }
    }

}
