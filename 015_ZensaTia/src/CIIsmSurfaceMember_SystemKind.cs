/*
 * Maps the optional SystemKind of a wrapped surface member onto
 * INullableIsmSurfaceMemberSystemKind, delegating every member to that object so nothing is
 * cached.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMember_SystemKind : INullableIsmSurfaceMemberSystemKind
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember mOriginal;

        public CIIsmSurfaceMember_SystemKind(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember Original)
        {
            mOriginal = Original;
        }

        public IsmSurfaceMemberSystemKind Value
        {
            get
            {
                if (mOriginal.SystemKind.HasValue)
                {
                    return mOriginal.SystemKind.Value;
                }
                else
                {
                    // An unset SystemKind throws here instead of returning a default, so read
                    // HasValue before Value.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.SystemKind = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.SystemKind.HasValue;
            }
        }

        public void Clear()
        {
            // Empties SystemKind by assigning null to the wrapped member rather than a default.
            mOriginal.SystemKind = null;
        }
    }
}
