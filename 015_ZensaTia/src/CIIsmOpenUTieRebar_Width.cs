/*
 * Wraps an open U-tie rebar so its Width can be queried, set or cleared through INullableDouble.
 * Width is a nullable double read straight off IIsmOpenUTieRebar.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_Width : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_Width(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                if (this.mOriginal.Width.HasValue)
                {
                    return this.mOriginal.Width.Value;
                }
                else
                {
                    // A missing width throws rather than returning 0, so a 0 from Value always
                    // means a stored zero.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                // Assignment converts the double to a present Nullable implicitly.
                this.mOriginal.Width = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return this.mOriginal.Width.HasValue;
            }
        }
        public void Clear()
        {
            this.mOriginal.Width = new System.Nullable<double>();
        }
    }
}
