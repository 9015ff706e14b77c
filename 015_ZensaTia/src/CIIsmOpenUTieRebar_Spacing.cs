/*
 * Wraps an open U-tie rebar so the Spacing reached via IIsmPerpendicularRebar can be handled as a
 * nullable double: read when present, assigned, or emptied.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_Spacing : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_Spacing(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).Spacing.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).Spacing.Value;
                }
                else
                {
                    // Reading an empty spacing throws rather than yielding 0.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            // Any double is forwarded without a range check here, so zero or negative spacings
            // reach the rebar unchanged.
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).Spacing = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).Spacing.HasValue;
            }
        }
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)this.mOriginal).Spacing = new System.Nullable<double>();
        }
    }
}
