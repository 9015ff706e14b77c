/*
 * Presents a surface rebar's optional BarSpacing as a WellaNor.INullableDouble, reading and
 * writing the wrapped rebar directly each time.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceRebar_BarSpacing : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar mOriginal;

        public CIIsmSurfaceRebar_BarSpacing(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.BarSpacing.HasValue)
                {
                    return mOriginal.BarSpacing.Value;
                }
                else
                {
                    // An unset spacing throws instead of reading as 0.0, so callers test HasValue
                    // first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // No check for zero or negative spacing happens here; the value goes straight to
                // the rebar.
                mOriginal.BarSpacing = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.BarSpacing.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.BarSpacing = null;
        }
    }
}
