/*
 * Wraps an IIsmPipingVStopSupport and exposes its optional ComponentWeight, read through the
 * IIsmPipingSupport view, as Value, HasValue and Clear, with every call going straight to the
 * wrapped object.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_ComponentWeight : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_ComponentWeight(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).ComponentWeight.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).ComponentWeight.Value;
                }
                else
                {
                    // Throwing is the only outcome when the weight is unset, so HasValue must be
                    // checked first.
                    throw new System.Exception("Doesn't have value");
                }
            }

            // The value is wrapped as a present nullable; a weight of 0.0 counts as set, not as
            // cleared.
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).ComponentWeight = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).ComponentWeight.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).ComponentWeight = null;
        }
    }
}
