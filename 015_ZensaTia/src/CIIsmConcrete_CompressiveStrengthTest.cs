/*
 * Adapts the nullable CompressiveStrengthTest of an IIsmConcrete to
 * INullableIsmConcreteCompressiveStrengthTest. Get returns the stored
 * IsmConcreteCompressiveStrengthTest or throws, set stores one, HasValue tests for null and Clear
 * resets to null, all on the wrapped concrete.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_CompressiveStrengthTest : INullableIsmConcreteCompressiveStrengthTest
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_CompressiveStrengthTest(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public IsmConcreteCompressiveStrengthTest Value
        {
            get
            {
                if (mOriginal.CompressiveStrengthTest != null)
                {
                    return mOriginal.CompressiveStrengthTest.Value;
                }
                {
                    // Reached only when CompressiveStrengthTest is null; an unset test has no
                    // fallback value here.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CompressiveStrengthTest = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.CompressiveStrengthTest != null);
            }
        }

        public void Clear()
        {
            // After this, HasValue stays false until a new value is set.
            mOriginal.CompressiveStrengthTest = null;
        }
    }

}
