/*
 * Exposes LoadResistance of an IIsmPipingValveComponent through its IIsmMember view as a nullable
 * IsmLoadResistance, reading and writing the component directly on each call.
 */
namespace ValleDor
{
    using System;
    using Bentley.Structural.Ism.Api_7_0;

    internal class CIIsmPipingValveComponent_LoadResistance : INullableIsmLoadResistance
    {
        private IIsmPipingValveComponent mOriginal;

        public CIIsmPipingValveComponent_LoadResistance(IIsmPipingValveComponent Original)
        {
            mOriginal = Original;
        }

        public IsmLoadResistance Value
        {
            get
            {
                if (((IIsmMember)mOriginal).LoadResistance.HasValue)
                {
                    return ((IIsmMember)mOriginal).LoadResistance.Value;
                }
                else
                {
                    // An unset LoadResistance throws instead of returning the type's default
                    // value, so unset is never confused with a set value.
                    throw new System.Exception("Doesn't have value");
                }
            }

            set
            {
                ((IIsmMember)mOriginal).LoadResistance = new System.Nullable<IsmLoadResistance>(value);
            }
        }

        public bool HasValue
        {
            get
            {
                return ((IIsmMember)mOriginal).LoadResistance.HasValue;
            }
        }

        /// <summary>
        /// Clear writes null through the same IIsmMember cast used by the getter and setter.
        /// </summary>
        public void Clear()
        {
            ((IIsmMember)mOriginal).LoadResistance = null;
        }
    }
}
