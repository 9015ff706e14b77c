/*
 * Exposes the nullable AutoLength of an IIsmCurveMember as a read-only INullableDouble. Value and
 * HasValue read the member, while the setter and Clear throw without touching it.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmCurveMember_AutoLength : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;

        public CIIsmCurveMember_AutoLength(Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.AutoLength != null)
                {
                    return mOriginal.AutoLength.Value;
                }
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Any assignment fails here, so generic code that sets values through
                // INullableDouble gets an exception from this wrapper.
                throw new Exception("It\'s readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.AutoLength != null);
            }
        }

        public void Clear()
        {
            throw new Exception("It\'s readonly");
        }
    }

}
