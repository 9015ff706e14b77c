/*
 * Adapts the custom end hook extension of a wrapped single rebar to the read-write INullableDouble
 * contract, reaching it through the rebar's IIsmRebar view. Only the rebar reference is held here.
 * Each get, set and Clear reads or writes the model property directly.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_CustomEndHookExtension : INullableDouble
    {
        private IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_CustomEndHookExtension(IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // A null extension leads to the exception below rather than a zero result, so
                // callers test HasValue first.
                if ((mOriginal as IIsmRebar).CustomEndHookExtension != null)
                {
                    return (mOriginal as IIsmRebar).CustomEndHookExtension.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                (mOriginal as IIsmRebar).CustomEndHookExtension = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as IIsmRebar).CustomEndHookExtension != null;
            }
        }

        public void Clear()
        {
            (mOriginal as IIsmRebar).CustomEndHookExtension = null;
        }
    }
}
