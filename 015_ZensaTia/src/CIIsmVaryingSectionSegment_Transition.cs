/*
 * Writable nullable view of a varying section segment's Transition, unlike the table wrappers:
 * Value reads and writes the library property, and Clear sets it to null.
 */
using System;
using WellaNor;

namespace ZensaTia
{
    class CIIsmVaryingSectionSegment_Transition : INullableIsmTransition
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment mOriginal;

        public CIIsmVaryingSectionSegment_Transition(Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment Original)
        {
            mOriginal = Original;
        }

        public IsmTransition Value
        {
            get
            {
                Bentley.Structural.Ism.Api_5_0.IsmTransition? lValue = mOriginal.Transition;
                // The enum cast keeps the numeric value, so both IsmTransition enums must number
                // their members alike; an unset transition throws.
                if (lValue.HasValue)
                    return (IsmTransition)mOriginal.Transition.Value;
                else
                    throw new Exception("Doesn't have value");
            }
            set
            {
                // Casting value to the library's nullable enum always gives a set value, so
                // assigning here never unsets it; Clear is the only way to do that.
                mOriginal.Transition = (Bentley.Structural.Ism.Api_5_0.IsmTransition?)value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Transition.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.Transition = null;
        }
    }

}
