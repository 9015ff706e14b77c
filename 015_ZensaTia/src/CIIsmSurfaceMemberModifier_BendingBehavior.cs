/*
 * Exposes the optional BendingBehavior of a wrapped surface member modifier through
 * INullableIsmSurfaceMemberBendingBehavior, forwarding every read and write to that object so
 * nothing is cached here.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberModifier_BendingBehavior : INullableIsmSurfaceMemberBendingBehavior
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier mOriginal;

        public CIIsmSurfaceMemberModifier_BendingBehavior(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier Original)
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
                    // Reading Value while the property is unset throws rather than returning a
                    // default, so check HasValue first.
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
            // Clears by assigning null to the wrapped property rather than any default value.
            mOriginal.BendingBehavior = null;
        }
    }
}
