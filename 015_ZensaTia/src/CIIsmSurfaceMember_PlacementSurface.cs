/*
 * Adapts a surface member's optional PlacementSurface to INullableIsmPlacementSurface by
 * forwarding get, set and clear to the wrapped member.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMember_PlacementSurface : INullableIsmPlacementSurface
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember mOriginal;

        public CIIsmSurfaceMember_PlacementSurface(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember Original)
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
                    // There is no default placement surface; an unset one makes the getter throw,
                    // so callers test HasValue first.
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
            // Clears by writing null to the member property instead of any default value.
            mOriginal.PlacementSurface = null;
        }
    }
}
