/*
 * Adapts a surface rebar's optional CustomStartHookRadius to WellaNor.INullableDouble by passing
 * every get, set and clear straight to the wrapped rebar.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_CustomStartHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.CustomStartHookRadius.HasValue)
                {
                    return mOriginal.CustomStartHookRadius.Value;
                }
                else
                {
                    // An unset start hook radius makes the getter throw instead of returning zero,
                    // so test HasValue before Value.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookRadius = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.CustomStartHookRadius.HasValue;
            }
        }

        public void Clear()
        {
            // Clears by writing null to the rebar's radius rather than a default.
            mOriginal.CustomStartHookRadius = null;
        }
    }
}
