/*
 * Maps a surface rebar's optional StartHook onto INullableIsmRebarHook, forwarding each get, set
 * and clear to the wrapped rebar.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_StartHook : INullableIsmRebarHook
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_StartHook(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public IsmRebarHook Value
        {
            get
            {
                if (mOriginal.StartHook.HasValue)
                {
                    return mOriginal.StartHook.Value;
                }
                else
                {
                    // If no start hook is set the getter throws instead of returning a default, so
                    // callers test HasValue first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.StartHook = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.StartHook.HasValue;
            }
        }

        public void Clear()
        {
            // Clears by assigning null to StartHook rather than a default hook.
            mOriginal.StartHook = null;
        }
    }
}
