/*
 * Exposes the optional Diameter, read through the IIsmPipingComponent view of a wrapped
 * IIsmPipingValveComponent, as Value, HasValue and Clear.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_Diameter : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_Diameter(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // The check and the read each go to the wrapped component, and nothing is cached
                // between calls.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).Diameter.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).Diameter.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).Diameter = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).Diameter.HasValue;
            }
        }

        /// <summary>
        /// Clears only Diameter; NominalDiameter, reached through the same view, is not touched by
        /// this adapter.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).Diameter = null;
        }
    }
}
