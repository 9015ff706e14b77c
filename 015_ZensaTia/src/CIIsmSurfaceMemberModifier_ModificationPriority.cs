/*
 * Presents the optional integer ModificationPriority of a wrapped surface member modifier as a
 * WellaNor.INullableInt, passing each get, set and clear straight through to that object.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberModifier_ModificationPriority : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier mOriginal;

        public CIIsmSurfaceMemberModifier_ModificationPriority(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier Original)
        {
            mOriginal = Original;
        }

        public int Value
        {
            get
            {
                if (mOriginal.ModificationPriority.HasValue)
                {
                    return mOriginal.ModificationPriority.Value;
                }
                else
                {
                    // No fallback number such as zero is returned for an unset priority; the
                    // getter throws instead.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.ModificationPriority = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.ModificationPriority.HasValue;
            }
        }

        public void Clear()
        {
            // Empties the priority by assigning null rather than a default number.
            mOriginal.ModificationPriority = null;
        }
    }
}
