/*
 * Gives a surface member's optional Thickness the WellaNor.INullableDouble shape by forwarding
 * each call to the wrapped member.
 */
namespace ZensaTia
{
    internal class CIIsmSurfaceMember_Thickness : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember mOriginal;

        public CIIsmSurfaceMember_Thickness(Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember Original)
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
                    // Missing thickness is signalled by throwing, never by returning zero.
                    throw new System.Exception("Doesn't have value");
                }
            }
            set
            {
                // Any double is forwarded as is; this wrapper checks no range.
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
            // Clearing stores null on the member rather than zero.
            mOriginal.Thickness = null;
        }
    }
}
