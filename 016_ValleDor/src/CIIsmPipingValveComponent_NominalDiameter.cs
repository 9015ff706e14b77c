/*
 * Presents NominalDiameter of an IIsmPipingValveComponent, accessed through IIsmPipingComponent,
 * as a nullable double. Nothing is stored in the adapter besides the component reference.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_NominalDiameter : CalteRio.INullableDouble
    {
        private IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_NominalDiameter(IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (((IIsmPipingComponent)mOriginal).NominalDiameter.HasValue)
                {
                    return ((IIsmPipingComponent)mOriginal).NominalDiameter.Value;
                }
                else
                {
                    // Reached when NominalDiameter is null; there is no fallback to Diameter or to
                    // zero.
                    throw new System.Exception("Doesn't have value");
                }
            }

            // Each set stores a present value, so emptying the property needs Clear.
            set
            {
                ((IIsmPipingComponent)mOriginal).NominalDiameter = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((IIsmPipingComponent)mOriginal).NominalDiameter.HasValue;
            }
        }

        public void Clear()
        {
            ((IIsmPipingComponent)mOriginal).NominalDiameter = null;
        }
    }
}
