/*
 * Presents PipeDiameter of an IIsmPipingVStopSupport, reached through IIsmPipingSupport, as a
 * nullable double. Reads, writes and clearing all pass straight to the support.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_PipeDiameter : CalteRio.INullableDouble
    {
        private IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_PipeDiameter(IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (((IIsmPipingSupport)mOriginal).PipeDiameter.HasValue)
                {
                    return ((IIsmPipingSupport)mOriginal).PipeDiameter.Value;
                }
                else
                {
                    // Reading an unset diameter throws System.Exception rather than returning 0,
                    // so HasValue must be checked first.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((IIsmPipingSupport)mOriginal).PipeDiameter = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((IIsmPipingSupport)mOriginal).PipeDiameter.HasValue;
            }
        }

        /// <summary>
        /// Clear is the only member that writes null.
        /// </summary>
        public void Clear()
        {
            ((IIsmPipingSupport)mOriginal).PipeDiameter = null;
        }
    }
}
