/*
 * Exposes a surface member's optional Offset as a WellaNor.INullableDouble, reading and writing
 * the wrapped member directly on every call.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMember_Offset : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember mOriginal;

        public CIIsmSurfaceMember_Offset(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember Original)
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
                    // With the offset unset this throws instead of returning 0.0, so HasValue must
                    // be checked first.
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
            // Clearing assigns null to the member's Offset rather than zero.
            mOriginal.Offset = null;
        }
    }
}
