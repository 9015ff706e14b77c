/*
 * Exposes the optional FrictionCoefficient of a wrapped IIsmPipingVStopSupport as Value, HasValue
 * and Clear, reading the live property each time without caching it.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_FrictionCoefficient : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_FrictionCoefficient(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.FrictionCoefficient.HasValue)
                {
                    return mOriginal.FrictionCoefficient.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // For example, assigning 0.3 makes HasValue true and Value 0.3 until Clear sets
                // the property back to null.
                mOriginal.FrictionCoefficient = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.FrictionCoefficient.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.FrictionCoefficient = null;
        }
    }
}
