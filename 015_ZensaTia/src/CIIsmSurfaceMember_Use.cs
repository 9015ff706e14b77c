/*
 * Exposes a surface member's optional Use through INullableIsmSurfaceMemberUse, forwarding reads,
 * writes and clears to the wrapped member.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMember_Use : INullableIsmSurfaceMemberUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember mOriginal;

        public CIIsmSurfaceMember_Use(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember Original)
        {
            mOriginal = Original;
        }

        public IsmSurfaceMemberUse Value
        {
            get
            {
                if (mOriginal.Use.HasValue)
                {
                    return mOriginal.Use.Value;
                }
                else
                {
                    // An unset Use throws rather than falling back to a default, so HasValue
                    // should be checked first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Use = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Use.HasValue;
            }
        }

        public void Clear()
        {
            // Clear assigns null to the member's Use instead of a default.
            mOriginal.Use = null;
        }
    }
}
