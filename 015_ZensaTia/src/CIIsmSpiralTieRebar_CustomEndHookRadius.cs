/*
 * Lets callers read, write and clear the CustomEndHookRadius of an IIsmSpiralTieRebar as a
 * nullable double, casting to IIsmRebar on each access and holding no value of its own.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_CustomEndHookRadius : INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // A rebar lacking IIsmRebar makes the as cast null, so this check throws
                // NullReferenceException before the message below.
                if ((mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookRadius != null)
                {
                    return (mOriginal as Bentley.Structural.Ism.Api_5_0.IIsmRebar).CustomEndHookRadius.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // The radius is passed on with no check on sign or size.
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
