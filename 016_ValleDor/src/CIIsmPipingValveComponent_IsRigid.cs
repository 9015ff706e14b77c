/*
 * Exposes the optional IsRigid flag, read through the IIsmPipingComponent view of a wrapped
 * IIsmPipingValveComponent, as Value, HasValue and Clear.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_IsRigid : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_IsRigid(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                // The flag is three-state: true, false or unset. Only unset fails this check and
                // leads to the throw below.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).IsRigid.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).IsRigid.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            // Setting false counts as a present value; use Clear to make HasValue false.
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).IsRigid = new System.Nullable<bool>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).IsRigid.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mOriginal).IsRigid = null;
        }
    }
}
