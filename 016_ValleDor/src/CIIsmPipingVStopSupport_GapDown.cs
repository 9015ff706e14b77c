/*
 * Presents the nullable GapDown of a wrapped IIsmPipingVStopSupport as Value, HasValue and Clear;
 * every member reads or writes the wrapped object directly.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_GapDown : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_GapDown(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.GapDown.HasValue)
                {
                    return mOriginal.GapDown.Value;
                }
                else
                {
                    // An unset GapDown gives no fallback such as zero; the getter throws, so
                    // callers should test HasValue first.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                mOriginal.GapDown = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.GapDown.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.GapDown = null;
        }
    }
}
