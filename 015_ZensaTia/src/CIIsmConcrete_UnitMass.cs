/*
 * Wraps the nullable UnitMass of an IIsmConcrete as an INullableDouble, reading and writing that
 * property on the concrete at each call.
 */
using System;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    class CIIsmConcrete_UnitMass : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmConcrete mOriginal;

        public CIIsmConcrete_UnitMass(Bentley.Structural.Ism.Api_5_0.IIsmConcrete Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.UnitMass != null)
                {
                    return mOriginal.UnitMass.Value;
                }
                {
                    // Thrown when UnitMass is null; HasValue tells the caller this in advance.
                    throw new Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.UnitMass = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal.UnitMass != null);
            }
        }

        public void Clear()
        {
            // Writes null back, so the concrete no longer holds a UnitMass.
            mOriginal.UnitMass = null;
        }
    }

}
