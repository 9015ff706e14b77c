/*
 * Gives INullableDouble access to the nullable UnitMassForLoads of an IIsmConcrete. This property
 * is separate from UnitMass, and setting one through these wrappers does not touch the other.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_UnitMassForLoads : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_UnitMassForLoads(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.UnitMassForLoads != null)
                {
                    return mOriginal.UnitMassForLoads.Value;
                }
                {
                    // Reached only when UnitMassForLoads is null, because the if branch returns a
                    // set value.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                // Any double makes HasValue true.
                mOriginal.UnitMassForLoads = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.UnitMassForLoads != null);
            }
        }

        public void Clear()
        {
            mOriginal.UnitMassForLoads = null;
        }
    }

}
