/*
 * Turns the nullable IsConnectedToGround flag, read through the IIsmPipingSupport view of a
 * wrapped IIsmPipingVStopSupport, into Value, HasValue and Clear.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingVStopSupport_IsConnectedToGround : CalteRio.INullableBool
    {
        private Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport mOriginal;

        public CIIsmPipingVStopSupport_IsConnectedToGround(Bentley.Structural.Ism.Api_7_0.IIsmPipingVStopSupport Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                // The flag has three states: true, false and unset. Only the unset state fails
                // this check.
                if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).IsConnectedToGround.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).IsConnectedToGround.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }

            // Assigning false records an explicit false, so HasValue becomes true, which differs
            // from the empty state Clear produces.
            set
            {
                ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).IsConnectedToGround = new System.Nullable<bool>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).IsConnectedToGround.HasValue;
            }
        }

        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mOriginal).IsConnectedToGround = null;
        }
    }
}
