/*
 * Exposes the optional GapUp of a wrapped IIsmPipingVStopSupport as Value, HasValue and Clear,
 * working on the live property with no local copy.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_GapUp : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_GapUp(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.GapUp.HasValue)
                {
                    return mOriginal.GapUp.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                mOriginal.GapUp = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.GapUp.HasValue;
            }
        }

        public void Clear()
        {
            // After this, HasValue is false and reading Value throws until a new value is
            // assigned.
            mOriginal.GapUp = null;
        }
    }
}
