/*
 * Lets callers handle the custom start hook radius of an open U-tie rebar as a nullable double.
 * Every read and write passes through to the rebar's IIsmRebar property.
 */
namespace ZensaTia
{
    class CIIsmOpenUTieRebar_CustomStartHookRadius : WellaNor.INullableDouble
    {
        private Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar mOriginal;
        public CIIsmOpenUTieRebar_CustomStartHookRadius(Bentley.Structural.Ism.Api_5_0.IIsmOpenUTieRebar Original)
        {
            this.mOriginal = Original;
        }
        public double Value
        {
            get
            {
                // The property is read twice, once to test presence and once to fetch, rather than
                // through a local copy.
                if (((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookRadius.HasValue)
                {
                    return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookRadius.Value;
                }
                else
                {
                    throw new System.Exception("Doesn\'t have value");
                }
            }
            set
            {
                ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookRadius = value;
            }
        }
        public bool HasValue
        {
            get
            {
                return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookRadius.HasValue;
            }
        }
        /// <summary>
        /// Clear writes an empty Nullable&lt;double&gt;, the same state that makes the Value getter
        /// throw.
        /// </summary>
        public void Clear()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)this.mOriginal).CustomStartHookRadius = new System.Nullable<double>();
        }
    }
}
