/*
 * Adapts the nullable LoadResistance of a piping member to INullableIsmLoadResistance, forwarding
 * every get, set and clear to the member given to the constructor and keeping no copy. Reading
 * Value while the property is null throws System.Exception with "Doesn't have value", so check
 * HasValue first.
 */
using System;
using Bentley.Structural.Ism.Api_7_0;

namespace ValleDor
{
    internal class CIIsmPipingMember_LoadResistance : INullableIsmLoadResistance
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingMember mOriginal;
        public CIIsmPipingMember_LoadResistance(Bentley.Structural.Ism.Api_7_0.IIsmPipingMember Original) { mOriginal = Original; }
        public IsmLoadResistance Value
        {
            get
            {
                if (mOriginal.LoadResistance != null)
                    return ((mOriginal.LoadResistance ?? throw new Exception("Value Not Assigned")));
                else
                    throw new Exception("Doesn't have value");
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
                return mOriginal.LoadResistance != null;
            }
        }
        public void Clear()
        {
            mOriginal.LoadResistance = null;
        }
    }
}
