/*
 * Wraps a spiral tie rebar so its custom end hook radius, from the IIsmRebar view, can be read,
 * set or cleared as an INullableDouble. Nothing is cached; each call forwards to the rebar.
 */
using WellaNor;
using Bentley.Structural.Ism.Api_5_0;
namespace ZensaTia
{
    internal class CIIsmSpiralTieRebar_CustomEndHookRadius : INullableDouble
    {
        private IIsmSpiralTieRebar mOriginal;
        public CIIsmSpiralTieRebar_CustomEndHookRadius(IIsmSpiralTieRebar Original)
        {
            mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Value throws on null, so test HasValue first.
                if ((mOriginal as IIsmRebar).CustomEndHookRadius != null)
                {
                    return (mOriginal as IIsmRebar).CustomEndHookRadius.Value;
                }
                else
                {
                    throw new System.Exception("Doesn't have value");
                }
            }
            // Any double is written unchecked; only Clear stores null in the model.
            set
            {
                (mOriginal as IIsmRebar).CustomEndHookRadius = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return (mOriginal as IIsmRebar).CustomEndHookRadius != null;
            }
        }

        public void Clear()
        {
            (mOriginal as IIsmRebar).CustomEndHookRadius = null;
        }
    }
}
