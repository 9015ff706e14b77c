/*
 * Exposes a surface rebar's optional EndHook through INullableIsmRebarHook, delegating reads,
 * writes and clears to the wrapped rebar.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_EndHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_EndHook(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public IsmRebarHook Value
        {
            get
            {
                if (mOriginal.EndHook.HasValue)
                {
                    return mOriginal.EndHook.Value;
                }
                else
                {
                    // Without an end hook set, the getter throws rather than returning a default
                    // hook value, so check HasValue first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.EndHook = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.EndHook.HasValue;
            }
        }

        public void Clear()
        {
            // Clearing assigns null to the rebar's EndHook instead of any default.
            mOriginal.EndHook = null;
        }
    }
}
