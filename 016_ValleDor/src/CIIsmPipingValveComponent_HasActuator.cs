/*
 * Turns the nullable HasActuator flag of a wrapped IIsmPipingValveComponent into Value, HasValue
 * and Clear, passing each access straight through.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_HasActuator : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_HasActuator(Bentley.Structural.Ism.Api_7_0.IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                if (mOriginal.HasActuator.HasValue)
                {
                    return mOriginal.HasActuator.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                // Assigning false records an explicit "no actuator", so HasValue becomes true,
                // unlike the unset state that Clear produces.
                mOriginal.HasActuator = new System.Nullable<bool>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.HasActuator.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.HasActuator = null;
        }
    }
}
