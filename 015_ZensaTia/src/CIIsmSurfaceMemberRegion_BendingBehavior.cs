/*
 * Exposes the optional BendingBehavior of a wrapped surface member region as
 * INullableIsmSurfaceMemberBendingBehavior, with each read and write going straight to that region
 * object.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberRegion_BendingBehavior : INullableIsmSurfaceMemberBendingBehavior
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion mOriginal;

        public CIIsmSurfaceMemberRegion_BendingBehavior(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion Original)
        {
            mOriginal = Original;
        }

        public IsmSurfaceMemberBendingBehavior Value
        {
            get
            {
                if (mOriginal.BendingBehavior.HasValue)
                {
                    return mOriginal.BendingBehavior.Value;
                }
                else
                {
                    // An unset bending behavior throws here instead of returning a default, so
                    // callers need HasValue first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.BendingBehavior = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.BendingBehavior.HasValue;
            }
        }

        public void Clear()
        {
            // Clears by assigning null to the region's property rather than any default.
            mOriginal.BendingBehavior = null;
        }
    }
}
