/*
 * Reads and writes the CustomEndHookRadius of an IIsmSingleRebar through its IIsmRebar interface
 * as a nullable double, with Clear assigning null and HasValue testing for null. No copy is kept
 * here, and each call goes to the rebar.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSingleRebar_CustomEndHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar mOriginal;
        public CIIsmSingleRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmSingleRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Precondition: the rebar must implement IIsmRebar, or the as cast gives null and
                // this read throws NullReferenceException.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookRadius != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookRadius.Value;
                }
                else
                {
                    // Callers that may meet an unset radius should test HasValue first to avoid
                    // this exception.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookRadius = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookRadius != null;
            }
        }

        public void Clear()
        {
            (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookRadius = null;
        }
    }
}
