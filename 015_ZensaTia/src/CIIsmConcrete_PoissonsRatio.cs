/*
 * Exposes the nullable PoissonsRatio of an IIsmConcrete through INullableDouble, forwarding every
 * member to the wrapped concrete.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_PoissonsRatio : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_PoissonsRatio(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.PoissonsRatio != null)
                {
                    return mOriginal.PoissonsRatio.Value;
                }
                {
                    // Runs only when PoissonsRatio is null, because a present value returns above.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // The double is stored as given: for example, setting 0.2 makes HasValue true and
                // Value return 0.2.
                mOriginal.PoissonsRatio = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.PoissonsRatio != null);
            }
        }

        public void Clear()
        {
            mOriginal.PoissonsRatio = null;
        }
    }

}
