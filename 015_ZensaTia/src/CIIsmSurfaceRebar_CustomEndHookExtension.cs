/*
 * Exposes a surface rebar's optional CustomEndHookExtension as a WellaNor.INullableDouble, with
 * every get, set and clear forwarded to the wrapped rebar.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_CustomEndHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_CustomEndHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.CustomEndHookExtension.HasValue)
                {
                    return mOriginal.CustomEndHookExtension.Value;
                }
                else
                {
                    // With no custom end hook extension set, the getter throws instead of
                    // returning zero, so check HasValue first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomEndHookExtension = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.CustomEndHookExtension.HasValue;
            }
        }

        public void Clear()
        {
            // Clears by assigning null to the rebar property rather than zero.
            mOriginal.CustomEndHookExtension = null;
        }
    }
}
