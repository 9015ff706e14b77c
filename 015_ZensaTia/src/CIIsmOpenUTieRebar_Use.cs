/*
 * Exposes the use of an open U-tie rebar through INullableIsmRebarUse so it can be read, set or
 * cleared. The use is an optional IsmRebarUse held on the rebar's IIsmRebar view.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_Use : INullableIsmRebarUse
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_Use(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public Bentley.Structural.Ism.Api_5_0.IsmRebarUse Value
        {
            get
            {
                // Value returns only when a use is stored. With none it throws, so check HasValue
                // first.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).Use.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).Use.Value;
                }
                else
                {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // The setter always stores a present Nullable, so removing the use goes through Clear
            // instead.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).Use = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarUse>(value);
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).Use.HasValue;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).Use = new System.Nullable<Bentley.Structural.Ism.Api_5_0.IsmRebarUse>();
        }
    }
}
