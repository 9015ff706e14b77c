/*
 * Wraps the nullable AxialBehavior of an IIsmCurveMember as an
 * INullableIsmCurveMemberAxialBehavior. Unlike the Auto wrappers for this member, it allows writes
 * and Clear.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmCurveMember_AxialBehavior : INullableIsmCurveMemberAxialBehavior
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;

        public CIIsmCurveMember_AxialBehavior(Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }

        public IsmCurveMemberAxialBehavior Value
        {
            get
            {
                if (mOriginal.AxialBehavior != null)
                {
                    return mOriginal.AxialBehavior.Value;
                }
                {
                    // Thrown only when AxialBehavior is null; check HasValue before reading.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.AxialBehavior = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.AxialBehavior != null);
            }
        }

        public void Clear()
        {
            // Writes null, so HasValue turns false and later reads of Value throw.
            mOriginal.AxialBehavior = null;
        }
    }

}
