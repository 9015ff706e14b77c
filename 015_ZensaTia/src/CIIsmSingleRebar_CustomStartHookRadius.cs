/*
 * Lets callers get, set or clear the CustomStartHookRadius of an IIsmSingleRebar as a nullable
 * double, going through the IIsmRebar interface each time and holding no value of its own.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_CustomStartHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Should the rebar not implement IIsmRebar, the as cast is null and this check
                // throws NullReferenceException before the message below is reached.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookRadius != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookRadius.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // No check is made on the double before it is passed on.
            set
            {
                (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookRadius = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookRadius != null;
            }
        }

        public void Clear()
        {
            (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomStartHookRadius = null;
        }
    }
}
