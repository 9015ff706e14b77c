/*
 * Wraps the optional CustomEndHookRadius of a surface rebar as a WellaNor.INullableDouble,
 * delegating each member to that rebar.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_CustomEndHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_CustomEndHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.CustomEndHookRadius.HasValue)
                {
                    return mOriginal.CustomEndHookRadius.Value;
                }
                else
                {
                    // An unset radius throws here; no zero or other default is substituted.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The radius is forwarded unchanged, with no range check in this wrapper.
                mOriginal.CustomEndHookRadius = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.CustomEndHookRadius.HasValue;
            }
        }

        public void Clear()
        {
            // Clear writes null to the rebar's radius.
            mOriginal.CustomEndHookRadius = null;
        }
    }
}
