/*
 * Presents the nullable WallThickness, read through the IIsmPipingComponent view of a wrapped
 * IIsmPipingValveComponent, as Value, HasValue and Clear.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_WallThickness : CalteRio.INullableDouble
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_WallThickness(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                // Both the check and the read go to the wrapped component at call time, and no
                // copy is kept here.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).WallThickness.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).WallThickness.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            // The value is wrapped as present, so assigning 0.0 makes HasValue true rather than
            // clearing the thickness.
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).WallThickness = new System.Nullable<double>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).WallThickness.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).WallThickness = null;
        }
    }
}
