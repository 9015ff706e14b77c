/*
 * Adapts the nullable LoadResistance of an IIsmCurveMember to INullableIsmLoadResistance. Value
 * unwraps it or throws, set stores a new IsmLoadResistance, and HasValue and Clear test for and
 * reset null.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmCurveMember_LoadResistance : INullableIsmLoadResistance
    {
        /// <summary>
        /// Held by reference for the wrapper's lifetime, so changes made elsewhere on the member
        /// show up here at once.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmCurveMember mOriginal;

        public CIIsmCurveMember_LoadResistance(Bentley.Structural.Ism.Api_5_0.IIsmCurveMember Original)
        {
            mOriginal = Original;
        }

        public IsmLoadResistance Value
        {
            get
            {
                if (mOriginal.LoadResistance != null)
                {
                    return mOriginal.LoadResistance.Value;
                }
                {
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.LoadResistance = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.LoadResistance != null);
            }
        }

        public void Clear()
        {
            mOriginal.LoadResistance = null;
        }
    }

}
