/*
 * Exposes the optional ActuatorLength of a wrapped IIsmPipingValveComponent as Value, HasValue and
 * Clear, reading and writing the live property directly.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_ActuatorLength : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_ActuatorLength(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.ActuatorLength.HasValue)
                {
                    return mOriginal.ActuatorLength.Value;
                }
                else
                {
                    // An unset length surfaces as a plain System.Exception rather than a default,
                    // so callers must check HasValue first.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                mOriginal.ActuatorLength = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.ActuatorLength.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.ActuatorLength = null;
        }
    }
}
