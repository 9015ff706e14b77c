/*
 * Exposes the space count of an open U-tie rebar as a read-only nullable int, read through
 * IIsmPerpendicularRebar. Reading works like the other wrappers, but the INullableInt setter and
 * Clear both throw, so the count can only be inspected here.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_SpaceCount : WellaNor.INullableInt
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_SpaceCount(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public int Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).SpaceCount.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).SpaceCount.Value;
                }
                else
                {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                // Writes are refused with the message shown. A caller holding only INullableInt
                // cannot tell beforehand that this instance rejects them.
                throw new System.Exception("It\'s readonly");
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).SpaceCount.HasValue;
            }
        }
        public void Clear()
        {
            throw new System.Exception("It\'s readonly");
        }
    }
}
