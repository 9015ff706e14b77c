/*
 * Exposes the nullable Camber of an IIsmCurveMember as an INullableDouble, forwarding every read,
 * write and clear to that member.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmCurveMember_Camber : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;

        public CIIsmCurveMember_Camber(Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.Camber != null)
                {
                    return mOriginal.Camber.Value;
                }
                {
                    // Only a null Camber reaches this, because a set value returns above.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // A camber of 0 still counts as a present value; through this wrapper, only Clear
                // unsets it.
                mOriginal.Camber = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.Camber != null);
            }
        }

        public void Clear()
        {
            mOriginal.Camber = null;
        }
    }

}
