/*
 * Exposes a surface rebar's optional Use through INullableIsmRebarUse, forwarding reads, writes
 * and clears to the wrapped rebar.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_Use : INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public IsmRebarUse Value
        {
            get
            {
                if (mOriginal.Use.HasValue)
                {
                    return mOriginal.Use.Value;
                }
                else
                {
                    // An unset Use throws here rather than yielding a default, so HasValue should
                    // be read first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Use = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Use.HasValue;
            }
        }

        public void Clear()
        {
            // Clearing assigns null to the rebar's Use instead of a default.
            mOriginal.Use = null;
        }
    }
}
