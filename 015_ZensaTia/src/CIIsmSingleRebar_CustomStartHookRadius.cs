/*
 * Maps the custom start hook radius of a wrapped single rebar onto the INullableDouble contract,
 * reading and writing it through the rebar's IIsmRebar view. No state besides the rebar reference
 * is kept, so every call reaches the model afresh.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_CustomStartHookRadius : INullableDouble
    {
        private IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_CustomStartHookRadius(IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // The property is read twice, once for the null test and once for the value; a
                // null radius leads to the exception below.
                if ((mOriginal as IIsmRebar).CustomStartHookRadius != null)
                {
                    return (mOriginal as IIsmRebar).CustomStartHookRadius.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                (mOriginal as IIsmRebar).CustomStartHookRadius = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as IIsmRebar).CustomStartHookRadius != null;
            }
        }

        public void Clear()
        {
            (mOriginal as IIsmRebar).CustomStartHookRadius = null;
        }
    }
}
