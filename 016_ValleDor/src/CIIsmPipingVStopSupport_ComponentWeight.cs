/*
 * Wraps the ComponentWeight of one IIsmPipingVStopSupport, reached through its IIsmPipingSupport
 * view, as a nullable double. It reads and writes the support directly on each call and holds no
 * copy.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_ComponentWeight : CalteRio.INullableDouble
    {
        private IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_ComponentWeight(IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (((IIsmPipingSupport)mOriginal).ComponentWeight.HasValue)
                {
                    return ((IIsmPipingSupport)mOriginal).ComponentWeight.Value;
                }
                else
                {
                    // Reading Value while ComponentWeight is null throws, so callers check
                    // HasValue first.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((IIsmPipingSupport)mOriginal).ComponentWeight = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((IIsmPipingSupport)mOriginal).ComponentWeight.HasValue;
            }
        }

        /// <summary>
        /// Clearing is done by assigning null, a state the Value setter cannot produce.
        /// </summary>
        public void Clear()
        {
            ((IIsmPipingSupport)mOriginal).ComponentWeight = null;
        }
    }
}
