/*
 * Exposes the optional NominalDiameter, read through the IIsmPipingComponent view of a wrapped
 * IIsmPipingValveComponent, as Value, HasValue and Clear, with no local state.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_NominalDiameter : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_NominalDiameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // This reads NominalDiameter, not Diameter; the two are separate properties, each
                // wrapped by its own adapter.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).NominalDiameter.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).NominalDiameter.Value;
                }
                else
                {
                    // Unset is reported by throwing rather than by returning zero, so test
                    // HasValue before reading Value.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).NominalDiameter = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).NominalDiameter.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).NominalDiameter = null;
        }
    }
}
