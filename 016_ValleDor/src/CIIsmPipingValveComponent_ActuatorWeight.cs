/*
 * Presents the nullable ActuatorWeight of a wrapped IIsmPipingValveComponent as Value, HasValue
 * and Clear; nothing is stored beyond the wrapped reference.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_ActuatorWeight : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_ActuatorWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.ActuatorWeight.HasValue)
                {
                    return mOriginal.ActuatorWeight.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // Writing 0.0 stores a present weight, so HasValue is true afterwards; only Clear
                // returns the property to empty.
                mOriginal.ActuatorWeight = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.ActuatorWeight.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.ActuatorWeight = null;
        }
    }
}
