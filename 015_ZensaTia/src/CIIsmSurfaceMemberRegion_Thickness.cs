/*
 * Wraps the optional Thickness of a surface member region as a WellaNor.INullableDouble,
 * forwarding each member to the region object.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberRegion_Thickness : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion mOriginal;

        public CIIsmSurfaceMemberRegion_Thickness(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.Thickness.HasValue)
                {
                    return mOriginal.Thickness.Value;
                }
                else
                {
                    // A region without a thickness makes this getter throw; no zero is
                    // substituted.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // The setter has no range check, so any double, including a negative one or NaN,
                // is passed through unchanged.
                mOriginal.Thickness = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Thickness.HasValue;
            }
        }

        public void Clear()
        {
            mOriginal.Thickness = null;
        }
    }
}
