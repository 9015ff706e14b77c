/*
 * Adapts the CustomEndHookExtension of an IIsmSingleRebar, reached through its IIsmRebar view, to
 * a nullable double. Value reads and writes the property directly, HasValue tests it for null and
 * Clear assigns null, so the rebar itself holds all state.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_CustomEndHookExtension : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // A rebar that is not an IIsmRebar makes the as cast null and the read throw
                // NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // This wrapper adds no range check, so any double, including zero or a negative
            // number, goes straight to the rebar.
            set
            {
                (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension != null;
            }
        }

        public void Clear()
        {
            (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookExtension = null;
        }
    }
}
