/*
 * Adapts the optional PlacementSurface of a wrapped surface member region to
 * INullableIsmPlacementSurface; only the region reference is held, so each read goes to the region
 * itself rather than a stored copy.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberRegion_PlacementSurface : INullableIsmPlacementSurface
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion mOriginal;

        public CIIsmSurfaceMemberRegion_PlacementSurface(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion Original)
        {
            mOriginal = Original;
        }

        public IsmPlacementSurface Value
        {
            get
            {
                if (mOriginal.PlacementSurface.HasValue)
                {
                    return mOriginal.PlacementSurface.Value;
                }
                else
                {
                    // Reading an unset placement surface throws rather than producing a default,
                    // so test HasValue before Value.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.PlacementSurface = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.PlacementSurface.HasValue;
            }
        }

        public void Clear()
        {
            // Clear writes null to the region's PlacementSurface.
            mOriginal.PlacementSurface = null;
        }
    }
}
