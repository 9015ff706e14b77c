/*
 * Adapts the optional PlacementSurface of a wrapped surface member modifier to
 * INullableIsmPlacementSurface; since only the wrapped reference is stored, changes made through
 * other references show up here at once.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberModifier_PlacementSurface : INullableIsmPlacementSurface
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier mOriginal;

        public CIIsmSurfaceMemberModifier_PlacementSurface(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier Original)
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
                    // With no placement surface set, the getter throws instead of yielding a
                    // default value, so test HasValue first.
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
            // Clearing writes null to the modifier's PlacementSurface.
            mOriginal.PlacementSurface = null;
        }
    }
}
