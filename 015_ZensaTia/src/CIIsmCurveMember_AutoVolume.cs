/*
 * Exposes the nullable AutoVolume of an IIsmCurveMember through INullableDouble as read-only. Only
 * Value and HasValue reach the member, and the write members throw.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmCurveMember_AutoVolume : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;

        public CIIsmCurveMember_AutoVolume(Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.AutoVolume != null)
                {
                    return mOriginal.AutoVolume.Value;
                }
                {
                    // Reached when AutoVolume is null, because a present value returns above.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                throw new Exception("It\'s readonly");
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.AutoVolume != null);
            }
        }

        public void Clear()
        {
            // Throws even when AutoVolume is already null, since nothing is ever written.
            throw new Exception("It\'s readonly");
        }
    }

}
