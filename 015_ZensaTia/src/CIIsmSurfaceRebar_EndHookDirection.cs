/*
 * Presents a surface rebar's optional EndHookDirection as a WellaNor.INullableDouble, forwarding
 * every member to the wrapped rebar.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_EndHookDirection : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_EndHookDirection(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.EndHookDirection.HasValue)
                {
                    return mOriginal.EndHookDirection.Value;
                }
                else
                {
                    // An unset direction throws here rather than reading as 0.0, so HasValue
                    // should be checked first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The double is passed through unchanged; this wrapper neither normalizes nor
                // range-checks it.
                mOriginal.EndHookDirection = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.EndHookDirection.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.EndHookDirection = null;
        }
    }
}
