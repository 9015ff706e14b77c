/*
 * Wraps the IsRigid flag of an IIsmPipingValveComponent, reached through its IIsmPipingComponent
 * view, as a nullable bool with no state of its own.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_IsRigid : CalteRio.INullableBool
    {
        private IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_IsRigid(IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public bool Value
        {
            get
            {
                if (((IIsmPipingComponent)mOriginal).IsRigid.HasValue)
                {
                    return ((IIsmPipingComponent)mOriginal).IsRigid.Value;
                }
                else
                {
                    // Getting Value while IsRigid is null ends in this exception, so HasValue is
                    // the check to make first.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((IIsmPipingComponent)mOriginal).IsRigid = new System.Nullable<bool>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((IIsmPipingComponent)mOriginal).IsRigid.HasValue;
            }
        }

        /// <summary>
        /// Returns IsRigid to unset, a state the Value setter cannot produce.
        /// </summary>
        public void Clear()
        {
            ((IIsmPipingComponent)mOriginal).IsRigid = null;
        }
    }
}
