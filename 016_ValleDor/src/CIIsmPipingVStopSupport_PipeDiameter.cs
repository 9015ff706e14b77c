/*
 * Presents the optional PipeDiameter of a wrapped IIsmPipingVStopSupport, read through its
 * IIsmPipingSupport view, as Value, HasValue and Clear, with no cached state.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_PipeDiameter : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_PipeDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // The same PipeDiameter is checked and then read, and both steps go to the wrapped
                // object at call time.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter.Value;
                }
                else
                {
                    // An empty diameter is reported by throwing instead of returning 0, so callers
                    // should test HasValue before reading.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).PipeDiameter = null;
        }
    }
}
