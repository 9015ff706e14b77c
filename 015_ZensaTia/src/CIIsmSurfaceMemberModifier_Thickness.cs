/*
 * Gives a surface member modifier's optional Thickness the WellaNor.INullableDouble shape, reading
 * and writing through the wrapped object on each call.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMemberModifier_Thickness : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier mOriginal;

        public CIIsmSurfaceMemberModifier_Thickness(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier Original)
        {
            mOriginal = Original;
        }

        public double Value
        {
            get
            {
                if (mOriginal.Thickness.HasValue)
                {
                    return mOriginal.Thickness.Value;
                }
                else
                {
                    // A missing thickness is reported by throwing, never by a zero, so HasValue
                    // should be checked first.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                mOriginal.Thickness = value;
            }
        }

        public bool HasValue
        {
            get
            {
                return mOriginal.Thickness.HasValue;
            }
        }

        public void Clear()
        {
            // Clears by assigning null rather than zero to the modifier's Thickness.
            mOriginal.Thickness = null;
        }
    }
}
