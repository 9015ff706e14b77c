/*
 * Maps the optional Use of a wrapped surface member modifier onto
 * INullableIsmSurfaceMemberModifierUse, delegating each get, set and clear to that object so
 * nothing is cached locally.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberModifier_Use : INullableIsmSurfaceMemberModifierUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier mOriginal;

        public CIIsmSurfaceMemberModifier_Use(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier Original)
        {
            mOriginal = Original;
        }

        public IsmSurfaceMemberModifierUse Value
        {
            get
            {
                if (mOriginal.Use.HasValue)
                {
                    return mOriginal.Use.Value;
                }
                else
                {
                    // Throws when Use is unset, since no default is substituted; HasValue tells
                    // the caller beforehand.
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
            // Clears by assigning null to the modifier's Use.
            mOriginal.Use = null;
        }
    }
}
