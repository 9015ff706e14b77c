/*
 * Presents a surface member region's optional Offset as a WellaNor.INullableDouble, delegating
 * every call to the wrapped region.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberRegion_Offset : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion mOriginal;

        public CIIsmSurfaceMemberRegion_Offset(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.Offset.HasValue)
                {
                    return mOriginal.Offset.Value;
                }
                else
                {
                    // Unlike a plain double, an unset offset has no 0.0 fallback; the getter
                    // throws.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Offset = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Offset.HasValue;
            }
        }

        public void Clear()
        {
            // Empties the offset by assigning null to the region property rather than writing
            // zero.
            mOriginal.Offset = null;
        }
    }
}
