/*
 * Presents the nullable FirstLoadCompressiveStrength of an IIsmConcrete as an INullableDouble,
 * separate from the plain CompressiveStrength wrapper because each targets its own property. Every
 * member forwards to the wrapped concrete.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_FirstLoadCompressiveStrength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_FirstLoadCompressiveStrength(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.FirstLoadCompressiveStrength != null)
                {
                    return mOriginal.FirstLoadCompressiveStrength.Value;
                }
                {
                    // Thrown only when the property is null, because the if branch returns a set
                    // value.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.FirstLoadCompressiveStrength = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.FirstLoadCompressiveStrength != null);
            }
        }

        public void Clear()
        {
            // Writes null, so a later read of Value throws.
            mOriginal.FirstLoadCompressiveStrength = null;
        }
    }

}
