/*
 * Wraps the optional StartHookDirection of a surface rebar as a WellaNor.INullableDouble,
 * delegating every call to that rebar.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_StartHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_StartHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.StartHookDirection.HasValue)
                {
                    return mOriginal.StartHookDirection.Value;
                }
                else
                {
                    // An unset start hook direction throws rather than reading as zero; check
                    // HasValue before Value.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The value reaches the rebar unchanged, with no normalizing or range check here.
                mOriginal.StartHookDirection = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.StartHookDirection.HasValue;
            }
        }

        public void Clear()
        {
            // Clear writes null to the rebar's StartHookDirection.
            mOriginal.StartHookDirection = null;
        }
    }
}
