/*
 * Presents a surface rebar's optional CustomStartHookExtension as a WellaNor.INullableDouble,
 * forwarding each read and write to the wrapped rebar so nothing is held locally but the
 * reference.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_CustomStartHookExtension : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_CustomStartHookExtension(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.CustomStartHookExtension.HasValue)
                {
                    return mOriginal.CustomStartHookExtension.Value;
                }
                else
                {
                    // Reading an unset start hook extension throws rather than yielding 0.0, so
                    // HasValue must be checked first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.CustomStartHookExtension = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.CustomStartHookExtension.HasValue;
            }
        }

        public void Clear()
        {
            // Clearing assigns null to the rebar property.
            mOriginal.CustomStartHookExtension = null;
        }
    }
}
