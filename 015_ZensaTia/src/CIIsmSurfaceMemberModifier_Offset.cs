/*
 * Wraps a surface member modifier's optional Offset as a WellaNor.INullableDouble, with every
 * member reading or writing the wrapped object directly.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberModifier_Offset : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier mOriginal;

        public CIIsmSurfaceMemberModifier_Offset(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier Original)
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
                    // An unset offset throws here rather than reading as 0.0, so callers test
                    // HasValue before reading Value.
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
            // Clears by assigning null to the modifier's Offset instead of writing zero.
            mOriginal.Offset = null;
        }
    }
}
