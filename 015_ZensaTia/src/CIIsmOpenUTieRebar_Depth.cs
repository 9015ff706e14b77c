/*
 * Wraps an open U-tie rebar so its Depth can be read, set or cleared as an INullableDouble. Depth
 * is a nullable double reached without any cast.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_Depth : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_Depth(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // Depth is reached on the wrapped interface directly, whereas the hook wrappers
                // cast to IIsmRebar first.
                if (this.mOriginal.Depth.HasValue)
                {
                    return this.mOriginal.Depth.Value;
                }
                else
                {
                    // An empty depth throws rather than reading as 0.
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                this.mOriginal.Depth = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return this.mOriginal.Depth.HasValue;
            }
        }
        public void Clear()
        {
            this.mOriginal.Depth = new System.Nullable<double>();
        }
    }
}
